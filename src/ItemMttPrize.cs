/*
 * Shows one tournament payout row: the place as idx plus one, either a ticket icon with its count
 * or the no-ticket group, and the coin prize or a dash.
 */
using UnityEngine;

public class ItemMttPrize : MonoBehaviour 
{
	public UILabel labelPlace;
	public UILabel labelTicketAmt;
	public UILabel labelNonTicket;
	public UILabel labelCoins;
	public UISprite spriteTicket;
	public GameObject objGroupTicket;
	public GameObject objGroupNonTicket;

	public void SetItem(int idx, JsonClass.PrizeInfo prizeInfo)
	{ 
		labelPlace.text = (idx + 1).ToString();

		// A null ticketType means no ticket. Type "S" uses the super icon; any other type is
		// lowercased into the sprite name.
		if (prizeInfo.ticketType != null)
		{
            if (prizeInfo.ticketType.Equals("S"))
            {
                spriteTicket.spriteName = "icon_ticket_super";
            }
            else
            {
                spriteTicket.spriteName = "icon_ticket_" + prizeInfo.ticketType.ToLower();
            }

            // The amount follows "x ", so an amt of 2 shows "x 2".
            labelTicketAmt.text = "x " + prizeInfo.amt;

			objGroupTicket.SetActive(true);
		}
		else
		{
			objGroupNonTicket.SetActive(true);
		}

		// A coin prize of 0 shows a dash instead of a number.
		if (prizeInfo.coins != 0)
		{
            labelCoins.text = Utils.ConvertUlongToString(prizeInfo.coins, 20);
		}
		else
		{
			labelCoins.text = "-";
		}
	}
}

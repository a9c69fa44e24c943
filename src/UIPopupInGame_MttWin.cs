using UnityEngine;

public class UIPopupInGame_MttWin : MonoBehaviour {
    public GameObject objBtnClose;
    public UILabel labelMttWin_Grade;
    public UILabel labelMttWin_OrdinalNum;
    public UILabel labelMttWin_WinAmt;
    public UILabel labelMttWin_TicketAmt;
    public UISprite spriteTicket;
    
    public void SetData(JsonClass.MttWinner data) {
        // grade is zero-based, so grade 0 is shown as the ordinal of 1.
        labelMttWin_Grade.text = Utils.ChangeOrdinalNumber((data.grade + 1).ToString());
        labelMttWin_WinAmt.text = Utils.ConvertUlongToString(data.coins, 7);

        // A null ticketType means no ticket was won, so the ticket icon and count are hidden;
        // a won ticket shows them again on a popup that hid them before.
        // data.tickets itself must be non-null.
        if(data.tickets.ticketType != null) {
            // "S" has its own icon. Other types map through their lowercase form, e.g. "A" gives
            // "icon_ticket_a".
            if(data.tickets.ticketType.Equals("S")) {
                spriteTicket.spriteName = "icon_ticket_super";
            }
            else {
                spriteTicket.spriteName = "icon_ticket_" + data.tickets.ticketType.ToLower();
            }
            labelMttWin_TicketAmt.text = " x " + data.tickets.amt;
            spriteTicket.gameObject.SetActive(true);
            labelMttWin_TicketAmt.gameObject.SetActive(true);
        }
        else {
            spriteTicket.gameObject.SetActive(false);
            labelMttWin_TicketAmt.gameObject.SetActive(false);
        }

        Utils.SetLabelBold(labelMttWin_Grade);
        Utils.SetLabelBold(labelMttWin_OrdinalNum);
        Utils.SetLabelBold(labelMttWin_WinAmt);
    }

    public void OpenPopup(JsonClass.MttWinner data) {
        gameObject.SetActive(true);
        SetData(data);
    }

    public void ClosePopup() {
        gameObject.SetActive(false);
    }
}

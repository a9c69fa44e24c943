/*
 * Renders one inbox message with the sender's avatar and nickname. A "coin" message gets a reward
 * group chosen by which of coins and tickets are present, plus a text picked by category. A
 * "friend" message gets the friend-request buttons. Reward groups are only switched on here,
 * except in the pro-card case, which hides the three coin and ticket groups before showing its
 * own. A type other than "coin" or "friend" sets only the avatar and name.
 */
using UnityEngine;

public class ItemMessage : MonoBehaviour 
{
	public UITexture textureUserImage;
	public GameObject objGiftImage;
	public UILabel labelNickName;
	public UILabel labelText;
	public GameObject objGroupGift;
	public GameObject objGroupCoins;
	public GameObject objGroupTickets;
	public GameObject objGroupCoinsAndTickets;
	public GameObject objGroupProCard;
	public UILabel labelCoins;
	public UILabel labelTickets;
	public UILabel labelCATcoins;
	public UILabel labelCATtickets;
	public UISprite spriteTicket;
	public UISprite spriteCATticket;
	public GameObject objBtnCollect;
	public GameObject objGroupFriendReq;
	public GameObject objBtnAccept;
	public GameObject objBtnNo;
	/// <summary>
	/// Holds the last message passed to SetItem, kept for other code to read.
	/// </summary>
	public JsonClass.Message message;

	public void SetItem(JsonClass.Message _message)
	{
		message = _message;

		if (message.userInfo.usePhoto)
		{
			StartCoroutine(Utils.SetImage(message.userInfo.accessId, textureUserImage));        
		}
		else
		{
			textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		}
			
		labelNickName.text = message.userInfo.nickName;

		if (message.type.Equals("coin"))
		{
			// A null tickets field means a coins-only reward. When tickets are present, coins of 0
			// picks the tickets-only group and any other amount picks the combined group.
			if (message.rewards.tickets != null)
			{
				if (message.rewards.coins == 0) // 보상만 있는 경우
				{
					// Ticket type "S" maps to the super icon; any other type is lowercased into
					// the sprite name, so "A" gives "icon_ticket_a".
					if (message.rewards.tickets.ticketType.Equals("S"))
					{
						spriteTicket.spriteName = "icon_ticket_super";
					}
					else
					{
						spriteTicket.spriteName = "icon_ticket_" + message.rewards.tickets.ticketType.ToLower();
					}

					// The amount is appended to "x", so an amt of 3 shows "x3".
					labelTickets.text = "x" + message.rewards.tickets.amt;
					objGroupTickets.SetActive(true);
				}
				else
				{
					// The combined group has its own ticket sprite and labels, set the same way as
					// the tickets-only group.
					if (message.rewards.tickets.ticketType.Equals("S"))
					{
						spriteCATticket.spriteName = "icon_ticket_super";
					}
					else
					{
						spriteCATticket.spriteName = "icon_ticket_" + message.rewards.tickets.ticketType.ToLower();
					}

					labelCATtickets.text = "x" + message.rewards.tickets.amt;
					labelCATcoins.text = Utils.ConvertUlongToString(message.rewards.coins, 9);
					objGroupCoinsAndTickets.SetActive(true);
				}
			}
			else
			{
				labelCoins.text = Utils.ConvertUlongToString(message.rewards.coins, 9);
				objGroupCoins.SetActive(true);
			}

            // message.category = 1 : 기본 선물
            // message.category = 2 : 프로카드 데일리 보너스
            // message.category = 3 : 랭킹 보상 - 데일리
            // message.category = 4 : 랭킹 보상 - 위클리
            // message.category = 5 : 데일리 보너스
            // message.category = 6 : 프로카드 보상
            if (message.category.Equals((int)Config.MESSAGE_CATEGORY.FRIEND_GIFTCOIN))
            {
                // Friend gifts show the sender's avatar; every other gift category below shows the
                // gift image instead.
                textureUserImage.gameObject.SetActive(true);
                objGiftImage.SetActive(false);
                labelText.text = Localization.Get("Text_SentYouChips");
            }
            else if (message.category.Equals((int)Config.MESSAGE_CATEGORY.PROCARD_DAILYBONUS))
            {
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);
                labelText.text = Localization.Get("Text_ProCardDailyBonus");
            }
            else if (message.category.Equals((int)Config.MESSAGE_CATEGORY.LEADERS_DAILY))
            {
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);

                // userInfo.msg carries the place as text: "1" and "2" pick the first and second
                // texts, and any other value falls to the third-place text.
                if (message.userInfo.msg.Equals("1"))
                {
                    labelText.text = Localization.Get("Message_DailyLeaders_1st");
                }
                else if (message.userInfo.msg.Equals("2"))
                {
                    labelText.text = Localization.Get("Message_DailyLeaders_2nd");
                }
                else
                {
                    labelText.text = Localization.Get("Message_DailyLeaders_3rd");
                }
            }
            else if (message.category.Equals((int)Config.MESSAGE_CATEGORY.LEADERS_WEEKLY))
            {
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);

                if (message.userInfo.msg.Equals("1"))
                {
                    labelText.text = Localization.Get("Message_WeeklyLeaders_1st");
                }
                else if (message.userInfo.msg.Equals("2"))
                {
                    labelText.text = Localization.Get("Message_WeeklyLeaders_2nd");
                }
                else
                {
                    labelText.text = Localization.Get("Message_WeeklyLeaders_3rd");
                }
            }
            else if (message.category.Equals((int)Config.MESSAGE_CATEGORY.DAILY_BONUS))
            {
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);
                labelText.text = Localization.Get("Message_DailyBonus");
            }
            else if (message.category.Equals((int)Config.MESSAGE_CATEGORY.PROCARD))
            {
                // This category hides whichever coin or ticket group was enabled above and shows
                // only the pro-card group.
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);
                labelText.text = Localization.Get("Message_ProCard_Gift");
                objGroupCoins.SetActive(false);
                objGroupTickets.SetActive(false);
                objGroupCoinsAndTickets.SetActive(false);
                objGroupProCard.SetActive(true);
            }
            else if(message.category.Equals((int)Config.MESSAGE_CATEGORY.ETC))
            {
                textureUserImage.gameObject.SetActive(false);
                objGiftImage.SetActive(true);
                // The ETC category shows userInfo.msg as is instead of a localization key.
                labelText.text = message.userInfo.msg;
            }

			// When the category matches none of the branches, labelText and the avatar or gift
			// image keep their previous state, but the gift group is still shown.
			objGroupGift.SetActive(true);
			objGroupFriendReq.SetActive(false);
		}
		else if (message.type.Equals("friend"))
		{
            // A friend request always shows the sender's avatar and swaps the gift group for the
            // accept and decline group.
            textureUserImage.gameObject.SetActive(true);
            objGiftImage.SetActive(false);
			labelText.text = Localization.Get("Text_WantsBuddy");
			objGroupGift.SetActive(false);
			objGroupFriendReq.SetActive(true);
		}
	}
}

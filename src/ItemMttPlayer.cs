/*
 * Shows one entrant in the tournament detail list with place, nickname and chip count, coloured by
 * whether they retired. For players still in, whether the open group or the not-open group shows
 * depends on the static PopupMttDetailController.mttRoomInfo_InDetail. That field must be set
 * before SetItem is called.
 */
using UnityEngine;

public class ItemMttPlayer : MonoBehaviour 
{
	public GameObject objGroupOpen;
	public GameObject objGroupNotOpen;
	public GameObject objBtnOpen;
	public UILabel labelPlace;
	public UILabel labelNickName;
	public UILabel labelStack;

	public void SetItem(JsonClass.MttPlayerInfo playerInfo)
	{
		labelPlace.text = playerInfo.grade.ToString();
		labelNickName.text = playerInfo.nickName;
		labelStack.text = Utils.ConvertUlongToString(playerInfo.buyInCoins, 14);
                
		// Retired entrants are drawn in the dead colour and show neither group.
		if (playerInfo.isRetire)
		{
			labelPlace.color = Config.COLOR.MTT_PLAYER_DEAD;
			labelNickName.color = Config.COLOR.MTT_PLAYER_DEAD;
			labelStack.color = Config.COLOR.MTT_PLAYER_DEAD;
			objGroupOpen.SetActive(false);
			objGroupNotOpen.SetActive(false);
		}
		else
		{
			labelPlace.color = Config.COLOR.MTT_PLAYER_ALIVE;
			labelNickName.color = Config.COLOR.MTT_PLAYER_ALIVE;
			labelStack.color = Config.COLOR.MTT_PLAYER_ALIVE;
			objGroupNotOpen.SetActive(true);

			// When the detail was opened from a table, the not-open group always shows.
			if (PopupMttDetailController.mttRoomInfo_InDetail.isFromTable)
			{
				objGroupOpen.SetActive(false);
				objGroupNotOpen.SetActive(true);
			}
			else
			{
				objGroupOpen.SetActive(false);
				objGroupNotOpen.SetActive(false);

				// Otherwise the viewer's status decides: observe and retire show the open group,
				// waiting and playing show the not-open group, and any other value leaves both
				// hidden.
				switch (PopupMttDetailController.mttRoomInfo_InDetail.myStatus)
				{
				case Config.MtsUserStatus.observe:         
					objGroupOpen.SetActive(true);
					break;
				case Config.MtsUserStatus.waiting:       
					objGroupNotOpen.SetActive(true);
					break;
				case Config.MtsUserStatus.playing:
					objGroupNotOpen.SetActive(true);
					break;
				case Config.MtsUserStatus.retire:
					objGroupOpen.SetActive(true);
					break;
				}
			}
		}
	}
}

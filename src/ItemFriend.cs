/*
 * Fills one friend row from a FriendInfo record: SetItem stores the record, picks the avatar
 * source and sets the name. It then styles the join button from the location string and hands the
 * send button to SetSendAble. Each button is made clickable or not by toggling its BoxCollider,
 * and its sprite and colors are switched to match.
 */
using UnityEngine;

public class ItemFriend : MonoBehaviour
{
	public UITexture textureUserImage;
	public UILabel labelNickName;
	public UILabel labelLocation;
	public GameObject objBtnJoin;
	public GameObject objBtnSend;
	public UISprite spriteJoinBox;
	public UISprite spriteJoinIcon;
	public UILabel labelJoin;
	public UISprite spriteSendBox;
	public UILabel labelSend;
	public GameObject objSendCheck;

	public JsonClass.FriendInfo friendInfo;

	public void SetItem( JsonClass.FriendInfo _friendInfo )
	{
		friendInfo = _friendInfo;

		// With usePhoto set, the avatar loads through a coroutine on this component, so it appears
		// later; otherwise the shared default image is assigned at once.
		if(friendInfo.usePhoto == true) {
			StartCoroutine(Utils.SetImage(friendInfo.accessId, textureUserImage));
		} else {
			textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		}

		labelNickName.text = friendInfo.nickName;

		// "off", "lobby" and "mtt" all disable joining and show a localized label. Any other
		// string enables joining and is shown as the location text unchanged.
		switch(friendInfo.location) {
		case "off":
			objBtnJoin.GetComponent<BoxCollider>().enabled = false;
			spriteJoinBox.spriteName = "box_ellipse4";
			spriteJoinBox.color = Config.COLOR.BUTTON_FRIEND_BG_DISABLE;
			spriteJoinIcon.color = Config.COLOR.BUTTON_FRIEND_ICON_DISABLE;
			labelJoin.color = Config.COLOR.BUTTON_FRIEND_LABEL_DISABLE;
			labelLocation.text = Localization.Get("Text_Offline");
			break;
		case "lobby":
			objBtnJoin.GetComponent<BoxCollider>().enabled = false;
			spriteJoinBox.spriteName = "box_ellipse4";
			spriteJoinBox.color = Config.COLOR.BUTTON_FRIEND_BG_DISABLE;
			spriteJoinIcon.color = Config.COLOR.BUTTON_FRIEND_ICON_DISABLE;
			labelJoin.color = Config.COLOR.BUTTON_FRIEND_LABEL_DISABLE;
			labelLocation.text = Localization.Get("Text_Lobby");
			break;
		case "mtt":
			objBtnJoin.GetComponent<BoxCollider>().enabled = false;
			spriteJoinBox.spriteName = "box_ellipse4";
			spriteJoinBox.color = Config.COLOR.BUTTON_FRIEND_BG_DISABLE;
			spriteJoinIcon.color = Config.COLOR.BUTTON_FRIEND_ICON_DISABLE;
			labelJoin.color = Config.COLOR.BUTTON_FRIEND_LABEL_DISABLE;
			labelLocation.text = Localization.Get("Text_Mtt");
			break;
		default:
			objBtnJoin.GetComponent<BoxCollider>().enabled = true;
			spriteJoinBox.spriteName = "box_ellipse_stroke3";
			spriteJoinBox.color = Config.COLOR.BUTTON_FRIEND_BG_ENABLE;
			spriteJoinIcon.color = Config.COLOR.BUTTON_FRIEND_ICON_ENABLE;
			labelJoin.color = Config.COLOR.BUTTON_FRIEND_LABEL_ENABLE;
			labelLocation.text = friendInfo.location;
			break;
		}

		SetSendAble(friendInfo.canSendCoin);
	}
	/// <summary>
	/// Can also be called on its own to refresh the send button. False disables its collider, shows
	/// the check mark and hides the send label; true does the reverse.
	/// </summary>
	public void SetSendAble(bool sendAble)
	{
		objBtnSend.GetComponent<BoxCollider>().enabled = sendAble;
		if(sendAble == true) {
			spriteSendBox.spriteName = "box_ellipse_stroke3";
			spriteSendBox.color = Config.COLOR.BUTTON_FRIEND_BG_ENABLE;
			objSendCheck.gameObject.SetActive(false);
			labelSend.gameObject.SetActive(true);
		} else {
			spriteSendBox.spriteName = "box_ellipse4";
			spriteSendBox.color = Config.COLOR.BUTTON_FRIEND_BG_DISABLE;
			objSendCheck.gameObject.SetActive(true);
			labelSend.gameObject.SetActive(false);
		}
	}
}

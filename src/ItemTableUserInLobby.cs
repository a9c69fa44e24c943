/*
 * Fills one lobby entry for a player in a room with nickname, coins and photo. A null user hides
 * the entry. ClearItem blanks it and hides it again.
 */
using UnityEngine;
using JsonClass;

public class ItemTableUserInLobby : MonoBehaviour {
	public UITexture		textureUserImage;
	public UILabel			labelNickname;
	public UILabel			labelCoin;
	
	public GameRoomUserInfo	userInfo;

	public void SetItem(GameRoomUserInfo _userInfo) {
		if(_userInfo != null) {
			this.userInfo = _userInfo;
			this.gameObject.SetActive(true);
			labelNickname.text = this.userInfo.nickName;
			labelCoin.text = Utils.ConvertUlongToString(this.userInfo.coins, 11);
			Utils.SetLabelBold(labelNickname);

			// The photo download starts on every SetItem call; this entry keeps no record of an
			// earlier one.
			if(this.userInfo.usePhoto) {
				//사진이 존재할 경우
				this.StartCoroutine(Utils.SetImage(this.userInfo.accessId, this.textureUserImage));
			} else {
				//사진이 존재하지 않을 경우
				this.textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
			}
		} else {
			this.gameObject.SetActive(false);
		}
	}

	public void ClearItem() {
		this.userInfo = null;
		this.textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		labelNickname.text = string.Empty;
		labelCoin.text = string.Empty;
		Utils.SetLabelBold(labelNickname);
		Utils.SetLabelBold(labelCoin);
		this.gameObject.SetActive(false);
	}
}

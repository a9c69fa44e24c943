/*
 * Shows one tournament ranking row with place, nickname and chip count. The text uses the dead or
 * alive colour according to isRetire. The local player's row also gets bold labels and a
 * highlighted line.
 */
using UnityEngine;

public class ItemMttRanking : MonoBehaviour
{
	public UILabel labelPlace;
	public UILabel labelNickName;
	public UILabel labelStack;
	public UISprite spriteLine;

	public void SetItem(JsonClass.MttPlayerInfo playerInfo, bool isMe)
	{
		labelPlace.text = playerInfo.grade.ToString();
		labelNickName.text = playerInfo.nickName;
		labelStack.text = Utils.ConvertUlongToString(playerInfo.buyInCoins, 14);

		if (playerInfo.isRetire)
		{
			labelPlace.color = Config.COLOR.MTT_PLAYER_DEAD;
			labelNickName.color = Config.COLOR.MTT_PLAYER_DEAD;
			labelStack.color = Config.COLOR.MTT_PLAYER_DEAD;
		}
		else
		{
			labelPlace.color = Config.COLOR.MTT_PLAYER_ALIVE;
			labelNickName.color = Config.COLOR.MTT_PLAYER_ALIVE;
			labelStack.color = Config.COLOR.MTT_PLAYER_ALIVE;
		}

		// Bold text and the line colour are only applied for the local player; other rows keep
		// whatever the prefab or an earlier call set.
		if (isMe)
		{
			Utils.SetLabelBold(labelPlace);
			Utils.SetLabelBold(labelNickName);
			Utils.SetLabelBold(labelStack);

			spriteLine.color = Config.COLOR.STRADDLE_ENABLE;
		}
	}
}

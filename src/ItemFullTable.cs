/*
 * Shows one full-table row. SetItem hides both the tournament and cash sections, then shows and
 * fills only the one that matches gameType. OnClickItem toggles a selection edge.
 */
using UnityEngine;

public class ItemFullTable : MonoBehaviour 
{
	public GameObject objEdge;
	public UILabel labelGameType;
	public UILabel labelTableName;
	public GameObject objCash;
	public GameObject objMtt;
	public UILabel labelStakes;
	public UILabel labelMttType;

	public void SetItem( string roomId, JsonClass.OnRoomInfo roomInfo )
	{
		objMtt.SetActive(false);
		objCash.SetActive(false);

		// Only an exact "mtt" gameType takes the tournament branch; any other value is shown as a
		// hold'em table with sb/bb stakes.
		if(roomInfo.gameType.Equals("mtt")) {
			labelGameType.text = Localization.Get("Text_Mtt_B");
			objMtt.SetActive(true);
			// A matchType outside 0 to 3 leaves labelMttType with its previous text and color.
			switch(roomInfo.matchType) {
			case 0:
				labelMttType.text = Localization.Get("Text_Normal_B");
				labelMttType.color = Config.COLOR.MTT_NORMAL;
				break;
			case 2:
				labelMttType.text = Localization.Get("Text_Fast_B");
				labelMttType.color = Config.COLOR.MTT_FAST;
				break;
			case 1:
				labelMttType.text = Localization.Get("Text_Deep_B");
				labelMttType.color = Config.COLOR.MTT_DEEP;
				break;
			case 3:
				labelMttType.text = Localization.Get("Text_Lucky_B");
				labelMttType.color = Config.COLOR.MTT_LUCKY;
				break;
			}
		} else {
			labelGameType.text = Localization.Get("Text_Holdem_B");
			objCash.SetActive(true);
			labelStakes.text = roomInfo.stake.sb + "/" + roomInfo.stake.bb;
			Utils.SetLabelBold(labelStakes);
		}

		labelTableName.text = roomId;
		Utils.SetLabelBold(labelTableName);
	}
	/// <summary>
	/// Returns true when the edge becomes visible, and false when it was visible and is now hidden.
	/// </summary>
	public bool OnClickItem()
	{
		if(objEdge.activeSelf == true) {
			objEdge.SetActive(false);
			return false;
		}
		objEdge.SetActive(true);
		return true;
	}
}

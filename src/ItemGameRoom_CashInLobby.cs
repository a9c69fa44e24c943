/*
 * Fills one expandable lobby row for a cash room: occupancy, room id, stakes, optional ante,
 * buy-in, table stats (average pot, flop percentage, hands per hour) and table art. OnClickedItem
 * flips the arrow to its open look. ClearItem restores the arrow, resets isOpened and clears every
 * seated-user entry.
 */
using UnityEngine;

public class ItemGameRoom_CashInLobby : MonoBehaviour
{
	public JsonClass.GameRoomInfo roomInfo;
	public UISlider sliderUserCnt;
	public UILabel labelUserCnt;
	public UILabel labelRoomId;
	public UILabel labelStake;
	public UILabel labelBuyIn;
	public UILabel labelAnte;
	public UILabel labelAvgpot;
	public UILabel labelFlop;
	public UILabel labelHandPerHour;
	public UISprite spriteArrow;
	public ItemTableUserInLobby[] userObjList;
	public UISprite spriteTableL;
	public UISprite spriteTableR;
	public GameObject objBtnOpen;
	public GameObject objBtnBg;
	/// <summary>
	/// In this class only ClearItem writes this flag, setting it back to false.
	/// </summary>
	public bool isOpened = false;

	public void SetItem( GameObject parentPanel, int _idx, JsonClass.GameRoomInfo _roomInfo ) 
	{
		roomInfo = _roomInfo;
		// For example, 5 of 6 seats gives about 0.83; when there are zero users the division is
		// skipped and the slider is set to 0.
		if(!roomInfo.userCnt.Equals(0)) {
			sliderUserCnt.value = (float)roomInfo.userCnt / (float)roomInfo.capacity;
		} else {
			sliderUserCnt.value = 0;
		}
		labelUserCnt.text = roomInfo.userCnt + " / " + roomInfo.capacity;
		labelRoomId.text = roomInfo.roomId;
		labelStake.text = Utils.ConvertUlongToString((ulong)roomInfo.stake.sb, 5) + " / " + Utils.ConvertUlongToString((ulong)roomInfo.stake.bb, 5);
		if(roomInfo.stake.ante != 0) {
			labelAnte.text = Localization.Get("Text_AnteInTable").Replace("%n", Utils.ConvertUlongToString((ulong)roomInfo.stake.ante, 7));
		}
		labelBuyIn.text = Utils.ConvertUlongToString(roomInfo.buyIn, 3);
		labelAvgpot.text = Utils.ConvertUlongToString((ulong)_roomInfo.statAvgPot, 3);
		labelFlop.text = _roomInfo.statFlop + "%";
		labelHandPerHour.text = _roomInfo.statHandsPerHour.ToString();

		Utils.SetLabelBold(labelUserCnt);
		Utils.SetLabelBold(labelRoomId);
		Utils.SetLabelBold(labelStake);
		Utils.SetLabelBold(labelBuyIn);
		Utils.SetLabelBold(labelAvgpot);
		Utils.SetLabelBold(labelFlop);
		Utils.SetLabelBold(labelHandPerHour);
		// Null is passed for the logo sprite because this row type holds none.
		Utils.SetTableBg(roomInfo.roomId, spriteTableL, spriteTableR, null);

		if(parentPanel != null) {
			objBtnBg.AddComponent<UIDragScrollView>().scrollView = parentPanel.GetComponent<UIScrollView>();
		}
	}
	public void OnClickedItem()
	{
		spriteArrow.flip = UIBasicSprite.Flip.Vertically;
	}

	public void ClearItem()
	{
		spriteArrow.flip = UIBasicSprite.Flip.Nothing;
		isOpened = false;
		// ClearItem is called on each element, so every slot in userObjList must be assigned.
		for(int i=0;i<userObjList.Length;i++) {
			userObjList[i].ClearItem();
		}
	}
}

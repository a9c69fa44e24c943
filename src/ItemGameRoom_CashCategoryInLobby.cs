/*
 * Fills one lobby row for a cash room group: occupancy slider and count, group id, stakes,
 * optional ante, buy-in and table art. When a parent panel is given, it also lets the row's
 * background drag that panel's scroll view.
 */
using UnityEngine;

public class ItemGameRoom_CashCategoryInLobby : MonoBehaviour
{
	public JsonClass.GameRoomInfo roomInfo;
	public UISlider sliderUserCnt;
	public UILabel labelUserCnt;
	public UILabel labelRoomId;
	public UILabel labelStake;
	public UILabel labelBuyIn;
	public UILabel labelAnte;
	public UISprite spriteElrinorLogo;
	public UISprite spriteTableL;
	public UISprite spriteTableR;
	public GameObject objBtnBg;

	public void SetItem( GameObject parentPanel, int _idx, JsonClass.GameRoomInfo _roomInfo ) 
	{
		roomInfo = _roomInfo;
		// The slider is userCnt/capacity, so 3 of 9 seats gives about 0.33. An empty room is set
		// to 0 without dividing.
		if(!roomInfo.userCnt.Equals(0)) {
			sliderUserCnt.value = (float)roomInfo.userCnt / (float)roomInfo.capacity;
		} else {
			sliderUserCnt.value = 0;
		}
		labelUserCnt.text = roomInfo.userCnt + "/" + roomInfo.capacity;
		labelRoomId.text = roomInfo.groupId;
		labelStake.text = Utils.ConvertUlongToString((ulong)roomInfo.stake.sb, 3) + " / " + Utils.ConvertUlongToString((ulong)roomInfo.stake.bb, 3);
		// With a zero ante, labelAnte is not written and keeps whatever text it had.
		if(roomInfo.stake.ante != 0) {
			labelAnte.text = Localization.Get("Text_AnteInTable").Replace("%n", Utils.ConvertUlongToString((ulong)roomInfo.stake.ante, 7));
		}
		labelBuyIn.text = Utils.ConvertUlongToString(roomInfo.buyIn, 8);

		Utils.SetLabelBold(labelUserCnt);
		Utils.SetLabelBold(labelRoomId);
		Utils.SetLabelBold(labelStake);
		Utils.SetLabelBold(labelBuyIn);
		Utils.SetTableBg(roomInfo.roomId, spriteTableL, spriteTableR, spriteElrinorLogo);

		if(parentPanel != null) {
			// Each call adds another UIDragScrollView component to objBtnBg.
			objBtnBg.AddComponent<UIDragScrollView>().scrollView = parentPanel.GetComponent<UIScrollView>();
		}
	}
}

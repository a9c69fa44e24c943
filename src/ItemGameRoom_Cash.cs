/*
 * Fills one cash room row from a GameRoomInfo: row number, buy-in, room id, blinds, seat count and
 * ante text, on a fixed background color.
 */
using UnityEngine;

public class ItemGameRoom_Cash : MonoBehaviour
{
	public JsonClass.GameRoomInfo roomInfo;
	public UISprite spriteBg;
	public UILabel labelNo;
	public UILabel labelBuyIn;
	public UILabel labelRoomId;
	public UILabel labelBlinds;
	public UILabel labelPlaeyrs;
	public UILabel labelAnte;
	public GameObject objBtnOpen;

	public void SetItem( int _idx, JsonClass.GameRoomInfo _roomInfo ) {
		roomInfo = _roomInfo;
		spriteBg.color = Config.COLOR.POPUP_ADDGAME_BG_FIRST;

		labelNo.text = _idx.ToString();
		labelBuyIn.text = Utils.ConvertUlongToString(roomInfo.buyIn, 5);
		labelRoomId.text = roomInfo.roomId;
		labelBlinds.text = roomInfo.stake.sb + "/" + roomInfo.stake.bb;
		labelPlaeyrs.text = roomInfo.userCnt + "/" + roomInfo.capacity;
		// The localized ante template holds a %n placeholder; it is replaced by the formatted ante
		// and the result is wrapped in parentheses.
		labelAnte.text = "(" + Localization.Get("Text_AnteInTable").Replace("%n", Utils.ConvertUlongToString((ulong)roomInfo.stake.ante, 7)) + ")";
	}
}

/*
 * Builds the two scrolling room lists of the add-room popup and switches the look of its cash and
 * MTT tabs. Each list rebuild clears the table's children, adds one item per room from a prefab,
 * and wires its open button to the caller's callback with that room's id. The items are also
 * appended to the public lists, and the table is then repositioned so its layout matches the new
 * children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupAddGameRoom : MonoBehaviour
{
	#region public member variables.
	public GameObject objBtnClose;
	public ItemCommonTab objTabCash;
	public ItemCommonTab objTabMtt;
	public GameObject objCash;
	public GameObject objMtt;
	public GameObject panelGameRoom_Cash;
	public GameObject tableGameRoom_Cash;
	public GameObject panelGameRoom_Mtt;
	public GameObject tableGameRoom_Mtt;
	public List<ItemGameRoom_Cash> listGameRoom_Cash;
	public List<ItemGameRoom_Cash> listGameRoom_Mtt;

	#endregion
	/******************************************************
	 * 팝업 내 캐시룸 탭 선택 시 데이터 처리 관련 함수
	 ******************************************************/
	#region popup cash room tab fuctions
	public void SetTabPointer (int idx) 
	{
		// Index 0 gives the cash tab SetDarkTab(true) and the MTT tab false, index 1 the reverse.
		// Any other index leaves both tabs as they are.
		switch (idx)
		{
			case 0:
				objTabMtt.SetDarkTab(false);
				objTabCash.SetDarkTab(true);
				break;
			case 1:
				objTabCash.SetDarkTab(false);
				objTabMtt.SetDarkTab(true);
				break;
		}
	}

	/// <summary>
	/// Rooms whose id appears in joinedRoomList are skipped. Each of the others gets an item, and
	/// clicking its open button calls evt with that room's id.
	/// </summary>
	public void CreateCashRoomList(Action<string> evt, JsonClass.GameRoomInfo[] roomList, string[] joinedRoomList)
	{
		Utils.ClearChildrenList(tableGameRoom_Cash);
		// The counter starts at 1 and goes up for every room, joined or not, so numbers keep each
		// room's place in roomList. With rooms A, B, C and B joined, A is shown as 1 and C as 3.
		int count = 1;
		for (int j = 0; j < roomList.Length; j ++)
		{
			bool isJoin = false;
			// This is a linear scan per room, so the check costs roomList.Length times
			// joinedRoomList.Length comparisons.
			for (int i = 0; i < joinedRoomList.Length; i ++)
			{
				if (roomList[j].roomId.Equals(joinedRoomList[i]))
				{
					isJoin = true;
				}
			}

			if (isJoin == false)
			{
				GameObject gameRoomItem = NGUITools.AddChild(tableGameRoom_Cash, Resources.Load<GameObject>("Prefabs/Items/Item_GameRoom_Cash"));
				gameRoomItem.GetComponent<ItemGameRoom_Cash>().SetItem(count, roomList[j]);
				// Copying the id into a local inside the loop gives each click handler its own
				// value rather than the shared loop variable.
				string roomId = roomList[j].roomId;
				// Clearing first means the button runs only the handler added below, even if the
				// prefab came with others.
				gameRoomItem.GetComponent<ItemGameRoom_Cash>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();
				gameRoomItem.GetComponent<ItemGameRoom_Cash>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
				{
					evt(roomId);
				}));
				listGameRoom_Cash.Add(gameRoomItem.GetComponent<ItemGameRoom_Cash>());
			}
			count ++;
		}
		// Reposition lays the table out again after the children were replaced.
		tableGameRoom_Cash.GetComponent<UITable>().Reposition();
	}

	/// <summary>
	/// Unlike the cash list, every room is shown and none are filtered out. Items are numbered from
	/// the loop index, starting at 0, and use the same item prefab as the cash list.
	/// </summary>
	public void CreateMttRoomList(Action<string> evt, JsonClass.GameRoomInfo[] roomList)
	{
		Utils.ClearChildrenList(tableGameRoom_Mtt);
		GameObject gameRoomItem;
		for (int i = 0; i < roomList.Length; i ++)
		{
			gameRoomItem = NGUITools.AddChild(tableGameRoom_Mtt, Resources.Load<GameObject>("Prefabs/Items/Item_GameRoom_Cash"));
			gameRoomItem.GetComponent<ItemGameRoom_Cash>().SetItem(i, roomList[i]);
			string roomId = roomList[i].roomId;
			gameRoomItem.GetComponent<ItemGameRoom_Cash>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Clear();
			gameRoomItem.GetComponent<ItemGameRoom_Cash>().objBtnOpen.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
			{
				evt(roomId);
			}));
			listGameRoom_Mtt.Add(gameRoomItem.GetComponent<ItemGameRoom_Cash>());
		}
		tableGameRoom_Mtt.GetComponent<UITable>().Reposition();
	}
	#endregion
}

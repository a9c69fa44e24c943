/*
 * Builds the add-game-room popup under the main UI root and, on each enable, rebinds its buttons
 * and opens the first tab. Choosing a tab moves the tab pointer and fetches a room list over the
 * network. The first tab first fetches the rooms the user has already joined, then hands both
 * lists to the view. Tapping a room sends a join request, and a successful join backs out with
 * MoveBackReverse.
 */
using UnityEngine;

public class PopupAddGameRoomController : BaseController
{
	private UIPopupAddGameRoom _uiPopupAddGameRoom;
	
	public override void OnLoad()
	{
		// Unity's overloaded == treats a destroyed object as null, so after OnUnload destroys the
		// view, the next load instantiates the prefab again.
		if(_uiPopupAddGameRoom == null)
		{
			_uiPopupAddGameRoom = NGUITools.AddChild(GameSystem.Instance.ParentRoot, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_AddGameRoom")).GetComponent<UIPopupAddGameRoom>();
		}
		
		base.OnLoad();
	}
	
	public override void OnEnable()
	{
		SetBtn();
		// Every enable resets to tab 0, so the list is fetched again each time the popup is shown.
		OnClickTab(0);
		
		base.OnEnable();
	}
	
	public override void OnUnload()
	{
		// OnLoad must have run first; with the field still null, reading .gameObject throws.
		UnityEngine.Object.Destroy(_uiPopupAddGameRoom.gameObject);

		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public void OnClickTab(int tabNum)
	{
		// The pointer moves for any tabNum, but only 0 and 1 trigger a fetch.
		_uiPopupAddGameRoom.SetTabPointer(tabNum);

		switch(tabNum)
		{
		case 0:
			GetCashRoomList();
			break;
		case 1:
			GetMttRoomList();
			break;
		}
	}
	
	public void GetCashRoomList()
	{
		// The callbacks are nested, so the view is built only after both the joined-room reply and
		// the room-list reply have arrived.
		GameRoomModel.Instance.GetJoinedGameRooms((string[] joinedRoomIds) =>
		{
			DataNetworkModel.Instance.GetCashRoomList((JsonClass.GameRoomInfo[] roomList) =>
			{
				_uiPopupAddGameRoom.CreateCashRoomList((string roomId) =>
				{
					GameRoomModel.Instance.ReqJoinGameRoom((bool isJoined) =>
					{
			            // The button sound plays on every reply, but only a successful join closes
			            // the popup.
			            GameSystem.Instance.SoundsManager.PlayAudioBtn();
						
						if(isJoined == true) 
						{
							GameSystem.Instance.MoveBackReverse();
						}
					}, roomId);
				}, roomList, joinedRoomIds);
			});
		});
	}
	
	public void GetMttRoomList()
	{
		DataNetworkModel.Instance.GetCashRoomList((JsonClass.GameRoomInfo[] roomList) =>
		{
			_uiPopupAddGameRoom.CreateMttRoomList((string roomId) =>
			{
				GameRoomModel.Instance.ReqJoinGameRoom((bool isJoined) =>
				{
					if(isJoined == true) 
					{
						GameSystem.Instance.MoveBackReverse();
					}
				}, roomId);
			}, roomList);
		});
	}
	
	public void SetBtn()
	{
		// Clearing before adding keeps one handler per button, however often OnEnable rebinds
		// them.
		_uiPopupAddGameRoom.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupAddGameRoom.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBackReverse();
		}));
		
		_uiPopupAddGameRoom.objTabCash.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupAddGameRoom.objTabCash.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			OnClickTab(0);
		}));
		
		_uiPopupAddGameRoom.objTabMtt.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupAddGameRoom.objTabMtt.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			OnClickTab(1);
		}));
	}
}

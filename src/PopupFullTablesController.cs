/*
 * Lists the rooms in the static fullRoomList and lets the user tick the tables to leave. The exit
 * button's state is set from whether the number ticked has reached minRemoveCnt. ExitTable sends
 * one leave request per ticked table and, once all of them succeed, joins every room in
 * joinRoomList, then moves to GameController when the join for the last index succeeds. The
 * background is blurred while loaded, and closing returns to the lobby or game controller
 * depending on Config.CURRENT_SCENE.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupFullTablesController : BaseController
{
	private UIPopupFullTables _uiPopupFullTables;
	/// <summary>
	/// Static fields shared by every instance; fullRoomList must be set before OnEnable, because
	/// SetData reads its Length.
	/// </summary>
	public static string[] fullRoomList;
	public static int minRemoveCnt = 0;
	public static List<string> joinRoomList = new List<string >();
	/// <summary>
	/// Holds the room ids currently ticked, kept in step with the item toggles in SetBtn.
	/// </summary>
	public List<string> exitTableList = new List<string>();
	
	public override void OnLoad()
	{
        GameSystem.Instance.SetBlur(true);
		
		if(_uiPopupFullTables == null)
		{
			_uiPopupFullTables = NGUITools.AddChild(GameSystem.Instance.ParentRootSub, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_FullTables")).GetComponent<UIPopupFullTables>();
		}
		
		base.OnLoad();
	}
	
	public override void OnEnable()
	{
		SetBtn();
		SetData();
		
		base.OnEnable();
	}
	
	public override void OnUnload()
	{
		GameSystem.Instance.SetBlur(false);
		UnityEngine.Object.Destroy(_uiPopupFullTables.gameObject);
		
		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public void SetData()
	{
		for(int i =0; i < fullRoomList.Length; i++)
		{
			// A per-iteration copy is needed because a C# for loop shares one i, and callbacks
			// capturing i would all see its final value.
			int idx = i;
            GameRoomModel.Instance.GetRoomInfo((JsonClass.OnRoomInfo roomInfo) =>
			{
				// Replies may arrive in any order, and each one fills only its own slot; itemList
				// needs at least as many entries as fullRoomList.
				_uiPopupFullTables.itemList[idx].SetItem(fullRoomList[idx], roomInfo);
			}
			, fullRoomList[idx]);
		}
	}
	
	public void ExitTable()
	{
		// Counts successful leaves across the callbacks; with an empty exitTableList no request is
		// sent and nothing follows.
		int leftCnt = 0;
		for(int i =0; i < exitTableList.Count; i++)
		{
			GameRoomModel.Instance.ReqLeaveGameRoom((bool isLeft) =>
	        {
				// Rejoining starts only once every leave request has succeeded, in whatever order
				// the replies arrive.
				if(isLeft == true && ++leftCnt == exitTableList.Count)
				{
					for(int j =0; j < joinRoomList.Count; j++)
					{
						int joinIndex = j;
						GameRoomModel.Instance.ReqJoinGameRoom((bool isJoined) =>
						{
							// Only the reply for the last index can trigger the transition: if
							// that join fails, nothing moves on, even when the earlier joins
							// succeeded.
							if(isJoined == true && joinIndex.Equals(joinRoomList.Count - 1) == true)
							{
								GameSystem.Instance.Transition<GameController>(this);
							}
						}, joinRoomList[j]);
					}
				}
			}, exitTableList[i]);
		}
	}

	public void SetBtn()
	{
		_uiPopupFullTables.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFullTables.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			// A scene value other than these two leaves the popup open.
			if(Config.CURRENT_SCENE.Equals("LOBBY") == true)
			{
				GameSystem.Instance.Transition<LobbyController>(this);
			}
			else if(Config.CURRENT_SCENE.Equals("GAME") == true)
			{
				GameSystem.Instance.Transition<GameController>(this);
			}
		}));
		
		for(int i =0; i < _uiPopupFullTables.itemList.Length; i++)
		{
			int idx = i;
			_uiPopupFullTables.itemList[idx].GetComponent<UIEventTrigger>().onClick.Clear();
			_uiPopupFullTables.itemList[idx].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    	{
				// OnClickItem's return value decides whether the room id is added or removed, so
				// the list tracks the item's toggled state.
				if(_uiPopupFullTables.itemList[idx].OnClickItem())
				{
					exitTableList.Add(fullRoomList[idx]);
				}
				else
				{
					exitTableList.Remove(fullRoomList[idx]);
				}
				
				// With minRemoveCnt 2, one ticked table passes false and two pass true; with
				// minRemoveCnt 0 it is always true.
				_uiPopupFullTables.SetExitTableBtn(exitTableList.Count >= minRemoveCnt);
			}));
		}
		
		_uiPopupFullTables.objBtnExitTable.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFullTables.objBtnExitTable.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			ExitTable();
		}));
	}
}

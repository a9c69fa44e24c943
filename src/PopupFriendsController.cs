/*
 * Shows the friends popup under the secondary UI root, fetching the friend list on each enable and
 * displaying it six per page. PagingFriendList is the one place that stores currentPage, works out
 * the page count, shows or hides the arrows, sets the "n/m" label and asks the view to build the
 * page. The arrow buttons call it again with currentPage minus or plus one. Each entry offers
 * joining the friend's room, which on success closes this popup and moves to GameController, or
 * sending coins, which marks that friend as sent on success.
 */
using UnityEngine;

public class PopupFriendsController : BaseController
{
	private UIPopupFriends _uiPopupFriends;
	/// <summary>
	/// Set only by the GetFriendList reply; PagingFriendList reads its Length, so paging must not
	/// run before that reply.
	/// </summary>
	private JsonClass.FriendInfo[] friendList;
	/// <summary>
	/// Holds the 1-based page last shown; the arrow handlers step from it.
	/// </summary>
	private int currentPage = 0;
	
	public override void OnLoad()
	{
		if(_uiPopupFriends == null)
		{
			GameObject root = NGUITools.AddChild(GameSystem.Instance.ParentRootSub, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_Friends"));
			_uiPopupFriends = root.GetComponent<UIPopupFriends>();
		}
		
		base.OnLoad();
	}
	
	public override void OnEnable()
	{
		SetBtn();
		GetFriendList();

		base.OnEnable();
	}
	
	public override void OnUnload()
	{
		UnityEngine.Object.Destroy(_uiPopupFriends.gameObject);

		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}

	public void GetFriendList()
	{
		DataNetworkModel.Instance.GetFriendList((JsonClass.FriendInfo[] friends) =>
		{
			friendList = friends;
			PagingFriendList(1);
		});
	}
	
	public void PagingFriendList(int pageNo)
	{
		// Only the lower bound is clamped; the upper end relies on the right arrow being hidden on
		// the last page.
		if(pageNo < 1)
		{
			pageNo = 1;
		}
		
		currentPage = pageNo;
		
		int remainCnt = 0;
		int originPage = 0;
		
		if(friendList.Length == 0)
		{
			originPage = 1;
			remainCnt = 0;
		}
		else
		{
			// Splits the list into full pages and leftovers: 14 friends give originPage 2 and
			// remainCnt 2, while 3 friends give 0 and 3, and originPage is then raised to 1 below.
			originPage = friendList.Length / 6;
			remainCnt = friendList.Length % 6;
		}
		
		if(originPage < 1)
		{
			originPage = 1;
		}
		
		if(currentPage.Equals(1) == true)
		{
			_uiPopupFriends.objBtnPageLeft.gameObject.SetActive(false);
		}
		else
		{
			_uiPopupFriends.objBtnPageLeft.gameObject.SetActive(true);
		}

		// With no leftover the page count is exactly originPage; for example, 12 friends show
		// "n/2".
		if(remainCnt == 0)
		{
			_uiPopupFriends.labelPageCnt.text = currentPage.ToString() +"/"+ originPage;
			
			if(currentPage.Equals(originPage) == true)
			{
				_uiPopupFriends.objBtnPageRight.gameObject.SetActive(false);
			}
			else
			{
				_uiPopupFriends.objBtnPageRight.gameObject.SetActive(true);
			}
		}
		else if(originPage == 1)
		{
			// Here originPage is 1 and some entries are left over: 7 to 11 friends need a second
			// page, while 1 to 5 friends fit on one.
			if(friendList.Length > 6)
			{
				_uiPopupFriends.labelPageCnt.text = currentPage + "/" + (originPage + 1);
				
				if(currentPage.Equals(originPage + 1) == true)
				{
					_uiPopupFriends.objBtnPageRight.gameObject.SetActive(false);
				}
				else
				{
					_uiPopupFriends.objBtnPageRight.gameObject.SetActive(true);
				}
			}
			else
			{
				_uiPopupFriends.labelPageCnt.text = currentPage + "/" + originPage;

				if(currentPage.Equals(originPage) == true)
				{
					_uiPopupFriends.objBtnPageRight.gameObject.SetActive(false);
				}
				else
				{
					_uiPopupFriends.objBtnPageRight.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			// Two or more full pages plus leftovers add one partial page; for example, 14 friends
			// show "n/3" and hide the right arrow on page 3.
			_uiPopupFriends.labelPageCnt.text = currentPage + "/" + (originPage + 1);
			
			if(currentPage.Equals(originPage + 1) == true)
			{
				_uiPopupFriends.objBtnPageRight.gameObject.SetActive(false);
			}
			else
			{
				_uiPopupFriends.objBtnPageRight.gameObject.SetActive(true);
			}
		}
		
		// The view gets the whole list and the page number, so choosing which six entries to show
		// is up to it.
		_uiPopupFriends.CreateFriendList((string roomId) =>
		{
			Utils.Vibrate();
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameRoomModel.Instance.ReqJoinGameRoom((bool isSuccess) =>
			{
				if(isSuccess == true) 
				{
					// This popup is closed before the controllers are cleared and the transition
					// to GameController is requested.
					GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupFriendsController>(this);
					GameSystem.Instance.ClearControllerAndTransition<GameController>(1);
				}
			}, roomId);
		}, 
		(string friendId) => 
		{
			Utils.Vibrate();
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			
			DataNetworkModel.Instance.ReqSendCoin((bool isSuccess) =>
			{
				if(isSuccess == true)
				{
					// The entry is marked as sent only on success; a failed send leaves it
					// unchanged here.
					_uiPopupFriends.SetSendSuccess(friendId);
				}
			},
			friendId);
		}, 
		friendList, currentPage);
	}
	
	public void SetBtn()
	{
		_uiPopupFriends.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFriends.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupFriendsController>(this);
		}));
		
		_uiPopupFriends.objBtnPageLeft.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFriends.objBtnPageLeft.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			// The left arrow is hidden on page 1, and the clamp in PagingFriendList covers the
			// case where this still yields 0.
			PagingFriendList(currentPage - 1);
		}));
		
		_uiPopupFriends.objBtnPageRight.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFriends.objBtnPageRight.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			PagingFriendList(currentPage + 1);
		}));

		_uiPopupFriends.objBtnInviteFriends.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupFriends.objBtnInviteFriends.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
		}));
	}
}

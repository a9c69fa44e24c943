/*
 * Shows the leaderboard popup. On each enable it fetches the leaders list and builds the daily tab
 * once the list arrives. The weekly tab is built the first time it is clicked, and per-tab flags
 * keep each list from being built twice. Tapping a leader stores the access id in
 * PopupProfileController.currentAccessId and opens the profile popup in ghost mode.
 */
using UnityEngine;

public class PopupLeaderboardsController : BaseController
{
	private UIPopupLeaderboards _uiPopupLeaderboards;
	/// <summary>
	/// Stays null until the GetLeadersList reply arrives; OnClickTab checks it before building
	/// anything.
	/// </summary>
	private JsonClass.LeadersList leadersList;
	/// <summary>
	/// Set just before a tab's list is built; once true, later clicks only move the pointer.
	/// Neither flag is cleared in this class.
	/// </summary>
	private bool isDailyLoaded;
	private bool isWeeklyLoaded;
	
	public override void OnLoad()
	{
		if(_uiPopupLeaderboards == null)
		{
			GameObject root = NGUITools.AddChild(GameSystem.Instance.ParentRootSub, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_Leaderboard"));
			_uiPopupLeaderboards = root.GetComponent<UIPopupLeaderboards>();
		}
		
		base.OnLoad();
	}
	
	public override void OnEnable()
	{
		SetBtn();
		GetLeadersList();
		
		base.OnEnable();
	}
	
	public override void OnUnload()
	{
		UnityEngine.Object.Destroy(_uiPopupLeaderboards.gameObject);
		
		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public void GetLeadersList()
	{
		DataNetworkModel.Instance.GetLeadersList((JsonClass.LeadersList leaders) =>
		{
			leadersList = leaders;
			// The reply goes through the ordinary tab path, so its arrival also moves the pointer
			// to daily and plays the button sound.
			OnClickTab(0);
		});
	}
	
	public void OnClickTab(int tabNum)
	{
		// The sound plays on every call, including the automatic one after the list arrives and
		// clicks on a tab already built.
		GameSystem.Instance.SoundsManager.PlayAudioBtn();
		_uiPopupLeaderboards.SetTabPointer(tabNum);
		// Before the list arrives no tab is built; its arrival builds the daily one.
		if(leadersList == null)
			return;

		switch(tabNum)
		{
		case 0:
			if(isDailyLoaded == false)
			{
				isDailyLoaded = true;
				_uiPopupLeaderboards.CreateDailyList((string accessId) =>
                 { 
					 // The static is written before the transition is requested.
					 PopupProfileController.currentAccessId = accessId;
					 GameSystem.Instance.Transition_GhostMode<PopupProfileController>(null);
				 }, leadersList);
			}
			break;
		case 1:
			if(isWeeklyLoaded == false)
			{
				isWeeklyLoaded = true;
				_uiPopupLeaderboards.CreateWeeklyList((string accessId) =>
                { 
					 PopupProfileController.currentAccessId = accessId;
					 GameSystem.Instance.Transition_GhostMode<PopupProfileController>(null);
				}, leadersList);
			}
			break;
		}
	}
	
	public void SetBtn()
	{
		_uiPopupLeaderboards.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupLeaderboards.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupLeaderboardsController>(this);
		}));
		
		_uiPopupLeaderboards.objTabDaily.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupLeaderboards.objTabDaily.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			OnClickTab(0);
		}));
		
		_uiPopupLeaderboards.objTabWeekly.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupLeaderboards.objTabWeekly.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			OnClickTab(1);
		}));
	}
}

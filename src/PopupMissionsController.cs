/*
 * Shows the missions popup, fetching the missions on each enable and building the list from the
 * reply. Claiming a mission's reward sends a request by name, and on success SetData fetches and
 * rebuilds the whole list. Closing returns silently from ghost mode.
 */
using UnityEngine;

public class PopupMissionsController : BaseController
{
	private UIPopupMissions _uiPopupMissions;
	/// <summary>
	/// Holds the latest reply and is replaced on every SetData.
	/// </summary>
	private JsonClass.Mission[] missionInfo;
	
	public override void OnLoad()
	{
		if(_uiPopupMissions == null)
		{
			GameObject root = NGUITools.AddChild(GameSystem.Instance.ParentRootSub, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_Missions"));
			_uiPopupMissions = root.GetComponent<UIPopupMissions>();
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
		UnityEngine.Object.Destroy(_uiPopupMissions.gameObject);
		
		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public void SetData()
	{
		DataNetworkModel.Instance.GetMissionInfo((JsonClass.Mission[] missions) =>
		{
			missionInfo = missions;

			_uiPopupMissions.CreateMissionInfo((string name) =>
			                               {
				Utils.Vibrate();
				GameSystem.Instance.SoundsManager.PlayAudioBtn();
				DataNetworkModel.Instance.ReqMissionReward((bool isSuccess) =>
				{
					if(isSuccess == true)
					{
						// Each successful claim leads to exactly one new fetch, so the rebuilt
						// list reflects the server's updated state.
						SetData();
					}
				}, name);
			}, missionInfo);
		});
	}
	
	public void SetBtn()
	{
		// Clearing first keeps a single close handler across repeated enables.
		_uiPopupMissions.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMissions.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMissionsController>(this);
		}));
	}
}

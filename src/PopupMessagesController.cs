/*
 * Keeps a local copy of the fetched messages and shows it in two tabs, coin gifts and friend
 * requests. A per-message action sends ReceiveMessage and, on success, removes the message
 * locally, rebuilds the tab, and shows or hides the matching bulk button depending on whether
 * messages of that type remain. The bulk buttons call ReceiveAllMessage and then clear both the
 * view and the local list for that type. Coin amounts drive the coin animation, and collecting
 * coins refreshes the user info.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupMessagesController : BaseController
{
	private UIPopupMessages _uiPopupMessages;
	/// <summary>
	/// Local copy of the server's messages; the type strings "coin" and "friend" decide which tab
	/// and which bulk action each message belongs to.
	/// </summary>
	private List<JsonClass.Message> messageList = new List<JsonClass.Message>();
	
	public override void OnLoad()
	{
		if(_uiPopupMessages == null)
		{
			GameObject root = NGUITools.AddChild(GameSystem.Instance.ParentRootSub, Resources.Load<GameObject>("Prefabs/UI_Popups/UI_Popup_Messages"));
			_uiPopupMessages = root.GetComponent<UIPopupMessages>();
		}
		
		base.OnLoad();
	}
	
	public override void OnEnable()
	{
		SetBtn();
		GetMessageList();
		
		base.OnEnable();
	}
	
	public override void OnUnload()
	{
		UnityEngine.Object.Destroy(_uiPopupMessages.gameObject);

		base.OnUnload();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public void GetMessageList()
	{
		// Cleared before the request, so that a re-enable does not append the same messages twice.
		messageList.Clear();
		
		DataNetworkModel.Instance.GetMessageList((JsonClass.Message[] messages) =>
		{
			for(int i = 0; i < messages.Length; i++)
			{
				messageList.Add(messages[i]);
			}
			
			OnClickTab(0);
		});
	}
	
	public void RemoveAll(string cmd)
	{
		if(cmd.Equals("coin"))
		{
			// Sums only coin messages with a positive amount; for example, amounts 50, 30 and 0
			// give one effect of 80.
			int totalCoins = 0;
			
			for(int i = 0; i < messageList.Count; i++)
			{
				if(messageList[i].type.Equals("coin") == true && messageList[i].rewards.coins > 0)
				{
					totalCoins += (int)messageList[i].rewards.coins;
				}
			}
			GameSystem.Instance.Animation_CoinEffect(totalCoins);
			
			// Removes every coin message, including those with zero coins that added nothing to
			// the total.
			messageList.RemoveAll(CheckCoin);
		}
		else if(cmd.Equals("friend"))
		{
			messageList.RemoveAll(CheckFriend);
		}
	}
	
	/// <summary>
	/// Predicates for List.RemoveAll, matching the type string exactly.
	/// </summary>
	static bool CheckCoin(JsonClass.Message msg) 
    {
        return msg.type.Equals("coin");
    }
	
	static bool CheckFriend(JsonClass.Message msg) 
    {
        return msg.type.Equals("friend");
    }
	
	public void RemoveMessage(string mailId)
	{
		for(int i = 0; i < messageList.Count; i++)
		{
			if(mailId.Equals(messageList[i].mailId) == true)
			{
				// A coin message with a positive amount plays its own coin effect before it is
				// removed.
				if(messageList[i].type.Equals("coin") == true && messageList[i].rewards.coins > 0)
				{
					GameSystem.Instance.Animation_CoinEffect((int)messageList[i].rewards.coins);
				}
				messageList.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Returns true on the first message whose type equals cmd; an empty list gives false, which
	/// hides the bulk button.
	/// </summary>
	public bool FindRemainedMessages(string cmd)
	{
		for(int i = 0; i < messageList.Count; i++)
		{
			if(messageList[i].type.Equals(cmd) == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void OnClickTab(int tabNum)
	{
		GameSystem.Instance.SoundsManager.PlayAudioBtn();
		_uiPopupMessages.SetTabPointer(tabNum);

		switch(tabNum)
		{
		case 0:
			// Both tabs pass the full messageList, not a list filtered by type.
			_uiPopupMessages.CreateCollectGiftList(
			(string mailId) =>
			{
				Utils.Vibrate();
				
				DataNetworkModel.Instance.ReceiveMessage((bool isSuccess) =>
				{
					GameSystem.Instance.SoundsManager.PlayAudioBtn();
					if(isSuccess == true)
					{
						RemoveMessage(mailId);
						OnClickTab(0);
						_uiPopupMessages.objBtnCollectAll.SetActive(FindRemainedMessages("coin"));
						// The user info is refreshed after a single coin collect, but not after a
						// friend accept or reject.
						GameSystem.Instance.GetUserInfo(null);
					}
				}, mailId, true);
			}, messageList);
			break;
		
		case 1:
			_uiPopupMessages.CreateFriendReqList(
			(string mailId) =>
			{
				Utils.Vibrate();
				
				DataNetworkModel.Instance.ReceiveMessage((bool isSuccess) =>
				{
					GameSystem.Instance.SoundsManager.PlayAudioBtn();
					if(isSuccess == true)
					{
						RemoveMessage(mailId);
						OnClickTab(1);
						_uiPopupMessages.objBtnAcceptAll.SetActive(FindRemainedMessages("friend"));
					}
				}, mailId, true);
			}, 
			(string mailId) =>
			{
				// Rejecting passes false where accepting passes true, and the local cleanup
				// afterwards is the same.
				DataNetworkModel.Instance.ReceiveMessage((bool isSuccess) =>
				{
					GameSystem.Instance.SoundsManager.PlayAudioBtn();
					if(isSuccess == true)
					{
						RemoveMessage(mailId);
						OnClickTab(1);
						_uiPopupMessages.objBtnAcceptAll.SetActive(FindRemainedMessages("friend"));
					}
				}, mailId, false);
			}, messageList);
			break;
		}
	}
	
	public void SetBtn()
	{
		_uiPopupMessages.objBtnClose.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMessages.objBtnClose.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupMessagesController>(this);
		}));
		
		_uiPopupMessages.objTabCollectGifts.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMessages.objTabCollectGifts.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			OnClickTab(0);
		}));
		
		_uiPopupMessages.objTabFriendRequests.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMessages.objTabFriendRequests.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			OnClickTab(1);
		}));
		
		_uiPopupMessages.objBtnCollectAll.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMessages.objBtnCollectAll.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			DataNetworkModel.Instance.ReceiveAllMessage((bool isSuccess) =>
			{
				// The device vibrates on every reply, failed ones included.
				Utils.Vibrate();
				
				if(isSuccess == true)
				{
					_uiPopupMessages.objBtnCollectAll.SetActive(false);
					_uiPopupMessages.ClearAll("coin");
					// This also plays one coin effect for the summed amount before the coin
					// messages are dropped locally.
					RemoveAll("coin");
					
					GameSystem.Instance.GetUserInfo(null);
				}
			}, "coin");
		}));
		
		_uiPopupMessages.objBtnAcceptAll.GetComponent<UIEventTrigger>().onClick.Clear();
		_uiPopupMessages.objBtnAcceptAll.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() =>
   	    {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			DataNetworkModel.Instance.ReceiveAllMessage((bool isSuccess) =>
			{
				Utils.Vibrate();
				
				if(isSuccess == true)
				{
					_uiPopupMessages.objBtnAcceptAll.SetActive(false);
					_uiPopupMessages.ClearAll("friend");
					RemoveAll("friend");
				}
			}, "friend");
		}));
	}
}

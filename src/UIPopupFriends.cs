/*
 * Shows one page of friends, six to a page, each with a join button and a send-coin button. Each
 * button passes that friend's location or access id to the caller's callbacks. The items on the
 * page are kept in listFriendItem so that SetSendSuccess can later find the friend whose coin was
 * sent and turn off its send option.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPopupFriends : MonoBehaviour
{
	#region public variables.
	public GameObject objBtnClose;
	public GameObject gridFriend;
	public UILabel labelPageCnt;
	public GameObject objBtnPageLeft;
	public GameObject objBtnPageRight;
	public GameObject objBtnInviteFriends;
	public GameObject objLabelNoFriend;
	public List<ItemFriend> listFriendItem = new List<ItemFriend>(); 
	#endregion

	/// <summary>
	/// onJoin gets the friend's location (join), onSendCoin the friend's accessId (send). Pages are
	/// 1-based with six friends each: page 2 starts at index 6.
	/// </summary>
	public void CreateFriendList (Action<string> onJoin, Action<string> onSendCoin, JsonClass.FriendInfo[] friendList, int pageNo)
	{
		// The "no friend" label starts visible and is hidden only once the loop adds an item.
		objLabelNoFriend.SetActive(true);

		Utils.ClearChildrenList(gridFriend);
		listFriendItem.Clear();
		// pageNo is expected to be 1 or more. Page 3 starts at index 12, and a start past the end
		// of friendList adds nothing and leaves the label shown.
		int startPoint = (pageNo - 1) * 6;
		int count = 0;
		GameObject friendItem;
		for (int i = startPoint; i < friendList.Length; i ++)
		{
			string friendAccessId = friendList[i].accessId;
			string friendLocation = friendList[i].location;
			friendItem = NGUITools.AddChild(gridFriend, Resources.Load<GameObject>("Prefabs/Items/ItemFriend"));
			friendItem.GetComponent<ItemFriend>().SetItem(friendList[i]);
			friendItem.GetComponent<ItemFriend>().objBtnJoin.GetComponent<UIEventTrigger>().onClick.Clear();
			friendItem.GetComponent<ItemFriend>().objBtnJoin.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
			{
				onJoin(friendLocation);
			}));
			friendItem.GetComponent<ItemFriend>().objBtnSend.GetComponent<UIEventTrigger>().onClick.Clear();
			friendItem.GetComponent<ItemFriend>().objBtnSend.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(()=>
			{
				onSendCoin(friendAccessId);
			}));
			listFriendItem.Add(friendItem.GetComponent<ItemFriend>());
			count ++;
			// Stopping at six caps the page. The sixth item breaks out before the line below, but
			// the label was already hidden by the first item.
			if (count.Equals(6))
			{
				break;
			}
			objLabelNoFriend.SetActive(false);
		}

		gridFriend.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Only items on the current page are searched. Every one whose accessId equals friendId gets
	/// SetSendAble(false), and an id not on the page changes nothing.
	/// </summary>
	public void SetSendSuccess (string friendId)
	{
		for (int i = 0; i < listFriendItem.Count; i ++)
		{
			if (friendId.Equals(listFriendItem[i].friendInfo.accessId))
			{
				listFriendItem[i].SetSendAble(false);
			}
		}
	}
}

/*
 * Builds a two-tab popup from one shared message list, with messages of type "coin" in the gift
 * table and type "friend" in the friend-request table, each tab having its own empty-state label
 * and bulk-action button. SetTabPointer hides both bulk buttons and shows the selected tab's empty
 * label. The Create methods then rebuild a table and wire each row's buttons to caller callbacks
 * by mail id. They reveal the bulk button and hide the empty labels only when a matching message
 * exists. ClearAll empties one table and restores its empty label.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class UIPopupMessages : MonoBehaviour
{
	public GameObject objBtnClose;

	public GameObject tableCollectGifts;
	public GameObject tableFriendRequests;
	
	public ItemCommonTab objTabCollectGifts;
	public ItemCommonTab objTabFriendRequests;

	public GameObject objBtnCollectAll;
	public GameObject objBtnAcceptAll;

	public GameObject objLabelNoGift;
	public GameObject objLabelNoFriendReq;

	/// <summary>
	/// idx 0 selects gifts and 1 selects friend requests; any other value only hides both bulk
	/// buttons. The empty label stays visible until a Create call finds a matching message, so call
	/// this before the matching Create method.
	/// </summary>
	public void SetTabPointer( int idx )
	{
		objBtnAcceptAll.SetActive(false);
		objBtnCollectAll.SetActive(false);

		switch( idx )
		{
		case 0:
			objLabelNoGift.SetActive(true);
			objLabelNoFriendReq.SetActive(false);

			objTabFriendRequests.SetPopupTab(false);
			objTabCollectGifts.SetPopupTab(true);
			break;

		case 1:
			objLabelNoGift.SetActive(false);
			objLabelNoFriendReq.SetActive(true);

			objTabCollectGifts.SetPopupTab(false);
			objTabFriendRequests.SetPopupTab(true);
			break;
		}
	}

	/// <summary>
	/// cmd takes the same type strings the messages use; any other value leaves everything
	/// unchanged.
	/// </summary>
	public void ClearAll( string cmd )
	{
		switch( cmd )
		{
		case "coin":
			Utils.ClearChildrenList( tableCollectGifts );
			
			objLabelNoGift.SetActive(true);
			objLabelNoFriendReq.SetActive(false);
			break;

		case "friend":
			Utils.ClearChildrenList( tableFriendRequests );
			
			objLabelNoGift.SetActive(false);
			objLabelNoFriendReq.SetActive(true);
			break;
			
		}
	}


	public void CreateCollectGiftList( Action<string> onCollect, List<JsonClass.Message> messageList )
	{
		Utils.ClearChildrenList( tableCollectGifts );
		for( int i=0; i<messageList.Count; i++ )
		{
			if( messageList[i].type.Equals( "coin" ) )
			{
				// Copying the id into a per-iteration local makes each click lambda capture its
				// own row's id; capturing the loop variable i would read messageList.Count at
				// click time.
				string mailId = messageList[i].mailId;
				GameObject item = NGUITools.AddChild( tableCollectGifts, Resources.Load<GameObject>("Prefabs/Items/ItemMessages") );
				item.GetComponent<ItemMessage>().SetItem( messageList[i] );
				// Clearing first drops any handlers the prefab's trigger already holds, so a click
				// runs only onCollect.
				item.GetComponent<ItemMessage>().objBtnCollect.GetComponent<UIEventTrigger>().onClick.Clear();
				item.GetComponent<ItemMessage>().objBtnCollect.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
					onCollect( mailId );
				}));
				// This is set only inside the match, so with no coin messages the bulk button
				// stays hidden as SetTabPointer left it.
				objBtnCollectAll.SetActive( true );
				
				objLabelNoGift.SetActive(false);
				objLabelNoFriendReq.SetActive(false);
			}
		}
		// Repositioning once after all rows are added lays out the table, including when it was
		// cleared to empty.
		tableCollectGifts.GetComponent<UITable>().Reposition();
	}

	public void CreateFriendReqList( Action<string> onAccept, Action<string> onDecline, List<JsonClass.Message> messageList )
	{
		Utils.ClearChildrenList( tableFriendRequests );
		for( int i=0; i<messageList.Count; i++ )
		{
			if( messageList[i].type.Equals( "friend" ) )
			{
				string mailId = messageList[i].mailId;
				GameObject item = NGUITools.AddChild( tableFriendRequests, Resources.Load<GameObject>("Prefabs/Items/ItemMessages") );
				item.GetComponent<ItemMessage>().SetItem( messageList[i] );
				item.GetComponent<ItemMessage>().objBtnAccept.GetComponent<UIEventTrigger>().onClick.Clear();
				item.GetComponent<ItemMessage>().objBtnAccept.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
					onAccept( mailId );
				}));
				
				// The decline button gets the same clear-then-add wiring, so accept and decline
				// both report this row's mail id.
				item.GetComponent<ItemMessage>().objBtnNo.GetComponent<UIEventTrigger>().onClick.Clear();
				item.GetComponent<ItemMessage>().objBtnNo.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
					onDecline( mailId );
				}));
				// The accept-all button appears only when at least one friend message was found.
				objBtnAcceptAll.SetActive( true );
				
				objLabelNoGift.SetActive(false);
				objLabelNoFriendReq.SetActive(false);
			}
		}
		tableFriendRequests.GetComponent<UITable>().Reposition();
	}
}

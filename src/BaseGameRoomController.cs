/*
 * Gives every game room controller one shared dispatch layer: each public entry point (Create,
 * Destroy, SetRoomInfo, the Evt* handlers and ChangeCardColor) forwards its arguments unchanged to
 * a matching virtual On* hook whose base body is empty. A subclass reacts to a room event by
 * overriding the hook and leaves the entry point alone. That way any bookkeeping in the entry
 * points still runs before the override. The only shared state is roomId. Create sets it and
 * EvtTrans replaces it, in each case before the hook runs.
 */
using UnityEngine;


public class BaseGameRoomController : IGameRoomController
{
	/// <summary>
	/// Read by hooks to learn the current room. Destroy does not clear it, so it keeps the last id
	/// after the controller is torn down.
	/// </summary>
	public string roomId {
		get;
		set;
	}

	public virtual void Create(GameObject parent, string roomId)
	{
		// Stored before OnCreate is called, so an override can already read roomId. The parent
		// object is not kept here and is only passed on to the hook.
		this.roomId = roomId;

		OnCreate (parent, roomId);
	}
	
	public virtual void OnCreate(GameObject parent, string roomId)
	{
	}

	public virtual void Destroy()
	{
		OnDestroy ();
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void SetRoomInfo(JsonClass.OnRoomInfo roomInfo)
	{
		OnSetRoomInfo (roomInfo);
	}

	public virtual void OnSetRoomInfo(JsonClass.OnRoomInfo roomInfo)
	{
	}

	public virtual void EvtRoomInfo(JsonClass.OnRoomInfo roomInfo)
	{
		OnEvtRoomInfo (roomInfo);
	}

	public virtual void OnEvtRoomInfo(JsonClass.OnRoomInfo roomInfo)
	{
	}

	public virtual void EvtMsg(string cmd, string msg)
	{
		OnEvtMsg (cmd, msg);
	}

	public virtual void OnEvtMsg(string cmd, string msg)
	{
	}

	public virtual void EvtTableClear(JsonClass.OnTableClear data)
	{
		OnEvtTableClear (data);
	}

	public virtual void OnEvtTableClear(JsonClass.OnTableClear data)
	{
	}

	public virtual void EvtRoundBetted(JsonClass.OnRoundBetted data)
	{
		OnEvtRoundBetted (data);
	}

	public virtual void OnEvtRoundBetted (JsonClass.OnRoundBetted data)
	{
	}

	/// <summary>
	/// Unlike its neighbours, this entry point forwards to OnStartBet rather than an OnEvt-prefixed
	/// hook, so overrides must use that name.
	/// </summary>
	public virtual void EvtStartBet(JsonClass.OnStartBet data)
	{
		OnStartBet (data);
	}

	public virtual void OnStartBet(JsonClass.OnStartBet data)
	{
	}

	public virtual void EvtTable(JsonClass.OnTable data)
	{
		OnEvtTable (data);
	}

	public virtual void OnEvtTable (JsonClass.OnTable data)
	{
	}

	public virtual void EvtUCard(string[] data)
	{
		OnEvtUCard (data);
	}

	public virtual void OnEvtUCard (string[] data)
	{
	}

	public virtual void EvtRound(JsonClass.OnRound data)
	{
		OnEvtRound (data);
	}

	public virtual void OnEvtRound (JsonClass.OnRound data)
	{
	}

	public virtual void EvtCCard(JsonClass.OnCCard data)
	{
		OnEvtCCard (data);
	}
	
	public virtual void OnEvtCCard (JsonClass.OnCCard data)
	{
	}

	public virtual void EvtOpenCard(JsonClass.OnOpenCard[] data)
	{
		OnEvtOpenCard (data);
	}

	public virtual void OnEvtOpenCard (JsonClass.OnOpenCard[] data)
	{
	}

	public virtual void EvtBetted(JsonClass.OnBetted data)
	{
		OnEvtBetted (data);
	}

	public virtual void OnEvtBetted (JsonClass.OnBetted data)
	{
	}

	public virtual void EvtShowdown(JsonClass.OnShowdown data)
	{
		OnEvtShowdown (data);
	}

	public virtual void OnEvtShowdown (JsonClass.OnShowdown data)
	{
	}

	public virtual void EvtUserList(JsonClass.PokerUser[] data)
	{
		OnEvtUserList (data);
	}

	public virtual void OnEvtUserList (JsonClass.PokerUser[] data)
	{
	}

	public virtual void EvtChat(JsonClass.OnChat data)
	{
		OnEvtChat (data);
	}

	public virtual void OnEvtChat (JsonClass.OnChat data)
	{
	}

	public virtual void EvtGift(JsonClass.OnGift data)
	{
		OnEvtGift (data);
	}

	public virtual void OnEvtGift (JsonClass.OnGift data)
	{
	}

	public virtual void EvtTrans(string data)
	{
		// The incoming string replaces the room id before the hook runs. For example, on a
		// controller created with "A", EvtTrans("B") makes roomId read "B" inside OnEvtTrans.
		roomId = data;

		OnEvtTrans (data);
	}

	public virtual void OnEvtTrans (string data)
	{
	}

	public virtual void EvtRebuy(JsonClass.MttRebuy data)
	{
		OnEvtRebuy (data);
	}

	public virtual void OnEvtRebuy (JsonClass.MttRebuy data)
	{
	}

	public virtual void EvtAddOn(JsonClass.MttAddOn data)
	{
		OnEvtAddOn (data);
	}

	public virtual void OnEvtAddOn (JsonClass.MttAddOn data)
	{
	}

	public virtual void EvtStartRebuy(JsonClass.StartMttRebuy data)
	{
		OnEvtStartRebuy (data);
	}

	public virtual void OnEvtStartRebuy (JsonClass.StartMttRebuy data)
	{
	}

	public virtual void EvtEndRebuy()
	{
		OnEvtEndRebuy ();
	}

	public virtual void OnEvtEndRebuy ()
	{
	}

	public virtual void EvtBlind(JsonClass.BlindInfo data)
	{
		OnEvtBlind (data);
	}

	public virtual void OnEvtBlind (JsonClass.BlindInfo data)
	{
	}

	/// <summary>
	/// The callback is handed through unchanged. The base hook never invokes it, so only an
	/// override can answer it.
	/// </summary>
	public virtual void EvtMttWinner (JsonClass.MttWinner data, System.Action<bool> cb)
	{
		OnEvtMttWinner (data, cb);
	}

	public virtual void OnEvtMttWinner (JsonClass.MttWinner data, System.Action<bool> cb)
	{
	}

	/// <summary>
	/// Carries no data and only forwards to OnChangeCardColor.
	/// </summary>
	public virtual void ChangeCardColor()
	{
		OnChangeCardColor ();
	}

	public virtual void OnChangeCardColor()
	{
	}
}

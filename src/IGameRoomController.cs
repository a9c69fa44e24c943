/*
 * Declares the contract for table controllers. The Evt* methods take the same payload types that
 * GameRoomModel's SetEvt_* callbacks deliver, minus the roomId, which each implementation exposes
 * through the roomId property so a caller can match pushes to the right controller.
 */
using UnityEngine;

/// <summary>
/// 게임룸 컨트롤러: what GameController calls on each of its tables.
/// </summary>
public interface IGameRoomController
{
	string roomId { get; }

	void Create(GameObject parent, string roomId);
	void Destroy();
	void ChangeCardColor();
	void EvtMsg(string cmd, string msg);
	void EvtRoomInfo(JsonClass.OnRoomInfo roomInfo);
	void EvtTableClear(JsonClass.OnTableClear data);
	void EvtRoundBetted(JsonClass.OnRoundBetted data);
	void EvtStartBet(JsonClass.OnStartBet data);
	void EvtTable(JsonClass.OnTable data);
	void EvtUCard(string[] data);
	void EvtRound(JsonClass.OnRound data);
	void EvtCCard(JsonClass.OnCCard data);
	void EvtOpenCard(JsonClass.OnOpenCard[] data);
	void EvtShowdown(JsonClass.OnShowdown data);
	void EvtBetted(JsonClass.OnBetted data);
	void EvtUserList(JsonClass.PokerUser[] data);
	void EvtChat(JsonClass.OnChat data);
	void EvtGift(JsonClass.OnGift data);
	void EvtTrans(string data);
	void EvtRebuy(JsonClass.MttRebuy data);
	void EvtAddOn(JsonClass.MttAddOn data);
	void EvtStartRebuy(JsonClass.StartMttRebuy data);
	void EvtEndRebuy();
	void EvtBlind(JsonClass.BlindInfo data);
	/// <summary>
	/// EvtMttWinner is the only member that also takes a callback, a bool Action supplied by the
	/// caller.
	/// </summary>
	void EvtMttWinner(JsonClass.MttWinner data, System.Action<bool> cb);
}

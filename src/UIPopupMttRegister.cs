/*
 * Shows a tournament buy-in popup in which the player pays with tickets or coins. OpenPopup fills
 * the labels from the room's buy-in data and the local user's holdings, and decides which of the
 * two methods the user can afford. OnClickBuyInMethod then reads those flags to move the selection
 * marker and unlock the confirm button. OpenPopup must therefore run before any click is handled.
 */
using UnityEngine;
using System;

public class UIPopupMttRegister : MonoBehaviour
{
	//		MTT BUY IN TICKET / COIN PROCESS
	//		# object
	//		- button lock : 잠금
	//		- object : 티켓 / 코인 바
	//
	//		# 내 티켓 내 코인 확인
	//		if 티켓 있음 :
	//			[BTN] 티켓 선택 가능
	//		if 티켓 없음:
	//			[BTN] 티켓 선택 불가 (잠금)
	//		if 코인 있음:
	//			[BTN] 코인 선택 가능
	//		if 코인 없음:
	//			[BTN] 코인 선택 불가 (잠금)

	public GameObject objBtnClose;
	public GameObject objBtnTicket;
	public GameObject objBtnCoin;
	public GameObject objBtnCancel;
	public GameObject objBtnConfirm;
	public GameObject objBtnComfirmDisable;
	public GameObject objTicketSelected;
	public GameObject objCoinSelected;

	public UISprite spriteTicket;
	public UILabel labelTicketCnt;
	public UILabel labelMyTicketCnt;

	public UILabel labelCoinAmt;
	public UILabel labelMyCoinAmt;

	public UILabel labelText;

	public GameObject objTicketDisable;
	public GameObject objCoinDisable;

	/// <summary>
	/// Set only by OpenPopup and read by OnClickBuyInMethod, so they hold stale values from the
	/// previous room until the popup is reopened.
	/// </summary>
	bool isTicketAvailable = false;
	bool isCoinAvailable = false;


	public void OpenPopup()
	{
		this.gameObject.SetActive(true);

		objTicketSelected.SetActive(false);
		objCoinSelected.SetActive(false);

		///	TICKET

		if (PopupMttDetailController.mttRoomInfo_InDetail.buyInTicket.Equals("S"))
		{
			// A "S" code has its own sprite. Other codes are lowercased into the name, so "A"
			// gives "icon_ticket_a".
			spriteTicket.spriteName = "icon_ticket_super";
		}

		else
		{
			spriteTicket.spriteName = "icon_ticket_" + PopupMttDetailController.mttRoomInfo_InDetail.buyInTicket.ToLower();
		}

		labelTicketCnt.text = "x " + Utils.ConvertUlongToString((ulong)PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity, 5);

		///	COIN

		labelCoinAmt.text = Utils.ConvertUlongToString(PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins, 10);
		labelMyCoinAmt.text = Localization.Get("Text_MyCoins").Replace("%n", Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 12));


		labelMyTicketCnt.text = "x " + PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity;


		///	CHECK TICKET AND COIN AVAILABLE

		isTicketAvailable = false;

		// Each held ticket whose type matches the room's code rewrites the owned-count label. The
		// ticket becomes usable once any match holds at least the required quantity, e.g. needing
		// 3 while holding 5.
		for (int i = 0; i < Config.USERINFO_ME.tickets.Length; i++)
		{
			if (PopupMttDetailController.mttRoomInfo_InDetail.buyInTicket.Equals(Config.USERINFO_ME.tickets[i].ticketType))
			{
				labelMyTicketCnt.text = Localization.Get("Text_MyTickets").Replace("%n", Utils.ConvertUlongToString((ulong)Config.USERINFO_ME.tickets[i].amt, 5));

				if (PopupMttDetailController.mttRoomInfo_InDetail.buyInTicketQuantity <= Config.USERINFO_ME.tickets[i].amt)
				{
					isTicketAvailable = true;
				}
			}
		}

		// Holding too few matching tickets also lands here, so the label reads 0 even when the
		// user owns a smaller number.
		if (!isTicketAvailable)
		{
			labelMyTicketCnt.text = Localization.Get("Text_MyTickets").Replace("%n", "0");
		}




		isCoinAvailable = false;

		if (PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins <= Config.USERINFO_ME.coins)
		{
			isCoinAvailable = true;
		}

		// A coin price of zero means tickets only. It must override the earlier check, since 0 is
		// always within the user's coins.
		if (PopupMttDetailController.mttRoomInfo_InDetail.buyInCoins.Equals(0))
		{
		labelCoinAmt.text = "-";
			isCoinAvailable = false;
			labelText.text = Localization.Get("Text_BuyInOptionsDescription_OnlyTickets");
		}

		else
		{
			labelText.text = Localization.Get("Text_BuyInOptionsDescription");
		}

		///	SET ENABLED

		objTicketDisable.SetActive(!isTicketAvailable);
		objCoinDisable.SetActive(!isCoinAvailable);

		// Confirm starts disabled until a usable method is picked.
		objBtnConfirm.SetActive(false);
		objBtnComfirmDisable.SetActive(true);
	}

	// buyInIndex 0 : ticket
	// buyInIndex 1 : coin
	public bool OnClickBuyInMethod(int buyInIndex)
	{
		// Returns whether the picked method was accepted. Any index other than 0 or 1 changes
		// nothing and returns false.
		switch (buyInIndex)
		{
			// ticket selected
			case 0:
				objCoinSelected.SetActive(!isTicketAvailable);
				objTicketSelected.SetActive(isTicketAvailable);

				if (isTicketAvailable)
				{
					objBtnConfirm.SetActive(true);
					objBtnComfirmDisable.SetActive(false);
				}

				return isTicketAvailable;

			// coin selected
			case 1:
				
				objTicketSelected.SetActive(!isCoinAvailable);
				objCoinSelected.SetActive(isCoinAvailable);

				if (isCoinAvailable)
				{
					objBtnConfirm.SetActive(true);
					objBtnComfirmDisable.SetActive(false);
				}

				return isCoinAvailable;
		}

		return false;
	}


	/// <summary>
	/// Only deactivates the object. Labels and flags stay until the next OpenPopup.
	/// </summary>
	public void ClosePopup()
	{
		this.gameObject.SetActive(false);
	}
}

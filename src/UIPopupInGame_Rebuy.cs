/*
 * Offers a tournament rebuy paid either with tickets of one type or with coins, under a countdown.
 * SetData fills the price and holdings labels and works out whether the player's tickets and coins
 * each cover the cost. It greys out the options that don't and starts a one-second coroutine that
 * updates the remaining time and closes the popup at zero. OnClickBuyInMethod then marks the
 * chosen method and enables confirm only when that method is available.
 */
using System.Collections;
using UnityEngine;

public class UIPopupInGame_Rebuy : MonoBehaviour {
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
	/// Set by SetData and read by OnClickBuyInMethod; both flags are recomputed on every SetData
	/// call.
	/// </summary>
	bool isTicketAvailable = false;
	bool isCoinAvailable = false;
    
    private ulong rebuyCoins;
    private int leftTime;
    private Coroutine timeRoutine;

    IEnumerator SetTime() {
        while(true) {
            if(0 < leftTime) {
                labelText.text = Localization.Get("Text_RebuyMent").Replace("%m", leftTime.ToString());
            }
            else {
                StopCoroutine(SetTime());
                ClosePopup();
            }

            leftTime--;
            yield return new WaitForSeconds(1f);
        }
    }
    
    public void SetData(JsonClass.MttRebuy data) {
        // Activated here as well as in OpenPopup, since the coroutine started at the end of this
        // method needs an active object.
        gameObject.SetActive(true);

        leftTime = data.rebuyTime;
        objTicketSelected.SetActive(false);
        objCoinSelected.SetActive(false);
        
        // Ticket type "S" uses the super ticket icon; any other type is lowercased into the sprite
        // name, e.g. "A" gives icon_ticket_a.
        if(data.rebuyTicket.Equals("S")) {
            spriteTicket.spriteName = "icon_ticket_super";
        }
        else {
            spriteTicket.spriteName = "icon_ticket_" + data.rebuyTicket.ToLower();
        }
        labelTicketCnt.text = "x " + Utils.ConvertUlongToString((ulong)data.rebuyTicketQuantity, 5);

        labelCoinAmt.text = Utils.ConvertUlongToString(data.rebuyCoins, 10);
        labelMyCoinAmt.text = Localization.Get("Text_MyCoins").Replace("%n", Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 12));
        labelMyTicketCnt.text = Localization.Get("Text_MyTickets").Replace("%n", "0");
        isTicketAvailable = false;
        
        // Only a ticket entry whose type matches rebuyTicket counts, and its amount replaces the 0
        // shown above. Ticket payment is available when its amount is at least
        // rebuyTicketQuantity, e.g. 3 owned covers a quantity of 2.
        for(int i = 0; i < Config.USERINFO_ME.tickets.Length; i++) {
            if(data.rebuyTicket.Equals(Config.USERINFO_ME.tickets[i].ticketType)) {
                labelMyTicketCnt.text = Localization.Get("Text_MyTickets").Replace("%n", Utils.ConvertUlongToString((ulong)Config.USERINFO_ME.tickets[i].amt, 5));
                if(data.rebuyTicketQuantity <= Config.USERINFO_ME.tickets[i].amt) {
                    isTicketAvailable = true;
                }
            }
        }

        isCoinAvailable = false;
        // Equal amounts count, e.g. a rebuy of 500 coins is available with exactly 500 coins.
        if(data.rebuyCoins <= Config.USERINFO_ME.coins) {
            isCoinAvailable = true;
        }
        objTicketDisable.SetActive(!isTicketAvailable);
        objCoinDisable.SetActive(!isCoinAvailable);
        
        // Confirm stays disabled until OnClickBuyInMethod accepts a method.
        objBtnConfirm.SetActive(false);
        objBtnComfirmDisable.SetActive(true);
        
        if(timeRoutine != null) StopCoroutine(timeRoutine);
        timeRoutine = StartCoroutine(SetTime());
    }

    /// <summary>
    /// idx 0 picks tickets and 1 picks coins; any other value changes nothing and returns false. If
    /// the picked method is unavailable, the other method's marker is lit instead, confirm keeps
    /// its current state, and false is returned.
    /// </summary>
    public bool OnClickBuyInMethod(int idx) {
		switch(idx) {
		case 0: // Ticket
			objCoinSelected.SetActive(!isTicketAvailable);
			objTicketSelected.SetActive(isTicketAvailable);

			if(isTicketAvailable) {
				objBtnConfirm.SetActive(true);
                objBtnComfirmDisable.SetActive(false);
			}
			return isTicketAvailable;
		case 1: // Coins
			objTicketSelected.SetActive(!isCoinAvailable);
			objCoinSelected.SetActive(isCoinAvailable);

			if(isCoinAvailable) {
				objBtnConfirm.SetActive(true);
                objBtnComfirmDisable.SetActive(false);
			}
			return isCoinAvailable;
		}

		return false;
	}

    public void OpenPopup(JsonClass.MttRebuy data) {
        gameObject.SetActive(true);
        SetData(data);
    }

    public void ClosePopup() {
        gameObject.SetActive(false);
    }
}

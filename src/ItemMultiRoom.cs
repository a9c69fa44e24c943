/*
 * Drives one entry in a multi-table list. A live table is tinted by its room type and shows two
 * card slots and an alert badge, while an entry whose room id is "END" shows groupBtn instead.
 * SetItem is the entry point: it stores the index and room id, then replays the flags in
 * multiRoomState through SetEnable, SetSitAndOut, DealedCards or CollectedCards, and SetAlert, so
 * the view can be rebuilt from saved state alone. These methods can also be called one at a time
 * as the table changes, and each writes its flag back into multiRoomState.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using JsonClass;

public class ItemMultiRoom : MonoBehaviour {
	#region Define

	// Item State
	public GameObject groupTable;		// On enable
	public GameObject groupBtn;			// On disable
	public UISprite spriteBg;

	// BTN State
	public GameObject objCard1;
	public GameObject objCard2;
	public UILabel labelCard1Num;
	public UILabel labelCard2Num;
	public UISprite spriteCard1Shape;
	public UISprite spriteCard2Shape;

	// Table State
	public GameObject objAlert;		// Close and alert to user

	// Info
	public int idx;
    /// <summary>
    /// Holds the entry's room id, its enabled, seated, dealt and alert flags, and its cards; the
    /// methods below update it and SetItem rebuilds the view from whatever it holds.
    /// </summary>
    public MultiRoomState multiRoomState = new MultiRoomState();
	#endregion Define

	#region MultiRoom Set Item
	/// <summary>
	/// Visibility of the whole entry comes from _isEnable, while the table's enabled or disabled
	/// tint comes from multiRoomState.isEnabled; the two are independent. The room id is stored
	/// first because both the tint switch and the "END" check read it.
	/// </summary>
	public void SetItem(bool isInit, int _idx, string _roomId, bool _isEnable) {
		idx = _idx;
		multiRoomState.roomId = _roomId;

		gameObject.SetActive(_isEnable);

        // 텍스처 색상 지정
        switch(Utils.CheckRoomType(multiRoomState.roomId)) {
            // Room types other than "CASH" and "MTT" match no case and keep the colors the sprites
            // already have.
            case "CASH":
                spriteBg.color = Config.COLOR.MULTITABLE_BG_CASH_ENABLE;
                objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                break;
            case "MTT":
                spriteBg.color = Config.COLOR.MULTITABLE_BG_MTT_ENABLE;
                objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                break;
        }

        // Available Table
		if(!multiRoomState.roomId.Equals("END")) {
			// Order matters below: the dealt or collected step runs after SetSitAndOut, so its
			// card layout replaces the one set from the seat flag.
			groupBtn.SetActive(false);
			groupTable.SetActive(true);

            // 테이블 활성화
            SetEnable(multiRoomState.isEnabled);

            // 착석 여부
            SetSitAndOut(multiRoomState.isSit);

            // 카드 분배 및 수집
            if (multiRoomState.isDealed) {
                // The saved array is passed back in and stored again, so the same two cards are
                // redrawn.
                DealedCards(multiRoomState.cards);
            } else {
                CollectedCards();
            }

            // 알람 받기 유무 확인
            if (multiRoomState.isAlert) {
                // SetAlert checks isEnabled itself, so the badge appears only if SetEnable above
                // left the table disabled.
                SetAlert();
            }
        } else {
			groupTable.SetActive(false);
			groupBtn.SetActive(true);
		}
	}

	// 스핀 상태에 따른 이미지 세팅
	public void SetImage(string state) {
		// Maps a state name to which card objects are visible: "INIT" hides slots and faces, "SIT"
		// shows the slots only, "DEALED" shows slots and faces, and "COLLECTED" hides the faces
		// but leaves the slots as they were. Only "INIT" and "SIT" change isSit; an unknown name
		// does nothing.
		switch (state) {
		case "INIT":
                multiRoomState.isSit = false;
			objCard1.SetActive(false);
			objCard2.SetActive(false);

			spriteCard1Shape.gameObject.SetActive(false);
			spriteCard2Shape.gameObject.SetActive(false);
			labelCard1Num.gameObject.SetActive(false);
			labelCard2Num.gameObject.SetActive(false);
			break;
		case "SIT":
                multiRoomState.isSit = true;
			objCard1.SetActive(true);
			objCard2.SetActive(true);
			break;
		case "DEALED":
			objCard1.SetActive(true);
			objCard2.SetActive(true);

			spriteCard1Shape.gameObject.SetActive(true);
			spriteCard2Shape.gameObject.SetActive(true);
			labelCard1Num.gameObject.SetActive(true);
			labelCard2Num.gameObject.SetActive(true);
			break;
		case "COLLECTED":
			spriteCard1Shape.gameObject.SetActive(false);
			spriteCard2Shape.gameObject.SetActive(false);
			labelCard1Num.gameObject.SetActive(false);
			labelCard2Num.gameObject.SetActive(false);
			break;
		}
	}

	// 착석 및 이탈
	public void SetSitAndOut(bool tf) {
		if (tf.Equals(true)) {
			SetImage("SIT");	// Set Item BTN Image
		} else {
			SetImage("INIT");
		}
	}

	// 카드 배분
	public void DealedCards(string[] cards) {
        // Faces are drawn from cards[0] and cards[1], and the state is saved only when at least
        // two entries exist; with fewer, the DEALED layout is still shown with whatever faces were
        // set before. cards must not be null.
        if (cards.Length > 1) {
            Utils.SetMultiTableBtnCards(cards[0], spriteCard1Shape, labelCard1Num);
            Utils.SetMultiTableBtnCards(cards[1], spriteCard2Shape, labelCard2Num);
            multiRoomState.isDealed = true;
            multiRoomState.cards = cards;
		}
		SetImage("DEALED");
		groupBtn.SetActive(false);
		groupTable.SetActive(true);
	}

	// 카드 수집
	public void CollectedCards() {
		// isSit and the card slots are left alone, so a seated player keeps the face-down slots
		// while the faces are hidden.
		SetImage("COLLECTED");
        multiRoomState.isDealed = false;
		groupBtn.SetActive(false);
		groupTable.SetActive(true);

		spriteCard1Shape.gameObject.SetActive(false);
		spriteCard2Shape.gameObject.SetActive(false);
		labelCard1Num.gameObject.SetActive(false);
		labelCard2Num.gameObject.SetActive(false);
	}
	#endregion MultiRoom Set Item
	#region SetState
	// 대기 / 활성 상태 세팅
	public void SetEnable(bool tf) {
        // Stored first so SetAlert can later decide from it. Enabling hides objAlert but leaves
        // multiRoomState.isAlert set, so a later SetItem shows the badge again only if the table
        // is disabled by then.
        multiRoomState.isEnabled = tf;
        if (tf) {
            objAlert.SetActive(false);
            // 텍스처 색상 지정
            switch (Utils.CheckRoomType(multiRoomState.roomId)) {
                case "CASH":
                    spriteBg.color = Config.COLOR.MULTITABLE_BG_CASH_ENABLE;
                    objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_ENABLE;
                    break;
                case "MTT":
                    spriteBg.color = Config.COLOR.MULTITABLE_BG_MTT_ENABLE;
                    objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_ENABLE;
                    break;
            }
        } else {
            // 텍스처 색상 지정
            switch (Utils.CheckRoomType(multiRoomState.roomId)) {
                case "CASH":
                    spriteBg.color = Config.COLOR.MULTITABLE_BG_CASH_DISABLE;
                    objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_CASH_DISABLE;
                    break;
                case "MTT":
                    spriteBg.color = Config.COLOR.MULTITABLE_BG_MTT_DISABLE;
                    objCard1.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    objCard2.GetComponent<UISprite>().color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    labelCard1Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    labelCard2Num.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    spriteCard1Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    spriteCard2Shape.color = Config.COLOR.MULTITABLE_CONTEXT_MTT_DISABLE;
                    break;
            }
        }
    }

    // 니가 알림 테이블 해제 할래?
    public void SetAlert() {
		// On an enabled table the call does nothing; the flag and badge are set only while
		// disabled.
		if (multiRoomState.isEnabled.Equals(false)) {
            multiRoomState.isAlert = true;
			objAlert.SetActive(true);
        }
    }
    
	#endregion SetState
}

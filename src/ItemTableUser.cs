/*
 * Drives one seat's player widget at the poker table: name, level, coins, avatar, timer bar,
 * action marks, bet chips, chat and emoticon bubbles, and the two hole cards held in listCard.
 * InitUser sets the seat's default look and SetPosition lays out its parts. SetUserInfo then
 * applies server state, SetBetting and SetMark react to each player action, and ClearUser resets
 * it between hands. Card motion goes through ItemTableUserCard, which needs the same PARENT and
 * seatNum this class keeps. Update runs the turn timer only while isBettingTime is set by
 * SetBettingTime.
 */
using UnityEngine;
using JsonClass;

public class ItemTableUser : MonoBehaviour {
	public UILabel								labelLevel;
	public UILabel								labelNickName;
	public UILabel								labelCoin;
	public UILabel								labelBettingAmt;
	public UISlider								progressTimer;
	public GameObject							objWinnerEffect;
	public UITexture							textureUserImage;
	public UISprite								spriteGift;
	public UISprite								spriteEmoticon;
	public UISprite								spriteTag;
	public GameObject							objGiftList;
	public GameObject							objGroupCardDescription;
	public UILabel								labelCardDescription;
	public GameObject							objTimeBank;
	public UILabel								labelTimeBank;
	public GameObject							objChat;
	public UILabel								labelChat;
	public GameObject 							objBettingInfo;
	public GameObject 							objBettingBox;
	public GameObject 							objBettingInfo_Coin;
	public GameObject 							objBettingInfo_Check;
	public GameObject 							objBettingInfo_Call;
	public GameObject 							objBettingInfo_Bet;
	public GameObject 							objMark_Dealer;
	public GameObject 							objMark_Fold;
	public GameObject 							objMark_Check;
	public GameObject 							objMark_Call;
	public GameObject 							objMark_Bet;
	public GameObject 							objMark_Raise;
	public GameObject 							objMark_BB;
	public GameObject							objMark_SmB;
	public GameObject 							objMark_Straddle;
	public GameObject 							objMark_AllIn;
	public GameObject 							objMark_Winner;
	public GameObject							objMark_SittingOut;
	public ItemTableUserCard[]					listCard;
	public GameObject							objGainedCoin;
	public GameObject							objWaitForNextHandsMent;

	public PokerUser							userInfo;
	/// <summary>
	/// Seat anchor object; other players' widgets are reparented under it, and its localPosition is
	/// used to aim card and chip tweens back toward the table.
	/// </summary>
	private GameObject							PARENT;
	private int									seatNum;
	private bool								isMe;
	private bool								isBettingTime;
	/// <summary>
	/// Turn length in milliseconds; Update divides it by 1000 to get seconds.
	/// </summary>
	private int									totalBettingTime;
	/// <summary>
	/// Keeps the avatar download from restarting on every SetUserInfo call; reset only when a
	/// different accessId takes the seat.
	/// </summary>
	private bool								isSettedPhoto;

	/// <summary>
	/// Drains the timer bar in real time and shifts its color from green through yellow to red.
	/// Example with totalBettingTime 15000: each second removes 1/15 of the bar. At 0.9 the color
	/// is (0,1,0); at 0.5 it is about (0.8,1,0); at 0.3 it is (1,0.4,0). Once the value hits 0 the
	/// turn ends through SetBettingTime(false,...).
	/// </summary>
	private void Update() {
		if(isBettingTime) {
			progressTimer.value -= Time.deltaTime / (this.totalBettingTime / 1000f);

			if(progressTimer.value > 0.5f) {
				progressTimer.gameObject.transform.Find("Foreground").GetComponent<UISprite>().color = new Color((1f - progressTimer.value - 0.1f) * 510 / 255, 1f, 0, 1f);
			} else {
				progressTimer.gameObject.transform.Find("Foreground").GetComponent<UISprite>().color = new Color(1f, (510 * (progressTimer.value - 0.1f)) / 255, 0, 1f);
			}
			
			if(progressTimer.value <= 0f) {
				SetBettingTime(false, 0, 0);
			}
		}
	}

	/// <summary>
	/// Objects without a wait message leave objWaitForNextHandsMent unset, so the null check lets
	/// this be called on any seat.
	/// </summary>
	public void SetMeWaitMent(bool tf) {
		if(this.objWaitForNextHandsMent != null) this.objWaitForNextHandsMent.SetActive(tf);
	}

	/// <summary>
	/// 유저 정보를 초기화한다.
	/// </summary>
	/// <param name="objParent">부모 객체</param>
	/// <param name="_seatNum">0-8의 값을 가진다</param>
	/// <param name="_isMe">본인 여부</param>
	public void InitUser(GameObject objParent, int _seatNum, bool _isMe) {
		this.PARENT = objParent;
		this.seatNum = _seatNum;
		this.isMe = _isMe;
		this.isBettingTime = false;

		// 유저 정보
		this.labelLevel.text  				= "0";
		this.labelNickName.text  			= string.Empty;
		this.labelCoin.text  				= "0";
		Utils.SetLabelBold(this.labelCoin);
		this.labelBettingAmt.text  			= "0";
		Utils.SetLabelBold(this.labelBettingAmt);
		this.progressTimer.Set(0.0f, true);
		this.objWinnerEffect.SetActive(false);
		this.textureUserImage.color			= Config.COLOR.USERIMAGE_DISABLE;
		this.spriteGift.spriteName 			= "btn_gift";
		this.SetTag(0);

		// 베팅 관련
		this.SetBetting(false, false, null);
		this.SetDealer(false);

		// 현재 상태 초기화
		this.InitMark();

		// 카드 초기화
		this.InitCard();

		if(Config.IS_ADMIN_MODE) {
			this.textureUserImage.gameObject.SetActive(false);
		}
		this.SetMeWaitMent(true);
	}

	/// <summary>
	/// Shows the emoticon with index idx+1 as a sprite name, then hides it after
	/// EMOTICON_VISIBLE_DURATION. Cancelling the pending hide first lets a new emoticon restart the
	/// timer instead of vanishing early. Throws if idx is not an integer string.
	/// </summary>
	public void SetOnEmoticon(string idx) {
		CancelInvoke("SetOffEmoticon");
		this.spriteEmoticon.spriteName = "emoticon_" + Utils.GetTwoPositionInteger(System.Convert.ToInt32(idx) + 1);
		this.spriteEmoticon.MakePixelPerfect();
		this.spriteEmoticon.gameObject.SetActive(true);
		Invoke("SetOffEmoticon", Config.TIME.EMOTICON_VISIBLE_DURATION);
	}
	
	public void SetOffEmoticon() {
		this.spriteEmoticon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same restartable timed display as the emoticon, reusing its duration constant.
	/// </summary>
	public void SetOnChat(string msg) {
		CancelInvoke("SetOffChat");
		this.labelChat.text = msg;
		this.objChat.SetActive(true);
		Invoke("SetOffChat", Config.TIME.EMOTICON_VISIBLE_DURATION);
	}
	
	public void SetOffChat() {
		this.objChat.SetActive(false);
	}

	/// <summary>
	/// Codes 0-5 map to none/red/yellow/green/blue/purple; any other code leaves the current color
	/// untouched.
	/// </summary>
	public void SetTag(int colorNum) {
		if(this.spriteTag != null) {
			switch (colorNum) {
				case 0 : this.spriteTag.color = Config.COLOR.TAG_NONE; break;
				case 1 : this.spriteTag.color = Config.COLOR.TAG_RED; break;
				case 2 : this.spriteTag.color = Config.COLOR.TAG_YELLOW; break;
				case 3 : this.spriteTag.color = Config.COLOR.TAG_GREEN; break;
				case 4 : this.spriteTag.color = Config.COLOR.TAG_BLUE; break;
				case 5 : this.spriteTag.color = Config.COLOR.TAG_PURPLE; break;
			}
		}
	}

	/// <summary>
	/// Applies a server user snapshot to the seat. Reads this.userInfo.accessId before replacing
	/// it, so userInfo must already hold an object on the first call.
	/// </summary>
	public void SetUserInfo(PokerUser _userInfo, bool _isMe) {
		/* 기존 유저가 아니라 다른 사람으로 바뀔 경우에만 인증 이미지로 바꾸어준다. */
		if(this.userInfo.accessId != _userInfo.accessId) {
			this.isSettedPhoto = false;
		}
		this.userInfo = _userInfo;
		this.isMe = _isMe;

		//효과(선물) 설정
		this.spriteGift.spriteName = Utils.GetGiftName(this.userInfo.giftIdx);
		// A gift index of -1 gets the smaller 37x37 size, any real gift gets 70x70.
		if(this.userInfo.giftIdx == -1) {
			this.spriteGift.SetDimensions(37, 37);
		} else {
			this.spriteGift.SetDimensions(70, 70);
		}

		// 유저 정보 설정
		this.labelLevel.text = _userInfo.level.ToString();
		this.labelNickName.text = _userInfo.nickName;
		this.labelCoin.text = Utils.ConvertUlongToString(_userInfo.coins, 12);
		Utils.SetLabelBold(this.labelCoin);
		if(this.userInfo.status.Equals((int)Config.TABLE_USER_STATUS.SITTING_OUT) || this.userInfo.status.Equals((int)Config.TABLE_USER_STATUS.MTT_NOT_JOIN)) {
			this.objMark_SittingOut.SetActive(true);
		} else {
			this.objMark_SittingOut.SetActive(false);
		}

		// 유저 터치 시 팝업 생성 이벤트
		this.gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
		this.gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
			PopupProfileController.currentAccessId = this.userInfo.accessId;
			PopupProfileController.currentUserObj = this;
			GameSystem.Instance.Transition_GhostMode<PopupProfileController>(null);
		}));

		// 유저 사진 설정
		if(this.userInfo.usePhoto) {
			//사진 최초 생성 시에만 해당 작업을 하도록 한다.
			if(!this.isSettedPhoto) {
				this.isSettedPhoto = true;
				this.StartCoroutine(Utils.SetImage(this.userInfo.accessId, this.textureUserImage));
			}
		}
		else {
			this.textureUserImage.mainTexture = GameSystem.Instance.userDefaultImg;
		}
		
		// 폴드한 상태인지 체크
		if(this.userInfo.isInGame) {
			// A folded opponent's cards fly back and its chips are hidden by scaling to zero,
			// which keeps the objects active. The local player's folded cards stay in place.
			if(this.userInfo.isFold) {
				// 유저 초상화 FOLD 상태로 변경
				this.textureUserImage.color = Config.COLOR.USERIMAGE_DISABLE;

				this.SetMark("FOLD");

				if(!this.isMe) {
					// 카드 회수 애니메이션
					this.CollectCard(Config.TIME.USER_CARD_COLLECT_DURATION, 0);

					//칩 삭제
					this.objBettingInfo.transform.localScale = new Vector3(0f, 0f, 0f);
				}
			}
			else {
				// 유저 초상화가 활성화 상태일 경우
				this.textureUserImage.color = Config.COLOR.USERIMAGE_ENABLE;

				// 올인 상태를 체킹
				if(this.userInfo.isAllIn) {
					this.SetMark("ALLIN");
				}
			}
		} else {
			this.textureUserImage.color = Config.COLOR.USERIMAGE_DISABLE;
		}
	}

	/// <summary>
	/// Used when seats are rearranged; the seat number decides left or right layout in SetPosition.
	/// </summary>
	public void SetUserPosition(int idx, GameObject objParent) {
		this.seatNum = idx;
		this.PARENT = objParent;
		this.SetPosition();
	}

	/// <summary>
	/// Does nothing until a PARENT has been assigned. clearAll resets the whole hand, animating
	/// cards away when isAni is set or snapping them back otherwise, and clears fold and all-in.
	/// Without clearAll only the bet display is cleared, and FOLD/ALLIN marks survive because of
	/// the check below.
	/// </summary>
	public void ClearUser(bool clearAll, bool isAni) {
		if(this.PARENT != null) {
			if(clearAll) {
				if(isAni) {
					this.CollectCard(Config.TIME.USER_CARD_COLLECT_DURATION, 0f);

					this.InitMark();
				}
				else {
					this.InitCard();
				}
				this.SetDealer(false);
				this.textureUserImage.color = Config.COLOR.USERIMAGE_ENABLE;
				this.userInfo.isFold = false;
				this.userInfo.isAllIn = false;
				this.SetMeWaitMent(true);
			}

			//폴드나 올인이 아니면 마크를 초기화 한다. 
			if(!userInfo.isFold && !userInfo.isAllIn) {
				this.InitMark();
			}

			//베팅 초기화
			this.labelBettingAmt.text = string.Empty; 
			Utils.SetLabelBold(this.labelBettingAmt);
			this.progressTimer.Set(0.0f, true);
			this.objWinnerEffect.SetActive(false);
			this.SetBetting(false, false, null);

			//결과 카드 설명 초기화
			this.SetDescription(false, string.Empty);
		}
	}

	public void DestroyUser() {
		NGUITools.Destroy(this.gameObject);
	}

	/// <summary>
	/// The local player keeps a fixed layout and is not reparented. Other seats are moved under
	/// PARENT at its origin. Seats 0-4 use the left layout and seats 5 and up the right. Seats 4
	/// and 5 get the raised chat bubble, and the hole cards are re-placed for the new seat.
	/// </summary>
	public void SetPosition() {
		if(this.isMe) {
			// 유저 포지션은 가변이 없다.
			this.spriteGift.gameObject.transform.localPosition					= Config.POSITION_LEFT.GIFT;
			this.objBettingInfo_Coin.gameObject.transform.localPosition			= Config.POSITION_LEFT.COIN;
			this.objBettingInfo_Check.gameObject.transform.localPosition		= Config.POSITION_LEFT.COIN;
			this.objBettingInfo_Call.gameObject.transform.localPosition			= Config.POSITION_LEFT.COIN;
			this.objBettingInfo_Bet.gameObject.transform.localPosition			= Config.POSITION_LEFT.COIN;
			this.objMark_Dealer.gameObject.transform.localPosition				= Config.POSITION_ME.D_MARK;
		} else {
			this.gameObject.transform.SetParent(this.PARENT.transform);
			this.gameObject.transform.localPosition = new Vector3(0, 0, 0);
			if(this.seatNum < 5) {
				this.spriteGift.gameObject.transform.localPosition				= Config.POSITION_LEFT.GIFT;
				this.objBettingInfo_Coin.gameObject.transform.localPosition		= Config.POSITION_LEFT.COIN;
				this.objBettingInfo_Check.gameObject.transform.localPosition	= Config.POSITION_LEFT.COIN;
				this.objBettingInfo_Call.gameObject.transform.localPosition		= Config.POSITION_LEFT.COIN;
				this.objBettingInfo_Bet.gameObject.transform.localPosition		= Config.POSITION_LEFT.COIN;
				this.objMark_Dealer.gameObject.transform.localPosition			= Config.POSITION_LEFT.D_MARK;
				this.spriteTag.gameObject.transform.localPosition				= Config.POSITION_LEFT.TAG;

				if(this.seatNum == 4) {
					this.objChat.gameObject.transform.localPosition				= Config.POSITION_CHAT.CHAT_TOP;
				} else {
					this.objChat.gameObject.transform.localPosition				= Config.POSITION_CHAT.CHAT_NORMAL;
				}
			} else {
				this.spriteGift.gameObject.transform.localPosition				= Config.POSITION_RIGHT.GIFT;
				this.objBettingInfo_Coin.gameObject.transform.localPosition		= Config.POSITION_RIGHT.COIN;
				this.objBettingInfo_Check.gameObject.transform.localPosition	= Config.POSITION_RIGHT.COIN;
				this.objBettingInfo_Call.gameObject.transform.localPosition		= Config.POSITION_RIGHT.COIN;
				this.objBettingInfo_Bet.gameObject.transform.localPosition		= Config.POSITION_RIGHT.COIN;
				this.objMark_Dealer.gameObject.transform.localPosition			= Config.POSITION_RIGHT.D_MARK;
				this.spriteTag.gameObject.transform.localPosition				= Config.POSITION_RIGHT.TAG;

				if(this.seatNum == 5) {
					this.objChat.gameObject.transform.localPosition				= Config.POSITION_CHAT.CHAT_TOP;
				} else {
					this.objChat.gameObject.transform.localPosition				= Config.POSITION_CHAT.CHAT_NORMAL;
				}
			}

			this.listCard[0].ChangeCardPosition(this.seatNum);
			this.listCard[1].ChangeCardPosition(this.seatNum);
		}
	}

	/// <summary>
	/// 카드 객체를 초기화한다.
	/// </summary>
	public void InitCard() {
		// Card objects need the same PARENT, seat and isMe as this widget, so they are
		// reinitialized from it rather than holding their own copies.
		this.listCard[0].InitCard(this.PARENT, this.seatNum, this.isMe);
		this.listCard[1].InitCard(this.PARENT, this.seatNum, this.isMe);
	}

	/// <summary>
	/// 딜러가 딜링하는 느낌으로 카드를 나눠준다.
	/// </summary>
	/// <param name="duration">The duration.</param>
	/// <param name="delay">The delay.</param>
	public void DealingCard1(float duration, float delay) {
		// Only the first deal hides the waiting message, so DealingCard1 is expected to run before
		// DealingCard2 each hand.
		this.SetMeWaitMent(false);

		this.listCard[0].SetCard("card_back");
		this.listCard[0].DealingCard(this.seatNum, duration, delay);
	}
	public void DealingCard2(float duration, float delay) {
		this.listCard[1].SetCard("card_back");
		this.listCard[1].DealingCard(this.seatNum, duration, delay);
	}

	/// <summary>
	/// 유저(본인 or 다른 사람) 카드를 회수한다.
	/// </summary>
	/// <param name="duration">The duration.</param>
	/// <param name="delay">The delay.</param>
	public void CollectCard(float duration, float delay) {
		this.listCard[0].CollectCard(this.PARENT, this.seatNum, duration, delay);
		this.listCard[1].CollectCard(this.PARENT, this.seatNum, duration, delay);
	}

	/// <summary>
	/// 쇼다운 시 승자의 카드를 결정해준다.
	/// </summary>
	/// <param name="resultCards">The result cards.</param>
	public void SetWinner(ShowdownResultCard resultCards, string roomId) {
		// Marks are cleared before WIN is set so that only the winner mark and effect remain; the
		// chips are hidden as the pot goes to this seat.
		this.InitMark();
		this.objBettingInfo.transform.localScale = new Vector3(0f, 0f, 0f);
		this.SetMark("WIN");

		// 유저 카드 세팅
		this.SetOpenCards(resultCards.cards);

		//오디오 세팅
		if(this.isMe) GameSystem.Instance.SoundsManager.PlayAudioWon(roomId);
		else GameSystem.Instance.SoundsManager.PlayAudioAnotherWin(roomId);
	}

	/// <summary>
	/// 유저(본인 or 다른 사람) 카드를 오픈(uncover 애니메이션 적용) 해준다.
	/// </summary>
	/// <param name="resultCards">The result cards.</param>
	public void SetOpenCards(string[] resultCards) {
		// Each card starts its flip USER_CARD_SHOWDOWN_GAP later than the previous one, so with
		// two cards the delays are 0 and GAP. resultCards may not hold more entries than listCard.
		// The face sprite is set right away while the motion waits on its delay.
		float fDelay = 0f;
		for(int i = 0; i < resultCards.Length; i++) {
			this.listCard[i].ShowdownCard(Config.TIME.USER_CARD_SHOWDOWN_DURATION, fDelay);
			fDelay += Config.TIME.USER_CARD_SHOWDOWN_GAP;
			//내 카드건, 다른 사람 카드건 오픈할 때 오픈된 카드를 보여준다.
			this.listCard[i].SetCard(resultCards[i]);
		}
	}

	public void SetDescription(bool tf, string description) {
		this.labelCardDescription.text = description;
		Utils.SetLabelBold(this.labelCardDescription);

		// An empty or null description hides the group whatever tf says; tf only matters when
		// there is text.
		if(description == string.Empty || description == null) {
			this.objGroupCardDescription.SetActive(false);
		} else {
			this.objGroupCardDescription.SetActive(tf);
		}
	}

	public void CollectCoinInPot(bool isAni) {

		// Runs only when animated and a bet amount is showing. The target is PARENT's
		// localPosition negated and shifted by (-83,+80). For example, PARENT at (300,-100,0)
		// gives (-383,180,0). When the tween ends, the chip returns to its seat side and the bet
		// display is hidden.
		if(isAni && !this.labelBettingAmt.text.Equals(string.Empty)) {
			Vector3 targetDistPos = new Vector3((PARENT.transform.localPosition.x * -1f) - 83f, (PARENT.transform.localPosition.y * -1f) + 80f, PARENT.transform.localPosition.z * -1f );
			Utils.TweenPosBegin(this.objBettingInfo_Coin, Config.TIME.COIN_COLLECT_MAINPOT_DURATION, targetDistPos, 0f, false, delegate {
				//collect
				this.InitCoin();
				this.SetBetting(false, false, null);
			});
		}
	}

	public void InitCoin() {
		// Seat 0-4 chips rest on the left, seat 5 and up on the right, matching SetPosition.
		if(this.seatNum < 5) this.objBettingInfo_Coin.gameObject.transform.localPosition = Config.POSITION_LEFT.COIN;
		else this.objBettingInfo_Coin.gameObject.transform.localPosition = Config.POSITION_RIGHT.COIN;
	}

	public void AddCoin(ulong amt) {
		// Rewinding both tweens lets a new gain replay the "+amount" popup from the start. When
		// the move finishes, the alpha tween plays in reverse to fade it out.
		this.objGainedCoin.GetComponent<TweenAlpha>().ResetToBeginning();
		this.objGainedCoin.GetComponent<TweenPosition>().ResetToBeginning();
		this.objGainedCoin.GetComponent<UILabel>().text = "+" + Utils.ConvertUlongToString(amt, 7);
		Utils.SetLabelBold(this.objGainedCoin.GetComponent<UILabel>());
		this.objGainedCoin.GetComponent<TweenAlpha>().duration = Config.TIME.GAINED_COIN_ALPHA_DURATION;
		this.objGainedCoin.GetComponent<TweenPosition>().duration = Config.TIME.GAINED_COIN_MOVE_DURATION;
		
		this.objGainedCoin.GetComponent<TweenPosition>().SetOnFinished(delegate {
			this.objGainedCoin.GetComponent<TweenAlpha>().PlayReverse();
		});
		
		this.objGainedCoin.GetComponent<TweenAlpha>().PlayForward();
		this.objGainedCoin.GetComponent<TweenPosition>().Play();

		// The shown coin total is raised locally by amt, on top of the last server value.
		this.userInfo.coins += amt;
		this.labelCoin.text = Utils.ConvertUlongToString(this.userInfo.coins, 12);
		Utils.SetLabelBold(this.labelCoin);
	}
	
	/// <summary>
	/// 유저 베팅(or 액션) 하기
	/// </summary>
	/// <param name="tf">베팅 정보 표시 여부</param>
	/// <param name="isFirstRaise">첫 레이즈 여부</param>
	/// <param name="data">베팅 데이터</param>
	public void SetBetting(bool tf, bool isFirstRaise, OnBetted data) {
		// The betting box is restored to full scale on every call because a previous Check with no
		// amount may have shrunk it to zero.
		this.objBettingBox.transform.localScale = new Vector3(1, 1, 1);
		if(tf) {
			this.objBettingInfo_Check.SetActive(false);
			this.objBettingInfo_Call.SetActive(false);
			this.objBettingInfo_Bet.SetActive(false);
			if(data != null) {
				// Action codes handled below are D, C, F, L, R and A. Every code except D clears
				// the previous action marks first.
				if(!data.cmd.Equals("D")) {
					this.InitMark();
				}
			}
			
			// With tf true, data is dereferenced from here on, so a null data is only valid with
			// tf false.
			this.userInfo.coins = data.buyInCoins;
			this.labelCoin.text = Utils.ConvertUlongToString(data.buyInCoins, 12);
			Utils.SetLabelBold(this.labelCoin);
			// A check carries no new amount, so the label keeps whatever was bet earlier in the
			// round.
			if(!data.cmd.Equals("C")) {
				this.labelBettingAmt.text = Utils.ConvertUlongToString(data.amt, 9);
				Utils.SetLabelBold(this.labelBettingAmt);
			}
			
			// 베팅 정보 구현
			this.objBettingInfo.transform.localScale = new Vector3(1, 1, 1);
			switch (data.cmd) {
				case "D" : break;
				case "C" : {
					this.objBettingInfo_Check.SetActive(true);
					SetMark("CHECK");
					// No earlier bet means there is nothing to show, so the box is shrunk away and
					// only the check icon remains.
					if(this.labelBettingAmt.text.Equals(string.Empty)) {
						this.objBettingBox.transform.localScale = new Vector3(0, 0, 0);
						this.labelBettingAmt.text = string.Empty;
					}
				}
				break;
				case "F" : {
					//유저 카드 회수
					this.textureUserImage.color = Config.COLOR.USERIMAGE_DISABLE;
					userInfo.isFold = true;
					this.SetMark("FOLD");

					if(isMe) {
						for(int i = 0; i < this.listCard.Length; i++) {
							this.listCard[i].spriteCard.color = Config.COLOR.CARD_DISABLE;
						}
					} else {
						// 카드 회수 애니메이션
						this.CollectCard(Config.TIME.USER_CARD_COLLECT_DURATION, 0);
					}

					//칩 삭제
					this.objBettingInfo.transform.localScale = new Vector3(0f, 0f, 0f);
				}
				break;
				case "L" : {
					this.objBettingInfo_Call.SetActive(true);
					this.SetMark("CALL");
				}
				break;
				case "R" : {
					this.objBettingInfo_Bet.SetActive(true);
					// isFirstRaise false shows the BET mark and true shows RAISE.
					if(!isFirstRaise) this.SetMark("BET");
					else this.SetMark("RAISE");
				}
				break;
				case "A" : {
					this.userInfo.isAllIn = true;
					this.objBettingInfo_Bet.SetActive(true);
					this.SetMark("ALLIN");
				}
				break;
			}
		}
		else {
			this.labelBettingAmt.text = string.Empty;
			// 베팅 정보 제거
			this.objBettingInfo.transform.localScale = new Vector3(0f, 0f, 0f);
		}
	}

	public void SetDealer(bool tf) {
		this.objMark_Dealer.SetActive(tf);
	}
	
	/// <summary>
	/// Clears every action mark and the winner effect. The dealer button and the sitting-out mark
	/// are separate and are left alone.
	/// </summary>
	public void InitMark() {
		this.objMark_Fold.SetActive(false);
		this.objMark_Check.SetActive(false);
		this.objMark_Call.SetActive(false);
		this.objMark_Bet.SetActive(false);
		this.objMark_Raise.SetActive(false);
		this.objMark_BB.SetActive(false);
		this.objMark_SmB.SetActive(false);
		this.objMark_Straddle.SetActive(false);
		this.objMark_AllIn.SetActive(false);
		this.objMark_Winner.SetActive(false);
		this.objWinnerEffect.SetActive(false);
	}

	/// <summary>
	/// Marks only ever switch on here, so several can show at once until InitMark. Blind and
	/// straddle marks are skipped for folded or all-in players; unknown commands do nothing.
	/// </summary>
	public void SetMark(string cmd) {
		switch (cmd) {
			case "FOLD" : this.objMark_Fold.SetActive(true); break;
			case "CHECK" : this.objMark_Check.SetActive(true); break;
			case "CALL" : this.objMark_Call.SetActive(true); break;
			case "BET" : this.objMark_Bet.SetActive(true); break;
			case "RAISE" : this.objMark_Raise.SetActive(true); break;
			case "BB" : if(!userInfo.isFold && !userInfo.isAllIn) this.objMark_BB.SetActive(true); break;
			case "SMB" : if(!userInfo.isFold && !userInfo.isAllIn) this.objMark_SmB.SetActive(true); break;
			case "STR" : if(!userInfo.isFold && !userInfo.isAllIn) this.objMark_Straddle.SetActive(true); break;
			case "ALLIN" : this.objMark_AllIn.SetActive(true); break;
			case "WIN" : this.objMark_Winner.SetActive(true); objWinnerEffect.SetActive(true); break;
		}
	}

	/// <summary>
	/// Starting a turn clears the last action display unless the player is folded or all-in. It
	/// also fills the bar to leftTime/total, so 9000 of 15000 gives 0.6, and hides the avatar
	/// behind the timer. Ending a turn empties the bar and shows the avatar again. Admin mode keeps
	/// the avatar hidden either way.
	/// </summary>
	public void SetBettingTime(bool tf, int _totalBettingTime, int leftTime) {
		this.totalBettingTime = _totalBettingTime;
		if(tf) {
			//유저 체크 마크 제거
			if(!userInfo.isFold && !userInfo.isAllIn) {
				this.objBettingInfo_Check.SetActive(false);
				this.objBettingInfo_Call.SetActive(false);
				this.objBettingInfo_Bet.SetActive(false);
				this.InitMark();
			}

			this.progressTimer.value = leftTime / (this.totalBettingTime * 1f);

			//유저 이미지 가리기
			this.textureUserImage.gameObject.SetActive(false);
		} else {
			this.progressTimer.value = 0f;

			//유저 이미지 보여주기
			this.textureUserImage.gameObject.SetActive(true);
		}
		isBettingTime = tf;

		if(Config.IS_ADMIN_MODE) {
			this.textureUserImage.gameObject.SetActive(false);
		}
	}

	public void OnClickUser() {
	}

	public void OnClickGift() {
	}
}

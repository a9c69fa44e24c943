/*
 * Moves one hole card between three places: collapsed at the table center, dealt beside its seat,
 * or enlarged at the showdown spot. FindCardPosition computes each target and records it in
 * CURRENTPHASE. The other methods tween to that target. ChangeCardPosition uses the recorded phase
 * to re-place a dealt card after a seat change.
 */
using UnityEngine;

public class ItemTableUserCard : MonoBehaviour {
	public UISprite		spriteCard;
	public int			cardNum;		// 1 or 2
	
	private Vector3		cardCenterPos;
	private bool		isMe;
	/// <summary>
	/// Last command passed to FindCardPosition; it is set even when the position is only being
	/// looked up.
	/// </summary>
	private string CURRENTPHASE = string.Empty;

	/// <summary>
	/// 카드를 기본 카드 세팅으로 초기화
	/// </summary>
	/// <param name="objParent">부모 객체</param>
	/// <param name="seatNum">유저 번호</param>
	/// <param name="_isMe">본인 여부</param>
	public void InitCard(GameObject objParent, int seatNum, bool _isMe) {
		// Leaves the card face down and scaled to zero at the center. A non-local seat needs a
		// non-null objParent for that position.
		this.isMe = _isMe;
		this.spriteCard.spriteName = "card_back";
		this.spriteCard.gameObject.transform.localScale = new Vector3(0, 0, 0);
		
		this.spriteCard.gameObject.transform.localPosition = FindCardPosition ("CENTER", objParent, seatNum);
	}
	
	public void SetCard(string cardName) {
		Utils.CheckCardColor(this.spriteCard);
		// Only opponents' cards play the uncover sound, and only when a real face replaces the
		// back.
		if(!this.isMe && !cardName.Equals("card_back")) {
			GameSystem.Instance.SoundsManager.PlayAudioUncover(SoundsManager.currentSelectedRoomId);
		}
		this.spriteCard.spriteName = cardName;
	}
	
	public void DealingCard(int seatNum, float duration, float delay) {
		// Restores the normal color first, since a folded local player's cards were dimmed with
		// CARD_DISABLE.
		this.spriteCard.color = Config.COLOR.CARD_ENABLE;
		Vector3 targetPos, targetScale;
		targetScale = new Vector3(1, 1, 1);
		targetPos = FindCardPosition("DEALED", null, seatNum);
		
		Utils.TweenPosBegin(this.gameObject, duration, targetPos, delay, false);
		Utils.TweenScaleBegin(this.gameObject, duration, targetScale, delay);
	}
	
	/// <summary>
	/// UserCard를 자기 자신의 포지션으로 가져온다.
	/// </summary>
	/// <param name="objParent">userimage 객체</param>
	/// <param name="seatNum">user seatNumber</param>
	/// <param name="duration">ani duration</param>
	/// <param name="delay">delay</param>
	public void CollectCard(GameObject objParent, int seatNum, float duration, float delay) {
		Vector3 targetPos, targetScale;
		targetScale = new Vector3(0, 0, 0);
		targetPos = FindCardPosition("CENTER", objParent, seatNum);
		
		Utils.TweenPosBegin(this.gameObject, duration, targetPos, delay, false);
		Utils.TweenScaleBegin(this.gameObject, duration, targetScale, delay);
	}
	
	/// <summary>
	/// 쇼다운 (다른 사람)카드를 보여준다 (중앙)
	/// </summary>
	/// <param name="duration">ani duration</param>
	/// <param name="delay">delay</param>
	public void ShowdownCard(float duration, float delay) {
		// The local player's cards already face up in place, so only opponents' cards move and
		// double in size.
		if(!this.isMe) {
			Vector3 targetPos, targetScale;
			targetScale = new Vector3(2f, 2f, 2f);
			targetPos = FindCardPosition("SHOWDOWN", null, 0);
			
			Utils.TweenPosBegin(this.gameObject, duration, targetPos, delay, false);
			Utils.TweenScaleBegin(this.gameObject, duration, targetScale, delay);
		}
	}
	
	/// <summary>
	/// 현재 위치가 해당위치일 경우 찾아간다.
	/// </summary>
	/// <param name="seatNum">유저 번호</param>
	public void ChangeCardPosition(int seatNum) {
		// Only a dealt card is moved, instantly via the ISANI_FALSE duration; a card at the center
		// or showdown spot stays where it is.
		switch (CURRENTPHASE) {
		case "CENTER" : break; //do nothing
		case "DEALED" : {
			DealingCard(seatNum, Config.TIME.ISANI_FALSE, 0f);
		} break;
		case "SHOWDOWN" : break;
		}
	}
	
	/// <summary>
	/// 카드 위치를 찾아준다. (ITEMTABLEUSERCARD.CS가 카드의 위치를 담당한다.)
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="cmd">가야할 위치 명령어(중앙, 유저, 쇼다운)</param>
	/// <param name="objParent">유저가 있는 부모 객체</param>
	/// <param name="seatNum">유저 번호</param>
	public Vector3 FindCardPosition (string cmd, GameObject objParent, int seatNum) {
		// Case by case: CENTER is fixed for the local player, and otherwise is the negated
		// localPosition of objParent for either card and side. DEALED picks the ME, LEFT (seat
		// 0-4) or RIGHT slot for card 1 or 2. SHOWDOWN ignores the seat. A cardNum other than 1 or
		// 2 returns the last computed position.
		CURRENTPHASE = cmd;
		switch (cmd) {
			case "CENTER" : {
				if(isMe) cardCenterPos = Config.POSITION_ME.CARD_CENTER;
				else if(seatNum < 5) {
					if(cardNum.Equals(1)) cardCenterPos = new Vector3(objParent.transform.localPosition.x * -1f, objParent.transform.localPosition.y * -1f, objParent.transform.localPosition.z * -1f);
					else if(cardNum.Equals(2)) cardCenterPos = new Vector3(objParent.transform.localPosition.x * -1f, objParent.transform.localPosition.y * -1f, objParent.transform.localPosition.z * -1f);
				} else {
					if(cardNum.Equals(1)) cardCenterPos = new Vector3(objParent.transform.localPosition.x * -1f, objParent.transform.localPosition.y * -1f, objParent.transform.localPosition.z *  -1f);
					else if(cardNum.Equals(2)) cardCenterPos = new Vector3(objParent.transform.localPosition.x * -1f, objParent.transform.localPosition.y * -1f, objParent.transform.localPosition.z *  -1f);
				}
			} break;
			case "DEALED" : {
				if(isMe) {
					if(cardNum.Equals(1)) cardCenterPos = Config.POSITION_ME.CARD1;
					else if(cardNum.Equals(2)) cardCenterPos = Config.POSITION_ME.CARD2;
				} else {
					if(seatNum < 5) {
						if(cardNum.Equals(1)) cardCenterPos = Config.POSITION_LEFT.CARD1;
						else if(cardNum.Equals(2)) cardCenterPos = Config.POSITION_LEFT.CARD2;
					} else {
						if(cardNum.Equals(1)) cardCenterPos = Config.POSITION_RIGHT.CARD1;
						else if(cardNum.Equals(2)) cardCenterPos = Config.POSITION_RIGHT.CARD2;
					}
				}
			} break;
			case "SHOWDOWN" : {
				if(cardNum.Equals(1)) cardCenterPos = Config.POSITION_COMM.SHOWDOWN_CARD1;
				else if(cardNum.Equals(2)) cardCenterPos = Config.POSITION_COMM.SHOWDOWN_CARD2;
			} break;
		}
		
		return cardCenterPos;
	}
}

/*
 * Animates one community card: InitCard resets it to a face-down card at zero scale on the local
 * origin, DealingCard tweens it out to a slot chosen by its GameObject name while growing it to
 * full size, and CollectCard tweens it back to the origin at zero scale. SetCard swaps the face
 * and plays the uncover sound for any face but the back.
 */
using UnityEngine;

public class ItemTableCommunityCard : MonoBehaviour {
	public UISprite	spriteCard;
	public bool isDealed;
	
	public void InitCard(){

		spriteCard.spriteName = "card_back";

		spriteCard.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
		spriteCard.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
	}
	public void DealingCard(float duration, float delay, EventDelegate.Callback evt){

		isDealed = true;
		Vector3 newPosition, newScale = new Vector3(1f, 1f, 1f);

		newPosition = FindCardPosition(this.gameObject.name);
		Utils.TweenPosBegin(this.gameObject, duration, newPosition, delay, false, evt);
		Utils.TweenScaleBegin(this.gameObject, duration, newScale, delay);
	}

	public void CollectCard(float duration, float delay){

		isDealed = false;
		Vector3 newPosition, newScale;

		newPosition = new Vector3 (0f,0f,0f);
		newScale = new Vector3 (0f,0f,0f);

		Utils.TweenPosBegin(this.gameObject, duration, newPosition, delay, false);
		Utils.TweenScaleBegin(this.gameObject, duration, newScale, delay);
	}

	public void SetCard(string cardName){	//input : card2 ~ card51

		Utils.CheckCardColor (spriteCard);

		if(!cardName.Equals("card_back")) {
			GameSystem.Instance.SoundsManager.PlayAudioUncover(SoundsManager.currentSelectedRoomId);
		}
		spriteCard.spriteName = cardName;

	}
	public void ShowdownCard(float duration, float delay){
	}

	public Vector3 FindCardPosition(string cardName){

		Vector3 position = new Vector3 (0f,0f,0f);

		switch (cardName) {

		// "Card0" to "Card4" map to the five community positions; any other name returns the
		// origin, so the card grows in place.
		case "Card0":
			position = Config.POSITION_COMM.COMMUNITY_CARD1;
			break;

		case "Card1":
			position = Config.POSITION_COMM.COMMUNITY_CARD2;
			break;

		case "Card2":
			position = Config.POSITION_COMM.COMMUNITY_CARD3;
			break;

		case "Card3":
			position = Config.POSITION_COMM.COMMUNITY_CARD4;
			break;

		case "Card4":
			position = Config.POSITION_COMM.COMMUNITY_CARD5;
			break;

		}

		return position;
	}

}

/*
 * Animates a gift flying between two seats. Move computes the offset from source to destination,
 * then chains tweens: scale up, move by that offset, then scale back. At the end it copies the
 * sprite to the destination and destroys this object.
 */
using UnityEngine;

public class ItemGiftInTable : MonoBehaviour
{
	public UISprite spriteGift;

	public void SetItem( int idx )
	{
		spriteGift.spriteName = Utils.GetGiftName(idx);
	}
	public void Move( ItemTableUser src, ItemTableUser dst )
	{
		float posX, posY;
		Vector3 srcPosition, dstPosition;

		// "GroupMe" is placed by its own transform and other seats by their parent's, so the
		// branch picks whichever local position places the seat.
		if(src.gameObject.name.Equals("GroupMe")) {
			srcPosition = src.gameObject.transform.localPosition;
		} else {
			srcPosition = src.gameObject.transform.parent.localPosition;
		}
		if(dst.gameObject.name.Equals("GroupMe")) {
			dstPosition = dst.gameObject.transform.localPosition;
		} else {
			dstPosition = dst.gameObject.transform.parent.localPosition;
		}

		// Both branches give dst minus src: src x 100 and dst x -50 gives -150.
		if(dstPosition.x > srcPosition.x) {
			posX = dstPosition.x - srcPosition.x;
		} else {
			posX = srcPosition.x - dstPosition.x;
			posX *= -1;
		}
		if(dstPosition.y > srcPosition.y) {
			posY = dstPosition.y - srcPosition.y;
		} else {
			posY = srcPosition.y - dstPosition.y;
			posY *= -1;
		}

		this.GetComponent<TweenScale>().duration = Config.TIME.GIFT_BOUNCE_DURATION;
		// Before the move starts, this handler replaces itself with the final one, so the reverse
		// scale played after the move triggers the sprite copy and destroy.
		this.GetComponent<TweenScale>().SetOnFinished(()=>{
			this.GetComponent<TweenScale>().SetOnFinished(()=>{
				dst.spriteGift.spriteName = spriteGift.spriteName;
				dst.spriteGift.SetDimensions(70, 70);
				NGUITools.Destroy(this.gameObject);
			});

			this.GetComponent<TweenPosition>().from = new Vector3(0,0,0);
			this.GetComponent<TweenPosition>().to = new Vector3(posX,posY,0);
			this.GetComponent<TweenPosition>().duration = Config.TIME.GIFT_BOUNCE_DURATION;
			this.GetComponent<TweenPosition>().SetOnFinished(()=>{
				this.GetComponent<TweenScale>().PlayReverse();
			});
			this.GetComponent<TweenPosition>().PlayForward();
		});

		this.GetComponent<TweenScale>().PlayForward();
	}
}

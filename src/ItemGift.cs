/*
 * Shows one gift choice: SetItem sets the sprite from the gift name and shows the formatted price;
 * SelectItem toggles the highlight.
 */
using UnityEngine;

public class ItemGift : MonoBehaviour 
{
	public UISprite spriteGift;
	public UILabel labelGiftPrice;
	public GameObject objSelected;
	public JsonClass.Gift giftInfo;

	public void SetItem( string type, JsonClass.Gift _giftInfo )
	{
		giftInfo = _giftInfo;
		spriteGift.spriteName = giftInfo.name;
		labelGiftPrice.text = Utils.ConvertUlongToString((ulong)giftInfo.price, 5);
	}
	public void SelectItem(bool tf)
	{
		objSelected.SetActive(tf);
	}
}

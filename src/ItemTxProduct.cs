using System;
using UnityEngine;

public class ItemTxProduct : MonoBehaviour 
{
	public GameObject	objGroupItem;
	public GameObject	objGroupTicket;
	public UISprite		spriteProduct;
	public UISprite		spriteTicket;
	public UILabel		labelProductName;
	public UILabel		labelProductDescription;
	public UILabel		labelProductPrice;
	public GameObject	objGroupNotEnough;

	/// <summary>
	/// Holds the product last passed to SetItem, kept after the display is built.
	/// </summary>
	public JsonClass.TxProduct	txProductInfo;

	public void SetItem( JsonClass.TxProduct _productInfo )
	{
		txProductInfo = _productInfo;

		// Only PRODUCT and VOUCHER switch the groups and set a sprite; any other category leaves
		// both groups and both sprites as they were.
		switch( txProductInfo.category )
		{
		case (int)Config.TX_CATEGORY.PRODUCT:
			objGroupItem.SetActive( true );
			objGroupTicket.SetActive( false );
			// The sprite name is the fixed prefix plus the product id, so product id 12 selects
			// "img_txproduct_12".
			spriteProduct.spriteName = "img_txproduct_" + txProductInfo.productId;
			break;
		case (int)Config.TX_CATEGORY.VOUCHER:
			objGroupItem.SetActive( false );
			objGroupTicket.SetActive( true );
			spriteTicket.spriteName = "img_txproduct_" + txProductInfo.productId;
			break;
		}
		labelProductName.text = 		txProductInfo.productName;
		labelProductDescription.text = 	txProductInfo.productDescription;
		labelProductPrice.text = 		Utils.ConvertUlongToString( (ulong)txProductInfo.superTickets, 5 );

		// Only tickets of type "S" are compared. If none match, the warning keeps its earlier
		// state; if several match, the last one decides.
		for( int i=0; i<Config.USERINFO_ME.tickets.Length; i++ )
		{
			if( Config.USERINFO_ME.tickets[i].ticketType.Equals("S") )
			{
				// An amount equal to the price counts as enough and hides the warning.
				if( Config.USERINFO_ME.tickets[i].amt >= txProductInfo.superTickets )
				{
					objGroupNotEnough.SetActive( false );
				}
				else
				{
					objGroupNotEnough.SetActive( true );
				}
			}
		}

		Utils.SetLabelBold( labelProductName );
		Utils.SetLabelBold( labelProductDescription );
		Utils.SetLabelBold( labelProductPrice );
	}

}

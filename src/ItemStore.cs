/*
 * Fills one store entry from a store record, with one SetItem overload each for coin, package,
 * special and gem offers. Each overload records productId, switches on the art group chosen by
 * idx, writes the name and price labels and shows a currency icon: the gem icon with a converted
 * gem price for coins, packages and the special, and the record's own price text with the dollar
 * icon for gems. The overloads only turn objects on, apart from the two buy buttons in the special
 * overload, so calling two of them on one entry leaves both sets visible.
 */
using UnityEngine;

public class ItemStore : MonoBehaviour {
	//Shop_CoinList
	public GameObject[] objGroupCoinList;	//0 coin_list1, 1 coin_list2, 2 coin_list3, 3 coin_list4, 4 coin_list5

	//Shop_GemList
	public GameObject[] objGroupGemList;	//0 gem_list1, 1 gem_list2, 2 gem_list3, 3 gem_list4, 4 gem_list5

	//Package
	public GameObject			objCard;
	public UISprite				spriteCard;

	public GameObject 			objGroupCoinsAndGems;
	public GameObject 			objGroupPackage;
	public GameObject[] 	objGroupPackageList;	//0 Blue, 1 Silver, 2 Gold, 3 Platinum

	public GameObject[]			objGroupSpecialList;	//0: Pro Card

	public UILabel 			labelItemName_CoinsAndGems;
	public UILabel 			labelItemName_Package;

	//Package_Blue
	public UILabel			labelPackage_Blue_L1_Amt;

	//Package_Silver
	public UILabel			labelPackage_Silver_L1_Amt;
	public UILabel 			labelPackage_Silver_L2_Amt;

	//Package_Gold
	public UILabel			labelPackage_Gold_L1_Amt;
	public UILabel 			labelPackage_Gold_L2_Amt;
	public UILabel 			labelPackage_Gold_Coins_Amt;

	//Package_Platinum
	public UILabel			labelPackage_Platinum_L1_Amt;
	public UILabel 			labelPackage_Platinum_L2_Amt;
	public UILabel 			labelPackage_Platinum_L3_Amt;
	public UILabel 			labelPackage_Platinum_Coins_Amt;

	//Special : Pro Card Subscription + 100,000 Coins and 1 Royal ticket every day
	public UILabel 			labelSpecial_Daily_Amt;
	public UILabel			labelSpecial_Ticket_Amt;

	public UILabel			labelPrice;
	public UILabel			labelPriceDisable;
	public GameObject 			objBtnBuy;
	public GameObject 			objBtnBuyDisable;

	public GameObject			objDollor;
	public GameObject			objGem;
	public GameObject			objMoney;


	public GameObject			objDollorDisable;
	public GameObject			objGemDisable;
	public GameObject			objMoneyDisable;

	//Best Deal
	public GameObject 			objBestDeal;
	//Most Popular
	public GameObject 			objMostPopular;
	//Only
	public GameObject			objOnly;


	/// <summary>
	/// Overwritten by every overload from the record it is given.
	/// </summary>
	public string productId;
	
	/// <summary>
	/// idx must be inside objGroupCoinList; it is also compared with Config.STORE_COINS.C5 to
	/// decide whether the best-deal badge shows.
	/// </summary>
	public void SetItem(int idx, JsonClass.StoreCoins _storeItem){
		productId = _storeItem.productId;
		objGroupCoinList[idx].SetActive(true);
		objGroupCoinsAndGems.SetActive(true);
		// Large amounts are formatted through ConvertUlongToString with 20 as its second argument.
		labelItemName_CoinsAndGems.text = Utils.ConvertUlongToString(_storeItem.coins, 20) + " " + Localization.Get("Text_Coins");
		Utils.SetLabelBold(labelItemName_CoinsAndGems);


		//코인 구매 아이템타입
		labelPrice.text = Utils.ConvertUlongToString((ulong)_storeItem.priceGems, 5);
		objGem.SetActive(true);

		if(idx == (int)Config.STORE_COINS.C5)
			objBestDeal.SetActive(true);

	}

	/// <summary>
	/// idx both picks the objGroupPackageList entry and selects which labels are filled. Blue reads
	/// one ticket, Silver and Gold two, Platinum three, so tickets must hold at least that many; an
	/// idx matching no tier still shows the card, name and price.
	/// </summary>
	public void SetItem(int idx, JsonClass.StorePackage _storeItem){

		productId = _storeItem.productId;
		objGroupPackage.SetActive(true);
		// The raw productId is part of the visible name, e.g. "Gold" gives "Gold" followed by the
		// localized package word.
		labelItemName_Package.text = _storeItem.productId + " " + Localization.Get("Text_Package");
		Utils.SetLabelBold(labelItemName_Package);


		objGroupPackageList[idx].SetActive(true);

		switch(idx){
		case (int)Config.STORE_PACKAGE.Blue:
			labelPackage_Blue_L1_Amt.text		= "x" + _storeItem.tickets[0].amt.ToString();
			Utils.SetLabelBold(labelPackage_Blue_L1_Amt);
			break;
		case (int)Config.STORE_PACKAGE.Silver:
			labelPackage_Silver_L1_Amt.text		= "x" + _storeItem.tickets[0].amt.ToString();
			labelPackage_Silver_L2_Amt.text		= "x" + _storeItem.tickets[1].amt.ToString();
			Utils.SetLabelBold(labelPackage_Silver_L1_Amt);
			Utils.SetLabelBold(labelPackage_Silver_L2_Amt);
			break;
		case (int)Config.STORE_PACKAGE.Gold:
			labelPackage_Gold_L1_Amt.text		= "x" + _storeItem.tickets[0].amt.ToString();
			labelPackage_Gold_L2_Amt.text		= "x" + _storeItem.tickets[1].amt.ToString();
			labelPackage_Gold_Coins_Amt.text	= Utils.ConvertUlongToString(_storeItem.coins, 3);
			Utils.SetLabelBold(labelPackage_Gold_L1_Amt);
			Utils.SetLabelBold(labelPackage_Gold_L2_Amt);
			Utils.SetLabelBold(labelPackage_Gold_Coins_Amt);
			break;
		case (int)Config.STORE_PACKAGE.Platinum:
			labelPackage_Platinum_L1_Amt.text	= "x" + _storeItem.tickets[0].amt.ToString();
			labelPackage_Platinum_L2_Amt.text	= "x" + _storeItem.tickets[1].amt.ToString();
			labelPackage_Platinum_L3_Amt.text	= "x" + _storeItem.tickets[2].amt.ToString();
			labelPackage_Platinum_Coins_Amt.text	= Utils.ConvertUlongToString(_storeItem.coins, 3);
			Utils.SetLabelBold(labelPackage_Platinum_L1_Amt);
			Utils.SetLabelBold(labelPackage_Platinum_L2_Amt);
			Utils.SetLabelBold(labelPackage_Platinum_L3_Amt);
			Utils.SetLabelBold(labelPackage_Platinum_Coins_Amt);

			objMostPopular.SetActive(true);
			break;
		}

		// The sprite name comes from the lowercased product id, so "Gold" becomes
		// "icon_card_gold".
		spriteCard.spriteName = "icon_card_" + _storeItem.productId.ToLower();

		objCard.SetActive(true);

		//패키지 구매 아이템 타입
		labelPrice.text = Utils.ConvertUlongToString((ulong)_storeItem.priceGems, 5);
		objGem.SetActive(true);
	}

	/// <summary>
	/// Uses a fixed sprite and localized name instead of productId. The price is written to both
	/// the normal and the disabled label because which buy button is visible is decided only at the
	/// end.
	/// </summary>
	public void SetItem(int idx, JsonClass.StoreSpecial _storeItem){
	
		productId = _storeItem.productId;
		objGroupPackage.SetActive(true);
		labelItemName_Package.text = Localization.Get("Text_ProCard");
		spriteCard.spriteName = "icon_card_pro";
		objCard.SetActive(true);
		Utils.SetLabelBold(labelItemName_Package);



		//스페셜 구매 아이템타입
		labelPrice.text = Utils.ConvertUlongToString((ulong)_storeItem.priceGems, 5);
		labelPriceDisable.text = Utils.ConvertUlongToString((ulong)_storeItem.priceGems, 5);
		objGem.SetActive(true);
		objGemDisable.SetActive(true);


		objGroupSpecialList[idx].SetActive(true);

		// Only Config.STORE_SPECIAL.ProCard fills the daily-coin and ticket labels, reading
		// tickets[0].
		switch(idx){
		case (int)Config.STORE_SPECIAL.ProCard:
			labelSpecial_Daily_Amt.text		= Localization.Get("Text_Daily") + " " + Utils.ConvertUlongToString(_storeItem.dailyCoins, 3);
			labelSpecial_Ticket_Amt.text	= "x" + _storeItem.tickets[0].amt.ToString();
			Utils.SetLabelBold(labelSpecial_Daily_Amt);
			Utils.SetLabelBold(labelSpecial_Ticket_Amt);
	
			objOnly.SetActive(true);
			break;
		}

		// Any remaining pro-card time above zero swaps in the disabled buy button; zero or less
		// shows the normal one.
		if(Config.USERINFO_ME.proCardRemainedTime>0){
			objBtnBuy.SetActive(false);
			objBtnBuyDisable.SetActive(true);
		} else {
			objBtnBuy.SetActive(true);
			objBtnBuyDisable.SetActive(false);
		}
	}


	/// <summary>
	/// Unlike the other overloads, the price is the record's string shown as is, with the dollar
	/// icon; idx must be inside objGroupGemList.
	/// </summary>
	public void SetItem(int idx, JsonClass.StoreGems _storeItem){
		productId = _storeItem.productId;
		objGroupGemList[idx].SetActive(true);
		objGroupCoinsAndGems.SetActive(true);
		labelItemName_CoinsAndGems.text = Utils.ConvertUlongToString((ulong)_storeItem.gems, 20) + " " + Localization.Get("Text_Gems");
		Utils.SetLabelBold(labelItemName_CoinsAndGems);


		//젬 구매 아이템타입
		labelPrice.text = _storeItem.price;
		objDollor.SetActive(true);

		switch(idx){
		case (int)Config.STORE_GEMS.p1:
			break;
		case (int)Config.STORE_GEMS.p2:
			break;
		case (int)Config.STORE_GEMS.p3:
			break;
		case (int)Config.STORE_GEMS.p4:
			break;
		case (int)Config.STORE_GEMS.p5:
			break;
		}
	}

}

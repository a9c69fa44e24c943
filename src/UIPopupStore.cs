/*
 * Shows store balances and builds the purchasable item and gem lists from Config.STORE_INFO,
 * wiring each row's buy button to a callback supplied by the caller. A once-per-second repeating
 * invoke keeps the pro card countdown label current while Config.USERINFO_ME.proCardRemainedTime
 * is positive. SetBalance starts that invoke, and RefreshProCardTime calls back into SetBalance to
 * stop it when the time runs out.
 */
using UnityEngine;

public class UIPopupStore : MonoBehaviour {
	// Common
	public GameObject objBtnClose;

	public GameObject tableItems;
	public GameObject tableGems;
	public ItemCommonTab objTabItems; 
	public ItemCommonTab objTabGems;

	public UILabel labelGems;
	public UILabel labelCoins;
	public UILabel labelCardName;
	public UILabel labelCardTimer;
	public UISprite spriteCard;

	/// <summary>
	/// Balances are drawn once when the component starts.
	/// </summary>
	void Start ()
	{
		SetBalance();
	}

	/// <summary>
	/// Tab 0 highlights items and tab 1 highlights gems; any other index changes nothing. The other
	/// tab is turned off before the chosen one is turned on.
	/// </summary>
	public void SetTabPointer(int idx)
	{
		switch(idx) 
		{
		case 0:
			objTabGems.SetPopupTab(false);
			objTabItems.SetPopupTab(true);
			break;
		case 1:
			objTabItems.SetPopupTab(false);
			objTabGems.SetPopupTab(true);
			break;
		}
	}

	public void SetBalance()
	{
		labelGems.text = Utils.ConvertUlongToString(Config.USERINFO_ME.gems, 7);
		labelCoins.text = Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 11);

		if (Config.USERINFO_ME.proCardRemainedTime > 0) {
			spriteCard.spriteName = "icon_card_pro";
			// The IsInvoking check stops repeated SetBalance calls from stacking timers. The first
			// refresh runs at once (delay 0), so the timer label is filled immediately.
			if (!IsInvoking("RefreshProCardTime")) {
				InvokeRepeating("RefreshProCardTime", 0f, 1.0f);
			}
		} else {
			spriteCard.spriteName = "icon_card_inactivate";
			labelCardTimer.text = Localization.Get("Text_Inactivated");
			// Cancelling stops the countdown once the card is inactive.
			CancelInvoke("RefreshProCardTime");
		}
	}
		
	/// <summary>
	/// Rebuilds the items table from three categories in the order coins, package, special. The
	/// index passed to SetItem restarts at 0 for each category.
	/// </summary>
	public void CreateItemList(System.Action<string, string, int> onBuy)
	{
		Utils.ClearChildrenList(tableItems);
		for (int i=0; i< Config.STORE_INFO.coins.Length; i++) {
			// productId and price are copied into locals declared inside the loop, so each
			// button's closure keeps its own row's values rather than the last row's.
			string productId = Config.STORE_INFO.coins[i].productId;
			int price = Config.STORE_INFO.coins[i].priceGems;

			GameObject item = NGUITools.AddChild(tableItems, (GameObject)Resources.Load("Prefabs/Items/ItemStore"));
			item.GetComponent<ItemStore>().SetItem(i, Config.STORE_INFO.coins[i]);
			// Clearing first leaves the buy button with exactly this one handler.
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				onBuy("coins", productId, price);
			}));
		}

		for (int i=0; i< Config.STORE_INFO.package.Length; i++) {
			string productId = Config.STORE_INFO.package[i].productId;
			int price = Config.STORE_INFO.package[i].priceGems;

			GameObject item = NGUITools.AddChild(tableItems, (GameObject)Resources.Load("Prefabs/Items/ItemStore"));
			item.GetComponent<ItemStore>().SetItem(i, Config.STORE_INFO.package[i]);
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				onBuy("package", productId, price);
			}));
		}

		for (int i=0; i< Config.STORE_INFO.special.Length; i++) {
			string productId = Config.STORE_INFO.special[i].productId;
			int price = Config.STORE_INFO.special[i].priceGems;

			GameObject item = NGUITools.AddChild(tableItems, (GameObject)Resources.Load("Prefabs/Items/ItemStore"));
			item.GetComponent<ItemStore>().SetItem(i, Config.STORE_INFO.special[i]);
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				onBuy("special", productId, price);
			}));
		}

		// Reposition lays out the new children after all rows have been added.
		tableItems.GetComponent<UITable>().Reposition();
	}

	/// <summary>
	/// Works like CreateItemList but for gems, and the callback gets no price.
	/// </summary>
	public void CreateGemList(System.Action<string, string> onBuy)
	{
		Utils.ClearChildrenList(tableGems);

		for (int i=0; i< Config.STORE_INFO.gems.Length; i++) {
			string productId = Config.STORE_INFO.gems[i].productId;
			GameObject item = NGUITools.AddChild(tableGems, (GameObject)Resources.Load("Prefabs/Items/ItemStore"));
			item.GetComponent<ItemStore>().SetItem(i, Config.STORE_INFO.gems[i]);
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemStore>().objBtnBuy.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				onBuy("gems", productId);
			}));
		}

		tableGems.GetComponent<UITable>().Reposition();
	}

	public void RefreshProCardTime()
	{
		// When the time has run out, SetBalance switches to the inactive look and cancels this
		// repeating call.
		if (Config.USERINFO_ME.proCardRemainedTime <= 0) {
			SetBalance();
			return;
		}
		labelCardTimer.text = Utils.GetProCardRemainedTime(false);
	}
}

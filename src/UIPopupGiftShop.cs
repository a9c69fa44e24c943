/*
 * Runs a gift shop popup with two tabs, entertainment and food and drinks, each built from the
 * entries of Config.GIFT_LIST whose category matches. OpenPopup stores the access id and player
 * count, shows the coin balance and opens the entertainment tab through SetTabPointer, which
 * rebuilds that tab's grid. Each built item gets a click handler that calls SelectGift. SelectGift
 * highlights the item and passes its idx to CheckBuyAvailable. CheckBuyAvailable records
 * selectedIdx and turns each of the two buy buttons on or off against the player's coins.
 */
using UnityEngine;

public class UIPopupGiftShop : MonoBehaviour {
    public const int CATEGORY_ENTERTAINMENT = 0;
    public const int CATEGORY_FOODANDDRINKS = 1;

    public GameObject objBtnClose;
    public GameObject gridEntertainment;
    public GameObject gridFoodAndDrinks;

    public ItemCommonTab objTabEntertainment;
    public ItemCommonTab objTabFoodAndDrinks;

    public GameObject objBtnBuy;
    public GameObject objBtnBuyForTable;
    public GameObject objBtnBuyDisable;
    public GameObject objBtnBuyForTableDisable;
    public UILabel labelBalance;

	/// <summary>
	/// Stays -1 until a gift is picked, and OpenPopup resets it to -1.
	/// </summary>
	public int selectedIdx = -1;
	public string accessId;
	/// <summary>
	/// Number of players a table gift is bought for; it is set by OpenPopup and used to price the
	/// table purchase.
	/// </summary>
	private int totalUserCnt;

    /// <summary>
    /// An idx other than 0 or 1 leaves the tabs and grids as they are, but the buy buttons are
    /// still switched to their disabled look until a gift is selected.
    /// </summary>
    public void SetTabPointer(int idx) {
        switch(idx) {
        case 0:
		    objTabEntertainment.SetBrightTab(true);
		    objTabFoodAndDrinks.SetBrightTab(false);
            
            CreateEntertainmentList();
            break;
        case 1:
		    objTabEntertainment.SetBrightTab(false);
		    objTabFoodAndDrinks.SetBrightTab(true);
            
            CreateFoodList();
            break;
        }

        objBtnBuy.SetActive(false);
        objBtnBuyForTable.SetActive(false);
        objBtnBuyDisable.SetActive(true);
        objBtnBuyForTableDisable.SetActive(true);
    }

    public void SelectGift(int category, int idx) {
        // Every child of the grid must carry an ItemGift. Only the one whose giftInfo.idx matches
        // is marked selected, and all the others are cleared.
        if(category.Equals(CATEGORY_ENTERTAINMENT)) {
            for(int i = 0; i < gridEntertainment.transform.childCount; i++) {
                ItemGift itemGift = gridEntertainment.transform.GetChild(i).GetComponent<ItemGift>();
                itemGift.SelectItem(itemGift.giftInfo.idx.Equals(idx));
            }
        }
        else if(category.Equals(CATEGORY_FOODANDDRINKS)) {
            for(int i = 0; i < gridFoodAndDrinks.transform.childCount; i++) {
                ItemGift itemGift = gridFoodAndDrinks.transform.GetChild(i).GetComponent<ItemGift>();
                itemGift.SelectItem(itemGift.giftInfo.idx.Equals(idx));
            }
        }

        CheckBuyAvailable(idx);
    }

    public void CreateEntertainmentList() {
        Utils.ClearChildrenList(gridEntertainment);
        
        GameObject objItem;
        for(int i = 0; i < Config.GIFT_LIST.Length; i++) {
            if(Config.GIFT_LIST[i].category.Equals(CATEGORY_ENTERTAINMENT)) {
                // Copied into a local so each click handler keeps its own gift idx rather than the
                // loop variable.
                int idx = Config.GIFT_LIST[i].idx;
                
                objItem = NGUITools.AddChild(gridEntertainment, Resources.Load<GameObject>("Prefabs/Items/ItemGift"));
                objItem.GetComponent<ItemGift>().SetItem("ent", Config.GIFT_LIST[i]);

                // Existing handlers are cleared first so a click only runs the SelectGift call
                // added here.
                objItem.GetComponent<ItemGift>().GetComponent<UIEventTrigger>().onClick.Clear();
                objItem.GetComponent<ItemGift>().GetComponent<UIEventTrigger>().onClick.Add(
                    new EventDelegate(() => {
                        SelectGift(CATEGORY_ENTERTAINMENT, idx);
                    })
                );
            }
        }

        gridEntertainment.GetComponent<UIGrid>().Reposition();
    }

    public void CreateFoodList() {
        Utils.ClearChildrenList(gridFoodAndDrinks);
        
        GameObject objItem;
        for(int i = 0; i < Config.GIFT_LIST.Length; i++) {
            if(Config.GIFT_LIST[i].category.Equals(CATEGORY_FOODANDDRINKS)) {
                int idx = Config.GIFT_LIST[i].idx;
                
                objItem = NGUITools.AddChild(gridFoodAndDrinks, Resources.Load<GameObject>("Prefabs/Items/ItemGift"));
                objItem.GetComponent<ItemGift>().SetItem("food", Config.GIFT_LIST[i]);

                objItem.GetComponent<ItemGift>().GetComponent<UIEventTrigger>().onClick.Clear();
                objItem.GetComponent<ItemGift>().GetComponent<UIEventTrigger>().onClick.Add(
                    new EventDelegate(() => {
                        SelectGift(CATEGORY_FOODANDDRINKS, idx);
                    })
                );
            }
        }

        gridFoodAndDrinks.GetComponent<UIGrid>().Reposition();
    }

    public void CheckBuyAvailable(int idx) {
	    selectedIdx = idx;
		    
	    // idx is used as a position in Config.GIFT_LIST, so a gift's idx field must match its
	    // place in that array.
	    if(Config.USERINFO_ME.coins >= (ulong)Config.GIFT_LIST[idx].price) {
	        objBtnBuy.SetActive(true);
	        objBtnBuyDisable.SetActive(false);
	    }
	    else {
	        objBtnBuy.SetActive(false);
	        objBtnBuyDisable.SetActive(true);
	    }

	    // The table purchase costs the price once per player, e.g. price 100 with totalUserCnt 6
	    // needs at least 600 coins.
	    if(Config.USERINFO_ME.coins >= (ulong)(Config.GIFT_LIST[idx].price * totalUserCnt)) {
	        objBtnBuyForTable.SetActive(true);
	        objBtnBuyForTableDisable.SetActive(false);
	    }
	    else {
	        objBtnBuyForTable.SetActive(false);
	        objBtnBuyForTableDisable.SetActive(true);
	    }
    }

    public void OpenPopup(string _accessId, int _totalUserCnt) {
        selectedIdx = -1;
	    accessId = _accessId;
	    // Must be set before SetTabPointer runs, since later price checks read it.
	    totalUserCnt = _totalUserCnt;

        labelBalance.text = Utils.ConvertUlongToString(Config.USERINFO_ME.coins, 9);
        
        gameObject.SetActive(true);
        SetTabPointer(0);
    }

    public void ClosePopup() {
        gameObject.SetActive(false);
    }
}

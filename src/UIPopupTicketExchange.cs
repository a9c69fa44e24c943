/*
 * Runs a multi-page popup for exchanging super tickets (ticket type "S") for products. OpenPage
 * shows one of five pages at a time. The product list is where the user centers a product and
 * ticks an agreement before Next is enabled. The input page has name, mobile and address fields
 * filled through a polled TouchScreenKeyboard. There are also two result pages, and an exchange
 * history requested through DataNetworkModel. SelectedItem and CheckBuyAvailable share
 * currentSelectedProduct and the agreement check state to decide which Next button shows.
 * SetExchangeResult picks the result page from its arguments.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupTicketExchange : MonoBehaviour {
	// Common
	public GameObject objBtnClose;
	public UILabel labelMySuperTicketAmt;

	public GameObject objPageProductList;
	public GameObject objPageInput;
	public GameObject objPageResult;
	public GameObject objPageResult2;
	public GameObject objPageExchangeHistory;
	public GameObject objPopupCountryCode;

	public GameObject productList_Panel;
	public GameObject productList_Grid;
	public GameObject productList_btnL;
	public GameObject productList_btnR;
	public GameObject productList_btnExchangeHistory;
	public GameObject productList_BtnAgreed;
	public GameObject productList_BtnTerms;
	public GameObject productList_BtnNext;
	public GameObject productList_BtnNextDisable;
	public GameObject productList_AgreedCheck;

	public GameObject input_BtnName;
	public GameObject input_BtnCountry;
	public GameObject input_BtnMobileNum;
	public GameObject input_BtnAddress;
	public UILabel input_LabelName;
	public UILabel input_LabelCountry;
	public UILabel input_LabelMobileNum;
	public UILabel input_LabelAddress;
	public GameObject input_BtnBack;
	public GameObject input_BtnExchange;
	public GameObject input_BtnExchangeDisable;

	public GameObject result_ObjSuccess;
	public GameObject result_ObjException;
	public GameObject result_Btn_Ok;

	public GameObject result2_BtnBack;
	public GameObject result2_BtnCopy;
	public GameObject result2_Btn_Ok;
	public UILabel result2_LabelSerialNum;

	public GameObject exchangeHistory_BtnBack;
	public GameObject exchangeHistory_Grid;

	public GameObject country_grid;
	public ItemCountryCode[] country_itemCountryCodeList;
	public GameObject country_objBtnClose;

	/// <summary>
	/// Non-null only while a keyboard is in use; Update sets it back to null once the user is done.
	/// </summary>
	TouchScreenKeyboard keyboard;
	[HideInInspector] public ItemTxProduct currentSelectedProduct;
	/// <summary>
	/// Index of the selected child in productList_Grid, used by OnClickArrow to find the
	/// neighbouring product.
	/// </summary>
	[HideInInspector] public int currentSelectedProductIdx;

	string inputType = string.Empty;
	[HideInInspector] public string input_name = string.Empty;
	[HideInInspector] public string input_countryCode = string.Empty;
	[HideInInspector] public string input_mobileNum = string.Empty;
	[HideInInspector] public string input_address = string.Empty;


	void Start ()
	{
	}

	public void SetPopup()
	{
		// Shows the balance of the "S" ticket. If there are several, the last one wins; with none,
		// the label keeps its current text. Then the product list opens.
		for (int i=0; i<Config.USERINFO_ME.tickets.Length; i++) {
			if (Config.USERINFO_ME.tickets[i].ticketType.Equals("S")) {
				labelMySuperTicketAmt.text = Utils.ConvertUlongToString((ulong)Config.USERINFO_ME.tickets[i].amt, 8);	
			}

			Utils.SetLabelBold(labelMySuperTicketAmt);
		}

		OpenPage(0);
	}

	public void OpenPage(int idx)
	{
		// All five pages are hidden first so only one ends up visible; the country-code popup is
		// not part of this set.
		objPageProductList.SetActive(false);
		objPageInput.SetActive(false);
		objPageResult.SetActive(false);
		objPageResult2.SetActive(false);
		objPageExchangeHistory.SetActive(false);

		switch (idx) {
		case 0:
			objPageProductList.SetActive(true);
			// Page 0 rebuilds the product grid from Config on each visit.
			Utils.ClearChildrenList(productList_Grid);
			for (int i=0; i< Config.STORE_INFO.superTicketProduct.Length; i++) {
				GameObject item = NGUITools.AddChild(productList_Grid, (GameObject)Resources.Load("Prefabs/Items/ItemTxProduct"));
				item.GetComponent<ItemTxProduct>().SetItem(Config.STORE_INFO.superTicketProduct[i]);
			}

			productList_Grid.GetComponent<UIGrid>().Reposition();
			break;
		case 1:
			objPageInput.SetActive(true);
			break;
		case 2:
			objPageResult.SetActive(true);
			break;
		case 3:
			objPageResult2.SetActive(true);
			break;
		case 4:
			objPageExchangeHistory.SetActive(true);
			// The history grid is cleared at once and filled only when the request succeeds; on
			// failure it stays empty.
			Utils.ClearChildrenList(exchangeHistory_Grid);
			DataNetworkModel.Instance.ReqExchangeHistory( delegate( bool isSuccess, JsonClass.TxHistory[] history ) {
				if (isSuccess) {
					for (int i=0; i< history.Length; i++) {
						GameObject item = NGUITools.AddChild(exchangeHistory_Grid, (GameObject)Resources.Load("Prefabs/Items/ItemExchangeHistory"));
						item.GetComponent<ItemExchangeHistory>().SetItem(history[i]);
					}
					exchangeHistory_Grid.GetComponent<UIGrid>().Reposition();
				}
			});
			break;
		}
	}

	/// <summary>
	/// Next is enabled only when three things hold: the agreement is ticked, a product is selected,
	/// and the "S" ticket amount covers its superTickets cost. For example, 50 tickets against a
	/// cost of 50 enables it, and 49 does not. If the agreement is ticked but nothing is selected,
	/// both buttons stay as they were.
	/// </summary>
	public void CheckBuyAvailable()
	{
		if (productList_AgreedCheck.activeSelf) {
			if (currentSelectedProduct != null) {
				for (int i=0; i<Config.USERINFO_ME.tickets.Length; i++) {
					if (Config.USERINFO_ME.tickets[i].ticketType.Equals("S")) {
						if (Config.USERINFO_ME.tickets[i].amt >= currentSelectedProduct.txProductInfo.superTickets) {
							productList_BtnNext.SetActive(true);
							productList_BtnNextDisable.SetActive(false);
						} else {
							productList_BtnNext.SetActive(false);
							productList_BtnNextDisable.SetActive(true);
						}
					}
				}
			}
		} else {
			productList_BtnNext.SetActive(false);
			productList_BtnNextDisable.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the arrows and Next while the grid recenters on the neighbour; SelectedItem sets them
	/// again when a product is selected. GetChild needs i to stay inside the grid's children, which
	/// SelectedItem keeps by hiding the arrow at each end.
	/// </summary>
	public void OnClickArrow(string cmd)
	{
		productList_btnL.SetActive(false);
		productList_btnR.SetActive(false);
		productList_BtnNext.SetActive(false);
		productList_BtnNextDisable.SetActive(true);

		int i = currentSelectedProductIdx;
		switch (cmd) {
		case "L":
			--i;
			break;
		case "R":
			++i;
			break;
		}

		productList_Grid.GetComponent<UICenterOnChild>().CenterOn(productList_Grid.transform.GetChild(i));
	}

	public void SelectedItem(ItemTxProduct product, int idx)
	{
		currentSelectedProduct = product;
		currentSelectedProductIdx = idx;

		if (productList_AgreedCheck.activeSelf) {
			CheckBuyAvailable();
		} else {
			productList_BtnNext.SetActive(false);
			productList_BtnNextDisable.SetActive(true);
		}

		// Arrows are set only when the grid has more than one child. With three children, index 0
		// shows only R, index 2 shows only L, and index 1 shows both.
		if (productList_Grid.transform.childCount > 1) {
			if (currentSelectedProductIdx == 0) {
				productList_btnL.SetActive(false);
				productList_btnR.SetActive(true);
			} else {
				productList_btnL.SetActive(true);
				if (currentSelectedProductIdx == productList_Grid.transform.childCount-1) {
					productList_btnR.SetActive(false);
				} else {
					productList_btnR.SetActive(true);
				}
			}
		}
	}

	public void OnClickAgreed()
	{
		// The check mark's active state is itself the agreement flag that CheckBuyAvailable reads.
		productList_AgreedCheck.SetActive(!productList_AgreedCheck.activeSelf);
		CheckBuyAvailable();
	}

	public void OnClickTermsAndPrivacy()
	{
		GameSystem.Instance.OpenWebView(Config.URL_LIST.TERMSANDPRIVACY, null);
	}

	void Update ()
	{
		// 키보드 오픈 체크
		if (keyboard != null) 
		{
			if (keyboard.done)
			{
				// Only spaces are stripped, so text made only of spaces is treated as empty and
				// the field shows its hint.
				if (keyboard.text.Replace(" ", string.Empty) != string.Empty)
				{
					InputKeyboard(inputType, keyboard.text, true);
					keyboard = null;
				}
				else 
				{
					InputKeyboard(inputType, string.Empty, true);
					keyboard = null;
				}
			} 
			else
			{
				// Unfinished text is re-sent each frame so the labels update while the user types.
				InputKeyboard(inputType, keyboard.text, false);
			}
		}
			
		// While the product list is being dragged, the arrows and Next are hidden every frame
		// until a selection sets them again.
		if (productList_Panel.GetComponent<UIScrollView>().isDragging) {
			productList_btnL.SetActive(false);
			productList_btnR.SetActive(false);
			productList_BtnNext.SetActive(false);
			productList_BtnNextDisable.SetActive(true);
		}
	}

	/// <summary>
	/// Updates the field named by the input type, then re-checks whether all three fields are
	/// filled.
	/// </summary>
	public void InputKeyboard(string type, string input, bool isFinished)
	{
		switch (type) {
		case "INPUT_NAME":
			input_LabelName.text = string.Empty;
			SetName(input_LabelName, input, isFinished);

			if (isFinished && input_LabelName.text.Length > 0) {
				input_name = input;
			} else {
				input_name = input;
			}

			break;
		case "INPUT_MOBILE":
			input_LabelMobileNum.text = string.Empty;
			SetMobileNum(input_LabelMobileNum, input, isFinished);

			if (isFinished && input_LabelMobileNum.text.Length > 0) {
				input_mobileNum = input;
			} else {
				input_mobileNum = input;
			}

			break;
		case "INPUT_ADDRESS":
			input_LabelAddress.text = string.Empty;
			SetAddress(input_LabelAddress, input, isFinished);

			if (isFinished && input_LabelAddress.text.Length > 0) {
				input_address = input;
			} else {
				input_address = input;
			}

			break;
		}
			
		// With name, mobile and address all non-empty, the Exchange button is enabled and the
		// values are normalized. This step runs on every call once all three are filled, not only
		// on calls for the mobile field.
		if (input_name.Length > 0 && input_mobileNum.Length > 0 && input_address.Length > 0) {
			input_BtnExchange.SetActive(true);
			input_BtnExchangeDisable.SetActive(false);

			// The country code is the country label's text without its first three characters.
			input_countryCode = input_LabelCountry.text.Remove(0, 3);

			// One leading "0" is dropped and then spaces are removed, so "010 1234" becomes
			// "101234". The non-empty check above keeps Substring from failing on an empty number.
			if (input_mobileNum.Substring(0, 1) == "0") {
				input_mobileNum = input_mobileNum.Remove(0, 1);
			}

			input_mobileNum = input_mobileNum.Replace(" ", string.Empty);
		} else {
			input_BtnExchange.SetActive(false);
			input_BtnExchangeDisable.SetActive(true);
		}
	}

	/// <summary>
	/// Each of these setters shows the text as typed, or a localized hint when input finishes
	/// empty.
	/// </summary>
	private void SetName(UILabel label, string text, bool isFinished)
	{
		label.text = text;
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get("Text_Name");
		}
	}

	private void SetMobileNum(UILabel label, string text, bool isFinished)
	{
		label.text = text;
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get("Text_MobileNo");
		}
	}

	private void SetAddress(UILabel label, string text, bool isFinished)
	{
		label.text = text;
		if (isFinished && label.text.Length == 0) {
			label.text = Localization.Get("Text_Address");
		}
	}

	/// <summary>
	/// The list is rebuilt on each open. i is copied to idx so each row's callback reports its own
	/// index.
	/// </summary>
	public void OpenCountryCode(System.Action<int> evt)
	{
		Utils.ClearChildrenList(country_grid);
		for (int i=0; i< Config.COUNTRY_CODE_LIST.Count; i++) {
			GameObject item = NGUITools.AddChild(country_grid, (GameObject)Resources.Load("Prefabs/Items/ItemCountryCode"));
			item.GetComponent<ItemCountryCode>().SetItem(Config.COUNTRY_CODE_LIST[i]);
			int idx = i;
			// Clearing first leaves each row with exactly one click handler.
			item.GetComponent<ItemCountryCode>().GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemCountryCode>().GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate(){
				evt(idx);
			}));
		}

		country_grid.GetComponent<UIGrid>().Reposition();
	}

	public void OpenKeyboard(string cmd)
	{
		inputType = cmd;

		// Mobile and verification types get a phone pad, and all others get an ASCII keyboard.
		if (cmd.Contains("MOBILE")) {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.PhonePad,			//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		} else if (cmd.Contains("VERIF")) {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.PhonePad,			//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		} else {
			keyboard = TouchScreenKeyboard.Open(
				string.Empty,								//string text
				TouchScreenKeyboardType.ASCIICapable,		//TouchScreenKeyboardType keyboardType
				true,										//bool autocorrection
				true,										//bool multiline
				false,										//bool secure
				false,										//bool alert
				string.Empty								//string placeholder
			);
		}
	}

	/// <summary>
	/// A non-null code is a serial number to show on page 3. Success with a null code shows page 2
	/// with the success object visible. Failure shows page 2 with it hidden.
	/// </summary>
	public void SetExchangeResult(bool result, string code)
	{
		if (result) {
			if (code != null) {
				// 조회됨 + 시리얼 넘버 표시할 경우
				result2_LabelSerialNum.text = code;
				OpenPage(3);
			} else {
				// 조회됨 + 시리얼 넘버 표시 x
				for (int i=0; i<Config.USERINFO_ME.tickets.Length; i++) {
					if (Config.USERINFO_ME.tickets[i].ticketType.Equals("S")) {
						// The shown balance is the "S" amount minus the selected product's cost,
						// computed for display only; Config's amount is not changed here.
						// currentSelectedProduct must already be set.
						labelMySuperTicketAmt.text = Utils.ConvertUlongToString((ulong)(Config.USERINFO_ME.tickets[i].amt - currentSelectedProduct.txProductInfo.superTickets), 8);	
					}
					Utils.SetLabelBold(labelMySuperTicketAmt);
				}
				result_ObjSuccess.SetActive(true);
				OpenPage(2);
			}
		} else {
			result_ObjSuccess.SetActive(false);
			OpenPage(2);
		}
	}
}

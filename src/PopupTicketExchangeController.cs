/*
 * OnLoad blurs the background and creates the popup once. OnEnable binds the buttons, resets the
 * country to its default and rebuilds the product list. OnUnload removes the blur and destroys the
 * popup. Product choice is driven by UICenterOnChild: when centering finishes, SelectedItem gets
 * the centered product and its index. Every back and OK button returns to the start through
 * SetData.
 */
using UnityEngine;

/// <summary>
/// Super ticket exchange popup: pick a product, agree to the terms, enter the delivery details and
/// exchange; the history page lists past exchanges.
/// </summary>
public class PopupTicketExchangeController : BaseController {

	private UIPopupTicketExchange _uiPopupTicketExchange;

	public override void OnLoad() {
		GameSystem.Instance.SetBlur (true);

		if (_uiPopupTicketExchange == null) {
			GameObject root = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> (ResourceList.Prefabs.PREFAB_UI_POPUP_TICKETEXCHANGE));
			_uiPopupTicketExchange = root.GetComponent<UIPopupTicketExchange> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		SetBtn ();
		// 라벨은 "약칭 +코드" 형식이다: UIPopupTicketExchange가 앞 3자를 떼어 국가 코드로 쓴다.
		_uiPopupTicketExchange.input_LabelCountry.text = "CN +86";
		// Only the "+code" part is kept here, and it is placed directly before the mobile number
		// in the exchange request.
		_uiPopupTicketExchange.input_countryCode = "+86";
		SetData ();

		base.OnEnable ();
	}

	public override void OnUnload() {
		GameSystem.Instance.SetBlur (false);

		GameObject.Destroy (_uiPopupTicketExchange.gameObject);
		base.OnUnload ();
	}

	/// <summary>
	/// 상품 목록을 새로 만들고 첫 상품에 맞춘다 (가운데 맞춤이 끝나면 SelectedItem).
	/// </summary>
	public void SetData() {
		_uiPopupTicketExchange.SetPopup ();

		Transform grid = _uiPopupTicketExchange.productList_Grid.transform;
		// With an empty list nothing is centered, so SetData does not lead to SelectedItem.
		if (grid.childCount > 0) {
			grid.GetComponent<UICenterOnChild> ().CenterOn (grid.GetChild (0));
		}
	}

	public void SetBtn() {
		UIPopupTicketExchange ui = _uiPopupTicketExchange;

		UICenterOnChild center = ui.productList_Grid.GetComponent<UICenterOnChild> ();
		// Assigned, not added, so binding again on a later OnEnable replaces the handler instead
		// of stacking a second one.
		center.onFinished = () => {
			// The sibling index is the product's position in the grid; for example, it is 0 for
			// the first child, which SetData centers.
			ui.SelectedItem (center.centeredObject.GetComponent<ItemTxProduct> (), center.centeredObject.transform.GetSiblingIndex ());
		};

		AddClick (ui.objBtnClose, () => GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupTicketExchangeController>(this));

		// 상품 목록
		AddClick (ui.productList_btnL, () => ui.OnClickArrow ("L"));
		AddClick (ui.productList_btnR, () => ui.OnClickArrow ("R"));
		AddClick (ui.productList_btnExchangeHistory, () => ui.OpenPage (4));
		AddClick (ui.productList_BtnAgreed, ui.OnClickAgreed);
		AddClick (ui.productList_BtnTerms, ui.OnClickTermsAndPrivacy);
		AddClick (ui.productList_BtnNext, () => ui.OpenPage (1));

		// 배송 정보
		AddClick (ui.input_BtnName, () => ui.OpenKeyboard ("INPUT_NAME"));
		AddClick (ui.input_BtnMobileNum, () => ui.OpenKeyboard ("INPUT_MOBILE"));
		AddClick (ui.input_BtnAddress, () => ui.OpenKeyboard ("INPUT_ADDRESS"));
		AddClick (ui.input_BtnCountry, () => {
			ui.objPopupCountryCode.SetActive (true);
			ui.OpenCountryCode ((idx) => {
				// The label and the code come from the same list entry, keeping the "short name
				// +code" label format that the OnEnable default uses.
				ui.input_LabelCountry.text = Config.COUNTRY_CODE_LIST[idx].sName + " +" + Config.COUNTRY_CODE_LIST[idx].code;
				ui.input_countryCode = "+" + Config.COUNTRY_CODE_LIST[idx].code;
				ui.objPopupCountryCode.SetActive (false);
			});
		});
		AddClick (ui.country_objBtnClose, () => ui.objPopupCountryCode.SetActive (false));
		AddClick (ui.input_BtnBack, SetData);

		// 교환: 시리얼 코드가 없으면 빈 문자열로 온다.
		AddClick (ui.input_BtnExchange, () => {
			// The phone number is the country code joined to the typed number with no separator:
			// "+86" and "12345678" are sent as "+8612345678".
			DataNetworkModel.Instance.ReqExchangeProduct (delegate(bool _obj, string code) {
				// An empty serial code becomes null before it reaches SetExchangeResult.
				ui.SetExchangeResult (_obj, code == string.Empty ? null : code);
				if (_obj) {
					// After a successful exchange the user info is fetched again, with no
					// callback.
					GameSystem.Instance.GetUserInfo (null);
				}
			}, ui.currentSelectedProduct.txProductInfo.productId, ui.input_name, ui.input_countryCode + ui.input_mobileNum, ui.input_address);
		});

		// 결과, 내역
		AddClick (ui.result_Btn_Ok, SetData);
		AddClick (ui.result2_BtnBack, SetData);
		// Copies the serial exactly as shown on the result label to the system clipboard.
		AddClick (ui.result2_BtnCopy, () => GUIUtility.systemCopyBuffer = ui.result2_LabelSerialNum.text);
		AddClick (ui.result2_Btn_Ok, SetData);
		AddClick (ui.exchangeHistory_BtnBack, SetData);
	}
}

using UnityEngine;

/// <summary>
/// Store popup. Coins, packages and the pro card are bought with gems; gems cost real money, so a
/// gem purchase that the billing side leaves unpaid changes nothing on the screen.
/// </summary>
public class PopupStoreController : BaseController {

	private UIPopupStore _uiPopupStore;

	public override void OnLoad() {
		if (_uiPopupStore == null) {
			GameObject root = NGUITools.AddChild (GameSystem.Instance.ParentRootSub, Resources.Load<GameObject> (ResourceList.Prefabs.PREFAB_UI_POPUP_STORE));
			_uiPopupStore = root.GetComponent<UIPopupStore> ();
		}

		base.OnLoad ();
	}

	public override void OnEnable () {
		SetBtn ();
		SetData ();

		base.OnEnable ();
	}

	public override void OnUnload() {
		GameObject.Destroy (_uiPopupStore.gameObject);
		base.OnUnload ();
	}

	public void SetData() {
		// With too few gems the store says so; otherwise a buy waits for its confirmation.
		_uiPopupStore.CreateItemList (delegate(string category, string productId, int price) {
			if ((ulong)price > Config.USERINFO_ME.gems) {
				GameSystem.Instance.OpenCommonPopup ((int)Config.COMMON_POPUP.NOTENOUGHCOINS_INSTORE, null, null, null, string.Empty, string.Empty);
			} else {
				GameSystem.Instance.OpenCommonPopup ((int)Config.COMMON_POPUP.PURCHASE, null, delegate() {
					Purchase (category, productId);
				}, null, string.Empty, string.Empty);
			}
		});
		_uiPopupStore.CreateGemList (Purchase);
		// 행 이름은 상품 ID
		foreach (GameObject table in new[] { _uiPopupStore.tableItems, _uiPopupStore.tableGems })
			foreach (Transform row in table.transform)
				row.name = row.GetComponent<ItemStore> ().productId;
		OnClickTab (0);
	}

	public void OnClickTab(int tabNum) {
		GameSystem.Instance.SoundsManager.PlayAudioBtn ();
		_uiPopupStore.SetTabPointer (tabNum);
	}

	/// <summary>
	/// 구매 성공 시 잔액을 다시 받아 표시한다.
	/// </summary>
	public void Purchase(string category, string productId) {
		GameSystem.Instance.SoundsManager.PlayAudioBtn ();

		DataNetworkModel.Instance.ReqPurchaseItems (delegate(bool _obj) {
			if (_obj) {
				GameSystem.Instance.GetUserInfo (() => {
					_uiPopupStore.SetBalance ();
				});
			}
		}, category, productId);
	}

	public void SetBtn() {
		// 닫기
		_uiPopupStore.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupStore.objBtnClose.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			GameSystem.Instance.SoundsManager.PlayAudioBtn();
			GameSystem.Instance.MoveBack_SilenceMode_FromGhostMode<PopupStoreController>(this);
		}));

		// 탭
		_uiPopupStore.objTabItems.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupStore.objTabItems.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab (0);
		}));

		_uiPopupStore.objTabGems.GetComponent<UIEventTrigger> ().onClick.Clear ();
		_uiPopupStore.objTabGems.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate (delegate() {
			OnClickTab (1);
		}));
	}
}

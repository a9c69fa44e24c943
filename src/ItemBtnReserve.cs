/*
 * Styles a reserve button as on or off: shows or hides its symbol, dims it when off, and when on
 * picks colors by the GameObject's name. Init must run before first use so every button starts in
 * the off look.
 */
using UnityEngine;

public class ItemBtnReserve : MonoBehaviour
{
	public UISprite spriteSymbolBg;
	public GameObject objSymbol;
	public UILabel labelText1;
	public UILabel labelText2;

	public void Init()
	{
		SetReserve (false);
	}

	/// <summary>
	/// Returns the flag it was given, so a caller can toggle and store the state in one expression.
	/// </summary>
	public bool SetReserve(bool isOnOff)
	{
		objSymbol.SetActive (isOnOff);
		// The off colors are set here for every button; the switch below only overrides them when
		// the button is on.
		if (isOnOff) {
			
		} else {
			spriteSymbolBg.color = new Color (0.5294118f, 0.5294118f, 0.5294118f, 0.5019608f);
			labelText1.color = new Color (0.5294118f, 0.5294118f, 0.5294118f, 1);
		}

		// Any name not listed keeps whatever colors it had when turned on, since only the symbol
		// is toggled for it.
		switch (gameObject.name) {
		case "BtnReserveFold":
			if (isOnOff) {
				spriteSymbolBg.color = new Color (0.5294118f, 0.5294118f, 0.5294118f, 1);
				labelText1.color = new Color (1, 1, 1, 1);
			}
			break;
		case "BtnReserveCheck/Fold":
			if (isOnOff) {
				spriteSymbolBg.color = new Color (0.5294118f, 0.5294118f, 0.5294118f, 1);
				labelText1.color = new Color (1, 1, 1, 1);
			}
			break;
		case "BtnReserveCheck":
			if (isOnOff) {
				spriteSymbolBg.color = new Color (0f, 0.7411765f, 0.01568628f, 1);
				labelText1.color = new Color (0f, 0.7411765f, 0.01568628f, 1);
			}
			break;
		// Only this button uses labelText2, so it alone must reset that label when turned off.
		case "BtnReserveCall":
			if (isOnOff) {
				spriteSymbolBg.color = new Color (0f, 0.6078432f, 1f, 1);
				labelText1.color = new Color (0f, 0.6078432f, 1f, 1);
				labelText2.color = new Color (0f, 0.6078432f, 1f, 1);
			} else {
				labelText2.color = new Color (0.5294118f, 0.5294118f, 0.5294118f, 1);
			}
			break;
		case "BtnReserveCallAny":
			if (isOnOff) {
				spriteSymbolBg.color = new Color (0f, 0.6078432f, 1f, 1);
				labelText1.color = new Color (0f, 0.6078432f, 1f, 1);
			}
			break;
		}

		return isOnOff;
	}
}

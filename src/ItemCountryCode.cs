/*
 * Shows a country's name and dialing code, bolding the name.
 */
using UnityEngine;

public class ItemCountryCode : MonoBehaviour
{
	public UILabel labelCountryName;
	public UILabel labelCountryCode;

	public void SetItem (JsonClass.CountryCode code)
	{
		labelCountryName.text = code.name;
		// A space separates the plus sign from the code.
		labelCountryCode.text = "+ " + code.code;
		Utils.SetLabelBold (labelCountryName);
	}
}

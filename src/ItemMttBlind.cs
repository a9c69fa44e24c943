/*
 * Fills one row of a tournament blind schedule. A break-time row shows dashes, while a level row
 * shows the level number, small and big blind, ante, minutes, and rebuy and add-on markers. A
 * negative idx returns without touching the row.
 */
using UnityEngine;

public class ItemMttBlind : MonoBehaviour 
{
	public UILabel labelLevel;
	public UILabel labelBlind;
	public UILabel labelAnte;
	public UILabel labelTimeBank;
	public UILabel labelMinute;
	public UILabel labelRebuys;
	public UILabel labelAddOn;
	public GameObject objRebuys;
	public GameObject objAddOn;
	public GameObject objRebuysX;
	public GameObject objAddOnX;

	public void SetItem(int idx, JsonClass.BlindInfo blindInfo, int rebuyTimes, int addOnTimes)
	{
		if (idx < 0) return;

		// Break rows hide both the allowed markers and the X markers, leaving dashes in every
		// column.
		if (blindInfo.isBreakTime)
		{
			labelLevel.text = "-";
			labelBlind.text = Localization.Get("Text_BreakTime");
			labelAnte.text = "-";
			labelTimeBank.text = "-";
			labelMinute.text = "-";
			labelRebuys.gameObject.SetActive(true);
			labelAddOn.gameObject.SetActive(true);
			labelRebuys.text = "-";
			labelAddOn.text = "-";
			objRebuysX.gameObject.SetActive(false);
			objRebuys.SetActive(false);
			objAddOnX.gameObject.SetActive(false);
			objAddOn.SetActive(false);
		}
		else
		{
			// The level shown is idx plus one, so idx 0 shows level 1.
			labelLevel.text = (idx + 1).ToString();
			labelBlind.text = Utils.ConvertUlongToString((ulong)blindInfo.stake.sb, 7) + " / " + Utils.ConvertUlongToString((ulong)blindInfo.stake.bb, 8);
			labelAnte.text = Utils.ConvertUlongToString((ulong)blindInfo.stake.ante, 8);                
			labelTimeBank.text = "-";
			labelMinute.text = blindInfo.time.ToString();
			labelRebuys.text = "-";
			labelAddOn.text = "-";
			// When the level allows a rebuy or add-on, its dash label is hidden to make room for
			// the marker; otherwise the dash shows.
			labelRebuys.gameObject.SetActive(!blindInfo.rebuy);
			labelAddOn.gameObject.SetActive(!blindInfo.addOn);

			// With rebuyTimes above 0, the marker follows the level's rebuy flag. With 0 or less,
			// the X marker shows and the rebuy marker is hidden whatever the flag says.
			if (rebuyTimes > 0)
			{
				objRebuys.SetActive(blindInfo.rebuy);
			}
			else
			{
				objRebuysX.gameObject.SetActive(true);
				objRebuys.SetActive(false);
			}

			// Add-ons follow the same rule as rebuys, keyed on addOnTimes and the level's addOn
			// flag.
			if (addOnTimes > 0)
			{
				objAddOn.SetActive(blindInfo.addOn);
			}
			else
			{
				objAddOnX.gameObject.SetActive(true);
				objAddOn.SetActive(false);
			}
		}             
	}
}

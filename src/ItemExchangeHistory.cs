/*
 * Fills one exchange history row with the date, the product name and a club code remark.
 */
using System.Globalization;
using UnityEngine;

public class ItemExchangeHistory : MonoBehaviour
{
	public UILabel labelExchangeDate;
	public UILabel labelExchangeDescription;
	public UILabel labelRemarks;

	public JsonClass.TxHistory txProductInfo;

	public void SetItem (JsonClass.TxHistory txHistory)
	{
		// The timestamp is turned to a date and then to the device's time zone.
		var local = Utils.ConvertTimeStampToDatetime (txHistory.regDate).ToLocalTime ();
		// The fixed en-US culture keeps the date format independent of device settings.
		CultureInfo us = new CultureInfo ("en-US");
		labelExchangeDate.text = local.ToString ("yyyy-MM-dd", us);
		labelExchangeDescription.text = txHistory.productName;
		if (txHistory.clubCode != null) {
			labelRemarks.text = txHistory.clubCode;
		} else {
			labelRemarks.text = "-";
		}
	}
}

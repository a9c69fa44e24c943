/*
 * Slides an alarm popup in and out with a TweenPosition and fills it from the first entry of an
 * alarm list. That entry's level picks the sprite and its matchType picks one of four type badges.
 */
using UnityEngine;

public class UIPopupMttAlarm : MonoBehaviour {
	public UISprite spriteMttImg;
	public UILabel labelMttAlarmNotice;

	public GameObject objBtnIgnore;
	public GameObject objBtnOpen;

	public GameObject objTypeNormal;
	public GameObject objTypeFast;
	public GameObject objTypeDeep;
	public GameObject objTypeLucky;
	public void SetPopup( JsonClass.MttAlarmInfo[] mttAlarmInfoList )
	{
		// Only element 0 is shown. An empty array leaves the sprite and badges as they were, but
		// OpenPopup still plays the tween.
		if( mttAlarmInfoList.Length > 0 )
		{
			// For example, level 3 gives the sprite name "img_mtt_l3".
			spriteMttImg.spriteName = "img_mtt_l" + mttAlarmInfoList[0].level;
			objTypeNormal.SetActive(false);
			objTypeFast.SetActive(false);
			objTypeDeep.SetActive(false);
			objTypeLucky.SetActive(false);
			// matchType 0 shows Normal, 1 Deep, 2 Fast and 3 Lucky; any other value leaves all
			// four badges hidden.
			switch (mttAlarmInfoList[0].matchType)
			{
			case 0:
				objTypeNormal.SetActive(true);
				break;
			case 2:
				objTypeFast.SetActive(true);
				break;
			case 1:
				objTypeDeep.SetActive(true);
				break;
			case 3:
				objTypeLucky.SetActive(true);
				break;
			}
		}
	}

	public void OpenPopup( JsonClass.MttAlarmInfo[] mttAlarmInfoList )
	{
		SetPopup( mttAlarmInfoList );
		GetComponent<TweenPosition>().PlayForward();
	}

	public void ClosePopup()
	{
		GetComponent<TweenPosition>().PlayReverse();
	}
}

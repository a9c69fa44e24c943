/*
 * Shows one mission row. It puts the reward coins in two labels, a localized text for the names m1
 * to m6, and a progress count and slider computed from min over max. It then sets one of three
 * states: in progress, collect button or completed. isRcv is applied last and overrides the state
 * and slider set by the progress check.
 */
using UnityEngine;

public class ItemMission : MonoBehaviour
{
	public GameObject objCheck;
	public UISlider sliderMission;
	public UISprite spriteSlider;
	public GameObject objMissionNotSuccess;
	public GameObject objBtnMissionSuccess;
	public GameObject objMissionComplete;
	public UILabel labelMissionCnt;
	public UILabel labelMissionText;
	public UILabel labelMissionAmt1;
	public UILabel labelMissionAmt2;      

	public void SetItem(JsonClass.Mission info)
	{
		labelMissionAmt1.text = Utils.ConvertUlongToString(info.coins, 6);
		labelMissionAmt2.text = Utils.ConvertUlongToString(info.coins, 6);

		// Any name other than m1 to m6 leaves labelMissionText unchanged.
		switch (info.name)
		{
		case "m1":
			labelMissionText.text = Localization.Get("Text_Mission_M1");
			break;
		case "m2":
			labelMissionText.text = Localization.Get("Text_Mission_M2");
			break;
		case "m3":
			labelMissionText.text = Localization.Get("Text_Mission_M3");
			break;
		case "m4":
			labelMissionText.text = Localization.Get("Text_Mission_M4");
			break;
		case "m5":
			labelMissionText.text = Localization.Get("Text_Mission_M5");
			break;
		case "m6":
			labelMissionText.text = Localization.Get("Text_Mission_M6");
			break;
		}

		// Both values must be positive, so a min or max of 0 takes the else branch and the
		// division never sees a zero max. For example, min 2 and max 5 show "2/5" with the slider
		// at 0.4.
		if(info.max > 0 && info.min > 0)
		{
			labelMissionCnt.text = info.min + "/" + info.max;
			Utils.SetLabelBold(labelMissionCnt);
			sliderMission.value = ((float)info.min / (float)info.max);

			// When progress equals max, the collect button shows and the slider is pinned to full.
			if (info.max == info.min)
			{
				objMissionNotSuccess.SetActive(false);
				objBtnMissionSuccess.SetActive(true);
				objMissionComplete.SetActive(false);
				sliderMission.value = 1;
			}
			else
			{
				objMissionNotSuccess.SetActive(true);
				objBtnMissionSuccess.SetActive(false);
				objMissionComplete.SetActive(false);
			}
		}
		else
		{
			// This branch always prints a count of 0, so a max of 5 shows "0/5".
			labelMissionCnt.text = "0/" + info.max;
			Utils.SetLabelBold(labelMissionCnt);
			sliderMission.value = 0;
			objMissionNotSuccess.SetActive(true);
			objBtnMissionSuccess.SetActive(false);
			objMissionComplete.SetActive(false);
		}
		// A received reward forces the completed state, a check mark and a full slider, even when
		// progress is below max.
		if (info.isRcv)
		{
			labelMissionCnt.color = Config.COLOR.MISSION_SUCCESSED;
			spriteSlider.color = Config.COLOR.MISSION_SUCCESSED;
			objCheck.SetActive(true);
			objMissionNotSuccess.SetActive(false);
			objBtnMissionSuccess.SetActive(false);
			objMissionComplete.SetActive(true);
			sliderMission.value = 1;
		}
		else
		{
			objCheck.SetActive(false);
			labelMissionCnt.color = Config.COLOR.MISSION_NOT_SUCCESSED;
			spriteSlider.color = Config.COLOR.MISSION_NOT_SUCCESSED;
		}
	}
}

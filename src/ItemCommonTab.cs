/*
 * Switches a tab between selected and unselected in one of three styles. Selecting sets the
 * enabled color, moves the pointer under this tab and shows its panel; deselecting only sets the
 * disabled color and hides the panel.
 */
using UnityEngine;

public class ItemCommonTab : MonoBehaviour
{
	public UILabel labelTab;
	public GameObject objTabPointer;
	public GameObject objPanel;

	public void SetDarkTab (bool isEnable)
	{
		if (isEnable) {
			labelTab.color = Config.COLOR.TAB_DARK_ENABLE;
			// The pointer tweens only along x, keeping its own y. It uses this tab's local
			// position, so it lines up only if both share a parent.
			Utils.TweenPosBegin (objTabPointer, Config.TIME.TAB_POINTER_MOVE_DURATION, new Vector3 (this.gameObject.transform.localPosition.x, objTabPointer.transform.localPosition.y, 0));
		} else {
			labelTab.color = Config.COLOR.TAB_DARK_DISABLE;
		}
		objPanel.SetActive (isEnable);
	}

	/// <summary>
	/// Same body as SetDarkTab.
	/// </summary>
	public void SetDarkTab2 (bool isEnable)
	{
		if (isEnable) {
			labelTab.color = Config.COLOR.TAB_DARK_ENABLE;
			Utils.TweenPosBegin (objTabPointer, Config.TIME.TAB_POINTER_MOVE_DURATION, new Vector3 (this.gameObject.transform.localPosition.x, objTabPointer.transform.localPosition.y, 0));
		} else {
			labelTab.color = Config.COLOR.TAB_DARK_DISABLE;
		}
		objPanel.SetActive (isEnable);
	}

	public void SetBrightTab (bool isEnable)
	{
		if (isEnable) {
			labelTab.color = Config.COLOR.TAB_BRIGHT_ENABLE;
			// Unlike the other styles, the pointer jumps at once and takes the tab's full
			// position, including y.
			objTabPointer.transform.localPosition = transform.localPosition;
		} else {
			labelTab.color = Config.COLOR.TAB_BRIGHT_DISABLE;
		}
		objPanel.SetActive (isEnable);
	}

	public void SetPopupTab (bool isEnable)
	{
		if (isEnable) {
			labelTab.color = Config.COLOR.TAB_POPUP_ENABLE;
			Utils.TweenPosBegin (objTabPointer, Config.TIME.TAB_POINTER_MOVE_DURATION, new Vector3 (this.gameObject.transform.localPosition.x, objTabPointer.transform.localPosition.y, 0));
		} else {
			labelTab.color = Config.COLOR.TAB_POPUP_DISABLE;
		}
		objPanel.SetActive (isEnable);
	}
}

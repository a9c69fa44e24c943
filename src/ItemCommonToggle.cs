/*
 * Sets a switch's background color and knob position from Config on-off presets, returning the
 * flag passed in.
 */
using UnityEngine;

public class ItemCommonToggle : MonoBehaviour
{
	public UISprite spriteBg;
	public GameObject objBtn;

	public bool SetToggle (bool enable)
	{
		if (enable) {
			spriteBg.color = Config.COLOR.TOGGLE_ON;
			objBtn.transform.localPosition = Config.POSITION_OTHER.TOGGLE_ON;
		} else {
			spriteBg.color = Config.COLOR.TOGGLE_OFF;
			objBtn.transform.localPosition = Config.POSITION_OTHER.TOGGLE_OFF;
		}
		return enable;
	}


}

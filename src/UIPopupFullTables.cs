/*
 * Holds the full-tables popup's item slots and switches its exit-table button between an enabled
 * and a disabled look. The collider and the colours change together.
 */
using UnityEngine;

public class UIPopupFullTables : MonoBehaviour
{
	#region public member variables.
	public GameObject objBtnClose;
	public ItemFullTable[] itemList;
	public GameObject objBtnExitTable;
	public UISprite spriteExitTableBox;
	public UISprite spriteExitTableIcon;
	public UILabel labelExitTable;
	#endregion
	public void SetExitTableBtn (bool isEnabled)
	{
		// Turning off the collider stops the button from receiving touches. The sprite and colours
		// below only show that state.
		objBtnExitTable.GetComponent<BoxCollider>().enabled = isEnabled;

		if (isEnabled)
		{
			spriteExitTableBox.spriteName = "box_ellipse_stroke3";
			spriteExitTableBox.color = Config.COLOR.BTN_BOX_ENABLE;
			spriteExitTableIcon.color = Config.COLOR.BTN_ICON_ENABLE;
			labelExitTable.color = Config.COLOR.BTN_LABEL_ENABLE;
		}
		else
		{
			spriteExitTableBox.spriteName = "box_ellipse4";
			spriteExitTableBox.color = Config.COLOR.BTN_BOX_DISABLE;
			spriteExitTableIcon.color = Config.COLOR.BTN_ICON_DISABLE;
			labelExitTable.color = Config.COLOR.BTN_LABEL_DISABLE;
		}
	}
}

/*
 * Rebuilds the mission grid from an array with one prefab row per mission. Each row's success
 * button calls onClaim with that mission's name, and the grid is laid out after all rows are
 * added.
 */
using UnityEngine;
using System;

public class UIPopupMissions : MonoBehaviour
{
	public GameObject objBtnClose;
	public GameObject objPanelMission;
	public GameObject gridMission;

	public void CreateMissionInfo( Action<string> onClaim, JsonClass.Mission[] missionInfo )
	{
		Utils.ClearChildrenList( gridMission );
		
		for( int i=0; i<missionInfo.Length; i++ )
		{
			// The name is copied per iteration so each button's lambda reports its own mission,
			// not the final loop index.
			string missionName = missionInfo[i].name;
			GameObject item = NGUITools.AddChild( gridMission, Resources.Load<GameObject>("Prefabs/Items/ItemMission") );
			item.GetComponent<ItemMission>().SetItem( missionInfo[i] );
			item.GetComponent<ItemMission>().objBtnMissionSuccess.GetComponent<UIEventTrigger>().onClick.Clear();
			item.GetComponent<ItemMission>().objBtnMissionSuccess.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
				onClaim( missionName );
			}));
		}
		gridMission.GetComponent<UIGrid>().Reposition();
	}

}

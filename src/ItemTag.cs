/*
 * Shows or hides a tab's selected mark.
 */
using UnityEngine;

public class ItemTag : MonoBehaviour {
	public GameObject objTabSelectedMark;

	public void SetTag(bool isEnable) {
		objTabSelectedMark.SetActive(isEnable);
	}
}

/*
 * Fills one chat row, showing the sender's own layout when the message source matches the local
 * user's access id and the other layout otherwise.
 */
using System;
using UnityEngine;

public class ItemChat : MonoBehaviour
{
	public GameObject objGroupOther;
	public GameObject objGroupMe;

	public UILabel labelNickName_Other;
	public UILabel labelTime_Other;
	public UILabel labelText_Other;

	public UILabel labelNickName;
	public UILabel labelTime;
	public UILabel labelText;

	public void SetChat(string time, JsonClass.OnChat msg)
	{
		// A null src would throw here, because Equals is called on it.
		if (msg.src.Equals (Config.USERINFO_ME.accessId)) {
			objGroupMe.transform.localScale = new Vector3 (1, 1, 1);
			// The NGUI color markup colors only the nickname; [-] ends it before the rest of the
			// label.
			labelNickName.text = "[08ffad]" + msg.nickName + "[-]";
			labelTime.text = time;
			labelText.text = msg.msg;
		} else {
			objGroupOther.transform.localScale = new Vector3 (1, 1, 1);
			labelNickName_Other.text = "[08ffad]" + msg.nickName + "[-]";
			labelTime_Other.text = time;
			labelText_Other.text = msg.msg;
		}
	}
}

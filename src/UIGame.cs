/*
 * A Unity screen component for a game table that handles chat typed on the touch keyboard, a
 * mission alarm popup, three saved setting toggles and a strip of multi-table room slots.
 * OnClickKeyboard records the target room and opens the keyboard, and Update polls it each frame
 * until it finishes. SetMultiRoomList rebuilds listMultiRoomState from the given room IDs. It then
 * writes those states back into the listMultiRoom slots in order and rewires each slot's click
 * handler to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JsonClass;

public class UIGame : MonoBehaviour
{
    #region Variable

    public GameObject panelGameListUI;

    public GameObject tableGameListTable;

    public GameObject panelMultiTable;

    public GameObject tableMultiTable;

    public GameObject btnAddGameRoom;

    public GameObject btnBack;    

    public GameObject btnConnectGame;

    /* Log */
    public GameObject objGroupLog;

    public GameObject panelLog;

    public GameObject panelChat;

    public GameObject btnLog;

    public GameObject tableLog;

    public GameObject tableChat;

    public GameObject btnLogX;

    public GameObject btnKeyboard;

    public List<ItemMultiRoom> listMultiRoom = new List<ItemMultiRoom>();
    public List<MultiRoomState> listMultiRoomState = new List<MultiRoomState>();

    /* Menu */
    public GameObject objGroupMenu;
    public GameObject btnMenu;
    public GameObject btnMenuClose;
    public GameObject btnMenuX;
    public GameObject btnMenuBg;     

    public UISprite spriteSitOut;
    public UILabel labelSitOut;
    public GameObject btnMenuSitOut;

    public GameObject btnMenuLobby;

    public GameObject btnExitTable;

    public GameObject btnExitAllTable;

    public ItemCommonToggle objBtnSounds;
    public ItemCommonToggle objBtnVibrate;
    public ItemCommonToggle objBtnFourColorDeck;

    /* Mission alarm */
    public GameObject objPopupMissionAlarm;
    public UILabel labelMissionAlarm;

    #endregion

    // ==========================================================================

    #region Keyboard

    private TouchScreenKeyboard keyboard;
    private string chatRoomId;

    /// <summary>
    /// Once the keyboard reports done, nonblank text is cut to at most 69 characters and sent as
    /// chat to chatRoomId. For example, 100 typed characters send only the first 69. The keyboard
    /// is cleared in both branches, so each entry is sent at most once and polling stops.
    /// </summary>
    void Update()
    {
        if (keyboard != null && keyboard.done)
        {
            if (keyboard.text.Trim() != string.Empty)
            {
                string chatLog;

                if(keyboard.text.Length >= 69)
                {
                    chatLog = keyboard.text.Substring(0, 69);
                }
                else
                {
                    chatLog = keyboard.text.Substring(0, keyboard.text.Length);
                }
                GameRoomModel.Instance.ReqChat(chatRoomId, "C", chatLog);
                keyboard = null;
            }
            else
            {
                keyboard = null;
            }
        }
    }

    public void OnClickKeyboard(string roomId)
    {
        // The room is stored before opening so Update knows where to send. A second call before
        // the first finishes replaces the pending keyboard and target room.
        chatRoomId = roomId;
        keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default, true, true, false, false, string.Empty);
    }

    #endregion

    #region Set

    /// <summary>
    /// idx must be a valid index into listMultiRoom. The log and menu buttons follow the same flag
    /// as that slot.
    /// </summary>
    public void SetEnable(bool tf, int idx)
    {
        btnLog.SetActive(tf);
        btnMenu.SetActive(tf);

        listMultiRoom[idx].gameObject.SetActive(tf);
    }

    /// <summary>
    /// Each entry equal to "T" adds a localized name whose key uses its 1-based position. For
    /// example, entries F, T, T give the names for M2 and M3 joined by ", ".
    /// </summary>
    public void OpenMissionAlarm(string[] missionList)
    {
        labelMissionAlarm.text = string.Empty;
        bool isFirstText = true;

        for(int i = 0; i < missionList.Length; i++)
        {
            if(missionList[i].Equals("T"))
            {
                if(isFirstText)
                {
                    labelMissionAlarm.text += Localization.Get("Text_Mission_M" + (i + 1).ToString());
                    isFirstText = false;
                }
                else
                {
                    labelMissionAlarm.text += ", " + Localization.Get("Text_Mission_M" + (i + 1).ToString());
                }
            }
        }

        // The popup only slides in if at least one mission matched. Any pending auto-close is
        // cancelled and restarted so the timer counts from the latest alarm.
        if (!isFirstText)
        {
            objPopupMissionAlarm.GetComponent<TweenPosition>().PlayForward();
            CancelInvoke("CloseMissionAlarm");
            Invoke("CloseMissionAlarm", Config.TIME.MISSION_POPUP_AUTOCLOSE);
        }
    }

    public void CloseMissionAlarm()
    {
        // Cancelling here stops a manual close from being followed by a second, timed close.
        CancelInvoke("CloseMissionAlarm");
        objPopupMissionAlarm.GetComponent<TweenPosition>().PlayReverse();
    }

    #endregion

    #region Setting

    public void SetSettings()
    {
        objBtnSounds.SetToggle(Config.SETTINGS.SOUNDS);
        objBtnVibrate.SetToggle(Config.SETTINGS.VIBRATE);
        objBtnFourColorDeck.SetToggle(Config.SETTINGS.FOURCOLORDECK);
    }

    public void OnClickSounds()
    {
        // The value SetToggle returns becomes the setting, which is then saved and applied to the
        // sound volume.
        Config.SETTINGS.SOUNDS = objBtnSounds.SetToggle(!Config.SETTINGS.SOUNDS);
        AvoEx.EncryptPrefs.SetBool("SETTING_SOUNDS", Config.SETTINGS.SOUNDS);
        GameSystem.Instance.SoundsManager.SetVolume(Config.SETTINGS.SOUNDS);
    }

    public void OnClickVibrate()
    {
        Config.SETTINGS.VIBRATE = objBtnVibrate.SetToggle(!Config.SETTINGS.VIBRATE);
        AvoEx.EncryptPrefs.SetBool("SETTING_VIBRATE", Config.SETTINGS.VIBRATE);
        Utils.Vibrate();
    }

    public void OnClickFourColorDeck()
    {
        Config.SETTINGS.FOURCOLORDECK = objBtnFourColorDeck.SetToggle(!Config.SETTINGS.FOURCOLORDECK);
        AvoEx.EncryptPrefs.SetBool("SETTING_FOURCOLORDECK", Config.SETTINGS.FOURCOLORDECK);
    }

    #endregion

    #region Multi

    /// <summary>
    /// For each room ID, every slot already showing that room contributes a shallow copy of its
    /// state. If no slot matches, a fresh state holding only the ID is used. When several slots
    /// match one ID, each adds a copy.
    /// </summary>
    public void SetMultiRoomList(Action<int, string> evt, string[] roomIdList, bool isInit)
    {
        listMultiRoomState.Clear();

        for (int i = 0; i < roomIdList.Length; i++)
        {
            bool isOpen = false;
            for (int j = 0; j < listMultiRoom.Count; j++)
            {
                if (roomIdList[i].Equals(listMultiRoom[j].multiRoomState.roomId))
                {
                    isOpen = true;
                    // Copying is needed because the loop below overwrites the slots'
                    // multiRoomState, possibly with another slot's state.
                    listMultiRoomState.Add((MultiRoomState)listMultiRoom[j].multiRoomState.ShallowCopy());
                }
            }
            if (!isOpen)
            {
                MultiRoomState multiRoomState = new MultiRoomState();
                multiRoomState.roomId = roomIdList[i];
                listMultiRoomState.Add(multiRoomState);
            }
        }

        for (int i = 0; i < listMultiRoomState.Count; i++)
        {
            // Locals give each click delegate its own index and ID instead of sharing the loop
            // variable.
            int idx = i;
            string roomId = listMultiRoomState[i].roomId;
            listMultiRoom[i].multiRoomState = listMultiRoomState[i];
            listMultiRoom[i].SetItem(false, idx, roomId, true);
            listMultiRoom[i].gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
            listMultiRoom[i].gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate { evt(idx, roomId); }));
        }

        // With fewer than four rooms, the slot right after the last room becomes a clickable "END"
        // entry. The remaining slots also show "END" with a false flag and no click handler. For
        // example, with two rooms, slot 2 is clickable and slot 3 is not. This requires at least
        // four slots.
        if (roomIdList.Length < 4)
        {
            listMultiRoom[roomIdList.Length].SetItem(isInit, roomIdList.Length, "END", true);
            listMultiRoom[roomIdList.Length].gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
            listMultiRoom[roomIdList.Length].gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate { evt(roomIdList.Length, "END"); }));

            if (roomIdList.Length + 1 < 4)
            {
                for (int i = roomIdList.Length + 1; i < 4; i++)
                {
                    listMultiRoom[i].SetItem(isInit, roomIdList.Length, "END", false);
                    listMultiRoom[i].gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
                }
            }
        }
    }

    public void SelectMultiRoom(int idx)
    {
        // idx selects a child of the game list table's transform, which the table then centers on.
        tableGameListTable.GetComponent<UICenterOnChild>().CenterOn(tableGameListTable.transform.GetChild(idx));
    }

    #endregion
}

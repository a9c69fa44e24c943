/*
 * Shows a timed add-on offer. SetData writes the offer and balance text and starts a coroutine
 * that rewrites the text each second with the seconds left, then closes the popup once they run
 * out.
 */
using System.Collections;
using UnityEngine;

public class UIPopupInGame_AddOn : MonoBehaviour {
    public GameObject objBtnClose;
    public UILabel labelText;
    public UILabel labelBalance;
    public GameObject objBtnOk;
    public GameObject objBtnCancle;

    private ulong addOnCoins;
    private int leftTime;
    private Coroutine timeRoutine;

    IEnumerator SetTime() {
        while(true) {
            // With leftTime 3 the text shows 3, 2 and 1 a second apart, and the popup closes on
            // the next pass, about three seconds after SetData.
            if(0 < leftTime) {
                labelText.text = Localization.Get("Text_AddOnMent").Replace("%n", Utils.ConvertUlongToString(addOnCoins, 5)).Replace("%m", leftTime.ToString());
            }
            else {
                StopCoroutine(SetTime());
                ClosePopup();
            }

            leftTime--;
            yield return new WaitForSeconds(1f);
        }
    }
    
    public void SetData(JsonClass.MttAddOn data) {
        
        addOnCoins = data.addOnCoins;
        leftTime = data.addOnTime;
        
        labelText.text = Localization.Get("Text_AddOnMent").Replace("%n", Utils.ConvertUlongToString(addOnCoins, 5)).Replace("%m", leftTime.ToString());
        labelBalance.text = Localization.Get("Text_YourBalance").Replace("%n", Utils.ConvertUlongToString(data.coins, 5));
        Utils.SetLabelBold(labelBalance);
        
        // Stops an earlier countdown so a repeated SetData leaves only one coroutine decrementing
        // leftTime.
        if(timeRoutine != null) StopCoroutine(timeRoutine);
        timeRoutine = StartCoroutine(SetTime());
    }

    public void OpenPopup(JsonClass.MttAddOn data) {
        // Activated before SetData because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        SetData(data);
    }

    public void ClosePopup() {
        gameObject.SetActive(false);
    }
}

/*
 * Shows a timed rebuy offer with a coin price and balance, counting down each second through a
 * coroutine and closing the popup when the time is up. OpenPopup activates the object before
 * SetData so the coroutine can start.
 */
using System.Collections;
using UnityEngine;

public class UIPopupInGame_Rebuy_backup : MonoBehaviour {
    public GameObject objBtnClose;
    public UILabel labelText;
    public UILabel labelBalance;
    public GameObject objBtnOk;
    public GameObject objBtnCancle;

    private ulong rebuyCoins;
    private int leftTime;
    private Coroutine timeRoutine;

    IEnumerator SetTime() {
        while(true) {
            // The coin amount and seconds left are substituted into the localized text on each
            // pass while time remains.
            if(0 < leftTime) {
                labelText.text = Localization.Get("Text_RebuyMent").Replace("%n", Utils.ConvertUlongToString(rebuyCoins, 5)).Replace("%m", leftTime.ToString());
            }
            else {
                StopCoroutine(SetTime());
                ClosePopup();
            }

            leftTime--;
            yield return new WaitForSeconds(1f);
        }
    }
    
    public void SetData(JsonClass.MttRebuy data) {
        
        rebuyCoins = data.rebuyCoins;
        leftTime = data.rebuyTime;
        
        labelText.text = Localization.Get("Text_RebuyMent").Replace("%n", Utils.ConvertUlongToString(rebuyCoins, 5)).Replace("%m", leftTime.ToString());
        labelBalance.text = Localization.Get("Text_YourBalance").Replace("%n", Utils.ConvertUlongToString(data.coins, 5));
        Utils.SetLabelBold(labelBalance);
        
        // Stops a previous countdown so calling SetData again does not leave two coroutines both
        // decrementing leftTime.
        if(timeRoutine != null) StopCoroutine(timeRoutine);
        timeRoutine = StartCoroutine(SetTime());
    }

    public void OpenPopup(JsonClass.MttRebuy data) {
        gameObject.SetActive(true);
        SetData(data);
    }

    public void ClosePopup() {
        gameObject.SetActive(false);
    }
}

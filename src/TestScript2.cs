/*
 * Cycles test.labelCoin through testStr every 0.3 s and, from 1 s on, hides test whenever the
 * shared counter i is 4, 9 or 16.
 */
using UnityEngine;

public class TestScript2 : MonoBehaviour {

    public ItemTableUser test;
    public string[] testStr;
    int i;
    // Use this for initialization
    void Start() {

        InvokeRepeating("testInvoke",0,0.3f);
        InvokeRepeating("testInvoke2",1,0.3f);
    }

    // Update is called once per frame
    void Update() {

    }

    public void testInvoke()
    {
        // When i reaches the array length, that tick shows nothing and i ends at 1, so index 0 is
        // shown only on the first pass.
        if(i < testStr.Length)
            test.labelCoin.text = testStr[i];
        else
            i = 0;
        i++;
    }

    public void testInvoke2()
    {
        if(i == 4 || i == 9 || i == 16)
            test.gameObject.SetActive(false);
        else
            test.gameObject.SetActive(true);
    }
}

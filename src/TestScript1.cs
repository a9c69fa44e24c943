/*
 * Wires the UIEventTrigger clicks of obj1, obj2, obj4 and obj5 to OnClick1 through OnClick4 when
 * the scene starts; obj3 and obj6 are only shown, never wired. Clicking obj1 turns on the
 * GameSystem blur and shows obj3, clicking obj5 shows obj6, and the other two handlers do nothing.
 */
using UnityEngine;

public class TestScript1 : MonoBehaviour {

    public GameObject obj1;
    public GameObject obj2;
    public GameObject obj3;
    public GameObject obj4;
    public GameObject obj5;
    public GameObject obj6;

    // Use this for initialization
    void Start() {

        obj1.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            OnClick1();
        }));
        obj2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            OnClick2();
        }));
        // obj4, not obj3, drives OnClick3.
        obj4.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            OnClick3();
        }));
        obj5.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
            OnClick4();
        }));
    }

    // Update is called once per frame
    void Update() {

    }

    public void OnClick1() {

        GameSystem.Instance.SetBlur(true);
        obj3.SetActive(true);
    }

    public void OnClick2() {

    }

    public void OnClick3() {

    }

    public void OnClick4() {

        obj6.SetActive(true);
    }
}

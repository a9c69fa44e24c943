/*
 * Button handlers for manual tests: three parse the sample seat lists from TestDummy, and one
 * binds numbered test buttons to a callback that receives a room's index and id.
 */
using System.Collections.Generic;
using JsonClass;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;

public class TestScript : MonoBehaviour {

    public List<ItemTableUser> inGameUserList = new List<ItemTableUser>();
    public List<ItemTableUser> cardDealingUserList = new List<ItemTableUser>();
    public ItemTableUser objMe;
    public GameObject[] objSeatList;
    public GameObject[] objTakeSeatBtnList;
    public ItemTableCommunityCard[] communityCardList;
    public ItemMultiRoom objMultiRoom;

    //멀티룸 테스트용
    public int firstUserSeatObjNum; //내 좌석 번호를 객체번호로 표기(0 ~ 8)
    public GameObject[] listTestBtn;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    //My test
    public void OnClick1() {

        // Sets the local player's id to "me" before parsing USERLIST, which has no "me" entry;
        // USERLIST_WITHME and USERLIST_WITHME2 have one, at seat 7.
        Config.POKERUSER_ME.accessId = "me";
        // LitJson isolates the data array, which is serialized back to text and handed to
        // Newtonsoft to build the PokerUser objects.
        JsonData jd = JsonMapper.ToObject(TestDummy.USERLIST);
        PokerUser[] plist = JsonConvert.DeserializeObject<PokerUser[]>(jd["data"].ToJson());
    }

    //Other user test
    public void OnClick2() {

        JsonData jd = JsonMapper.ToObject(TestDummy.USERLIST_WITHME);
        PokerUser[] plist = JsonConvert.DeserializeObject<PokerUser[]>(jd["data"].ToJson());
    }

    public void OnClick3() {

        JsonData jd = JsonMapper.ToObject(TestDummy.USERLIST_WITHME2);
        PokerUser[] plist = JsonConvert.DeserializeObject<PokerUser[]>(jd["data"].ToJson());
    }

    // 멀티룸 첫진입 후 테스트(Connecting 테스트용)
    public void OnClick4() {

    }

    // 캐쉬룸 리스트 새로고침 테스트
    public void OnClick5() {

    }

    //double roomTap Test
    public void OnClick6() {

        // Binds button 0 to Test18(0, "roomA") and button 1 to Test18(1, "roomB").
        SetMultiRoomList((int test1, string test2) => Test18(test1, test2), new string[] { "roomA", "roomB" });
    }

    public void Test18(int a, string b) {

    }

    /// <summary>
    /// Needs listTestBtn to have at least as many entries as roomIdList, each carrying a
    /// UIEventTrigger; each call adds handlers without removing earlier ones.
    /// </summary>
    public void SetMultiRoomList(System.Action<int, string> evt, string[] roomIdList) {

        for (int i = 0; i < roomIdList.Length; i++) {

            // Copies are taken on each pass because a for loop shares one i across iterations, so
            // closures capturing i would all see roomIdList.Length and index past the array.
            int index = i;
            string roomId = roomIdList[i];
            listTestBtn[i].gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => {
                evt(index, roomId);
            }));
        }
    }
}

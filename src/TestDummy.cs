/*
 * Sample JSON payloads shaped like server replies, kept as static strings so test scripts can
 * parse them without a connection. LOGIN describes one player whose coins value, 50000000000000,
 * is far above int's maximum of 2147483647, so any type it is parsed into needs a long or wider
 * coins field. ROOMINFO carries the same buyIn of 1000 and capacity of 9 as the nine-seat rooms in
 * ROOMLIST. The fields are static but neither readonly nor const, so any code can reassign them
 * and every later reader sees the new text.
 */
using JsonClass;
using UnityEngine;

// 테스트용 더미데이터 모음 스크립트
public static class TestDummy {

    //Login 더미
    public static string LOGIN = "{\"idx\":1,\"accessId\":\"1000000000000001\",\"accessToken\":\"__ACCESS_TOKEN_PLACEHOLDER\",\"nickName\":\"nickTest\",\"coins\":50000000000000,\"diamonds\":0,\"exp\":0,\"regDate\":\"2017-07-14T11:12:49.000Z\",\"loginDate\":\"2017-07-14T11:12:49.000Z\",\"frontendId\":\"connector-server-1\"}";

    /// <summary>
    /// Six cash rooms in pairs: each stake (2, 4, 10) appears once with capacity 9 and once with
    /// capacity 6, all with buyIn 1000 and userCnt 0, so any list built from it shows every room as
    /// empty.
    /// </summary>
    public static string ROOMLIST = "[{\"roomId\":\"SHANGHAI-1\",\"stake\":2,\"capacity\":9,\"userCnt\":0,\"buyIn\":1000},{\"roomId\":\"SHANGHAI-2\",\"stake\":2,\"capacity\":6,\"userCnt\":0,\"buyIn\":1000},{\"roomId\":\"BEIJING-1\",\"stake\":4,\"capacity\":9,\"userCnt\":0,\"buyIn\":1000},{\"roomId\":\"BEIJING-2\",\"stake\":4,\"capacity\":6,\"userCnt\":0,\"buyIn\":1000},{\"roomId\":\"HONGKONG-1\",\"stake\":10,\"capacity\":9,\"userCnt\":0,\"buyIn\":1000},{\"roomId\":\"HONGKONG-2\",\"stake\":10,\"capacity\":6,\"userCnt\":0,\"buyIn\":1000}]";

    //접속하자마자 받는 데이터
    public static string ROOMINFO = "{\"min\":0,\"max\":0,\"buyIn\":1000,\"capacity\":9}";

    //OnUserList에서 받는 데이터
    public static string USERLIST = "{\"roomId\":\"SHANGHAI-1\",\"data\":[{\"accessId\":\"accessId1\",\"nickName\":\"nickName1\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":0},{\"accessId\":null,\"nickName\":\"nickName2\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":1},{\"accessId\":\"accessId3\",\"nickName\":\"nickName3\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":2},{\"accessId\":\"accessId4\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":3},{\"accessId\":\"accessId5\",\"nickName\":\"nickName5\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":4},{\"accessId\":\"accessId6\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":5},{\"accessId\":\"accessId7\",\"nickName\":\"nickName7\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":6},{\"accessId\":null,\"nickName\":\"nickName8\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":7},{\"accessId\":\"accessId9\",\"nickName\":\"nickName9\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":8}]}";
    /// <summary>
    /// Same nine seats (seatNum 0 to 8) as USERLIST, except that seat 7 now has accessId "me", the
    /// value TestScript.OnClick1 writes into Config.POKERUSER_ME.accessId; seat 1 keeps a null
    /// accessId. In all three lists seats 3 and 5 both carry nickName6, so a nickname cannot pick
    /// out one seat.
    /// </summary>
    public static string USERLIST_WITHME = "{\"roomId\":\"SHANGHAI-1\",\"data\":[{\"accessId\":\"accessId1\",\"nickName\":\"nickName1\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":0},{\"accessId\":null,\"nickName\":\"nickName2\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":1},{\"accessId\":\"accessId3\",\"nickName\":\"nickName3\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":2},{\"accessId\":\"accessId4\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":3},{\"accessId\":\"accessId5\",\"nickName\":\"nickName5\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":4},{\"accessId\":\"accessId6\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":5},{\"accessId\":\"accessId7\",\"nickName\":\"nickName7\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":6},{\"accessId\":\"me\",\"nickName\":\"nickName8\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":7},{\"accessId\":\"accessId9\",\"nickName\":\"nickName9\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":8}]}";
    /// <summary>
    /// Identical to USERLIST_WITHME except that seat 1 now has accessId2, which makes this the only
    /// list where every seat has a non-null accessId.
    /// </summary>
    public static string USERLIST_WITHME2 = "{\"roomId\":\"SHANGHAI-1\",\"data\":[{\"accessId\":\"accessId1\",\"nickName\":\"nickName1\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":0},{\"accessId\":\"accessId2\",\"nickName\":\"nickName2\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":1},{\"accessId\":\"accessId3\",\"nickName\":\"nickName3\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":2},{\"accessId\":\"accessId4\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":3},{\"accessId\":\"accessId5\",\"nickName\":\"nickName5\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":4},{\"accessId\":\"accessId6\",\"nickName\":\"nickName6\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":5},{\"accessId\":\"accessId7\",\"nickName\":\"nickName7\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":6},{\"accessId\":\"me\",\"nickName\":\"nickName8\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":7},{\"accessId\":\"accessId9\",\"nickName\":\"nickName9\",\"level\":0,\"coins\":0,\"isInGame\":false,\"isAlive\":false,\"seatNum\":8}]}";
}

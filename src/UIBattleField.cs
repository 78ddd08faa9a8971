/*
 * Friend-list entry that invites a friend to a match. Each of the three click handlers builds a
 * room name, sends it through the scene's NotificationHandler and stores it in
 * NotificationHandler.g_RoomName with network mode on. It then loads GameScene2 after two seconds.
 */
using System.Collections;
using UnityEngine;

public class UIBattleField : MonoBehaviour
{

    public string friendId;
    public UILabel nameLabel;

    private NotificationHandler matchMaker;

    // Use this for initialization
    void Start()
    {
        // Find returns null when no GameObject named NotificationHandler exists, and this line
        // then throws.
        matchMaker = GameObject.Find("NotificationHandler").GetComponent<NotificationHandler>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    //我的對戦端點击的行为
    public void OnMatchClicked()
    {
        // The room name below is built even when this label is empty, e.g. IDs 111 and 222, roll 7
        // and name Ann give 1112227&Ann&50; Random.Range with ints excludes 100, so the roll is 0
        // to 99.
        if (nameLabel.text != string.Empty)
        {
            Debug.Log(@"Send Match to " + nameLabel.text);
        }
        //使用我的 id &+ 朋友 id + 数字 + &+ 朋的名稱
        string roomName = ParseHandler.player["FacebookID"].ToString() + friendId + UnityEngine.Random.Range(0, 100) + "&" + nameLabel.text + "&50";
        //傳送創立请求
        matchMaker.SendMatchInvitation(roomName, friendId);
        GlobalVaribles.isNetworkMode = true;
        NotificationHandler.g_RoomName = roomName;
        //创建房间
        this.StartCoroutine(this.StartGame());
    }

    /// <summary>
    /// Same as OnMatchClicked except the last room-name field is 1000; OnMatchClicked3 uses 10000.
    /// </summary>
    public void OnMatchClicked2()
    {
        if (nameLabel.text != string.Empty)
        {
            Debug.Log(@"Send Match to " + nameLabel.text);
        }
        //使用我的 id &+ 朋友 id + 数字 + &+ 朋的名稱
        string roomName = ParseHandler.player["FacebookID"].ToString() + friendId + UnityEngine.Random.Range(0, 100) + "&" + nameLabel.text + "&1000";
        //傳送創立请求
        matchMaker.SendMatchInvitation(roomName, friendId);
        GlobalVaribles.isNetworkMode = true;
        NotificationHandler.g_RoomName = roomName;
        //创建房间
        this.StartCoroutine(this.StartGame());
    }

    public void OnMatchClicked3()
    {
        if (nameLabel.text != string.Empty)
        {
            Debug.Log(@"Send Match to " + nameLabel.text);
        }
        //使用我的 id &+ 朋友 id + 数字 + &+ 朋的名稱
        string roomName = ParseHandler.player["FacebookID"].ToString() + friendId + UnityEngine.Random.Range(0, 100) + "&" + nameLabel.text + "&10000";
        //傳送創立请求
        matchMaker.SendMatchInvitation(roomName, friendId);
        GlobalVaribles.isNetworkMode = true;
        NotificationHandler.g_RoomName = roomName;
        //创建房间
        this.StartCoroutine(this.StartGame());
    }


    public IEnumerator StartGame()
    {
        yield return new WaitForSeconds(2.0f);
        Application.LoadLevel("GameScene2");
    }
}

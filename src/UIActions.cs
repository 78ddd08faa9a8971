/*
 * Button handlers for the home screen and nearby menus. Each handler sets
 * GlobalVaribles.isNetworkMode, plays a click sound through AudioController and loads a scene,
 * most of them after a short coroutine delay. Several handlers restore Time.timeScale to 1 first,
 * because other screens freeze the game at 0. The network-aware exits leave the Photon room before
 * switching scenes.
 */
using System.Collections;
using UnityEngine;

/*
 * Home 界面進入各個頁面的按键 action 整体放在这边 
 */
public class UIActions : MonoBehaviour
{

    public GameObject userDetail;

    /// <summary>
    /// WaitForSeconds runs on scaled time, so with Time.timeScale at 0 this coroutine never reaches
    /// the load; handlers reachable from a frozen screen set timeScale to 1 before starting it.
    /// </summary>
    private IEnumerator LoadWithDelay(string levelName)
    {
        yield return new WaitForSeconds(0.6f);
        Application.LoadLevel(levelName);
    }

    public void OnSingleClicked()
    {
        Time.timeScale = 1;
        // The flag is read after the scene change, for example by the restart-button hider and the
        // end-of-battle screen, to choose between offline and Photon behaviour.
        GlobalVaribles.isNetworkMode = false;
        this.StartCoroutine(this.LoadWithDelay("WorldMap"));
        AudioController.Play("Select");
    }

    public void OnMultipleClicked()
    {
        Time.timeScale = 1;
        GlobalVaribles.isNetworkMode = true;
        this.StartCoroutine(this.LoadWithDelay("MutiPlay"));
        AudioController.Play("Select");
    }

    public void On1v1Clicked()
    {
        GlobalVaribles.isNetworkMode = true;
        //强制创建房间
        NotificationHandler.g_RoomName = string.Empty;
        this.StartCoroutine(this.LoadWithDelay("GameScene2"));
        AudioController.Play("Select");
    }

    public void OnTutorialClicked()
    {
        Time.timeScale = 1;
        GlobalVaribles.isNetworkMode = false;
        this.StartCoroutine(this.LoadWithDelay("Tutorial"));
        AudioController.Play("Select");
    }

    public void OnAboutClicked()
    {

    }

    public void OnSettingClicked()
    {
        this.userDetail.SetActive(true);
    }

    public void OnCloseSetting()
    {
        userDetail.SetActive(false);
    }

    public void OnStoreClicked()
    {
        this.StartCoroutine(LoadWithDelay("Store"));
        AudioController.Play("Select");
    }

    public void OnProfileClicked()
    {
        this.StartCoroutine(LoadWithDelay("Profile"));
        AudioController.Play("Options");
    }

    public void OnPlayFriendClicked()
    {
        this.StartCoroutine(LoadWithDelay("MatchMaker"));
        AudioController.Play("Select");
    }

    //===================Setting================
    //我的声音设置画面

    public void OnVolumeClicked()
    {
        UIVolume.ShowVolume();
        AudioController.Play("Options");
    }

    public void OnOptionClicked()
    {
        UIVolume.ShowVolumeWithPause();
        AudioController.Play("Options");
    }

    //======================================

    public void BackHome()
    {
        // Time.timeScale persists across scene loads, so it is reset here or Home would start
        // frozen after a pause or end-of-battle screen set it to 0.
        Time.timeScale = 1;
        //可能有网路游戏要离開的情況，这时候要離開房間
        if (GlobalVaribles.isNetworkMode)
        {
            PhotonNetwork.LeaveRoom();
        }
        Application.LoadLevel(@"Home");
        AudioController.Play("Options");
    }

    public void Back2Players()
    {
        Time.timeScale = 1;
        //可能有网路游戏要离開的情況，这时候要離開房間
        if (GlobalVaribles.isNetworkMode)
        {
            PhotonNetwork.LeaveRoom();
        }
        Application.LoadLevel(@"MutiPlay");
    }

    //只有 home 要使用这个function,么有选择人物或者武器会後彈安全窗口
    public void CheckAndBackHome()
    {
        Time.timeScale = 1;

        // A result of 0 means nothing is selected; the character is checked first, so with both
        // missing only the character popup appears and the scene stays.
        if (ParseHandler.GetCharacterInUse() == 0)
        {
            UIPopup.ShowPopup(ErrorMSG.PLEASE_SELECT_CHAR);
            return;
        }

        if (ParseHandler.GetWeaponType() == 0)
        {
            UIPopup.ShowPopup(ErrorMSG.PLEASE_SELECT_WEAPON);
            return;
        }

        if (GlobalVaribles.isNetworkMode)
        {
            PhotonNetwork.LeaveRoom();
        }
        Application.LoadLevel("Home");
    }

    public void OnLogoutClicked()
    {
        // Clears the session flags and cached player so anything gated on them sees a logged-out
        // state once Preloader loads.
        FB.Logout();
        PhotonNetwork.Disconnect();
        ParseHandler.player = null;
        GlobalVaribles.isFacebookLoggedin = false;
        GlobalVaribles.isFriendListRetrieved = false;
        GlobalVaribles.isGameServerInitialized = false;
        GlobalVaribles.isNotificationInitialized = false;
        GlobalVaribles.isParseInfoRetrieved = false;
        Application.LoadLevel(@"Preloader");
    }

    public void Reset2Zero()
    {
        ParseHandler.ResetBothToZero();
    }

    public void Reset2Max()
    {
        ParseHandler.ResetBothToMax();
    }
}

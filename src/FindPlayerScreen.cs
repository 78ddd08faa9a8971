/*
 * Matchmaking overlay for network play; in local play it hides itself. Otherwise it covers the
 * game and shows either a pending challenge or a searching message. ShowPlayerTwo fills both names
 * and pictures, removes the challenge panel and starts a five-second countdown. When Update
 * finishes the countdown, StartGame reveals the energy bar and spawn buttons, sets
 * isNetworkGameStarted and the 90-second timer, and hides the overlay.
 */
using UnityEngine;
using System.Collections;

public class FindPlayerScreen : MonoBehaviour
{
    public UITexture player1;
    public UITexture player2;
    public UILabel playerName1;
    public UILabel playerName2;
    public UILabel score1;
    public UILabel score2;
    public GameObject energyBar;
    public GameObject spwanBtns;

    public UILabel coundDown;

    public GameObject cover;
    public GameObject searching;
    public UIChallengePanel challengePanel;

    private bool isCountDownStarted = false;
    private float restTime;
    // Use this for initialization
	void Start ()
    {
        spwanBtns.SetActive(false);
        if(!GlobalVaribles.isNetworkMode){
            this.gameObject.SetActive(false);
        }else{
            cover.SetActive(true);
            energyBar.SetActive(false);
            // The challenge target is shown once and then cleared, so a later visit searches for a
            // random opponent.
            if(GlobalVaribles.whoToChallenge != string.Empty){
                this.challengePanel.gameObject.SetActive(true);
                this.challengePanel.Display(GlobalVaribles.whoToChallenge, GlobalVaribles.whoToChallengeFbID, UIChallengePanel.ChallengeType.ChallengeOther);
                GlobalVaribles.whoToChallenge = string.Empty;
                GlobalVaribles.whoToChallengeFbID = string.Empty;
            }else{
                Debug.Log("Play random.");
                searching.SetActive(true);
            }
        }
        // PlayerBase.AutoShoot skips its shots until StartGame sets this flag again.
        GlobalVaribles.isNetworkGameStarted = false;
        restTime = 5f;

    }
    
    public void ShowMyInfo(){
        playerName1.text = ParseHandler.GetUserName();
        StartCoroutine(SetImage(ParseHandler.GetFacebookID(), player1));
    }
    public void ShowPlayerTwo(string otherPlayerName, string fid){
        searching.SetActive(false);
        playerName2.text = otherPlayerName; 
        GlobalVaribles.otherPlayerName = otherPlayerName;
        StartCoroutine(SetImage(fid, player2));
        if(this.challengePanel != null){
            Destroy(this.challengePanel.gameObject);
        }
        this.ShowMyInfo();
        cover.SetActive(false);
        isCountDownStarted = true;
        
        
    }
    /// <summary>
    /// Downloads the profile picture for the Facebook ID and applies it to the given UI texture
    /// once the request completes.
    /// </summary>
    public IEnumerator SetImage(string fbID, UITexture image){
        Debug.Log("SetImage" + fbID);
        WWW imageRequest = new WWW("https://graph.facebook.com/"+fbID+"/picture?type=normal");
        Texture2D picture = new Texture2D(128, 128, TextureFormat.DXT1, false);
        yield return imageRequest;

        image.mainTexture = picture;
        imageRequest.LoadImageIntoTexture(picture);
    }

    public void StartGame(){
        energyBar.SetActive(true);
        spwanBtns.SetActive(true);
        this.gameObject.SetActive(false);
        GlobalVaribles.isNetworkGameStarted = true;
        ScoreSystem.timer = 90f;
    }



    // Update is called once per frame
    void Update ()
    {
        if(isCountDownStarted){
            restTime -= Time.deltaTime;
            if(restTime < 0){
                restTime = 0;
            }
            // Shows whole seconds by truncation, so 4.7 shows 4. restTime is clamped to 0 so the
            // equality test can reach StartGame, which deactivates this object and ends the
            // updates.
            coundDown.text = "" + (int)restTime;
            if(restTime == 0){
                this.StartGame();
            }
        }
	}
}

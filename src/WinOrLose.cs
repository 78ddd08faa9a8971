/*
 * End-of-battle screen. Start shows the score and the win or lose label, awards cash and gems
 * through ParseHandler and records the score, then freezes the game 1.5 seconds later. The Next
 * button unfreezes and picks the next scene. isWin must be set before Start runs, because the
 * rewards are chosen from it there.
 */
using System.Collections;
using UnityEngine;

///
/// 該脚本負責战斗結束後处理開心或者不開心的結算，play again 或者 home clicked 的結算
///
public class WinOrLose : MonoBehaviour
{

    private bool _isWin;

    /// <summary>
    /// Is the player won the battle?
    /// Set true for won, false for lost.
    /// </summary>
    public bool isWin
    {
        get
        {
            return _isWin;
        }
        set
        {
            _isWin = value;
        }
    }

    public UILabel gainGem;
    public UILabel gainCash;
    public UILabel scoreLabel;
    public GameObject winLabel;//成功或者失敗提示的物件
    public GameObject loseLabel;

    void Start()
    {
        this.SetStatistic();
        this.GetRewards();
        this.StartCoroutine(this.FreezeGame());
    }

    IEnumerator FreezeGame()
    {
        //並不是馬上就死，
        yield return new WaitForSeconds(1.5f);
        // Zero time scale stops gameplay and any WaitForSeconds; OnNextClicked and the UIActions
        // exits set it back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// The Next button on UI has been clicked.
    /// </summary>
    public void OnNextClicked()
    {
        Time.timeScale = 1;
        bool isNewUser = ParseHandler.IsNewUser();
        // Checked before the network branch, so a new user goes to Profile without the LeaveRoom
        // call.
        if (isNewUser)
        {
            Application.LoadLevel(@"Profile");
            return;
        }

        if (GlobalVaribles.isNetworkMode)
        {
            PhotonNetwork.LeaveRoom();
            Application.LoadLevel(@"MatchMaker");
        }
        else
        {
            Application.LoadLevel(@"WorldMap");
        }

    }

    /// <summary>
    /// 結算本局分數
    /// </summary>
    private void SetStatistic()
    {
        int score = ParseHandler.GetScore();
        // Groups thousands, e.g. 1234567 shows as 1,234,567, and 0 shows as 0.
        string formatedScore = score.ToString(@"#,##0");
        scoreLabel.text = "Score : " + formatedScore;
    }

    /// <summary>
    /// 結算本局獎勵
    /// </summary>
    private void GetRewards()
    {
        int totalScore = ScoreSystem.GetTotalScore();

        if (isWin)
        {
            winLabel.SetActive(true);
            loseLabel.SetActive(false);
            // NGUI colour markup: [00ff00] turns the text green and [-] ends the colour.
            scoreLabel.text += " [00ff00](+5)[-]";


            if (Application.loadedLevelName == "Tutorial")
            {
                // A tutorial win skips both the rewards and the UpdateScore call below.
                return;
            }

            //双倍＝100%赢
            int r = Random.Range(0, 1);
            if (r == 0)
            {
                // Cash is half the total score with integer division, e.g. 1235 gives 617; the
                // same amount is paid on a loss.
                gainCash.text = (string.Empty + totalScore / 2);
                gainGem.text = "4";
                // Amounts are sent as encrypted strings rather than numbers.
                ParseHandler.AddBoth(AES.encryptStringAES((totalScore / 2).ToString()), AES.encryptStringAES((4).ToString()));
            }
            else
            {
                gainCash.text = (string.Empty + totalScore / 2);
                gainGem.text = "0";
                ParseHandler.AddCash(AES.encryptStringAES((totalScore / 2).ToString()));
            }
        }
        else
        {
            //輸了, 算minus 2
            winLabel.SetActive(false);
            loseLabel.SetActive(true);
            scoreLabel.text += " [ff0000](-2)[-]";
            //輸了也給錢
            gainCash.text = (string.Empty + totalScore / 2);
            gainGem.text = "0";
            ParseHandler.AddCash(AES.encryptStringAES((totalScore / 2).ToString()));
        }

        ParseHandler.UpdateScore();
    }

}

/*
 * Shows the local player's tower and armored character and decides when the match ends. Start
 * reads the equipped items from ParseHandler.player, clamps their levels and loads sprites and
 * animator controllers from Resources by path. Each frame, Update follows
 * GlobalVaribles.TowerHealth1: it feeds the health bar and opens winOrLose once when either tower
 * reaches zero. It also flashes the being-attacked marker, swaps in a broken sprite below 80, and
 * at zero collapses the tower and plays the death animation. characterName and weaponName must be
 * set before the Init methods, because those methods build resource paths from them.
 */
using UnityEngine;
using System.Collections;

public class ArmorBase : MonoBehaviour
{
    public Animator headAnimator;
    public Animator bodyAnimator;
    public Animator maskAnimator;
    public EnergyBar healthbar;
    public Transform model;

    public SpriteRenderer towerRender;

    public Animator towerCollapseAnimator;

    public GameObject beingAttack;

    public WinOrLose winOrLose;
    protected string characterName;
    protected string weaponName;
    protected bool isTowerBroken = false;
    /// <summary>
    /// Makes the first ShowOrHideBeingAttacked call only record the health, so the starting value
    /// is not taken as a hit.
    /// </summary>
    private bool firstFrameHack = true;
    protected int lastFrameTowerHealth;
    protected int tlv = 1;

    protected float timerSinceLastAttack;

    void Start ()
    {
        if(ParseHandler.player != null){
            characterName = getCharacterName(int.Parse(ParseHandler.player["CharacterInUse"].ToString()));
            weaponName = getWeaponName(int.Parse(ParseHandler.player["WeaponInUse"].ToString()));
            
            int helmetLevel = int.Parse(ParseHandler.player["HelmetInUse"].ToString());
            // Helmet and armor levels are clamped to 0..5, so a stored 7 becomes 5 and a stored -1
            // becomes 0.
            if (helmetLevel > 5) {
                helmetLevel = 5;
            }
            if (helmetLevel < 0) {
                helmetLevel = 0;
            }
            InitHeadPosition(helmetLevel);
            int armorLevel = int.Parse(ParseHandler.player["ArmorInUse"].ToString());
            if (armorLevel > 5) {
                armorLevel = 5;
            }
            if (armorLevel < 0) {
                armorLevel = 0;
            }       
            
            InitBodyPosition(armorLevel);
            int towerLevel = int.Parse(ParseHandler.player["TowerInUse"].ToString());
            if (towerLevel > 5) {
                towerLevel = 5;
            }
            // Tower level is clamped to 1..5, matching PlayerBase.SetMyHP, which indexes TowerHPs
            // with the level minus one.
            if (towerLevel < 1) {
                towerLevel = 1;
            }
            InitTower(towerLevel);

            lastFrameTowerHealth = GlobalVaribles.TowerHealth1;
            timerSinceLastAttack = 0f;
            StartCoroutine(SetHealthBar());
        }
    }

    /// <summary>
    /// Waiting until the end of the frame lets Start methods in the same frame finish before the
    /// bar maximum is read, such as PlayerBase.SetMyHP, which assigns TowerHealth1.
    /// </summary>
    IEnumerator SetHealthBar(){
        yield return new WaitForEndOfFrame();
        healthbar.valueMax = GlobalVaribles.TowerHealth1;
    }

    virtual public void Update(){
        healthbar.valueCurrent = GlobalVaribles.TowerHealth1;
        // ScoreSystem.isEnd makes both outcome checks fire once per match, even though health
        // stays at zero on later frames.
        if ((GlobalVaribles.TowerHealth1 <= 0) && !ScoreSystem.isEnd) {
            winOrLose.isWin = false;
            winOrLose.gameObject.SetActive(true);
            ScoreSystem.isEnd = true;
            
        }
        if((GlobalVaribles.TowerHealth2 <= 0) && !ScoreSystem.isEnd){
            ParseHandler.AddTotalWin();
            ParseHandler.SubTotalLose();
            winOrLose.isWin = true;
            winOrLose.gameObject.SetActive(true);
            ScoreSystem.isEnd = true;
            Debug.LogWarning("Bugs here");
        }

        ShowOrHideBeingAttacked();

        
        // The sprite is swapped once, to the one with a _b suffix, e.g. tower03_b for tower level
        // 3.
        if(!isTowerBroken && GlobalVaribles.TowerHealth1 < 80){

            towerRender.sprite =  (Sprite) Resources.Load("Sprites/Towers/tower0" + tlv + "_b", typeof(Sprite));

            isTowerBroken = true;
        }
        // Runs on every frame while health is at or below zero, so FallDown lowers the model one
        // step per frame until it rests.
        if(GlobalVaribles.TowerHealth1 <= 0){
            towerCollapseAnimator.gameObject.SetActive(true);
            towerRender.gameObject.SetActive(false);
            
            int helmetLevel = int.Parse(ParseHandler.player["HelmetInUse"].ToString());
            int armorLevel = int.Parse(ParseHandler.player["ArmorInUse"].ToString());
            PlayDieAnimation(helmetLevel, armorLevel);

            FallDown();
        }
    }
    /// <summary>
    /// The step is 0.05 divided by the distance to the resting height, with the distance floored at
    /// 0.5. At y = 0.44 the distance is about 1.0, so y drops by 0.05; within 0.5 of the target the
    /// step is 0.1. The result is clamped so it never passes the resting height.
    /// </summary>
    virtual protected void FallDown(){
        float losePosition = -0.5581009f;
        float losePositionResult =  (Mathf.Abs(losePosition - model.localPosition.y) < 0.5f) ? 0.5f : Mathf.Abs(losePosition - model.localPosition.y);
        float deltaPos = (0.05f/losePositionResult);
        float targetY = model.localPosition.y - deltaPos;
        if(targetY < losePosition){
            targetY = losePosition;
        }
        model.localPosition = new Vector3(model.localPosition.x, targetY, model.localPosition.z);
    }

    virtual public void ShowOrHideBeingAttacked(){
        if(firstFrameHack){
            lastFrameTowerHealth = GlobalVaribles.TowerHealth1;
            firstFrameHack = false;
            return;
        }

        if(lastFrameTowerHealth != GlobalVaribles.TowerHealth1){
            timerSinceLastAttack = 1f; //1 second
        }
        timerSinceLastAttack -= Time.deltaTime;

        // Example: one hit sets the timer to 1, so at 60 frames per second the marker shows for
        // about 60 frames and then hides.
        if(timerSinceLastAttack <= 0){
            beingAttack.SetActive(false);
        }else{
            beingAttack.SetActive(true);
        }

        lastFrameTowerHealth = GlobalVaribles.TowerHealth1;
    }
    
    protected string getCharacterName(int characterInUse){
        switch(characterInUse){
            case 1:
                return "bunny";
            case 2:
                return  "cat";
            case 3:
                return "turtle";

            default: return "bunny";
        }
    }
    /// <summary>
    /// Unknown indexes fall back to Bow, just as unknown characters fall back to bunny in
    /// getCharacterName.
    /// </summary>
    protected string getWeaponName(int weaponInUse){
        switch(weaponInUse){
            case 2:
                return "Bow";

            case 1:
                return "Stars";
            case 3:
                return "Crossbow";

            default: return "Bow";
        }
    }

    /// <summary>
    /// Loads the death controllers from the Bow folder whatever weapon is equipped, sets
    /// ActionStage 99 at half speed and hides the mask.
    /// </summary>
    virtual public void PlayDieAnimation(int helmetLvl, int armorLvl){

        
        string animationName = characterName +"_head_"+ helmetLvl;

        headAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName  + "/Bow/Head/"+ animationName, typeof(RuntimeAnimatorController));
        headAnimator.SetInteger("ActionStage", 99);
        headAnimator.speed = 0.5f;

        animationName = characterName +"_body_"+ armorLvl;
        
        bodyAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/Bow/Body/"+ animationName, typeof(RuntimeAnimatorController));
        bodyAnimator.SetInteger("ActionStage", 99);
        bodyAnimator.speed = 0.5f;

        maskAnimator.gameObject.SetActive(false);


    }

    virtual public void  InitHeadPosition(int level){
        string animationName = characterName +"_head_"+ level;
        Debug.Log("Sprites/Example/" + characterName + "/" + weaponName + "/Head/"+ animationName);
        headAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Head/"+ animationName, typeof(RuntimeAnimatorController));
    }
    
    virtual public void  InitBodyPosition(int level){
        string animationName = characterName +"_Body_"+ level;
        
        bodyAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Body/"+ animationName, typeof(RuntimeAnimatorController));
 
        animationName = characterName +"_Mask_"+ level;
        maskAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Mask/"+ animationName, typeof(RuntimeAnimatorController));
    }


    /// <summary>
    /// Stores the level in tlv for the later broken sprite, then loads the intact sprite and the
    /// collapse controller named from the same level.
    /// </summary>
    virtual public void InitTower(int level){
        tlv = level;
        towerRender.sprite =  (Sprite) Resources.Load("Sprites/Towers/tower0" + level, typeof(Sprite));
        
        string animationName = "tower" + level;

        towerCollapseAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Towers/Collapse/" + animationName, typeof(RuntimeAnimatorController));
       
    }

}

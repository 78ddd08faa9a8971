/*
 * Opponent's version of ArmorBase for network matches. It follows GlobalVaribles.TowerHealth2
 * instead of TowerHealth1, has no match-end handling in Update, and gets its character and weapon
 * through SetCharacterAndWeapon. InitHeadPosition and InitBodyPosition remember their levels so
 * the death animation uses the opponent's gear. SetCharacterAndWeapon must run before the Init
 * methods, because they build paths from those names.
 */
using UnityEngine;

public class ArmorNetwork : ArmorBase
{
    /// <summary>
    /// Helmet and armor levels last passed to the Init methods; Update reads them for
    /// PlayDieAnimation.
    /// </summary>
    int hlv = 0;
    int alv =0;

    // Use this for initialization
    void Start ()
    {
        // Seeds the previous health from the opponent tower, so the first frame sees no change.
        lastFrameTowerHealth = GlobalVaribles.TowerHealth2;
    }

    override public void Update(){
        ShowOrHideBeingAttacked();
        
        if(!isTowerBroken && GlobalVaribles.TowerHealth2 < 80){

            towerRender.sprite =  (Sprite) Resources.Load("Sprites/Towers/tower0" + tlv + "_b", typeof(Sprite));

            isTowerBroken = true;
        }
        if(GlobalVaribles.TowerHealth2 <= 0){
            towerCollapseAnimator.gameObject.SetActive(true);
            towerRender.gameObject.SetActive(false);
            
           
            PlayDieAnimation(hlv, alv);

            FallDown();
        }
    }

    /// <summary>
    /// Declared with new, so it hides the base method instead of overriding it. ArmorNetwork.Update
    /// calls this version, which has no first-frame skip and watches TowerHealth2.
    /// </summary>
    new virtual public void ShowOrHideBeingAttacked(){

        if(lastFrameTowerHealth != GlobalVaribles.TowerHealth2){
            timerSinceLastAttack = 1f; //1 second
        }
        timerSinceLastAttack -= Time.deltaTime;

        if(timerSinceLastAttack <= 0){
            beingAttack.SetActive(false);
        }else{
            beingAttack.SetActive(true);
        }

        lastFrameTowerHealth = GlobalVaribles.TowerHealth2;
    }

    public void SetCharacterAndWeapon(int characterInUse, int weaponInUse){
        characterName = getCharacterName(characterInUse);
        weaponName = getWeaponName(weaponInUse);
    }

    override public void  InitHeadPosition(int level){
        string animationName = characterName +"_head_"+ level;
        hlv = level;
        headAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Head/"+ animationName, typeof(RuntimeAnimatorController));
    }
    
    override public void  InitBodyPosition(int level){
        string animationName = characterName +"_Body_"+ level;
        alv = level;
        bodyAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Body/"+ animationName, typeof(RuntimeAnimatorController));
 
        animationName = characterName +"_Mask_"+ level;
        maskAnimator.runtimeAnimatorController =  (RuntimeAnimatorController) Resources.Load("Sprites/Example/" + characterName + "/" + weaponName + "/Mask/"+ animationName, typeof(RuntimeAnimatorController));
    }


    /// <summary>
    /// Unlike ArmorBase.InitTower, this loads no collapse controller.
    /// </summary>
    override public void InitTower(int level){
        tlv = level;
        towerRender.sprite =  (Sprite) Resources.Load("Sprites/Towers/tower0" + level, typeof(Sprite));
    }
}

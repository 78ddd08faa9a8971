/*
 * Mirror of the opponent's shooter in network play. It keeps no energy and replays received
 * attacks by spawning a pooled arrow that is flipped horizontally and belongs to the other team.
 */
using UnityEngine;

public class PlayerNetwork : PlayerBase
{
    // Use this for initialization
    private void Start ()
    {
        // Outside network mode the object disables itself, but the rest of this Start still runs.
        if(!GlobalVaribles.isNetworkMode){
            this.gameObject.SetActive(false);
        }

        if(this.currentWeapon == 0){
            animBody.speed = 3;
            animHead.speed = 3;
            if(animMask){
                animMask.speed = 3;
            }
            
        }
        else{
            animBody.speed = 5;
            animHead.speed = 5;
            if(animMask){
                animMask.speed = 5;
            }
        }
    }

    override protected void Update(){
        // Returns to ActionStage 0 once attack_n plays, ending the stage 3 set by AttackLaunch.
        if(animBody.GetCurrentAnimatorStateInfo(0).IsName("attack_n")){
            animBody.SetInteger("ActionStage", 0);
            animHead.SetInteger("ActionStage", 0);
            if(animMask){
                animMask.SetInteger("ActionStage", 0);
            }
        }
    }

    override public void AttackLaunch(Vector2 force, int weapon)
    {
        
        animBody.SetInteger("ActionStage", 3);
        animHead.SetInteger("ActionStage", 3);
        
        if(animMask){
            animMask.SetInteger("ActionStage", 3);
        }
        ShootArrow(force, weapon);
    }

    override public void ShootArrow(Vector2 force, int weapon){
        GameObject arrow = ObjectPoolController.Instantiate(arrowPrefabs[weapon == 1 ? 1 : 0], shootPoint.position, Quaternion.identity);
        Vector3 scale = arrow.transform.localScale;
        

        // Negating the x scale mirrors the arrow, and the z scale is forced to 1.
        arrow.transform.localScale = new Vector3(-1*scale.x, scale.y, 1);
        ArrowBase arrowModel = arrow.GetComponent<ArrowBase>();
        arrowModel.rotateFactor = -5;
        arrowModel.targetName = "EnemyTag";
        arrowModel.Shoot(force);
        arrowModel.dmg = m_Power;
        arrowModel.hit = false;
        // Arrows belong to whichever team the local player is not.
        arrowModel.team = (GlobalVaribles.team == Team.Player1 ? Team.Player2 : Team.Player1);
    }
}

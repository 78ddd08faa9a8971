/*
 * Tap-to-shoot variant of the local player: it fires toward a world point and is limited by a
 * per-weapon cooldown as well as energy. Update counts the cooldown down and returns the animators
 * to stage 0 once attack_n plays. AttackLaunch restarts the cooldown, spends energy, sets
 * ActionStage 3, and in network play sends the point to the handler.
 */
using UnityEngine;

public class PlayerBaseHit : PlayerBase
{
    private float tapCoolDown;
    private float currentCD;
    // Use this for initialization
    override public void Start()
    {
        base.Start();
        int weaponIndex = ParseHandler.GetWeaponType();

        // Cooldown in seconds by weapon type: 0.2 for 1, 0.4 for 2, and 0.5 for any other value.
        if(weaponIndex == 1){ // Ninjia
            tapCoolDown = 0.2f;
        }
        else if(weaponIndex == 2){ // Bow
            tapCoolDown = 0.4f;
        }else { // Crossbow
            tapCoolDown = 0.5f;
        }
        currentCD = tapCoolDown;
    }
    
    // Update is called once per frame
    override protected void Update()
    {
        currentCD -= Time.deltaTime;
        if(animBody.GetCurrentAnimatorStateInfo(0).IsName("attack_n")){
            animBody.SetInteger("ActionStage", 0);
            animHead.SetInteger("ActionStage", 0);
            if(animMask){
                animMask.SetInteger("ActionStage", 0);
            }
        }
    }

    override public void ShootArrow(Vector2 endPoint, int weapon){
        if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.WIN){
            return;
        }
        // Creates a new arrow with Instantiate instead of taking one from the object pool.
        GameObject arrow = (GameObject) Instantiate(arrowPrefabs[weapon == 1 ? 1 : 0], shootPoint.position, Quaternion.identity);
        ArrowBaseHit arrowModel = arrow.GetComponent<ArrowBaseHit>();
        arrowModel.targetName = "EnemyTag";
        arrowModel.ShootPoint(endPoint, false);
        arrowModel.dmg = m_Power;
        arrowModel.team = GlobalVaribles.team;
        arrowModel.hit = false;
        arrowModel.isGround = true;
        int weaponIndex = ParseHandler.GetWeaponType();
        if(weaponIndex == 3){
            arrow.tag = "Cross";
        }
        AudioController.Play("ArrowShoot");
    }

    override public void AttackLaunch(Vector2 endPoint, int weapon)
    {
        if(currentCD > 0 ){
            return;
        }
        
        // The cooldown restarts even when energy is too low to shoot, so a failed tap still waits
        // a full tapCoolDown.
        currentCD = tapCoolDown;
        if(m_Energy - energyPerShoot >= 0){
            m_Energy -= energyPerShoot;
            energyBar.valueCurrent = m_Energy;
            
            animBody.SetInteger("ActionStage", 3);
            animHead.SetInteger("ActionStage", 3);
            
            if(animMask){
                animMask.SetInteger("ActionStage", 3);
            }
            ShootArrow(endPoint, currentWeapon);
            if(GlobalVaribles.isNetworkMode){
                netHandler.PushAttachLaunchHit(endPoint, currentWeapon);
            }
        }  
        else{

        }
    }
}

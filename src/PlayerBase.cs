/*
 * Local player shooter. Start caches components, starts energy recovery, sets animation speed by
 * weapon type, preloads the arrow prefab, and derives damage, energy cost and tower health from
 * stored equipment. AttackLaunch spends energy and fires through ShootArrow, which takes a pooled
 * arrow; in network play it also pushes the shot to the handler. EnergyRecovery adds 2 energy
 * every 0.4 seconds up to 100. SetTeam assigns the wall tags that decide which tower belongs to
 * whom.
 */
using UnityEngine;
using System.Collections;

public class PlayerBase : MonoBehaviour
{
    public int m_health;

    public int m_Armor;

    public int m_Power;
    
    public int m_Energy;
    
    public Animator animBody;
    public Animator animHead;
    public Animator animMask;
    
    public Transform shootPoint;

    public GameObject[] arrowPrefabs;

    public Team team;

    public EnergyBar energyBar;

    public GameObject myWall;
    public GameObject enemyWall;

    protected SpriteRenderer sprite;
    protected CircleCollider2D collider2d;
    protected SwipeTool swipeTool;
    protected int currentWeapon;

    /// <summary>
    /// Energy spent per shot; SetPlayerDamage overwrites it for weapon types 1..3, and it stays 1
    /// otherwise.
    /// </summary>
    protected int energyPerShoot = 1;

    protected NetworkHandler netHandler;
    
    // Use this for initialization
    virtual public void Start ()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
        collider2d = gameObject.GetComponent<CircleCollider2D>();
        swipeTool = gameObject.GetComponent<SwipeTool>();
        StartCoroutine(EnergyRecovery());
        if(GlobalVaribles.isNetworkMode){
            // Network mode needs an object tagged NetworkHandler, because AttackLaunch pushes
            // shots through it.
            netHandler = GameObject.FindGameObjectWithTag("NetworkHandler").GetComponent<NetworkHandler>();
        }

        this.currentWeapon = ParseHandler.GetWeaponType();

        if(this.currentWeapon == 0){
            animBody.speed = 3;
            animHead.speed = 3;
            animMask.speed = 3;
            
        }
        else{
            animBody.speed = 5;
            animHead.speed = 5;
            animMask.speed = 5;
        }
        
        // Weapon type 1 uses prefab index 1 and every other type uses index 0, the same choice
        // ShootArrow makes.
        ObjectPoolController.Preload(arrowPrefabs[this.currentWeapon == 1 ? 1 : 0]);

        SetPlayerDamage();
        SetMyHP();
    }
    void SetMyHP(){
        // Levels are floored at 1 for the tower and 0 for armor and helmet. For example, tower 2,
        // armor 1 and helmet 0 give TowerHPs[1] + ArmorHPs[1] + HelmetHPs[0].
        int towerLevel = ParseHandler.GetTowerLevel() < 1 ? 1 : ParseHandler.GetTowerLevel();
        int armorLevel = ParseHandler.GetArmorLevel() < 0 ? 0: ParseHandler.GetArmorLevel();
        int helmetLevel = ParseHandler.GetHelmetLevel()  < 0 ? 0: ParseHandler.GetHelmetLevel();

        GlobalVaribles.TowerHealth1 = GlobalVaribles.TowerHPs[towerLevel - 1] + GlobalVaribles.ArmorHPs[armorLevel] + GlobalVaribles.HelmetHPs[helmetLevel];
    }

    virtual protected void Update(){

        if(GlobalVaribles.isNetworkMode && !GlobalVaribles.isNetworkGameStarted){
            return;
        }
    }
    /// <summary>
    /// Every 0.2 seconds this fires with a random force, x in -840..-401 and y in -340..259. The
    /// weapon argument is -1, but AttackLaunch fires currentWeapon regardless.
    /// </summary>
    public IEnumerator AutoShoot(){
        while(true){
            yield return new WaitForSeconds(0.2f);
            
            if(GlobalVaribles.isNetworkMode && !GlobalVaribles.isNetworkGameStarted){
                continue;
            }
            AttackLaunch(new Vector2(-600 + Random.Range(-240, 200), -140 + Random.Range(-200, 400)), -1);
        }
    }

    virtual public void ShootArrow(Vector2 force, int weapon){
      
        if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.WIN){
            return;
        }
        GameObject arrow = ObjectPoolController.Instantiate(arrowPrefabs[weapon == 1 ? 1 : 0], shootPoint.position, Quaternion.identity);
        ArrowBase arrowModel = arrow.GetComponent<ArrowBase>();
        arrowModel.targetName = "EnemyTag";
        arrowModel.Shoot(force);
        arrowModel.dmg = m_Power;
        arrowModel.team = GlobalVaribles.team;
        arrowModel.hit = false;
        if(weapon != 1){
            AudioController.Play("ArrowShoot");
        }else{
            AudioController.Play("NinjaStar");
        }
        
    }

    virtual public void AttackBegin(float force){
        animBody.SetInteger("ActionStage", 1);
        // force is passed as the normalized start time, so it sets how far into attack_a each
        // animator begins.
        animBody.Play("attack_a", -1, force);
        animHead.SetInteger("ActionStage", 1);
        animHead.Play("attack_a", -1, force);
        if(animMask){
            animMask.SetInteger("ActionStage", 1);
            animMask.Play("attack_a", -1, force);
        }
        
    }
    virtual public void AttackLaunch(Vector2 force, int weapon)
    {
        if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.WIN){
            return;
        }
        // A shot needs at least energyPerShoot energy; with 3 energy and a cost of 5, nothing
        // happens. ActionStage 2 moves the animators on from the stage 1 set in AttackBegin.
        if(m_Energy - energyPerShoot >= 0){
            m_Energy -= energyPerShoot;
            energyBar.valueCurrent = m_Energy;
            animBody.SetInteger("ActionStage", 2);
            animHead.SetInteger("ActionStage", 2);
            if(animMask){
            animMask.SetInteger("ActionStage", 2);
            }
            ShootArrow(force, currentWeapon);
            if(GlobalVaribles.isNetworkMode){
                netHandler.PushAttachLaunch(force, currentWeapon);
            }
        }  
        else{
        }   
    }

    public IEnumerator EnergyRecovery(){
        while(true){
             yield return new WaitForSeconds(0.4f);
            // Energy is added only when the full 2 fits, so an odd value stops at 99.
            if(m_Energy + 2 <= 100){
                m_Energy += 2;
                energyBar.valueCurrent = m_Energy;
            }
        }
    }

    virtual public void Hit(int dmg){

    }

    virtual public void SetTeam(Team t){
        
        // Also writes the team to GlobalVaribles, which ShootArrow stamps on arrows and network
        // opponents invert.
        GlobalVaribles.team = team = t;

        if(team == Team.Player1){
            myWall.tag = "Tower1";
            enemyWall.tag = "Tower2";

        }else{
            myWall.tag = "Tower2";
            enemyWall.tag = "Tower1";
        }
        
    }

    public void SetPlayerDamage(){
        int weaponType = ParseHandler.GetWeaponType();
        int weaponLevel = ParseHandler.GetWeaponLevel();
        // Level 1 and below add no increase, while level 3 adds two increments to the base damage.
        // Other weapon types leave m_Power and energyPerShoot unchanged.
        int levelResult = weaponLevel -1 <= 0 ? 0 : weaponLevel -1 ;
        if(weaponType == 1)//ninjia
        {
            m_Power =(int)(GlobalVaribles.BaseNinjaStarDmg + GlobalVaribles.NinjaStarIncrease * levelResult);
            energyPerShoot = GlobalVaribles.NinjaStarSRPS;
            
        }
        if(weaponType == 2)//bow
        {
            m_Power = (int)(GlobalVaribles.BaseBowDmg + GlobalVaribles.BowIncrease * levelResult);
            energyPerShoot = GlobalVaribles.BowSRPS;
        }
        if(weaponType == 3)//crossbow
        {
            m_Power = (int)(GlobalVaribles.BaseCrossBowDmg + GlobalVaribles.CrossBowIncrease * levelResult);
            energyPerShoot = GlobalVaribles.CrossBowSRPS;
        }
    }
    
}

/*
 * Spawns enemy groups from the GlobalVaribles level tables, placing each group in one random lane.
 * With a network handler, the enemies are mirrored, given this team and pushed through netHandler.
 */
using UnityEngine;

public class EnemySpawnerHit : EnemySpawner
{
    override protected void getSpawnOrder(){
        int level = GlobalVaribles.level2Play;
        int stage = GlobalVaribles.stage2Play;
        // Levels outside 1..13 fall back to level 1 stage 1. The order index is (level-1)*3 +
        // stage-1, so level 2 stage 3 gives 5. Delay and interval are half the table values.
        if(level <= 0 || level > 13){
            level = 1;
            stage = 1;
        }
	    enemySpawnOrder = GlobalVaribles.LvS[(level - 1 ) * 3 + stage  - 1];
	    delay = GlobalVaribles.lvDelay[level - 1] / 2f;
        interval = GlobalVaribles.lvInterval[level - 1] / 2f; 
    }

    override protected void Spawn(int i, int count)
    {
        if(i >= enemyPrefabs.Length){
            Debug.LogWarning("Spawn index out of range!");
            return;
        }

        int flip = 1;
        if(netHandler){
            flip = -1;
        }
        System.Guid newid = System.Guid.NewGuid();

        string enemyID = System.Convert.ToBase64String(newid.ToByteArray());

        // Integer Random.Range excludes the top, so row is -11..-1. Prefab 1 always uses row -3,
        // which gives y about -2.23 and z -5.
        int row = UnityEngine.Random.Range(-11,0);
        if(i == 1){
            row = -3;
        }
        for(int j = 0 ; j < count; j++){
            float targetWall = (GlobalVaribles.isNetworkMode?0:-7);
            // x is 15 + j in network mode or 8 + j otherwise, and it is negated when a net handler
            // is set.
            GameObject enemy = (GameObject)Instantiate(enemyPrefabs[i], new Vector3(flip * (15 + j + targetWall), -3.730396f - 0.5f * row, -8 - 1 * row), Quaternion.identity);
            enemy.transform.parent = enemyList;
            if(netHandler){
                EnemyBase eb = enemy.GetComponent<EnemyBase>();
                eb.team = team;
                
                Debug.Log("team" + team);
                eb.id = enemyID + j;
                eb.m_dir = 1;
                eb.skillCoolDown = 2f * (j+1);
                eb.ChangeColor(new Color(0.3f, 0.3f, 0.3f));
            }else{
                EnemyBase eb = enemy.GetComponent<EnemyBase>();
                eb.team = Team.Wild;
                eb.skillCoolDown = 2f * (j+1);
                eb.id = UnityEngine.Random.Range(0,2).ToString();
            }
        }
        
        if(netHandler){
            netHandler.PushEnemySpawn(i, new Vector3(15, -3.730396f - 0.5f * row, -8 - 1 * row), enemyID, count);
        }
    }
}

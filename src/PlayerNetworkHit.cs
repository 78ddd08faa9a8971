/*
 * Tap-mode mirror of the opponent. It shoots a pooled, horizontally flipped arrow at the received
 * end point, owned by the other team and tagged Cross for weapon 3.
 */
using UnityEngine;

public class PlayerNetworkHit : PlayerNetwork
{
    override public void ShootArrow(Vector2 endPoint, int weapon){
        if(GamePlaySystem.currentStatus == GamePlaySystem.GamePlayStatis.WIN){
            return;
        }
        GameObject arrow = ObjectPoolController.Instantiate(arrowPrefabs[weapon == 1 ? 1 : 0], shootPoint.position, Quaternion.identity);
        Vector3 scale = arrow.transform.localScale;
        

        arrow.transform.localScale = new Vector3(-1*scale.x, scale.y, 1);
        ArrowBaseHit arrowModel = arrow.GetComponent<ArrowBaseHit>();
        
        arrowModel.targetName = "EnemyTag";
        // The flag is true here, whereas the local PlayerBaseHit passes false.
        arrowModel.ShootPoint(endPoint, true);
        arrowModel.dmg = m_Power;
        arrowModel.hit = false;
        arrowModel.isGround = true;

        arrowModel.team = (GlobalVaribles.team == Team.Player1 ? Team.Player2 : Team.Player1);

        if(weapon == 3){
            arrow.tag = "Cross";
        }
    }
}

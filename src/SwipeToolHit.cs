/*
 * Turns a single-finger tap into a shot: when the touch ends, its screen position is converted to
 * a world point and passed to PlayerBaseHit.AttackLaunch.
 */
using UnityEngine;

public class SwipeToolHit : MonoBehaviour
{
 
    public PlayerBaseHit player;
 
    void Update() {
 
        // user touch on screen
        //----------------------
        if(Input.touchCount == 1) {
 
            var touch = Input.touches[0];
 
            // end point
            //-----------
            if(touch.phase == TouchPhase.Ended) {
 
                Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
                // In network mode, any 3D collider under the touch cancels the shot; otherwise
                // only a collider tagged Blocker does. A paused game, with timeScale 0, also
                // ignores taps.
                if(GlobalVaribles.isNetworkMode){
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);
                    RaycastHit hit;
                    if (Physics.Raycast (ray, out hit)) {
                        Debug.Log(hit.collider.gameObject.name);
                        return;
                    }
                }
                Ray ray2 = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit2;
                if (Physics.Raycast (ray2, out hit2))
                { 
                    
                    if(hit2.collider.gameObject.tag == "Blocker"){
                        Debug.Log(hit2.collider.gameObject.name);
                        return;
                    }
                }
                if(Time.timeScale == 0){
                    return;
                }
                player.AttackLaunch(new Vector2(target.x, target.y), -1);
            }
        }
        else {
            // more then one finger touch
        }
 
    }
 
}

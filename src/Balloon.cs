using UnityEngine;

public class Balloon : MonoBehaviour {
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        // Step is 1/|10 - y| with the distance floored at 0.5: at y=0 it rises 0.1 per frame, near
        // y=10 it rises 2.
        float distance = Mathf.Abs(10 - transform.position.y) < 0.5f ? 0.5f : Mathf.Abs(10 - transform.position.y);
        float motion = 1 / distance;
        transform.position = new Vector3(transform.position.x, transform.position.y + motion, transform.position.z);
    }
}

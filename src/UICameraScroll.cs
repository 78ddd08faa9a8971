/*
 * Slides the camera along x as a 0–1 value changes: Mathf.Lerp clamps it, mapping 0 to -4.788291
 * and 1 to 4.67.
 */
using UnityEngine;

public class UICameraScroll : MonoBehaviour {
    public Transform cameraTranform;

    void Start()
    {
    
    }

    void Update()
    {
    
    }


    public void OnValueChange(float value) {
        var x = Mathf.Lerp(-4.788291f, 4.67f, value);
        cameraTranform.position = new Vector3(x,cameraTranform.position.y,cameraTranform.position.z);
    }

}

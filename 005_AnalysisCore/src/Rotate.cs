using UnityEngine;

public class Rotate : MonoBehaviour {
	Vector3 angle;
    // Use this for initialization
        void Start () {
	
        // Cached once, so only Y changes and X and Z stay as they started.
        angle = transform.eulerAngles;
	
    }
    
    // Update is called once per frame
    void Update () {
	
        	
        // Turns 100 degrees per second whatever the frame rate; a 0.02 s frame adds 2.
        angle.y += Time.deltaTime * 100;
        
        transform.eulerAngles = angle;
    }
}

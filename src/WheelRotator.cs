using UnityEngine;

public class WheelRotator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns one full revolution per second about local x, whatever the car's speed.
        transform.Rotate(Time.deltaTime * 360f, 0, 0);
	}
}

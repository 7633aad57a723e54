using UnityEngine;

/// <summary>
/// Clears local z roll every frame so the object stays level.
/// </summary>
public class ResetRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log(gameObject.transform.localEulerAngles);
        gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, 0);
	}
}

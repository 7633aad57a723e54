using UnityEngine;

/// <summary>
/// Turns the guiding arrow to face its Target.
/// </summary>
public class LookAtTargetController : MonoBehaviour {

    public Transform Target;

	// Update is called once per frame
	void Update () {
        transform.LookAt(Target);
	}
}

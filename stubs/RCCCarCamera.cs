// A plain stand-in of the car controller package's follow camera, not the package itself: the
// settings the game sets.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {

    public Transform playerCar;
    public float distance;
    public float height;
}

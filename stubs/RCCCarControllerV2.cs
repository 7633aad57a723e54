// A plain stand-in of the car controller package the game drives, not the package itself: its
// called members, with no physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

    public float motorInput;
    public float engineRPM;
    public float engineTorque;
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;

    // 0 turns the engine off.
    public void KillOrStartEngine(int state) {
        if (state == 0) {
            motorInput = 0;
            engineRPM = 0;
            engineTorque = 0;
        }
    }
}

/*
 * Sets up a mission scene from saved preferences and then runs its countdown. Awake reads the
 * mission, mode, car, time of day and control scheme, activates the matching level and car, places
 * the car at the level's spawn point, and hooks the camera and direction arrow to it. Update moves
 * the arrow target along the ending point's children whenever the current one goes inactive.
 * Outside mode 1 it also counts the time down, saving the time spent each frame and loading scene
 * index 4 once the time runs out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour {

    public Text timer;
    float timeSpent;
    /// <summary>
    /// Seconds left, loaded from the per-level time key and reduced by frame time in Update.
    /// </summary>
    public float timeRemaining;
    public int currentLevel;

    public GameObject levelsContainer;
    GameObject currentLevelGameObject;

    public float[] carYangle;

    public GameObject[] cars;
    public GameObject currentCar, mainCamera;

    public GameObject[] headlights;
    public Material[] skybox;
    public GameObject directionalLight;
    GameObject endPoint;
    /// <summary>
    /// Position of the next ending-point child that Update switches to; it starts at 1 because
    /// Awake already takes child 0.
    /// </summary>
    int i = 1;
    // Use this for initialization
    void Awake () {

        currentLevel = PlayerPrefs.GetInt("MissionSelected");

        // Mode 1 forces level 1 and hides the timer's parent panel, and Update skips the countdown
        // for it.
        if (PlayerPrefs.GetInt("modeSelected") == 1) {
            currentLevel = 1;
            timer.transform.parent.gameObject.SetActive(false);
        }
        
        // Keys follow "Level" + number + "Time", so mission 3 reads "Level3Time", stored as 450
        // seconds by the global settings init.
        timeRemaining = PlayerPrefs.GetFloat("Level" + currentLevel + "Time");
        timer.text = "" + timeRemaining + " sec.";
        timeSpent = 0.0f;

        // activates the correct level
        foreach (Transform holder in levelsContainer.transform) {
            // Children are matched by exact name, so mission 3 activates the child named Level_3.
            if (holder.name == "Level_" + currentLevel) {
                currentLevelGameObject = holder.gameObject;
                currentLevelGameObject.SetActive(true);
            }
        }
        foreach (Transform holder in currentLevelGameObject.transform) {
            if (holder.name == "EndingPoint") {
                // Only the first child of EndingPoint becomes the initial target, because the loop
                // exits after one pass.
                foreach (Transform child in holder.transform) {
                    endPoint = child.gameObject;
                    break;
                }
            }
        }
        Debug.Log(endPoint.name);
        // activates the correct car
        int currentCarSelected = PlayerPrefs.GetInt("carSelected");

        // carSelected indexes cars and headlights in parallel, so both arrays must list the cars
        // in the same order.
        cars[currentCarSelected].gameObject.SetActive(true);
        currentCar = cars[currentCarSelected].gameObject;

        // Time of day 1 uses the first skybox with headlights off and full light; 2 uses the
        // second skybox, dimmer light and headlights on; any other value leaves the scene as
        // built.
        if (PlayerPrefs.GetInt("timeOfDay") == 1) {
            RenderSettings.skybox = skybox[0];
            headlights[currentCarSelected].gameObject.SetActive(false);
            directionalLight.GetComponent<Light>().intensity = 1f;
            RenderSettings.ambientIntensity = 1f;
        }
        else if (PlayerPrefs.GetInt("timeOfDay") == 2) {
            RenderSettings.skybox = skybox[1];
            directionalLight.GetComponent<Light>().intensity = 0.4f;
            headlights[currentCarSelected].gameObject.SetActive(true);
            RenderSettings.ambientIntensity = 0.1f;
        }

        // sets the current camera anchor
        foreach (Transform child2 in currentCar.transform) {
            if (child2.name == "Anchor") {
                // The main camera is reparented under the car's Anchor child so that it travels
                // with the car.
                mainCamera.transform.parent = child2.transform;
            }
        }

        // sets the current car position and angle
        foreach (Transform child3 in currentLevelGameObject.transform) {
            if (child3.name == "SpawnPoint") {
                // The spawn point's world position, shifted by 1 on x, is written as the car's
                // local position, so a spawn at (10, 0, 5) puts the car at local (11, 0, 5). Yaw
                // comes from carYangle indexed from 0, so level 1 uses carYangle[0].
                currentCar.transform.localPosition = new Vector3(child3.position.x + 1, child3.position.y, child3.position.z);
                currentCar.transform.localEulerAngles = new Vector3(currentCar.transform.localEulerAngles.x, carYangle[currentLevel-1], currentCar.transform.localEulerAngles.z);
            }
        }

        // let's not forget to add the player car to the camera follow script
        Camera.main.GetComponent<RCCCarCamera>().playerCar = currentCar.transform;

        // if it's not mode 2, let's hide the arrow
        foreach (Transform child5 in currentCar.transform) {
            if (child5.name == "Arrow") {
                if (PlayerPrefs.GetInt("modeSelected") == 2) {
                    // Only mode 2 shows the arrow and points it at the current end point; other
                    // modes hide it.
                    child5.GetComponent<LookAtTargetController>().Target = endPoint.transform;
                }
                else {
                    child5.gameObject.SetActive(false);
                }
            }
        }


        // controls setting
        if (PlayerPrefs.GetInt("ControlsSelected") == 1) {
            // Controls 1 turns on the steering wheel, 2 turns both steering options off, and 3
            // steers by accelerometer; other values keep the controller's own settings.
            currentCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            currentCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
        }
        else if (PlayerPrefs.GetInt("ControlsSelected") == 2) {
            currentCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
            currentCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        }
        else if (PlayerPrefs.GetInt("ControlsSelected") == 3) {
            currentCar.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
            currentCar.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
        }

        if (PlayerPrefs.GetInt("modeSelected") == 1) {
            // The level root is deactivated last, after the spawn point, end point and arrow have
            // been read from it.
            currentLevelGameObject.SetActive(false);

        }
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
       
        // Runs when the current end point is inactive, either itself or through a parent, and then
        // advances endPoint along the EndingPoint children.
        if (!endPoint.gameObject.activeInHierarchy) {
            // counter is shared across every EndingPoint holder, and each visited child is
            // assigned before the check, so the loop stops on the child at position i. With i = 1,
            // child 0 leaves counter 0, unequal, so counter becomes 1; child 1 matches, i becomes
            // 2 and endPoint is child 1. With fewer children, endPoint stays on the last one.
            int counter = 0;
            foreach (Transform holder in currentLevelGameObject.transform) {
                if (holder.name == "EndingPoint")
                {
                    foreach (Transform child in holder.transform)
                    {
                        endPoint = child.gameObject;

                        if (counter == i) {
                            i++;
                            Debug.Log("counter = i");
                            break;
                        }
                        Debug.Log("counter");
                        counter++;
                    }
                }
                Debug.Log("here");
            }

            // The arrow is repointed to the new endPoint, repeating the mode 2 rule from Awake.
            foreach (Transform child5 in currentCar.transform) {
                Debug.Log("setting");
                if (child5.name == "Arrow") {
                    if (PlayerPrefs.GetInt("modeSelected") == 2) {
                        child5.GetComponent<LookAtTargetController>().Target = endPoint.transform;
                    }
                    else {
                        child5.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Mode 1 has no time limit, so nothing below runs for it.
        if (PlayerPrefs.GetInt("modeSelected") == 1) {
            return;
        }

        // The countdown runs to 0, then the car is switched off and the mission fails.
        if (timeRemaining > 0f) {
            timeRemaining -= Time.deltaTime;
            // The label is rounded to whole seconds, so 299.6 shows as "300 sec."; the first label
            // set in Awake is unrounded.
            timer.text = "" + Mathf.RoundToInt(timeRemaining) + " sec.";

            timeSpent += Time.deltaTime;
            // The running total is written and saved every frame, so the stored value is current
            // whenever the scene changes.
            PlayerPrefs.SetFloat("timeSpentInGame", timeSpent);
            PlayerPrefs.Save();
        }
        else {
            // turn off car
            currentCar.GetComponent<RCCCarControllerV2>().KillOrStartEngine(0);
            // With the engine stopped and the controller disabled the car takes no input while
            // levelEnded waits.
            currentCar.GetComponent<RCCCarControllerV2>().enabled = false;

            StartCoroutine(levelEnded());
        }
	
	}

    /// <summary>
    /// WaitForSeconds uses scaled time, so this waits three game seconds before loading scene index
    /// 4, the same scene CollisionChecker loads when health runs out.
    /// </summary>
    IEnumerator levelEnded() {
        yield return new WaitForSeconds(3);
        Application.LoadLevel(4);
    }
}

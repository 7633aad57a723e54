using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Ends the round on collisions: touching "ChamferBox01" wins, other hits cost health, and reaching
/// zero loses.
/// </summary>
public class CollisionChecker : MonoBehaviour {

    bool gameFinished;
    public Slider healthSlider;

	// Use this for initialization
	void Start () {
        gameFinished = false;
        // Mode 1 has no health loss, so the slider is hidden.
        if (PlayerPrefs.GetInt("modeSelected") == 1)
        {
            healthSlider.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnCollisionEnter(Collision col) {
        Debug.Log(col.gameObject.name);


        // if its free engine mode and you touch the end object, nothing happens
        if(PlayerPrefs.GetInt("modeSelected") == 1) {
            return;
        }


        // Once the finish is reached, later collisions neither cost health nor restart the
        // coroutine.
        if (!gameFinished) {
            if (col.gameObject.name == "ChamferBox01") {
                // stops the car
                gameObject.GetComponent<RCCCarControllerV2>().motorInput = 0;
                gameObject.GetComponent<RCCCarControllerV2>().engineRPM = 0;
                gameObject.GetComponent<RCCCarControllerV2>().engineTorque = 0;

                gameFinished = true;
                StartCoroutine(levelFinished());
            }
            else {

                // lowers the health meter
                healthSlider.value -= 0.05f;

                // This exact compare relies on the slider clamping the value at its minimum.
                if (healthSlider.value == 0) {
                    // stops the car
                    gameObject.GetComponent<RCCCarControllerV2>().motorInput = 0;
                    gameObject.GetComponent<RCCCarControllerV2>().engineRPM = 0;
                    gameObject.GetComponent<RCCCarControllerV2>().engineTorque = 0;

                    gameFinished = true;
                    StartCoroutine(levelEnded());
                }
            }
        }
    }

    void OnTriggerEnter(Collider col) {
        Debug.Log(col.gameObject.name);

        // if its free engine mode and you touch the end object, nothing happens
        if(PlayerPrefs.GetInt("modeSelected") == 1) {
            return;
        }



        // Once the round has ended, entering the finish neither restarts nor overturns it.
        if (!gameFinished && col.gameObject.name == "ChamferBox01") {
            // stops the car
            gameObject.GetComponent<RCCCarControllerV2>().motorInput = 0;
            gameObject.GetComponent<RCCCarControllerV2>().engineRPM = 0;
            gameObject.GetComponent<RCCCarControllerV2>().engineTorque = 0;

            gameFinished = true;
            StartCoroutine(levelFinished());
        }
        else if (col.gameObject.name == "Checkpoint") {
            // Hiding the checkpoint lets GameLogic see its endPoint go inactive and move the arrow
            // to the next target.
            col.gameObject.SetActive(false);
        }

    }

    IEnumerator levelFinished() {
        // Three-second delay before scene 3, the completed screen; it runs on scaled time, so
        // pausing stalls it.
        yield return new WaitForSeconds(3);
        Application.LoadLevel(3);
    }

    IEnumerator levelEnded() {
        yield return new WaitForSeconds(3);
        Application.LoadLevel(4);
    }

}

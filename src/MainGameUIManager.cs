/*
 * Handles the in-game buttons. Start mutes the menu music and sets the follow camera's distance
 * and height for the chosen car. Pause freezes time, disables the car controller and shows the
 * pause image, and resume reverses those steps. cameraClicked toggles cameraPosition between 1,
 * the car's default view, and 2, a high close view that also turns off touch look on the camera's
 * parent. Replay and main menu restore time scale and music before loading scene 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameUIManager : MonoBehaviour {

    public Image pauseGameObject;

    /// <summary>
    /// 1 for the default follow view and 2 for the high view; Start sets 1, so the first camera
    /// press moves to the high view.
    /// </summary>
    int cameraPosition;

	// Use this for initialization
	void Start () {
        GameObject.Find("MusicManager").GetComponent<AudioSource>().enabled = false;

        cameraPosition = 1;

        // set the camera default distance according to the chosen car
        if(PlayerPrefs.GetInt("carSelected") == 2) {
            Camera.main.GetComponent<RCCCarCamera>().distance = 4.88f;
            Camera.main.GetComponent<RCCCarCamera>().height = 2.73f;

        }
        if(PlayerPrefs.GetInt("carSelected") == 0 || PlayerPrefs.GetInt("carSelected") == 1) {
            Camera.main.GetComponent<RCCCarCamera>().distance = 6.15f;
            Camera.main.GetComponent<RCCCarCamera>().height = 3.24f;
        }
	}
	
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Code for action on escape key
            pauseClicked();
        }
    }

    // executes when pause button is pressed
	public void pauseClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        // The car is reached through GameLogic on the ScriptManager object, so GameLogic's Awake
        // must already have set currentCar.
        GameObject.Find("ScriptManager").GetComponent<GameLogic>().currentCar.GetComponent<RCCCarControllerV2>().enabled = false;
        pauseGameObject.gameObject.SetActive(true);
        // Time scale 0 stops physics and scaled-time updates until resume or a scene button sets
        // it back to 1.
        Time.timeScale = 0;
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showVideoAd();
    }

    // executes when pause menu resume button is pressed
    public void resumeClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();


        GameObject.Find("ScriptManager").GetComponent<GameLogic>().currentCar.GetComponent<RCCCarControllerV2>().enabled =  true;


        Time.timeScale = 1;
        pauseGameObject.gameObject.SetActive(false);
    }

    public void moreAppsClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps();
    }

    // executes when replay button is pressed
    public void replayClicked() {
        GameObject.Find("MusicManager").GetComponent<AudioSource>().enabled = true;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        // Time scale is global and survives scene loads, so it is reset here in case the pause
        // menu set it to 0.
        Time.timeScale = 1;
        Application.LoadLevel(1);
    }

    // executes when main menu button is pressed
    public void mainMenuClicked() {
        GameObject.Find("MusicManager").GetComponent<AudioSource>().enabled = true;
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();

        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    // executes when the camera position is pressed
    public void cameraClicked() {

        // Both car groups follow the same toggle and differ only in the default view they return
        // to: 6.15 by 3.24 for cars 0 and 1, 4.88 by 2.73 for car 2. Any other car number leaves
        // the camera unchanged.
        if( PlayerPrefs.GetInt("carSelected") == 0 || PlayerPrefs.GetInt("carSelected") == 1 ) {
            if( cameraPosition == 1 ) {

                // touchControl disables this camera while a finger is down, so it is turned back
                // on here for the new distance and height to take effect.
                if( Camera.main.GetComponent<RCCCarCamera>().enabled == false ) {
                    Camera.main.GetComponent<RCCCarCamera>().enabled = true;
                }

                // Touch look is turned off for the high view and turned back on when returning to
                // position 1.
                Camera.main.GetComponentInParent<touchControl>().enabled = false;

                cameraPosition = 2;

                Camera.main.GetComponent<RCCCarCamera>().distance = 2.2f;
                Camera.main.GetComponent<RCCCarCamera>().height =   8.76f;

            }
            else if( cameraPosition == 2 ) {

                if( Camera.main.GetComponent<RCCCarCamera>().enabled == false ) {
                    Camera.main.GetComponent<RCCCarCamera>().enabled = true;
                }

                Camera.main.GetComponentInParent<touchControl>().enabled = true;

                cameraPosition = 1;
                Camera.main.GetComponent<RCCCarCamera>().distance = 6.15f;
                Camera.main.GetComponent<RCCCarCamera>().height = 3.24f;

            }
        }
        else if( PlayerPrefs.GetInt("carSelected") == 2 ) {
            if( cameraPosition == 1 ) {

                if( Camera.main.GetComponent<RCCCarCamera>().enabled == false ) {
                    Camera.main.GetComponent<RCCCarCamera>().enabled = true;
                }

                Camera.main.GetComponentInParent<touchControl>().enabled = false;

                cameraPosition = 2;
                              
                Camera.main.GetComponent<RCCCarCamera>().distance = 2.2f;
                Camera.main.GetComponent<RCCCarCamera>().height =   8.76f;
            }
            else if( cameraPosition == 2 ) {

                if( Camera.main.GetComponent<RCCCarCamera>().enabled == false ) {
                    Camera.main.GetComponent<RCCCarCamera>().enabled = true;
                }

                Camera.main.GetComponentInParent<touchControl>().enabled = true;

                cameraPosition = 1;
                Camera.main.GetComponent<RCCCarCamera>().distance = 4.88f;
                Camera.main.GetComponent<RCCCarCamera>().height = 2.73f;
            }
        }
    }
}

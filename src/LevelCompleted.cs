/*
 * Runs on the mission-complete scene: it unlocks the mission after the one just played and shows
 * the ads. Its buttons return to the menu, replay, or start the next mission by saving it as
 * MissionSelected and loading scene 1.
 */
using UnityEngine;

public class LevelCompleted : MonoBehaviour {

    int levelCleared;

	// Use this for initialization
	void Start () {
        GameObject.Find("MusicManager").GetComponent<AudioSource>().enabled = true;

        levelCleared = PlayerPrefs.GetInt("MissionSelected");



        // Mission 3 yields 4, so "mission4Locked" is set to 0; finishing mission 10 writes
        // "mission11Locked".
        levelCleared = levelCleared + 1;

        PlayerPrefs.SetInt("mission"+(levelCleared)+"Locked",0);
        PlayerPrefs.Save();

        // we display the cross promotion and also the ads
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPInterstatial();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showVideoAd();
	}
	
	// executes if the main menu button is pressed
    public void mainMenuClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
        Application.LoadLevel(0);
    }

    // executes if the replay button is pressed
    public void replayClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        Application.LoadLevel(1);
    }


    public void moreAppsClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps();
    }

    public void nextMissionClicked() {

        // Caps the next mission at 10, so after mission 10 this button replays mission 10.
        if( levelCleared > 10 ) {
            levelCleared = 10;
        }

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
            
        PlayerPrefs.SetInt("MissionSelected", levelCleared);
        PlayerPrefs.Save();
        Application.LoadLevel(1);
    }
}

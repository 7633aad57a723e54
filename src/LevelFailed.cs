using UnityEngine;

/// <summary>
/// Runs on the level-failed screen; unlike LevelCompleted it changes no saved progress.
/// </summary>
public class LevelFailed : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject.Find("MusicManager").GetComponent<AudioSource>().enabled = true;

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

    // executes if the more apps button is pressed
    public void moreAppsClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps();
    }

    // executes if the replay button is pressed
    public void replayClicked() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        Application.LoadLevel(1);
    }
}

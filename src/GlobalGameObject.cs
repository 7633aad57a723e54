using UnityEngine;

/// <summary>
/// Singleton holding the click and cash sounds and the first-run defaults; the first instance
/// survives scene loads and later copies destroy themselves.
/// </summary>
public class GlobalGameObject : MonoBehaviour {
    public AudioClip clickSound;
    public AudioClip bucksSpentAudio;
    public AudioClip bucksAddedAudio;

    private static GlobalGameObject instance = null;
	
    void Awake () {
        if (instance) {
            // if an instance of the GameObject already exists, kills this script instance
            DestroyImmediate(gameObject);
        }
        else {
            // if it's the first instance, keep it through the scene and stores an instance reference for singleton functionality
            DontDestroyOnLoad (gameObject);
            instance = this;
        }
	}

    void Start() {

        // only run the initial inits once
        if (!PlayerPrefs.HasKey("settingsDone1144")) {
            // default init code for all settings
            PlayerPrefs.SetInt("settingsDone1144", 2000);
            // A value of 1 means locked; only mission 1 starts open.
            PlayerPrefs.SetInt("mission1Locked", 0);
            PlayerPrefs.SetInt("mission2Locked", 1);
            PlayerPrefs.SetInt("mission3Locked", 1);
            PlayerPrefs.SetInt("mission4Locked", 1);
            PlayerPrefs.SetInt("mission5Locked", 1);
            PlayerPrefs.SetInt("mission6Locked", 1);
            PlayerPrefs.SetInt("mission7Locked", 1);
            PlayerPrefs.SetInt("mission8Locked", 1);
            PlayerPrefs.SetInt("mission9Locked", 1);
            PlayerPrefs.SetInt("mission10Locked", 1);

            // Level times are in seconds and are read by GameLogic as "Level" + number + "Time".
            PlayerPrefs.SetFloat("Level1Time", 300f);
            PlayerPrefs.SetFloat("Level2Time", 400f);
            PlayerPrefs.SetFloat("Level3Time", 450f);
            PlayerPrefs.SetFloat("Level4Time", 500f);
            PlayerPrefs.SetFloat("Level5Time", 550f);
            PlayerPrefs.SetFloat("Level6Time", 650f);
            PlayerPrefs.SetFloat("Level7Time", 750f);
            PlayerPrefs.SetFloat("Level8Time", 950f);
            PlayerPrefs.SetFloat("Level9Time", 1000f);
            PlayerPrefs.SetFloat("Level10Time", 1200f);


            PlayerPrefs.Save();
        }

        DontDestroyOnLoad (gameObject);
    }

    void OnDestroy() {
        // Only the live singleton clears the static, so a destroyed duplicate cannot null out the
        // real instance.
        if (instance == this) {
            instance = null;
        }
    }

    public void addBucks(int amount) {
        // reset the sound manager saved audio clip
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().soundToPlay =  bucksAddedAudio;

        // let's play the earned money audio sound
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

        // reset to the initial audio clip on the sound manager script in this gameobject
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().soundToPlay =  clickSound;

        // GetInt returns 0 when "CurrentCash" was never set, so the first add starts from zero.
        int currentBucks = PlayerPrefs.GetInt("CurrentCash");
        currentBucks += amount;
        PlayerPrefs.SetInt("CurrentCash",currentBucks);
        PlayerPrefs.Save();
    }

    public void removeBucks(int amount) {
        // reset the sound manager saved audio clip
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().soundToPlay =  bucksSpentAudio;

        // let's play the spent money audio sound
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();

        // reset to the initial audio clip on the sound manager script in this gameobject
        GameObject.Find ("SoundManager").GetComponent<SoundManager>().soundToPlay =  clickSound;


        int currentBucks = PlayerPrefs.GetInt("CurrentCash");
        // Nothing stops the balance going below zero; callers must check funds first.
        currentBucks -= amount;
        PlayerPrefs.SetInt("CurrentCash",currentBucks);
        PlayerPrefs.Save();
    }

}

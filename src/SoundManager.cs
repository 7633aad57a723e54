using UnityEngine;

/// <summary>
/// Plays the button and cash sounds: soundToPlay, on this object's AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour {

    public AudioClip soundToPlay;

    // plays the saved audio clip once
    public void playSound() {
        GetComponent<AudioSource>().PlayOneShot(soundToPlay);
    }
}

/*
 * Polls each frame until scene 2 is fully streamed, restores normal time, then loads it.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    void Update() {
        if (Application.GetStreamProgressForLevel(2) == 1.0f)
        {
            Time.timeScale = 1f;
            Application.LoadLevel(2);
        }
    }
}

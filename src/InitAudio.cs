/*
 * Applies the saved sound-effect and music mute settings to AudioController when the object
 * starts, passing false as the fallback for each.
 */
using UnityEngine;

public class InitAudio : MonoBehaviour {
	// Use this for initialization
	void Start () {
        LoadAudioConfig();
	}

    // Load audio configuration
    private void LoadAudioConfig()
    {        
        AudioController.ToggleSFXMute(Utilities.PlayerPrefs.GetBool("sfx_mute", false));
        AudioController.ToggleBGMMute(Utilities.PlayerPrefs.GetBool("bgm_mute", false));        
    }
}

/*
 * Starts the "music" track through AudioManager, passing 0.7, when the object starts.
 */
using UnityEngine;

public class MusicToggler : MonoBehaviour {

	void Start () {
        AudioManager.PlayMusic("music", 0.7f);
	}
}

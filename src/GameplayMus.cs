/*
 * Keeps a single gameplay music player alive across scene loads, removes the menu music object,
 * and plays or silences its audio whenever the music setting changes.
 */
using UnityEngine;

public class GameplayMus : MonoBehaviour {

	AudioSource mus;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		// FindObjectsOfType counts this object too, so more than one means another player already
		// exists.
		if (FindObjectsOfType(GetType()).Length > 1){
			Destroy(gameObject);
		}
		GameObject menuMus = GameObject.Find("menu_mus");
		if (menuMus) {
			menuMus.Recycle();
		}
		mus = GetComponent<AudioSource>();
	}

	void OnEnable() {
		EventChangeSettings.handlerMusic += ChangeMusHandler;
		SetVolume();
	}
	
	void OnDisable() {
		EventChangeSettings.handlerMusic -= ChangeMusHandler;
	}

	public void SetVolume() {
		if (GlobalManager.IsMusicOn()) {
			mus.volume = 1;
			if (!mus.isPlaying) {
				mus.Play();
			}
		} else {
			mus.volume = 0;
		}
	}

	void ChangeMusHandler() {
		SetVolume();
	}

}

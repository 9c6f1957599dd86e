/*
 * Holds three independent static events for music, sound and TV setting changes. Each Publish
 * method raises only its own event and does nothing when that event has no subscribers.
 */
using UnityEngine;

public class EventChangeSettings : MonoBehaviour {

	public static event Handler handlerMusic;
	public static event Handler handlerSound;
	public static event Handler handlerTv;

	public delegate void Handler();

	public static void PublishChangeMusic() {
		if (handlerMusic != null)
			handlerMusic();
	}

	public static void PublishChangeSound() {
		if (handlerSound != null)
			handlerSound();
	}
	
	public static void PublishChangeTv() {
		if (handlerTv != null)
			handlerTv();
	}
}

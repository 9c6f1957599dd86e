/*
 * Stops the cutscene audio and loads the screensaver scene when clicked.
 */
using UnityEngine;

public class ButtonCutscene : MonoBehaviour
{
	public Animator cutscene;

	public AudioSource aud_cutscene;

	private void Start()
	{
	}

	public void Click()
	{
		aud_cutscene.Stop();
		Loading.LoadNewScene("screensaver");
	}
}

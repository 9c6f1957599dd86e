/*
 * Plays a touch_button_N trigger, with N from animType, plus the shared touch sound when sound is
 * on; TouchAnimEnd publishes EventHideTutorial.
 */
using UnityEngine;

public class ButtonTutorial : MonoBehaviour
{
	public int animType = 1;

	private Animator thisAnimator;

	private AudioSource aud_touch_button;

	private void Awake()
	{
		thisAnimator = GetComponent<Animator>();
		aud_touch_button = GameObject.Find("aud_touch_button").GetComponent<AudioSource>();
	}

	public void Click()
	{
		thisAnimator.SetTrigger("touch_button_" + animType.ToString());
		if (GlobalManager.IsSoundOn())
		{
			aud_touch_button.Play();
		}
	}

	private void TouchAnimEnd()
	{
		EventHideTutorial.Publish();
	}
}

/*
 * Animated buttons play a touch_button_N trigger and publish in TouchAnimEnd; with anim off, the
 * event is published at once. isTouch is static, so while any animation is pending every animated
 * button ignores clicks until TouchAnimEnd clears it.
 */
using UnityEngine;

public class InterfaceButton : MonoBehaviour
{
	public Interface.Buttons buttonType;

	public int parameter;

	public int animType = 1;

	public bool anim = true;

	private Animator thisAnimator;

	private AudioSource aud_touch_button;

	private static bool isTouch;

	private void Awake()
	{
		thisAnimator = GetComponent<Animator>();
		aud_touch_button = GameObject.Find("aud_touch_button").GetComponent<AudioSource>();
		isTouch = false;
	}

	public void Click()
	{
		if (anim)
		{
			if (!isTouch)
			{
				thisAnimator.SetTrigger("touch_button_" + animType.ToString());
				isTouch = true;
				if (GlobalManager.IsSoundOn())
				{
					aud_touch_button.Play();
				}
			}
		}
		else
		{
			TouchAnimEnd();
			if (GlobalManager.IsSoundOn())
			{
				aud_touch_button.Play();
			}
		}
	}

	private void TouchAnimEnd()
	{
		isTouch = false;
		// A nonzero parameter, or the button named button_buy_tile_0 with its zero parameter,
		// publishes with the parameter.
		if (parameter != 0 || name.Contains("button_buy_tile_0"))
		{
			EventTouchButton.PublishWithParameter(buttonType, parameter);
		}
		else
		{
			EventTouchButton.Publish(buttonType);
		}
	}
}

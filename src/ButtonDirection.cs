/*
 * On click, publishes the stored direction through EventClickButtonDirection and plays the press
 * trigger, doing nothing while GameManager.pause is set.
 */
using UnityEngine;

public class ButtonDirection : MonoBehaviour
{
	private Vector2 direction;

	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void Click()
	{
		if (!GameManager.pause)
		{
			EventClickButtonDirection.Publish(direction);
			animator.SetTrigger("press");
		}
	}

	public void SetDirection(Vector2 value)
	{
		direction = value;
	}
}

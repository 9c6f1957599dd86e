/*
 * On first enable caches the Animator and all child sprites, inactive ones included; later enables
 * replay the default state. ResetAnim stops the animation and hides the sprites.
 */
using UnityEngine;

public class CellArrows : MonoBehaviour
{
	private Animator animator;

	private SpriteRenderer[] sprites;



	private void OnEnable()
	{
		if (!animator)
		{
			animator = GetComponent<Animator>();

			sprites = GetComponentsInChildren<SpriteRenderer>(true);
		}
		else
		{
			animator.Play("default");
		}
	}

	private void ResetAnim()
	{
		animator.enabled = false;

		for (int i = 0; i < sprites.GetLength(0); i++)
		{
			sprites[i].enabled = false;
		}
	}
}

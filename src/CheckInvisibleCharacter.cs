/*
 * Publishes the invisible-character event when a char_big collider enters.
 */
using UnityEngine;

public class CheckInvisibleCharacter : MonoBehaviour
{	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name.Contains("char_big"))
		{
			EventInvisibleCharacter.Publish();
		}
	}
}

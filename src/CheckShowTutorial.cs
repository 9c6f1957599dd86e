using UnityEngine;


/// <summary>
/// Publishes the finish-tutorial event when a Player-tagged or char_big_collider collider enters.
/// </summary>
public class CheckShowTutorial : MonoBehaviour
{	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("Player") || collider.name.Contains("char_big_collider"))
		{
			EventEnterFinishTutorial.Publish();
		}
	}
}

/*
 * Tags a trigger with a checkElementType and publishes the entering char_big collider together
 * with this object.
 */
using UnityEngine;

public class CheckElement : MonoBehaviour
{
	public Game.checkElementType type;


	
	public Game.checkElementType GetCheckElementType()
	{
		return type;	
	}



	private void OnDisable()
	{
	}
	

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.name.Contains("char_big"))
		{
			EventCharacterEnterTrigger.Publish(collider.gameObject, gameObject);
		}
	}
}

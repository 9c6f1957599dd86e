/*
 * A pickup set at z -3. When a char_big collider enters and the character accepts events, it
 * publishes one tablet and hides itself.
 */
using UnityEngine;

public class Tablet : MonoBehaviour {

    CharacterActionsManager character;
	void Start()
		{
        character = GameObject.Find("character").GetComponent<CharacterActionsManager>();
        transform.position = new Vector3(transform.position.x, transform.position.y, -3);
        gameObject.layer = 15;
	}

	void OnTriggerEnter2D(Collider2D collider) {
        if (collider.name.Contains("char_big") && character.IsEnableToEvent()) {
            EventAddTablet.Publish(1);
            RecycleFunction();
        }
    }

    void RecycleFunction() {
        gameObject.SetActive(false);
    }
}

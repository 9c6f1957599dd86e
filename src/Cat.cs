/*
 * A collectible cat whose depth follows its floor cell. A char_ collider entering it publishes one
 * cat and hides it, but only when the cat's name lacks "tutorial" and the character accepts
 * events.
 */
using UnityEngine;

public class Cat : MonoBehaviour {

    CharacterActionsManager character;
    Transform parentFloor;
    void Start() {
        gameObject.layer = 15;
        parentFloor = transform.parent.GetChild(0);
        SetPosition();
        character = GameObject.Find("character").GetComponent<CharacterActionsManager>();
    }

	private void SetPosition()
		{
        transform.position = new Vector3(transform.position.x, transform.position.y,- Common.Methods.GetCellIndex(parentFloor.position) * 6);
    }

    void OnEnable() {
        // This also runs here because OnEnable comes before Start, and the add-cells-line handler
        // needs parentFloor.
        parentFloor = transform.parent.GetChild(0);
        EventAddCellsLine.OnAddCellsLineEvent += SetPosition;
    }

    void OnDisable() {
        EventAddCellsLine.OnAddCellsLineEvent -= SetPosition;
    }


    void OnTriggerEnter2D(Collider2D collider) {
        if (name.Contains("tutorial") == false && collider.name.Contains("char_") && character.IsEnableToEvent()) {
            EventAddCat.Publish(1);
            RecycleFunction();
        }
    }

    void RecycleFunction() {
        gameObject.SetActive(false);
    }
}

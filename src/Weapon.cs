/*
 * A weapon pickup. Start finds the character and sets z to -3 and layer 15. When a collider whose
 * name contains "char_big" enters, it publishes the pickup and deactivates itself, but only while
 * the character accepts events and the weapon's number differs from the current weapon.
 */
using UnityEngine;
using Common;

public class Weapon : MonoBehaviour {
    public int number;
    private CharacterActionsManager character;

    void Start() {
        character = GameObject.Find("character").GetComponent<CharacterActionsManager>();
        transform.position = new Vector3(transform.position.x, transform.position.y, -3);
        gameObject.layer = 15;
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if(collider.name.Contains("char_big") && 
            character.IsEnableToEvent() && 
            WeaponManager.GetCurrentWeapon() != number) {
            EventGetWeapon.Publish(number);
            RecycleFunction();
        }
    }

    /// <summary>
    /// Deactivates the object instead of recycling it through the pool.
    /// </summary>
    void RecycleFunction() {
        gameObject.SetActive(false);
    }
}

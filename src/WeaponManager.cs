using UnityEngine;

/// <summary>
/// Holds the number of the weapon the character carries (-1 for none) until a fight uses it up.
/// </summary>
public class WeaponManager : MonoBehaviour {
    private const int NO_WEAPON = -1;
    private static int currentWeapon = NO_WEAPON;

    public static bool HasWeapon() => currentWeapon != NO_WEAPON;

    public static int GetCurrentWeapon() => currentWeapon;

    /// <summary>
    /// Statics outlive a scene reload, so Awake clears the weapon for a new level.
    /// </summary>
    private void Awake() {
        currentWeapon = NO_WEAPON;
    }

    private void OnEnable() {
        EventGetWeapon.OnGetWeaponEvent += GetWeapon;
        EventUseWeapon.OnUseWeaponEvent += UseWeapon;
    }

    private void OnDisable() {
        EventGetWeapon.OnGetWeaponEvent -= GetWeapon;
        EventUseWeapon.OnUseWeaponEvent -= UseWeapon;
    }

    void GetWeapon(int number) {
        currentWeapon = number;
    }

    void UseWeapon() {
        currentWeapon = NO_WEAPON;
    }
}

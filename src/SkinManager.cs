/*
 * Spawns the character skin chosen in GlobalManager when the scene loads and names it "character".
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {
    public GameObject[] skins;

    void Awake() {
        GenerateSkin();
    }

    void GenerateSkin() 
	{
        // Uses the first skin when the slot at the current index is a null reference.
        GameObject skin = skins[GlobalManager.GetCurrentCharSkin()] ?? skins[0];
		skin = skin.Spawn(skin.transform.position);
        skin.name = ("character");
    }
}

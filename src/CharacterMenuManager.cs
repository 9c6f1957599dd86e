/*
 * AnimEnd publishes EventCharacterEnterDoor, which MenuManager answers by loading the level.
 */
using UnityEngine;

public class CharacterMenuManager : MonoBehaviour
{
    private void AnimEnd()
    {
        EventCharacterEnterDoor.Publish();
    }
}

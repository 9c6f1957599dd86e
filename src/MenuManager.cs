/*
 * Runs the main menu. Every eight seconds it triggers the grandson's nose animation, and a play
 * touch opens the door and moves the characters. When a character enters the door, the current
 * level loads through Loading.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    private const float ANIM_TIME = 8f;

    public Animator animatorDoor;
    public Animator animatorGranny;
    public Animator animatorGrandson;

    public AudioSource aud_game_start;

    private void Start()
    {
        InvokeRepeating("GrandsonNoseAnim", ANIM_TIME, ANIM_TIME);
    }

    private void GrandsonNoseAnim()
    {
        animatorGrandson.SetTrigger("start_nose");
    }

    /// <summary>
    /// Subscribing here and removing in OnDisable stops the static events from calling a disabled
    /// or destroyed menu.
    /// </summary>
    private void OnEnable()
    {
        EventCharacterEnterDoor.OnCharacterEnterDoorEvent += CharacterEnterDoorHandler;
        EventTouchButton.handlerPlay += TouchPlayHandler;
    }

    private void OnDisable()
    {
        EventCharacterEnterDoor.OnCharacterEnterDoorEvent -= CharacterEnterDoorHandler;
        EventTouchButton.handlerPlay -= TouchPlayHandler;
    }

    private void CharacterEnterDoorHandler()
    {
        FloorManager.ResetStatic();
        Loading.LoadNewScene(GlobalManager.GetCurrentLevel());
    }

    private void TouchPlayHandler()
    {
        if(GlobalManager.IsSoundOn())
        {
            aud_game_start.Play();
        }
        
        animatorDoor.SetTrigger("open");
        animatorGranny.SetTrigger("move");
        animatorGrandson.SetTrigger("start_invisible");

        DevToDev.Analytics.Tutorial(3);
    }
}

/*
 * Keeps one menu music object alive across scene loads and recycles any gameplay music object
 * found by name. It also sets the volume to full or silent from the music setting and updates it
 * when the setting changes.
 */
using UnityEngine;

public class MenuMus : MonoBehaviour
{
    private AudioSource mus;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // When another instance already exists, this one destroys itself. Destroy takes effect at
        // the end of the frame, so the rest of Awake still runs.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

        GameObject gameplayObj = GameObject.Find("gameplay_mus");
        if (gameplayObj)
        {
            gameplayObj.Recycle();
        }
    }

    private void Start()
    {
        mus = GetComponent<AudioSource>();

        SetVolume();
    }

    private void OnEnable()
    {
        EventChangeSettings.handlerMusic += ChangeMusHandler;
    }

    private void OnDisable()
    {
        EventChangeSettings.handlerMusic -= ChangeMusHandler;
    }

    private void SetVolume()
    {
        if (GlobalManager.IsMusicOn())
        {
            mus.volume = 1f;
        }
        else
        {
            mus.volume = 0f;
        }
    }

    private void ChangeMusHandler()
    {
        SetVolume();
    }
}

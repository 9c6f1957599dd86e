/*
 * Plays child AudioSources, looked up by GameObject name, in response to game events, each gated
 * by the sound setting. A separate gameplay music object, found by name at wake, is stopped on
 * death and on finishing the tutorial and restarted on continue. Granny movement uses one of
 * fourteen move clips picked at random, and any playing move clip is stopped before fight or fall
 * sounds and on death.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Keys are the child GameObject names; Dictionary.Add throws on two children with the same
    /// name, and a lookup of a name no child has throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
    private GameObject gameplay_mus;

    void Awake()
    {
        AudioSource[] sources =  GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            sounds.Add(sources[i].name, sources[i]);
        }
        // GameObject.Find finds only active objects and returns null otherwise, so every later use
        // of gameplay_mus is guarded by Unity's bool check.
        gameplay_mus = GameObject.Find("gameplay_mus");
        if (gameplay_mus)
        {
            gameplay_mus.GetComponent<GameplayMus>().SetVolume();
        }
    }

    void OnEnable()
    {
        EventAddTablet.OnAddTabletEvent += GetTablet;
        EventAddCat.OnAddCatEvent += GetCat;
        EventGetWeapon.OnGetWeaponEvent += GetWeapon;
        EventCharacterDeath.OnCharacterDeathEvent += CharacterDeath;
        EventCreateTile.OnCreateTileEventAnim += SetTile;
        EventEnterFinishTutorial.OnEnterFinishTutorialEvent += FinishTutorial;
        EventGameContinue.OnGameContinueEvent += ContinueGame;

        EventShowInterfacePanel.handlerRecord += ShowRecordHandler;
        // The death event is handled by both CharacterDeath and CharacterDeathHandler, so move
        // clips are stopped by each.
        EventCharacterDeath.OnCharacterDeathEvent += CharacterDeathHandler;
    }

    void OnDisable()
    {
        EventAddTablet.OnAddTabletEvent -= GetTablet;
        EventAddCat.OnAddCatEvent -= GetCat;
        EventGetWeapon.OnGetWeaponEvent -= GetWeapon;
        EventCharacterDeath.OnCharacterDeathEvent -= CharacterDeath;
        EventCreateTile.OnCreateTileEventAnim -= SetTile;
        EventEnterFinishTutorial.OnEnterFinishTutorialEvent -= FinishTutorial;
        EventGameContinue.OnGameContinueEvent -= ContinueGame;

        EventShowInterfacePanel.handlerRecord -= ShowRecordHandler;
        EventCharacterDeath.OnCharacterDeathEvent -= CharacterDeathHandler;
    }

    void GetTablet(int index)
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_get_pill"].Play();
        }
    }

    void GetWeapon(int index)
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_get_speaker"].Play();
        }
    }

    void GetCat(int index)
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_get_cat"].Play();
        }
    }

    void FinishTutorial()
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_win_mus"].Play();
            // The music stop sits inside the sound check, so it happens only when sound is on.
            if (gameplay_mus)
            {
                gameplay_mus.GetComponent<AudioSource>().Stop();
            }
        }
    }

    void CharacterDeath(GameObject currentObject)
    {
        // Move clips and music stop whatever the sound setting; only the lose clip depends on it.
        StopPlayingMoveSound();
        if (gameplay_mus)
        {
            gameplay_mus.GetComponent<AudioSource>().Stop();
        }
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_lose_mus"].Play();
        }
    }

    void ContinueGame()
    {
        // Restarting uses the music setting, not the sound setting used by the other handlers.
        if (gameplay_mus && GlobalManager.IsMusicOn())
        {
            gameplay_mus.GetComponent<AudioSource>().Play();
        }
    }

    void SetTile()
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_block"].Play();
        }
    }

    public void PlayGrannyMoveSound()
    {
        if (GlobalManager.IsSoundOn())
        {
            // Random.Range with ints excludes the upper bound, so rand is 0 to 13 and the key is
            // aud_granny_move_1 to aud_granny_move_14; for example rand 13 gives
            // "aud_granny_move_14".
            int rand = UnityEngine.Random.Range(0, 14);
            sounds["aud_granny_move_" + (rand + 1).ToString()].Play();
        }
    }

    public void PlayGrannyFightSound()
    {
        if (GlobalManager.IsSoundOn())
        {
            StopPlayingMoveSound();
            // rand is 0 to 3, picking aud_granny_speaker_1 to aud_granny_speaker_4.
            int rand = UnityEngine.Random.Range(0, 4);
            sounds["aud_granny_speaker_" + (rand + 1).ToString()].Play();
        }
    }

    public void PlayGrannyFallSound()
    {
        if (GlobalManager.IsSoundOn())
        {
            StopPlayingMoveSound();
            sounds["aud_granny_fall"].Play();
        }
    }

    void StopPlayingMoveSound()
    {
        // Looks up all fourteen move keys, so every aud_granny_move_1 to aud_granny_move_14 child
        // must exist.
        for (int i = 0; i < 14; i++)
        {
            if (sounds["aud_granny_move_" + (i + 1).ToString()].isPlaying)
            {
                sounds["aud_granny_move_" + (i + 1).ToString()].Stop();
            }
        }
    }

    void ShowRecordHandler()
    {
        if (GlobalManager.IsSoundOn())
        {
            sounds["aud_new_record"].Play();
        }
    }

    void CharacterDeathHandler(GameObject currentObject)
    {
        StopPlayingMoveSound();
    }

}

/*
 * Plays a granny character's pop-up animations and matching sounds. While this object is enabled,
 * the static handlerGranny event calls ShowGrannyHandler, which fires "show" and sets the shared
 * anim flag. StartAnimGrannyHandler and HideGrannyHandler then pick triggers and clips from
 * currentType. HideGrannyHandler clears that type, and StopAnimGrannyHandler clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterfaceGranny : MonoBehaviour 
{
	#region VARIABLES
	
	Animator       animator;
	
	AudioSource    aud_granny_display;
	AudioSource    aud_granny_display_smiling;
	AudioSource    aud_granny_display_evil;
	AudioSource    aud_granny_display_calm;
	
	/// <summary>
	/// Shared by all instances; while it is true, further show events and SetCurrentType calls are
	/// ignored.
	/// </summary>
	static bool    anim;
	/// <summary>
	/// Only "fight", "tablet", "cat" and "death" have triggers; any other value, including empty,
	/// makes the start and hide handlers do nothing.
	/// </summary>
	static string  currentType;
	
	static Dictionary<string, int>                  dic_showGranny_1;
	static Dictionary<string, int>                  dic_showGranny_2;		
	#endregion 
	
	
	#region METHODS

	public static void SetCurrentType(string type)
	{
		if (!anim)
		{
			currentType = type;
		}
	}
	
	void Awake()
	{
		animator                             = GetComponent<Animator>();
		
		aud_granny_display                   = GameObject.Find("aud_granny_display").GetComponent<AudioSource>();
		aud_granny_display_smiling           = GameObject.Find("aud_granny_display_smiling").GetComponent<AudioSource>();
		aud_granny_display_evil              = GameObject.Find("aud_granny_display_evil").GetComponent<AudioSource>();
		aud_granny_display_calm              = GameObject.Find("aud_granny_display_calm").GetComponent<AudioSource>();
		
		// The plain display clip keeps its own volume; only the three reaction clips are halved.
		aud_granny_display_smiling.volume    = 0.5f;
		aud_granny_display_evil.volume       = 0.5f;
		aud_granny_display_calm.volume       = 0.5f;
		// These statics outlive the object, so each Awake resets them.
		anim                                 = false;
		currentType                          = string.Empty;
	}
	
	void OnEnable()
	{
		EventShowInterfacePanel.handlerGranny     += ShowGrannyHandler;
	}

	void OnDisable()
	{
		EventShowInterfacePanel.handlerGranny     -= ShowGrannyHandler;
	}
	
	void ShowGrannyHandler()
	{
		if (!anim)
		{
			animator.SetTrigger("show");
			anim = true;
			
			if (GlobalManager.IsSoundOn() == true)
				aud_granny_display.Play();
		}
	}
	
	void StartAnimGrannyHandler()
	{
		switch (currentType)
		{
			case "fight": animator.SetTrigger("evil");
				if (GlobalManager.IsSoundOn() == true)
					aud_granny_display_evil.Play();
				break;
			case "tablet": animator.SetTrigger("smiling");
				if (GlobalManager.IsSoundOn() == true)
					aud_granny_display_smiling.Play();
				break;
			case "cat": animator.SetTrigger("smiling");
				if (GlobalManager.IsSoundOn() == true)
					aud_granny_display_smiling.Play();
				break;
			case "death": animator.SetTrigger("calm");
				if (GlobalManager.IsSoundOn() == true)
					aud_granny_display_calm.Play();
				break;
			default: break;
		}
	}
	
	void HideGrannyHandler()
	{
		switch (currentType)
		{
			case "fight": animator.SetTrigger("hide_evil"); break;
			case "tablet": animator.SetTrigger("hide_smiling"); break;
			case "cat": animator.SetTrigger("hide_smiling"); break;
			case "death": animator.SetTrigger("hide_calm"); break;
			default: break;
		}
		
		// A type for the next pop-up is accepted only after StopAnimGrannyHandler has reset anim.
		currentType = string.Empty;
		
	}
	
	void StopAnimGrannyHandler()
	{
		anim = false;
	}
	#endregion 
}

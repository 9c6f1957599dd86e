/*
 * Runs a cutscene screen. Awake caches the Animator, enables the button and sends tutorial step 1
 * to analytics. AnimStart plays the cutscene audio only when sound is on, AnimEnd sets the "hide"
 * trigger, and HideEnd loads the "screensaver" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneUIManager : MonoBehaviour {
	public Button button;
	private Animator animator;
	public AudioSource aud_cutscene;

	private void Awake () {
		this.animator = this.GetComponent<Animator>();
		this.button.interactable = true;
  		DevToDev.Analytics.Tutorial(1);
	}

	private void AnimStart () {
		if(GlobalManager.IsSoundOn()) this.aud_cutscene.Play();
    }

    private void AnimEnd(){
		this.animator.SetTrigger("hide");
    }

	private void HideEnd(){
		Loading.LoadNewScene("screensaver");
	}
}

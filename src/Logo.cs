/*
 * Plays the logo sequence. The show trigger fires one second after Start, ShowEnd waits one more
 * second before hiding, and HideEnd loads the cutscene scene; Click skips the wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
    private const float ANIM_SHOW_DELAY_TIME = 1f;
    private const float ANIM_HIDE_DELAY_TIME = 1f;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        Invoke("Show", ANIM_SHOW_DELAY_TIME);
    }

    private void Show()
    {
        animator.SetTrigger("show_logo");
    }

    private void ShowEnd()
    {
        Invoke("Hide", ANIM_HIDE_DELAY_TIME);
    }

    private void Hide()
    {
        animator.SetTrigger("hide_logo");
    }

    public void Click()
    {
        // Cancels the pending delayed Hide so the hide trigger is not set twice.
        if (IsInvoking("Hide"))
        {
            CancelInvoke("Hide");
        }
        Hide();
    }

    private void HideEnd()
    {
        SceneManager.LoadScene("cutscene");
    }
}

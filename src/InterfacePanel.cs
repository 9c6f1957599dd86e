/*
 * Shows and hides a UI panel through its CanvasGroup, optionally with Animator triggers. When
 * animated, Hide only sets the trigger, so the panel stays visible until HideAnimEnd reports the
 * animation's end.
 */
using UnityEngine;
using Common;

public class InterfacePanel : MonoBehaviour
{
    private Animator thisAnimator;
    private CanvasGroup thisCanvasGroup;

    /// <summary>
    /// When false, Show and Hide act on the CanvasGroup at once and set no triggers.
    /// </summary>
    public bool anim = true;

    private void Awake()
    {
        thisAnimator = GetComponent<Animator>();
        thisCanvasGroup = GetComponent<CanvasGroup>();
    }

    public void Show()
    {
        Methods.CanvasGroupShow(thisCanvasGroup);

        if (anim)
        {
            thisAnimator.SetTrigger("show_panel");
        }
    }

    public void Hide()
    {
        if (anim)
        {
            thisAnimator.SetTrigger("hide_panel");
        }
        else
        {
            Methods.CanvasGroupHide(thisCanvasGroup);
        }
    }

    private void ShowAnimEnd()
    {
        return;
    }

    private void HideAnimEnd()
    {
        Methods.CanvasGroupHide(thisCanvasGroup);
    }
}

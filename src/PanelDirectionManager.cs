/*
 * Gives each child button a direction when the panel wakes, then hides or shows the panel through
 * animator triggers as tutorial events arrive, remembering which tutorial is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelDirectionManager : MonoBehaviour {

    private CanvasGroup cg;
    private Animator animator;
    private int currentTutorial;

    private const float BTN_DOWN_POSITION_ADS = 44;
    private const float BTN_DOWN_POSITION_NOADS = 27;

    Button[] buttons = new Button[4];
    void Awake() {
        animator = GetComponent<Animator>();
        // Unscaled time lets the show and hide animations run even while Time.timeScale is zero.
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;

        Vector2[] directions = new[]
        {
             Vector2.down,
             Vector2.right,
             Vector2.left
        };
        buttons = GetComponentsInChildren<Button>();
        // Directions follow the order in which the child buttons are found: first down, second
        // right, third left.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<ButtonDirection>().SetDirection(directions[i]);
        }
        cg = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        EventShowTutorial.OnShowTutorialEvent += ShowTutorial;
        EventHideTutorial.OnHideTutorialEvent += HideTutorial;
    }

    void OnDisable()
    {
        EventShowTutorial.OnShowTutorialEvent -= ShowTutorial;
        EventHideTutorial.OnHideTutorialEvent -= HideTutorial;
    }

    void ShowTutorial(int index)
    {
        // The panel hides only for a tutorial that GlobalManager reports as not yet shown;
        // otherwise currentTutorial keeps its old value.
        if (!GlobalManager.IsShowTutorial(index))
        {
            animator.SetTrigger("hide");
            currentTutorial = index;
        }
    }

    void HideTutorial()
    {
        // After tutorial 1 the panel stays hidden; any other stored index, including 0 when
        // nothing was recorded, triggers "show".
        if (currentTutorial != 1)
        {
            animator.SetTrigger("show");
        }
        currentTutorial = 0;
    }

}

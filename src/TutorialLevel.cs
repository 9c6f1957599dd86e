/*
 * Runs one of three tutorial levels: it shows the level's opening tutorial on start, and shows the
 * closing tutorial and marks the level complete when the finish event fires. CheckCompleteTutorial
 * then loads the next level, but only after completion.
 */
using UnityEngine;

public class TutorialLevel : MonoBehaviour
{
    public int number;
    private bool complete;

    /// <summary>
    /// Indexed by number - 1, so number must be 1 to 3; for example, level 2 shows tutorials 4 and
    /// 5.
    /// </summary>
    int[] startTutorials = new int[] { 1, 4, 6 };
    int[] finishTutorials = new int[] { 3, 5, 7 };

    void Awake()
    {
        // Forces normal game speed, whatever speed a previous scene left behind.
        Time.timeScale = 1;
    }

    void Start()
    {
        EventShowTutorial.Publish(startTutorials[number - 1]);
    }

    void OnEnable()
    {
        EventEnterFinishTutorial.OnEnterFinishTutorialEvent += new EventEnterFinishTutorial.Handler(ShowFinishTutorial);
    }

    void OnDisable()
    {
        // A new delegate for the same method and instance removes the one added in OnEnable.
        EventEnterFinishTutorial.OnEnterFinishTutorialEvent -= new EventEnterFinishTutorial.Handler(ShowFinishTutorial);
    }

    void ShowFinishTutorial()
    {
        EventShowTutorial.Publish(finishTutorials[number - 1]);
        complete = true;
    }

    public void CheckCompleteTutorial()
    {
        if (complete)
        {
            FloorManager.ResetStatic();

            // Levels 1 and 2 move on to the next tutorial, so 2 loads "tutorial_3", while level 3
            // goes to "test".
            if (number < 3)
            {
                GlobalManager.SetCurrentLevel("tutorial_" + (number + 1));
                Loading.LoadNewScene("tutorial_" + (number + 1));
            }
            else
            {
                GlobalManager.SetCurrentLevel("test");
                Loading.LoadNewScene("test");
            }
        }
    }
}

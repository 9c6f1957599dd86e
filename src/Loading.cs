/*
 * Starts a scene change from any script. It shows the loading panel, hides the banner ad, stores
 * the target for LoadingManager, and switches to an intermediate loading scene that then loads the
 * target asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Common;

public class Loading : MonoBehaviour
{
    private static CanvasGroup panel;
    private static RewardsAds ads;

    private void Awake()
    {
        panel = GameObject.Find("panel_loading").GetComponent<CanvasGroup>();
        if (GameObject.Find("services"))
        {
            ads = GameObject.Find("services").GetComponent<RewardsAds>();
        }

        Screen.sleepTimeout = -1;
    }

    public static void LoadNewScene(string name)
    {
        // Runs only while panel is set. Panel is cleared at the end, so later calls do nothing
        // until another Loading's Awake finds the panel again.
        if (panel)
        {
            if (!name.Contains("screensaver"))
            {
                Methods.CanvasGroupShow(panel);
            }

            if (ads)
            {
                ads.HideBanner();
            }
            
            LoadingManager.SetScene(name);

            if (name.Contains("replay") || SceneManager.GetActiveScene().name.Contains("tutorial"))
            {
                SceneManager.LoadScene("loading");
            }
            else
            {
                SceneManager.LoadScene("loading_noise");
            }

            FloorManager.ResetStatic();

            panel = null;
        }
    }
}

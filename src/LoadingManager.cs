/*
 * Runs in the intermediate loading scene. It plays the start animation, loads the scene name
 * stored earlier by SetScene asynchronously, then clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    public Animator loadingAnimator;

    private static string sceneName;

    public static void SetScene(string name)
    {
        sceneName = name;
    }

    private void Start()
    {
        loadingAnimator.SetTrigger("start");
        SceneManager.LoadSceneAsync(sceneName);
        sceneName = string.Empty;
    }
}

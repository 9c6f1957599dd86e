/*
 * Initializes the Tune SDK on load and measures a session then and each time the app resumes from
 * pause.
 */
using UnityEngine;
using TuneSDK;

public class TuneController : MonoBehaviour 
{
    void Awake()
    {
        Tune.Init("YOUR_TUNE_ADVERTISER_ID", "YOUR_TUNE_CONVERSION_KEY");
        Tune.MeasureSession ();
    }

    void OnApplicationPause(bool pauseStatus) 
    {
        if (pauseStatus == false) 
        {
            Tune.MeasureSession ();
        }
    }
}

using UnityEngine;
using DevToDev;

public class DevToDevController : MonoBehaviour {
    private string appKey = "YOUR_DEVTODEV_APP_KEY";
    private string appSecret = "YOUR_DEVTODEV_APP_SECRET";

    private void Start() {
#if UNITY_ANDROID || UNITY_IOS
        Analytics.Initialize(appKey, appSecret);

#endif
    }
}

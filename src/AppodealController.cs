using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AppodealController : MonoBehaviour {

	// Use this for initialization
	void Awake () {
#if UNITY_ANDROID || UNITY_IOS
      loaddex.loadDex();

#endif      
      
    }
	
}

/*
 * Keeps one object across scene loads and registers a static token handler with VKontakte. After a
 * token response, IsNeedAuth returns true until the next Awake.
 */
using UnityEngine;
using com.egames.vk;

public class VkAuthController : MonoBehaviour {
    
    static bool needAuth;
    
    void Awake(){
        
        DontDestroyOnLoad(gameObject);
        needAuth = false;
        VKontakte.SetResponseToken (VkTokenResponse);
        

    }

    public static void VkTokenResponse (string data)
    {
        print ("VkTokenResponse");
        needAuth = true; 
    }

    public static   bool IsNeedAuth()
    {
        return needAuth;
    }

    
}

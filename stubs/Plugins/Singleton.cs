// Stands in for the Singleton<T> MonoBehaviour base: a static Instance.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance => instance ? instance : (instance = FindObjectOfType<T>());
}

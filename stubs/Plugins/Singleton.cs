// Stands in for the Singleton<T> MonoBehaviour base.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour { }

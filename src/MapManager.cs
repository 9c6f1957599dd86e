/*
 * Creates object pools for cleaning borders, ball starts and both wave prefabs when the scene
 * starts.
 */
using Random = UnityEngine.Random;
using UnityEngine;

public class MapManager : MonoBehaviour {
    //CLEANING BORDERS
    public Transform cleaningBorder;
    public Transform ballStart;

    //WAVES
    public GameObject wave_h, wave_v;
    void Start() {
        cleaningBorder.CreatePool<Transform>(20);
        ballStart.CreatePool<Transform>(10);
        wave_h.CreatePool(10);
        wave_v.CreatePool(10);
    }
}

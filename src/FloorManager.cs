/*
 * Keeps a static floor counter that other code reads, increments or sets. ResetStatic zeroes it
 * and also resets EventSetFloorPosition.
 */
using UnityEngine;

public class FloorManager : MonoBehaviour {
    /// <summary>
    /// Static, so it survives scene loads until SetCount or ResetStatic changes it.
    /// </summary>
    private static int floorCount;

    public static int GetCount() {
        return floorCount;
    }

    public static void AddCount() {
        floorCount++;
    }

    public static void SetCount(int value) {
        floorCount = value;
    }

    public static void ResetStatic() {
        floorCount = 0;
        EventSetFloorPosition.Reset();
    }
}

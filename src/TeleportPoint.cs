/*
 * Moves this point along with its linked Floor. When a floor-position event names that floor's
 * GameObject, the floor's position difference is added to this transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportPoint : MonoBehaviour {
    public Floor floor;

    private void OnEnable() {
        EventSetFloorPosition.OnSetFloorPositionEvent += GetFloor;
    }

    private void OnDisable() {
        EventSetFloorPosition.OnSetFloorPositionEvent -= GetFloor;
    }

    void GetFloor(GameObject currentFloor){
        // With no floor assigned, every event is ignored.
        if(floor != null && currentFloor == floor.gameObject){
            Vector3 difference = floor.GetDifferencePosition();
            transform.position += difference;
        }
    }
}

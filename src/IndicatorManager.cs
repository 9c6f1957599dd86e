/*
 * Keeps the indicator's latest position in a static field, so any class can read it. The position
 * is updated from the move-indicator event and reset to zero on game over, while this component is
 * enabled.
 */
using UnityEngine;

public class IndicatorManager : MonoBehaviour {

    static Vector2 currentPosition;

    void OnEnable() {
        EventMoveIndicator.OnMoveIndicatorEvent += ChangePosition;
        EventGameOver.OnGameOverEvent += ResetStatic;
    }

    /// <summary>
    /// Unsubscribes the same handlers added in OnEnable, so that a disabled or destroyed instance
    /// stops receiving events.
    /// </summary>
    void OnDisable() {
        EventMoveIndicator.OnMoveIndicatorEvent -= ChangePosition;
        EventGameOver.OnGameOverEvent -= ResetStatic;
    }

    void ResetStatic() {
        currentPosition = Vector2.zero;
    }

    public static Vector2 GetCurrentPosition() {
        return currentPosition;
    }

    void ChangePosition(Vector2 newPosition) {
        currentPosition = newPosition;
    }
}

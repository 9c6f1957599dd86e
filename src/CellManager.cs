/*
 * Holds a static last number and last line position shared by all callers, both zeroed in Awake.
 * It also passes arrow show, change and hide events on to the Cell that comes with each event.
 */
using UnityEngine;

public class CellManager : MonoBehaviour {
    /// <summary>
    /// Static, so every instance and caller share the values, and they persist until the next
    /// CellManager Awake resets them.
    /// </summary>
    private static int lastNumber;
    private static float lastLinePosition;

    public static void SetLastNumber(int value) => lastNumber = value;

    public static void SetLastPosition(float value) => lastLinePosition = value;

    public static void AddLastNumber() => lastNumber++;

    public static int GetLastNumber() => lastNumber;

    public static float GetLastPosition() => lastLinePosition;

    private void Awake() {
        lastNumber = 0;
        lastLinePosition = 0;
    }

    private void OnEnable() {
        EventShowArrowDirection.OnShowArrowDirectionEvent += ShowArrow;
        EventChangeArrowDirection.OnChangeArrowDirectionEvent += ChangeArrow;
        EventHideArrow.OnHideArrowDirectionEvent += HideArrow;
    }

    private void OnDisable() {
        EventShowArrowDirection.OnShowArrowDirectionEvent -= ShowArrow;
        EventChangeArrowDirection.OnChangeArrowDirectionEvent -= ChangeArrow;
        EventHideArrow.OnHideArrowDirectionEvent -= HideArrow;
    }

    /// <summary>
    /// Only passes the call on; all arrow behaviour lives in Cell.
    /// </summary>
    void ShowArrow(Vector2 newDirection, Cell cell) {
        cell.ShowArrow(newDirection);
        
    }

    void ChangeArrow(Vector2 newDirection, Cell cell) {
        cell.ChangeArrow(newDirection);
    }

    void HideArrow(Cell cell) {
        cell.HideArrow();
    }
}

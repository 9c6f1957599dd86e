/*
 * Shows the sprite for the current tile skin and moves, keeping its own z, to each position
 * published by the move-indicator event. A skin change event reloads the sprite.
 */
using UnityEngine;
using Common;

public class Indicator: MonoBehaviour {
    public Sprite[] sprites;

    private void Awake() {
        // The skin index is used directly, so an index outside sprites throws
        // IndexOutOfRangeException.
        GetComponent<SpriteRenderer>().sprite = sprites[GlobalManager.GetCurrentTileSKin()];
    }

	void OnEnable() {
        EventMoveIndicator.OnMoveIndicatorEvent += ChangePosition;
        EventChangeTileSkin.OnChangeTileSkinEvent += ChangeTileSkinHandler;
	}

	private void OnDisable() {
        EventMoveIndicator.OnMoveIndicatorEvent -= ChangePosition;
        EventChangeTileSkin.OnChangeTileSkinEvent -= ChangeTileSkinHandler;
	}

	void ChangeTileSkinHandler() {
        GetComponent<SpriteRenderer>().sprite = sprites[GlobalManager.GetCurrentTileSKin()];
	}

	void ChangePosition(Vector2 newPosition) {
        transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
	}
}

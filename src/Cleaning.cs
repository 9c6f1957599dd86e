/*
 * Moves a cleaner back and forth along its floor. When its floor publishes its position, it spawns
 * two border markers just past the floor's end parts, snaps its depth and pushes toward
 * currentDirection. Touching one of its own markers flips the sprites, collider offsets and
 * direction. Fight, death and continue events stop or restart the body. A starting fight recycles
 * the markers, so the next floor placement spawns new ones.
 */
using System;
using UnityEngine;
using Common;

public class Cleaning : MonoBehaviour {

	public Transform cleaningBorder;
	private Rigidbody2D rb;
	private SpriteRenderer[] sprites;
	private BoxCollider2D selfCollider;
	private GameObject[] spawnBorders;
    private GameObject smallCollider;
    private BoxCollider2D smallBoxCollider;
    private Transform parentFloor;
	
	/// <summary>
	/// World positions of the left and right marker spots, filled in by SetBorders.
	/// </summary>
	Vector3[] borders = new Vector3[2];
	public Vector2 currentDirection = Vector2.left;
	/// <summary>
	/// Scales currentDirection into a force that is applied once per placement or turn, not every
	/// frame.
	/// </summary>
	float velocityCoefficient = 0.3f;

	void Awake() {
		rb = GetComponent<Rigidbody2D>();
		sprites = GetComponentsInChildren<SpriteRenderer>();
		selfCollider = GetComponent<BoxCollider2D>();
        // The third child is the small collider, which fight and death events may name instead of
        // this object.
        smallCollider = transform.GetChild(2).gameObject;
        smallBoxCollider = smallCollider.GetComponent<BoxCollider2D>();
		gameObject.layer = 10;
        smallBoxCollider.gameObject.layer = 10;
	}

	void OnEnable() {
		parentFloor = transform.parent.GetChild(0);
		EventSetFloorPosition.OnSetFloorPositionEvent += SetFloorPositionHandler;
		EventFight.OnStartFightEvent += StartFight;
		EventFight.OnEndFightEvent += EndFight;
		EventCharacterDeath.OnCharacterDeathEvent += CharacterDeathHandler;
        EventAddCellsLine.OnAddCellsLineEvent += SetPosition;
        EventGameContinue.OnGameContinueEvent += GameContinueHandler;
	}

	private void OnDisable() {
		EventSetFloorPosition.OnSetFloorPositionEvent -= SetFloorPositionHandler;
		EventFight.OnStartFightEvent -= StartFight;
		EventFight.OnEndFightEvent -= EndFight;
		EventCharacterDeath.OnCharacterDeathEvent -= CharacterDeathHandler;
        EventAddCellsLine.OnAddCellsLineEvent -= SetPosition;
        EventGameContinue.OnGameContinueEvent -= GameContinueHandler;
	}

    private void SetPosition()
		{
        transform.position = new Vector3(transform.position.x, transform.position.y,- Common.Methods.GetCellIndex(parentFloor.position) * 6);
    }

	/// <summary>
	/// Borders are spawned once per instance until a fight recycles them; a non-null spawnBorders
	/// skips the respawn.
	/// </summary>
	void SetBorders(GameObject gameObject) {
		if (spawnBorders == null) {
			// coefficient is the floor's part count, so child coefficient-1 is its last part; with
			// 3 parts, children 0 and 2 are used.
			int floorPartCount = gameObject.GetComponent<Floor>().coefficient;
			borders[0] = gameObject.transform.GetChild(0).transform.position;
			borders[1] = gameObject.transform.GetChild(floorPartCount - 1).transform.position;

			Vector2 colliderSize = GetComponent<BoxCollider2D>().size;

			// The markers sit outside the end parts by collider width / 2.5; a width of 1 gives
			// 0.4 on each side.
			borders[0].x -= colliderSize.x / 2.5f;
			borders[1].x += colliderSize.x / 2.5f;

			GameObject leftCleaningBorder = cleaningBorder.Spawn(borders[0]).gameObject;
			GameObject rigthCleaningBorder = cleaningBorder.Spawn(borders[1]).gameObject;

			spawnBorders = new GameObject[] {leftCleaningBorder, rigthCleaningBorder};

			// The markers are parented to the floor's parent, not to the cleaner, so they stay put
			// while it moves.
			leftCleaningBorder.transform.parent = transform.parent.parent;
			rigthCleaningBorder.transform.parent = transform.parent.parent;
		}
	}

	void SetFloorPositionHandler(GameObject floor) {
		if (floor == transform.parent.gameObject) {
			SetBorders(floor);
			SetPosition();
			rb.AddRelativeForce(currentDirection * velocityCoefficient , ForceMode2D.Force);
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.name.Contains("cleaning_border")) {
			// Other cleaners' borders share the name, so only this instance's pair turns it; after a
			// fight it has none.
			if (spawnBorders != null && (collider.gameObject == spawnBorders[0] || collider.gameObject == spawnBorders[1])) {
				ChangeDirection();
				
			}
		}
	}

	void SetSprites(bool value) {
		for (int i = 0; i < sprites.Length; i++) {
			if (!sprites[i].name.Contains("melody")) {
				sprites[i].flipX = value;
			}
		}
        // The offset is negated, not set, so it only stays matched to the sprites if every flip
        // goes through this method.
        smallBoxCollider.offset = new Vector2(smallBoxCollider.offset.x * -1, smallBoxCollider.offset.y);
	}

	void ChangeDirection() {
		// The next flip state comes from the first sprite; sprites named melody are never flipped.
		SetSprites(!sprites[0].flipX);
        selfCollider.offset = new Vector2(-selfCollider.offset.x, selfCollider.offset.y);
		rb.Sleep();
		currentDirection = -currentDirection;
		rb.AddRelativeForce(currentDirection * velocityCoefficient, ForceMode2D.Force);
	}

	void StartFight(GameObject enemy) {
		// Either the cleaner or its small collider can be the fight target.
		if (gameObject == enemy || smallCollider == enemy) {
			rb.Sleep();
			// The borders are recycled on fight; clearing spawnBorders lets SetBorders spawn new
			// ones when the block brings this cleaner back.
			for (int i = 0; i < spawnBorders.Length; i++) {
				spawnBorders[i].Recycle();
			}
			spawnBorders = null;
		}
	}

	void EndFight(GameObject enemy) {
		if (gameObject == enemy || smallCollider == enemy) {
			rb.Sleep();
		}
	}

	void RecycleFunction() {
		this.Recycle();
	}

	private void CharacterDeathHandler(GameObject currentObject)
		{
		if (currentObject == gameObject || currentObject == smallCollider) 
		{
            rb.Sleep();
			}
	}
    private void GameContinueHandler()
		{
        // Zero horizontal velocity means the cleaner has stopped, so it turns and pushes again; a
        // moving cleaner is left alone.
        if (rb.velocity.x == 0) {
            ChangeDirection();
        }
    }
}

/*
 * Turns character state-machine states into physics, animation, sound and game events: each
 * CharacterStates state gets a handler attached in OnEnable and detached in OnDisable, and
 * object-taking handlers receive a cell or an enemy. Moves push the Rigidbody2D and track the
 * current cell, fights spawn a wave between character and enemy, and falls and deaths record the
 * height reached. A continue later uses that height to rebuild cell and border lines down to the
 * next block's start floor and places the character there. Shared character state lives in the
 * static CharacterParameters.
 */
using UnityEngine;

public class CharacterHandlersManager : MonoBehaviour
{

	/// <summary>
	/// Scale on the unit direction for each move push, so every step force has magnitude 0.6.
	/// </summary>
	private const float VELOCITY_COEFFICIENT = 0.6f;

	/// <summary>
	/// Offsets from a start floor's position to where the character is placed on continue; the y
	/// offset also sets the target height in PublishContinueEvents.
	/// </summary>
	private const float START_FLOOR_OFFSET_X = -1.75f;

	private const float START_FLOOR_OFFSET_Y = 1.235f;

	/// <summary>
	/// Seconds before the first move sound and between repeats; cancelled on fights, falls and
	/// deaths and restarted after fights and continues.
	/// </summary>
	private const float MOVE_SOUND_TIME = 5f;

	public GameObject weapon;

	public GameObject wave_h;

	public GameObject wave_v;

	public Transform colliderBig;

	public Transform colliderCenter;

	private BlocksManager blocksManager;

	private Animator animatorWeapon;

	private CharacterStates states;

	private Rigidbody2D rb;

	private Animator animator;

	private SpriteRenderer[] sprites;

	private CharacterFSMManager FSM;

	private CharacterActionsManager actions;

	/// <summary>
	/// Set by the death handlers after Death runs, then read and cleared in DeathAnimEnd.
	/// </summary>
	private string currentDeathType;

	private GameObject currentDeathEnemy;

	private SoundManager sounds;

	/// <summary>
	/// Y position captured when the character falls or dies; the continue path measures from it.
	/// </summary>
	private float deathPosition;

	/// <summary>
	/// Block picked in ContinueHandler and held until SetCharacterContinue starts it and clears the
	/// field.
	/// </summary>
	private GameObject nextBlock;

	private void Awake()
	{
		// The states object is built here and handed to the FSM; Unity runs Awake before OnEnable,
		// so AddSubscribers finds its states ready.
		states = new CharacterStates();
		GetComponent<CharacterFSMManager>().SetStartState(states);
		rb = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		sprites = GetComponentsInChildren<SpriteRenderer>(true);
		FSM = GetComponent<CharacterFSMManager>();
		actions = GetComponent<CharacterActionsManager>();
		sounds = GameObject.Find("sounds").GetComponent<SoundManager>();
		animatorWeapon = weapon.GetComponent<Animator>();
		blocksManager = GameObject.Find("scripts").GetComponent<BlocksManager>();
	}

	private void Start()
	{
		StayHandler();
		weapon.SetActive(false);
		// Repeats by method name, so renaming PlayMoveSound would silently stop the sound.
		InvokeRepeating("PlayMoveSound", MOVE_SOUND_TIME, MOVE_SOUND_TIME);
	}

	private void OnEnable()
	{
		AddSubscribers();
		EventGetWeapon.OnGetWeaponEvent += GetWeaponHandler;
		EventSetElementsContinue.OnSetElementsContinueEvent += SetCharacterContinue;
	}

	private void OnDisable()
	{
		RemoveSubscribers();
		EventGetWeapon.OnGetWeaponEvent -= GetWeaponHandler;
		EventSetElementsContinue.OnSetElementsContinueEvent -= SetCharacterContinue;
	}

	private void AddSubscribers()
	{
		states.GetState(CharacterStates.types.stay).handler += StayHandler;
		states.GetState(CharacterStates.types.moveLeft).handlerWithObject += MoveLeftHandler;
		states.GetState(CharacterStates.types.moveRight).handlerWithObject += MoveRightHandler;
		states.GetState(CharacterStates.types.moveDown).handlerWithObject += MoveDownHandler;
		states.GetState(CharacterStates.types.fightLeft).handlerWithObject += FightLeftHandler;
		states.GetState(CharacterStates.types.fightRight).handlerWithObject += FightRightHandler;
		states.GetState(CharacterStates.types.fightDown).handlerWithObject += FightDownHandler;
		states.GetState(CharacterStates.types.fall).handler += FallHandler;
		states.GetState(CharacterStates.types.deathFall).handler += DeathFallHandler;
		states.GetState(CharacterStates.types.deathBorder).handler += DeathBorderHandler;
		states.GetState(CharacterStates.types.deathCleaning).handlerWithObject += DeathCleaningHandler;
		states.GetState(CharacterStates.types.deathBoy).handlerWithObject += DeathBoyHandler;
		states.GetState(CharacterStates.types.deathBall).handlerWithObject += DeathBallHandler;
		states.GetState(CharacterStates.types.deathGhost).handlerWithObject += DeathGhostHandler;
		states.GetState(CharacterStates.types.continueGame).handler += ContinueHandler;
	}

	private void RemoveSubscribers()
	{
		states.GetState(CharacterStates.types.stay).handler -= StayHandler;
		states.GetState(CharacterStates.types.moveLeft).handlerWithObject -= MoveLeftHandler;
		states.GetState(CharacterStates.types.moveRight).handlerWithObject -= MoveRightHandler;
		states.GetState(CharacterStates.types.moveDown).handlerWithObject -= MoveDownHandler;
		states.GetState(CharacterStates.types.fightLeft).handlerWithObject -= FightLeftHandler;
		states.GetState(CharacterStates.types.fightRight).handlerWithObject -= FightRightHandler;
		states.GetState(CharacterStates.types.fightDown).handlerWithObject -= FightDownHandler;
		states.GetState(CharacterStates.types.fall).handler -= FallHandler;
		states.GetState(CharacterStates.types.deathFall).handler -= DeathFallHandler;
		states.GetState(CharacterStates.types.deathBorder).handler -= DeathBorderHandler;
		states.GetState(CharacterStates.types.deathCleaning).handlerWithObject -= DeathCleaningHandler;
		states.GetState(CharacterStates.types.deathBoy).handlerWithObject -= DeathBoyHandler;
		states.GetState(CharacterStates.types.deathBall).handlerWithObject -= DeathBallHandler;
		states.GetState(CharacterStates.types.deathGhost).handlerWithObject -= DeathGhostHandler;
		states.GetState(CharacterStates.types.continueGame).handler -= ContinueHandler;
	}

	private void PlayMoveSound()
	{
		sounds.PlayGrannyMoveSound();
	}

	private void ContinueHandler()
	{
		print("ContinueHandler");
		rb.Sleep();
		// Gravity goes back to zero because FallHandler set it to 1 for the drop.
		rb.gravityScale = 0f;
		EventFinishBlock.Publish();
		// The block chosen here stays in nextBlock; SetCharacterContinue, reached through
		// EventSetElementsContinue, needs it still set.
		nextBlock = blocksManager.GetNextBlock();
		Transform floor = nextBlock.GetComponent<Block>().GetStartFloor().transform;
		PublishContinueEvents(floor);
		EventAddTile.Publish(TileManager.GetStartTileCount());
	}

	private void PublishContinueEvents(Transform floor)
	{
		print("PublishContinueEvents start");
		// Vertical distance from where she fell or died to her spawn height on the next start
		// floor. Example: floor at y -20, death at y -4 gives -20 + 1.235 + 4 = -14.765.
		float characterPositionDifference = floor.transform.position.y + START_FLOOR_OFFSET_Y - deathPosition;
		print("characterPositionDifference = " + characterPositionDifference);
		// Whole tile rows covering the gap, truncated: with the -14.765 difference and a tile
		// height of 1.5 this gives 9. Abs means lines are added whatever the sign.
		int cellsLinesCount = (int)(Mathf.Abs(characterPositionDifference) / TileManager.GetTileSize("v").y);
		EventResetCells.Publish();
		for (int i = 0; i < cellsLinesCount; i++)
		{
			// Each pass moves CellManager's last position down one tile height before publishing a
			// new line, so lines stack downward.
			CellManager.SetLastPosition(CellManager.GetLastPosition() - TileManager.GetTileSize("v").y);
			EventAddCellsLine.Publish();
		}
		// Border lines use their own size, so their count can differ: a border size of 5 gives 2
		// for the same gap.
		int bordersLinesCount = (int)(Mathf.Abs(characterPositionDifference) / GridManager.GetBorderSize());
		for (int j = 0; j < bordersLinesCount; j++)
		{
			GridManager.AddLastBorderPosition();
			EventAddBordersLine.Publish();
		}
		// Published last, after the lines exist; SetCharacterContinue is subscribed to it and
		// finishes the continue.
		EventSetElementsContinue.Publish(floor);
	}

	private void SetCharacterContinue(Transform floor)
	{
		print("SetCharacterContinue");
		// z is kept so depth ordering is unchanged.
		transform.position = new Vector3(floor.transform.position.x + START_FLOOR_OFFSET_X, floor.transform.position.y + START_FLOOR_OFFSET_Y, transform.position.z);
		EventSetCharacterContinue.Publish();
		// Finishes the current block and starts the one kept in nextBlock, then clears the field.
		EventFinishBlock.Publish();
		EventStartBlock.Publish(nextBlock);
		nextBlock = null;
		// Resumes actions with the block manager's reload flag, sends CharacterStartStay to the
		// FSM and restarts the move sound cancelled by the fall or death.
		actions.Continue(blocksManager.IsReload());
		FSMManager.PublishCharacterEvent(Events.Types.CharacterStartStay, FSM);
		InvokeRepeating("PlayMoveSound", MOVE_SOUND_TIME, MOVE_SOUND_TIME);
	}

	private void StayHandler()
	{
	}

	private void MoveLeftHandler(GameObject cell)
	{
		Move(Vector2.left, cell);
		// The trigger fires only when the move animation is not already playing, so repeated moves
		// keep one clip running; the weapon animator follows the same rule while the weapon is
		// shown.
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("char_move_h"))
		{
			animator.SetTrigger("start_move_h");
		}
		if (weapon.activeSelf && !animatorWeapon.GetCurrentAnimatorStateInfo(0).IsName("char_horn_move_h"))
		{
			animatorWeapon.SetTrigger("start_move_h");
		}
	}

	private void MoveRightHandler(GameObject cell)
	{
		Move(Vector2.right, cell);
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("char_move_h"))
		{
			animator.SetTrigger("start_move_h");
		}
		if (weapon.activeSelf && !animatorWeapon.GetCurrentAnimatorStateInfo(0).IsName("char_horn_move_h"))
		{
			animatorWeapon.SetTrigger("start_move_h");
		}
	}

	private void MoveDownHandler(GameObject cell)
	{
		Move(Vector2.down, cell);
		if (!animator.GetCurrentAnimatorStateInfo(0).IsName("char_move_v"))
		{
			animator.SetTrigger("start_move_v");
		}
		if (weapon.activeSelf && !animatorWeapon.GetCurrentAnimatorStateInfo(0).IsName("char_horn_move_v"))
		{
			animatorWeapon.SetTrigger("start_move_v");
		}
	}

	private void Move(Vector2 direction, GameObject cell)
	{
		// The arrow on the cell being left is hidden before the current cell is replaced below.
		if (CharacterParameters.GetCurrentCell() != null && CharacterParameters.GetCurrentCell().isShowedArrow())
		{
			EventHideArrow.Publish(CharacterParameters.GetCurrentCell());
		}
		rb.Sleep();
		rb.AddRelativeForce(direction * VELOCITY_COEFFICIENT);
		// Compared before storing the new direction; a change to down reaches ChangeDirection with
		// look, which handles only left and right, so the look direction and sprite flip keep
		// their last side.
		if (CharacterParameters.GetCurrentDirection() != direction)
		{
			ChangeDirection(direction, "look");
		}
		CharacterParameters.SetCurrentDirection(direction);
		// A null cell leaves the current cell and z unchanged.
		if (cell)
		{
			CharacterParameters.SetCurrentCell(cell.GetComponent<Cell>());
			// Depth comes from the cell's first number: a first number of 3 puts the character at
			// z -18.
			transform.position = new Vector3(transform.position.x, transform.position.y, -cell.GetComponent<Cell>().GetNumber()[0] * 6);
		}
	}

	private void ChangeDirection(Vector2 direction, string typeDirection)
	{
		// Left mirrors the sprites and right restores them for both kinds; down changes only the
		// fight direction, with no sprite change.
		if (direction == Vector2.left)
		{
			SetSprites(true);
			if (typeDirection == "look")
			{
				CharacterParameters.SetCurrentLookDirection(direction);
			}
			else if (typeDirection == "fight")
			{
				CharacterParameters.SetCurrentFightDirection(direction);
			}
		}
		else if (direction == Vector2.right)
		{
			SetSprites(false);
			if (typeDirection == "look")
			{
				CharacterParameters.SetCurrentLookDirection(direction);
			}
			else if (typeDirection == "fight")
			{
				CharacterParameters.SetCurrentFightDirection(direction);
			}
		}
		else if (direction == Vector2.down && typeDirection == "fight")
		{
			CharacterParameters.SetCurrentFightDirection(direction);
		}
	}

	private void SetSprites(bool value)
	{
		if (value)
		{
			transform.localScale = new Vector3(-1f, 1f, 1f);
			colliderBig.localRotation = Quaternion.Euler(0f, 180f, 0f);
			colliderCenter.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
			colliderBig.localRotation = Quaternion.Euler(0f, 0f, 0f);
			colliderCenter.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	private void FightLeftHandler(GameObject enemy)
	{
		print("FightLeftHandler");
		Fight(enemy);
		ChangeDirection(Vector2.left, "fight");
		animator.SetTrigger("start_fight");
	}

	private void FightRightHandler(GameObject enemy)
	{
		print("FightRightHandler");
		Fight(enemy);
		ChangeDirection(Vector2.right, "fight");
		animator.SetTrigger("start_fight");
	}

	private void FightDownHandler(GameObject enemy)
	{
		print("FightDownHandler");
		Fight(enemy);
		ChangeDirection(Vector2.down, "fight");
		animator.SetTrigger("start_fight_v");
	}

	private void Fight(GameObject enemy)
	{
		rb.Sleep();
		CharacterParameters.SetCurrentEnemy(enemy);
		// A hit on a child named small_collider stores its parent as the current enemy, while
		// EventFight below still gets the child that was hit.
		if (enemy.name.Contains("small_collider"))
		{
			CharacterParameters.SetCurrentEnemy(enemy.transform.parent.gameObject);
		}
		UseWeaponHandler();
		EventFight.Publish(enemy);
	}

	/// <summary>
	/// Places the wave halfway to the current enemy along the fight axis, but not past the enemy's
	/// near edge from AttachObject.GetSize. Example for right: character x 0, enemy x 2, width 3;
	/// midpoint 1 is past the edge at 0.5, so the wave goes at 0.5. With enemy x 4, width 2,
	/// midpoint 2 is short of the edge at 3 and is used. The current enemy must carry an
	/// AttachObject.
	/// </summary>
	private void StartBlow()
	{
		Vector2 halfDistance = Vector2.zero;
		Vector2 wavePosition = Vector2.zero;
		Vector2 enemyPosition = CharacterParameters.GetCurrentEnemy().transform.position;
		Vector2 distance = enemyPosition - rb.position;
		GameObject wave = wave_h;
		AttachObject attachObject = CharacterParameters.GetCurrentEnemy().GetComponent<AttachObject>();
		if (CharacterParameters.GetCurrentFightDirection() == Vector2.right)
		{
			halfDistance.x = distance.x / 2f;
			if (rb.position.x + halfDistance.x > enemyPosition.x - attachObject.GetSize().x / 2f)
			{
				wavePosition.x = enemyPosition.x - attachObject.GetSize().x / 2f;
				wavePosition.y = enemyPosition.y;
			}
			else
			{
				wavePosition.x = rb.position.x + halfDistance.x;
				wavePosition.y = enemyPosition.y;
			}
		}
		else if (CharacterParameters.GetCurrentFightDirection() == Vector2.left)
		{
			halfDistance.x = distance.x / 2f;
			if (rb.position.x + halfDistance.x < enemyPosition.x + attachObject.GetSize().x / 2f)
			{
				wavePosition.x = enemyPosition.x + attachObject.GetSize().x / 2f;
				wavePosition.y = enemyPosition.y;
			}
			else
			{
				wavePosition.x = rb.position.x + halfDistance.x;
				wavePosition.y = enemyPosition.y;
			}
		}
		else if (CharacterParameters.GetCurrentFightDirection() == Vector2.down)
		{
			halfDistance.y = distance.y / 2f;
			if (rb.position.y + halfDistance.y < enemyPosition.y + attachObject.GetSize().y / 2f)
			{
				wavePosition.y = enemyPosition.y + attachObject.GetSize().y / 2f;
				wavePosition.x = enemyPosition.x;
			}
			else
			{
				wavePosition.y = rb.position.y + halfDistance.y;
				wavePosition.x = enemyPosition.x;
			}
			wave = wave_v;
		}
		// Spawned at the prefab's own z and given the fight direction and enemy; the move sound
		// stops while fighting.
		wave.Spawn(new Vector3(wavePosition.x, wavePosition.y, wave.transform.position.z)).GetComponent<Wave>().StartBlow(CharacterParameters.GetCurrentFightDirection(), CharacterParameters.GetCurrentEnemy());
		CancelInvoke("PlayMoveSound");
		sounds.PlayGrannyFightSound();
	}

	private void EndFight()
	{
		// The enemy is marked done and cleared first; then the FSM gets the continue event for the
		// stored move direction, and none is sent when that direction is zero.
		EventFight.SetEventDone(CharacterParameters.GetCurrentEnemy());
		CharacterParameters.SetCurrentEnemy(null);
		if (CharacterParameters.GetCurrentDirection() == Vector2.right)
		{
			FSMManager.PublishCharacterEventWithObject(Events.Types.ContinueDirectoryRight, FSM, null);
		}
		else if (CharacterParameters.GetCurrentDirection() == Vector2.left)
		{
			FSMManager.PublishCharacterEventWithObject(Events.Types.ContinueDirectoryLeft, FSM, null);
		}
		else if (CharacterParameters.GetCurrentDirection() == Vector2.down)
		{
			FSMManager.PublishCharacterEventWithObject(Events.Types.ContinueDirectoryDown, FSM, null);
		}
		InvokeRepeating("PlayMoveSound", MOVE_SOUND_TIME, MOVE_SOUND_TIME);
	}

	private void FallHandler()
	{
		print("FallHandler");
		// Height is taken before anything moves so a later continue measures from the fall point.
		deathPosition = transform.position.y;
		rb.Sleep();
		// Z becomes the camera's z plus 6; gravity 1 and a downward push of 1.5 then start the
		// drop.
		transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z + 6f);
		rb.gravityScale = 1f;
		rb.AddRelativeForce(Vector2.down * 1.5f);
		animator.SetTrigger("start_fall");
		animatorWeapon.SetTrigger("restart");
		EventCharacterFall.Publish();
		sounds.PlayGrannyFallSound();
		CancelInvoke("PlayMoveSound");
	}

	private void DeathFallHandler()
	{
		print("DeathFallHandler");
		animatorWeapon.SetTrigger("restart");
		// Unlike other deaths, a fall checks game over at once with type fall instead of waiting
		// for DeathAnimEnd.
		EventCharacterDeath.Publish(null);
		GameManager.CheckGameOver("fall", null);
	}

	private void DeathCleaningHandler(GameObject enemy)
	{
		print("DeathCleaningHandler");
		// Death runs before the type is set, so currentDeathType is filled after Death has
		// published its events; DeathAnimEnd reads both fields.
		Death(enemy);
		currentDeathType = "cleaning";
	}

	private void DeathBoyHandler(GameObject enemy)
	{
		print("DeathBoyHandler");
		Death(enemy);
		currentDeathType = "boy";
	}

	private void DeathBallHandler(GameObject enemy)
	{
		print("DeathBallHandler");
		Death(enemy);
		currentDeathType = "ball";
	}

	private void DeathGhostHandler(GameObject enemy)
	{
		print("DeathGhostHandler");
		Death(enemy);
		currentDeathType = "ghost";
	}

	private void DeathBorderHandler()
	{
		print("DeathBorderHandler");
		Death(null);
		currentDeathType = "border";
	}

	private void Death(GameObject enemy)
	{
		// Records the height for a later continue, stops the body and resets the weapon animator
		// unless it already shows default.
		deathPosition = transform.position.y;
		rb.Sleep();
		if (!animatorWeapon.GetCurrentAnimatorStateInfo(0).IsName("default"))
		{
			animatorWeapon.SetTrigger("restart");
		}
		animator.SetTrigger("start_death");
		if (enemy)
		{
			EventCharacterDeath.Publish(enemy);
		}
		else
		{
			EventCharacterDeath.Publish(null);
		}
		InterfaceGranny.SetCurrentType("death");
		EventShowInterfacePanel.Publish(Interface.Panels.Granny);
		currentDeathEnemy = enemy;
		CancelInvoke("PlayMoveSound");
	}

	private void DeathAnimEnd()
	{
		// Game over is checked with the type and enemy the death handler stored, then both are
		// cleared.
		GameManager.CheckGameOver(currentDeathType, currentDeathEnemy);
		currentDeathType = string.Empty;
		currentDeathEnemy = null;
	}

	private void InterfaceGrannyShow()
	{
	}

	private void GetWeaponHandler(int number)
	{
		weapon.SetActive(true);
		// The number argument is not read. A zero x, including the zero direction before any move,
		// picks the vertical trigger; otherwise a zero y picks the horizontal one.
		if (CharacterParameters.GetCurrentDirection().x == 0f)
		{
			animatorWeapon.SetTrigger("start_move_v");
		}
		else if (CharacterParameters.GetCurrentDirection().y == 0f)
		{
			animatorWeapon.SetTrigger("start_move_h");
		}
	}

	private void UseWeaponHandler()
	{
		weapon.SetActive(false);
	}
}

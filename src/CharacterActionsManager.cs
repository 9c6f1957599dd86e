/*
 * Turns the character's trigger contacts into state-machine events and snaps the character onto
 * the grid. While enabled, it subscribes to several static game events and unsubscribes again on
 * disable. TriggerEnterHandler sorts each trigger into a game element or a check element and sends
 * it to a small checker. That checker gates on the current FSM state or on the distance to the
 * enemy, then publishes through FSMManager or one of the Event* classes. SetCharacter places the
 * character on the cell under its collider centre, but only once per start and once per Continue,
 * controlled by the startSet and continueSet flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterActionsManager : MonoBehaviour
{
	/// <summary>
	/// The offset of this collider, added to the transform, gives the probe point used to find the
	/// cell under the character. It is subtracted again when snapping, so that the collider centre,
	/// not the pivot, lands on the cell position.
	/// </summary>
	public BoxCollider2D char_center;

	private CharacterFSMManager FSM;
	private Rigidbody2D rb;

    /// <summary>
    /// This vertical tolerance is shared by both distance checks. The two X limits set how far
    /// sideways an enemy may be when the character moves vertically: 3.0 to see it, 1.0 to touch
    /// it.
    /// </summary>
    const float MAX_DIFFERENCE_Y = 0.5f;
    const float MAX_DIFFERENCE_X_BIG = 3.0f;
    const float MAX_DIFFERENCE_X_SMALL = 1.0f;
    /// <summary>
    /// startSet is true from Awake until the first SetCharacter, and continueSet is raised by
    /// Continue. Together they let SetCharacter run at most once per start or continue.
    /// </summary>
    bool startSet;
    bool continueSet;
	private Animator char_h_animator;

	/// <summary>
	/// Only SetCharacter reads this direction, handing it to the start cell.
	/// </summary>
	private Vector2 startDirection = Vector2.right;

	void Awake() {
		FSM = GetComponent<CharacterFSMManager> ();
		rb = GetComponent<Rigidbody2D> ();
		// The first child must carry an Animator, because CheckCharacterEnterCellEvent sets a
		// trigger on it without a null check.
		char_h_animator = this.transform.GetChild (0).GetComponent<Animator> ();
        startSet = true;
        continueSet = false;
	}

    void OnEnable() {
        EventCharacterEnterTrigger.handler += TriggerEnterHandler;
        EventSetFloorPosition.OnSetFloorPositionCharacterEvent += SetCharacter;
        EventInvisibleCharacter.OnInvisibleCharacterEvent += InvisibleCharacterHandler;
        EventGameContinue.OnGameContinueEvent += GameContinueHandler;
        EventAddCellsLine.OnAddCellsLineEvent += SetPosition;
        // If floor positions were set before this component was enabled, the event has already
        // fired and was missed, so SetCharacter is called directly. Because startSet is required,
        // this happens only before the first placement.
        if (startSet && EventSetFloorPosition.IsStartComplete()) {
            SetCharacter();
        }
    }

    /// <summary>
    /// Every handler added in OnEnable is removed here, so the static events stop calling this
    /// object while it is disabled or destroyed.
    /// </summary>
    void OnDisable() {
        EventCharacterEnterTrigger.handler -= TriggerEnterHandler;
        EventSetFloorPosition.OnSetFloorPositionCharacterEvent -= SetCharacter;
        EventInvisibleCharacter.OnInvisibleCharacterEvent -= InvisibleCharacterHandler;
        EventGameContinue.OnGameContinueEvent -= GameContinueHandler;
        EventAddCellsLine.OnAddCellsLineEvent -= SetPosition;
    }

	void SetCharacter() {
		print ("SetCharacter CHAR");
        // Both flags are cleared before any work is done. A later floor-position event then does
        // nothing until Continue raises continueSet again.
        if (startSet || continueSet) {
            startSet = false;
            continueSet = false;
            var offset = char_center.offset;
            GameObject cell;
            // Example: a transform at (3, 1) with an offset of (0, 0.5) probes (3, 1.5). If the
            // cell found there sits at (3, 2), the character moves to (3, 1.5), which puts its
            // collider centre on the cell.
            Vector2 point = this.transform.position + (Vector3)offset;
            cell = Common.Methods.GetIntersectObject(point, "cell(Clone)");
            Vector2 pos = (Vector2)cell.transform.position - offset;
            // Depth is the negated first element of the cell's number, so placement also fixes the
            // draw order against the grid.
            this.transform.position = new Vector3(pos.x, pos.y, -cell.GetComponent<Cell>().GetNumber()[0]);
            cell.GetComponent<Cell>().SetDirection(startDirection);
			// The indicators are moved only after the position is final, so they point at the cell
			// the character now stands on.
			EventMoveIndicator.Publish(cell.transform.position);
            GameManager.SetStartIndicatorPosition();
            print("set character");
        }
    }

	/// <summary>
	/// This runs when a line of cells is added. It keeps x and y and recomputes z from the cell
	/// index times 6; an index of 2 gives z = -12.
	/// </summary>
	void SetPosition() {
		this.transform.position = new Vector3(
			this.transform.position.x,
			this.transform.position.y,
			-Common.Methods.GetCellIndex(this.transform.position) * 6f);
    }

    /// <summary>
    /// Raising continueSet lets SetCharacter pass its gate once more, so the character is snapped
    /// onto the cell under it again.
    /// </summary>
    public void Continue(bool isReload) {
        continueSet = true;
        SetCharacter();
    }

    /// <summary>
    /// This returns false only in the fall and deathFall states. Only the cell-centre direction
    /// check uses it; the other checkers repeat the test inline with their own state lists.
    /// </summary>
    public bool IsEnableToEvent() {
        CharacterStates.types currentState = FSM.GetCurrentState().GetStateType();
        if (currentState == CharacterStates.types.fall ||
            currentState == CharacterStates.types.deathFall) {
            return false;
        }
        return true;
    }

	void InvisibleCharacterHandler() {
		// Forwards the global invisibility event to this character's FSM.
		FSMManager.PublishCharacterEvent(Events.Types.CharacterBecameInvisible, FSM);
	}

	void GameContinueHandler() {
        FSMManager.PublishCharacterEvent(Events.Types.GameContinue, FSM);
	}

    /// <summary>
    /// Обработка события попадания на триггер
    /// </summary>
    public void TriggerEnterHandler(GameObject character, GameObject trigger) {
        // GameElement is tested first. A trigger carrying both components takes only the
        // game-element path, and a trigger with neither is ignored.
        GameElement gameElement = trigger.GetComponent<GameElement>();
        if (gameElement) {
            SwitchGameElement(gameElement, trigger);
            return;
        }
        CheckElement checkElement = trigger.GetComponent<CheckElement>();
        if (checkElement) {
            SwitchCheckElement(checkElement, trigger);
            return;
        }
    }

    /// <summary>
    /// Element types not listed here are ignored. The sighting fields use the wider
    /// IsBigCollisionEnable, and the enemy bodies use the narrower IsSmallCollisionEnable. The ball
    /// and the tutorial cat are the exceptions and are gated differently.
    /// </summary>
    private void SwitchGameElement(GameElement gameElement, GameObject trigger) {
        Game.elementType elementType = gameElement.GetElementType();
        switch (elementType)
        {
            case Game.elementType.cellCenter:
                CheckCharacterChangeDirectoryEvent(trigger);
                break;
            case Game.elementType.cell:
                CheckCharacterEnterCellEvent(trigger);
                break;
            case Game.elementType.cleaningField:
                CheckCharacterSeeCleaningEvent(trigger);
                break;
            case Game.elementType.boyHorizontalField:
                CheckCharacterSeeBoyHorizonalEvent(trigger);
                break;
            case Game.elementType.boyVerticalField:
                CheckCharacterSeeBoyVerticalEvent(trigger);
                break;
            case Game.elementType.boyDiagonalField:
                CheckCharacterSeeBoyDiagonalEvent(trigger);
                break;
            case Game.elementType.ghostField:
                CheckCharacterSeeGhostEvent(trigger);
                break;
            case Game.elementType.cleaning:
                CheckCharacterTouchCleaningEvent(trigger);
                break;
            case Game.elementType.boyHorizontal:
                CheckCharacterTouchBoyHorizonalEvent(trigger);
                break;
            case Game.elementType.boyVertical:
                CheckCharacterTouchBoyVerticalEvent(trigger);
                break;
            case Game.elementType.boyDiagonal:
                CheckCharacterTouchBoyDiagonalEvent(trigger);
                break;
            case Game.elementType.ghost:
                CheckCharacterTouchGhostEvent(trigger);
                break;
            case Game.elementType.ball:
                CheckCharacterTouchBallEvent(trigger);
                break;
            case Game.elementType.catTutorial:
                CheckCharacterTouchCatTutorialEvent();
                break;
        }
    }

    /// <summary>
    /// A blockStartCharacter trigger leads to a block reload, not a block start.
    /// </summary>
    private void SwitchCheckElement(CheckElement checkElement, GameObject trigger) {
        Game.checkElementType elementType = checkElement.GetCheckElementType();
        switch (elementType) {
            case Game.checkElementType.blockStart:
                CheckBlockStartEvent(trigger);
                break;
			case Game.checkElementType.blockStartCharacter:
                CheckBlockReloadEvent();
                break;
            case Game.checkElementType.blockFinish:
                CheckBlockFinishEvent();
                break;
        }
    }

	void CheckCharacterChangeDirectoryEvent(GameObject trigger) {
		if (IsEnableToEvent ()) {
			EventCheckDirection.Publish (trigger, gameObject);
		}
	}

	void CheckCharacterEnterCellEvent(GameObject trigger) {
        // The enter-cell event is published for every cell contact, whatever the state, before the
        // tile's animation is handled.
        FSMManager.PublishEventWithObject(Events.Types.CharacterEnterCell, trigger);
		Cell cell = trigger.transform.GetComponentInParent<Cell> ();
		if (cell) {
			Tile tile = cell.GetTile ();
			if (tile) {
				tile.EnterGrannyAnim ();
				// The tile's own enter animation always runs. The character's animator is
				// triggered only for tiles whose type contains "tile_h" and that report having
				// that animation.
				if (tile.GetTileType ().Contains ("tile_h") && tile.HasEnterGrannyAnim ()) {
					char_h_animator.SetTrigger ("enter_tile");
				}
			}
		}
	}

    void CheckCharacterSeeCleaningEvent(GameObject trigger) {
        if (IsBigCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterSeeCleaning, FSM, trigger);
        }
	}

    void CheckCharacterSeeBoyHorizonalEvent(GameObject trigger) {
        if (IsBigCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterSeeBoyHorizonal, FSM, trigger);
        }
	}

    void CheckCharacterSeeBoyVerticalEvent(GameObject trigger) {
        if (IsBigCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterSeeBoyVertical, FSM, trigger);
        }
    }

    void CheckCharacterSeeBoyDiagonalEvent(GameObject trigger) {
        if (IsBigCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterSeeBoyDiagonal, FSM, trigger);
        }
	}

    void CheckCharacterSeeGhostEvent(GameObject trigger) {
        if (IsBigCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterSeeGhost, FSM, trigger);
        }
	}

    void CheckCharacterTouchCleaningEvent(GameObject trigger) {
        if (IsSmallCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchCleaning, FSM, trigger);
        }
	}

    void CheckCharacterTouchBoyHorizonalEvent(GameObject trigger) {
        if (IsSmallCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchBoyHorizonal, FSM, trigger);
        }
	}

    void CheckCharacterTouchBoyVerticalEvent(GameObject trigger) {
        if (IsSmallCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchBoyVertical, FSM, trigger);
        }
    }

    void CheckCharacterTouchBoyDiagonalEvent(GameObject trigger) {
        if (IsSmallCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchBoyDiagonal, FSM, trigger);
        }
	}

    void CheckCharacterTouchBallEvent(GameObject trigger) {
        // A ball contact has no distance or state gate, so it is published on every touch.
        FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchBall, FSM, trigger);
	}

    void CheckCharacterTouchGhostEvent(GameObject trigger) {
        if (IsSmallCollisionEnable(trigger)) {
            FSMManager.PublishCharacterEventWithEnemy(Events.Types.CharacterTouchGhost, FSM, trigger);
        }
	}

    void CheckCharacterTouchCatTutorialEvent() {
        // This fires only in scenes whose name contains "tutorial", and not while the character is
        // falling.
        if(SceneManager.GetActiveScene().name.Contains("tutorial")) {
            CharacterStates.types currentState = FSM.GetCurrentState().GetStateType();
            if(currentState != CharacterStates.types.fall &&
               currentState != CharacterStates.types.deathFall) {
                EventEnterFinishTutorial.Publish();
            }
        }
    }

    void CheckBlockReloadEvent() {
        // Reload and start are also blocked in the continueGame state, while finish is blocked
        // only in the two fall states.
        CharacterStates.types currentState = FSM.GetCurrentState().GetStateType();
        if (currentState != CharacterStates.types.fall &&
            currentState != CharacterStates.types.deathFall &&
            currentState != CharacterStates.types.continueGame) {
		    EventReloadBlock.Publish();
        }
    }

    void CheckBlockFinishEvent() {
        CharacterStates.types currentState = FSM.GetCurrentState().GetStateType();
        if (currentState != CharacterStates.types.fall &&
            currentState != CharacterStates.types.deathFall) {
		    EventFinishBlock.Publish();
        }
    }

	void CheckBlockStartEvent(GameObject trigger) {
        CharacterStates.types currentState = FSM.GetCurrentState().GetStateType();
        if (currentState != CharacterStates.types.fall &&
            currentState != CharacterStates.types.deathFall &&
            currentState != CharacterStates.types.continueGame) {
			// The trigger's parent is published as the block, so a blockStart trigger must sit
			// under a parent object.
			EventStartBlock.Publish (trigger.transform.parent.gameObject);
		}
	}

    /// <summary>
    /// Должно ли срабатывать событие когда игрок видит врага
    /// </summary>
    bool IsBigCollisionEnable(GameObject enemy) {
        // Moving horizontally (direction y exactly zero), only the vertical gap is checked: an
        // enemy within 0.5 units above or below counts. Otherwise an enemy counts only when it is
        // lower than the character and within 3.0 units horizontally.
        if (CharacterParameters.GetCurrentDirection().y == 0) {
            // The character side uses the Rigidbody2D position and the enemy side uses its
            // transform position.
            if (Mathf.Abs(rb.position.y - enemy.transform.position.y) <= MAX_DIFFERENCE_Y) {
                return true;
            }
            return false;
        }
        else if (rb.position.y > enemy.transform.position.y) {
            if (Mathf.Abs(rb.position.x - enemy.transform.position.x) <= MAX_DIFFERENCE_X_BIG) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Должно ли срабатывать событие когда игрок касается врага
    /// </summary>
    bool IsSmallCollisionEnable(GameObject enemy) {
        // Same rule as IsBigCollisionEnable, but the horizontal limit when moving vertically is
        // 1.0 unit, not 3.0. With the character at x = 2 and an enemy below at x = 4, the gap of
        // 2 passes the sighting check but fails this one.
        if (CharacterParameters.GetCurrentDirection().y == 0) {
            // Only the horizontal-limit branch differs from IsBigCollisionEnable, so a change to
            // the vertical tolerance affects seeing and touching alike.
            if (Mathf.Abs(rb.position.y - enemy.transform.position.y) <= MAX_DIFFERENCE_Y) {
                return true;
            }
            return false;
        }
        else if (rb.position.y > enemy.transform.position.y) {
            if (Mathf.Abs(rb.position.x - enemy.transform.position.x) <= MAX_DIFFERENCE_X_SMALL) {
                return true;
            }
        }
        return false;
    }
}

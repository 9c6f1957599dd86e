/*
 * Handles per-run game state and the player's moves on the grid. Awake counts a run and clears the
 * static counters. A direction button press targets a point one horizontal tile size away, and the
 * move is classified by whether the current and target points lie on floor. Each of the four move
 * handlers then decides whether to publish a tile, move the indicator, and set cell directions or
 * arrows. Static helpers route a death to the continue, game-over or tutorial death panel and
 * accumulate cats, tablets and tiles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    public const int CONTINUE_TABLETS_COST = 25;
    public const int ADS_TABLETS_COUNT = 5;
    public const int ADS_MAX_RUNS_COUNT = 5;
    public const int CELLS_DIFFERENCE_VALUE = 6;
    /// <summary>
    /// All statics are reset in Awake, so each scene load with a GameManager starts a fresh run.
    /// </summary>
    public static bool nativeShow;
    public static bool pause;
    private static bool useContinue;
    private static int cats;
    private static int tablets;
    private static int tiles;

    void Awake() {
        GlobalManager.AddRun();
        ResetStatic();
    }

    void ResetStatic() {
        nativeShow = true;
        pause = false;
        useContinue = false;
        cats = 0;
        tablets = 0;
        tiles = 0;
    }

    private void OnEnable() {
        EventClickButtonDirection.OnClickButtonDirectionEvent += ClickButtonDirectionHandler;
        EventGameContinue.OnGameContinueEvent += GameContinueHandler;
    }

    private void OnDisable() {
        EventClickButtonDirection.OnClickButtonDirectionEvent -= ClickButtonDirectionHandler;
        EventGameContinue.OnGameContinueEvent -= GameContinueHandler;
    }
    /// <summary>
    /// Steps right recursively while the next point is floor, moving the indicator one step each
    /// time. It stops at the first non-floor point, so three floor cells in a row give three moves.
    /// The recursion depth equals the length of that floor run.
    /// </summary>
    public static void SetStartIndicatorPosition() {
        Vector2 currentDirection = Vector2.right;
        Vector2 currentPosition = IndicatorManager.GetCurrentPosition();
        // The "h" tile size is used for both axes and scaled by the direction. For example, size
        // (2, 1.5) with direction up (0, 1) gives a step of (0, 1.5).
        Vector2 size = TileManager.GetTileSize("h");
        Vector2 newPosition = currentPosition + new Vector2(size.x * currentDirection.x, size.y * currentDirection.y);
        if (IsFloorStart(newPosition)) {
            InFloorToFloor(currentPosition, newPosition, currentDirection);
            SetStartIndicatorPosition();
        } else {
            return;
        }
    }

    void ClickButtonDirectionHandler(Vector2 direction) {
        Vector2 currentPosition = IndicatorManager.GetCurrentPosition();
        Vector2 size = TileManager.GetTileSize("h");
        Vector2 newPosition = currentPosition + new Vector2(size.x * direction.x, size.y * direction.y);
        // Nothing moves unless the target point overlaps a cell.
        if (Common.Methods.IsIntersect(newPosition, "cell(Clone)")) {
            if (IsFloor(currentPosition)) {
                if (!IsFloor(newPosition)) {
                    print("InFloorToSpace");
                    InFloorToSpace(currentPosition, newPosition, direction);
                } else {
                    print("InFloorToFloor");
                    InFloorToFloor(currentPosition, newPosition, direction);
                }
            } else {
                if (!IsFloor(newPosition)) {
                    print("InSpaceToSpace");
                    InSpaceToSpace(currentPosition, newPosition, direction);
                } else {
                    print("InSpaceToFloor");
                    InSpaceToFloor(currentPosition, newPosition, direction);
                }
            }
        } else {
            print("NO CELL");
        }
    }

    static bool IsTile(Vector2 position) {
        return Common.Methods.IsIntersect(position, "tile_");
    }

    static bool IsFloorStart(Vector2 position) {
        return Common.Methods.IsIntersect(position, "floor_inside");
    }

    static bool IsFloor(Vector2 position) {
        return Common.Methods.IsIntersect(position, "floor_inside");
    }

    /// <summary>
    /// A zero current direction never counts as a change.
    /// </summary>
    static bool IsDirectionChange(Vector2 currentDirection, Vector2 newDirection) {
        if(currentDirection != Vector2.zero) {
            return currentDirection != newDirection;
        }else {
            return false;
        }
    }

    static void InFloorToSpace(Vector2 currentPosition, Vector2 newPosition, Vector2 direction) {
        // Needs three things: no tile at the target, a tile still available, and the target within
        // the on-screen check.
        if (!IsTile(newPosition) && TileManager.IsTileAvailable() && Common.Methods.OnScreen(newPosition, Vector2.one, 7)) {
            Cell newCell = Common.Methods.GetIntersectObject(newPosition, "cell(Clone)").GetComponent<Cell>();
            Cell currentCell = Common.Methods.GetIntersectObject(currentPosition, "cell(Clone)").GetComponent<Cell>();
            EventCreateTile.Publish(newPosition, direction, newCell);
            EventMoveIndicator.Publish(newPosition);
            // The floor cell being left shows its arrow on the first such move, and later moves
            // only change it.
            if (currentCell.isShowedArrow()) {
                EventChangeArrowDirection.Publish(direction, currentCell);
            } else {
                EventShowArrowDirection.Publish(direction, currentCell);
            }
            if (!newCell.HasDirection()) {
                newCell.SetDirection(direction);
            }
        }
        else {
            // Printed whenever any of the three conditions fails, not only when a tile is present.
            print("IS TILE " + newPosition);
        }
    }

    /// <summary>
    /// Floor-to-floor moves always succeed and place no tile. If the cell being left has no arrow
    /// shown, only its direction is stored.
    /// </summary>
    static void InFloorToFloor(Vector2 currentPosition, Vector2 newPosition, Vector2 direction) {
        EventMoveIndicator.Publish(newPosition);
        Cell currentCell = Common.Methods.GetIntersectObject(currentPosition, "cell(Clone)").GetComponent<Cell>();
        Cell newCell = Common.Methods.GetIntersectObject(newPosition, "cell(Clone)").GetComponent<Cell>();
        if (currentCell.isShowedArrow()) {
            EventChangeArrowDirection.Publish(direction, currentCell);
        } else {
            currentCell.SetDirection(direction);
        }
        if (!newCell.HasDirection()) {
            newCell.SetDirection(direction);
        }
    }

    static void InSpaceToSpace(Vector2 currentPosition, Vector2 newPosition, Vector2 direction) {
        // The current point must already hold a tile, so a path through space only grows from a
        // placed tile.
        if(!IsTile(newPosition) && 
            IsTile(currentPosition) && 
            TileManager.IsTileAvailable() && 
            Common.Methods.OnScreen(newPosition, Vector2.one, 7)) {
            Cell currentCell = Common.Methods.GetIntersectObject(currentPosition, "cell(Clone)").GetComponent<Cell>();
            Cell newCell = Common.Methods.GetIntersectObject(newPosition, "cell(Clone)").GetComponent<Cell>();
            EventCreateTile.Publish(newPosition, direction, newCell);
            EventMoveIndicator.Publish(newPosition);
            currentCell.SetDirection(direction);
            if (!newCell.HasDirection()) {
                newCell.SetDirection(direction);
            }
        }
    }

    static void InSpaceToFloor(Vector2 currentPosition, Vector2 newPosition, Vector2 direction) {
        Cell newCell = Common.Methods.GetIntersectObject(newPosition, "cell(Clone)").GetComponent<Cell>();
        Cell currentCell = Common.Methods.GetIntersectObject(currentPosition, "cell(Clone)").GetComponent<Cell>();
        // Refuses a move that steps back onto a floor cell against that cell's own direction.
        if (!IsReturn(currentPosition, newPosition, newCell.GetDirection())) {
            EventMoveIndicator.Publish(newPosition);
            currentCell.SetDirection(direction);
            if (!newCell.HasDirection()) {
                // The arrow is set on the entered floor cell only while that cell has no direction
                // yet.
                if (newCell.isShowedArrow()) {
                    EventChangeArrowDirection.Publish(direction, newCell);
                } else {
                    EventShowArrowDirection.Publish(direction, newCell);
                }
            }
        }
    }

    /// <summary>
    /// Only horizontal moves can count as a return. For example, moving left, giving (-1, 0), onto
    /// a cell with direction (1, 0) returns true, because -1 equals -1. Vertical moves always
    /// return false.
    /// </summary>
    static bool IsReturn(Vector2 currentPosition, Vector2 newPosition, Vector2 newPositionDirection) {
        Vector2 currentDirection = (newPosition - currentPosition).normalized;
        if(currentDirection.y == 0) {
            if(currentDirection.x == -newPositionDirection.x) {
                return true;
            }else {
                return false;
            }
        }else {
            return false;
        }
    }

    void GameContinueHandler() {
        useContinue = true;
    }

    /// <summary>
    /// Outside the tutorial, the first death shows the Continue panel. Once the continue event has
    /// set useContinue, the next death publishes game over. In tutorial scenes every death shows
    /// the Death panel.
    /// </summary>
    public static void CheckGameOver(string type, GameObject currentObject) {
        if (!SceneManager.GetActiveScene().name.Contains("tutorial")) {
            if (useContinue == true) {
                EventGameOver.Publish(type, currentObject);
            } else {
                EventShowInterfacePanel.Publish(Interface.Panels.Continue);
            }
        } else {
            EventShowInterfacePanel.Publish(Interface.Panels.Death);
        }
    }

    public static void AddCats(int count) {
        cats += count;
        // Compared with GlobalManager.GetPlayerCats after every addition, and the stored best is
        // updated whenever the run total passes it.
        if (cats > GlobalManager.GetPlayerCats()) {
            EventShowInterfacePanel.Publish(Interface.Panels.Record);
            GlobalManager.ChangePlayerCats(cats);
        }
    }

    public static void AddTablets(int count) {
        tablets += count;
        // Passes only the increment to GlobalManager, while the run total is kept in tablets.
        GlobalManager.ChangePlayerTablets(count);
    }

    public static void AddTile(int count) {
        tiles += count;
    }

    public static int GetCats() {
        return cats;
    }

    public static int GetTablets() {
        return tablets;
    }

    public static int GetTiles() {
        return tiles;
    }

    /// <summary>
    /// Returns 1 if a continue was used in this run and 0 otherwise.
    /// </summary>
    public static int GetUseContinue() {
        if (useContinue) {
            return 1;
        } else {
            return 0;
        }
    }
}

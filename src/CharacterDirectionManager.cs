/*
 * Decides, each time the check-direction event fires for a collider and a character, what the
 * character does next on the tile grid: it falls, it stops at a border, or it takes a new
 * direction. The handler finds the Cell above the collider and probes the tile one step away in
 * candidate directions with intersection tests against named objects: "floor_inside" and "tile_"
 * count as ground, "border_h" and "border_v" count as walls. A new direction goes out through
 * NewDirectionPublish together with the cell's parent object. Falls and border hits go straight to
 * FSMManager as character events. The handler is subscribed only while the component is enabled.
 */
using UnityEngine;

public class CharacterDirectionManager : MonoBehaviour
{
    private void OnEnable()
    {
        EventCheckDirection.OnCheckDirectionEvent += CheckDirectionHandler;
    }

    private void OnDisable()
    {
        EventCheckDirection.OnCheckDirectionEvent -= CheckDirectionHandler;
    }
    
    /// <summary>
    /// The checks run in priority order. With no ground under the current cell the character falls.
    /// A cell with its own direction wins over the character's direction. Otherwise the character
    /// keeps its direction if there is ground ahead. With no ground ahead it turns back, or, when
    /// heading down, it tries its look direction, then the opposite side, and falls if neither
    /// works.
    /// </summary>
    private void CheckDirectionHandler(GameObject collider, GameObject character)
    {
        // GetComponentInParent searches the collider's own object before its ancestors, and a null
        // result leads to the error branch at the end.
        var currentCell = collider.transform.GetComponentInParent<Cell>();
        
        // Both fallback values are read only inside the non-null branch, so Vector2.zero never
        // reaches the probes.
        var currentCellNewDirection = currentCell != null ? currentCell.GetDirection() : Vector2.zero;

        var currentCellPosition = currentCell != null ? (Vector2)currentCell.transform.position : Vector2.zero;

        if (currentCell != null)
        {
            // This tests the cell's own position, so a cell with no floor or tile overlapping it
            // starts a fall before any direction is considered.
            if (IsCurrentPositionEmpty(currentCellPosition))//1
            {
                FSMManager.PublishCharacterEvent(Events.Types.CharacterStartFall, character.GetComponent<CharacterFSMManager>());
                print("1 direction");
            }
            else if (currentCell.HasDirection())//2
            {
                // The cell's direction is taken only when the tile it points to is not a border;
                // otherwise the character stops with a touch-border event instead of falling back
                // to its own direction.
                if (IsDirectionPositionEnable(currentCellPosition, currentCellNewDirection))//3
                {
                    NewDirectionPublish(currentCellNewDirection, character, collider);
                }
                else//4
                {
                    print("4 direction");
                    FSMManager.PublishCharacterEvent(Events.Types.CharacterTouchBorder, character.GetComponent<CharacterFSMManager>());
                }
            }
            else//5
            {
                print("5 direction");
                // From here on the character's stored direction, not the cell's, drives the
                // choice.
                var _direction = CharacterParameters.GetCurrentDirection();

                // There is ground ahead, so the character continues the same way unless that tile
                // is a border.
                if (IsDirectionPositionHasPlatform(currentCellPosition, _direction))//6
                {
                    print("6 direction");
                    if (IsDirectionPositionEnable(currentCellPosition, _direction))//7
                    {
                        NewDirectionPublish(_direction, character, collider);
                        print("7 direction");
                    }
                    else//8
                    {
                        print("8 direction");
                        FSMManager.PublishCharacterEvent(Events.Types.CharacterTouchBorder, character.GetComponent<CharacterFSMManager>());
                    }
                }
                else if (!IsDirectionPositionEnable(currentCellPosition, _direction))
                {
                    // There is no ground ahead and a border stands there, so the character stops
                    // instead of turning.
                    FSMManager.PublishCharacterEvent(Events.Types.CharacterTouchBorder, character.GetComponent<CharacterFSMManager>());
                }
                else//9
                {
                    print("9 direction");
                    // There is no ground ahead and no border. A character heading down looks
                    // sideways; any other direction is reversed.
                    if (_direction == Vector2.down)//10
                    {
                        print("10 direction");
                        var check = false;

                        var newDirectionGaveResult = false;

                        // The look direction is probed first and its negation second. For example,
                        // looking right (1,0) checks one tile to the right, then one tile to the
                        // left (-1,0).
                        var tempDirection = CharacterParameters.GetCurrentLookDirection();

                        if (IsDirectionPositionHasPlatform(currentCellPosition, tempDirection))//11
                        {
                            print("11 direction");
                            if (IsDirectionPositionEnable(currentCellPosition, tempDirection))//12
                            {
                                print("12 direction");
                                NewDirectionPublish(tempDirection, character, collider);

                                print("22");

                                newDirectionGaveResult = true;
                            }
                            else//13
                            {
                                print("13 direction");
                                check = true;
                                print("ololo");
                            }
                        }
                        else//14
                        {
                            print("14 direction");
                            var _tempDirection = -tempDirection;
                            if (IsDirectionPositionHasPlatform(currentCellPosition, _tempDirection))//15
                            {
                                print("15 direction");
                                if (IsDirectionPositionEnable(currentCellPosition, _tempDirection))//16
                                {
                                    print("16 direction");
                                    NewDirectionPublish(_tempDirection, character, collider);

                                    print("32");

                                    newDirectionGaveResult = true;
                                }
                                else//17
                                {
                                    print("17 direction");
                                    check = true;
                                    print("ololo 2");
                                }
                            }
                            else
                            {
                                print("ololo 3");
                            }
                        }

                        // Every path that did not publish a new direction ends in a fall. This
                        // includes a side tile with ground that is a border, and no ground on
                        // either side.
                        if (!newDirectionGaveResult)
                        {
                            print("fall 1");
                            FSMManager.PublishCharacterEvent(Events.Types.CharacterStartFall, character.GetComponent<CharacterFSMManager>());
                        }
                        else
                        {
                            print("ololo 4");
                        }
                    }
                    else//18
                    {
                        print("18 direction");
                        // This reverses a sideways move; for example, right (1,0) becomes left
                        // (-1,0).
                        Vector2 _tempDirection = -_direction;
                        if ((IsDirectionPositionHasPlatform(currentCellPosition, _tempDirection)))//19
                        {
                            print("19 direction");
                            if ((IsDirectionPositionEnable(currentCellPosition, _tempDirection)))//20
                            {
                                NewDirectionPublish(_tempDirection, character, collider);

                                print("3");
                            }
                            else//21
                            {
                                print("20 direction");
                                FSMManager.PublishCharacterEvent(Events.Types.CharacterTouchBorder, character.GetComponent<CharacterFSMManager>());
                            }
                        }
                        else
                        {
                            // There is no ground behind either, so the current direction is
                            // published again unchanged.
                            NewDirectionPublish(_direction, character, collider);

                            print("4");
                        }
                    }
                }
            }
        }
        else
        {
            print("null " + collider.name);
            // This is reached only when no Cell was found on the collider or its ancestors.
            EventSetError.Publish("null cell");
        }
    }

    /// <summary>
    /// Maps exactly right, left and down to the matching SetDirectory events, so up, zero or any
    /// other vector publishes nothing. The object passed along is the parent of the given collider
    /// object, so that object must have a parent.
    /// </summary>
    private void NewDirectionPublish(Vector2 direction, GameObject character, GameObject cell)
    {
        var _character = character.GetComponent<CharacterFSMManager>();

        if (direction == Vector2.right)
        {
            FSMManager.PublishCharacterEventWithObject(Events.Types.SetDirectoryRight, _character, cell.transform.parent.gameObject);
        }
        else if (direction == Vector2.left)
        {
            FSMManager.PublishCharacterEventWithObject(Events.Types.SetDirectoryLeft, _character, cell.transform.parent.gameObject);
        }
        else if (direction == Vector2.down)
        {
            FSMManager.PublishCharacterEventWithObject(Events.Types.SetDirectoryDown, _character, cell.transform.parent.gameObject);
        }
    }

    private bool IsCurrentPositionEmpty(Vector2 cellPosition)
    {
        // The point counts as empty only when neither "floor_inside" nor "tile_" intersects it.
        if (Common.Methods.IsIntersect(cellPosition, "floor_inside")
            || Common.Methods.IsIntersect(cellPosition, "tile_"))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private bool IsDirectionPositionHasPlatform(Vector2 cellPosition, Vector2 direction)
    {
        // The probe point lies one tile away. For example, a cell at (2,3), direction (1,0) and
        // tile size (0.5,0.5) give (2.5,3). The "h" tile size is used for both axes.
        var newPos = new Vector2(cellPosition.x + direction.x * TileManager.GetTileSize("h").x,
                                            cellPosition.y + direction.y * TileManager.GetTileSize("h").y);

        if (Common.Methods.IsIntersect(newPos, "floor_inside")
            || Common.Methods.IsIntersect(newPos, "tile_"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsDirectionPositionEnable(Vector2 cellPosition, Vector2 direction)
    {
        var newPos = new Vector2(cellPosition.x + direction.x * TileManager.GetTileSize("h").x,
                                            cellPosition.y + direction.y * TileManager.GetTileSize("h").y);

        // "Enable" here means only that no border is present; ground is checked separately by
        // IsDirectionPositionHasPlatform.
        if (Common.Methods.IsIntersect(newPos, "border_h") || Common.Methods.IsIntersect(newPos, "border_v"))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}

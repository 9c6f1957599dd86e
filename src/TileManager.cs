/*
 * Spawns pooled vertical or horizontal tiles of the current skin where the create event asks,
 * spending a shared tile budget that refills by one every 0.7 seconds up to 30. Static fields
 * expose the last tile position, the remaining count and the tile sizes to other classes. On a
 * change event a vertical tile at a cell is replaced by a horizontal one, and a skin change
 * recycles all tiles before picking the new prefabs and pooling them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileManager : MonoBehaviour {

    public GameObject[] tiles_v;
    public GameObject[] tiles_h;
    public GameObject tile_v, tile_h;

    public Transform tilesParent;
    /// <summary>
    /// These statics are shared by all instances, so each Awake overwrites them.
    /// </summary>
    private static Vector3 tilePosition;
    private static Vector2 tile_v_Size = Vector2.zero;
    private static Vector2 tile_h_Size = Vector2.zero;
    private static int tileCreateCount = 50;

    /// <summary>
    /// tileCount is the budget: it starts at 30, drops by one per created tile and refills to at
    /// most 30.
    /// </summary>
    private static int tileCount, startTileCount = 30, maxTileCount = 30;
    private static float timeTileCountAdd = 0.7f;
    
    private GridManager levelManager;

    void Awake()
    {
        SetTileSkin();
        // Sizes come from the colliders of the prefabs chosen by SetTileSkin, so they match the
        // current skin.
        tile_v_Size = tile_v.GetComponent<BoxCollider2D>().size;
        tile_h_Size = tile_h.GetComponent<BoxCollider2D>().size;
        tileCount = startTileCount;
        levelManager = GetComponentInParent<GridManager>();
        // The first refill comes 0.7 s after Awake; from an empty budget, refilling all 30 takes
        // 30 × 0.7 = 21 s.
        InvokeRepeating("AddTile", timeTileCountAdd, timeTileCountAdd);
    }

    void SetTileSkin()
    {
        // The inspector prefab is kept only when the skin's array slot holds null.
        tile_v = tiles_v[GlobalManager.GetCurrentTileSKin()] ?? tile_v;
        tile_h = tiles_h[GlobalManager.GetCurrentTileSKin()] ?? tile_h;
        tile_v.CreatePool(tileCreateCount);
        tile_h.CreatePool(tileCreateCount);

        tile_v.GetComponent<Tile>().SetTileType("tile_v");
        tile_h.GetComponent<Tile>().SetTileType("tile_h");
    }

    void OnEnable()
    {
        EventCreateTile.OnCreateTileEvent += CreateTileCheck;
        EventSetFloorTiles.OnSetFloorTilesEvent += SetFloorTiles;
        EventChangeTile.OnChangeTileEvent += ChangeTile;

        EventChangeTileSkin.OnChangeTileSkinEvent += ChangeTileSkinHandler;
    }

    void OnDisable()
    {
        EventCreateTile.OnCreateTileEvent -= CreateTileCheck;
        EventSetFloorTiles.OnSetFloorTilesEvent -= SetFloorTiles;
        EventChangeTile.OnChangeTileEvent -= ChangeTile;

        EventChangeTileSkin.OnChangeTileSkinEvent -= ChangeTileSkinHandler;
    }

    void ChangeTileSkinHandler()
    {
        // Active tiles of the old skin are recycled before the prefabs are swapped, so none of
        // them stay in the scene.
        tile_v.RecycleAll();
        tile_h.RecycleAll();
        SetTileSkin();
    }

    public static Vector3 GetCurrentTilePosition()
    {
        return tilePosition;
    }

    public static int GetCurrentTileCount()
    {
        return tileCount;
    }

    public static int GetStartTileCount()
    {
        return startTileCount;
    }

    public static Vector2 GetTileSize(string type)
    {
        // Only "v" and "h" are recognised; any other string returns Vector2.zero.
        if (type == "v")
        {
            return tile_v_Size;
        }
        else if (type == "h")
        {
            return tile_h_Size;
        }
        return Vector2.zero;
    }

    public static bool IsTileAvailable()
    {
        if (tileCount > 0)
        {
            return true;
        }
        return false;
    }

    void CreateTileCheck(Vector3 position, Vector2 direction, Cell cell)
    {
        if (tileCount > 0)
        {
            // The direction must equal a unit axis exactly; any other vector spawns nothing and
            // spends no tile.
            if (direction == Vector2.down || direction == Vector2.up)
            {
                CreateTile(tile_v, position, cell);
            }
            else if (direction == Vector2.left || direction == Vector2.right)
            {
                CreateTile(tile_h, position, cell);
            }
        }
    }

    void CreateTile(GameObject tile, Vector3 position, Cell cell)
    {
        // The prefab's z replaces the caller's, so every tile keeps the prefab's depth.
        position.z = tile.transform.position.z;
        GameObject spawnTile = tile.Spawn(position);
        tilePosition = position;
        // The count is decremented before the event is published, so listeners get the remaining
        // count; the check in CreateTileCheck keeps it from going below zero on this path.
        tileCount--;
        EventAddTile.Publish(tileCount);
        // A null cell still spawns and counts a tile, just without attaching it to a cell.
        if (cell != null)
        {
            cell.SetTile(spawnTile.GetComponent<Tile>());
        }
        spawnTile.GetComponent<Tile>().CreateAnim();
        spawnTile.transform.parent = tilesParent;
        GameManager.AddTile(1);
    }

    void AddTile()
    {
        // With tileCount at 29 one call raises it to 30; later calls change nothing until a tile
        // is spent.
        if (tileCount < maxTileCount)
        {
            tileCount++;
            EventAddTile.Publish(tileCount);
        }
    }

    void SetFloorTiles(List<GameObject> cells)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            // Every cell is given the Tile component of the horizontal prefab itself, not a
            // spawned copy.
            cells[i].GetComponent<Cell>().SetTile(tile_h.GetComponent<Tile>());
        }
    }

    void ChangeTile(Cell cell)
    {
        Vector3 pos = cell.transform.position;
        // Replacing a tile spends no budget and does not update tilePosition or GameManager.
        GameObject tileToChange = Common.Methods.GetIntersectObject(pos, "tile_v");
        if (tileToChange != null)
        {
            Tile tile = tileToChange.GetComponent<Tile>();
            tile.RecycleFunction();
            GameObject tileCreated = tile_h.Spawn(new Vector3(pos.x, pos.y, tile_h.transform.position.z));
            tileCreated.GetComponent<Tile>().ChangeAnim();
            if (cell != null)
            {
                cell.SetTile(tileCreated.GetComponent<Tile>());
            }
        }
    }

    void ContinueHandler()
    {
        for (int i = 0; i < tilesParent.childCount; i++)
        {
            tilesParent.GetChild(i).Recycle();
        }
    }
}

/*
 * Builds the play-field grid when the scene starts. Awake sizes the field from the "v" tile size,
 * resets the static border counters, creates object pools and then runs GenerateGrid, which spawns
 * numbered cells and the side and top borders around them. Cells and the top borders are spaced by
 * the smaller of the two tile sizes. Field bounds and the lowest-border-row state are static, so
 * other classes read them through the static getters and advance them with AddLastBorderPosition
 * and AddLastBorderNumber.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GridManager : MonoBehaviour 
{
    //Min/Max borders coefficients
    public int MIN_X_COEFFICIENT = 20;
    public int MIN_Y_COEFFICIENT = 30;
    public int MAX_X_COEFFICIENT = 20;
    public int MAX_Y_COEFFICIENT = 7;
    
    //Cells
    public GameObject line_v;
    public GameObject line_h;
    public GameObject cell;
    public GameObject border_v_down;
    public GameObject border_v_up;
    public GameObject border_h_left;
    public GameObject border_h_right;
    public Transform cellsParent;
    public Transform bordersParent;

    //Borders position
    static Vector2 minBorder = new Vector2(-12f, -6.3f);
    static Vector2 maxBorder = new Vector2(12f, 6.3f);

    //Borders infinity
    static int lastBorderNumber = 0;
    static float lastBorderPosition = 0f;
    static float borderSize;

    void Awake() {
        minBorder = new Vector2(-TileManager.GetTileSize("v").x * MIN_X_COEFFICIENT
                                , -TileManager.GetTileSize("v").y * MIN_Y_COEFFICIENT);
        maxBorder = new Vector2(TileManager.GetTileSize("v").x * MAX_X_COEFFICIENT
                                , TileManager.GetTileSize("v").y * MAX_Y_COEFFICIENT);

        // Height of one horizontal border, which is the step between border rows.
        borderSize = border_h_left.GetComponent<BoxCollider2D>().size.y;
        // Static fields keep their values across a scene reload, so they are reset here before
        // GenerateBorders counts rows again.
        lastBorderPosition = 0f;
        lastBorderNumber = 0;
        cell.CreatePool(1200);
        border_v_up.CreatePool(25);
        border_h_left.CreatePool(25);
        border_h_right.CreatePool(25);
        // Bottom borders are spawned only in tutorial scenes, so their pool is created only there.
        if (SceneManager.GetActiveScene().name.Contains("tutorial"))
            border_v_down.CreatePool(25);
        GenerateGrid();
    }

    public static Vector2[] GetBorders() {
        return new Vector2[] {minBorder, maxBorder};
    }

    public static Vector2 GetBordersDistance() {
        // With the default bounds (-12, -6.3) and (12, 6.3) this gives (24, 12.6).
        Vector2 distance = new Vector2(maxBorder.x - minBorder.x, maxBorder.y - minBorder.y);
        return distance;
    }

    #region Borders infinity methods

    /// <summary>
    /// Moves the stored row down by one border height, the same step GenerateBorders uses between
    /// rows.
    /// </summary>
    public static void AddLastBorderPosition() {
        lastBorderPosition -= borderSize;
    }

    public static void AddLastBorderNumber() {
        lastBorderNumber++;
    }

    public static float GetLastBorderPosition() {
        return lastBorderPosition;
    }

    public static int GetLastBorderNumber() {
        return lastBorderNumber;
    }

    public static float GetBorderSize() {
        return borderSize;
    }
    #endregion


    #region GridGeneration
    void GenerateGrid() {
        Vector2 cellSize = GetMinTileSize();                   //Cell size
        GenerateCell(cellSize);
        GenerateBorders(cellSize);
    }

    void GenerateVertical(Vector2 cellSize) {
        // Spawns line_v row by row from minBorder; each inner loop stops after the first x at or
        // past maxBorder.x.
        Vector2 start = minBorder;
        line_v.Spawn(start);
        while (start.y <= maxBorder.y) {
            while (start.x < maxBorder.x) {
                start = new Vector2(start.x + cellSize.x, start.y);
                line_v.Spawn(start);
            }
            start = new Vector2(minBorder.x, start.y + cellSize.y);
            if (start.y <=  maxBorder.y)
                line_v.Spawn(start);
        }
    }

     void GenerateHorizontal(Vector2 cellSize) {
        // Same walk as GenerateVertical with the axes swapped, going up each column before moving
        // right.
        Vector2 start = minBorder;
        line_h.Spawn(start);
        while (start.x <= maxBorder.x) {
            while (start.y < maxBorder.y) {
                start = new Vector2(start.x, start.y + cellSize.y);
                line_h.Spawn(start);
            }
            start = new Vector2(start.x + cellSize.x, minBorder.y);
            if (start.x <=  maxBorder.x)
                line_h.Spawn(start);
        }
    }

    void GenerateCell(Vector2 cellSize) {
        // Starts half a cell left of the field so that the first step lands on the first cell
        // centre. With minBorder.x = -2, maxBorder.x = 2 and a cell width of 1, the top row gets x
        // = -1.5, -0.5, 0.5 and 1.5.
        Vector2 cellPosition = new Vector2(minBorder.x - cellSize.x / 2, maxBorder.y - cellSize.y / 2);
        int[] number = {0, 0};
        while (cellPosition.y >= minBorder.y) {
            while (cellPosition.x + cellSize.x <= maxBorder.x) {
                cellPosition = new Vector2(cellPosition.x + cellSize.x, cellPosition.y);
                AddCell(number, cellPosition);
                number[1]++;
            }
            // Later rows start directly on the first centre, so that cell is spawned here and not
            // by the inner loop.
            cellPosition = new Vector2(minBorder.x + cellSize.x / 2, cellPosition.y - cellSize.y);
            if (cellPosition.y >= minBorder.y) {
                number[0]++;
                number[1] = 0;
                AddCell(number, cellPosition);
                number[1]++;
                // Stores the index and y of the newest row; the top row, which has index 0, is
                // never stored here.
                CellManager.SetLastNumber(number[0]);
                CellManager.SetLastPosition(cellPosition.y);
            }
        }
    }


    void AddCell(int[] number, Vector2 cellPosition) {
        GameObject newCell = cell.Spawn(cellPosition);
        Cell cellScript = newCell.GetComponent<Cell>();
        // Copies the array, because the caller keeps changing the shared counter after this call.
        int[] cellNumber = {number[0], number[1]};
        newCell.transform.parent = cellsParent;
        cellScript.SetNumber(cellNumber);
    }

    void GenerateBorders(Vector2 cellSize) {
        Vector2 borderSize_h = border_h_right.GetComponent<BoxCollider2D>().size;
        Vector2 borderSize_v = border_v_down.GetComponent<BoxCollider2D>().size;

        // The top pair of side borders sits half a border width outside each x bound, half a
        // border height above maxBorder.y, with number 0.
        Vector2 borderPosition = maxBorder + borderSize_h / 2;    //Initial position
        Vector2 verticalPosition = minBorder - borderSize_v / 2;  //Initial position
        GameObject newBorder = border_h_right.Spawn(borderPosition);
        GameObject newBorderLeft = border_h_left.Spawn(new Vector2(minBorder.x - borderSize_h.x / 2, borderPosition.y));
        newBorder.transform.parent = bordersParent;
        newBorderLeft.transform.parent = bordersParent;
        int borderNumber = 0;
        newBorder.GetComponent<Border>().SetNumber(borderNumber);
        newBorderLeft.GetComponent<Border>().SetNumber(borderNumber);
        
        // Top borders are placed one cell width apart along maxBorder.y, starting one cell to the
        // right of minBorder.x minus half a border width.
        while (verticalPosition.x <= maxBorder.x) {
            verticalPosition.x += cellSize.x;
            GameObject newBorderV = border_v_up.Spawn(new Vector3(verticalPosition.x, maxBorder.y + borderSize_v.y / 2, border_v_up.transform.position.z));
            newBorderV.transform.parent = bordersParent;
        }

        // The condition is tested before stepping down, so the last row can end up to one border
        // height below minBorder.y.
        while (borderPosition.y >= minBorder.y) {
            borderPosition.y -= borderSize_h.y;
            GameObject newBorderLeft1 = border_h_left.Spawn(new Vector3(minBorder.x - borderSize_h.x / 2, borderPosition.y, border_h_left.transform.position.z)); 
            GameObject newBorder1 = border_h_right.Spawn(new Vector3(maxBorder.x + borderSize_h.x / 2, borderPosition.y, border_h_right.transform.position.z));
            newBorderLeft1.transform.parent = bordersParent;
            newBorder1.transform.parent = bordersParent;
            borderNumber++;
            newBorderLeft1.GetComponent<Border>().SetNumber(borderNumber);
            newBorder1.GetComponent<Border>().SetNumber(borderNumber);
            // Leaves the static state at the lowest row, so code that later extends the borders
            // continues from there.
            lastBorderPosition = borderPosition.y;
            AddLastBorderNumber();
        }

        if (SceneManager.GetActiveScene().name.Contains("tutorial")) {
            verticalPosition = minBorder - borderSize_v / 2;
            while (verticalPosition.x <= maxBorder.x) {
                verticalPosition.x += cellSize.x;
                GameObject newBorderV = border_v_down.Spawn(new Vector3(verticalPosition.x, verticalPosition.y, border_v_up.transform.position.z));
                newBorderV.transform.parent = bordersParent;
            }
        }
    }

    public Vector2 GetMinTileSize()
    {
        Vector2 size_v = TileManager.GetTileSize("v");
        Vector2 size_h = TileManager.GetTileSize("h");
        // Takes each axis separately: "v" (1, 2) and "h" (2, 1) give (1, 1).
        Vector2 size = new Vector2(Mathf.Min(size_v.x, size_h.x), Mathf.Min(size_v.y, size_h.y));
        return size;
    }

    #endregion
}

/*
 * Builds one background tile per cell of a 0/1 map, and tells each tile which of its neighbours
 * are filled. GenerateByMapArr first destroys the previous tiles. It then transposes the map, pads
 * it with a ring of zeros into calcArray, and makes a GridInfo for each padded cell. Filled cells
 * are only marked full, while empty cells get edge flags and per-corner flag sets read from their
 * neighbours. GenerateAllGrids then instantiates the prefab for every GridInfo, hands the GridInfo
 * to the prefab's CellBgItem3 and places the tile under bgLayer. InitArray must set calcArray,
 * gridRow and gridCol before any neighbour lookup runs.
 */
using System.Collections.Generic;
using UnityEngine;
using SelbeRix;

public class CellBgController3 : MonoBehaviour
{
    /// <summary>
    /// Bit flags, so a corner can record any mix of the three cells touching it; the names fit the
    /// top-left corner, and for the other corners the same bits mark the cell in the same list
    /// slot.
    /// </summary>
    [System.Flags]
    public enum CornerDetail
    {
        None = 0,
        HasLeft = 1 << 0,
        HasTopLeft = 1 << 1,
        HasTop = 1 << 2,
    }

    public enum CornerPos
    {
        TopLeft,
        TopRight,
        BtmLeft,
        BtmRight,
    }

    /// <summary>
    /// Per-cell result of InitArray; x and y index the padded array, and the corner and edge fields
    /// are filled only for empty cells (value 0).
    /// </summary>
    public class GridInfo
    {
        public bool isFull;

        public int x;
        public int y;

        public CornerDetail topLeft;
        public CornerDetail topRight;
        public CornerDetail btmLeft;
        public CornerDetail btmRight;

        public bool hasTop;
        public bool hasBtm;
        public bool hasLeft;
        public bool hasRight;
    }

    public enum EdgePos
    {
        Top,
        Btm,
        Left,
        Right,
    }

    public GameObject prefab;

    public Transform bgLayer;

    public GameController gameController;

    /// <summary>
    /// Transposed map with a one-cell zero border on every side; 1 marks a filled cell.
    /// </summary>
    private int[,] calcArray;

    private GridInfo[,] allGrids;

    /// <summary>
    /// Size of calcArray with the border included; IsSafePos and the generation loop bound their
    /// indices with these.
    /// </summary>
    private int gridRow;
    private int gridCol;

    /// <summary>
    /// Every tile created since the last Clear, kept so Clear can destroy them.
    /// </summary>
    private List<GameObject> allGameObjects = new List<GameObject>();

    public void TestGenerateCharBg()
    {
        int[,] mapArr = new int[3,3]
        {
            {0,1,1},
            {0,1,1},
            {1,1,1},
        };

        GenerateByMapArr(mapArr);
    }

    /// <summary>
    /// Each call replaces the previous tiles: Clear runs first, then the map is transposed, padded
    /// and turned into GridInfo, and only then are tiles created.
    /// </summary>
    public void GenerateByMapArr(int[,] mapArr)
    {
        Clear();

        int[,] realMapArr = ConvertArray(mapArr);

        allGrids = InitArray(realMapArr);

        GenerateAllGrids();
    }

    /// <summary>
    /// Swaps the two axes, so a map of R rows and C columns becomes C by R and mapArr[2,0] lands at
    /// newArr[0,2]. Afterwards the first index is treated as x (left/right) and the second as y
    /// (down/up) by the neighbour lookups.
    /// </summary>
    private int[,] ConvertArray(int[,] mapArr)
    {
        int rowLen = mapArr.GetLength(0);
        int colLen = mapArr.GetLength(1);

        int[,] newArr = new int[colLen, rowLen];
        for (int i = 0; i < rowLen; i++)
        {
            for (int j = 0; j < colLen; j++)
            {
                newArr[j, i] = mapArr[i, j];
            }
        }
        return newArr;
    }

    private void GenerateAllGrids()
    {
        // InitArray returns null when it gets no map, and then there is nothing to build.
        if (allGrids == null)
        {
            return;
        }

        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridCol; j++)
            {
                // Border cells are included, so a 3x3 map produces 25 tiles.
                GenerateGridItem(allGrids[i, j]);
            }
        }
    }

    private void GenerateGridItem(GridInfo gridInfo)
    {
        // The prefab must carry a CellBgItem3 component; GetComponent returns null otherwise and
        // Init would throw.
        GameObject obj = Instantiate(prefab);

        CellBgItem3 gridItem = obj.GetComponent<CellBgItem3>();
        gridItem.Init(gridInfo);

        // SetParent keeps the world transform by default, so the scale is reset to one afterwards
        // and the position is set in bgLayer's local space.
        obj.transform.SetParent(bgLayer);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = GetLocalPos(gridInfo.x, gridInfo.y);

        this.allGameObjects.Add(obj);
    }

    private Vector3 GetLocalPos(int x,int y)
    {
        // Moves each tile one GridInterval left and down from the basicGrid position of its padded
        // index (x, y); padded indices run one ahead of the original map.
        float offset = Grid2D.GridInterval;
        Vector3 offfsetPos = new Vector3(-offset, -offset, 0);
        Vector3 pos = gameController.basicGrid.GetCell3DPositon(new Vec2(x,y), true);
        return pos + offfsetPos;
    }

    private GridInfo[,] InitArray(int[,] mapArr)
    {
        // Pads the map first, so gridRow and gridCol below count the border.
        this.calcArray = InitDataArray(mapArr);
        if (this.calcArray == null)
        {
            return null;
        }

        this.gridRow = this.calcArray.GetLength(0);
        this.gridCol = this.calcArray.GetLength(1);
        GridInfo[,] arr = new GridInfo[this.gridRow, this.gridCol];

        for (int i = 0, ilen = this.gridRow; i < ilen; i++)
        {
            
            for (int j = 0, jlen = this.gridCol; j < jlen; j++)
            {
                GridInfo item = new GridInfo();

                item.x = i;
                item.y = j;

                int value = calcArray[i, j];
                // Values other than 0 and 1 take neither branch and leave a GridInfo with isFull
                // false and no neighbour flags.
                if (value == 0)
                {
                    item.isFull = false;

                    // An empty cell gets a flag set for each corner, built from the three cells
                    // touching that corner, and one flag per side for the cell across that edge.
                    item.topLeft = GetCornerMatType(i, j, calcArray, CornerPos.TopLeft);
                    item.topRight = GetCornerMatType(i, j, calcArray, CornerPos.TopRight);
                    item.btmLeft = GetCornerMatType(i, j, calcArray, CornerPos.BtmLeft);
                    item.btmRight = GetCornerMatType(i, j, calcArray, CornerPos.BtmRight);

                    item.hasTop = GetEdgeMatType(i, j, calcArray, EdgePos.Top);
                    item.hasBtm = GetEdgeMatType(i, j, calcArray, EdgePos.Btm);
                    item.hasLeft = GetEdgeMatType(i, j, calcArray, EdgePos.Left);
                    item.hasRight = GetEdgeMatType(i, j, calcArray, EdgePos.Right);
                }
                else if (value == 1)
                {
                    item.isFull = true;
                }

                arr[i, j] = item;
            }
        }


        return arr;
    }

    /// <summary>
    /// True when the cell across the given side is filled: Top is j+1, Btm j-1, Left i-1, Right
    /// i+1. A neighbour outside the padded array counts as empty.
    /// </summary>
    private bool GetEdgeMatType(int i,int j,int[,] tempCalcArray,EdgePos pos)
    {
        bool result = false;

        Vec2 neighbour = new Vec2(i, j);
        switch (pos)
        {
            case EdgePos.Top:
                neighbour.y = j + 1;
                break;
            case EdgePos.Btm:
                neighbour.y = j - 1;
                break;
            case EdgePos.Left:
                neighbour.x = i - 1;
                break;
            case EdgePos.Right:
                neighbour.x = i + 1;
                break;
            default:
                break;
        }

        if (IsSafePos(neighbour.x, neighbour.y) && tempCalcArray[neighbour.x, neighbour.y] == 1)
        {
            result = true;
        }

        return result;
    }

    private CornerDetail GetCornerDetail(int i,int j,int[,] tempCalcArray,CornerPos pos)
    {
        CornerDetail result = CornerDetail.None;

        // For each corner the three touching cells are listed in a fixed order: side neighbour,
        // diagonal, other side neighbour. Slot 0 sets HasLeft, slot 1 HasTopLeft and slot 2
        // HasTop, whatever the corner. For example, TopRight with only (i, j+1) filled gives
        // HasLeft.
        List<Vec2> neighbourPoses = new List<Vec2>();
        switch (pos)
        {
            case CornerPos.TopLeft:
                neighbourPoses.Add(new Vec2(i - 1, j));
                neighbourPoses.Add(new Vec2(i - 1, j + 1));
                neighbourPoses.Add(new Vec2(i , j + 1));
                break;
            case CornerPos.TopRight:
                neighbourPoses.Add(new Vec2(i , j + 1));
                neighbourPoses.Add(new Vec2(i + 1, j + 1));
                neighbourPoses.Add(new Vec2(i + 1, j));
                break;
            case CornerPos.BtmLeft:
                neighbourPoses.Add(new Vec2(i - 1, j));
                neighbourPoses.Add(new Vec2(i - 1, j - 1));
                neighbourPoses.Add(new Vec2(i , j - 1));
                break;
            case CornerPos.BtmRight:
                neighbourPoses.Add(new Vec2(i + 1, j));
                neighbourPoses.Add(new Vec2(i + 1, j - 1));
                neighbourPoses.Add(new Vec2(i, j - 1));
                break;
            default:
                break;
        }

        for (int idx = 0, len = neighbourPoses.Count; idx < len; idx++)
        {
            if (IsSafePos(neighbourPoses[idx].x, neighbourPoses[idx].y) && tempCalcArray[neighbourPoses[idx].x, neighbourPoses[idx].y] == 1)
            {
                result |= GetCornerDetailType(idx);
            }
        }

        return result;
    }

    /// <summary>
    /// Maps slot index 0, 1 or 2 to its flag; any other index gives None.
    /// </summary>
    private CornerDetail GetCornerDetailType(int i)
    {
        CornerDetail result = CornerDetail.None;
        switch (i)
        {
            case 0:
                result = CornerDetail.HasLeft;
                break;
            case 1:
                result = CornerDetail.HasTopLeft;
                break;
            case 2:
                result = CornerDetail.HasTop;
                break;
            default:
                break;
        }
        return result;
    }

    private CornerDetail GetCornerMatType(int i, int j, int[,] tempCalcArray, CornerPos pos)
    {
        return GetCornerDetail(i, j, tempCalcArray, pos);
    }

    /// <summary>
    /// Bounds check against the padded size, so a lookup one step past the border returns false
    /// instead of indexing outside calcArray.
    /// </summary>
    private bool IsSafePos(int i,int j)
    {
        return i >= 0 && i < this.gridRow && j >= 0 && j < this.gridCol;
    }

    /// <summary>
    /// Copies the map into an array two larger on each axis, offset by one, so a 3x3 map becomes
    /// 5x5 with zeros all around; a null map yields null.
    /// </summary>
    private int[,] InitDataArray(int[,] mapArr)
    {
        if (mapArr == null)
        {
            return null;
        }

        int rowlen = mapArr.GetLength(0);
        int collen = mapArr.GetLength(1);
        int[,] newArr = new int[rowlen + 2, collen + 2];
        for (int i = 0, ilen = rowlen + 2; i < ilen; i++)
        {
            for (int j = 0, jlen = collen + 2; j < jlen; j++)
            {
                newArr[i, j] = 0;
            }
        }

        for (int i = 0, ilen = rowlen; i < ilen; i++)
        {
            for (int j = 0, jlen = collen; j < jlen; j++)
            {
                newArr[i + 1, j + 1] = mapArr[i, j];
            }
        }

        return newArr;
    }

    /// <summary>
    /// Destroys from the front of the list until it is empty; DestroyImmediate removes each object
    /// at once rather than at the end of the frame.
    /// </summary>
    public void Clear()
    {
        while (allGameObjects.Count > 0)
        {
            DestroyImmediate(allGameObjects[0]);
            allGameObjects.RemoveAt(0);
        }
    }
}

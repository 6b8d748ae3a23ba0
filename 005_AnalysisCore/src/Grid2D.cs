/*
 * Lays out the cells of a level map inside a UI RectTransform and turns cell coordinates into
 * positions. There are three layouts: a centred square grid with a fixed interval, a hexagon grid
 * whose rows are staggered by half a column, and anchor-based layouts that express a cell as a
 * fraction of Size measured from CenterAnchor. XCount and YCount drive every layout, and
 * Hori_GridOffset shifts the hexagon and simple layouts sideways. The methods that use the helper
 * transform write into a child RectTransform and read its position back, so Start must run before
 * them.
 */
using UnityEngine;
using SelbeRix.Utils;

[System.Serializable]
public class Grid2D : MonoBehaviour
{
    public const float GridSize = 250f;
    public const float GridInterval = 266;


    #region for hexagon part

    /// <summary>
    /// the value between two neighbor col
    /// only horizon
    /// </summary>
    public const float Interval_H = 245f;
    /// <summary>
    /// the value between two neighbor has one stag(for part of pipesand holdinprogress)
    /// only vertical
    /// </summary>
    public const float Interval_V = 199f;

    #endregion



    /// <summary>
    /// the offset of overall grid2D transform
    /// </summary>
    float _hori_GridOffset = 0;

    /// <summary>
    /// The horizontal bounds are used by GetPlayGroundScale to clamp the column count.
    /// </summary>
    public const int GRID_COUNT_HORIZON_MIN = 2;
    public const int GRID_COUNT_VERTICAL_MIN = 2;
    public const int GRID_COUNT_HORIZON_MAX = 7;
    public const int GRID_COUNT_VERTICAL_MAX = 7;

    
    #region transform UI2D

    /// <summary>
    /// In the hexagon layout this is a fraction of one column interval, but in
    /// GetCellPositionSimply it is a fraction of Size.x. For example, 0.5 moves hexagon cells 122.5
    /// units right.
    /// </summary>
    public float Hori_GridOffset
    {
        get { return _hori_GridOffset; }
        set { _hori_GridOffset = value; }
    }

    public RectTransform Rect {
        get
        {
           return this.GetComponent<RectTransform>();
        }
    }

    [SerializeField]
    private RectTransform _helperTransform;

    private RectTransform HelperTransform {
        get
        {
            return _helperTransform;
        }
    }
    
    /// <summary>
    /// Creates a child RectTransform when none was serialized, because the methods that place
    /// HelperTransform need it and would fail on a null field before this runs.
    /// </summary>
    void Start () {
        if (_helperTransform == null)
        {
            var t = new GameObject("_helper_transform", typeof(RectTransform));
            t.transform.SetParent(transform);
            _helperTransform = t.GetComponent<RectTransform>();
            if (_helperTransform == null)
            {
                _helperTransform = t.AddComponent<RectTransform>();
            }
        }

    }
    [SerializeField]
    private Vector2 _centerAnchor;
    public Vector2 CenterAnchor {
        get
        {
            return _centerAnchor;
        }
        set
        {
            _centerAnchor = value;
        }
    }

    [SerializeField]
    private Vector2 _size;
    public Vector2 Size {
        get
        {
            return _size;
        }
        set
        {
            _size = value;
        }
    }

    [SerializeField]
    private int _xCount = 1;    
    public int XCount {
        get
        {
            return _xCount;
        }
        set
        {
            _xCount = value;
        }
    }

    /// <summary>
    /// Width of one column as an anchor fraction. With _xCount 0 the float division yields infinity
    /// rather than throwing.
    /// </summary>
    float XIntervalAnchor
    {
        get
        {
            return 1f/_xCount;
        }
    }

    [SerializeField]
    private int _yCount = 1;    
    public int YCount {
        get
        {
            return _yCount;
        }
        set
        {
            _yCount = value;
        }
    }

    float YIntervalAnchor
    {
        get
        {
            return 1f / _yCount;
        }
    }

    public Vector3 GridScale {
        get
        {
            return Vector3.one;
        }
    }

    public Vector2 TriggerGridSize
    {
        get
        {
            return 240 * GridScale;
        }
    }
    #endregion

    public Vector2 cellSize 
	{
		get	{ return new Vector2(_size.x / _xCount, _size.y / _yCount); 
		}
	}

    /// <summary>
    /// DownLeft corner
    /// </summary>
    public Vector2 downleft
    {
        get { return GetCornerPosition(Position2D.DownLeft); }
    }


    /// <summary>
    /// DownRight corner
    /// </summary>
    public Vector2 downright
    {
        get { return GetCornerPosition(Position2D.DownRight); }
    }

    public Vector2 upleft
    {
        get { return GetCornerPosition(Position2D.UpLeft); }
    }


    /// <summary>
    /// UpRight corner
    /// </summary>
    public Vector2 upright
    {
        get { return GetCornerPosition(Position2D.UpRight); }
    }
    public void SetGrid2D(int x, int y)
    {
        this._xCount = x;
        this._yCount = y;
    }
    /// <summary>
    /// Only the column count picks the scale. It is clamped to 2..7 and used as an index into the
    /// table, so 2 or 3 columns keep 1, while 4, 5, 6 and 7 give 0.8, 0.7, 0.6 and 0.5. A value of
    /// 9 clamps to 7 and gives 0.5, and entries 0 and 1 are never reached.
    /// </summary>
    public Vector3 GetPlayGroundScale()
    {
        int scaleIndex  = Mathf.Clamp(_xCount, GRID_COUNT_HORIZON_MIN, GRID_COUNT_HORIZON_MAX);
        float[] scale = new float[8] { 1f, 1f,1f,1f , 0.8f, 0.7f, 0.6f, 0.5f };
        Debugger.LogDFormat("-------------LevelMapSize<{0},{1}> scale:{2}----------------", _xCount, _yCount, scale[scaleIndex]);
        return new Vector3(scale[scaleIndex], scale[scaleIndex], scale[scaleIndex]);
    }

    private Vector2 GetCellPositon(int xID, int yID)
    {
        Vector2 anchor = GetCellAnchor(xID, yID);
        return MathUtils2D.AnchorConvert(Size, CenterAnchor, anchor);
    }

    /// <summary>
    /// just get the pos before applying scale(overall level map adjustment)
    /// </summary>
    public Vector3 GetCell3DPositon(Vec2 coordinate,bool local = true)
    {
        if (local)
        {
            return GetCellPosBeforeScaleHexa(coordinate, local);
        }
        else
        {
            return GetCellPosBeforeScaleHexa(coordinate, false);
        }        
    }

    public Vector3 GetCellPosBeforeScale(Vec2 coordinate)
    {
        // Centres the grid on the origin: with _xCount 3, columns 0, 1 and 2 land at -266, 0 and
        // 266. The division is done in float, so even counts give half steps; for example, 4
        // columns start at -399.
        float x = GridInterval * (-1f * (_xCount - 1) / 2 + coordinate.x);
        float y = GridInterval * (-1f * (_yCount - 1) / 2 + coordinate.y);

        return new Vector3(x, y, 0);
    }
    /// <summary>
    /// Calculate the pos,normal cfg should be used
    /// </summary>
    public Vector3 GetCellPositionSimply(Vec2 coordinate, bool local = true)
    {

        // The cell centre is taken as a fraction of XCount on both axes, then scaled by Size.x and
        // shifted by half of Size so it is measured from the middle. For example, XCount 4 and
        // coordinate (1,2) give anchor (0.375, 0.625).
        Vector2 anchor = new Vector2((coordinate.x + 0.5f) / XCount, (coordinate.y + 0.5f) / XCount);
        Vector2 pos = new Vector2(Size.x * anchor.x, Size.x * anchor.y) - Size / 2;

        pos.x += _hori_GridOffset * Size.x;
        HelperTransform.anchoredPosition = pos;
        if (local)
        {
            return HelperTransform.localPosition;
        }
        else
        {
            return HelperTransform.position;
        }
    }

 

    /// <summary>
    /// for general level map, get pos of Cell with Hexa len, this is the same with pos cfg of Special Type(should get rid of)
    /// </summary>
    public Vector3 GetCellPosBeforeScaleHexa(Vec2 coordinate, bool local = true)
    {        
        //calc offset corrdinate first(about coordinate['s start])
        Vector2 anchor = new Vector2(coordinate.x + 0.5f - XCount / 2f, coordinate.y + 0.5f - YCount / 2f);
        // Example with XCount 4: column 0 gives anchor x of -1.5, so x is -367.5 before the row
        // stagger. Rows step 199 apart.
        Vector2 pos = new Vector2(anchor.x * Interval_H, anchor.y * Interval_V);
        //for vertical, add 61.25,HexaWidth
        if (coordinate.y % 2 == 0)
        {
            // Even rows move left and odd rows move right by 61.25, so neighbouring rows are
            // offset by 122.5, which is half of Interval_H.
            pos.x -= 61.25f;
        }
        else
        {
            pos.x += 61.25f;
        }

        pos.x += Hori_GridOffset * Interval_H;



        // When local is true, the grid-space point is returned with z 0; otherwise TransformPoint
        // converts it to world space through this object's transform.
        return local ? (Vector3)pos : transform.TransformPoint(pos);
    }

    Vector3 GetCell3DPositon(int xID, int yID, bool local)
	{
		Vector2 anchor = GetCellAnchor(xID, yID);
        Vector2 pos = MathUtils2D.AnchorConvert(Size, CenterAnchor, anchor);		
		HelperTransform.anchoredPosition = pos;
        if (local)
        {
            return HelperTransform.localPosition;
        }
        else
        {
            return HelperTransform.position;
        }

    }


    /// <summary>
    /// Returns a corner's offset from CenterAnchor in Size units. For example, CenterAnchor (0.5,
    /// 0.5) and Size (1000, 800) put DownLeft at (-500, -400).
    /// </summary>
    public Vector2 GetCornerPosition(Position2D target)
    {
        return MathUtils2D.AnchorConvert(Size, CenterAnchor, target);
    }

    Vector2 GetCellAnchor(int xID, int yID)
    {
        return new Vector2(XIntervalAnchor * (xID + 0.5f), YIntervalAnchor * (yID + 0.5f));
    }

    // cal the overlappt total offset, then move the overlapped_grid into 
    //the correct pos(seamless)
    //only support x,y count a 0 mapid
    public static void CellOverlap(Grid2D fixed_grid, Grid2D relocating_grid, int overlapped_cell_x, int overlapped_cell_y)
    {
        Vector2 fixed_pos = fixed_grid.Rect.anchoredPosition;
        relocating_grid.Rect.anchoredPosition = fixed_pos;
        Vector2 relative_total_offset = fixed_grid.GetCellPositon(overlapped_cell_x, overlapped_cell_y) - relocating_grid.GetCellPositon(overlapped_cell_x, overlapped_cell_y);
        // Afterwards, the relocating grid's position plus its cell offset equals the fixed grid's
        // position plus its cell offset, so the named cell lines up in both grids. This is
        // meaningful when both Rects share a parent and anchors.
        relocating_grid.Rect.anchoredPosition += relative_total_offset;
    }
}

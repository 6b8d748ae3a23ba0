/*
 * Turns a 0/1 hex map into one outline polygon and hands it to DrawPolyMesh. GenerateByMapArr
 * resets the mesh and copies the map with an extra empty column. It then builds a lattice of Point
 * vertices, four lattice rows for every two hex rows, and links each vertex to its up to three
 * neighbouring vertices. Links whose two adjacent cells are both filled or both empty are cut, so
 * only outline edges stay, and points left with no links are dropped. A walk from the first Down
 * vertex follows the remaining links. The visited vertices become positions from basicGrid hex
 * cell centres plus per-vertex nudges, and that ordered loop becomes the mesh outline.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using SelbeRix;

public class CellBgController4 : CellBgControllerBase
{
    /// <summary>
    /// Vertex orientation in the lattice: even lattice rows are Y_Type and odd rows Y_FlipType, and
    /// each orientation links to a different set of three neighbours.
    /// </summary>
    public enum PointType
    {
        None,
        Y_Type,
        Y_FlipType,
    }

    /// <summary>
    /// The six vertices of a pointy-topped hex cell; GetPoint moves from the cell centre to the
    /// vertex named here.
    /// </summary>
    public enum PointPos
    {
        None = -1,
        Down,
        DownLeft,
        TopLeft,
        Top,
        TopRight,
        DownRight,
    }

    /// <summary>
    /// A lattice vertex: i and j are its lattice row and column, while convertCoor and convertPos
    /// name the hex cell and the corner of that cell it stands for.
    /// </summary>
    public class Point
    {
        public int i, j;

        public PointType pointType;
        /// <summary>
        /// Neighbouring vertices still linked to this one; links are both added and cut on both
        /// ends.
        /// </summary>
        public List<Point> connectPoints;

        private const string POINT_FMT = "({0},{1})";

        public Vec2 convertCoor;
        public PointPos convertPos;

        public bool choosed;

        public Point(int i,int j,PointType pointType)
        {
            this.i = i;
            this.j = j;

            this.pointType = pointType;

            this.convertCoor = null;

            this.connectPoints = new List<Point>();

            this.choosed = false;
        }

        /// <summary>
        /// Ignores a point that is already linked, so adding the same link from both ends keeps one
        /// entry.
        /// </summary>
        public void AddConnectPoint(Point p)
        {
            if (!this.connectPoints.Contains(p))
            {
                this.connectPoints.Add(p);
            }
        }

        public void RemoveConnectPoint(Point p)
        {
            if (this.connectPoints.Contains(p))
            {
                this.connectPoints.Remove(p);
            }
        }

        public bool HasConnectPoint()
        {
            return connectPoints.Count > 0;
        }

        public void SetConvertPoint(Vec2 vec,PointPos pointPos)
        {
            this.convertCoor = vec;
            this.convertPos = pointPos;
        }

        /// <summary>
        /// Takes the first remaining link and removes it from both points, so the walk can never
        /// step back along the edge it just used; returns null once no link is left.
        /// </summary>
        public Point ChooseNext()
        {
            if (connectPoints.Count > 0)
            {
                Point p = connectPoints[0];

                connectPoints.Remove(p);
                p.RemoveConnectPoint(this);

                return p;
            }

            return null;
        }

        /// <summary>
        /// Lists the point and its remaining links, e.g. "Cur:(4,2) Type:Y_Type -&gt;
        /// Connect:(5,3),(3,2)".
        /// </summary>
        public override string ToString()
        {
            string resStr = string.Empty;
            for (int i = 0, len = connectPoints.Count; i < len; i++)
            {
                resStr += string.Format(POINT_FMT, connectPoints[i].i, connectPoints[i].j);

                if (i != len -1)
                {
                    resStr += ",";
                }
            }

            return string.Format("Cur:{0} Type:{2} -> Connect:{1}",
                string.Format(POINT_FMT, i, j),
                resStr,
                pointType);
        }
    }

    public LineRenderer lineRender;

    public GameController gameController;

    public DrawPolyMesh polyMesh;

    /// <summary>
    /// Lattice of vertices, CalcGridRow by CalcGridCol; after pruning, entries with no links are
    /// null.
    /// </summary>
    private Point[,] calcPointsArray;

    // 原始数据
    private int[,] origArray;

    // 原始数据行数
    private int gridRow;
    // 原始数据列数
    private int gridCol;

    // 计算数据行数
    public static int CalcGridRow { get; private set; }
    // 计算数据列数
    public static int CalcGridCol { get; private set; }
    
    //单位
    private float Interval_H = Grid2D.Interval_H;
    /// <summary>
    /// Both spacings are read from Grid2D again in InitDatas, so the values set here only hold
    /// until the first generation.
    /// </summary>
    private float Interval_V = Grid2D.Interval_V;

    /// <summary>
    /// Hex circumradius, from centre to vertex, derived from Interval_H in InitDatas.
    /// </summary>
    private float radius;

    //sin30
    private readonly float SIN_30 = Mathf.Sin(30 * Mathf.Deg2Rad);
    //cos30
    private readonly float COS_30 = Mathf.Cos(30 * Mathf.Deg2Rad);

    //半径偏移量
    private const float Offset_Radius = 12f;
    //左侧偏移量
    private const float Offset_Graphic_Left = 3f;
    //上侧偏移量
    private const float Offset_Graphic_Top = 3f;
    //竖线偏长
    private const float LongFactio = 1.2f;

    /// <summary>
    /// Nudges that GetPoint adds to outline vertices, built from Offset_Radius 12 and the left and
    /// top graphic offsets of 3. For example, Offset_DownRight is about (10.39, -6) and
    /// Offset_TopLeft about (-13.39, 9).
    /// </summary>
    private readonly Vector3 Offset_DownRight = new Vector3(Offset_Radius * Mathf.Cos(30 * Mathf.Deg2Rad),
        -Offset_Radius * Mathf.Sin(30 * Mathf.Deg2Rad));
    /// <summary>
    /// Vertical nudges are 1.2 times longer: Offset_Down is (0, -1.2*12 + 3) = (0, -11.4) and
    /// Offset_Top is (-3, 17.4).
    /// </summary>
    private readonly Vector3 Offset_Down = new Vector3(0,
        -LongFactio * Offset_Radius + Offset_Graphic_Top);
    private readonly Vector3 Offset_DownLeft = new Vector3(-Offset_Radius * Mathf.Cos(30 * Mathf.Deg2Rad) - Offset_Graphic_Left,
        -Offset_Radius * Mathf.Sin(30 * Mathf.Deg2Rad) + Offset_Graphic_Top);
    private readonly Vector3 Offset_TopRight = new Vector3(Offset_Radius * Mathf.Cos(30 * Mathf.Deg2Rad),
        Offset_Radius * Mathf.Sin(30 * Mathf.Deg2Rad) + Offset_Graphic_Top);
    private readonly Vector3 Offset_Top = new Vector3(-Offset_Graphic_Left,
        LongFactio * Offset_Radius + Offset_Graphic_Top);
    private readonly Vector3 Offset_TopLeft = new Vector3(-Offset_Radius * Mathf.Cos(30 * Mathf.Deg2Rad) - Offset_Graphic_Left,
        Offset_Radius * Mathf.Sin(30 * Mathf.Deg2Rad) + Offset_Graphic_Top);
    /// <summary>
    /// Shorter vertical variants: Offset_Top_Short is (-3, 14.4) and Offset_Down_Short is (0,
    /// -6.3).
    /// </summary>
    private readonly Vector3 Offset_Top_Short = new Vector3(-Offset_Graphic_Left,
        1.2f * Offset_Radius);
    private readonly Vector3 Offset_Down_Short = new Vector3(0,
        -0.525f * Offset_Radius);

    /// <summary>
    /// Scale applied to every vertical move from cell centre to vertex in GetPoint; set in
    /// InitDatas.
    /// </summary>
    private float pressYFactor = 1;

    /// <summary>
    /// Outline positions in walk order, passed to the mesh.
    /// </summary>
    private List<Vector3> meshPathPosList = new List<Vector3>();

    private PointPos curPos;

    /// <summary>
    /// Must run before the lattice is built: GenerateCalcPointsArray sizes the lattice from
    /// origArray, and GetPoint reads radius and pressYFactor.
    /// </summary>
    private void InitDatas(int[,] mapArr)
    {
        gridRow = mapArr.GetLength(0);
        // One more column than the map; GetOrigArray leaves that column at zero, so cells in the
        // last map column have an empty column beside them in the array.
        gridCol = mapArr.GetLength(1) + 1;

        this.origArray = GetOrigArray(mapArr);

        this.calcPointsArray = null;

        Interval_H = Grid2D.Interval_H;
        Interval_V = Grid2D.Interval_V;
        // A regular hex with circumradius r is 2 r cos30 wide, so r = Interval_H / (2 cos30); e.g.
        // an Interval_H of 100 gives an r of about 57.7.
        this.radius = Interval_H / COS_30 / 2f;

        // Equals 1 when rows are 1.5 r apart: Interval_V = 1.5 r gives (1.5 r / 2 r) * 4/3 = 1.
        // Any other row spacing stretches or squashes every vertical vertex move by the same
        // ratio.
        this.pressYFactor = (Interval_V / (2 * radius)) * 4 / 3;

        // Drops the results of the last run; CalcPointMapList later replaces curPoint and
        // startPoint.
        this.pathList.Clear();
        this.meshPathPosList.Clear();

        this.runStepCount = 0;
    }

    /// <summary>
    /// Copies the map into a gridRow by gridCol array; the extra last column keeps its default 0.
    /// </summary>
    private int[,] GetOrigArray(int[,] mapArr)
    {
        int[,] mapDatas = new int[gridRow, gridCol];
        for (int i = 0, row = gridRow; i < row; i++)
        {
            for (int j = 0, col = gridCol - 1; j < col; j++)
            {
                mapDatas[i, j] = mapArr[i, j];
            }
        }

        return mapDatas;
    }

    public void TestGenerateCharBg()
    {
        int[,] mapArr = new int[3, 3]
        {
            {1,1,1},
            {0,1,1},
            {0,1,1},
        };

        GenerateByMapArr(mapArr);
    }

    /// <summary>
    /// Clear runs first, so a map with no filled cell stops after the mesh reset and never reaches
    /// SetPolyPoints.
    /// </summary>
    public override void GenerateByMapArr(int[,] mapArr)
    {
        Clear();

        InitDatas(mapArr);

        CalcPointMapList();
    }

    private void CalcPointMapList()
    {
        // Order matters: links must exist before pruning, and pruning nulls the points that
        // GetFirstPoint and the walk would otherwise visit.
        this.calcPointsArray = GenerateCalcPointsArray(this.origArray);
        InitConnectPoints();
        CalcAndRemoveNotConnectPoints();

        startPoint = GetFirstPoint();
        // A map with no filled cell leaves no outline point: nothing to walk or draw.
        if (startPoint == null)
        {
            return;
        }
        curPoint = startPoint;

        // Only the outline loop that contains startPoint is reached by following links, so any
        // other loop in the map is not drawn.
        StartRun();

        ConvertPoints();
        DrawShape();
    }

    private void ConvertPoints()
    {
        // Skips the last path entry: the walk ends by stepping back onto startPoint, which is
        // already first in pathList.
        for (int i = 0, len = pathList.Count - 1; i < len; i++)
        {
            meshPathPosList.Add(GetPoint(pathList[i].convertCoor, pathList[i].convertPos));
        }
    }

    private void DrawShape()
    {
        DrawPoly();
    }

    private void DrawPoly()
    {
        this.polyMesh.SetPolyPoints(this.meshPathPosList, true);
    }

    private Point curPoint;
    private List<Point> pathList = new List<Point>();

    private Point startPoint;

    /// <summary>
    /// Every visited point, the start included, is appended in visiting order.
    /// </summary>
    private void ChoosePoint(Point point)
    {
        this.curPoint = point;
        this.pathList.Add(point);
    }

    /// <summary>
    /// Step counter that stops the walk after about a thousand steps, even if it never reaches a
    /// point without links.
    /// </summary>
    private int runStepCount = 0;

    /// <summary>
    /// Each step records curPoint and then uses up one link. On a closed loop A-B-C the walk
    /// records A, B, C and A again. By then A has no links left, so ChooseNext returns null and the
    /// loop ends.
    /// </summary>
    private void StartRun()
    {
        while (true)
        {
            ChoosePoint(curPoint);

            curPoint = curPoint.ChooseNext();
            if (curPoint == null)
            {
                break;
            }

            if (runStepCount++ > 1000)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Scans lattice rows from 0 upward and returns the first surviving point at a Down vertex
    /// (lattice row divisible by 4); returns null when every point was pruned.
    /// </summary>
    private Point GetFirstPoint()
    {
        for (int i = 0, row = CalcGridRow; i < row; i++)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                Point point = calcPointsArray[i, j];
                if (point != null && point.convertPos == PointPos.Down)
                {
                    return calcPointsArray[i, j];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only the mesh is reset here; InitDatas resets the lattice and the path lists.
    /// </summary>
    public override void Clear()
    {
        polyMesh.Reset();
    }

    /// <summary>
    /// Prints the last row first, so row 0 appears at the bottom of the log.
    /// </summary>
    private void DebugLogMapArr(int[,] mapArr)
    {
        string log = string.Empty;
        int row = mapArr.GetLength(0);

        for (int i = row - 1; i >= 0; i--)
        {
            for (int j = 0, col = mapArr.GetLength(1); j < col; j++)
            {
                log += mapArr[i, j];

                if (j == col - 1)
                {
                    log += "\n";
                }
                else
                {
                    log += ",";
                }
            }
        }

        Debug.Log(log);
    }

    private int[,] ConvertArray(int[,] mapArr)
    {
        int rowLen = mapArr.GetLength(0);
        int colLen = mapArr.GetLength(1);

        int[,] newArr = new int[colLen, rowLen];
        for (int i = rowLen - 1; i >= 0; i--)
        {
            for (int j = 0; j < colLen; j++)
            {
                newArr[i, j] = mapArr[j, i];
            }
        }
        return newArr;
    }

    /** 获取缩放前的位置 */
    public Vector3 GetCellPosBeforeScaleHexa(Vec2 coordinate, bool local = true)
    {
        // Swaps the components before the lookup: here x is the hex row and y the column, and the
        // pair goes to basicGrid as (y, x).
        return gameController.basicGrid.GetCellPosBeforeScaleHexa(new Vec2(coordinate.y,coordinate.x), local);
    }

    /// <summary>
    /// Centres the grid on the origin: column c gets (c + 0.5 - (gridCol-1)/2) * Interval_H.
    /// Because gridCol counts the extra column, three map columns put column 1 at 0. Even rows then
    /// shift a quarter interval left and odd rows a quarter interval right.
    /// </summary>
    private Vector3 GetHexCellLocalPos(Vec2 coordinate, bool local = true)
    {
        Vector2 orignCoordinate = new Vector2(coordinate.y + 0.5f - (gridCol - 1) * 0.5f, coordinate.x + 0.5f - gridRow * 0.5f);
        Vector2 realPosition = new Vector2(orignCoordinate.x * Interval_H, orignCoordinate.y * Interval_V);
        if (coordinate.x % 2 == 0)
        {
            realPosition.x -= Interval_H / 4;
        }
        else
        {
            realPosition.x += Interval_H / 4;
        }

        return realPosition;
    }

    private Vector3 GetPoint(Vec2 tempPoint,PointPos tempPos)
    {
        // Starts at the centre of the cell named by convertCoor, then moves to the requested
        // vertex; vertical moves are scaled by pressYFactor.
        Vector3 result = GetCellPosBeforeScaleHexa(tempPoint, true);
        switch (tempPos)
        {
            case PointPos.Down:
                result.y -= radius * pressYFactor;

                // The nudge depends on the three cells meeting at this vertex: (row-1, col),
                // (row-1, col-1) and the cell itself. When all three are filled or all three are
                // empty nothing is added; otherwise one offset moves the vertex. E.g. only the
                // cell itself filled gives Offset_Down, (0, -11.4).
                bool hasBtm_Down = HasBtm(tempPoint);
                bool hasBtmLeft_Down = HasBtmLeft(tempPoint);
                bool hasValue_Down = HasValue(tempPoint);
                if (hasBtm_Down)
                {
                    if (hasBtmLeft_Down)
                    {
                        if (hasValue_Down)
                        {

                        }
                        else
                        {
                            result += Offset_Top;
                        }
                    }
                    else
                    {
                        if (hasValue_Down)
                        {
                            result += Offset_DownLeft;
                        }
                        else
                        {
                            result += Offset_TopLeft;
                        }
                    }
                }
                else
                {
                    if (hasBtmLeft_Down)
                    {
                        if (hasValue_Down)
                        {
                            result += Offset_DownRight;
                        }
                        else
                        {
                            result += Offset_TopRight;
                        }
                    }
                    else
                    {
                        if (hasValue_Down)
                        {
                            result += Offset_Down;
                        }
                        else
                        {

                        }
                    }
                }
                break;
            case PointPos.DownLeft:
                result.x -= radius * COS_30;
                result.y -= radius * SIN_30 * pressYFactor;

                // Same scheme for the lower-left vertex, using (row-1, col-1), (row, col-1) and
                // the cell itself; e.g. only the left cell filled gives Offset_DownRight.
                bool hasBtmLeft_DownLeft = HasBtmLeft(tempPoint);
                bool hasLeft_DownLeft = HasLeft(tempPoint);
                bool hasValue_DownLeft = HasValue(tempPoint);
                if (hasBtmLeft_DownLeft)
                {
                    if (hasLeft_DownLeft)
                    {
                        if (hasValue_DownLeft)
                        {

                        }
                        else
                        {
                            result += Offset_TopRight;
                        }
                    }
                    else
                    {
                        if (hasValue_DownLeft)
                        {
                            result += Offset_TopLeft;

                        }
                        else
                        {
                            result += Offset_Top_Short;
                        }
                    }
                }
                else
                {
                    if (hasLeft_DownLeft)
                    {
                        if (hasValue_DownLeft)
                        {
                            result += Offset_Down_Short;
                        }
                        else
                        {
                            result += Offset_DownRight;
                        }
                    }
                    else
                    {
                        if (hasValue_DownLeft)
                        {
                            result += Offset_DownLeft;
                        }
                        else
                        {

                        }
                    }
                }
                break;
            case PointPos.TopLeft:
                result.x -= radius * COS_30;
                result.y += radius * SIN_30 * pressYFactor;

                // Upper-left vertex, using (row+1, col-1), (row, col-1) and the cell itself; only
                // the cell itself filled gives Offset_TopLeft.
                bool hasTopLeft_TopLeft = HasTopLeft(tempPoint);
                bool hasLeft_TopLeft = HasLeft(tempPoint);
                bool hasValue_TopLeft = HasValue(tempPoint);
                if (hasTopLeft_TopLeft)
                {
                    if (hasLeft_TopLeft)
                    {
                        if (hasValue_TopLeft)
                        {

                        }
                        else
                        {
                            result += Offset_DownRight;
                        }
                    }
                    else
                    {
                        if (hasValue_TopLeft)
                        {
                            result += Offset_DownLeft;
                        }
                        else
                        {
                            result += Offset_Down_Short;
                        }
                    }
                }
                else
                {
                    if (hasLeft_TopLeft)
                    {
                        if (hasValue_TopLeft)
                        {
                            result += Offset_Top_Short;
                        }
                        else
                        {
                            result += Offset_TopRight;
                        }
                    }
                    else
                    {
                        if (hasValue_TopLeft)
                        {
                            result += Offset_TopLeft;
                        }
                        else
                        {

                        }
                    }
                }

                break;
            case PointPos.Top:
                result.y += radius * pressYFactor;

                // Top vertex, using (row+1, col), (row+1, col-1) and the cell itself; only the
                // cell itself filled gives Offset_Top, (-3, 17.4).
                bool hasTop_Top = HasTop(tempPoint);
                bool hasTopLeft_Top = HasTopLeft(tempPoint);
                bool hasValue_Top = HasValue(tempPoint);
                if (hasTop_Top)
                {
                    if (hasTopLeft_Top)
                    {
                        if (hasValue_Top)
                        {

                        }
                        else
                        {
                            result += Offset_Down;
                        }
                    }
                    else
                    {
                        if (hasValue_Top)
                        {
                            result += Offset_TopLeft;

                        }
                        else
                        {
                            result += Offset_DownLeft;
                        }
                    }
                }
                else
                {
                    if (hasTopLeft_Top)
                    {
                        if (hasValue_Top)
                        {
                            result += Offset_TopRight;
                        }
                        else
                        {
                            result += Offset_DownRight;
                        }
                    }
                    else
                    {
                        if (hasValue_Top)
                        {
                            result += Offset_Top;
                        }
                        else
                        {

                        }
                    }
                }

                break;
            case PointPos.TopRight:
                // Right-hand vertices get the plain geometric position with no nudge.
                result.x += radius * COS_30;
                result.y += radius * SIN_30 * pressYFactor;
                break;
            case PointPos.DownRight:
                result.x += radius * COS_30;
                result.y -= radius * SIN_30 * pressYFactor;
                break;
            case PointPos.None:
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Anything outside origArray counts as empty, e.g. row -1, which the bottom vertices of row 0
    /// ask for.
    /// </summary>
    private bool HasValue(Vec2 valueIdx)
    {
        if (valueIdx.x >= 0 && valueIdx.x < this.gridRow && valueIdx.y >= 0 && valueIdx.y < this.gridCol)
        {
            return this.origArray[valueIdx.x, valueIdx.y] > 0;
        }

        return false;
    }

    /// <summary>
    /// Neighbour helpers: x is the row and y the column, so Left and Right change y while Top and
    /// Btm change x.
    /// </summary>
    private bool HasLeft(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x, tempPoint.y - 1));
    }

    private bool HasRight(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x, tempPoint.y + 1));
    }

    private bool HasTop(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x + 1, tempPoint.y));
    }

    private bool HasBtm(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x - 1, tempPoint.y));
    }

    private bool HasBtmLeft(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x - 1, tempPoint.y - 1));
    }

    private bool HasTopLeft(Vec2 tempPoint)
    {
        return HasValue(new Vec2(tempPoint.x + 1, tempPoint.y - 1));
    }

    /// <summary>
    /// Sizes the lattice at 2*rows+2 by cols+1. With a 3x3 map, origArray is 3x4 and the lattice
    /// 8x5. Every slot starts as a point; even rows are Y_Type and odd rows Y_FlipType.
    /// </summary>
    private Point[,] GenerateCalcPointsArray(int[,] mapArr)
    {
        int rowLen = mapArr.GetLength(0);
        int colLen = mapArr.GetLength(1);

        // Static, so these hold the size from the latest generation by any instance; GetFirstPoint
        // and the pruning loops read them.
        CalcGridRow = 2 * rowLen + 2;
        CalcGridCol = colLen + 1;

        Point[,] calcPoints = new Point[CalcGridRow, CalcGridCol];
        for (int i = 0, row = CalcGridRow; i < row; i++)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                calcPoints[i, j] = new Point(i, j, i % 2 == 0 ? PointType.Y_Type : PointType.Y_FlipType);
            }
        }

        return calcPoints;
    }

    /// <summary>
    /// Keeps only outline edges. Each link between two vertices separates two hex cells, and it
    /// belongs to the outline only when exactly one of those cells is filled. Every link joins an
    /// even lattice row to an odd one, so visiting the Y_Type points on even rows reaches each link
    /// once.
    /// </summary>
    private void CalcAndRemoveNotConnectPoints()
    {
        for (int i = 0, row = CalcGridRow; i < row; i += 2)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                Point point = calcPointsArray[i, j];

                switch (point.pointType)
                {
                    // For this orientation the cells are lt and rt above and b below, and the link
                    // lying between each agreeing pair is cut.
                    case PointType.Y_FlipType:
                        bool lt = HasCalcLT(point.i / 2, point.j - 1);
                        bool rt = HasCalcRT(point.i / 2, point.j);
                        bool b = HasCalcB(point.i / 2 - 1, (point.i % 4) == 1 ? point.j - 1 : point.j);

                        //b-rt
                        if (b == rt)
                        {
                            int rt_calcLine = point.i - 1;
                            int rt_calcCol = (point.i % 4) == 1 ? point.j : point.j + 1;
                            if (CheckCalcPointExist(rt_calcLine, rt_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[rt_calcLine, rt_calcCol]);
                                calcPointsArray[rt_calcLine, rt_calcCol].RemoveConnectPoint(point);
                            }
                        }

                        //b-lt
                        if (b == lt)
                        {
                            int lt_calcLine = point.i - 1;
                            int lt_calcCol = (point.i % 4) == 1 ? point.j - 1 : point.j;
                            if (CheckCalcPointExist(lt_calcLine, lt_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[lt_calcLine, lt_calcCol]);
                                calcPointsArray[lt_calcLine, lt_calcCol].RemoveConnectPoint(point);
                            }
                        }

                        //lt-rt
                        if (lt == rt)
                        {
                            int t_calcLine = point.i + 1;
                            int t_calcCol = point.j;
                            if (CheckCalcPointExist(t_calcLine, t_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[t_calcLine, t_calcCol]);
                                calcPointsArray[t_calcLine, t_calcCol].RemoveConnectPoint(point);
                            }
                        }
                        break;
                    case PointType.Y_Type:
                        // t is the cell above the vertex, and bl and br are the two cells below
                        // it. Each link runs between one pair of these cells and is cut when that
                        // pair agree. If all three agree, all links are cut; otherwise exactly one
                        // is. E.g. t filled with bl and br empty cuts the downward link (i-1, j)
                        // and keeps both upward ones.
                        bool t = HasCalcT(point.i / 2, point.i % 4 == 0 ? point.j : point.j - 1);
                        bool bl = HasCalcBL(point.i / 2 - 1, point.j - 1);
                        bool br = HasCalcBR(point.i / 2 - 1, point.j);

                        //t-bl
                        if (t == bl)
                        {
                            int br_calcLine = point.i + 1;
                            int br_calcCol = (point.i % 4) == 0 ? point.j : point.j - 1;
                            if (CheckCalcPointExist(br_calcLine, br_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[br_calcLine, br_calcCol]);
                                calcPointsArray[br_calcLine, br_calcCol].RemoveConnectPoint(point);
                            }
                        }

                        //t-br
                        if (t == br)
                        {
                            int bl_calcLine = point.i + 1;
                            int bl_calcCol = (point.i % 4) == 0 ? point.j + 1 : point.j;
                            if (CheckCalcPointExist(bl_calcLine, bl_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[bl_calcLine, bl_calcCol]);
                                calcPointsArray[bl_calcLine, bl_calcCol].RemoveConnectPoint(point);
                            }
                        }

                        //br-bl
                        if (br == bl)
                        {
                            int b_calcLine = point.i - 1;
                            int b_calcCol = point.j;
                            if (CheckCalcPointExist(b_calcLine, b_calcCol))
                            {
                                point.RemoveConnectPoint(calcPointsArray[b_calcLine, b_calcCol]);
                                calcPointsArray[b_calcLine, b_calcCol].RemoveConnectPoint(point);
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        // Second pass: points that lost every link, or never had one, become null, so later code
        // must null-check the lattice.
        for (int i = 0, row = CalcGridRow; i < row; i++)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                Point point = calcPointsArray[i, j];
                if (!point.HasConnectPoint())
                {
                    calcPointsArray[i, j] = null;
                }
            }
        }
    }

    /// <summary>
    /// Links every point to its lattice neighbours; which three depends on the row modulo 4, e.g. a
    /// Y_Type point at (4,2) links (5,3), (5,2) and (3,2). Each neighbour's own table lists the
    /// point back, so every link is stored on both ends; neighbours outside the lattice are
    /// skipped.
    /// </summary>
    private void InitConnectPoints()
    {
        for (int i = 0, row = CalcGridRow; i < row; i++)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                Point point = calcPointsArray[i, j];

                // Convert coordinates are set for every point here, before any point is pruned.
                SetConvertPoint(point);

                switch (point.pointType)
                {
                    case PointType.Y_Type:
                        List<Vec2> ys;
                        if (point.i % 4 == 0)
                        {
                            ys = new List<Vec2>()
                            {
                                new Vec2(i+1,j+1),new Vec2(i+1,j),new Vec2(i-1,j),
                            };
                        }
                        else
                        {
                            ys = new List<Vec2>()
                            {
                                new Vec2(i+1,j),new Vec2(i+1,j-1),new Vec2(i-1,j),
                            };
                        }

                        foreach (Vec2 vec in ys)
                        {
                            if (CheckCalcPointExist(vec.x, vec.y))
                            {
                                point.AddConnectPoint(calcPointsArray[vec.x, vec.y]);
                            }
                        }
                        break;
                    case PointType.Y_FlipType:
                        List<Vec2> ysFilp;
                        if (point.i % 4 == 1)
                        {
                            ysFilp = new List<Vec2>()
                            {
                                new Vec2(i-1,j),new Vec2(i-1,j-1),new Vec2(i+1,j),
                            };
                        }
                        else
                        {
                            ysFilp = new List<Vec2>()
                            {
                                new Vec2(i-1,j+1),new Vec2(i-1,j),new Vec2(i+1,j),
                            };
                        }

                        foreach (Vec2 vec in ysFilp)
                        {
                            if (CheckCalcPointExist(vec.x, vec.y))
                            {
                                point.AddConnectPoint(calcPointsArray[vec.x, vec.y]);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Four lattice rows cover one even hex row: i%4 picks the vertex (0 Down, 1 DownLeft, 2
    /// TopLeft, 3 Top) and i/4*2 picks the hex row. E.g. lattice point (6,3) is the TopLeft vertex
    /// of cell (2,3).
    /// </summary>
    private void SetConvertPoint(Point p)
    {
        PointPos pos = PointPos.None;
        switch (p.i % 4)
        {
            case 0:
                pos = PointPos.Down;
                break;
            case 1:
                pos = PointPos.DownLeft;
                break;
            case 2:
                pos = PointPos.TopLeft;
                break;
            case 3:
                pos = PointPos.Top;
                break;
            default:
                break;
        }

        p.SetConvertPoint(new Vec2(p.i / 4 * 2, p.j), pos);
    }

    /// <summary>
    /// True when the index lies inside the CalcGridRow by CalcGridCol lattice.
    /// </summary>
    private bool CheckCalcPointExist(int calcLine, int calcCol)
    {
        if (calcCol < 0 || calcCol >= CalcGridCol || calcLine < 0 || calcLine >= CalcGridRow)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Named wrappers over HasValue for the cells around a vertex; all six do the same lookup.
    /// </summary>
    private bool HasCalcLT(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }

    private bool HasCalcRT(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }

    private bool HasCalcB(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }
    private bool HasCalcT(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }

    private bool HasCalcBR(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }

    private bool HasCalcBL(int v1, int v2)
    {
        return this.HasValue(new Vec2(v1, v2));
    }

    /// <summary>
    /// Logs every surviving point together with its remaining links.
    /// </summary>
    private void DebugShowConnectLine()
    {
        for (int i = 0, row = CalcGridRow; i < row; i++)
        {
            for (int j = 0, col = CalcGridCol; j < col; j++)
            {
                if (calcPointsArray[i, j] != null)
                {
                    Debug.Log(calcPointsArray[i, j].ToString());
                }

            }
        }
    }
}

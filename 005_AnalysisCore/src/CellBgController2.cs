/*
 * Builds a word background from separate pieces placed on the lines between cells, instead of one
 * tile per cell. GenerateByMapArr runs four steps in order. ClearAllBgs removes the last build,
 * and InitArray allocates a lattice of corners ((row+1) x (col+1)), horizontal edges (row x
 * (col+1)) and vertical edges ((row+1) x col). CalcAllEdgeCorners ORs flags into the pieces around
 * every filled cell, and GenerateCellBg instantiates the prefab whose array index equals each
 * piece's combined flag value. Unlike CellBgController, the layout is not transposed: the first
 * index is used directly as x.
 */
using System.Collections.Generic;
using UnityEngine;

//生成靠父级分割的单词背景
public class CellBgController2 : MonoBehaviour {

	/// <summary>
	/// Indexed by the combined PointType value, which reaches 15, so at least 16 entries are
	/// needed; a null entry skips that shape.
	/// </summary>
	public GameObject[] pointPrefabs;
	/// <summary>
	/// Indexed by HoriEdgeType; values produced here go up to 3 (EdgeTop | EdgeDown), so at least
	/// four entries are needed.
	/// </summary>
	public GameObject[] horiPrefabs;
	/// <summary>
	/// Indexed by VertEdgeType; values produced here go up to 3 (EdgeLeft | EdgeRight), so at least
	/// four entries are needed.
	/// </summary>
	public GameObject[] vertPrefabs;
	public Transform bgLayer;
	public GameController gameController;

	//情况最复杂的是点
	[System.Flags]
	public enum PointType {
		None = 0,
		BtmLeft = 1,
		BtmRight = 2,
		TopLeft = 4,
		TopRight = 8
	}

	[System.Flags]
	public enum HoriEdgeType {
		None = 0,
		EdgeTop = 1,
		EdgeDown = 2,
		Full = 4
	}

	[System.Flags]
	public enum VertEdgeType {
		None = 0,
		EdgeLeft = 1,
		EdgeRight = 2,
		Full = 4
	}

	public class Corner {
		public int x;
		public int y;
		public PointType type;
		public Corner(int x, int y) {
			this.x = x;
			this.y = y;
			this.type = PointType.None;
		}
	}

	public class HoriEdge {
		public int x;
		public int y;
		public HoriEdgeType type;
		public HoriEdge(int x, int y) {
			this.x = x;
			this.y = y;
			this.type = HoriEdgeType.None;
		}
	}

	public class VertEdge {
		public int x;
		public int y;
		public VertEdgeType type;
		public VertEdge(int x, int y) {
			this.x = x;
			this.y = y;
			this.type = VertEdgeType.None;
		}
	}

	//二维数组
	private HoriEdge[,] horiEdges;
	private VertEdge[,] vertEdges;
	private Corner[,] allCorners;

	List<GameObject> allGameObjects = new List<GameObject>();

	//调试用函数
	public void TestGenerateCharBg() {
		int[,] mapArr = new int[,] {{ 0, 1, 1 },
									{ 0, 1, 1 },
									{ 1, 1, 1 }};
		// Used as is: x = 0 is {0,1,1}, so corner (1,1) collects BtmRight from cell (0,1) and
		// BtmLeft from cell (1,1), giving type 3.
		GenerateByMapArr(mapArr);
	}

	//1. 第一遍进行空格子数据填充
	//2. 第二遍进行权重数据填充
	//mapArr 值 0 代表空 1 代表填
	public void GenerateByMapArr(int[,] mapArr) {
		ClearAllBgs();
		//1. 初始化edge corner 的数组
		InitArray(mapArr);
		//2. 计算edge corner满屏的数据，有两个网格重合
		CalcAllEdgeCorners(allCorners, horiEdges, vertEdges, mapArr);
		//3. 生成独立的背景
		GenerateCellBg();
	}

	private void ClearAllBgs() {
		while (allGameObjects.Count > 0) {
			DestroyImmediate(allGameObjects[0]);
			allGameObjects.RemoveAt(0);
		}
	}

	//生成期个部分的元素
	private void GenerateCellBg() {
		foreach (var item in allCorners) {
			GenerateCellPoint(item);
		}
		foreach (var item in horiEdges) {
			GenerateHoriEdges(item);
		}
		foreach (var item in vertEdges) {
			GenerateVertEdges(item);
		}
	}

	/// <summary>
	/// No range check: idx is the raw flag value, so each prefab array must be longer than the
	/// largest combined value.
	/// </summary>
	private GameObject GetPrefab(GameObject[] goArr, int idx) {
		return goArr[idx];
	}

	private void GenerateVertEdges(VertEdge item) {
		if (item.type != VertEdgeType.None) {
			GameObject prefab = GetPrefab(vertPrefabs, (int)item.type);
			if (prefab == null) {
				return;
			}
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(bgLayer);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = GetVertEdgePosition(item.x, item.y);
			allGameObjects.Add(go);
		}
	}

	private void GenerateHoriEdges(HoriEdge item) {
		if (item.type != HoriEdgeType.None) {
			GameObject prefab = GetPrefab(horiPrefabs, (int)item.type);
			if (prefab == null) {
				return;
			}
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(bgLayer);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = GetHoriEdgePosition(item.x, item.y);
			allGameObjects.Add(go);
		}
	}

	private void GenerateCellPoint(Corner item) {
		if (item.type != PointType.None) {
			GameObject prefab = GetPrefab(pointPrefabs, (int)item.type);
			if (prefab == null) {
				return;
			}
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(bgLayer);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = GetPointPosition(item.x, item.y);
			allGameObjects.Add(go);
		}
	}

	private Vector3 GetPointPosition(int x, int y) {
		//web 默认尺寸 266
		float normalSize = Grid2D.GridInterval;
		Vector3 baseV = GetNormalPosition(x, y);
		// Corner (x, y) sits half a cell left of and below the centre of cell (x, y), at that
		// cell's lower-left corner.
		return baseV + new Vector3(-normalSize / 2, -normalSize / 2, 0);
	}

	private Vector3 GetHoriEdgePosition(int x, int y) {
		//web 默认尺寸 266
		float normalSize = Grid2D.GridInterval;
		Vector3 baseV = GetNormalPosition(x, y);
		// Horizontal edge (x, y) is the lower boundary of cell (x, y); y = col is the line above
		// the topmost cells.
		return baseV + new Vector3(0, -normalSize / 2, 0);
	}

	private Vector3 GetVertEdgePosition(int x, int y) {
		//web 默认尺寸 266
		float normalSize = Grid2D.GridInterval;
		Vector3 baseV = GetNormalPosition(x, y);
		// Vertical edge (x, y) is the left boundary of cell (x, y); x = row is the line right of
		// the last column.
		return baseV + new Vector3(-normalSize / 2, 0, 0);
	}

	private Vector3 GetNormalPosition(int x, int y) {
		//web 默认尺寸 266
		float normalSize = Grid2D.GridInterval;
		//计算行数列数，计算方式不用管是h还是v的
		int rowCount = gameController.basicGrid.XCount;
		int colCount = gameController.basicGrid.YCount;
		// Centres the grid on the origin using basicGrid counts, not mapArr sizes; with XCount 3,
		// x = 0 gives -1 interval and x = 2 gives +1.
		float posX = normalSize * (-1 * (rowCount - 1) / 2f + x);
		float posY = normalSize * (-1 * (colCount - 1) / 2f + y);
		return new Vector3(posX, posY, 0);
	}

	//mapArr 矩阵数据 0 空 1 填充
	//tempCorners 为点
	//tempHoriEdges 横向边缘
	//tempVertEdges 竖向边缘
	private void InitArray(int[,] mapArr) {
		int col = mapArr.GetLength(1);
		int row = mapArr.GetLength(0);

		allCorners = new Corner[row + 1, col + 1];
		horiEdges = new HoriEdge[row, col + 1];
		vertEdges = new VertEdge[row + 1, col];

		// One pass covers the corner range, and the j != col and i != row checks trim it to the
		// smaller edge arrays.
		for (int i = 0, max_i = row + 1; i < max_i; i++) {
			for (int j = 0, max_j = col + 1; j < max_j; j++) {
				allCorners[i, j] = new Corner(i, j);
				if (j != col) {
					vertEdges[i, j] = new VertEdge(i, j);
				}
				if (i != row) {
					horiEdges[i, j] = new HoriEdge(i, j);
				}
			}
		}
	}

	//tempCorners 背景数据
	//tempHoriEdges 背景数据
	//tempVertEdges 背景数据
	//mapArr 文字布局数据
	private void CalcAllEdgeCorners(Corner[,] tempCorners, HoriEdge[,] tempHoriEdges, VertEdge[,] tempVertEdges, int[,] mapArr) {
		int col = mapArr.GetLength(1);
		int row = mapArr.GetLength(0);
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < col; j++) {
				// Only cells holding exactly 1 touch the lattice; 0 and any other value are
				// skipped.
				if (mapArr[i, j] == 0) {
					continue;
				}
				if (mapArr[i, j] == 1) {
					UpdateCorner(i, j, tempCorners);
					UpdateHoriEdge(i, j, tempHoriEdges);
					UpdateVertEdge(i, j, tempVertEdges);
				}
			}
		}
	}

	//更新某个文字格子的相关背景数据
	private void UpdateVertEdge(int i, int j, VertEdge[,] tempVertEdges) {
		//本身 被包含的像素区块
		VertEdge[] edges = new VertEdge[] { tempVertEdges[i, j], tempVertEdges[i + 1, j] };
		for (int ii = 0, max_ii = edges.Length; ii < max_ii; ii++) {
			edges[ii].type |= GetVertEdgeType(ii);
		}
	}
	private VertEdgeType GetVertEdgeType(int i) {
		VertEdgeType type = VertEdgeType.None;
		switch (i) {
			case 0:
				type = VertEdgeType.EdgeLeft;
				break;
			case 1:
				type = VertEdgeType.EdgeRight;
				break;
			default:
				break;
		}
		return type;
	}

	//更新某个文字格子的相关背景数据
	private void UpdateHoriEdge(int i, int j, HoriEdge[,] tempHoriEdges) {
		//本身 被包含的像素区块
		HoriEdge[] edges = new HoriEdge[] { tempHoriEdges[i, j], tempHoriEdges[i, j + 1] };
		for (int ii = 0, max_ii = edges.Length; ii < max_ii; ii++) {
			edges[ii].type |= GetHoriEdgeType(ii);
		}
	}

	private HoriEdgeType GetHoriEdgeType(int i) {
		HoriEdgeType type = HoriEdgeType.None;
		switch (i) {
			case 0:
				type = HoriEdgeType.EdgeDown;
				break;
			case 1:
				type = HoriEdgeType.EdgeTop;
				break;
			default:
				break;
		}
		return type;
	}

	//两种设计 1. 定义函数，按下标定义，2. 直接用枚举锚点做下标 :)
	private PointType GetPointType(int idx) {
		PointType type = PointType.None;
		switch (idx) {
			case 0:
				type = PointType.BtmLeft;
				break;
			case 1:
				type = PointType.BtmRight;
				break;
			case 2:
				type = PointType.TopLeft;
				break;
			case 3:
				type = PointType.TopRight;
				break;
			default:
				break;
		}
		return type;
	}

	//更新某个文字格子的相关背景数据(总体类型有变化需要设计为 比如按位或)
	private void UpdateCorner(int x, int y, Corner[,] tempCorners) {
		//本身 被包含的像素区块
		Corner[] corners = new Corner[] { tempCorners[x, y],
										tempCorners[x + 1, y],
										tempCorners[x, y + 1],
										tempCorners[x + 1, y + 1] };
		for (int i = 0, max_i = corners.Length; i < max_i; i++) {
			corners[i].type |= GetPointType(i);
		}
	}

}

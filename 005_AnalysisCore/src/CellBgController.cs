/*
 * Builds one background tile per grid cell from a 0/1 layout, choosing each tile's borders and
 * corner styles from its neighbours. GenerateByMapArr destroys the previous tiles and transposes
 * the input so the first index becomes x (column) and the second y. It then computes a CellBgInfo
 * for every cell, instantiates bgPrefab for it, hands the info to CellBgItem.Init and places it
 * through gameController.basicGrid. In the transposed grid y grows upward, so the input's first
 * row is treated as the bottom row. Border tests treat anything outside the array as empty.
 */
using System.Collections.Generic;
using UnityEngine;

//为每个字母创建独立统一的方块背景
public class CellBgController : MonoBehaviour {

	public GameObject bgPrefab;
	public Transform bgLayer;
	public GameController gameController;

	/// <summary>
	/// Every tile created by the last generation, kept so ClearAllBgs can remove them before the
	/// next one.
	/// </summary>
	List<GameObject> allGameObjects = new List<GameObject>();

	//id方向
	//主索引方向，从第一行开始
	//从左到右，从上到下
	// 00 10 20
	// 01 11 21
	// 02 12 22

	//id 索引方向，从第一行开始
	//从左到右，从上到下
	// 20 21 22
	// 10 11 12
	// 00 01 02

	//方格锚点方向
	//从左到右，从下到上
	// 08 18 28
	// 07 17 27
	// 06 16 26

	///锚点方向
	//从左到右，从下到上
	// 09 19 29
	// 08 18 28
	// 07 17 27


	//调试用函数
	public void TestGenerateCharBg() {
		// After transposing, column x = 0 is {0,0,1}, so only (0,2) is filled there, while columns
		// 1 and 2 are fully filled.
		int[,] mapArr = new int[,] {{ 0, 1, 1 },
									{ 0, 1, 1 },
									{ 1, 1, 1 }};
		GenerateByMapArr(mapArr);
	}

	/// <summary>
	/// Neighbour directions in the transposed grid: top is y+1, btm is y-1, left is x-1, right is
	/// x+1.
	/// </summary>
	public enum Direction {
		top,
		left,
		right,
		btm,
	}

	/// <summary>
	/// Corner styles; each Get...Type method picks one per corner from the cell and its two
	/// adjacent neighbours, never the diagonal one.
	/// </summary>
	public enum AngleType {
		full,
		half,
		halfFlip,
		fullWithHengBoarder,
		fullWithShuBoarder,
		none,
	}

	//mapArr 换位思考模式按照id方向
	private int[,] ConvertArray(int[,] mapArr) {
		//行数
		int row = mapArr.GetLength(0);
		//列数
		int col = mapArr.GetLength(1);

		// Output dimensions are swapped, so a 2x3 input becomes a 3x2 array with newArr[j, i] =
		// mapArr[i, j].
		int[,] newArr = new int[col, row];
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < col; j++) {
				newArr[j, i] = mapArr[i, j];
			}
		}
		return newArr;
	}

	/// <summary>
	/// Callers pass the layout row by row, and the transpose turns it into x/y order for the rest
	/// of the class.
	/// </summary>
	public void GenerateByMapArr(int[,] mapArr) {
		ClearAllBgs();
		//进行矩阵转置
		int[,] newArr = ConvertArray(mapArr);
		GenerateByMapArrInternal(newArr);
	}

	private void ClearAllBgs() {
		while (allGameObjects.Count > 0) {
			// DestroyImmediate removes each object at once, so no old tile lingers beside the new
			// ones built right after.
			DestroyImmediate(allGameObjects[0]);
			allGameObjects.RemoveAt(0);
		}
	}

	private void GenerateByMapArrInternal(int[,] mapArr) {
		if (mapArr == null) {
			return;
		}
		int row = mapArr.GetLength(0);
		int col = mapArr.GetLength(1);
		CellBgInfo[,] TotalCellBgInfoArr = new CellBgInfo[row, col];
		for (int i = 0; i < row; i++) {
			for (int j = 0; j < col; j++) {
				TotalCellBgInfoArr[i, j] = GetCellBgInfoInternal(i, j, mapArr);
			}
		}
		// Foreach over a 2D array walks it row-major, so tiles are created for x = 0 first, then x
		// = 1, and so on; empty cells get a tile too, marked isEmpty.
		foreach (var item in TotalCellBgInfoArr) {
			GenerateCharBg(item);
		}
	}

	public class CellBgInfo {
		//是否是空格
		public bool isEmpty;
		public int x;
		public int y;
		public bool topBoder;
		public bool leftBoder;
		public bool rightBoder;
		public bool btmBoder;

		public AngleType topLeft;
		public AngleType topRight;
		public AngleType btmLeft;
		public AngleType btmRight;

		public int value;
	}


	private void GenerateCharBg(CellBgInfo item) {
		//获得具体锚点坐标
		CellBgItem cellBgItem = Instantiate(bgPrefab).GetComponent<CellBgItem>();
		cellBgItem.Init(item);
		cellBgItem.transform.SetParent(bgLayer);
		cellBgItem.transform.localScale = Vector3.one;
		// The position comes from the game's grid for cell (x, y), so tile placement follows
		// whatever layout basicGrid uses.
		cellBgItem.transform.localPosition = gameController.basicGrid.GetCell3DPositon(new Vec2(item.x, item.y), true);
		allGameObjects.Add(cellBgItem.gameObject);
	}

	//id i行索引 j列索引 mapArr 对应数据结果 i j 为摆放势，id索引 为序列单元格id
	private CellBgInfo GetCellBgInfoInternal(int i, int j, int[,] mapArr) {
		//获得数据
		int row = mapArr.GetLength(0);
		int col = mapArr.GetLength(1);
		//先判断直接超出边界
		if (i < 0 || i >= row || j < 0 || j >= col) {
			return null;
		}
		CellBgInfo cellInfo = new CellBgInfo();

		// value is kept raw; isEmpty is true only for 0, so any non-zero value counts as filled
		// here.
		cellInfo.value = mapArr[i, j];
		cellInfo.x = i;
		cellInfo.y = j;

		cellInfo.isEmpty = mapArr[i, j] == 0;

		//先处理四个面
		if (!cellInfo.isEmpty) {
			// Borders are only computed for filled cells; empty cells keep all four false.
			cellInfo.topBoder = GetBoder(Direction.top, i, j, row, col, mapArr);
			cellInfo.leftBoder = GetBoder(Direction.left, i, j, row, col, mapArr);
			cellInfo.rightBoder = GetBoder(Direction.right, i, j, row, col, mapArr);
			cellInfo.btmBoder = GetBoder(Direction.btm, i, j, row, col, mapArr);
			Debug.Log(string.Format("{0}:{1} Top:{2} Left:{3} Right:{4} Btm:{5}", i, j, cellInfo.topBoder, cellInfo.leftBoder, cellInfo.rightBoder, cellInfo.btmBoder));
		}

		//四个角落
		cellInfo.topLeft = GetTopLeftType(i, j, row, col, mapArr);
		cellInfo.topRight = GetTopRightType(i, j, row, col, mapArr);
		cellInfo.btmLeft = GetBtmLeftType(i, j, row, col, mapArr);
		cellInfo.btmRight = GetBtmRightType(i, j, row, col, mapArr);

		return cellInfo;
	}

	//判断 i j 的 dir 方向有边界
	private bool GetBoder(Direction dir, int i, int j, int row, int col, int[,] mapArr) {
		bool haveBoder = false;
		int targetI = i;
		int targetJ = j;
		switch (dir) {
			case Direction.top:
				targetJ = j + 1;
				break;
			case Direction.left:
				targetI = i - 1;
				break;
			case Direction.right:
				targetI = i + 1;
				break;
			case Direction.btm:
				targetJ = j - 1;
				break;
			default:
				break;
		}
		if (IsSafeIdx(targetI, targetJ, row, col)) {
			if (mapArr[targetI, targetJ] == 0) {
				haveBoder = true;
			}
		} else {
			//超出数组则认为是边界
			haveBoder = true;
		}
		return haveBoder;
	}

	//getTopLeftStyle
	private AngleType GetTopLeftType(int i, int j, int row, int col, int[,] mapArr) {
		AngleType type = AngleType.none;
		//到目前格子的左格子
		int leftI = i - 1;
		int leftJ = j;

		//到目前格格子的上格子
		int topI = i;
		int topJ = j + 1;

		// The grid's own top-left cell returns half when it holds 1 and none otherwise, before any
		// neighbour test.
		if ((i == 0) && (j == (col - 1))) {
			//左上角
			return mapArr[i, j] == 1 ? AngleType.half : AngleType.none;
		}

		bool leftIdxSafe = IsSafeIdx(leftI, leftJ, row, col);
		bool topIdxSafe = IsSafeIdx(topI, topJ, row, col);
		//topLeft 当点自己是空的时候
		if (mapArr[i, j] == 0) {
			//默认处理不需要样式
			type = AngleType.none;
			if (leftIdxSafe && topIdxSafe) {
				if (mapArr[leftI, leftJ] == 1 && mapArr[topI, topJ] == 1) {
					type = AngleType.halfFlip;
				}
			}
			return type;
		}

		//到这里说明自己是1包括边界情况
		type = AngleType.full;
		// With both neighbours in range, only two empty neighbours make the corner half; one empty
		// neighbour leaves it full.
		if (leftIdxSafe && topIdxSafe) {
			// 短路写法 :)
			if (mapArr[leftI, leftJ] == 0 && mapArr[topI, topJ] == 0) {
				// =》左上边界
				type = AngleType.half;
			}

		} else if (leftIdxSafe) {
			//有左边界，没有有边界
			type = AngleType.fullWithHengBoarder;
			if (mapArr[leftI, leftJ] == 0) {
				type = AngleType.half;
			}
		} else if (topIdxSafe) {
			//有上边界，没有左边界
			type = AngleType.fullWithShuBoarder;
			if (mapArr[topI, topJ] == 0) {
				type = AngleType.half;
			}
		}
		return type;
	}

	//是否是安全内存
	private bool IsSafeIdx(int i, int j, int row, int col) {
		// Bounds check run before every neighbour lookup indexes mapArr.
		return i >= 0 && i < row && j >= 0 && j < col;
	}

	/// <summary>
	/// Mirrors GetTopLeftType with the right neighbour (x+1) in place of the left; e.g. empty (0,1)
	/// in the test map gets halfFlip here because (1,1) and (0,2) both hold 1.
	/// </summary>
	private AngleType GetTopRightType(int i, int j, int row, int col, int[,] mapArr) {
		AngleType type = AngleType.none;
		//到目前格子的右格子
		int rightI = i + 1;
		int rightJ = j;

		//到目前格格子的上格子
		int topI = i;
		int topJ = j + 1;

		if ((i == (row - 1)) && (j == (col - 1))) {
			//右上角
			return mapArr[i, j] == 1 ? AngleType.half : AngleType.none;
		}

		bool rightIdxSafe = IsSafeIdx(rightI, rightJ, row, col);
		bool topIdxSafe = IsSafeIdx(topI, topJ, row, col);
		//topRight 当点自己是空的时候
		if (mapArr[i, j] == 0) {
			//默认处理不需要样式
			type = AngleType.none;
			if (rightIdxSafe && topIdxSafe && mapArr[rightI, rightJ] == 1 && mapArr[topI, topJ] == 1) {
				type = AngleType.halfFlip;
			}
			return type;
		}

		//到这里说明自己是1包括边界情况
		type = AngleType.full;
		if (rightIdxSafe && topIdxSafe) {
			// 短路写法 :)
			if (mapArr[rightI, rightJ] == 0 && mapArr[topI, topJ] == 0) {
				// =》右上边界
				type = AngleType.half;
			}

		} else if (rightIdxSafe) {
			//有右边界，没有有边界
			type = AngleType.fullWithHengBoarder;
			if (mapArr[rightI, rightJ] == 0) {
				type = AngleType.half;
			}
		} else if (topIdxSafe) {
			//有上边界，没有右边界
			type = AngleType.fullWithShuBoarder;
			if (mapArr[topI, topJ] == 0) {
				type = AngleType.half;
			}
		}
		return type;
	}

	/// <summary>
	/// Mirrors GetTopLeftType with the bottom neighbour (y-1) in place of the top, and the grid
	/// corner at (0, 0).
	/// </summary>
	private AngleType GetBtmLeftType(int i, int j, int row, int col, int[,] mapArr) {
		AngleType type = AngleType.none;
		//到目前格子的左格子
		int leftI = i - 1;
		int leftJ = j;

		//到目前格格子的下格子
		int btmI = i;
		int btmJ = j - 1;

		if ((i == 0) && (j == 0)) {
			//左下角
			return mapArr[i, j] == 1 ? AngleType.half : AngleType.none;
		}

		bool leftIdxSafe = IsSafeIdx(leftI, leftJ, row, col);
		bool btmIdxSafe = IsSafeIdx(btmI, btmJ, row, col);
		//btmLeft 当点自己是空的时候
		if (mapArr[i, j] == 0) {
			//默认处理不需要样式
			type = AngleType.none;
			if (leftIdxSafe && btmIdxSafe && mapArr[leftI, leftJ] == 1 && mapArr[btmI, btmJ] == 1) {
				type = AngleType.halfFlip;
			}
			return type;
		}

		//到这里说明自己是1包括边界情况
		type = AngleType.full;
		if (leftIdxSafe && btmIdxSafe) {
			// 短路写法 :)
			if (mapArr[leftI, leftJ] == 0 && mapArr[btmI, btmJ] == 0) {
				// =》左下边界
				type = AngleType.half;
			}

		} else if (leftIdxSafe) {
			//有左边界，没有有边界
			type = AngleType.fullWithHengBoarder;
			if (mapArr[leftI, leftJ] == 0) {
				type = AngleType.half;
			}
		} else if (btmIdxSafe) {
			//有下边界，没有左边界
			type = AngleType.fullWithShuBoarder;
			if (mapArr[btmI, btmJ] == 0) {
				type = AngleType.half;
			}
		}
		return type;
	}

	/// <summary>
	/// Mirrors GetTopLeftType with right (x+1) and bottom (y-1) neighbours, and the grid corner at
	/// (row-1, 0).
	/// </summary>
	private AngleType GetBtmRightType(int i, int j, int row, int col, int[,] mapArr) {
		AngleType type = AngleType.none;
		//到目前格子的右格子
		int rightI = i + 1;
		int rightJ = j;

		//到目前格格子的下格子
		int btmI = i;
		int btmJ = j - 1;

		if ((i == (row - 1)) && (j == 0)) {
			//右下角
			return mapArr[i, j] == 1 ? AngleType.half : AngleType.none;
		}

		bool rightIdxSafe = IsSafeIdx(rightI, rightJ, row, col);
		bool btmIdxSafe = IsSafeIdx(btmI, btmJ, row, col);
		//btmRight 当点自己是空的时候
		if (mapArr[i, j] == 0) {
			//默认处理不需要样式
			type = AngleType.none;
			if (rightIdxSafe && btmIdxSafe && mapArr[rightI, rightJ] == 1 && mapArr[btmI, btmJ] == 1) {
				type = AngleType.halfFlip;
			}
			return type;
		}

		//到这里说明自己是1包括边界情况
		type = AngleType.full;
		if (rightIdxSafe && btmIdxSafe) {
			// 短路写法 :)
			if (mapArr[rightI, rightJ] == 0 && mapArr[btmI, btmJ] == 0) {
				// =》右下边界
				type = AngleType.half;
			}

		} else if (rightIdxSafe) {
			//有右边界，没有有边界
			type = AngleType.fullWithHengBoarder;
			if (mapArr[rightI, rightJ] == 0) {
				type = AngleType.half;
			}
		} else if (btmIdxSafe) {
			//有下边界，没有右边界
			type = AngleType.fullWithShuBoarder;
			if (mapArr[btmI, btmJ] == 0) {
				type = AngleType.half;
			}
		}
		return type;
	}

}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SelbeRix.App;
using SelbeRix.Backdoor;
using SelbeRix.IAP;
using SelbeRix.Utils;
using Poly2Tri;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CoinManager : MonoBehaviour, IMessageObserver
{
	public static CoinManager Current
	{
		get
		{
			CoinManager.UpdateList();
			if (CoinManager.mgrs == null)
			{
				return null;
			}
			for (int i = CoinManager.mgrs.Count - 1; i >= 0; i--)
			{
				if (CoinManager.mgrs[i] != null)
				{
					return CoinManager.mgrs[i];
				}
			}
			return null;
		}
	}

	private void Start()
	{
		if (this.coinText == null)
		{
			this.coinText = base.GetComponentInChildren<Text>();
		}
		if (this.coinText != null)
		{
			this.coinText.text = Singleton<ItemDataMgr>.Instance.Coin.ToString();
		}
		this.parent = base.transform.parent;
		this.button = base.GetComponent<Button>();
	}

	private void OnDestroy()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	private void OnEnable()
	{
		MessageEventMgr.Instance.RegisterObserver(this);
		if (CoinManager.mgrs == null)
		{
			CoinManager.mgrs = new List<CoinManager>();
		}
		if (!CoinManager.mgrs.Contains(this))
		{
			CoinManager.mgrs.Add(this);
		}
	}

	private static void UpdateList()
	{
		if (CoinManager.mgrs == null)
		{
			return;
		}
		for (int i = 0; i < CoinManager.mgrs.Count; i++)
		{
			if (CoinManager.mgrs[i] == null || !CoinManager.mgrs[i].gameObject.activeSelf)
			{
				CoinManager.mgrs.RemoveAt(i);
				i--;
			}
		}
	}

	[ContextMenu("current")]
	public void Show()
	{
	}

	public void handleNotification(MessageEvent notification)
	{
		string name = notification.Name;
		string text = name;
		if (text != null)
		{
			if (!(text == "msg_goldcoin_count_changed"))
			{
				if (!(text == "msg_update_coin_text"))
				{
					return;
				}
				int num = int.Parse(this.coinText.text);
				int num2 = Singleton<ItemDataMgr>.Instance.Coin - num;
				int num3 = (int)notification.Body;
				num3 = ((num3 <= 0) ? 1 : num3);
				int num4 = num2 / num3;
				int num5 = int.Parse(this.coinText.text) + num4;
				this.coinText.text = ((num5 > 0) ? num5 : 0).ToString();
			}
			else
			{
				this.coinText.text = Singleton<ItemDataMgr>.Instance.Coin.ToString();
			}
		}
	}

	public IList<string> ListNotificationInterests()
	{
		return new List<string>
		{
			"msg_goldcoin_count_changed",
			"msg_update_coin_text"
		};
	}

	public void OnDisable()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	public Text coinText;

	public Transform coinIcon;

	public Button button;

	public Transform parent;

	private static List<CoinManager> mgrs;
}

[Serializable]
public class CurveFlyConfig
{
	public CurveFlyConfig GetMyRandomClonedOne()
	{
		float startX = Random.Range(this.startXOffsetRange.x, this.startXOffsetRange.y);
		float startY = Random.Range(this.startYOffsetRange.x, this.startYOffsetRange.y);
		float rotateAngle = Random.Range(this.rotateAngleRange.x, this.rotateAngleRange.y);
		return new CurveFlyConfig
		{
			moveCurve = this.moveCurve,
			radiusCurve = this.radiusCurve,
			rotateCurve = this.rotateCurve,
			alphaCurve = this.alphaCurve,
			scaleCurve = this.scaleCurve,
			positionTime = this.positionTime,
			radiusTime = this.radiusTime,
			rotateTime = this.rotateTime,
			alphaTime = this.alphaTime,
			scaleTime = this.scaleTime,
			delayTimeToHide = this.delayTimeToHide,
			startXOffsetRange = new Vector2(startX, startX),
			startYOffsetRange = new Vector2(startY, startY),
			rotateAngleRange = new Vector2(rotateAngle, rotateAngle),
			alphaRange = this.alphaRange,
			scaleRange = this.scaleRange
		};
	}

	[Tooltip("飞行轨迹曲线")]
	public AnimationCurve moveCurve;

	[Tooltip("圆周运动半径缩小轨迹曲线")]
	public AnimationCurve radiusCurve;

	[Tooltip("圆周运动速度（线速度）")]
	public AnimationCurve rotateCurve;

	[Tooltip("透明度的变化曲线")]
	public AnimationCurve alphaCurve;

	[Tooltip("缩放的变化曲线")]
	public AnimationCurve scaleCurve;

	public float positionTime = 1f;

	public float radiusTime = 1f;

	public float rotateTime = 1f;

	public float alphaTime = 1f;

	public float scaleTime = 1f;

	public float delayTimeToHide;

	[Tooltip("起始半径的X轴偏移范围")]
	public Vector2 startXOffsetRange = new Vector2(0f, 50f);

	[Tooltip("起始半径的Y轴偏移范围")]
	public Vector2 startYOffsetRange = new Vector2(0f, 50f);

	[Tooltip("圆周运动旋转的角度范围（范围内随机）")]
	public Vector2 rotateAngleRange = new Vector2(-720f, 720f);

	public Vector2 alphaRange = new Vector2(1f, 0f);

	public Vector2 scaleRange = new Vector2(1f, 0f);
}

public class CurveManager : MonoBehaviour
{
	private void Awake()
	{
		CurveManager.instance = this;
	}

	public static CurveFlyConfig GetAClonedCurve(CurveFlyConfig tamplet)
	{
		return tamplet.GetMyRandomClonedOne();
	}

	public static CurveManager instance;

	[Tooltip("金币飞行")]
	public CurveFlyConfig coinFly;
}

public class DataView2View : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

public class DialogAnim : MonoBehaviour, IDialogAnim
{
	public void Enter()
	{
		if (!this.useEnter)
		{
			return;
		}
		this.view = base.GetComponent<BaseView>();
		if (this.rect != null)
		{
			if (this.animType == DialogAnim.AnimType.ScaleOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.rect.localScale = Vector3.one * 0.5f;
				this.rect.DOScale(1f, 0.2f).OnComplete(delegate()
				{
					this.view.OnEnterAnimationOver();
				});
			}
			else
			{
				this.rect.localScale = Vector3.one;
			}
		}
		if (this.canvasGroup != null)
		{
			if (this.animType == DialogAnim.AnimType.FadeOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.canvasGroup.alpha = 0f;
				this.canvasGroup.DOFade(1f, 0.2f);
				return;
			}
			this.canvasGroup.alpha = 1f;
		}
	}

	public void Exit()
	{
		if (!this.useExit)
		{
			return;
		}
		if (this.canvasGroup != null)
		{
			if (this.animType == DialogAnim.AnimType.FadeOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.canvasGroup.DOFade(0f, 0.1f);
			}
			else
			{
				this.canvasGroup.alpha = 0f;
			}
		}
		if (this.rect != null)
		{
			if (this.animType == DialogAnim.AnimType.ScaleOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.rect.DOScale(0f, 0.1f).OnComplete(delegate()
				{
					if (this.view == null)
					{
						this.view = base.GetComponent<BaseView>();
					}
					if (this.view != null)
					{
						this.view.OnExitAnimationOver();
					}
				});
				return;
			}
			this.rect.DOScale(1f, 0.1f).OnComplete(delegate()
			{
				if (this.view == null)
				{
					this.view = base.GetComponent<BaseView>();
				}
				if (this.view != null)
				{
					this.view.OnExitAnimationOver();
				}
			});
		}
	}

	public const float initScale = 0.5f;

	public const float initAlpha = 0f;

	public RectTransform rect;

	public CanvasGroup canvasGroup;

	public const float enterTime = 0.2f;

	public const float exitTime = 0.1f;

	public bool useEnter = true;

	public bool useExit = true;

	public DialogAnim.AnimType animType = DialogAnim.AnimType.Both;

	private BaseView view;

	public enum AnimType
	{
		ScaleOnly,
		FadeOnly,
		Both
	}
}

public abstract class DrawMeshBase : MonoBehaviour
{
	private void Awake()
	{
		this.targetFilter = base.GetComponent<MeshFilter>();
	}

	protected abstract void DrawMesh();

	protected MeshFilter targetFilter;

	protected Mesh mesh;

	protected int[] tris;

	protected Vector2[] uvs;

	protected Vector3[] normals;
}

public class DrawPolyMesh : DrawMeshBase
{
	public void SetPolyPoints(List<Vector3> inputPoints, bool useCircle = true)
	{
		this.ResetData();
		this.SetPolyPointsInternal(inputPoints, useCircle);
	}

	public void Reset()
	{
		this.ResetMesh();
		this.ResetLine();
	}

	private void ResetMesh()
	{
		this.targetFilter.mesh = null;
	}

	private void ResetLine()
	{
		this.lineRenderer.positionCount = 0;
	}

	private void ResetData()
	{
		this.points.Clear();
		this.indexes.Clear();
		this.origPoints.Clear();
	}

	private void SetPolyPointsInternal(List<Vector3> inputPoints, bool useCircle = true)
	{
		this.points = this.RegularPoints(inputPoints);
		if (useCircle)
		{
			this.points = this.convertToCircle(this.points);
		}
		int i = 0;
		int count = this.points.Count;
		while (i < count)
		{
			this.indexes.Add(i);
			i++;
		}
		this.DrawPolygon(this.points);
		this.DrawLine(this.points);
	}

	private void ConvertPositions(List<Vector3> inputPoints)
	{
		if (inputPoints == null || inputPoints.Count == 0)
		{
			return;
		}
		this.linePathPosList.Clear();
		for (int i = 0; i < inputPoints.Count; i++)
		{
			this.linePathPosList.Add(this.lineRenderer.transform.TransformPoint(inputPoints[i]));
		}
	}

	private void DrawLine(List<Vector3> inputPoints)
	{
		if (inputPoints == null || inputPoints.Count == 0)
		{
			return;
		}
		inputPoints = new List<Vector3>(inputPoints);
		inputPoints.Add(inputPoints[0]);
		this.linePathPosList = new List<Vector3>(inputPoints);
		if (this.lineRenderer.useWorldSpace)
		{
			this.ConvertPositions(inputPoints);
		}
		this.lineRenderer.positionCount = this.linePathPosList.Count;
		this.lineRenderer.SetPositions(this.linePathPosList.ToArray());
	}

	private List<Vector3> RegularPoints(List<Vector3> inputPoints)
	{
		if (inputPoints == null)
		{
			return null;
		}
		return new List<Vector3>(inputPoints);
	}

	private List<Vector3> convertToCircle(List<Vector3> pointList)
	{
		List<Vector3> list = new List<Vector3>();
		int i = 0;
		int count = pointList.Count;
		while (i < count)
		{
			int index = i - 1;
			if (i == 0)
			{
				index = count - 1;
			}
			int index2 = i + 1;
			if (i >= count - 1)
			{
				index2 = 0;
			}
			Vector2 lhs = pointList[index] - pointList[i];
			Vector2 rhs = pointList[index2] - pointList[i];
			float circleRaido_Inc = this.CircleRaido_Inc;
			float num = lhs.sqrMagnitude;
			float num2 = rhs.sqrMagnitude;
			Vector2 ptByInc = this.getPtByInc(pointList[i], lhs, circleRaido_Inc);
			float plumbK = this.getPlumbK(lhs);
			Vector2 ptByInc2 = this.getPtByInc(pointList[i], rhs, circleRaido_Inc);
			float plumbK2 = this.getPlumbK(rhs);
			if (float.IsInfinity(plumbK) && float.IsInfinity(plumbK2))
			{
				list.Add(pointList[i]);
			}
			else
			{
				float num3;
				float num4;
				if (float.IsInfinity(plumbK))
				{
					num3 = ptByInc.x;
					num4 = plumbK2 * ptByInc.x + ptByInc2.y - ptByInc2.x * plumbK2;
				}
				else if (float.IsInfinity(plumbK2))
				{
					num3 = ptByInc2.x;
					num4 = plumbK * ptByInc2.x + ptByInc.y - ptByInc.x * plumbK;
				}
				else
				{
					num3 = (plumbK * ptByInc.x - plumbK2 * ptByInc2.x + ptByInc2.y - ptByInc.y) / (plumbK - plumbK2);
					num4 = plumbK * (num3 - ptByInc.x) + ptByInc.y;
				}
				Vector2 vector = new Vector2(num3, num4);
				float magnitude = (vector - ptByInc).magnitude;
				Vector2 lhs2 = ptByInc - vector;
				Vector2 rhs2 = ptByInc2 - vector;
				this.crossDir = this.GetCross(lhs2, rhs2);
				if (this.crossDir == 0f)
				{
					this.crossDir = 1f;
				}
				this.AddPoint(list, ptByInc);
				this.SetPoints(list, vector, ptByInc, ptByInc2, magnitude);
				this.AddPoint(list, ptByInc2);
			}
			i++;
		}
		return list;
	}

	private void SetPoints(List<Vector3> tempPointList, Vector2 crossPoint, Vector2 plumbPoint0, Vector2 plumbPoint1, float radius)
	{
		Vector2 lhs = plumbPoint0 - crossPoint;
		Vector2 rhs = plumbPoint1 - crossPoint;
		if (Mathf.Abs(Vector2.Dot(lhs.normalized, rhs.normalized)) >= Mathf.Cos(this.Angle_Each / 180f * 3.1415927f))
		{
			return;
		}
		Vector2 b = (lhs.normalized + rhs.normalized).normalized * radius;
		float cross = this.GetCross(lhs, rhs);
		if (cross * this.crossDir > 0f)
		{
			this.SetPoints(tempPointList, crossPoint, plumbPoint0, crossPoint + b, radius);
			this.AddPoint(tempPointList, crossPoint + b);
			this.SetPoints(tempPointList, crossPoint, crossPoint + b, plumbPoint1, radius);
			return;
		}
		if (cross * this.crossDir >= 0f)
		{
			return;
		}
		this.SetPoints(tempPointList, crossPoint, crossPoint + b, plumbPoint1, radius);
		this.AddPoint(tempPointList, crossPoint + b);
		this.SetPoints(tempPointList, crossPoint, plumbPoint0, crossPoint + b, radius);
	}

	private float GetCross(Vector2 l1, Vector2 l2)
	{
		return l1.x * l2.y - l2.x * l1.y;
	}

	private void AddPoint(List<Vector3> tempPointList, Vector3 point)
	{
		tempPointList.Add(point);
	}

	private Vector2 getPtByInc(Vector2 startPoint, Vector2 lineVec, float length)
	{
		return startPoint + lineVec.normalized * length;
	}

	private float getPlumbK(Vector2 lineVec)
	{
		return -lineVec.x / lineVec.y;
	}

	private float getAngle(Vector2 lineVec)
	{
		return Mathf.Atan(lineVec.y / lineVec.x);
	}

	protected override void DrawMesh()
	{
		this.ResetMesh();
		this.DrawPolygon(this.points);
	}

	private void DrawPolygon(List<Vector3> tempPoints)
	{
		this.DrawWithPoly2Tri(tempPoints);
	}

	private void DrawWithPoly2Tri(List<Vector3> tempPoints)
	{
		List<PolygonPoint> list = new List<PolygonPoint>();
		foreach (Vector3 tempPoint in tempPoints)
		{
			PolygonPoint item = new PolygonPoint((double)tempPoint.x, (double)tempPoint.y);
			list.Add(item);
		}
		Polygon polygon = new Polygon(list);
		DrawPolyMesh.PolygonInfo polygonInfo = new DrawPolyMesh.PolygonInfo("test", polygon);
		polygonInfo.Triangulate();
		if (polygonInfo.LastTriangulationException != null)
		{
			Debug.LogError("tri error!");
			return;
		}
		try
		{
			this.dic.Clear();
			this.mesh = new Mesh();
			this.mesh.name = "Polygon";
			IList<DelaunayTriangle> triangles = polygonInfo.Polygon.Triangles;
			IList<TriangulationPoint> points = polygonInfo.Polygon.Points;
			List<TriangulationPoint> list2 = new List<TriangulationPoint>(points);
			foreach (DelaunayTriangle delaunayTriangle in triangles)
			{
				if (delaunayTriangle != null)
				{
					foreach (TriangulationPoint item2 in delaunayTriangle.Points)
					{
						if (list2.IndexOf(item2) < 0)
						{
							list2.Add(item2);
						}
						if (!this.dic.ContainsKey(item2))
						{
							this.dic.Add(item2, list2.IndexOf(item2));
						}
					}
				}
			}
			this.mesh.vertices = tempPoints.ToArray();
			List<int> list3 = new List<int>();
			foreach (DelaunayTriangle delaunayTriangle2 in triangles)
			{
				foreach (TriangulationPoint key in delaunayTriangle2.Points)
				{
					if (this.dic.ContainsKey(key))
					{
						list3.Add(this.dic[key]);
					}
					else
					{
						Debug.LogError("not find");
					}
				}
			}
			this.mesh.triangles = list3.ToArray();
			this.normals = new Vector3[this.mesh.vertices.Length];
			for (int i = 0; i < this.mesh.vertices.Length; i++)
			{
				this.normals[i] = new Vector3(0f, 0f, 1f);
			}
			this.mesh.normals = this.normals;
			this.mesh.RecalculateBounds();
			this.mesh.RecalculateTangents();
			this.targetFilter.mesh = this.mesh;
		}
		catch
		{
			Debug.LogError("tri error!");
		}
	}

	private void DebugTriInts(List<int> triInts)
	{
		string text = string.Empty;
		foreach (int num in triInts)
		{
			text = text + num.ToString() + ",";
		}
		Debug.LogError(text);
	}

	public LineRenderer lineRenderer;

	[NonSerialized]
	public List<Vector3> points = new List<Vector3>();

	private float crossDir;

	[NonSerialized]
	public List<int> indexes = new List<int>();

	[NonSerialized]
	public List<Vector3> origPoints = new List<Vector3>();

	[NonSerialized]
	private List<Vector3> linePathPosList = new List<Vector3>();

	private float CircleRaido_Inc = 10f;

	private float Angle_Each = 25f;

	private Dictionary<TriangulationPoint, int> dic = new Dictionary<TriangulationPoint, int>();

	private List<Vector3> bigTempPoints;

	private class PolygonInfo
	{
		public PolygonInfo(string name, Polygon polygon)
		{
			this.Name = name;
			this.Polygon = polygon;
			this.Triangulate();
		}

		public string Name { get; private set; }

		public TimeSpan LastTriangulationDuration { get; private set; }

		public Exception LastTriangulationException { get; private set; }

		public Polygon Polygon { get; private set; }

		private static Polygon CleanClone(Polygon polygon)
		{
			Polygon polygon2 = new Polygon((from p in polygon.Points
			select new PolygonPoint(p.X, p.Y)).ToArray<PolygonPoint>());
			if (polygon.Holes != null)
			{
				foreach (Polygon polygon3 in polygon.Holes)
				{
					polygon2.AddHole(DrawPolyMesh.PolygonInfo.CleanClone(polygon3));
				}
			}
			return polygon2;
		}

		public void Triangulate()
		{
			DateTime now = DateTime.Now;
			try
			{
				this.LastTriangulationException = null;
				Polygon polygon = DrawPolyMesh.PolygonInfo.CleanClone(this.Polygon);
				P2T.Triangulate(polygon);
				this.Polygon = polygon;
			}
			catch (Exception ex)
			{
				this.LastTriangulationException = ex;
			}
			DateTime now2 = DateTime.Now;
			this.LastTriangulationDuration = now2 - now;
		}
	}
}

public class GameBackDoor : MonoBehaviour, IBackdoorListener
{
	private void Start()
	{
		base.StartCoroutine(this.StartLater());
	}

	private void OnDestroy()
	{
		BackdoorService.RemoveCommandListener(this);
	}

	private IEnumerator StartLater()
	{
		yield return new WaitForSeconds(1f);
		BackdoorService.AddCommandListener(this);
		this.view = base.GetComponent<BaseView>();
		yield break;
	}

	public void Call(BackdoorCommand callCommand)
	{
		Debugger.LogD("GameBackDoor command: " + callCommand.Command.ToLower());
		bool flag = false;
		if (callCommand.Command.ToLower().Equals(DataStorage.GetString(AppService.CATEG_APPPARAMS, "bdcode", string.Empty)))
		{
			return;
		}
		if (callCommand.Command.ToLower().Equals("hzadtest"))
		{
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("buildtime"))
		{
			string buildInfo = Utility.GetBuildInfo();
			NativeAlertDialog.OpenAlertDialog("BuildTime", buildInfo, "ok", null);
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("gotolevel"))
		{
			int num;
			if (int.TryParse(callCommand.InputValue, out num))
			{
				Singleton<LevelDataMgr>.Instance.TopLevelID = num;
			}
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("clearcd"))
		{
			AdsManager.ClearAdCDNow();
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("showleftcd"))
		{
			float leftNextAdTime = AdsManager.GetLeftNextAdTime();
			NativeAlertDialog.OpenAlertDialog("剩余时间", leftNextAdTime.ToString(), "Ok", null);
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("subcoin"))
		{
			Singleton<ItemDataMgr>.Instance.UseItem(ItemType.coin, int.Parse(callCommand.InputValue));
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("addcoin"))
		{
			Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, int.Parse(callCommand.InputValue), ItemSourceType.FromBackDoor, MiniGameID.None);
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("addminicoin"))
		{
			Singleton<MiniGamesMgr>.Instance.AddMiniCoin(int.Parse(callCommand.InputValue), ItemSourceType.FromBackDoor, MiniGameID.None);
			Singleton<MiniGamesMgr>.Instance.IsCheat = true;
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("addpuzzlestar"))
		{
			Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().starCount += int.Parse(callCommand.InputValue);
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("quickpass"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsQuickPass = true;
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("quickhint"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsQuickHint = true;
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("quickstuck"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsQuickStuck = true;
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("checkgrid"))
		{
			Singleton<LevelDataMgr>.Instance.CheatIsCheckGrid = true;
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteleveldata"))
		{
			Singleton<LevelDataMgr>.Instance.ResetLevelProgress();
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteeventdata"))
		{
			Singleton<EventDataMgr>.Instance.ResetEventData();
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteitemdata"))
		{
			Singleton<ItemDataMgr>.Instance.ResetData();
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("deleteallsavedata"))
		{
			this.ResetAllData();
			flag = true;
		}
		if (callCommand.Command.ToLower().Equals("coronadata"))
		{
			this.ResetAllData();
			List<int> list = Utility.splitStringToIntList(callCommand.InputValue.ToString(), ",");
			if (list.Count >= 2)
			{
				OldVersionUsefullData oldVersionUsefullData = new OldVersionUsefullData
				{
					topLevel = list[0],
					hintCount = list[1]
				};
				Singleton<EventDataMgr>.Instance.ProcessInheritCoronaData(oldVersionUsefullData, ItemSourceType.FromBackDoor);
				flag = true;
			}
		}
		if (flag)
		{
			NativeAlertDialog.OpenAlertDialog("设置成功", "设置成功", "Ok", null);
			MessageEventMgr.Instance.SendNotification("msg_cheat_command_over", null, string.Empty);
			this.view.RunAnimationOnExit();
			return;
		}
		NativeAlertDialog.OpenAlertDialog("UnAvailable Command", "please try again", "Ok", null);
	}

	private void ResetAllData()
	{
		Singleton<LevelDataMgr>.Instance.ResetLevelProgress();
		Singleton<ItemDataMgr>.Instance.ResetData();
		Singleton<EventDataMgr>.Instance.ResetEventData();
		Singleton<ExtraWordMgr>.Instance.ResetExtraData();
	}

	private BaseView view;
}

public class GameIAPDelegate : IIAPDelegate
{
	public void OnPurchaseArrived(string iapKey)
	{
		DictShopItem shopItemByID = DictShopItemMgr.getShopItemByID(iapKey);
		Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, shopItemByID.coin, ItemSourceType.FromIap, MiniGameID.None);
		if (shopItemByID.noads > 0)
		{
			Singleton<EventDataMgr>.Instance.IsNoAds = true;
		}
		if (iapKey == "pkg_once_1" || iapKey == "pkg_once_2" || iapKey == "pkg_once_3" || iapKey == "pkg_once_4")
		{
			EventDataMgr.TriggerEvent(string.Format("{0}_bought", iapKey));
		}
		MessageEventMgr.Instance.SendNotification("onIapSuccess", null, string.Empty);
		if (shopItemByID.coin > 0 && CoinManager.Current != null)
		{
			ParticlesMngr.instance.PlayFlyCoinAnim(null, CoinManager.Current.coinIcon.transform, 6, CurveManager.instance.coinFly, delegate()
			{
				MessageEventMgr.Instance.SendNotification("afterIAPSuceessFlyCoin", null, string.Empty);
			}, 50, 0.2f);
		}
		Singleton<EventDataMgr>.Instance.IapSuccessTimes++;
	}

	public void OnQueryInventoryBegin()
	{
	}

	public void OnQueryInventoryEnd(int purchaseCount)
	{
	}

	public void OnRestoreArrived(RestoreData restoreData)
	{
		ParticlesMngr.instance.ShowUrgentMsg(DictLocalizationMgr.GetText("setting_restore_success"), true);
	}
}

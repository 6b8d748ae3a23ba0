using System;
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using UnityEngine;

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

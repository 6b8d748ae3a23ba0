/*
 * Turns a list of outline points into a flat filled mesh and a closed LineRenderer outline.
 * SetPolyPoints copies the input and can replace each corner with a rounded arc (convertToCircle
 * with the recursive SetPoints). It then numbers the points into indexes, triangulates them with
 * Poly2Tri into the cached MeshFilter, and gives the same points, closed into a loop, to the line.
 * The points list is the shared state: DrawMesh rebuilds the mesh from it, and Reset clears what
 * is drawn but leaves the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using UnityEngine;

public class DrawPolyMesh : DrawMeshBase
{
	public void SetPolyPoints(List<Vector3> inputPoints, bool useCircle = true)
	{
		// Clears the previous outline first, because SetPolyPointsInternal only appends to
		// indexes.
		this.ResetData();
		this.SetPolyPointsInternal(inputPoints, useCircle);
	}

	/// <summary>
	/// Clears only what is drawn; points and indexes keep their values, so DrawMesh can redraw
	/// afterwards.
	/// </summary>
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
		// Works on a copy, so rounding never changes the caller's list.
		this.points = this.RegularPoints(inputPoints);
		if (useCircle)
		{
			// Rounded points are Vector2 values widened back to Vector3, so the rounded outline
			// lies at z = 0.
			this.points = this.convertToCircle(this.points);
		}
		int i = 0;
		int count = this.points.Count;
		while (i < count)
		{
			// indexes holds 0..count-1, one entry for each final point after rounding.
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
		// Copies the list before repeating the first point, so points stays open while the line
		// closes; 3 points give 4 line positions.
		inputPoints = new List<Vector3>(inputPoints);
		inputPoints.Add(inputPoints[0]);
		this.linePathPosList = new List<Vector3>(inputPoints);
		if (this.lineRenderer.useWorldSpace)
		{
			// Moves the positions from the lineRenderer's local space into world space when the
			// renderer draws in world space.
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
		List<Vector3> roundedPoints = new List<Vector3>();
		int i = 0;
		int count = pointList.Count;
		while (i < count)
		{
			// Neighbours wrap around: the first corner uses the last point as its predecessor, and
			// the last corner uses the first point as its successor.
			int prevIndex = i - 1;
			if (i == 0)
			{
				prevIndex = count - 1;
			}
			int nextIndex = i + 1;
			if (i >= count - 1)
			{
				nextIndex = 0;
			}
			Vector2 lhs = pointList[prevIndex] - pointList[i];
			Vector2 rhs = pointList[nextIndex] - pointList[i];
			float circleRaido_Inc = this.CircleRaido_Inc;
			// The arc touches each edge CircleRaido_Inc (10 units) from the corner, at plumbPoint0
			// and plumbPoint1.
			Vector2 plumbPoint0 = this.getPtByInc(pointList[i], lhs, circleRaido_Inc);
			// This is the slope of the line perpendicular to the edge; a horizontal edge (y = 0)
			// gives infinity, meaning a vertical perpendicular.
			float plumbK = this.getPlumbK(lhs);
			Vector2 plumbPoint1 = this.getPtByInc(pointList[i], rhs, circleRaido_Inc);
			float plumbK2 = this.getPlumbK(rhs);
			// With both edges horizontal the two perpendiculars are parallel, so no centre exists
			// and the corner is kept as it is.
			if (float.IsInfinity(plumbK) && float.IsInfinity(plumbK2))
			{
				roundedPoints.Add(pointList[i]);
			}
			else
			{
				float crossX;
				float crossY;
				if (float.IsInfinity(plumbK))
				{
					// A vertical perpendicular through plumbPoint0 fixes x, and the other
					// perpendicular's line equation gives y.
					crossX = plumbPoint0.x;
					crossY = plumbK2 * plumbPoint0.x + plumbPoint1.y - plumbPoint1.x * plumbK2;
				}
				else if (float.IsInfinity(plumbK2))
				{
					// Example: corner (0,0), previous (0,100), next (100,0). Then plumbPoint0 =
					// (0,10) with slope 0 and plumbPoint1 = (10,0) with infinite slope, so crossX
					// = 10 and crossY = 0*10 + 10 - 0 = 10, giving centre (10,10) and radius 10.
					crossX = plumbPoint1.x;
					crossY = plumbK * plumbPoint1.x + plumbPoint0.y - plumbPoint0.x * plumbK;
				}
				else
				{
					// Intersects the two perpendicular lines y = k(x - x0) + y0 to find the centre
					// of the arc.
					crossX = (plumbK * plumbPoint0.x - plumbK2 * plumbPoint1.x + plumbPoint1.y - plumbPoint0.y) / (plumbK - plumbK2);
					crossY = plumbK * (crossX - plumbPoint0.x) + plumbPoint0.y;
				}
				Vector2 crossPoint = new Vector2(crossX, crossY);
				float radius = (crossPoint - plumbPoint0).magnitude;
				Vector2 lhs2 = plumbPoint0 - crossPoint;
				Vector2 rhs2 = plumbPoint1 - crossPoint;
				// crossDir records which way this corner's arc turns, so SetPoints can keep the
				// points ordered from plumbPoint0 to plumbPoint1; a zero cross counts as positive.
				this.crossDir = this.GetCross(lhs2, rhs2);
				if (this.crossDir == 0f)
				{
					this.crossDir = 1f;
				}
				// Each rounded corner contributes at least its two tangent points, with the
				// interior arc points between them.
				this.AddPoint(roundedPoints, plumbPoint0);
				this.SetPoints(roundedPoints, crossPoint, plumbPoint0, plumbPoint1, radius);
				this.AddPoint(roundedPoints, plumbPoint1);
			}
			i++;
		}
		return roundedPoints;
	}

	private void SetPoints(List<Vector3> tempPointList, Vector2 crossPoint, Vector2 plumbPoint0, Vector2 plumbPoint1, float radius)
	{
		Vector2 lhs = plumbPoint0 - crossPoint;
		Vector2 rhs = plumbPoint1 - crossPoint;
		// Stops splitting once the angle between the two radii is under Angle_Each (25°, converted
		// to radians), that is |dot| >= cos 25° ≈ 0.906. A 90° arc splits to 45° (0.707), then to
		// 22.5° (0.924), which adds 3 interior points.
		if (Mathf.Abs(Vector2.Dot(lhs.normalized, rhs.normalized)) >= Mathf.Cos(this.Angle_Each / 180f * Mathf.PI))
		{
			return;
		}
		// The sum of the two unit radii points to the middle of the sub-arc, and scaling it to
		// radius puts the new point on the circle.
		Vector2 bisector = (lhs.normalized + rhs.normalized).normalized * radius;
		float cross = this.GetCross(lhs, rhs);
		// If the sub-arc turns the same way as the whole corner, the first half, the midpoint and
		// the second half are added in order; the opposite turn adds them reversed, and a zero
		// cross adds nothing.
		if (cross * this.crossDir > 0f)
		{
			this.SetPoints(tempPointList, crossPoint, plumbPoint0, crossPoint + bisector, radius);
			this.AddPoint(tempPointList, crossPoint + bisector);
			this.SetPoints(tempPointList, crossPoint, crossPoint + bisector, plumbPoint1, radius);
			return;
		}
		if (cross * this.crossDir >= 0f)
		{
			return;
		}
		this.SetPoints(tempPointList, crossPoint, crossPoint + bisector, plumbPoint1, radius);
		this.AddPoint(tempPointList, crossPoint + bisector);
		this.SetPoints(tempPointList, crossPoint, plumbPoint0, crossPoint + bisector, radius);
	}

	private float GetCross(Vector2 l1, Vector2 l2)
	{
		// This is the z part of the 2D cross product; its sign gives the turn direction.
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
		// Returns the negative reciprocal of the edge slope y/x.
		return -lineVec.x / lineVec.y;
	}

	private float getAngle(Vector2 lineVec)
	{
		return Mathf.Atan(lineVec.y / lineVec.x);
	}

	protected override void DrawMesh()
	{
		// Clears the filter first, so a failed triangulation leaves no old mesh; the line is not
		// redrawn.
		this.ResetMesh();
		this.DrawPolygon(this.points);
	}

	private void DrawPolygon(List<Vector3> tempPoints)
	{
		this.DrawWithPoly2Tri(tempPoints);
	}

	private void DrawWithPoly2Tri(List<Vector3> tempPoints)
	{
		List<PolygonPoint> polygonPoints = new List<PolygonPoint>();
		foreach (Vector3 tempPoint in tempPoints)
		{
			// Only x and y go to Poly2Tri; z matters only through the vertices set below.
			polygonPoints.Add(new PolygonPoint(tempPoint.x, tempPoint.y));
		}
		Polygon polygon = new Polygon(polygonPoints);
		DrawPolyMesh.PolygonInfo polygonInfo = new DrawPolyMesh.PolygonInfo("test", polygon);
		polygonInfo.Triangulate();
		// On failure the filter keeps whatever mesh it already had.
		if (polygonInfo.LastTriangulationException != null)
		{
			Debug.LogError("tri error!");
			return;
		}
		try
		{
			this.pointIndexMap.Clear();
			this.mesh = new Mesh();
			this.mesh.name = "Polygon";
			IList<DelaunayTriangle> triangles = polygonInfo.Polygon.Triangles;
			IList<TriangulationPoint> points = polygonInfo.Polygon.Points;
			// A triangle corner's index is its position in the triangulated polygon's point list;
			// points found only in triangles are appended after those.
			List<TriangulationPoint> vertexOrder = new List<TriangulationPoint>(points);
			foreach (DelaunayTriangle delaunayTriangle in triangles)
			{
				if (delaunayTriangle != null)
				{
					foreach (TriangulationPoint triPoint in delaunayTriangle.Points)
					{
						if (vertexOrder.IndexOf(triPoint) < 0)
						{
							vertexOrder.Add(triPoint);
						}
						if (!this.pointIndexMap.ContainsKey(triPoint))
						{
							this.pointIndexMap.Add(triPoint, vertexOrder.IndexOf(triPoint));
						}
					}
				}
			}
			// The vertices are the input points, so the triangle indices rely on the cloned
			// polygon keeping its points in input order.
			this.mesh.vertices = tempPoints.ToArray();
			List<int> triangleIndices = new List<int>();
			foreach (DelaunayTriangle triangle in triangles)
			{
				foreach (TriangulationPoint key in triangle.Points)
				{
					if (this.pointIndexMap.ContainsKey(key))
					{
						// Three indices per triangle, in the order Poly2Tri lists the triangle's
						// points.
						triangleIndices.Add(this.pointIndexMap[key]);
					}
					else
					{
						Debug.LogError("not find");
					}
				}
			}
			this.mesh.triangles = triangleIndices.ToArray();
			this.normals = new Vector3[this.mesh.vertices.Length];
			for (int i = 0; i < this.mesh.vertices.Length; i++)
			{
				// Every normal faces +Z, because the mesh is flat in the XY plane.
				this.normals[i] = new Vector3(0f, 0f, 1f);
			}
			this.mesh.normals = this.normals;
			this.mesh.RecalculateBounds();
			this.mesh.RecalculateTangents();
			this.targetFilter.mesh = this.mesh;
		}
		catch
		{
			// Any exception while building the mesh is logged and swallowed; the filter keeps its
			// previous mesh, because it is assigned last.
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

	/// <summary>
	/// Reset and DrawLine both use this renderer, so it must be assigned.
	/// </summary>
	public LineRenderer lineRenderer;

	/// <summary>
	/// Holds the outline after optional rounding; DrawMesh rebuilds the mesh from it.
	/// </summary>
	[NonSerialized]
	public List<Vector3> points = new List<Vector3>();

	/// <summary>
	/// Set for each corner in convertToCircle and read by every recursive SetPoints call for that
	/// corner.
	/// </summary>
	private float crossDir;

	[NonSerialized]
	public List<int> indexes = new List<int>();

	[NonSerialized]
	public List<Vector3> origPoints = new List<Vector3>();

	[NonSerialized]
	private List<Vector3> linePathPosList = new List<Vector3>();

	/// <summary>
	/// Distance from each corner along its edges at which rounding starts, in the same units as the
	/// points.
	/// </summary>
	private float CircleRaido_Inc = 10f;

	/// <summary>
	/// Largest angle, in degrees, that one arc segment may span before it is split.
	/// </summary>
	private float Angle_Each = 25f;

	private Dictionary<TriangulationPoint, int> pointIndexMap = new Dictionary<TriangulationPoint, int>();

	private List<Vector3> bigTempPoints;

	private class PolygonInfo
	{
		public PolygonInfo(string name, Polygon polygon)
		{
			this.Name = name;
			this.Polygon = polygon;
			// The constructor triangulates at once, so Polygon and LastTriangulationException are
			// set as soon as the object exists.
			this.Triangulate();
		}

		public string Name { get; private set; }

		public TimeSpan LastTriangulationDuration { get; private set; }

		public Exception LastTriangulationException { get; private set; }

		public Polygon Polygon { get; private set; }

		private static Polygon CleanClone(Polygon polygon)
		{
			// Builds new PolygonPoint objects from coordinates only and copies holes recursively,
			// so each run starts from untriangulated points.
			Polygon clone = new Polygon((from p in polygon.Points
			select new PolygonPoint(p.X, p.Y)).ToArray<PolygonPoint>());
			if (polygon.Holes != null)
			{
				foreach (Polygon hole in polygon.Holes)
				{
					clone.AddHole(DrawPolyMesh.PolygonInfo.CleanClone(hole));
				}
			}
			return clone;
		}

		public void Triangulate()
		{
			DateTime startTime = DateTime.Now;
			try
			{
				this.LastTriangulationException = null;
				Polygon polygon = DrawPolyMesh.PolygonInfo.CleanClone(this.Polygon);
				P2T.Triangulate(polygon);
				// Polygon is replaced only on success; on an exception the previous polygon stays
				// and the exception is stored.
				this.Polygon = polygon;
			}
			catch (Exception ex)
			{
				this.LastTriangulationException = ex;
			}
			DateTime endTime = DateTime.Now;
			// Wall-clock time, measured whether or not triangulation failed.
			this.LastTriangulationDuration = endTime - startTime;
		}
	}
}

// Small working replacement for the Poly2Tri triangulation library: the members DrawPolyMesh calls.
// P2T.Triangulate splits a simple polygon into triangles by ear clipping; the triangles hold the
// polygon's own point objects, so a caller can map them back to its vertex list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Poly2Tri
{
	public class Point2D
	{
		public double X;
		public double Y;

		public Point2D(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class TriangulationPoint : Point2D
	{
		public TriangulationPoint(double x, double y) : base(x, y) { }
	}

	public class PolygonPoint : TriangulationPoint
	{
		public PolygonPoint(double x, double y) : base(x, y) { }
	}

	public struct FixedArray3<T> : IEnumerable<T> where T : class
	{
		public T _0, _1, _2;

		public IEnumerator<T> GetEnumerator()
		{
			yield return _0;
			yield return _1;
			yield return _2;
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>
	/// Only the three points are kept here, and the triangles come from ear clipping, so they need
	/// not meet the Delaunay condition that Poly2Tri's constrained Delaunay triangulation gives.
	/// </summary>
	public class DelaunayTriangle
	{
		public FixedArray3<TriangulationPoint> Points;

		public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
		{
			Points._0 = a;
			Points._1 = b;
			Points._2 = c;
		}
	}

	public class Polygon
	{
		private readonly List<TriangulationPoint> _points = new List<TriangulationPoint>();
		private readonly List<DelaunayTriangle> _triangles = new List<DelaunayTriangle>();
		private List<Polygon> _holes;

		public Polygon(IList<PolygonPoint> points)
		{
			_points.AddRange(points);
		}

		public Polygon(params PolygonPoint[] points) : this((IList<PolygonPoint>)points) { }

		public IList<TriangulationPoint> Points { get { return _points; } }

		public IList<DelaunayTriangle> Triangles { get { return _triangles; } }

		public IList<Polygon> Holes { get { return _holes; } }

		public void AddHole(Polygon poly)
		{
			if (_holes == null) _holes = new List<Polygon>();
			_holes.Add(poly);
		}

		internal void EarClip()
		{
			// A polygon with holes throws in this stub, unlike Poly2Tri, which triangulates around
			// the holes added with AddHole.
			if (_holes != null && _holes.Count > 0) throw new NotSupportedException("polygons with holes");
			_triangles.Clear();
			var ring = new List<TriangulationPoint>(_points);
			if (SignedArea(ring) < 0) ring.Reverse();
			int guard = ring.Count * ring.Count;
			while (ring.Count > 3 && guard-- > 0)
			{
				int ear = -1;
				for (int i = 0; i < ring.Count && ear < 0; i++)
				{
					if (IsEar(ring, i)) ear = i;
				}
				if (ear < 0) ear = FirstConvex(ring);
				int n = ring.Count;
				_triangles.Add(new DelaunayTriangle(ring[(ear + n - 1) % n], ring[ear], ring[(ear + 1) % n]));
				ring.RemoveAt(ear);
			}
			if (ring.Count == 3) _triangles.Add(new DelaunayTriangle(ring[0], ring[1], ring[2]));
		}

		private static double SignedArea(List<TriangulationPoint> ring)
		{
			double a = 0;
			for (int i = 0; i < ring.Count; i++)
			{
				var p = ring[i];
				var q = ring[(i + 1) % ring.Count];
				a += p.X * q.Y - q.X * p.Y;
			}
			return a / 2;
		}

		private static double Cross(Point2D a, Point2D b, Point2D c)
		{
			return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
		}

		private static bool IsEar(List<TriangulationPoint> ring, int i)
		{
			int n = ring.Count;
			var a = ring[(i + n - 1) % n];
			var b = ring[i];
			var c = ring[(i + 1) % n];
			if (Cross(a, b, c) <= 0) return false;
			for (int j = 0; j < n; j++)
			{
				var p = ring[j];
				if (p == a || p == b || p == c) continue;
				if (Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0) return false;
			}
			return true;
		}

		private static int FirstConvex(List<TriangulationPoint> ring)
		{
			int n = ring.Count;
			for (int i = 0; i < n; i++)
			{
				if (Cross(ring[(i + n - 1) % n], ring[i], ring[(i + 1) % n]) >= 0) return i;
			}
			return 0;
		}
	}

	public static class P2T
	{
		public static void Triangulate(Polygon p)
		{
			p.EarClip();
		}
	}
}

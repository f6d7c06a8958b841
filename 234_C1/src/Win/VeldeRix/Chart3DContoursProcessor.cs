/*
 * Holds contour plot results: PlotGeometry collects 2D points and polylines, PolygonCollection
 * collects Polygon3D values that pair a vertex array with an index array, and Point3D stores three
 * doubles, optionally taken from a DepthPoint.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.VeldeRix
{
	class PlotGeometry
	{
		private List<PointF> points;
		private List<PointF[]> polylines;

		/// <summary>
		/// Both lists start empty and their setters are private, so callers fill these same
		/// instances.
		/// </summary>
		public PlotGeometry()
		{
			Points = new List<PointF>();
			Polylines = new List<PointF[]>();
		}

		public List<PointF> Points
		{
			get { return points; }
			private set { points = value; }
		}

		public List<PointF[]> Polylines
		{
			get { return polylines; }
			private set { polylines = value; }
		}
	}

	class PolygonCollection
	{
		private List<Polygon3D> polygons;

		public PolygonCollection()
		{
			Polygons = new List<Polygon3D>();
		}

		public List<Polygon3D> Polygons
		{
			get { return polygons; }
			private set { polygons = value; }
		}
	}

	struct Polygon3D
	{
		private Point3D[] vertices;
		private int[] indices;

		public Point3D[] Vertices
		{
			get { return vertices; }
		}

		public int[] Indices
		{
			get { return indices; }
		}

		/// <summary>
		/// The caller's arrays are kept as they are, so later changes to them show through this
		/// polygon.
		/// </summary>
		public Polygon3D(Point3D[] vertices, int[] indices)
		{
			this.vertices = vertices;
			this.indices = indices;
		}		
	}

	/// <summary>
	/// As a struct, a Point3D copied into a local is independent, so writing X, Y or Z changes a
	/// stored vertex only when done through the array element itself.
	/// </summary>
	struct Point3D
	{
		private double x, y, z;

		public double X
		{
			get { return x; }
			set { x = value; }
		}

		public double Y
		{
			get { return y; }
			set { y = value; }
		}

		public double Z
		{
			get { return z; }
			set { z = value; }
		}

		public Point3D(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Point3D(DepthPoint p)
		{
			x = p.PosX;
			y = p.PosY;
			z = p.PosZ;
		}
	}
}

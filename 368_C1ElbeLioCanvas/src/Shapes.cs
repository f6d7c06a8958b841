using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.ElbeLio.Layout;
using C1.Win.Bitmap;

namespace C1.ElbeLio.Canvas
{
	/// <summary>
	/// Implements shape that represents bevel.
	/// </summary>
	public class BevelShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="BevelShape"/> class.
		/// </summary>
		public BevelShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BevelShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public BevelShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BevelShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BevelShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BevelShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BevelShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			// The two points are stored exactly as given, with no reordering. The default
			// constructor passes (0,0) and (-1,-1).
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Bevel; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents left bracket.
	/// </summary>
	public class LeftBracketShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="LeftBracketShape"/> class.
		/// </summary>
		public LeftBracketShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBracketShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public LeftBracketShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBracketShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public LeftBracketShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBracketShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public LeftBracketShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.LeftBracket; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents right bracket.
	/// </summary>
	public class RightBracketShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="RightBracketShape"/> class.
		/// </summary>
		public RightBracketShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBracketShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public RightBracketShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBracketShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RightBracketShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBracketShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RightBracketShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.RightBracket; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents left brace.
	/// </summary>
	public class LeftBraceShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="LeftBraceShape"/> class.
		/// </summary>
		public LeftBraceShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBraceShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public LeftBraceShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBraceShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public LeftBraceShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="LeftBraceShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public LeftBraceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.LeftBrace; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents right brace.
	/// </summary>
	public class RightBraceShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="RightBraceShape"/> class.
		/// </summary>
		public RightBraceShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBraceShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public RightBraceShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBraceShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RightBraceShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RightBraceShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RightBraceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.RightBrace; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents a 24-point star.
	/// </summary>
	public class Seal24Shape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="Seal24Shape"/> class.
		/// </summary>
		public Seal24Shape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal24Shape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public Seal24Shape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal24Shape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Seal24Shape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal24Shape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Seal24Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Seal24; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements block arc shape.
	/// </summary>
	public class BlockArcShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="BlockArcShape"/> class.
		/// </summary>
		public BlockArcShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BlockArcShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public BlockArcShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BlockArcShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BlockArcShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BlockArcShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BlockArcShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.BlockArc; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents smiley face.
	/// </summary>
	public class SmileyFaceShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="SmileyFaceShape"/> class.
		/// </summary>
		public SmileyFaceShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SmileyFaceShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public SmileyFaceShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SmileyFaceShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public SmileyFaceShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SmileyFaceShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public SmileyFaceShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.SmileyFace; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents vertical scroll.
	/// </summary>
	public class VerticalScrollShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="VerticalScrollShape"/> class.
		/// </summary>
		public VerticalScrollShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="VerticalScrollShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public VerticalScrollShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="VerticalScrollShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public VerticalScrollShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="VerticalScrollShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public VerticalScrollShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.VerticalScroll; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents horizontal scroll.
	/// </summary>
	public class HorizontalScrollShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="HorizontalScrollShape"/> class.
		/// </summary>
		public HorizontalScrollShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="HorizontalScrollShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public HorizontalScrollShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="HorizontalScrollShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public HorizontalScrollShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="HorizontalScrollShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public HorizontalScrollShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.HorizontalScroll; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents sun.
	/// </summary>
	public class SunShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="SunShape"/> class.
		/// </summary>
		public SunShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SunShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public SunShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SunShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public SunShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="SunShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public SunShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Sun; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents moon shape.
	/// </summary>
	public class MoonShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="MoonShape"/> class.
		/// </summary>
		public MoonShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="MoonShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public MoonShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="MoonShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public MoonShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="MoonShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public MoonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Moon; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents bracket pair shape.
	/// </summary>
	public class BracketPairShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="BracketPairShape"/> class.
		/// </summary>
		public BracketPairShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracketPairShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public BracketPairShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracketPairShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BracketPairShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracketPairShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BracketPairShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.BracketPair; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents brace pair shape.
	/// </summary>
	public class BracePairShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="BracePairShape"/> class.
		/// </summary>
		public BracePairShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracePairShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public BracePairShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracePairShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BracePairShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="BracePairShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public BracePairShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.BracePair; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents a 4-point star.
	/// </summary>
	public class Seal4Shape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="Seal4Shape"/> class.
		/// </summary>
		public Seal4Shape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal4Shape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public Seal4Shape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal4Shape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Seal4Shape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Seal4Shape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Seal4Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Seal4; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents doubly curved wave shape.
	/// </summary>
	public class DoubleWaveShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="DoubleWaveShape"/> class.
		/// </summary>
		public DoubleWaveShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="DoubleWaveShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public DoubleWaveShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="DoubleWaveShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public DoubleWaveShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="DoubleWaveShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public DoubleWaveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.DoubleWave; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements unknown autoshape shape.
	/// </summary>
	public class UnknownShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="UnknownShape"/> class.
		/// </summary>
		public UnknownShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="UnknownShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public UnknownShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="UnknownShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public UnknownShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="UnknownShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public UnknownShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		/// <summary>
		/// Used for autoshapes that have no dedicated class of their own.
		/// </summary>
		internal override ShapeType ShapeType
		{
			get { return ShapeType.Unknown; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that holds an image.
	/// </summary>
	public class PictureShape : FilledShape
	{
		private Image _img;
		private PictureViewType _view;
		private float _brightness;
		private float _contrast;
		private float _leftClip;
		private float _topClip;
		private float _rightClip;
		private float _bottomClip;
		private string _fileName;

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		public PictureShape()
			: this(null, (Image)null, 0, 0, -1, -1)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="img">Image to draw.</param>
		public PictureShape(Image img)
			: this(null, img, 0, 0, -1, -1)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="img">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		public PictureShape(Image img, int x, int y)
			: this(null, img, x, y, -1, -1)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="img">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		///	<param name="width">Image width in twips.</param>
		///	<param name="height">Image height in twips.</param>
		public PictureShape(Image img, int x, int y, int width, int height)
			: this(null, img, x, y, width, height)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="img">Image to draw.</param>
		///	<param name="rc">Initial image bounds specified in twips.</param>
		public PictureShape(Image img, Rectangle rc)
			: this(null, img, rc.X, rc.Y, rc.Width, rc.Height)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="img">Image to draw.</param>
		///	<param name="cellSize">Size of the cell</param>
		///	<param name="align">Image alignment</param>
		///	<param name="scale">Image scaling</param>
		public PictureShape(Image img, Size cellSize, ContentAlignment align, ImageScaling scale)
			: this(null, img, 0, 0, -1, -1)
		{
			// The starting size is the image's natural size in twips. Stretch replaces it and
			// Scale shrinks or grows it. Clip keeps it, so Clip can produce a size larger than the
			// cell.
			Size sz = GetImageSizeInTwips(img);

			// Only 85% of the cell width is used, rounded to the nearest twip. For example, a
			// 2000-twip cell leaves (int)(1700 + 0.5) = 1700. Every later width calculation in
			// this constructor, including alignment and right clipping, uses this reduced width
			// rather than the caller's value.
			cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5f);
			// RectangleF to preserve aspect ratio
			RectangleF rc;

			switch (scale)
			{
				case ImageScaling.Stretch:
					// Stretch fills the cell exactly, using the reduced width, and the aspect
					// ratio is not kept.
					sz = cellSize;
					break;
				case ImageScaling.Scale:
					// The smaller of the two ratios is used so the whole image fits inside the
					// cell and keeps its aspect ratio. For example, a 2880x1440 image in a
					// 1700x1000 cell gives min(0.590, 0.694) = 0.590, which is about 1700x850.
					float multiplier = Math.Min((float)cellSize.Width / sz.Width, (float)cellSize.Height / sz.Height);
					// The cast truncates, so the scaled size can be one twip under the exact
					// product.
					sz.Width = (int)(sz.Width * multiplier);
					sz.Height = (int)(sz.Height * multiplier);
					break;
				case ImageScaling.Clip:
					break;
			}

			// The rectangle starts at the cell origin. The alignment and clip steps below only
			// adjust it relative to that origin.
			rc = new RectangleF(Point.Empty, sz);

			// offset vertically
			switch (align)
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// The bottom alignments add the full vertical gap between the cell and the
					// image. If the image is taller than the cell, the gap is negative.
					rc.Y += (cellSize.Height - sz.Height);
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					// The middle alignments add half the gap. Because of integer division, an odd
					// gap drops half a twip; for example, a gap of 101 adds 50.
					rc.Y += (cellSize.Height - sz.Height) / 2;
					break;
			}

			// offset horizontally
			switch (align)
			{
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					// The right alignments add the full horizontal gap, measured against the
					// reduced cell width.
					rc.X += cellSize.Width - sz.Width;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					// The center alignments add half the horizontal gap, using integer division.
					rc.X += (cellSize.Width - sz.Width) / 2;
					break;
			}

			// Crop amounts are set only in Clip mode. In the other modes the clip properties keep
			// their earlier values, which start at zero.
			if (scale == ImageScaling.Clip)
			{
				//y
				if (rc.Y < 0)
				{
					// The part above the cell becomes the top crop, and the rectangle is pulled
					// back to the cell's top edge. The order of these three assignments matters:
					// Height must shrink by the same amount before Y is reset to zero.
					TopClip = (float)(-rc.Y);
					rc.Height += rc.Y;
					rc.Y = 0f;
				}
				//x
				if (rc.X < 0)
				{
					// The part left of the cell becomes the left crop. Width shrinks before X is
					// reset so the right edge stays where it was.
					LeftClip = (float)(-rc.X);
					rc.Width += rc.X;
					rc.X = 0f;
				}
				//right
				if (rc.Right > cellSize.Width)
				{
					// The overhang past the reduced cell width becomes the right crop. This runs
					// after the left adjustment, so it uses the final X.
					RightClip = (float)(rc.Right - cellSize.Width);
					rc.Width = cellSize.Width - rc.X;
				}
				//bottom
				if (rc.Bottom > cellSize.Height)
				{
					// The overhang below the cell becomes the bottom crop. This runs after the top
					// adjustment, so it uses the final Y.
					BottomClip = (float)(rc.Bottom - cellSize.Height);
					rc.Height = cellSize.Height - rc.Y;
				}

			}
			// The float rectangle is rounded to whole twips. This replaces the bounds set by the
			// chained constructor.
			this.Rectangle = Rectangle.Round(rc);
		}

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		///	<param name="img">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		///	<param name="width">Image width in twips.</param>
		///	<param name="height">Image height in twips.</param>
		public PictureShape(IShapeContainer container, Image img, int x, int y, int width, int height)
			: this(container, img)
		{
			if (img != null)
			{
				// A negative width or height means "use the image's natural size", and only that
				// dimension is replaced. For example, passing (-1, 500) keeps a height of 500
				// twips.
				if (width < 0 || height < 0)
				{
					Size sz = GetImageSizeInTwips(img);
					if (width < 0)
						width = sz.Width;
					if (height < 0)
						height = sz.Height;
				}
			}

			// Without an image, or for any other value still negative, the dimension is clamped to
			// zero. This means the default constructor yields an empty rectangle at (0,0).
			if (width < 0)
				width = 0;
			if (height < 0)
				height = 0;

			Rectangle = new Rectangle(x, y, width, height);
		}

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="bmp">Image to draw.</param>
		public PictureShape(C1Bitmap bmp)
			: this(null, bmp, 0, 0, -1, -1)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="bmp">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		public PictureShape(C1Bitmap bmp, int x, int y)
			: this(null, bmp, x, y, -1, -1)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="bmp">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		///	<param name="width">Image width in twips.</param>
		///	<param name="height">Image height in twips.</param>
		public PictureShape(C1Bitmap bmp, int x, int y, int width, int height)
			: this(null, bmp, x, y, width, height)
		{ }

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="bmp">Image to draw.</param>
		///	<param name="rc">Initial image bounds specified in twips.</param>
		public PictureShape(C1Bitmap bmp, Rectangle rc)
			: this(null, bmp, rc.X, rc.Y, rc.Width, rc.Height)
		{ }


		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="bmp">Image to draw</param>
		///	<param name="cellSize">Size of the cell</param>
		///	<param name="align">Image alignment</param>
		///	<param name="scale">Image scaling</param>
		public PictureShape(C1Bitmap bmp, Size cellSize, ContentAlignment align, ImageScaling scale)
			: this(null, bmp, 0, 0, -1, -1)
		{
			// The starting size is the bitmap's natural size in twips. Stretch replaces it and
			// Scale rescales it, while Clip keeps it.
			Size sz = GetImageSizeInTwips(bmp);

			// Only 85% of the cell width is used, rounded to the nearest twip. This matches the
			// Image constructor, and all later steps work from this reduced width.
			cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5f);
			// RectangleF to preserve aspect ratio
			RectangleF rc;

			switch (scale)
			{
				case ImageScaling.Stretch:
					// Stretch takes the whole reduced cell size and ignores the aspect ratio.
					sz = cellSize;
					break;
				case ImageScaling.Scale:
					// The smaller ratio is used so the image fits both dimensions with its aspect
					// ratio kept, as in the Image constructor.
					float multiplier = Math.Min((float)cellSize.Width / sz.Width, (float)cellSize.Height / sz.Height);
					// The cast truncates toward zero and can lose up to one twip.
					sz.Width = (int)(sz.Width * multiplier);
					sz.Height = (int)(sz.Height * multiplier);
					break;
				case ImageScaling.Clip:
					break;
			}

			// The rectangle starts at the cell origin with the size chosen above.
			rc = new RectangleF(Point.Empty, sz);

			// offset vertically
			switch (align)
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// The bottom alignments add the full vertical gap, which can be negative.
					rc.Y += (cellSize.Height - sz.Height);
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					// The middle alignments add half the gap, with integer division.
					rc.Y += (cellSize.Height - sz.Height) / 2;
					break;
			}

			// offset horizontally
			switch (align)
			{
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					// The right alignments add the full horizontal gap against the reduced width.
					rc.X += cellSize.Width - sz.Width;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					// The center alignments add half the horizontal gap, using integer division.
					rc.X += (cellSize.Width - sz.Width) / 2;
					break;
			}

			// Crop amounts are recorded only for Clip. The other modes leave the clip properties
			// untouched.
			if (scale == ImageScaling.Clip)
			{
				//y
				if (rc.Y < 0)
				{
					// The top overhang becomes the crop amount. Height is reduced before Y is
					// reset.
					TopClip = (float)(-rc.Y);
					rc.Height += rc.Y;
					rc.Y = 0f;
				}
				//x
				if (rc.X < 0)
				{
					// The left overhang becomes the crop amount. Width is reduced before X is
					// reset.
					LeftClip = (float)(-rc.X);
					rc.Width += rc.X;
					rc.X = 0f;
				}
				//right
				if (rc.Right > cellSize.Width)
				{
					// The overhang past the reduced width becomes the right crop, measured from
					// the final X.
					RightClip = (float)(rc.Right - cellSize.Width);
					rc.Width = cellSize.Width - rc.X;
				}
				//bottom
				if (rc.Bottom > cellSize.Height)
				{
					// The overhang past the cell bottom becomes the bottom crop, measured from the
					// final Y.
					BottomClip = (float)(rc.Bottom - cellSize.Height);
					rc.Height = cellSize.Height - rc.Y;
				}

			}
			// The result is rounded to whole twips and replaces the bounds set by the chained
			// constructor.
			this.Rectangle = Rectangle.Round(rc);
		}

		/// <overloads>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</overloads>
		///	<summary>
		///   Initializes new instance of the <see cref="PictureShape"/> class.
		///	</summary>
		///	<param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		///	<param name="bmp">Image to draw.</param>
		///	<param name="x">Left position of the image in twips.</param>
		///	<param name="y">Top position of the image in twips.</param>
		///	<param name="width">Image width in twips.</param>
		///	<param name="height">Image height in twips.</param>
		public PictureShape(IShapeContainer container, C1Bitmap bmp, int x, int y, int width, int height)
			: this(container, bmp)
		{
			if (bmp != null)
			{
				// A negative dimension is replaced by the bitmap's natural size in twips. The
				// other dimension is kept as given.
				if (width < 0 || height < 0)
				{
					Size sz = GetImageSizeInTwips(bmp);
					if (width < 0)
						width = sz.Width;
					if (height < 0)
						height = sz.Height;
				}
			}

			// Any dimension still negative, for example when there is no bitmap, becomes zero.
			if (width < 0)
				width = 0;
			if (height < 0)
				height = 0;

			Rectangle = new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// Every public constructor reaches this one, which sets the brightness and contrast
		/// defaults of 0.5, the middle of their 0..1 range. It does not set bounds; the calling
		/// constructor does that.
		/// </summary>
		internal PictureShape(IShapeContainer container, Image img)
			: base(container)
		{
			_brightness = 0.5f;
			_contrast = 0.5f;
			_img = img;
		}

		/// <summary>
		/// The bitmap is converted to a GDI+ image here, and from then on only _img is used. A null
		/// bitmap leaves the shape empty.
		/// </summary>
		internal PictureShape(IShapeContainer container, C1Bitmap bmp)
			: base(container)
		{
			_brightness = 0.5f;
			_contrast = 0.5f;
			_img = bmp != null ? bmp.ToGdiBitmap() : null;
		}

		/// <summary>
		/// Gets a value indicating whether the image is empty;
		/// </summary>
		public bool IsEmpty
		{
			// The shape counts as empty whenever no image is held, including when it was built
			// from a null bitmap.
			get { return _img == null; }
		}

		/// <summary>
		/// Gets or sets an image.
		/// </summary>
		public Image Image
		{
			get { return _img; }
			internal set { _img = value; }
		}

		/// <summary>
		/// Gets or sets the way an image is displayed.
		/// </summary>
		public PictureViewType ViewType
		{
			get { return _view; }
			set { _view = value; }
		}

		/// <summary>
		/// Gets or sets the brightness of a <see cref="PictureShape"/> object.
		/// </summary>
		public float Brightness
		{
			get { return _brightness; }
			// Values are clamped into the range 0..1. For example, 1.7 is stored as 1 and -0.2 as
			// 0.
			set { _brightness = Math.Max(0, Math.Min(1, value)); }
		}

		/// <summary>
		/// Gets or sets the contrast of a <see cref="PictureShape"/> object.
		/// </summary>
		public float Contrast
		{
			get { return _contrast; }
			// Values are clamped into the range 0..1, the same as Brightness.
			set { _contrast = Math.Max(0, Math.Min(1, value)); }
		}

		/// <summary>
		/// Gets or sets the number of twips to crop off the left side of a <see cref="PictureShape"/> object.
		/// </summary>
		public float LeftClip
		{
			// The clip values are stored as given, with no clamping.
			get { return _leftClip; }
			set { _leftClip = value; }
		}

		/// <summary>
		/// Gets or sets the number of twips to crop off the right side of a <see cref="PictureShape"/> object.
		/// </summary>
		public float RightClip
		{
			get { return _rightClip; }
			set { _rightClip = value; }
		}

		/// <summary>
		/// Gets or sets the number of twips to crop off the top of a <see cref="PictureShape"/> object.
		/// </summary>
		public float TopClip
		{
			get { return _topClip; }
			set { _topClip = value; }
		}

		/// <summary>
		/// Gets or sets the number of twips to crop off the bottom of a <see cref="PictureShape"/> object.
		/// </summary>
		public float BottomClip
		{
			get { return _bottomClip; }
			set { _bottomClip = value; }
		}

		/// <summary>
		/// Gets or sets the original file name of the specified picture.
		/// </summary>
		public string FileName
		{
			get
			{
				// A null file name is reported as an empty string, so callers never receive null.
				if (_fileName == null)
					return string.Empty;
				return _fileName;
			}
			set { _fileName = value; }
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.PictureFrame; }
		}

		internal override AnchorType AnchorType
		{
			// Pictures use the Picture anchor type. Every other shape in this file uses Default.
			get { return AnchorType.Picture; }
		}

		/// <summary>
		/// Converts the image's pixel size to twips (1440 per inch) at the image's own resolution.
		/// For example, 96 px at 96 dpi gives 96 * 1440 / 96 = 1440 twips, and at 300 dpi it gives
		/// about 461. Results are rounded to the nearest twip.
		/// </summary>
		internal static Size GetImageSizeInTwips(Image img)
		{
			float dpiX = img.HorizontalResolution;
			float dpiY = img.VerticalResolution;

			// A resolution of zero falls back to 96 dpi so the division below stays finite. Width
			// and height are checked separately because either one alone can be zero.
			if (dpiX == 0)
				dpiX = 96f;
			if (dpiY == 0)
				dpiY = 96f;

			// The product is computed before the division, so fractional twips are kept until
			// Math.Round.
			int width = (int)Math.Round(img.Width * 1440 / dpiX);
			int height = (int)Math.Round(img.Height * 1440 / dpiY);

			return new Size(width, height);
		}

		/// <summary>
		/// Same conversion as the Image overload, done in double precision from the bitmap's
		/// DpiX/DpiY. The two overloads must stay in step, because the cell-fitting constructors
		/// for Image and C1Bitmap rely on them in the same way.
		/// </summary>
		internal static Size GetImageSizeInTwips(C1Bitmap bmp)
		{
			double dpiX = bmp.DpiX;
			double dpiY = bmp.DpiY;

			// A zero DPI falls back to 96, matching the Image overload.
			if (dpiX == 0)
				dpiX = 96;
			if (dpiY == 0)
				dpiY = 96;

			int width = (int)Math.Round(bmp.PixelWidth * 1440 / dpiX);
			int height = (int)Math.Round(bmp.PixelHeight * 1440 / dpiY);

			return new Size(width, height);
		}
	}


	/// <summary>
	/// Implements shape that represents ribbon.
	/// </summary>
	public class RibbonShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="RibbonShape"/> class.
		/// </summary>
		public RibbonShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RibbonShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public RibbonShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RibbonShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RibbonShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="RibbonShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public RibbonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Ribbon; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}

	/// <summary>
	/// Implements shape that represents ribbon (up).
	/// </summary>
	public class Ribbon2Shape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="Ribbon2Shape"/> class.
		/// </summary>
		public Ribbon2Shape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Ribbon2Shape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public Ribbon2Shape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Ribbon2Shape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Ribbon2Shape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="Ribbon2Shape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public Ribbon2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.Ribbon2; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents ellipse ribbon.
	/// </summary>
	public class EllipseRibbonShape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbonShape"/> class.
		/// </summary>
		public EllipseRibbonShape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbonShape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public EllipseRibbonShape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbonShape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public EllipseRibbonShape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbonShape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public EllipseRibbonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.EllipseRibbon; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}


	/// <summary>
	/// Implements shape that represents ellipse ribbon (up).
	/// </summary>
	public class EllipseRibbon2Shape : FilledShape
	{
		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbon2Shape"/> class.
		/// </summary>
		public EllipseRibbon2Shape()
			: this(null, 0, 0, -1, -1)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbon2Shape"/> class.
		/// </summary>
		/// <param name="pt1">Start point.</param>
		/// <param name="pt2">End point.</param>
		public EllipseRibbon2Shape(Point pt1, Point pt2)
			: this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbon2Shape"/> class.
		/// </summary>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public EllipseRibbon2Shape(int x1, int y1, int x2, int y2)
			: this(null, x1, y1, x2, y2)
		{ }

		/// <summary>
		/// Initializes new instance of the <see cref="EllipseRibbon2Shape"/> class.
		/// </summary>
		/// <param name="container">The parent <see cref="IShapeContainer"/> object.</param>
		/// <param name="x1">Start point x coordinate.</param>
		/// <param name="y1">Start point y coordinate.</param>
		/// <param name="x2">End point x coordinate.</param>
		/// <param name="y2">End point y coordinate.</param>
		public EllipseRibbon2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
			: base(container)
		{
			StartPoint = new Point(x1, y1);
			EndPoint = new Point(x2, y2);
		}

		internal override ShapeType ShapeType
		{
			get { return ShapeType.EllipseRibbon2; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Default; }
		}
	}
}

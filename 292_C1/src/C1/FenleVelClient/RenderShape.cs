/*
 * Defines printable shape objects in a chain: rectangle, then ellipse, then pie and arc. Arc
 * derives from ellipse, not from pie. Every public constructor without a document forwards a null
 * document to a document-taking overload. That overload runs its base constructor first, then sets
 * geometry (position, size, angles) and then style (outline, plus a fill colour or brush). Each
 * class picks its geometry object in CreateShapeProps and exposes it through a typed property.
 * That property casts down a chain: Pie and Arc go through Ellipse, Ellipse through Rectangle, and
 * Rectangle casts the inherited Shape. CreateRenderObject is overridden at every level, so the
 * object it builds has the caller's concrete type.
 */
using App.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Rectangular shape. Position and size go into the RectangleProps read back through Rectangle;
	/// outline and fill go onto Style.
	/// </summary>
	[Singleton]
	internal class RenderRectangle : RenderShapeBase
	{
		#region Ctors.
		/// <summary>
		/// Same as the document overload called with a null document.
		/// </summary>
		public RenderRectangle()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// The document-free overloads below each put a null document in front of the same
		/// arguments. All real setup therefore happens in the document-taking overloads further
		/// down.
		/// </summary>
		public RenderRectangle(Unit width, Unit height)
			: this(null, width, height)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef border)
			: this(null, width, height, border)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(null, width, height, border, bkgnd)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, width, height, border, bkgnd)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height)
			: this(null, x, y, width, height)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef border)
			: this(null, x, y, width, height, border)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(null, x, y, width, height, border, bkgnd)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, x, y, width, height, border, bkgnd)
		{
		}

		/// <summary>
		/// Hidden from editor completion but still public. Every other RenderRectangle constructor
		/// reaches this one through its chain, so base setup is done before any size, position or
		/// style is written.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc)
			: base(doc)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit width, Unit height)
			: this(doc)
		{
			// Size goes into the shape props, not into Style. Rectangle casts Shape, so Shape must
			// already hold a RectangleProps once the base constructor returns.
			this.Rectangle.Width = width;
			this.Rectangle.Height = height;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit width, Unit height, LineDef border)
			: this(doc, width, height)
		{
			// The size overload runs first, so Width and Height are already set when the outline
			// is stored in Style.ShapeLine.
			this.Style.ShapeLine = border;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(doc, width, height, border)
		{
			// The colour and brush overloads differ only in which Style property takes the fill:
			// ShapeFillColor here, ShapeFillBrush in the next overload.
			this.Style.ShapeFillColor = bkgnd;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(doc, width, height, border)
		{
			this.Style.ShapeFillBrush = bkgnd;
		}

		/// <summary>
		/// Chains through the size-only overload, so Width and Height are written before X and Y.
		/// For example, x 10, y 20, width 50, height 30 ends with X 10, Y 20, Width 50, Height 30.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height)
			: this(doc, width, height)
		{
			this.Rectangle.X = x;
			this.Rectangle.Y = y;
			this.Rectangle.Width = width;
			this.Rectangle.Height = height;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border)
			: this(doc, x, y, width, height)
		{
			// The outline is applied only after all four coordinates are in place.
			this.Style.ShapeLine = border;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(doc, x, y, width, height, border)
		{
			this.Style.ShapeFillColor = bkgnd;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(doc, x, y, width, height, border)
		{
			this.Style.ShapeFillBrush = bkgnd;
		}
		#endregion Ctors.

		#region Overrides.
		/// <summary>
		/// Returns a fresh instance on the same Document; none of this object's size, angles or
		/// style is copied. Each subclass overrides this so the result keeps the subclass type
		/// instead of falling back to the inherited version.
		/// </summary>
		protected override RenderObject CreateRenderObject()
		{
			return new RenderRectangle(this.Document);
		}

		/// <summary>
		/// RenderEllipse inherits this choice of RectangleProps, while RenderPie and RenderArc
		/// replace it with their own props types.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override ShapeProps CreateShapeProps()
		{
			return new RectangleProps();
		}
		#endregion Overrides.

		#region Properties.
		/// <summary>
		/// Typed view of the inherited Shape. It throws InvalidCastException if Shape holds
		/// something that is not a RectangleProps, and returns null if Shape is null.
		/// </summary>
		public RectangleProps Rectangle
		{
			get
			{
				return (RectangleProps)this.Shape;
			}
		}
		#endregion Properties.
	}

	/// <summary>
	/// Adds no state of its own. It keeps RenderRectangle's RectangleProps and changes only the
	/// type CreateRenderObject builds, plus the extra name Ellipse for the same props.
	/// </summary>
	[Singleton]
	internal class RenderEllipse : RenderRectangle
	{
		#region Ctors.
		/// <summary>
		/// Forwards a null document, like RenderRectangle's parameterless constructor.
		/// </summary>
		public RenderEllipse()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Same document-free pattern as RenderRectangle: each overload forwards a null document
		/// plus its own arguments.
		/// </summary>
		public RenderEllipse(Unit width, Unit height)
			: this(null, width, height)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef border)
			: this(null, width, height, border)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(null, width, height, border, bkgnd)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, width, height, border, bkgnd)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height)
			: this(null, x, y, width, height)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef border)
			: this(null, x, y, width, height, border)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: this(null, x, y, width, height, border, bkgnd)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, x, y, width, height, border, bkgnd)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc)
			: base(doc)
		{
		}

		/// <summary>
		/// Each document overload maps one to one onto the RenderRectangle overload with the same
		/// parameters. Size, position and style are therefore set exactly as they are there.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit width, Unit height)
			: base(doc, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit width, Unit height, LineDef border)
			: base(doc, width, height, border)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height)
			: base(doc, x, y, width, height)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border)
			: base(doc, x, y, width, height, border)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
		}
		#endregion Ctors.

		#region Overrides.
		/// <summary>
		/// Without this override the inherited one would build a RenderRectangle, so anything
		/// copied this way would lose its ellipse type.
		/// </summary>
		protected override RenderObject CreateRenderObject()
		{
			return new RenderEllipse(this.Document);
		}
		#endregion Overrides.

		#region Properties.
		/// <summary>
		/// Returns the same object as Rectangle. RenderPie and RenderArc reach their props through
		/// this property.
		/// </summary>
		public RectangleProps Ellipse
		{
			get
			{
				return this.Rectangle;
			}
		}
		#endregion Properties.
	}

	/// <summary>
	/// Swaps the geometry object for EllipsePartProps and adds a start angle and a sweep angle on
	/// top of the ellipse's size and style.
	/// </summary>
	[Singleton]
	internal class RenderPie : RenderEllipse
	{
		#region Ctors.
		public RenderPie()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Document-free angle overloads forward a null document and otherwise pass every argument
		/// on unchanged.
		/// </summary>
		public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle)
			: this(null, width, height, startAngle, sweepAngle)
		{
		}

		public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: this(null, width, height, startAngle, sweepAngle, border)
		{
		}

		public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: this(null, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderPie(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
			: this(null, x, y, width, height, startAngle, sweepAngle)
		{
		}

		public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: this(null, x, y, width, height, startAngle, sweepAngle, border)
		{
		}

		public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: this(null, x, y, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderPie(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, x, y, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc)
			: base(doc)
		{
		}

		/// <summary>
		/// The base chain sets Width and Height first, then the angles are stored on Pie. The
		/// floats are stored as given, with no range check or normalisation at this level. For
		/// example, start 450 with sweep -90 is kept as 450 and -90.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle)
			: base(doc, width, height)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		/// <summary>
		/// The border, colour and brush variants let the base chain apply style before the angles.
		/// Angle assignment is the same in every overload.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: base(doc, width, height, border)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		/// <summary>
		/// The positioned overloads let the base set X, Y, Width and Height (and border and fill in
		/// the longer ones) before the two angles.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
			: base(doc, x, y, width, height)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: base(doc, x, y, width, height, border)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderPie(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
			this.Pie.StartAngle = startAngle;
			this.Pie.SweepAngle = sweepAngle;
		}
		#endregion Ctors.

		#region Overrides.
		/// <summary>
		/// Keeps RenderPie as the concrete type of objects created through this hook.
		/// </summary>
		protected override RenderObject CreateRenderObject()
		{
			return new RenderPie(this.Document);
		}

		/// <summary>
		/// Replaces RenderRectangle's RectangleProps. Pie casts the shape to EllipsePartProps,
		/// which is the type produced here.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override ShapeProps CreateShapeProps()
		{
			return new EllipsePartProps();
		}
		#endregion Overrides.

		#region Properties.
		/// <summary>
		/// Casts twice: Shape to RectangleProps inside Rectangle, then through object to
		/// EllipsePartProps. Whatever Shape holds must pass both casts, or InvalidCastException is
		/// thrown at the first one that fails.
		/// </summary>
		public EllipsePartProps Pie
		{
			get
			{
				return (EllipsePartProps)(object)this.Ellipse;
			}
		}
		#endregion Properties.
	}

	/// <summary>
	/// Derives from RenderEllipse directly, not from RenderPie, so it has no Pie property. Its
	/// geometry object is ArcProps, and the constructors set the same two angles through Arc.
	/// </summary>
	[Singleton]
	internal class RenderArc : RenderEllipse
	{
		#region Ctors.
		public RenderArc()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Document-free angle overloads mirror RenderPie's and forward a null document.
		/// </summary>
		public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle)
			: this(null, width, height, startAngle, sweepAngle)
		{
		}

		public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: this(null, width, height, startAngle, sweepAngle, border)
		{
		}

		public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: this(null, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderArc(Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
			: this(null, x, y, width, height, startAngle, sweepAngle)
		{
		}

		public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: this(null, x, y, width, height, startAngle, sweepAngle, border)
		{
		}

		public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: this(null, x, y, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		public RenderArc(Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: this(null, x, y, width, height, startAngle, sweepAngle, border, bkgnd)
		{
		}

		/// <summary>
		/// Base setup only; with no angles given, the props keep whatever starting values ArcProps
		/// has.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc)
			: base(doc)
		{
		}

		/// <summary>
		/// After the base chain has set the size, StartAngle is written through an EllipsePartProps
		/// cast of Arc, while SweepAngle is written on Arc itself. A cast failure here surfaces as
		/// InvalidCastException from the constructor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle)
			: base(doc, width, height)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		/// <summary>
		/// Style variants: border, then fill colour or brush, are applied by the base chain before
		/// either angle is written.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: base(doc, width, height, border)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, width, height, border, bkgnd)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		/// <summary>
		/// The positioned arc overloads set X, Y, Width and Height through the base before the
		/// angles, as RenderPie does.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle)
			: base(doc, x, y, width, height)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border)
			: base(doc, x, y, width, height, border)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Color bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderArc(C1PrintDocument doc, Unit x, Unit y, Unit width, Unit height, float startAngle, float sweepAngle, LineDef border, System.Drawing.Brush bkgnd)
			: base(doc, x, y, width, height, border, bkgnd)
		{
			((EllipsePartProps)this.Arc).StartAngle = startAngle;
			this.Arc.SweepAngle = sweepAngle;
		}
		#endregion Ctors.

		#region Overrides.
		/// <summary>
		/// Keeps RenderArc as the concrete type. Without it the RenderEllipse override would create
		/// an ellipse.
		/// </summary>
		protected override RenderObject CreateRenderObject()
		{
			return new RenderArc(this.Document);
		}

		/// <summary>
		/// Supplies ArcProps in place of RectangleProps. Arc casts the shape back to this type.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override ShapeProps CreateShapeProps()
		{
			return new ArcProps();
		}
		#endregion Overrides.

		#region Properties.
		/// <summary>
		/// Casts twice: Shape to RectangleProps inside Rectangle, then through object to ArcProps.
		/// Shape must satisfy both casts, or reading Arc throws InvalidCastException.
		/// </summary>
		public ArcProps Arc
		{
			get
			{
				return (ArcProps)(object)this.Ellipse;
			}
		}
		#endregion Properties.
	}
}

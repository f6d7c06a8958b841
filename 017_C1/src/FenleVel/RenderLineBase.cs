using System.Drawing;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Base class for render objects that represent 'multi-line' geometry shapes.
	/// </summary>
	public abstract class RenderLineBase : RenderShapeBase
	{
		/// <summary>
		/// Describes line geometry in a render document.
		/// </summary>
		public new LinePropsBase Line
		{
			get
			{
				// The cast holds because each derived class creates its props through CreateProps
				// with a LinePropsBase subtype.
				return (LinePropsBase)Shape;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLineBase"/> class.
		/// </summary>
		public RenderLineBase() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLineBase"/> class.
		/// </summary>
		/// <param name="document">The document that this render object will belong to.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLineBase(C1PrintDocument document) : base(document)
		{
		}

		/// <summary>
		/// Draws the shape in resolved points specified on the current canvas of the <see cref="Graphics"/> object in specified rectangle.
		/// This method should be overloaded in derived classes.
		/// </summary>
		/// <param name="g">Current graphics with clipping that should not be changed.</param>
		/// <param name="points">The polyline points (coordinates are absolute)</param>
		/// <param name="shapeParams">The line and fill color for shape and shadow and additional parameters.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract void DrawShape(Graphics g, Point[] points, RenderShapeBase.ShapeParams shapeParams);

		#region Render

		/// <summary>
		/// Draws the shape on the current canvas of the <see cref="Graphics"/> object in specified rectangle.
		/// </summary>
		/// <param name="g">Current graphics with clipping that should not be changed.</param>
		/// <param name="drawBoundsPx">The valid drawing rectangle of this render object (absolute rectangle, all values are in pixels).</param>
		/// <param name="shapeParams">The line and fill color for shape and shadow and additional parameters.</param>
		protected override void DrawShape(Graphics g, Rectangle drawBoundsPx, RenderShapeBase.ShapeParams shapeParams)
		{
			// Resolved points are in render units relative to the shape box; each is offset by the
			// box origin to get absolute pixels.
			Point[] points = new Point[Line.ResolvedPoints.Length];
			for (int i = 0; i < points.Length; i++)
			{
				// The device DPI is passed separately per axis, so X uses DpiX and Y uses DpiY.
				points[i].X = drawBoundsPx.X + Document.FromRU(Line.ResolvedPoints[i].X, g.DpiX, true);
				points[i].Y = drawBoundsPx.Y + Document.FromRU(Line.ResolvedPoints[i].Y, g.DpiY, true);
			}
			// Hands off to the derived class overload that works on absolute pixel points.
			DrawShape(g, points, shapeParams);
		}
		#endregion

		#region Fragments
		/// <summary>
		/// Builds <see cref="RenderFragment"/> for this render object.
		/// </summary>
		/// <returns>The fragment for this render object.</returns>
		internal override RenderFragment InternalBuildFragment()
		{
			RenderLineFragment frag = new RenderLineFragment(this);
			// Child objects are processed into the same fragment before it is returned.
			BuildMainFragmentProcessChildren(frag);
			return frag;
		}
		#endregion
	}
}

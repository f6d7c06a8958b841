namespace C1.FenleVel
{
	/// <summary>
	/// Represents the processed, measured and formatted fragment of <see cref="RenderRectangle"/>.
	/// </summary>
	public class RenderRectangleFragment : RenderShapeFragment
	{
		internal RenderRectangleFragment()
		{
		}

		internal RenderRectangleFragment(RenderObject ro)
			: base(ro)
		{
		}

		#region Protected

		/// <summary>
		/// Resolves cyclic referenced options.
		/// </summary>
		/// <remarks>
		///	<para>This method is executed before <see cref="RenderObject.Measure" />, therefore the real size of
		///	parent is unknown yet. This method is useful to resolve (optionally) options defined with
		///	cyclic dependencies.</para>
		///	</remarks>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void ResolveShapeCyclicReference()
		{
			// Bounds stay empty until ResolveShape runs, so the shape counts as empty before
			// measuring.
			Rectangle.ResolvedBounds = RectangleD.Empty;
		}

		/// <summary>
		/// Resolves dependent options.
		/// </summary>
		/// <remarks>
		///	<para>This method is executed before rendering only to options that are resolved in
		///	<see cref="ResolveShapeCyclicReference" />. It's purpose is to resolve (optionally) the rest options
		///	that should have been resolved in <see cref="ResolveShapeCyclicReference" /> but they could not be
		///	no because of cyclic dependency.</para>
		/// </remarks>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void ResolveShape()
		{
			PageAreaBase area;
			double left;
			CalcLength(RefDim.RelLeft, Rectangle.X.AsUnit, true, out area, out left);
			double top;
			CalcLength(RefDim.RelTop, Rectangle.Y.AsUnit, true, out area, out top);
			double width;
			// Width and height resolve as the object's width and height, the position as its
			// left and top.
			CalcLength(RefDim.Width, Rectangle.Width.AsUnit, true, out area, out width);
			double height;
			CalcLength(RefDim.Height, Rectangle.Height.AsUnit, true, out area, out height);
			Rectangle.ResolvedBounds = new RectangleD(left, top, width, height);
		}

		/// <summary>
		/// Gets maximum width and height required by shape.
		/// </summary>
		/// <param name="width">Computed maximum width.</param>
		/// <param name="height">Computed maximum height.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void GetMaxWidthHeight(out double width, out double height)
		{
			// Space needed includes the offset: bounds (10,20,30,40) need 40 by 60.
			width = Rectangle.ResolvedBounds.Right;
			height = Rectangle.ResolvedBounds.Bottom;
		}

		/// <summary>
		/// Tests whether shape is empty.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override bool IsShapeEmpty()
		{
			// Uses the document's tolerant comparison, so a width or height within rounding of
			// zero is also empty.
			return Document.FC.LEQ(Rectangle.ResolvedBounds.Width, 0) ||
					Document.FC.LEQ(Rectangle.ResolvedBounds.Height, 0);
		}

		#endregion

		#region Public


		/// <summary>
		/// Gets corresponding <see cref="RenderRectangle"/> object.
		/// </summary>
		public RenderRectangle RenderObject
		{
			get
			{
				return (RenderRectangle)base.RenderObject;
			}
		}

		/// <summary>
		/// Gets corresponding <see cref="RectangleProps"/> object.
		/// </summary>
		public RectangleProps Rectangle
		{
			get
			{
				return (RectangleProps)Shape;
			}
		}

		#endregion
	}
}

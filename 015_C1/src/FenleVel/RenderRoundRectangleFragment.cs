namespace C1.FenleVel
{
	/// <summary>
	/// Represents the processed, measured and formatted fragment of <see cref="RenderRoundRectangle"/>.
	/// </summary>
	public class RenderRoundRectangleFragment : RenderRectangleFragment
	{
		internal RenderRoundRectangleFragment()
		{
		}

		internal RenderRoundRectangleFragment(RenderObject ro)
			: base(ro)
		{
		}

		#region Protected

		/// <summary>
		/// Resolves dependent options.
		/// </summary>
		/// <remarks>
		///	<para>This method is executed before rendering only to options that are resolved in
		///	<see cref="RenderRectangleFragment.ResolveShapeCyclicReference" />. It's purpose is to resolve (optionally) the rest options
		///	that should have been resolved in <see cref="RenderRectangleFragment.ResolveShapeCyclicReference" /> but they could not be
		///	no because of cyclic dependency.</para>
		/// </remarks>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
		{
			// The base layout runs first so the object's own size is known before ellipse sizes
			// are resolved against it.
			base.ResolveChildrenLayout(width, height);

			PageAreaBase area;
			double ellipseWidth;
			// Ellipse width resolves against the object's width and height against its height, so
			// percentage values scale with the shape.
			CalcLength(RefDim.Width, RoundRectangle.EllipseWidth.AsUnit, true, out area, out ellipseWidth);
			double ellipseHeight;
			CalcLength(RefDim.Height, RoundRectangle.EllipseHeight.AsUnit, true, out area, out ellipseHeight);
			RoundRectangle.ResolvedEllipseWidth = ellipseWidth;
			RoundRectangle.ResolvedEllipseHeight = ellipseHeight;
		}

		#endregion

		#region Public


		/// <summary>
		/// Gets corresponding <see cref="RenderRoundRectangle"/> object.
		/// </summary>
		public RenderRoundRectangle RenderObject
		{
			get
			{
				return (RenderRoundRectangle)base.RenderObject;
			}
		}

		/// <summary>
		/// Gets corresponding <see cref="RoundRectangleProps"/> object.
		/// </summary>
		public RoundRectangleProps RoundRectangle
		{
			get
			{
				return (RoundRectangleProps)Shape;
			}
		}

		#endregion
	}
}

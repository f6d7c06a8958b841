using System;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents the processed, measured and formatted fragment of <see cref="RenderLineBase"/>.
	/// </summary>
	public class RenderLineFragment : RenderShapeFragment
	{
		internal RenderLineFragment()
		{
		}

		internal RenderLineFragment(RenderObject ro)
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
			// Without points the line resolves to an empty array, which IsShapeEmpty treats as
			// empty.
			if (Line.Points == null)
			{
				Line.ResolvedPoints = new PointD[0];
				return;
			}

			// Before measuring, positions are unknown, so every point is a placeholder at the
			// origin; only the count is final.
			Line.ResolvedPoints = new PointD[Line.Points.Length];
			for (int i = 0; i < Line.ResolvedPoints.Length; i++)
			{
				Line.ResolvedPoints[i] = PointD.Empty;
			}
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
			if (Line.Points == null)
			{
				Line.ResolvedPoints = new PointD[0];
				return;
			}

			// Each coordinate is resolved against the parent's left or top; the returned area is
			// not used.
			Line.ResolvedPoints = new PointD[Line.Points.Length];
			for (int i = 0; i < Line.Points.Length; i++)
			{
				PageAreaBase area; double x; double y;
				CalcLength(RefDim.RelLeft, Line.Points[i].X.AsUnit, true, out area, out x);
				CalcLength(RefDim.RelTop, Line.Points[i].Y.AsUnit, true, out area, out y);
				Line.ResolvedPoints[i].X = x;
				Line.ResolvedPoints[i].Y = y;
			}
		}

		/// <summary>
		/// Gets maximum width and height required by shape.
		/// </summary>
		/// <param name="width">Computed maximum width.</param>
		/// <param name="height">Computed maximum height.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void GetMaxWidthHeight(out double width, out double height)
		{
			// Starting at zero means extents never go negative; a line at (-5,-5) to (10,3)
			// reports 10 by 3.
			width = 0;
			height = 0;
			for (int i = 0; i < Line.ResolvedPoints.Length; i++)
			{
				width = Math.Max(width, Line.ResolvedPoints[i].X);
				height = Math.Max(height, Line.ResolvedPoints[i].Y);
			}
		}

		/// <summary>
		/// Tests whether shape is empty.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override bool IsShapeEmpty()
		{
			return Line.ResolvedPoints == null || Line.ResolvedPoints.Length == 0;
		}

		#endregion

		#region Public


		/// <summary>
		/// Gets corresponding <see cref="RenderLineBase"/> object.
		/// </summary>
		public RenderLineBase RenderObject
		{
			get
			{
				return (RenderLineBase)base.RenderObject;
			}
		}

		/// <summary>
		/// Gets corresponding <see cref="LinePropsBase"/> object.
		/// </summary>
		public LinePropsBase Line
		{
			get
			{
				return (LinePropsBase)Shape;
			}
		}

		#endregion
	}
}

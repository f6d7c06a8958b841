using System;

using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// A part of RenderShape content that fits on one page.
	/// </summary>
	/// <remarks>
	/// This class is supplementary and is not very useful by itself.
	/// Normally you don't use this class directly.
	/// </remarks>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class RenderShapeFragment : RenderFragment
	{
		/// <summary>
		/// Creates a fragment that corresponds to the specified <see cref="RenderShape"/>.
		/// </summary>
		/// <param name="renderObject">The <see cref="RenderShape"/> corresponding to the fragment.</param>
		public
			RenderShapeFragment(RenderShape renderObject)
			: base(renderObject)
			{
			}
		/// <summary>
		/// Gets the <see cref="RenderShape"/> that corresponds to the fragment.
		/// </summary>
		public new
			RenderShape RenderObject { get { return (RenderShape)base.RenderObject; } }
		/// <summary>
		/// Draws the content of the fragment. Used internally.
		/// </summary>
		/// <param name="graphics"><see cref="C1Graphics"/> object to draw on.</param>
		/// <param name="fdp">Draw parameters: inner and outer bounds in pixels.</param>
		protected override void
			DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
		{
			// A shape-less RenderShape draws nothing, so neither a clip is set nor the line style
			// and brush are read.
			if (RenderObject.Shape == null)
			{
				return;
			}

			// set clip
			using (C1Graphics.Clip clip = graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
			{
				// draw shape
				ILine lin = RenderObject.Style.ShapeLine;
				// An explicit fill brush wins; otherwise a solid brush is built from the fill
				// colour, so the shape always gets a non-null brush.
				C1Brush fillBrush = RenderObject.Style.ShapeFillBrush ?? new C1SolidBrush(RenderObject.Style.ShapeFillColor);
				// The line width is kept in twips and is converted to 96 DPI pixels here, because
				// the bounds passed in are already in pixels.
				RenderObject.Shape.Draw(
					graphics,
					fdp.ContentBoundsPx,
					lin.Color,
					Unit.Convert(lin.Width, UnitTypeEnum.Twip, 96),
					lin.Style,
					fillBrush);
			}
		}
		/// <summary>
		/// Get a copy of the fragment. Used internally.
		/// </summary>
		public override RenderFragment
			CreateSame()
		{
			// The copy refers to the same RenderShape instance.
			return new RenderShapeFragment(RenderObject);
		}
	}
}

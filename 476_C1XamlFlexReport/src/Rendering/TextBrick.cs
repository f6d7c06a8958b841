using System;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	/// <ignore />
	internal class TextBrick : FieldBrickBase
	{
		#region constants
		/// <summary>
		/// Flag bits continue past those used by the base class; c_flgMax is the next free bit for
		/// derived classes.
		/// </summary>
		private const int c_flgVSplitAsImage		= 4;
		private const int c_flgHSplitAsImage		= 8;
		protected new const int c_flgMax			= 16;
		#endregion

		#region public members
		/// <summary>
		/// Minimum lines required on each side of a text cut.
		/// </summary>
		public int MinOrphanLines;

		/// <ignore />
		public new RenderTextBase RenderObject
		{
			get {return (RenderTextBase)base.RenderObject;}
			set {base.RenderObject = value;}
		}
		/// <ignore />
		public new RenderTextFragment RenderFragment
		{
			get {return (RenderTextFragment)base.RenderFragment;}
			set {base.RenderFragment = value;}
		}
		/// <ignore />
		public bool VSplitAsImage
		{
			get {return GetFlag(c_flgVSplitAsImage);}
			set {SetFlag(c_flgVSplitAsImage, value);}
		}
		/// <ignore />
		public bool HSplitAsImage
		{
			get {return GetFlag(c_flgHSplitAsImage);}
			set {SetFlag(c_flgHSplitAsImage, value);}
		}
		/// <ignore />
		public bool? VerticalLines
		{
			get {return RenderFragment.VerticalLines;}
			set {RenderFragment.VerticalLines = value;}
		}
		#endregion

		#region construction
		/// <ignore />
		public TextBrick(FieldBase field) : base(field)
		{
		}
		#endregion

		#region splitting
		private FieldSplitPositionBase FindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext, bool splitAsImage, Direction dir)
		{
			// Image splitting and empty text need no line search; the content is cut exactly at
			// the requested position.
			if (splitAsImage)
			{
				return new SplitPosition {ContentSplitPosition = splitPosition};
			}

			var fragment = RenderFragment;
			if (!fragment.HasText())
			{
				return new SplitPosition {ContentSplitPosition = splitPosition};
			}

			var textMeasurementContext = splitContext.Report.MeasureContext;
			var textLayout = textMeasurementContext.TextLayout;

			double? cx, cy;
			double splitPositionPixels;
			if (dir == Direction.V)
			{
				// For a vertical split the width is fixed and the height left free, so lines wrap
				// to the client width and the split falls along Y; the horizontal case swaps the
				// axes.
				cx = textMeasurementContext.ToPixelsX(ClientWidth, UnitTypeEnum.Twip);
				cy = null;
				splitPositionPixels = textMeasurementContext.ToPixelsY(splitPosition, UnitTypeEnum.Twip);
			}
			else
			{
				cx = null;
				cy = textMeasurementContext.ToPixelsY(ClientHeight, UnitTypeEnum.Twip);
				splitPositionPixels = textMeasurementContext.ToPixelsX(splitPosition, UnitTypeEnum.Twip);
			}
			// Positions are in twips but the layout works in pixels, so sizes are converted before
			// building and the result converted back below.
			fragment.BuildTextLayout(textMeasurementContext, textLayout, cx, cy, null, false, UnitTypeEnum.Twip);
			textLayout.MeasureAutoSize();

			// The layout decides the line flow; lines count as vertical whenever the horizontal
			// flow flag is clear, and the result is stored on the fragment for later splits.
			fragment.VerticalLines = (textLayout.LinesFlowDirection & LinesFlowDirections.Horizontal) == 0;

			// Fewer lines than two orphan minimums cannot leave MinOrphanLines on both sides, so
			// null reports that no text split is possible. With MinOrphanLines 2, three lines fail
			// and four pass.
			if (textLayout.Lines.Count <= 0 || textLayout.Lines.Count < MinOrphanLines * 2)
			{
				return null;
			}

			C1TextLayout.SplitPositionInfo spi;
			if (!textLayout.GetSplitPosition(splitPositionPixels, MinOrphanLines, out spi))
			{
				return null;
			}

			var sp = new SplitPosition();
			// Char indexes from the layout are relative to this fragment, so the fragment's own
			// start is added to make them absolute.
			sp.NewFirstCharIndex = spi.Before.FirstCharIndex + fragment.FirstCharIndex;
			sp.NewLength = spi.Before.Length;
				
			sp.RemainingFirstCharIndex = spi.After.FirstCharIndex + fragment.FirstCharIndex;
			sp.RemainingLength = spi.After.Length;
				
			// A before-length of -1 means no line boundary was usable, so the requested position
			// is kept rather than a measured size.
			if (spi.Before.Length == -1)
			{
				sp.ContentSplitPosition = splitPosition;
			}
			else
			{
				if (dir == Direction.V)
				{
					sp.ContentSplitPosition = textMeasurementContext.FromPixelsY(spi.Before.Size, UnitTypeEnum.Twip);
				}
				else
				{
					sp.ContentSplitPosition = textMeasurementContext.FromPixelsX(spi.Before.Size, UnitTypeEnum.Twip);
				}
			}

			return sp;
		}

		private FieldBrickBase SplitContent(FieldSplitPositionBase sp, bool splitAsImage, Direction dir)
		{
			// The cast assumes sp came from FindSplitPositionContent of this class.
			SplitPosition sp2 = (SplitPosition)sp;
			var newBrick = new TextBrick(Field)
			{
				RenderObject = RenderObject,
				RenderFragment = (RenderTextFragment)RenderFragment.CreateSame(),
				VerticalLines = VerticalLines,
				HSplitAsImage = HSplitAsImage,
				VSplitAsImage = VSplitAsImage
			};
			// In image mode both bricks keep the whole text and are shown with a content offset in
			// the split direction; the opposite direction's offset flag is copied so the new brick
			// keeps its earlier setting.
			if (splitAsImage) // то есть изображение не разрывается вообще - и это - часть изображения
			{
				dir.Opposite.SetUseContentOffset(newBrick, dir.Opposite.GetUseContentOffset(this));
				// в текущем изображении могут быть оперативно установлены оба значения оффсетов, но по факту будет использоваться только установленное
				dir.SetUseContentOffset(newBrick, true);
				dir.SetUseContentOffset(this, true);
				newBrick.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
				newBrick.RenderFragment.Length = RenderFragment.Length;
			}
			else
			{
				// For a text split the new brick takes the text before the cut and this brick
				// keeps the remainder, so no offset is drawn.
				dir.SetUseContentOffset(newBrick, false);
				dir.SetUseContentOffset(this, false);
				newBrick.RenderFragment.FirstCharIndex = sp2.NewFirstCharIndex;
				newBrick.RenderFragment.Length = sp2.NewLength;
				RenderFragment.FirstCharIndex = sp2.RemainingFirstCharIndex;
				RenderFragment.Length = sp2.RemainingLength;
			}
			return newBrick;
		}

		#region vertical splitting
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			return SplitContent(sp, VSplitAsImage, Direction.V);
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, VSplitAsImage, Direction.V);
		}
		#endregion

		#region horizontal splitting
		protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			return SplitContent(sp, HSplitAsImage, Direction.H);
		}

		protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPositionContent(splitPosition, rsp, splitContext, HSplitAsImage, Direction.H);
		}
		#endregion
		#endregion

		/// <ignore />
		public override BrickBase CreateSame()
		{
			return new TextBrick(Field);
		}

		/// <ignore />
		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			var other = source as TextBrick;
			if (other != null)
			{
				MinOrphanLines = other.MinOrphanLines;
			}
		}
		
		/// <ignore />
		public void SetVSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			// Non left-to-right text is always cut vertically as an image; auto-sized text is
			// always cut by lines; otherwise only top-aligned or General alignment allows a line
			// cut.
			if (writingMode != WritingMode.Horizontal)
			{
				VSplitAsImage = true;
				return;
			}
			if (sizeAutoCalculated) // особый случай
			{
				VSplitAsImage = false;
				return;
			}
			VSplitAsImage = align != FieldAlignEnum.General && align != FieldAlignEnum.LeftTop
				&& align != FieldAlignEnum.CenterTop && align != FieldAlignEnum.RightTop;
		}
		public void SetHSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
		{
			// Horizontal text cut by lines applies only to non left-to-right modes; left-to-right
			// text is always cut horizontally as an image.
			if (writingMode == WritingMode.Horizontal)
			{
				HSplitAsImage = true;
				return;
			}

			if (sizeAutoCalculated)
			{
				HSplitAsImage = false;
				return;
			}

			if (writingMode == WritingMode.VerticalRightToLeft)
			{
				HSplitAsImage = align == FieldAlignEnum.General || align == FieldAlignEnum.LeftTop
					|| align == FieldAlignEnum.CenterTop || align == FieldAlignEnum.RightTop;
			}
			else
			{
				// For the remaining writing modes only bottom alignments force image splitting.
				HSplitAsImage = align == FieldAlignEnum.LeftBottom || align == FieldAlignEnum.CenterBottom
					|| align == FieldAlignEnum.RightBottom;
			}
		}

		#region internal structs
		/// <summary>
		/// Char ranges of the new brick (before the cut) and of the remaining brick (after it).
		/// </summary>
		public class SplitPosition : FieldSplitPositionBase
		{
			public int NewFirstCharIndex;
			public int NewLength;
			public int RemainingFirstCharIndex;
			public int RemainingLength;
		}
		#endregion
	}
}

#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using C1.Win.BeldaTor;
#else
using Windows.Foundation;
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	/// <summary>
	/// Horizontal axis: near is left and far is right.
	/// </summary>
	class HDirection : Direction
	{
		public override void SetSplitAsImage(TextBrick brick, bool value)
		{
			brick.HSplitAsImage = value;
		}

		public override void SetUseContentOffset(BrickBase brick, bool value)
		{
			brick.HUseContentOffset = value;
		}

		public override bool GetUseContentOffset(BrickBase brick)
		{
			return brick.HUseContentOffset;
		}

		public override BordersSplitMode GetBordersSplitMode(BrickBase brick)
		{
			return brick.RenderObject.BordersSplitHorzMode;
		}

		public override double GetSize(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Width;
		}

		public override double GetClientSize(BrickBase brick)
		{
			// A width of 300 with offsets of 10 and 5 gives a client size of 285.
			return brick.RenderFragment.Bounds.Width-brick.LeftOffset-brick.RightOffset;
		}

		public override double GetNearOffset(BrickBase brick)
		{
			return brick.LeftOffset;
		}

		public override double GetNearCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.X;
		}

		public override double GetFarOffset(BrickBase brick)
		{
			return brick.RightOffset;
		}

		public override double GetFarCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Right;
		}

		public override bool GetIsNearEdge(BrickBase brick)
		{
			return brick.IsLeftEdge;
		}
		public override bool GetIsFarEdge(BrickBase brick)
		{
			return brick.IsRightEdge;
		}

		public override void SetIsNearEdge(BrickBase brick, bool value)
		{
			brick.IsLeftEdge = value;
		}

		public override void SetIsFarEdge(BrickBase brick, bool value)
		{
			brick.IsRightEdge = value;
		}

		public override void SetNearCoord(BrickBase brick, double value)
		{
			brick.X = value;
		}

		public override void SetSize(BrickBase brick, double value)
		{
			brick.Width = value;
		}

		/// <summary>
		/// The first piece starts at 0. When borders are split, its width also takes the right
		/// offset, so it gets its own right border.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			var r = brick.Bounds;
			r.X = 0;
			r.Width = sp.Position;
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
				r.Width += brick.RightOffset;
			return r;
		}

		/// <summary>
		/// The remainder takes the left offset when borders are split. A width of 300 cut at 120
		/// with a left offset of 10 gives 190.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
				return brick.Width - sp.Position + brick.LeftOffset;
			else
				return brick.Width - sp.Position;
		}

		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			var xb = x.RenderFragment.Bounds;
			var yb = y.RenderFragment.Bounds;
			// Strict comparison, so bricks that only touch do not intersect.
			return FC.G(xb.Right, yb.Left) && FC.L(xb.Left, yb.Right);
		}

		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.HSplit(sp);
		}

		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			var tb = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
			{
				newBrick.Bounds = new Rect(tb.X, tb.Y, sp.Position + thisBrick.RightOffset, tb.Height);
				thisBrick.Bounds = new Rect(tb.X, tb.Y, tb.Width - sp.Position + thisBrick.LeftOffset, tb.Height);
			}
			else
			{
				newBrick.Bounds = new Rect(tb.X, tb.Y, sp.Position, tb.Height);
				thisBrick.Bounds = new Rect(tb.X, tb.Y, tb.Width - sp.Position, tb.Height);
			}
		}

		public override SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return brick.HFindSplitPosition(rsp, splitContext);
		}

		public override FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp)
		{
			return brick.HSplitContent(sp);
		}

		public override SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick)
		{
			return fieldBrick.SplitHorzBehavior;
		}

		public override FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick, double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return fieldBrick.HFindSplitPositionContent(splitPosition, rsp, splitContext);
		}

		/// <summary>
		/// Horizontally, a sub-section is always allowed to split.
		/// </summary>
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return SplitBehavior.SplitIfNeeded;
		}

		/// <summary>
		/// Fields are always treated as Top-anchored with zero offsets horizontally, so anchor
		/// adjustments in SubSectionBrick never move them on this axis.
		/// </summary>
		public override AnchorEnum GetAnchor(FieldBrickBase brick)
		{
			return AnchorEnum.Top;
		}

		public override double GetMinAnchorOffset(FieldBrickBase brick)
		{
			return 0;
		}

		public override double GetMaxAnchorOffset(FieldBrickBase brick)
		{
			return 0;
		}
	}
}

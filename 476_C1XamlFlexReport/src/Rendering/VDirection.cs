#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
namespace C1.Win.FlexReport.Rendering
#else
using C1.Xaml.Document;
using Windows.Foundation;
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	/// <summary>
	/// Maps the direction-neutral near/far accessors to top/bottom, Y and Height, so shared
	/// splitting code can break bricks vertically across pages.
	/// </summary>
	internal class VDirection : Direction
	{
		public override void SetSplitAsImage(TextBrick brick, bool value)
		{
			brick.VSplitAsImage = value;
		}

		public override void SetUseContentOffset(BrickBase brick, bool value)
		{
			brick.VUseContentOffset = value;
		}
		public override bool GetUseContentOffset(BrickBase brick)
		{
			return brick.VUseContentOffset;
		}

		public override BordersSplitMode GetBordersSplitMode(BrickBase brick)
		{
			return brick.RenderObject.BordersSplitVertMode;
		}

		public override double GetSize(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Height;
		}
		public override double GetClientSize(BrickBase brick)
		{
			// Height less both border offsets. For example, height 200 with offsets 5 and 5 gives
			// 190.
			return brick.RenderFragment.Bounds.Height - brick.TopOffset - brick.BottomOffset;
		}
		public override double GetNearOffset(BrickBase brick)
		{
			return brick.TopOffset;
		}
		public override double GetNearCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Y;
		}
		public override double GetFarOffset(BrickBase brick)
		{
			return brick.BottomOffset;
		}
		public override double GetFarCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Bottom;
		}
		public override bool GetIsNearEdge(BrickBase brick)
		{
			return brick.IsTopEdge;
		}
		public override bool GetIsFarEdge(BrickBase brick)
		{
			return brick.IsBottomEdge;
		}

		public override void SetIsNearEdge(BrickBase brick, bool value)
		{
			brick.IsTopEdge = value;
		}
		public override void SetIsFarEdge(BrickBase brick, bool value)
		{
			brick.IsBottomEdge = value;
		}

		public override void SetNearCoord(BrickBase brick, double value)
		{
			brick.Y = value;
		}
		public override void SetSize(BrickBase brick, double value)
		{
			brick.Height = value;
		}

		/// <summary>
		/// The new brick is the top part, starting at Y 0. When borders split, the bottom offset is
		/// added so this piece has room for its own bottom border. For example, position 100 with
		/// bottom offset 5 gives height 105.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			Rect r = brick.Bounds;
			r.Y = 0;
			r.Height = sp.Position;
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.None)
				r.Height += brick.BottomOffset;
			return r;
		}
		/// <summary>
		/// The remainder is what lies below the split. When borders split it also gets room for a
		/// repeated top border. For example, height 300, position 100 and top offset 5 give 205.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.None)
				return brick.Height - sp.Position + brick.TopOffset;
			else
				return brick.Height - sp.Position;
		}

		/// <summary>
		/// Uses the tolerant comparisons, so bricks whose edges touch within 0.01 do not count as
		/// intersecting.
		/// </summary>
		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			Rect bx = x.RenderFragment.Bounds;
			Rect by = y.RenderFragment.Bounds;
			return (bx.Bottom.G(by.Top) && bx.Top.L(by.Bottom));
		}
		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.VSplit(sp);
		}
		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			// Bounds are read once before either brick is reassigned. Both results keep this
			// fragment's X and Y, and their heights follow the same rule as GetNewBrickBounds and
			// GetThisBrickSize.
			Rect bounds = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitVertMode != BordersSplitMode.None)
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, sp.Position + thisBrick.BottomOffset);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y,
				  bounds.Width, bounds.Height - sp.Position + thisBrick.TopOffset);
			}
			else
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, sp.Position);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y,
				  bounds.Width, bounds.Height - sp.Position);
			}
		}

		public override FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp)
		{
			return brick.VSplitContent(sp);
		}
		public override SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return brick.VFindSplitPosition(rsp, splitContext);
		}
		public override SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick)
		{
			return fieldBrick.SplitVertBehavior;
		}

		public override FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick,
		  double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return fieldBrick.VFindSplitPositionContent(splitPosition, rsp, splitContext);
		}
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return subSectionBrick.SplitBehavior;
		}

		public override AnchorEnum GetAnchor(FieldBrickBase brick)
		{
			return brick.Anchor;
		}
		public override double GetMinAnchorOffset(FieldBrickBase brick)
		{
			return brick.TopAnchorOffset;
		}
		public override double GetMaxAnchorOffset(FieldBrickBase brick)
		{
			return brick.BottomAnchorOffset;
		}
	}
}

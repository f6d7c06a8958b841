#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif
using System.Collections.Generic;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
using Windows.UI.Xaml;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	class SubreportBrick : FieldBrickBase
	{
		public SubreportContentBrick ContentBrick;

		protected SubreportBrick(FieldBase field)
			: base(field)
		{ }

		#region VSplit

		/// <summary>
		/// The new brick becomes the top part with height sp.Position; this brick keeps the rest
		/// below the split.
		/// </summary>
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			SubreportBrick.VSplitPosition vsp = (SubreportBrick.VSplitPosition)sp;
			SubreportBrick brick = new SubreportBrick(Field);
			brick.RenderObject = RenderObject;
			brick.RenderFragment = RenderFragment.CreateSame();
			brick.IsTopEdge = IsTopEdge;
			brick.IsBottomEdge = IsBottomEdge;

			// This is the space below the content, which stays with the remainder.
			double xHeight = (ContentBrick != null) ?
				(ClientHeight - ContentBrick.Bottom) :
				ClientHeight - sp.Position;

			double yHeight;
			if (vsp.ContentBrickSplitPosition == null)
			{
				if (ContentBrick != null)
				{
					// The content fits entirely above the split, so it moves to the top part. A
					// fragment can have only one parent, so it is detached first.
					ContentBrick.RenderFragment.ParentFragment.ChildFragments.Remove(ContentBrick.RenderFragment);
					brick.RenderFragment.ChildFragments.Add(ContentBrick.RenderFragment);
					brick.ContentBrick = ContentBrick;
					brick.ContentBrick.Parent = brick;
					ContentBrick = null;
				}
				yHeight = 0;
			}
			else
			{
				brick.ContentBrick = (SubreportContentBrick)ContentBrick.VSplit(vsp.ContentBrickSplitPosition);
				brick.ContentBrick.Parent = brick;
				brick.RenderFragment.ChildFragments.Add(brick.ContentBrick.RenderFragment);
				// The remaining content starts at the top of the continuation.
				ContentBrick.Y = 0;
				yHeight = ContentBrick.Bottom;
			}

			// For example, client height 300, content bottom 250, 130 of content left after the
			// split and offsets of 1 give a remainder height of 130 + 50 + 1 + 1 = 182.
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
			{
				brick.Bounds = new Rect(X, Y, Width, sp.Position + BottomOffset);
				Bounds = new Rect(X, Y, Width, yHeight + xHeight + TopOffset + BottomOffset);
			}
			else
			{
				brick.Bounds = new Rect(X, Y, Width, sp.Position);
				Bounds = new Rect(X, Y, Width, yHeight + xHeight + BottomOffset);
			}


			brick.IsBottomEdge = false;
			IsTopEdge = false;

			return brick;
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition,
			RequestedSplitPosition rsp, SplitContext splitContext)
		{
			// No child split is needed when there is no content or the split lies at or below its
			// bottom.
			if (ContentBrick == null || FC.GEQ(splitPosition, ContentBrick.Bottom))
			{
				return new SubreportBrick.VSplitPosition()
				{
					ContentSplitPosition = splitPosition,
					ContentBrickSplitPosition = null
				};
			}

			RequestedSplitPosition childRsp = new RequestedSplitPosition();
			// The position is converted into content coordinates, and the result is converted back
			// by adding Y.
			childRsp.Position = splitPosition - ContentBrick.Y;
			childRsp.Break = rsp.Break;
			childRsp.AfterPosition = rsp.AfterPosition;
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
			{
				childRsp.AfterPosition -= BottomOffset;
			}
			SplitPositionBase pos = ContentBrick.VFindSplitPosition(childRsp, splitContext);

			if (pos == null)
			{
				return null;
			}

			return new SubreportBrick.VSplitPosition()
			{
				ContentSplitPosition = pos.Position + ContentBrick.Y,
				ContentBrickSplitPosition = pos
			};
		}

		/// <summary>
		/// Splitting goes through the overridden VSplitInt, so this path only throws.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldBrickBase.FieldSplitPositionBase sp)
		{
			throw new System.InvalidOperationException();
		}

		#endregion

		#region IForm

		public override bool HasChildren
		{
			get { return ContentBrick != null; }
		}

		/// <summary>
		/// Returns null when there is no content; check HasChildren first.
		/// </summary>
		public override IList<BrickBase> Children
		{
			get
			{
				return ContentBrick != null
					? new BrickBase[] { ContentBrick }
					: null;
			}
		}

		#endregion

		#region Inherited

		public override BrickBase CreateSame()
		{
			return new SubreportBrick(Field);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			SubreportBrick brick = source as SubreportBrick;

			if (brick != null)
			{
				ContentBrick = brick.ContentBrick == null ? null :
					(SubreportContentBrick)brick.ContentBrick.Clone();
			}
		}

		#endregion

		/// <summary>
		/// Does nothing without content. For example, width 400 with left and right offsets of 5
		/// gives a content width of 390.
		/// </summary>
		public void UpdateContentWidth(double width)
		{
			if (ContentBrick == null)
			{
				return;
			}
			Thickness offsets = Field.GetOffsets();
			double contentWidth = width - offsets.Left - offsets.Right;

			ContentBrick.SetWidth(contentWidth);
		}

		#region Outlines

		public SubreportOutlinesBuilder OutlinesBuilder;

		public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if (ContentBrick != null)
			{
				ContentBrick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + ContentBrick.Y,
					parentTopBound + TopOffset, parentBottomBound - BottomOffset);
			}
		}

		public static SubreportBrick Create(FieldBase field)
		{
			SubreportBrick brick = new SubreportBrick(field);

			brick.OutlinesBuilder = new SubreportOutlinesBuilder(field.ParentReport.MasterReport);

			brick.RenderObject = new RenderArea();
			brick.RenderFragment = new RenderAreaFragment((RenderArea)brick.RenderObject);

			brick.ContentBrick = SubreportContentBrick.Create();
			brick.ContentBrick.Parent = brick;

			brick.RenderObject.ChildObjects.Add(brick.ContentBrick.RenderObject);
			brick.RenderFragment.ChildFragments.Add(brick.ContentBrick.RenderFragment);

			return brick;
		}

		class VSplitPosition : FieldBrickBase.FieldSplitPositionBase
		{
			public SplitPositionBase ContentBrickSplitPosition;
		}

		#endregion
	}
}

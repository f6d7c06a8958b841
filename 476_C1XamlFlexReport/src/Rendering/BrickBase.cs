using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
#else
using C1.Xaml.Document;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	abstract class BrickBase
	{
		protected const double c_MinSplitDelta = 0x0f;

		private const int c_flgVUseContentOffset = 0x0001;
		private const int c_flgHUseContentOffset = 0x0002;
		/// <summary>
		/// First flag bit left free for derived classes.
		/// </summary>
		protected const int c_flgMax = 0x0004;

		private int _flags;

		public BrickBase Parent;

		public OutlineInfo Outline;
		public BrickCommonInfo CommonInfo;
		public int LX;
		public int LY;

		public RenderObject RenderObject;
		public RenderFragment RenderFragment;
		public Thickness Border;
		public Thickness Padding;

		#region Protected and Public methods

		protected bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}

		protected void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}

		/// <summary>
		/// Returns false when no split should happen here. Otherwise splitPosition is where the
		/// brick is cut and contentSplitPosition is that cut measured from the start of the content
		/// area.
		/// </summary>
		protected bool PrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior, BordersSplitMode bordersSplitMode, double size, double nearOffset, double farOffset,
			out double splitPosition, out double contentSplitPosition)
		{
			splitPosition = rsp.Position;
			contentSplitPosition = splitPosition;

			if (splitBehavior == SplitBehavior.Ignore)
			{
				return false;
			}

			// A keep-together brick without a forced break is not split. It is registered with the
			// context, which can later mark it as ignored so a retry may split it.
			if (rsp.Break == null && splitBehavior == SplitBehavior.KeepTogether && !splitContext.IsKeepTogetherIgnored(RenderObject))
			{
				splitContext.AddKeepTogether(RenderObject);
				return false;
			}

			if (FC.LEQ(splitPosition, nearOffset))
			{
				return false;
			}

			// A cut at or beyond the far border or padding is pulled back by c_MinSplitDelta so
			// that the second piece keeps some room. For example, size 100 and farOffset 5 give a
			// cut at 80. A forced break there is refused instead.
			if (FC.GEQ(splitPosition, size - farOffset))
			{
				if (rsp.Break != null)
				{
					return false;
				}

				splitPosition = size - farOffset - c_MinSplitDelta;
				if (FC.LEQ(splitPosition, nearOffset))
				{
					return false;
				}
			}

			// With a forced break and borders repeated on each piece, the break is refused when
			// the far offset does not fit in rsp.AfterPosition.
			if (rsp.Break != null && bordersSplitMode != BordersSplitMode.None && FC.G(farOffset, rsp.AfterPosition))
			{
				return false;
			}

			contentSplitPosition = splitPosition - nearOffset;

			// When borders repeat, the first piece also reserves its far offset. For example, a
			// cut at 60 with offsets 4 and 6 leaves 50 for content.
			if (bordersSplitMode != BordersSplitMode.None && rsp.Break == null)
			{
				contentSplitPosition -= farOffset;
				if (FC.LEQ(contentSplitPosition, 0.0))
				{
					return false;
				}
			}

			return true;
		}

		protected bool VPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior,
			out double splitPosition, out double contentSplitPosition)
		{
			return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitVertMode, Height, TopOffset, BottomOffset, out splitPosition, out contentSplitPosition);
		}

		protected bool HPrepareSplit(RequestedSplitPosition rsp, SplitContext splitContext, SplitBehavior splitBehavior,
			out double splitPosition, out double contentSplitPosition)
		{
			return PrepareSplit(rsp, splitContext, splitBehavior, RenderObject.BordersSplitHorzMode, Width, LeftOffset, RightOffset, out splitPosition, out contentSplitPosition);
		}

		protected abstract BrickBase VSplitInt(SplitPositionBase sp);

		protected virtual BrickBase HSplitInt(SplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// RenderFragment gets a fresh instance so the copies do not share bounds. Parent, Outline,
		/// CommonInfo, LX and LY are not copied.
		/// </summary>
		public virtual void AssignFrom(BrickBase source)
		{
			_flags = source._flags;
			RenderObject = source.RenderObject;
			RenderFragment = source.RenderFragment.CreateSame();
			RenderFragment.AssignFrom(source.RenderFragment);
			Border = source.Border;
			Padding = source.Padding;
		}

		public abstract BrickBase CreateSame();

		public BrickBase Clone()
		{
			BrickBase c = CreateSame();
			c.AssignFrom(this);
			return c;
		}

		public void SetBorder(Border border)
		{
			Border = new Thickness(
				border.Left.ActualWidth,
				border.Top.ActualWidth,
				border.Right.ActualWidth,
				border.Bottom.ActualWidth);
		}

		public virtual void HBuildBreaks(BraneLia report, Breaks breaks, double topParentWidth, double offset,
			double parentLeftBound, double parentRightBound)
		{
		}

		public virtual void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
		}

		public abstract SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext);

		/// <summary>
		/// Null means no horizontal split is possible.
		/// </summary>
		public virtual SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		public BrickBase HSplit(SplitPositionBase sp)
		{
			// The new piece takes over the grid cell this brick held, and this brick moves one
			// column right. The first split creates a one-row grid with a placeholder at [0][0]
			// for that cell.
			BrickBase b2 = HSplitInt(sp);

			if (CommonInfo == null)
			{
				CommonInfo = new BrickCommonInfo();
				CommonInfo.AddRow().Add(null);
			}
			b2.CommonInfo = CommonInfo;
			b2.LX = LX;
			b2.LY = LY;

			LX++;
			CommonInfo.Rows[b2.LY][b2.LX] = b2;
			// Appending lands at index LX only when this brick was the last cell in its row.
			CommonInfo.Rows[LY].Add(this);

			return b2;
		}

		public BrickBase VSplit(SplitPositionBase sp)
		{
			// The new piece takes over this brick's cell, and this brick moves to a newly added
			// row.
			BrickBase b2 = VSplitInt(sp);

			b2.Border = Border;
			b2.Padding = Padding;

			if (CommonInfo == null)
			{
				CommonInfo = new BrickCommonInfo();
				CommonInfo.AddRow().Add(null);
			}
			b2.CommonInfo = CommonInfo;
			b2.LX = LX;
			b2.LY = LY;

			LY++;
			CommonInfo.Rows[b2.LY][b2.LX] = b2;
			CommonInfo.AddRow().Add(this);

			return b2;
		}
		#endregion

		#region Public properties

		public ForcePageBreakEnum ForcePageBreak
		{
			get
			{
				return (ForcePageBreakEnum)RenderObject.LayoutBreak;
			}
			set
			{
				RenderObject.LayoutBreak = (LayoutBreak)value;
			}
		}
		
		public Rect Bounds
		{
			get
			{
				return RenderFragment.Bounds;
			}
			set
			{
				RenderFragment.Bounds = value;
			}
		}

		public double Width
		{
			get
			{
				return RenderFragment.Bounds.Width;
			}
			set
			{
				Rect r = RenderFragment.Bounds;
				RenderFragment.Bounds = new Rect(r.X, r.Y, value, r.Height);
			}
		}

		public double Height
		{
			get
			{
				return RenderFragment.Bounds.Height;
			}
			set
			{
				Rect r = RenderFragment.Bounds;
				RenderFragment.Bounds = new Rect(r.X, r.Y, r.Width, value);
			}
		}

		public double X
		{
			get
			{
				return RenderFragment.Bounds.X;
			}
			set
			{
				Rect r = RenderFragment.Bounds;
				RenderFragment.Bounds = new Rect(value, r.Y, r.Width, r.Height);
			}
		}

		public double Right
		{
			get
			{
				return RenderFragment.Bounds.Right;
			}
		}

		public double Y
		{
			get
			{
				return RenderFragment.Bounds.Y;
			}
			set
			{
				Rect r = RenderFragment.Bounds;
				RenderFragment.Bounds = new Rect(r.X, value, r.Width, r.Height);
			}
		}

		public double Bottom
		{
			get
			{
				return RenderFragment.Bounds.Bottom;
			}
		}

		public int EdgeFlags
		{
			get
			{
				return RenderFragment.EdgeFlags;
			}
			set
			{
				RenderFragment.EdgeFlags = value;
			}
		}

		public bool IsLeftEdge
		{
			get
			{
				return RenderFragment.IsLeftEdge;
			}
			set
			{
				RenderFragment.IsLeftEdge = value;
			}
		}

		public bool IsTopEdge
		{
			get
			{
				return RenderFragment.IsTopEdge;
			}
			set
			{
				RenderFragment.IsTopEdge = value;
			}
		}

		public bool IsRightEdge
		{
			get
			{
				return RenderFragment.IsRightEdge;
			}
			set
			{
				RenderFragment.IsRightEdge = value;
			}
		}

		public bool IsBottomEdge
		{
			get
			{
				return RenderFragment.IsBottomEdge;
			}
			set
			{
				RenderFragment.IsBottomEdge = value;
			}
		}

		public bool VUseContentOffset
		{
			get
			{
				return GetFlag(c_flgVUseContentOffset);
			}

			set
			{
				SetFlag(c_flgVUseContentOffset, value);
			}
		}

		public bool HUseContentOffset
		{
			get
			{
				return GetFlag(c_flgHUseContentOffset);
			}

			set
			{
				SetFlag(c_flgHUseContentOffset, value);
			}
		}

		public double ClientWidth
		{
			get
			{
				return Bounds.Width - LeftOffset - RightOffset;
			}
		}

		public double ClientHeight
		{
			get
			{
				return Bounds.Height - TopOffset - BottomOffset;
			}
		}

		/// <summary>
		/// Counts half the border width plus the padding, for example border 2 and padding 3 give
		/// 4. It is zero on an inner edge of a split piece unless borders repeat.
		/// </summary>
		public double LeftOffset
		{
			get
			{
				return IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None ? Border.Left / 2.0 + Padding.Left : 0.0;
			}
		}

		public double TopOffset
		{
			get
			{
				return IsTopEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.None ? Border.Top / 2.0 + Padding.Top : 0.0;
			}
		}

		public double RightOffset
		{
			get
			{
				return IsRightEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.None ? Border.Right / 2.0 + Padding.Right : 0.0;
			}
		}

		public double BottomOffset
		{
			get
			{
				return IsBottomEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.None ? Border.Bottom / 2.0 + Padding.Bottom : 0.0;
			}
		}

		public abstract bool HasChildren { get; }
		public abstract IList<BrickBase> Children { get; }

		#endregion
	}
}

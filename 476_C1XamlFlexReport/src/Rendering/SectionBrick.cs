#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	class SectionBrick : VertStackPanelBrickBase, IExVertStackPanelItem
	{
		const int c_flgPrintAtPageBottom = 0x4;
		const int c_flgRepeat = 0x8;
		/// <summary>
		/// Hides the base value so that flags of derived classes start above 0x8.
		/// </summary>
		internal new const int c_flgMax = 0x10;
		public readonly BrickCollection<SubSectionBrick> SubSections = new BrickCollection<SubSectionBrick>();
		public Section Section;
		public SectionTypeEnum SectionType;
		public ColumnLayout ColumnLayout;
		public int KeepTogetherFor;
		public int RepeatFor;

		public SectionBrick(Section section)
		{
			Section = section;
		}

		public override BrickBase CreateSame()
		{
			return new SectionBrick(Section);
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			SectionBrick sectionBrick = source as SectionBrick;
			if (sectionBrick != null)
			{
				SectionType = sectionBrick.SectionType;
				SubSections.AssignFrom(sectionBrick.SubSections, this);
				ColumnLayout = sectionBrick.ColumnLayout;
				KeepTogetherFor = sectionBrick.KeepTogetherFor;
				RepeatFor = sectionBrick.RepeatFor;
			}
		}

		#region HSplit

		/// <summary>
		/// The new brick is the leading part, as wide as the split position; this brick keeps the
		/// remainder and becomes its continuation.
		/// </summary>
		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			SectionBrick.HSplitPosition hsp = (SectionBrick.HSplitPosition)sp;
			SectionBrick brick = new SectionBrick(Section);
			brick.RenderObject = RenderObject;
			brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
			brick.SplitVertBehavior = SplitVertBehavior;
			brick.SectionType = SectionType;
			brick.Repeat = Repeat;
			brick.PrintAtPageBottom = PrintAtPageBottom;
			brick.ForcePageBreak = ForcePageBreak;
			brick.ColumnLayout = ColumnLayout;
			brick.KeepTogetherFor = KeepTogetherFor;
			brick.RepeatFor = RepeatFor;
			brick.IsLeftEdge = IsLeftEdge;
			brick.IsRightEdge = IsRightEdge;
			// Split positions are matched to subsections by index, so their order must follow
			// SubSections.
			for (int i = 0; i < hsp.SubSectionSplitPositions.Length; i++)
			{
				SubSectionBrick.SplitPosition fsp = hsp.SubSectionSplitPositions[i];
				SubSectionBrick item = (SubSectionBrick)SubSections[i].HSplit(fsp);
				brick.SubSections.Add(item);
				item.Parent = brick;
				brick.RenderFragment.ChildFragments.Add(item.RenderFragment);
			}

			double oldWidth = Width;
			double newWidth = oldWidth - hsp.Position;
			Rect newBounds = Bounds;
			newBounds.Width = hsp.Position;
			// When borders are drawn on split edges, each part gains room for its new border. For
			// example, width 500 split at 300 with offsets of 2 gives a leading part of 302 and a
			// remainder of 202.
			if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
			{
				newWidth += LeftOffset;
				newBounds.Width += RightOffset;
			}

			brick.Bounds = newBounds;

			Width = newWidth;
			brick.IsRightEdge = false;
			IsLeftEdge = false;
			return brick;
		}

		/// <summary>
		/// The base split does not know the section-level settings, so they are copied onto the new
		/// part here.
		/// </summary>
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			SectionBrick brick = (SectionBrick)base.VSplitInt(sp);
			brick.SectionType = SectionType;
			brick.Repeat = Repeat;
			brick.PrintAtPageBottom = PrintAtPageBottom;
			brick.ForcePageBreak = ForcePageBreak;
			brick.ColumnLayout = ColumnLayout;
			return brick;
		}

		public bool HIsFit(double availableWidth)
		{
			return FC.GEQ(availableWidth, Bounds.Width);
		}

		public bool VIsFit(double availableHeight)
		{
			return FC.GEQ(availableHeight, Bounds.Height);
		}

		#endregion

		#region Outline

		/// <summary>
		/// Subsection offsets are shifted by the top offset, and the parent bounds are narrowed by
		/// the top and bottom offsets.
		/// </summary>
		public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			// set force page break
			if (ForcePageBreak != ForcePageBreakEnum.None)
			{
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
			}

			foreach (SubSectionBrick brick in SubSections)
			{
				brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
				// A subsection printed at the page bottom that ends above the parent's bottom
				// bound gets a column break recorded at its bottom.
				if (brick.PrintAtPageBottom && FC.L(offset + TopOffset + brick.Bottom, parentBottomBound))
				{
					breaks.Add(offset + TopOffset + brick.Bottom, BreakType.Column, true);
				}
			}
		}

		#endregion

		#region Fail-Fit-Overflow

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			if (!HPrepareSplit(rsp, splitContext, SplitBehavior.SplitIfNeeded, out double availableWidth, out double splitPos))
			{
				return null;
			}

			// Subsections are positioned inside the borders, so the child request has room for the
			// right border held back.
			RequestedSplitPosition childRsp = new RequestedSplitPosition();
			childRsp.Position = splitPos;
			childRsp.Break = rsp.Break;
			childRsp.AfterPosition = rsp.AfterPosition;
			if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
			{
				childRsp.AfterPosition -= RightOffset;
			}

			SubSectionBrick.SplitPosition[] subSectionSplitPositions = new SubSectionBrick.SplitPosition[SubSections.Count];
			double splitPosition = double.MaxValue;
			for (int i = 0; i < SubSections.Count; i++)
			{
				subSectionSplitPositions[i] = (SubSectionBrick.SplitPosition)SubSections[i].HFindSplitPosition(childRsp, splitContext);
				// If any subsection cannot be split, the whole section cannot be split.
				if (subSectionSplitPositions[i] == null)
				{
					return null;
				}
				// The smallest subsection position is taken so that no subsection is cut past the
				// shared split. LeftOffset then converts it back to section coordinates.
				splitPosition = System.Math.Min(splitPosition, subSectionSplitPositions[i].Position);
			}

			return new SectionBrick.HSplitPosition()
			{
				Position = splitPosition + LeftOffset,
				SubSectionSplitPositions = subSectionSplitPositions
			};
		}

		#endregion

		#region IForm

		public override bool HasChildren
		{
			get { return SubSections.Count > 0; }
		}

		public override IList<BrickBase> Children
		{
			get { return SubSections; }
		}

		#endregion

		#region Flags

		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set { SetFlag(c_flgPrintAtPageBottom, value); }
		}

		public bool Repeat
		{
			get { return GetFlag(c_flgRepeat); }
			set { SetFlag(c_flgRepeat, value); }
		}

		#endregion

		#region SplitPosition classes

		public class HSplitPosition : SplitPositionBase
		{
			public SubSectionBrick.SplitPosition[] SubSectionSplitPositions;
		}

		#endregion

		#region IExVertStackPanelItem Members

		int IExVertStackPanelItem.KeepTogetherFor
		{
			get { return KeepTogetherFor; }
		}

		int IExVertStackPanelItem.RepeatFor
		{
			get { return RepeatFor; }
			set { RepeatFor = value; }
		}

		void IExVertStackPanelItem.SetWidth(double width)
		{
			Width = width;
			// Subsections take the client width, which is read after Width has been updated.
			double clientWidth = ClientWidth;
			foreach (SubSectionBrick brick in SubSections)
			{
				brick.Width = clientWidth;
			}
		}

		void IExVertStackPanelItem.VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
		}

		#endregion
	}
}

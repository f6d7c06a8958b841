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
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	/// <summary>
	/// Lays out section bricks side by side, one per column of equal width.
	/// </summary>
	class HorzStackPanelBrick : ContainerBrickBase, IExVertStackPanelItem
	{
		BrickCollection<SectionBrick> _sectionBricks;

		HorzStackPanelBrick()
		{ }

		public override BrickBase CreateSame()
		{
			return new HorzStackPanelBrick();
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			HorzStackPanelBrick brick = source as HorzStackPanelBrick;
			if (brick != null)
			{
				_sectionBricks = (brick._sectionBricks == null) ? null : brick._sectionBricks.Clone(this);
			}
		}

		/// <summary>
		/// Always returns null, so this panel never offers a vertical split position.
		/// </summary>
		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		// Never asked for: VFindSplitPosition finds no split position in a row of columns.
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			throw new System.NotSupportedException();
		}

		public override bool HasChildren
		{
			get { return _sectionBricks != null && _sectionBricks.Count > 0; }
		}

		public override IList<BrickBase> Children
		{
			get { return _sectionBricks; }
		}

		/// <summary>
		/// Sections are placed left to right at multiples of columnWidth, e.g. width 200 puts three
		/// sections at x 0, 200 and 400. The panel is as tall as its tallest section.
		/// </summary>
		public static HorzStackPanelBrick Create(BrickCollection<SectionBrick> sectionBricks, double columnWidth)
		{
			HorzStackPanelBrick retVal = new HorzStackPanelBrick();
			retVal._sectionBricks = sectionBricks;
			retVal.RenderObject = new RenderArea();
			retVal.RenderFragment = new RenderAreaFragment(retVal.RenderObject);
			double maxBrickHeight = 0;
			double x = 0;
			foreach (SectionBrick brick in sectionBricks)
			{
				// Each section is attached to both the render object tree and the fragment tree so
				// the two stay in step.
				brick.Parent = retVal;
				retVal.RenderObject.ChildObjects.Add(brick.RenderObject);
				retVal.RenderFragment.ChildFragments.Add(brick.RenderFragment);
				maxBrickHeight = System.Math.Max(maxBrickHeight, brick.Height);
				brick.Bounds = new Rect(x, 0, columnWidth, brick.Height);
				x += columnWidth;
			}
			retVal.Bounds = new Rect(0, 0, 0, maxBrickHeight);
			return retVal;
		}

		/// <summary>
		/// Neither value takes part in keep-together or repeat handling; the setter ignores
		/// assignments.
		/// </summary>
		int IExVertStackPanelItem.KeepTogetherFor
		{
			get { return 0; }
		}

		int IExVertStackPanelItem.RepeatFor
		{
			get { return 0; }
			set { }
		}

		void IExVertStackPanelItem.SetWidth(double width)
		{
			Width = width;
		}

		void IExVertStackPanelItem.VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{ }
	}
}

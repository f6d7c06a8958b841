/*
 * Lays out the grid's four cell panels (content, top header, left header and top-left corner) as
 * subviews of one view. Each layout pass reads every panel's intrinsic size and finishes the star
 * column widths before measuring each panel's extent. The content panel is placed after the corner
 * panel's extent, while the header panels are shifted by the scroll offset divided by the zoom
 * scale. When no zoom is in progress, the pass also resizes this view and the scroll viewer's
 * content to the zoomed total, sets the viewport insets and moves the refresh control.
 * LayoutUpdated is raised at the end of every pass.
 */
using System;
using System.Linq;
using CoreGraphics;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
    internal class GridRootPanel : UIView
	{
		/// <summary>
		/// The scroll viewer and refresh control are kept only for layout updates. Only the four
		/// panels become subviews, and the content panel is added first so the three header panels
		/// draw above it in UIKit's subview order.
		/// </summary>
		public GridRootPanel(GridBase grid, C1ScrollView scrollViewer, C1RefreshControl refreshControl, GridCellsPanel contentPanel, GridCellsPanel leftPanel, GridCellsPanel topPanel, GridCellsPanel topLeftPanel)
		{
			this.Grid = grid;
			this.ScrollViewer = scrollViewer;
			this.RefreshControl = refreshControl;
			this.ContentPanel = contentPanel;
			this.LeftHeaderPanel = leftPanel;
			this.TopHeaderPanel = topPanel;
			this.TopLeftHeaderPanel = topLeftPanel;

			this.AddSubview(this.ContentPanel);
			this.AddSubview(this.LeftHeaderPanel);
			this.AddSubview(this.TopHeaderPanel);
			this.AddSubview(this.TopLeftHeaderPanel);
		}

		public event EventHandler<object> LayoutUpdated;
		
		/// <summary>
		/// Adds the wider of the corner and left header panels to the wider of the top header and
		/// content panels. Heights are combined the same way. With widths of 40, 50, 300 and 280,
		/// the result is 50 + 300 = 350.
		/// </summary>
		public override CGSize IntrinsicContentSize
		{
			get
			{
				var contentPanelDesired = ContentPanel.IntrinsicContentSize;
				var leftHeaderDesired = LeftHeaderPanel.IntrinsicContentSize;
				var topHeaderDesired = TopHeaderPanel.IntrinsicContentSize;
				var topLeftPanelDesired = TopLeftHeaderPanel.IntrinsicContentSize;

                var width = Math.Max(topLeftPanelDesired.Width, leftHeaderDesired.Width) + 
                    Math.Max(topHeaderDesired.Width, contentPanelDesired.Width);

                var height = Math.Max(topLeftPanelDesired.Height, topHeaderDesired.Height) + 
                    Math.Max(leftHeaderDesired.Height, contentPanelDesired.Height);

				var desiredSize = new CGSize(width, height);

				return desiredSize;
			}
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			this.LayoutInternal();
        }

        private GridBase Grid { get; set; }

		private C1ScrollView ScrollViewer { get; set; }

		private C1RefreshControl RefreshControl { get; set; }
		
		private GridCellsPanel ContentPanel { get; set; }

		private GridCellsPanel LeftHeaderPanel { get; set; }

		private GridCellsPanel TopHeaderPanel { get; set; }

		private GridCellsPanel TopLeftHeaderPanel { get; set; }

		/// <summary>
		/// Star columns are computed only after every panel's intrinsic size has been read, and the
		/// extents below are read after that step.
		/// </summary>
		public void LayoutInternal()
		{
			var cellFactory = this.Grid.CellFactory;

			// force the lazy measure (intrinsic size computing):
			var immediateContentDesired = ContentPanel.IntrinsicContentSize;
			var immediateLeftHeaderDesired = LeftHeaderPanel.IntrinsicContentSize;
			var immediateTopHeaderDesired = TopHeaderPanel.IntrinsicContentSize;
			var immediateTopLeftHeaderDesired = TopLeftHeaderPanel.IntrinsicContentSize;

			// finish measurements
			cellFactory.ComputeStarColumns();

			// The offsets are in zoomed points. Dividing them by zoomScale gives the panels'
			// unscaled coordinates, so an offset of 100 at zoom 2 places a header at 50.
			var scrollOffset = ScrollViewer.GetContentOffset();
			var zoomScale = ScrollViewer.GetZoomScale();

			// arrange without scaling the layout panels

			var contentPanelSize = cellFactory.GetExtentSize(ContentPanel.DisplayRange);
			var topHeaderPanelSize = cellFactory.GetExtentSize(TopHeaderPanel.DisplayRange);
			var leftHeaderPanelSize = cellFactory.GetExtentSize(LeftHeaderPanel.DisplayRange);
			var topLeftHeaderPanelSize = cellFactory.GetExtentSize(TopLeftHeaderPanel.DisplayRange);


            // The content panel starts after the corner panel's width and height, and it is not
            // shifted by the scroll offset, unlike the three header panels.
            var contentRect = new CGRect(topLeftHeaderPanelSize.Width, topLeftHeaderPanelSize.Height, contentPanelSize.Width, contentPanelSize.Height);


            ViewEx.Arrange(
				ContentPanel,
				contentRect);
			// The top header follows vertical scrolling only, the left header follows horizontal
			// scrolling only, and the corner follows both.
			ViewEx.Arrange(
				TopHeaderPanel,
				new CGRect(topLeftHeaderPanelSize.Width, scrollOffset.Y / zoomScale, topHeaderPanelSize.Width, topHeaderPanelSize.Height));
			ViewEx.Arrange(
				LeftHeaderPanel,
				new CGRect(scrollOffset.X / zoomScale, topLeftHeaderPanelSize.Height, leftHeaderPanelSize.Width, leftHeaderPanelSize.Height));
			ViewEx.Arrange(
				TopLeftHeaderPanel,
				new CGRect(scrollOffset.X / zoomScale, scrollOffset.Y / zoomScale, topLeftHeaderPanelSize.Width, topLeftHeaderPanelSize.Height));

			// update scrollviewer's extent
			if (!ScrollViewer.IsZooming())
			{
                // The frame and content size are multiplied by the zoom scale, unlike the panel
                // frames above. While a zoom is in progress they keep their previous values.
                Frame = new CGRect(
                                    0,
                                    0,
                                    (topLeftHeaderPanelSize.Width + contentPanelSize.Width) * zoomScale,
                                    (topLeftHeaderPanelSize.Height + contentPanelSize.Height) * zoomScale);

                ScrollViewer.SetContentSize(
					new CGSize(
						(topLeftHeaderPanelSize.Width + contentPanelSize.Width) * zoomScale,
						(topLeftHeaderPanelSize.Height + contentPanelSize.Height) * zoomScale));

                // The insets are the zoomed left header width and top header height, and the
                // refresh control is offset by that same height.
                ScrollViewer.ViewportInset = ThicknessEx.Create(
                    leftHeaderPanelSize.Width * zoomScale,
                    topHeaderPanelSize.Height * zoomScale, 0, 0);

                this.RefreshControl.Offset = topHeaderPanelSize.Height * zoomScale;
			}

			// Raised after every pass, including during zooming.
			LayoutUpdated?.Invoke(this, new EventArgs());
		}
	}
}

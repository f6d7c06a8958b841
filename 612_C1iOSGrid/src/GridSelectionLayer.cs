/*
 * Draws the selection overlay: a bordered marquee around the selected range and two circular
 * adorners at its ends. InitializeUI must run first, because it sets Grid and builds the three
 * subviews that every other method uses. On each layout pass, Layout takes the cursor range when
 * the selection mode is None and the selection otherwise, and expands it to merged cells in Cell
 * mode. It then turns the range's row and column offsets into on-screen points and places or hides
 * the adorners and the marquee. The conversion helpers translate between cell-factory coordinates
 * and this layer's zoomed, scrolled coordinates.
 */
using System;
using CoreGraphics;
using C1.iOS.Core;
using UIKit;

namespace C1.iOS.Grid
{
	class GridSelectionLayer : C1.iOS.Core.C1TransparentView
	{
		private bool _showAdorners;
		private CGRect? _currentMarqueeLocation;
		private CGRect? _desiredMarqueeLocation;

		public GridBase Grid { get; private set; }

		/// <summary>
		/// Each adorner is a 40-point square holding a single circle view, which
		/// UpdateSelectionAdornersColors reads as Subviews[0].
		/// </summary>
		internal UIView TopAdorner { get; set; }

		internal UIView BottomAdorner { get; set; }

		/// <summary>
		/// Assigning a different value reruns InvalidateLayer; assigning the same value does
		/// nothing.
		/// </summary>
		internal bool ShowAdorners
		{
			get => _showAdorners;
			set { if (_showAdorners != value) { _showAdorners = value; InvalidateLayer(); } }
		}

		internal UIView Marquee { get; private set; }

		/// <summary>
		/// Must run before any layout or color update, because Grid and the three subviews are null
		/// until it does. It leaves the marquee and both adorners hidden at alpha 0.
		/// </summary>
		internal void InitializeUI(GridBase grid)
		{
			Grid = grid;

			var size = 40;
			var circleSize = 16;
			var borderSize = 2;
			TopAdorner = new UIView(new CGRect(0, 0, size, size));
			BottomAdorner = new UIView(new CGRect(0, 0, size, size));
			Marquee = new UIView();			

			// (40 - 16) / 2 = 12 centers the 16-point circle in the 40-point square, and a corner
			// radius of 8 makes it round.
			var topLeftCircle = new UIView(new CGRect((size - circleSize) / 2, (size - circleSize) / 2, circleSize, circleSize));
			topLeftCircle.Layer.CornerRadius = circleSize / 2;
			topLeftCircle.Layer.BorderWidth = borderSize;
			TopAdorner.AddSubview(topLeftCircle);

			var bottomRightCircle = new UIView(new CGRect((size - circleSize) / 2, (size - circleSize) / 2, circleSize, circleSize));
			bottomRightCircle.Layer.CornerRadius = circleSize / 2;
			bottomRightCircle.Layer.BorderWidth = borderSize;
			BottomAdorner.AddSubview(bottomRightCircle);

			this.Marquee.SetUserInteractionEnabled(false);
			Marquee.Layer.BorderWidth = borderSize;

			this.AddSubview(Marquee);
			this.AddSubview(TopAdorner);
			this.AddSubview(BottomAdorner);

			this.UpdateSelectionAdornersColors();

			HideMarquee();
			HideAdorners();
		}

		/// <summary>
		/// The layers keep the colors read here, so this must run again after the grid's adorner
		/// colors change.
		/// </summary>
		internal void UpdateSelectionAdornersColors()
		{
			var topCircle = TopAdorner.Subviews[0];
			topCircle.Layer.BackgroundColor = Grid.SelectionAdornerColor.CGColor;
			topCircle.Layer.BorderColor = Grid.SelectionAdornerBorderColor.CGColor;

			var bottomCircle = BottomAdorner.Subviews[0];
			bottomCircle.Layer.BackgroundColor = Grid.SelectionAdornerColor.CGColor;
			bottomCircle.Layer.BorderColor = Grid.SelectionAdornerBorderColor.CGColor;

			Marquee.Layer.BorderColor = Grid.SelectionAdornerBorderColor.CGColor;
		}

		/// <summary>
		/// When the adorners or the marquee should show, positioning is left to InvalidateArrange.
		/// When neither should show, both are hidden immediately.
		/// </summary>
		internal void InvalidateLayer()
		{
			if (ShowAdorners || ShowMarquee)
			{
				this.InvalidateArrange();
			}
			else
			{
				HideMarquee();
				HideAdorners();
			}
		}

		/// <summary>
		/// Animations are disabled so the frame changes apply immediately. The flag is then set
		/// back to true.
		/// </summary>
		public override void LayoutSubviews()
		{
			UIView.AnimationsEnabled = false;
			Layout(this.Frame.Size);
			UIView.AnimationsEnabled = true;
		}

		#region privates

		/// <summary>
		/// Each of these reads the grid's current state on every access; nothing is cached here.
		/// </summary>
		private GridSelectionMode SelectionMode => Grid.SelectionMode;
		private GridCellFactoryBase CellFactory => Grid.CellFactory;
		private GridCellRange Selection => Grid.Selection;
		private GridCellRange CursorRange => Grid.CursorRange;
		private UIView ActiveEditor => Grid.ActiveEditor;
		private bool ShowMarquee => Grid.ShowMarquee;
		private double GridLinesWidth => Grid.ActualGridLinesWidth;
		private double ZoomScale => Grid.ZoomScale;

		/// <summary>
		/// finalSize is used only to bound the horizontal position of the row-range adorners.
		/// </summary>
		private void Layout(CGSize finalSize)
		{
			// get the selection rectangle
			var selectionRange = SelectionMode == GridSelectionMode.None ? CursorRange : Selection;

			// hide adorners if no selection
			if (selectionRange == null)
			{
				HideAdorners();
				HideMarquee();
				return;
			}

			// get the selected cell range
			if (SelectionMode == GridSelectionMode.Cell)
			{
				// Both indices at -1 mean the top-left corner. Its merged range from (0,0) is
				// rewritten as negative indices ending at -1, so merged columns 0 to 1 become
				// Column -2 and Column2 -1, and rows are handled the same way.
				if (selectionRange.Column == -1 && selectionRange.Row == -1)
				{
					// corner header selected.
					selectionRange = Grid.MergeManager.GetMergedRange(GridCellType.TopLeft, new GridCellRange(0, 0));
					selectionRange.Column = -(selectionRange.Column2 - selectionRange.Column + 1);
					selectionRange.Column2 = -1;
					selectionRange.Row = -(selectionRange.Row2 - selectionRange.Row + 1);
					selectionRange.Row2 = -1;
				}
				else
				{
					// Other cells expand to their merged block so the marquee covers the whole
					// merged area.
					selectionRange = Grid.MergeManager.GetMergedRange(GridCellType.Cell, selectionRange);
				}
			}

			// The bottom and right edges use the index just past the last row or column, so a
			// one-row range at row 3 runs from GetRowOffset(3) to GetRowOffset(4).
			var cellRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, selectionRange);
			var top = CellFactory.GetRowOffset(cellRange.Row);
			var bottom = CellFactory.GetRowOffset(cellRange.Row + cellRange.RowsCount);
			var left = CellFactory.GetColumnOffset(cellRange.Column);
			var right = CellFactory.GetColumnOffset(cellRange.Column + cellRange.ColumnsCount);

			var topLeftPoint = ConvertToAdornerLayerPoint(new CGPoint(left, top));
			var bottomRightPoint = ConvertToAdornerLayerPoint(new CGPoint(right, bottom));

			// Half the zoomed grid line width centers the marks on the grid line; a line width of
			// 1 at zoom 2 gives an offset of 1.
			var gridLineOffset = this.GridLinesWidth * this.ZoomScale / 2;

			var topAdornerOffset = gridLineOffset;

			// Adorners appear only in CellRange and RowRange modes, and never while an editor is
			// active.
			if (ShowAdorners && ActiveEditor == null && (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange))
			{
				// show adorners
				DisplayAdorners();

				// bind both of the adorners to each current selection bounds:
				var topAdornerLeft = topLeftPoint.X - topAdornerOffset;
				var topAdornerTop = topLeftPoint.Y - topAdornerOffset;
				var bottomAdornerLeft = bottomRightPoint.X - topAdornerOffset;
				var bottomAdornerTop = bottomRightPoint.Y - topAdornerOffset;

				switch (SelectionMode)
				{
					case GridSelectionMode.CellRange:
						SetPositionWithBorderDetection(TopAdorner, topAdornerLeft, topAdornerTop);
						SetPositionWithBorderDetection(BottomAdorner, bottomAdornerLeft, bottomAdornerTop);
						break;
					case GridSelectionMode.RowRange:
						// Both adorners are centered between the row headers' right edge and the
						// nearer of the layer width and the last column edge. With 50, 400 and
						// 500, this gives 50 + (400 - 50) / 2 = 225.
						var leftLimitRowHeader = CellFactory.GetColumnOffset(CellFactory.RowHeaderColumnsCount) * this.ZoomScale;
						var rightLimitRowHeader = CellFactory.GetColumnOffset(CellFactory.ColumnsCount) * this.ZoomScale;
						var xPosition = leftLimitRowHeader + (Math.Min(finalSize.Width, rightLimitRowHeader) - leftLimitRowHeader) / 2f;

						SetPositionWithBorderDetection(TopAdorner, xPosition, topAdornerTop);
						SetPositionWithBorderDetection(BottomAdorner, xPosition, bottomAdornerTop);
						break;
				}
			}
			else
			{
				HideAdorners();
			}

			if (ShowMarquee && selectionRange != null)
			{
				// The marquee spans the two converted corners, shifted up and left by half a grid
				// line. A negative width or height hides it instead.
				var width = bottomRightPoint.X - topLeftPoint.X;
				var height = bottomRightPoint.Y - topLeftPoint.Y;
				var marqueeLeft = topLeftPoint.X - gridLineOffset;
				var marqueeTop = topLeftPoint.Y - gridLineOffset;

				if (width < 0 || height < 0)
				{
					HideMarquee();
					return;
				}

				Marquee.SetAlpha(1);
				SetSize(Marquee, width, height);
				SetPosition(Marquee, marqueeLeft, marqueeTop);
			}
			else
			{
				HideMarquee();
			}
		}

		private void MoveMarqueLocation(CGRect location)
		{
			if (!_currentMarqueeLocation.HasValue)
				_currentMarqueeLocation = location;
			if (!_desiredMarqueeLocation.HasValue)
				C1.iOS.Core.C1RenderThread.Rendering += OnRendering;
			_desiredMarqueeLocation = location;
		}

		void OnRendering(object sender, EventArgs e)
		{
			var coef = 0.5;
			var location = new CGRect(Interpolate(this._currentMarqueeLocation.Value.Left, this._desiredMarqueeLocation.Value.Left, coef),
									  Interpolate(this._currentMarqueeLocation.Value.Top, this._desiredMarqueeLocation.Value.Top, coef),
									  Interpolate(this._currentMarqueeLocation.Value.Width, this._desiredMarqueeLocation.Value.Width, coef),
									  Interpolate(this._currentMarqueeLocation.Value.Height, this._desiredMarqueeLocation.Value.Height, coef)
								     );

			if (ApproximateEquals(location, _desiredMarqueeLocation.Value))
			{
				location = _desiredMarqueeLocation.Value;
				C1.iOS.Core.C1RenderThread.Rendering -= OnRendering;
				_desiredMarqueeLocation = null;
			}

			SetPosition(Marquee, location.Left, location.Top);
			SetSize(Marquee, location.Width, location.Height);

			_currentMarqueeLocation = location;
		}

		private bool ApproximateEquals(CGRect rect1, CGRect rect2)
		{
			return DoubleEx.ApproximateEquals(rect1.Left, rect2.Left) &&
				   DoubleEx.ApproximateEquals(rect1.Top, rect2.Top) &&
				   DoubleEx.ApproximateEquals(rect1.Width, rect2.Width) &&
				   DoubleEx.ApproximateEquals(rect1.Height, rect2.Height);
		}

		/// <summary>
		/// For example, x 10, y 20 and coef 0.5 give 15.
		/// </summary>
		public double Interpolate(double x, double y, double coef)
		{
			return x + ((y - x) * coef);
		}

		private void HideMarquee()
		{
			Marquee.SetAlpha(0);
		}

		/// <summary>
		/// Hidden adorners also stop receiving touches until DisplayAdorners re-enables them.
		/// </summary>
		private void HideAdorners()
		{
			TopAdorner.SetAlpha(0);
			TopAdorner.SetUserInteractionEnabled(false);

			BottomAdorner.SetAlpha(0);
			BottomAdorner.SetUserInteractionEnabled(false);
		}

		private void DisplayAdorners()
		{
			TopAdorner.SetAlpha(1);
			TopAdorner.SetUserInteractionEnabled(true);

			BottomAdorner.SetAlpha(1);
			BottomAdorner.SetUserInteractionEnabled(true);
		}

		/// <summary>
		/// Centers the element on (left, top), then clamps it inside this layer. With a layer width
		/// of 300, an element width of 40 and left 290, the result is min(260, 270) = 260. The
		/// vertical clamp uses TopAdorner's height for both adorners, which are both created 40
		/// points tall.
		/// </summary>
		private void SetPositionWithBorderDetection(UIView element, double left, double top)
		{
			SetPosition(element,
						Math.Max(
							0,
							Math.Min(this.GetActualWidth() - element.GetActualWidth(), left - element.GetActualWidth() / 2.0)),
						Math.Max(
							0,
							Math.Min(this.GetActualHeight() - TopAdorner.GetActualHeight(), top - TopAdorner.GetActualHeight() / 2.0)));
		}

		private void SetSize(UIView element, double width, double height)
		{
			element.Frame = new CGRect(element.Frame.Location, new CGSize(width, height));
		}

		private void SetPosition(UIView element, double left, double top)
		{
			element.Frame = new CGRect(new CGPoint(left, top), element.Frame.Size);
		}

		// point is in CellFactory client coords
		internal CGPoint ConvertToAdornerLayerPoint(CGPoint point)
		{
			var zoomScale = this.ZoomScale;
			var realOffset = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
			var x = point.X > realOffset.Width ?
				Math.Max(realOffset.Width * zoomScale, Math.Min(Grid.ViewportWidth, point.X * zoomScale - Grid.HorizontalOffset)) :
				point.X * zoomScale;
			var y = point.Y > realOffset.Height ?
				Math.Max(realOffset.Height * zoomScale, Math.Min(Grid.ViewportHeight, point.Y * zoomScale - Grid.VerticalOffset)) :
				point.Y * zoomScale;

			return new CGPoint(x, y);
		}

		/// <summary>
		/// Uses the same conversion as Layout but without merged-range expansion, and returns the
		/// clamped rectangle in this layer's coordinates.
		/// </summary>
		internal CGRect GetRangePositionRect(GridCellRange range)
		{
			var cellRange = CellFactory.ConvertToGlobalRange(GridCellType.Cell, range);
			var top = CellFactory.GetRowOffset(cellRange.Row);
			var bottom = CellFactory.GetRowOffset(cellRange.Row + cellRange.RowsCount);
			var left = CellFactory.GetColumnOffset(cellRange.Column);
			var right = CellFactory.GetColumnOffset(cellRange.Column + cellRange.ColumnsCount);

			var topLeftPoint = ConvertToAdornerLayerPoint(new CGPoint(left, top));
			var bottomRightPoint = ConvertToAdornerLayerPoint(new CGPoint(right, bottom));

			return new CGRect(topLeftPoint.X, topLeftPoint.Y, bottomRightPoint.X - topLeftPoint.X, bottomRightPoint.Y - topLeftPoint.Y);
		}

		// point is in UIKit device coords
		internal CGPoint ConvertFromAdornerLayerPoint(CGPoint point)
		{
			var zoomScale = this.ZoomScale;
			var realOffset = CellFactory.GetExtentSize(Grid.TopLeftHeaderPanel.DisplayRange);
			var x = point.X > realOffset.Width * zoomScale ?
				(point.X + Grid.HorizontalOffset) / zoomScale :
				point.X / zoomScale;
			var y = point.Y > realOffset.Height * zoomScale ?
				(point.Y + Grid.VerticalOffset) / zoomScale :
				point.Y / zoomScale;

			return new CGPoint(x, y);
		}

		#endregion privates
	}
}

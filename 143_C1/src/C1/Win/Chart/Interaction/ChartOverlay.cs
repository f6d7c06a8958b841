/*
 * Draws a marker's crosshair lines in a borderless, see-through top-level window laid over a
 * chart, and shows a second floating window with formatted text for the point under the lines.
 * Mouse input comes from the chart, whose handlers are attached in the constructor and detached on
 * dispose, and from the overlay itself. The sender decides how a point is mapped between chart and
 * overlay coordinates, which goes through screen positions. Moving or dragging updates the
 * marker's X, Y and data point, raises its position-changed event and repaints. Overlay painting
 * also decides whether the content window or the marker's own paint handler presents the content.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorviRo;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Positioned in screen coordinates by its Left and Top, which the coordinate helpers below
    /// depend on.
    /// </summary>
    internal class ChartOverlay : Form
    {
        /// <summary>
        /// Opacity the content window gets in its constructor and in ShowContent; HideContent sets
        /// it to 0 instead of hiding the window.
        /// </summary>
        private const double CONTENT_FORM_OPACITY = 0.7;
        /// <summary>
        /// Pixel gap between a line and the content box; DrawContentForm also uses it as the text
        /// inset inside the box.
        /// </summary>
        private const int CONTENT_FORM_DISTANSE_TO_LINES = 10;
        /// <summary>
        /// Built from LineColor when the overlay is constructed and disposed together with the
        /// overlay.
        /// </summary>
        internal SolidBrush _linesBrush;
        /// <summary>
        /// Reused on every paint; the drag hit test in MouseMoveOverlay reads whatever the last
        /// paint left here.
        /// </summary>
        private Rectangle _horizontalRect;
        private Rectangle _verticalRect;
        /// <summary>
        /// Set on a left press near a line in Drag mode and cleared by CancelDragging; while set,
        /// mouse moves update the matching marker coordinate.
        /// </summary>
        private bool _verticalClicked;
        private bool _horizontalClicked;
        private LineMarker _lineMarker;
        internal ContentForm _contentForm;

        /// <summary>
        /// Also gives the font to the content window and invalidates it, so its text is measured
        /// again and the box is resized.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; _contentForm.Font = value; _contentForm.Invalidate(); }
        }

        /// <summary>
        /// Hides rather than overrides Form.Visible, so the content window follows only when this
        /// is set through a ChartOverlay reference.
        /// </summary>
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (value != base.Visible)
                {
                    _contentForm.Visible = value;
                    base.Visible = value;
                }
            }
        }

        /// <summary>
        /// Answering the non-client hit test with HTTRANSPARENT makes Windows route mouse input to
        /// the window underneath, so the chart's own mouse events drive the marker.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
			if (m.Msg == (int)NativeMethods.WM_NCHITTEST)
			{
				m.Result = (IntPtr)NativeMethods.HTTRANSPARENT;
				return;
			}
			base.WndProc(ref m);
        }
        public ChartOverlay(LineMarker marker)
        {
            // Starts fully transparent; ShowContent raises the overlay to opacity 1.
            Opacity = 0;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            _lineMarker = marker;

            // These handlers receive chart client coordinates; the handlers recognise the chart as
            // sender and convert the point to overlay coordinates.
            _lineMarker._parentChart.MouseMove += new MouseEventHandler(MouseMoveOverlay);
            _lineMarker._parentChart.MouseDown += new MouseEventHandler(MouseDownOverlay);
            _lineMarker._parentChart.MouseUp += new MouseEventHandler(MouseUpOverlay);

            // Initial sizes only; the draw methods recompute position and size on every paint.
            _horizontalRect = new Rectangle(0, 0, Width, _lineMarker.LineWidth);
            _verticalRect = new Rectangle(0, 0, _lineMarker.LineWidth, Height);
            _linesBrush = new SolidBrush(_lineMarker.LineColor);

            // Back color equals the transparency key, so every pixel in that color is see-through
            // and only the lines remain visible; a LineColor equal to it would vanish too.
            BackColor = Color.Salmon;
            TransparencyKey = Color.Salmon;
            DoubleBuffered = true;
            this.Disposed += new EventHandler(ChartOverlay_Disposed);

            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = false;

            // A separate top-level window; DrawControl shows it owned by this overlay.
            _contentForm = new ContentForm(marker);
            _contentForm.MouseMove += new MouseEventHandler(_contentForm_MouseMove);
        }

        /// <summary>
        /// In Move mode the marker keeps following the cursor while it is over the label. The point
        /// goes from content-window client to screen to chart client, and the chart is passed as
        /// sender so MouseMoveOverlay converts it to overlay coordinates.
        /// </summary>
        void _contentForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (Enabled && _lineMarker.Interaction == LineMarkerInteraction.Move)
            {
                Point pt = _lineMarker._parentChart.PointToClient(_contentForm.PointToScreen(e.Location));
                MouseEventArgs newArgs = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
                MouseMoveOverlay(_lineMarker._parentChart, newArgs);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawControl(e);
        }

        /// <summary>
        /// Lines are drawn first. If the marker has a paint handler, the content window is hidden
        /// and the handler gets this overlay's PaintEventArgs; otherwise the content window is
        /// invalidated so it redraws and moves to the current point.
        /// </summary>
        private void DrawControl(PaintEventArgs e)
        {
            DrawHorizontalRect(e.Graphics);
            DrawVerticalRect(e.Graphics);
            if (_lineMarker.PaintHandlerExists)
            {
                if (_contentForm.Visible)
                    _contentForm.Hide();
                _lineMarker.OnPaint(e);
            }
            else
            {
                _contentForm.Invalidate();
                if (!_contentForm.Visible)
                    _contentForm.Show(this);
            }
        }

        private void DrawHorizontalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
            {
                // The horizontal band starts at the plot's left edge and spans the plot width,
                // centred on the selected point. Example: LineWidth 3 and a point at overlay y 100
                // give Y = 100 - 1 = 99, covering rows 99 to 101.
                _horizontalRect.X = ChartPointToClientPoint(new Point((int)(_lineMarker._parentChart.PlotRect.Left), (int)(_lineMarker._parentChart.PlotRect.Top))).X;
                _horizontalRect.Width = (int)(_lineMarker._parentChart.PlotRect.Width);
                _horizontalRect.Height = _lineMarker.LineWidth;
                _horizontalRect.Y = ChartPointToClientPoint(_lineMarker._selectedPoint).Y - _lineMarker.LineWidth / 2;
                graphics.FillRectangle(_linesBrush, _horizontalRect);
            }
        }

        private void DrawVerticalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
            {
                // Mirror of the horizontal case: the band starts at the plot's top, spans the plot
                // height and is centred on the point's X.
                _verticalRect.Y = ChartPointToClientPoint(new Point((int)(_lineMarker._parentChart.PlotRect.Left), (int)(_lineMarker._parentChart.PlotRect.Top))).Y;
                _verticalRect.Height = (int)(_lineMarker._parentChart.PlotRect.Height);
                _verticalRect.Width = _lineMarker.LineWidth;
                _verticalRect.X = ChartPointToClientPoint(_lineMarker._selectedPoint).X - _lineMarker.LineWidth / 2;
                graphics.FillRectangle(_linesBrush, _verticalRect);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // While the overlay is disabled, even the base event is not raised.
            if (this.Enabled)
            {
                base.OnMouseDown(e);
                MouseDownOverlay(this, e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnMouseMove(e);
                MouseMoveOverlay(this, e);
            }
        }

        /// <summary>
        /// Shared by the chart's and the overlay's mouse moves. Move mode tracks the cursor without
        /// a press; Drag mode changes only the lines grabbed in MouseDownOverlay.
        /// </summary>
        private void MouseMoveOverlay(object sender, MouseEventArgs e)
        {
            if (this.Enabled)
            {
                // The plot test uses the event's own coordinates, before any conversion.
                if (!_lineMarker._parentChart.PlotRect.Contains(e.X, e.Y))
                    return;
                Point p = e.Location;
                if (sender == _lineMarker._parentChart)
                    p = ChartPointToClientPoint(new Point(e.Location.X, e.Location.Y));

                if (_lineMarker.Interaction == LineMarkerInteraction.Move)
                {
                    Rectangle chartRect = _lineMarker._parentChart.RectangleToScreen(_lineMarker._parentChart.ClientRectangle);
                    // The marker's X and Y are chart client coordinates, while the event receives
                    // the overlay point p.
                    _lineMarker.X = ClientPointToChartPoint(p).X;
                    _lineMarker.Y = ClientPointToChartPoint(p).Y;
                    _lineMarker._chartPoint = _lineMarker._parentChart.PointToData(new PointF(_lineMarker.X, _lineMarker.Y));
                    _lineMarker.OnPositionChanged(new PositionChangedEventArgs(p.X, p.Y));
                }
                else if (_lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    // The bands from the last paint are widened by DragThreshold on both sides.
                    // Example: Y 99, height 3 and threshold 5 become Y 94, height 13, covering
                    // rows 94 to 106.
                    Rectangle hor = _horizontalRect;
                    hor.Y -= _lineMarker.DragThreshold;
                    hor.Height += _lineMarker.DragThreshold * 2;

                    Rectangle vert = _verticalRect;
                    vert.X -= _lineMarker.DragThreshold;
                    vert.Width += _lineMarker.DragThreshold * 2;

                    if ((hor.Contains(p) && (_lineMarker.Lines == LineMarkerLines.Both || _lineMarker.Lines == LineMarkerLines.Horizontal))
                        || (vert.Contains(p)
                        && (_lineMarker.Lines == LineMarkerLines.Both || _lineMarker.Lines == LineMarkerLines.Vertical)))
                    {
                        // The cross cursor only signals that a press here would grab a line; it
                        // does not start a drag.
                        Cursor.Current = Cursors.Cross;
                    }

                    // Outside the overlay's client area a drag stops updating, but it stays active
                    // until the button is released.
                    if (!ClientRectangle.Contains(p))
                        return;

                    // Only grabbed axes move; with DragLines both flags are set, so the crossing
                    // point follows the cursor.
                    if (_horizontalClicked)
                        _lineMarker.Y = ClientPointToChartPoint(p).Y;
                    if (_verticalClicked)
                        _lineMarker.X = ClientPointToChartPoint(p).X;
                    if (_horizontalClicked || _verticalClicked)
                    {
                        _lineMarker._chartPoint = _lineMarker._parentChart.PointToData(new PointF(_lineMarker.X, _lineMarker.Y));
                        _lineMarker.OnPositionChanged(new PositionChangedEventArgs(p.X, p.Y));
                        this.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Chart client to screen, then minus the overlay's screen Left/Top. Example: chart origin
        /// at screen (200,150), overlay at (190,140), point (10,20) gives screen (210,170) and then
        /// (20,30).
        /// </summary>
        internal Point ChartPointToClientPoint(Point pt)
        {
            return new Point(_lineMarker._parentChart.PointToScreen(pt).X - Left, _lineMarker._parentChart.PointToScreen(pt).Y - Top);
        }

        /// <summary>
        /// Inverse of ChartPointToClientPoint: with the same numbers, (20,30) gives 190 - 200 + 20
        /// = 10 and 140 - 150 + 30 = 20, so (10,20).
        /// </summary>
        internal Point ClientPointToChartPoint(Point pt)
        {
            return new Point(Left - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).X + pt.X,
                Top - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).Y + pt.Y);
        }

        /// <summary>
        /// Decides on a left press in Drag mode which lines are grabbed. The hit bands here span
        /// the whole overlay width or height, not just the plot as painted. A flag for a line that
        /// is not shown keeps its previous value.
        /// </summary>
        private void MouseDownOverlay(object sender, MouseEventArgs e)
        {
            if (this.Enabled)
            {
                Point p = e.Location;
                if (sender == _lineMarker._parentChart)
                    p = ChartPointToClientPoint(new Point(e.Location.X, e.Location.Y));
                if (e.Button == MouseButtons.Left)
                {
                    switch (_lineMarker.Interaction)
                    {
                        case LineMarkerInteraction.Drag:
                            Rectangle hor = new Rectangle(0, ChartPointToClientPoint(_lineMarker._selectedPoint).Y
                                - _lineMarker.LineWidth / 2 - _lineMarker.DragThreshold, Width, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2);
                            Rectangle vert = new Rectangle(ChartPointToClientPoint(_lineMarker._selectedPoint).X
                                - _lineMarker.LineWidth / 2 - _lineMarker.DragThreshold, 0, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2, Height);
                            if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
                                _horizontalClicked = hor.Contains(p);
                            if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
                                _verticalClicked = vert.Contains(p);
                            // With DragLines, grabbing either line grabs both.
                            if (_lineMarker.DragLines)
                                if (_horizontalClicked || _verticalClicked)
                                    _horizontalClicked = _verticalClicked = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A release of any button ends a drag.
        /// </summary>
        private void MouseUpOverlay(object sender, MouseEventArgs e)
        {
            CancelDragging();
        }

        /// <summary>
        /// Does nothing while disabled, so grab flags survive until the overlay is enabled and the
        /// button is released again.
        /// </summary>
        public void CancelDragging()
        {
            if (this.Enabled)
            {
                _horizontalClicked = _verticalClicked = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.Enabled)
            {
                base.OnMouseUp(e);
                MouseUpOverlay(this, e);
            }
        }

        /// <summary>
        /// Removing freshly created delegates works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void ChartOverlay_Disposed(object sender, EventArgs e)
        {
            _linesBrush.Dispose();
            _lineMarker._parentChart.MouseMove -= new MouseEventHandler(MouseMoveOverlay);
            _lineMarker._parentChart.MouseDown -= new MouseEventHandler(MouseDownOverlay);
            _lineMarker._parentChart.MouseUp -= new MouseEventHandler(MouseUpOverlay);
            _contentForm.MouseMove -= new MouseEventHandler(_contentForm_MouseMove);
        }

        /// <summary>
        /// Hides the label through opacity only, so the window stays shown and keeps its place.
        /// </summary>
        internal void HideContent()
        {
            if (_contentForm.Opacity != 0)
                _contentForm.Opacity = 0;
        }

        internal void ShowContent()
        {
            // The overlay goes to full opacity; its transparency key still keeps the background
            // see-through.
            Opacity = 1;
            if (_contentForm.Opacity != CONTENT_FORM_OPACITY)
                _contentForm.Opacity = CONTENT_FORM_OPACITY;
        }

        /// <summary>
        /// Floating label window. It measures its text, resizes and places itself beside the
        /// crosshair during its own paint, and can move the marker when dragged.
        /// </summary>
        internal class ContentForm : Form
        {
            private LineMarker _lineMarker;

            /// <summary>
            /// Set by a press in Drag mode with DragContent and cleared on release. While set, it
            /// also makes the alignment code keep its first-choice sides, so the box does not flip
            /// sides mid-drag.
            /// </summary>
            bool _clicked;
            /// <summary>
            /// Press position in this window's client coordinates; each move shifts the marker by
            /// the pointer's offset from it.
            /// </summary>
            Point _clickedPoint;

            public ContentForm(LineMarker marker)
            {
                Opacity = 0;
                StartPosition = FormStartPosition.Manual;
                // Starts off-screen; the first DrawContentForm call moves it beside the lines.
                Location = new Point(-2000, -2000);
                Visible = false;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopLevel = true;
                _lineMarker = marker;
                BackColor = Color.White;
                DoubleBuffered = true;
                Opacity = CONTENT_FORM_OPACITY;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (_lineMarker.DragContent && _lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    _clicked = true;
                    _clickedPoint = e.Location;
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                // Moves the marker by the pointer delta, but only if the new position stays inside
                // the plot. Example: X 100, press at x 30, move to x 45 gives X 115. The overlay
                // is then invalidated, and its paint invalidates this window, which places itself
                // again.
                if (_clicked && _lineMarker.Interaction == LineMarkerInteraction.Drag && _lineMarker.DragContent)
                {
                    if (!_lineMarker._parentChart.PlotRect.Contains(_lineMarker.X + e.X - _clickedPoint.X,
                        _lineMarker.Y + e.Y - _clickedPoint.Y))
                        return;

                    _lineMarker.X += e.X - _clickedPoint.X;
                    _lineMarker.Y += e.Y - _clickedPoint.Y;

                    _lineMarker._chartPoint = _lineMarker._parentChart.PointToData(new PointF(_lineMarker.X, _lineMarker.Y));
                    _lineMarker._chartOverlay.Invalidate();
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                _clicked = false;
            }

            /// <summary>
            /// Any exception from hit testing or formatting is shown as its message in red instead
            /// of the content.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                try
                {
                    base.OnPaint(e);
                    DrawContent(e.Graphics);
                }
                catch (Exception ex)
                {
                    DrawContentForm(e.Graphics, ex.Message, Color.Red);
                }

            }

            /// <summary>
            /// Hit-tests the selected point along X, or along Y when the chart is rotated. A null
            /// result draws nothing and leaves the size and position from the last paint.
            /// </summary>
            private void DrawContent(Graphics graphics)
            {
                HitTestInfo ht;
                if (((IChart)_lineMarker._parentChart).IsRotated())
                    ht = _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, MeasureOption.Y, -1);
                else
                    ht = _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, MeasureOption.X, -1);

                if (ht == null)
                    return;

                // The marker's Content string is the format passed to the hit result.
                string text = ht.Format(_lineMarker.Content);

                DrawContentForm(graphics, text, ForeColor);

            }

            /// <summary>
            /// The box is the text size plus 20 each way, which leaves the 10-pixel inset on every
            /// side. Example: text 80x15 gives a 100x35 box.
            /// </summary>
            private void DrawContentForm(Graphics graphics, string text, Color color)
            {
                Size s = TextRenderer.MeasureText(graphics, text, Font);
                Rectangle rect = new Rectangle(0, 0, s.Width + 20, s.Height + 20);
                Width = rect.Width;
                Height = rect.Height;

                ApplyAllignment(ref rect);

                // The rectangle is computed in overlay client coordinates and turned into a screen
                // location for this top-level window.
                Location = _lineMarker._chartOverlay.PointToScreen(rect.Location);
                TextRenderer.DrawText(graphics,
                    text,
                    Font,
                    new Point(CONTENT_FORM_DISTANSE_TO_LINES, CONTENT_FORM_DISTANSE_TO_LINES),
                    color);
            }

            /// <summary>
            /// Places the box relative to the selected point in overlay coordinates, with an offset
            /// of half the line width plus the gap. Example for Auto: overlay width 500, pt.X 450,
            /// box width 100, LineWidth 2; 50 is not greater than 100 + 1 + 10, so X = 450 - 100 -
            /// 1 - 10 = 339, left of the line.
            /// </summary>
            private void ApplyAllignment(ref Rectangle contentRect)
            {
                int lineOffset = _lineMarker.LineWidth / 2;
                Point pt = _lineMarker._chartOverlay.ChartPointToClientPoint(_lineMarker._selectedPoint);
                // An alignment value without a case leaves the box at 0,0, the overlay's top-left
                // corner.
                switch (_lineMarker.Alignment)
                {
                    case LineMarkerAlignment.Auto:
                        {
                            // Right of the line if it fits before the overlay's right edge,
                            // otherwise left; above the point if it fits, otherwise below.
                            if (_clicked || _lineMarker._chartOverlay.Width - pt.X > contentRect.Width + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.X = pt.X + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            if (_clicked || pt.Y > contentRect.Height + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.Y = pt.Y - contentRect.Height - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.Y = pt.Y + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    // Always below; the horizontal side is chosen as in Auto.
                    case LineMarkerAlignment.Bottom:
                        {
                            if (_clicked || _lineMarker._chartOverlay.Width - pt.X > contentRect.Width + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.X = pt.X + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            contentRect.Y = pt.Y + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    // Always above; the horizontal side is chosen as in Auto.
                    case LineMarkerAlignment.Top:
                        {
                            if (_clicked || _lineMarker._chartOverlay.Width - pt.X > contentRect.Width + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.X = pt.X + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            contentRect.Y = pt.Y - contentRect.Height - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    // Always right; above or below is chosen by testing the marker's Y against the
                    // box height.
                    case LineMarkerAlignment.Right:
                        {
                            contentRect.X = pt.X + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            if (_clicked || _lineMarker.Y > contentRect.Height + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.Y = pt.Y - contentRect.Height - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.Y = pt.Y + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    // Always left; above or below is chosen by a test of pt.Y against the box
                    // height.
                    case LineMarkerAlignment.Left:
                        {
                            contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            if (_clicked || pt.Y > contentRect.Height - lineOffset + CONTENT_FORM_DISTANSE_TO_LINES)
                                contentRect.Y = pt.Y - contentRect.Height - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            else
                                contentRect.Y = pt.Y + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    // Fixed corners with no fallback, so the box can extend past the overlay
                    // edges.
                    case LineMarkerAlignment.LeftTop:
                        {
                            contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            contentRect.Y = pt.Y - contentRect.Height - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                    case LineMarkerAlignment.LeftBottom:
                        {
                            contentRect.X = pt.X - contentRect.Width - lineOffset - CONTENT_FORM_DISTANSE_TO_LINES;
                            contentRect.Y = pt.Y + lineOffset + CONTENT_FORM_DISTANSE_TO_LINES;
                            break;
                        }
                }
            }

        }
    }

    /// <summary>
    /// X and Y hold the pointer in overlay client coordinates, not chart coordinates or data
    /// values.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        public int X { get; set; }
        public int Y { get; set; }

        public PositionChangedEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}

/*
 * Draws a line marker's crosshair lines over a chart's plot area in a borderless top-level form,
 * and shows the marker's formatted content text in a second small form beside the point where the
 * lines cross. Clicks on the overlay pass through to the chart, so the chart's mouse events drive
 * MouseMoveOverlay, MouseDownOverlay and MouseUpOverlay. In Move mode the marker follows the
 * cursor. In Drag mode a press near a line sets the _horizontalClicked and _verticalClicked flags,
 * and later moves drag the marker until the mouse is released. Points are translated between chart
 * client and overlay client coordinates through screen coordinates, and the selected point, X, Y
 * and data point live in the shared LineMarker.
 */
using DorviRo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// A transparent-keyed form sized over the chart. Only the marker lines are painted opaque, and
    /// a ContentForm is owned for the text.
    /// </summary>
    internal class ChartOverlay : Form
    {
        /// <summary>
        /// Opacity of the content form while its text is shown.
        /// </summary>
        private const double CONTENT_FORM_OPACITY = 0.7;
        /// <summary>
        /// Pixel gap between the lines and the content box. It is also the left and top text margin
        /// inside that box.
        /// </summary>
        private const int CONTENT_FORM_DISTANSE_TO_LINES = 10;

        /// <summary>
        /// Reused between calls: DrawHorizontalRect and DrawVerticalRect set these on each paint,
        /// and MouseMoveOverlay hit-tests against them. Their values are therefore those of the
        /// last paint.
        /// </summary>
        private Rectangle _horizontalRect;
        private Rectangle _verticalRect;
        /// <summary>
        /// Set in MouseDownOverlay and cleared by CancelDragging on mouse up. While set, mouse
        /// moves in Drag mode move the marker.
        /// </summary>
        private bool _verticalClicked;
        private bool _horizontalClicked;
        private LineMarker _lineMarker;
        internal SolidBrush _linesBrush;
        internal ContentForm _contentForm;

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // Passes the font on so TextRenderer.MeasureText in the content form sizes the box
                // for the same font.
                _contentForm.Font = value;
                _contentForm.Invalidate();
            }
        }

        /// <summary>
        /// Hides Form.Visible so the content form is shown and hidden together with the overlay.
        /// This only applies to calls made through a ChartOverlay reference, and nothing happens
        /// when the value does not change.
        /// </summary>
        new public bool Visible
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

        protected override void WndProc(
                 ref System.Windows.Forms.Message m)
        {

            if (m.Msg == 0x0084)
            {/*WM_NCHITTEST*/
                // Answering the hit test with -1 (HTTRANSPARENT) sends mouse input to the window
                // underneath. For that reason the chart's own mouse events are subscribed below.
                m.Result = (IntPtr)(-1);
                return;
            }
            base.WndProc(ref m);
        }
        public ChartOverlay(LineMarker marker)
        {
            // Starts fully transparent; ShowContent raises the opacity to 1.
            Opacity = 0;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            _lineMarker = marker;
            _lineMarker._parentChart.MouseMove += MouseMoveOverlay;
            _lineMarker._parentChart.MouseDown += MouseDownOverlay;
            _lineMarker._parentChart.MouseUp += MouseUpOverlay;
            // Initial sizes only; the draw methods recompute position and size on every paint.
            _horizontalRect = new Rectangle(0, 0, Width, _lineMarker.LineWidth);
            _verticalRect = new Rectangle(0, 0, _lineMarker.LineWidth, Height);
            _linesBrush = new SolidBrush(_lineMarker.LineColor);

            BackColor = Color.Salmon;
            // Background pixels painted in this color become see-through, so only the filled line
            // rectangles stay visible.
            TransparencyKey = Color.Salmon;

            DoubleBuffered = true;

            Disposed += ChartOverlay_Disposed;
            FormBorderStyle = FormBorderStyle.None;
            WindowState = FormWindowState.Normal;

            ShowInTaskbar = false;

            _contentForm = new ContentForm(marker);
            _contentForm.MouseMove += _contentForm_MouseMove;
        }

        /// <summary>
        /// Forwards content-form moves in Move mode only. The point goes from content-form client
        /// space to screen space and then to chart client space, so MouseMoveOverlay gets the same
        /// coordinates the chart's own MouseMove would give. Drag mode is handled inside
        /// ContentForm.
        /// </summary>
        private void _contentForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                if (_lineMarker.Interaction == LineMarkerInteraction.Move)
                {
                    var screenLocation = _lineMarker._parentChart.PointToClient(_contentForm.PointToScreen(e.Location));
                    MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, screenLocation.X, screenLocation.Y, e.Delta);
                    MouseMoveOverlay(this, args);
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
			// Clamps the first position to one pixel inside the plot's left and top edges, for
			// example an X of 30 with the plot left at 50 becomes 51. The right and bottom edges
			// are not clamped here.
			var actualPosition=_lineMarker.GetActualPosition(new Point(_lineMarker.X,_lineMarker.Y));
            var rect = _lineMarker._parentChart.PlotRect;
			if(actualPosition.X < rect.Left)
			{
				actualPosition.X = (int)rect.X + 1;
			}
            if (actualPosition.Y < rect.Y)
            {
                actualPosition.Y = (int)rect.Y+ 1;
            }
            _lineMarker.Move(actualPosition, false, false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawControl(e);
        }
        private void DrawControl(PaintEventArgs e)
        {
            DrawHorizontalRect(e.Graphics);
            DrawVerticalRect(e.Graphics);
            // A custom paint handler takes priority and the content form is hidden. Empty Content
            // also hides it. Otherwise the form is repainted and shown, owned by this overlay.
            if (_lineMarker.PaintHandlerExists)
            {
                if (_contentForm.Visible) _contentForm.Hide();
                _lineMarker.OnPaint(e);
            }
            else if (string.IsNullOrEmpty(_lineMarker.Content))
            {
                if (_contentForm.Visible) _contentForm.Hide();
            }
            else
            {
                _contentForm.Invalidate();
                if (!_contentForm.Visible) _contentForm.Show(this);
            }
        }
        private void DrawHorizontalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
            {
                // Spans the plot width starting at the plot's left edge, centered on the selected
                // point. With LineWidth 3, integer halving gives an offset of 1, so the band
                // covers y-1 to y+1.
                _horizontalRect.X = ChartPointToClientPoint(new Point((int)_lineMarker._parentChart.PlotRect.Left, (int)_lineMarker._parentChart.PlotRect.Top)).X;
                _horizontalRect.Width = (int)_lineMarker._parentChart.PlotRect.Width;
                _horizontalRect.Height = _lineMarker.LineWidth;
                _horizontalRect.Y = ChartPointToClientPoint(new Point(_lineMarker._selectedPoint.X, _lineMarker._selectedPoint.Y)).Y - _lineMarker.LineWidth / 2;
                graphics.FillRectangle(_linesBrush, _horizontalRect);
            }
        }
        private void DrawVerticalRect(Graphics graphics)
        {
            if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
            {
                // Same as the horizontal band, with the axes swapped: full plot height, centered
                // on the selected X.
                _verticalRect.Y = ChartPointToClientPoint(new Point((int)_lineMarker._parentChart.PlotRect.Left, (int)_lineMarker._parentChart.PlotRect.Top)).Y;
                _verticalRect.Height = (int)_lineMarker._parentChart.PlotRect.Height;
                _verticalRect.Width = _lineMarker.LineWidth;
                _verticalRect.X = ChartPointToClientPoint(new Point(_lineMarker._selectedPoint.X, _lineMarker._selectedPoint.Y)).X - _lineMarker.LineWidth / 2;
                graphics.FillRectangle(_linesBrush, _verticalRect);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseDown(e);
                // Forwards to the shared handler with this overlay as the sender.
                MouseDownOverlay(this, e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseMove(e);
                MouseMoveOverlay(this, e);
            }
        }
        private void MouseMoveOverlay(object sender, MouseEventArgs e)
        {
            if (!Enabled) return;

            // An empty plot rectangle means there is nothing to track yet, so the move is ignored.
            RectangleF rectF = _lineMarker._parentChart.PlotRect;
            if (rectF.IsEmpty) return;

            Point p = e.Location;
            // Clamps the pointer into the float plot rectangle. Ceiling and Floor keep the integer
            // point inside it, for example a left edge of 40.3 gives X = 41.
            if (p.X < rectF.Left)
                p.X = (int)Math.Ceiling(rectF.Left);
            if (p.X > rectF.Right)
                p.X = (int)Math.Floor(rectF.Right);
            if (p.Y < rectF.Top)
                p.Y = (int)Math.Ceiling(rectF.Top);
            if (p.Y > rectF.Bottom)
                p.Y = (int)Math.Floor(rectF.Bottom);

            if (_lineMarker.Interaction == LineMarkerInteraction.Move)
            {
                Point pt = p;
                _lineMarker.Move(pt, false, false);
                // Refreshes the marker's data-space point from its new pixel position before
                // listeners are told of the change.
                _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                _lineMarker.OnPositionChanged(new PositionChangedEventArgs(p.X, p.Y));
                return;
            }
            if (_lineMarker.Interaction == LineMarkerInteraction.Drag)
            {
                // Widens each line's band by DragThreshold on both sides. For example, LineWidth 2
                // and DragThreshold 5 give a 12-pixel band. The cross cursor is shown only near a
                // line that is enabled.
                Rectangle rect = _horizontalRect;
                rect.Y -= _lineMarker.DragThreshold;
                rect.Height += _lineMarker.DragThreshold * 2;

                Rectangle rectV = _verticalRect;
                rectV.X -= _lineMarker.DragThreshold;
                rectV.Width += _lineMarker.DragThreshold * 2;

                if ((rect.Contains(p) &&
                    (_lineMarker.Lines == LineMarkerLines.Both || _lineMarker.Lines == LineMarkerLines.Horizontal))
                    ||
                    (rectV.Contains(p) &&
                    (_lineMarker.Lines == LineMarkerLines.Both || _lineMarker.Lines == LineMarkerLines.Vertical)))
                { System.Windows.Forms.Cursor.Current = Cursors.Cross; }

                // Points outside the overlay's client area leave the marker where it is.
                if (!ClientRectangle.Contains(p)) return;

                Point pt = p;
                // With both flags set, both Move calls run one after the other.
                if (_horizontalClicked) _lineMarker.Move(pt, true, false);
                if (_verticalClicked) _lineMarker.Move(pt, false, true);
                if (_horizontalClicked || _verticalClicked)
                {
                    _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                    _lineMarker.OnPositionChanged(new PositionChangedEventArgs(p.X, p.Y));
                    Invalidate();
                }
                return;
            }
        }

        /// <summary>
        /// Goes from chart client to screen coordinates, then subtracts the overlay's screen
        /// position. Example: chart origin at screen (100,200), point (10,20) gives (110,220); an
        /// overlay at Left 90, Top 190 gives (20,30).
        /// </summary>
        internal Point ChartPointToClientPoint(Point pt)
        {
            return new Point(_lineMarker._parentChart.PointToScreen(pt).X - Left, _lineMarker._parentChart.PointToScreen(pt).Y - Top);
        }

        /// <summary>
        /// Reverses ChartPointToClientPoint using the chart's screen origin and the overlay's Left
        /// and Top.
        /// </summary>
        internal Point ClientPointToChartPoint(Point pt)
        {
            return new Point(Left - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).X + pt.X, Top - _lineMarker._parentChart.PointToScreen(new Point(0, 0)).Y + pt.Y);
        }

        private void MouseDownOverlay(object sender, MouseEventArgs e)
        {
            if (Enabled)
            {
                Point pt = e.Location;
                // Points from the chart are moved into overlay coordinates; points from the
                // overlay itself are used as they are.
                if (sender == _lineMarker._parentChart)
                    pt = ChartPointToClientPoint(new Point(e.Location.X, e.Location.Y));

                if (e.Button == MouseButtons.Left && _lineMarker.Interaction == LineMarkerInteraction.Drag)
                {
                    // Hit bands span the full overlay width or height, centered on the selected
                    // point, with a half-thickness of LineWidth/2 + DragThreshold.
                    Rectangle rect = new Rectangle(0, ChartPointToClientPoint(new Point(_lineMarker._selectedPoint.X, _lineMarker._selectedPoint.Y)).Y - (_lineMarker.LineWidth / 2 + _lineMarker.DragThreshold), Width, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2);
                    Rectangle rectV = new Rectangle(ChartPointToClientPoint(new Point(_lineMarker._selectedPoint.X, _lineMarker._selectedPoint.Y)).X - (_lineMarker.LineWidth / 2 + _lineMarker.DragThreshold), 0, _lineMarker.LineWidth + _lineMarker.DragThreshold * 2, Height);
                    // Flags are only assigned for enabled lines, so a disabled line's flag keeps
                    // its value, which is false after a mouse up.
                    if (_lineMarker.Lines == LineMarkerLines.Horizontal || _lineMarker.Lines == LineMarkerLines.Both)
                        _horizontalClicked = rect.Contains(pt);
                    if (_lineMarker.Lines == LineMarkerLines.Vertical || _lineMarker.Lines == LineMarkerLines.Both)
                        _verticalClicked = rectV.Contains(pt);
                    // With DragLines, a hit on either line grabs both, so the crossing point moves
                    // as a whole.
                    if (_lineMarker.DragLines) { if (_horizontalClicked || _verticalClicked) _horizontalClicked = _verticalClicked = true; }
                }
            }
        }

        private void MouseUpOverlay(object sender, MouseEventArgs e)
        {
            CancelDragging();
        }

        public void CancelDragging()
        {
            // When the overlay is disabled the flags are left unchanged.
            if (Enabled)
            {
                _horizontalClicked = _verticalClicked = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Enabled)
            {
                base.OnMouseUp(e);
                MouseUpOverlay(this, e);
            }
        }

        /// <summary>
        /// Releases the brush and detaches from the chart and content form, so the chart stops
        /// calling into a disposed overlay.
        /// </summary>
        private void ChartOverlay_Disposed(object sender, EventArgs e)
        {
            _linesBrush.Dispose();
            _lineMarker._parentChart.MouseMove -= MouseMoveOverlay;
            _lineMarker._parentChart.MouseDown -= MouseDownOverlay;
            _lineMarker._parentChart.MouseUp -= MouseUpOverlay;
            _contentForm.MouseMove -= _contentForm_MouseMove;
        }

        internal void HideContent()
        {
            // Hides the text through opacity instead of Hide, so the form stays shown and keeps
            // its position.
            if (_contentForm.Opacity != 0)
                _contentForm.Opacity = 0;
        }

        internal void ShowContent()
        {
            // The overlay becomes fully opaque; the transparency key still keeps its background
            // see-through.
            Opacity = 1;
            if (_contentForm.Opacity != CONTENT_FORM_OPACITY)
                _contentForm.Opacity = CONTENT_FORM_OPACITY;
        }

        /// <summary>
        /// A borderless top-level form that shows the hit-test text for the selected point. When
        /// DragContent is set in Drag mode, the marker can be dragged by this box.
        /// </summary>
        internal class ContentForm : Form
        {
            private LineMarker _lineMarker;
            private bool _clicked;
            /// <summary>
            /// Where the press happened, in this form's client coordinates. Later moves are
            /// measured against it.
            /// </summary>
            private Point _clickedPoint;

            public ContentForm(LineMarker marker)
            {
                Opacity = 0;
                StartPosition = FormStartPosition.Manual;
                // Placed off-screen until DrawContentForm positions it on first paint.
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
                if (_clicked && _lineMarker.Interaction == LineMarkerInteraction.Drag && _lineMarker.DragContent)
                {
                    // Moves the marker by the cursor's offset from the press point. Example:
                    // marker at (200,200), press at (15,10), cursor at (25,14) gives (210,204).
                    int x = _lineMarker.X + e.X - _clickedPoint.X;
                    int y = _lineMarker.Y + e.Y - _clickedPoint.Y;

                    // A target outside the plot rectangle is rejected, so the marker stays at its
                    // last valid position.
                    if (!_lineMarker._parentChart.PlotRect.Contains(x, y)) return;

                    _lineMarker.Move(new Point(x, y), false, false);
                    _lineMarker._chartPoint = _lineMarker.PointToData(_lineMarker.X, _lineMarker.Y);
                    // The overlay is repainted so the lines follow the new position.
                    _lineMarker._chartOverlay.Invalidate();
                    _lineMarker.OnPositionChanged(new PositionChangedEventArgs(_lineMarker.X, _lineMarker.Y));
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                _clicked = false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                try
                {
                    base.OnPaint(e);
                    DrawContent(e.Graphics);
                }
                catch (Exception ex) {
                    DrawContentForm(e.Graphics, ex.Message, Color.Red);
                }
            }

            private void DrawContent(Graphics graphics)
            {
                // Hit-tests along Y on a rotated chart and along X otherwise. A null result leaves
                // the box blank.
                HitTestInfo ht = ((IChart)_lineMarker._parentChart).IsRotated()
                    ? _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, MeasureOption.Y)
                    : _lineMarker._parentChart.HitTest(_lineMarker._selectedPoint, MeasureOption.X);
                if (ht == null) return;

                string text = ht.Format(_lineMarker.Content);

                DrawContentForm(graphics, text, ForeColor);
            }

            private void DrawContentForm(Graphics graphics, string text, Color color)
            {
                Size size = TextRenderer.MeasureText(graphics, text, Font);
                // The box is the text size plus 20 pixels, a 10-pixel margin on each side that
                // matches the drawing offset. The form is resized and moved here, during paint.
                Rectangle rect = new Rectangle(0, 0, size.Width + 20, size.Height + 20);
                Width = rect.Width;
                Height = rect.Height;
                ApplyAllignment(ref rect);
                // The alignment result is in overlay client coordinates, so it is converted to
                // screen coordinates for this top-level form.
                Location = _lineMarker._chartOverlay.PointToScreen(rect.Location);
                TextRenderer.DrawText(graphics, text, Font, new Point(CONTENT_FORM_DISTANSE_TO_LINES, CONTENT_FORM_DISTANSE_TO_LINES), color);
            }

            private void ApplyAllignment(ref Rectangle contentRect)
            {
                // Offsets the box from the crossing point by half the line width plus the gap. Any
                // alignment value not listed leaves X and Y at 0.
                int halfWidth = _lineMarker.LineWidth / 2;
                Point intersectPoint = _lineMarker._chartOverlay.ChartPointToClientPoint(new Point(_lineMarker._selectedPoint.X, _lineMarker._selectedPoint.Y));
                switch (_lineMarker.Alignment)
                {
                    case LineMarkerAlignment.Auto:
                        // Auto goes right when the box fits before the overlay's right edge,
                        // otherwise left, then above when there is room, otherwise below. While
                        // content is being dragged, right and above are forced. Example: width
                        // 500, X 400, box 120, halfWidth 1: 100 > 131 fails, so X = 400-120-1-10 =
                        // 269.
                        if (_clicked || _lineMarker._chartOverlay.Width - (int)intersectPoint.X > contentRect.Width + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.X = (int)intersectPoint.X + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        if (_clicked || (int)intersectPoint.Y > contentRect.Height + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.Y = (int)intersectPoint.Y - contentRect.Height - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.Y = (int)intersectPoint.Y + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.Bottom:
                        // Bottom and Top pick the horizontal side as in Auto and fix the vertical
                        // side.
                        if (_clicked || _lineMarker._chartOverlay.Width - (int)intersectPoint.X > contentRect.Width + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.X = (int)intersectPoint.X + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = (int)intersectPoint.Y + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.Top:
                        if (_clicked || _lineMarker._chartOverlay.Width - (int)intersectPoint.X > contentRect.Width + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.X = (int)intersectPoint.X + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = (int)intersectPoint.Y - contentRect.Height - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.Right:
                        // Right and Left fix the horizontal side and choose above or below.
                        contentRect.X = (int)intersectPoint.X + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        if (_clicked || _lineMarker.Y > contentRect.Height + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.Y = (int)intersectPoint.Y - contentRect.Height - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.Y = (int)intersectPoint.Y + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.Left:
                        contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        if (_clicked || intersectPoint.Y > contentRect.Height - halfWidth + CONTENT_FORM_DISTANSE_TO_LINES)
                            contentRect.Y = (int)intersectPoint.Y - contentRect.Height - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        else
                            contentRect.Y = (int)intersectPoint.Y + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.LeftTop:
                        // Corner alignments fix both sides without checking for room.
                        contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = (int)intersectPoint.Y - contentRect.Height - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                    case LineMarkerAlignment.LeftBottom:
                        contentRect.X = (int)intersectPoint.X - contentRect.Width - halfWidth - CONTENT_FORM_DISTANSE_TO_LINES;
                        contentRect.Y = (int)intersectPoint.Y + halfWidth + CONTENT_FORM_DISTANSE_TO_LINES;
                        break;
                }
            }

            protected override bool ShowWithoutActivation
            {
                // Showing the box does not take focus away from the active window.
                get { return true; }
            }

            private const int WM_MOUSEACTIVATE = 0x0021, MA_NOACTIVATE = 0x0003;
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_MOUSEACTIVATE)
                {
                    // Mouse clicks reach this form without activating it (MA_NOACTIVATE).
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                }
                base.WndProc(ref m);
            }
        }
    }
    /// <summary>
    /// Pixel position reported on marker moves. Pointer-driven moves pass the clamped pointer, and
    /// content drags pass the marker's X and Y.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        public int X
        {
            get; set;
        }

        public int Y
        {
            get; set;
        }
        public PositionChangedEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}

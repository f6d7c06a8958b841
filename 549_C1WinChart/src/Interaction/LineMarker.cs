using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorviRo;
using C1.Win.Chart.Extended;
using C1.Win.Chart.Finance;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Class that allows you to interactively mark individual data points for analysis.
    /// </summary>
    [ToolboxItem(false)]
    public class LineMarker : Component
    {
        /// <summary>
        /// Represents the method that will handle the PositionChanged event.
        /// </summary>
        public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

        #region ** fields

        LineMarkerLines _lines = LineMarkerLines.Both;

        LineMarkerInteraction _interaction = LineMarkerInteraction.Move;

        string _content = "{seriesName}\n{value}";

        Color _lineColor;

        bool _dragContent = true;

        bool _visible = true;

        /// <summary>
        /// Pixel position of the marker in chart client coordinates; starts at (1, 1) and is moved
        /// to the plot's top-left corner in the constructor when the plot rectangle is already laid
        /// out.
        /// </summary>
        internal Point _selectedPoint = new Point(1, 1);
        /// <summary>
        /// Marker position in data units; NaN in either coordinate means it has not yet been
        /// derived from the pixel point.
        /// </summary>
        internal _Point _chartPoint = new _Point(Double.NaN, Double.NaN);
        internal FlexChart _parentChart;
        internal ChartOverlay _chartOverlay;

        int _lineWidth = 3;

        double _verticalPosition = double.NaN;
        double _horizontalPosition = double.NaN;
        bool _dragLines;
        List<ScrollableControl> _scrollableHandlers = new List<ScrollableControl>();
        List<Control> _chartParents = new List<Control>();
        LineMarkerAlignment _alignment;
        Form _topForm;
        Font _font;
        #endregion

        #region ** Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LineMarker"/> class.
        /// </summary>
        /// <param name="chart">The chart to which the marker belongs.</param>
        public LineMarker(FlexChart chart)
        {
            if (chart == null)
                throw new ArgumentNullException(Strings.ChartNull);

            // Registering with the chart comes before anything else so the chart knows its marker
            // even if a later step throws.
            chart.SetLineMarker(this);
            _parentChart = chart;
            RectangleF rect = chart.PlotRect;
            if (rect.X > 0 && rect.Y > 0)
                _selectedPoint = new Point((int)rect.X, (int)rect.Y);
            _lineColor = chart.ForeColor;
            _chartOverlay = new ChartOverlay(this);
            // The overlay is a separate window owned by the top form, so it has to be re-created
            // if the chart later moves to another form.
            _topForm = GetTopForm(_parentChart);
            SetUpEventHandlers();
            Font = new Font(FontFamily.GenericSansSerif, 10);
            SetPositionAndSize(chart);
            // Shown only after handlers, font and bounds are set, so its first paint already has a
            // valid position and size.
            _chartOverlay.Show(_topForm);
        }

        /// <summary>
        /// Adds event handlers needed for repositioning marker.
        /// </summary>
        void SetUpEventHandlers()
        {
            _parentChart.Rendered += ChartRenderedEvent;
            _parentChart.Disposed += _parentChart_Disposed;
            _parentChart.ParentChanged += ParentChanged;
            AddEventHandlersToParents();
        }

        /// <summary>
        /// Subscribes to every ancestor, not just the direct parent, because a scroll, layout or
        /// paint in any container can move the chart on screen. Each one is recorded so it can be
        /// unsubscribed exactly once later.
        /// </summary>
        void AddEventHandlersToParents()
        {
            if (_topForm != null)
            {
                _topForm.Move += ChangeParent_Size_Scroll_Move_Event;
                _topForm.SizeChanged += ChangeParent_Size_Scroll_Move_Event;
            }
            var par = _parentChart.Parent;
            while (par != null)
            {
                ScrollableControl s = par as ScrollableControl;
                if (s != null)
                {
                    s.Scroll += ChangeParent_Size_Scroll_Move_Event;
                    s.MouseWheel += ChangeParent_Size_Scroll_Move_Event;
                    _scrollableHandlers.Add(s);
                }
                par.Paint += ChangeParent_Size_Scroll_Move_Event;
                par.Layout += ChangeParent_Size_Scroll_Move_Event;
                par.ParentChanged += ParentChanged;
                _chartParents.Add(par);
                par = par.Parent;
            }
        }

        void RemoveEventHandlersFromParents()
        {
            if (_topForm != null)
            {
                _topForm.Move -= ChangeParent_Size_Scroll_Move_Event;
                _topForm.SizeChanged -= ChangeParent_Size_Scroll_Move_Event;
            }
            foreach (var item in _scrollableHandlers)
            {
                item.Scroll -= ChangeParent_Size_Scroll_Move_Event;
                item.MouseWheel -= ChangeParent_Size_Scroll_Move_Event;
            }
            foreach (var item in _chartParents)
            {
                item.ParentChanged -= ParentChanged;
                item.Paint -= ChangeParent_Size_Scroll_Move_Event;
                item.Layout -= ChangeParent_Size_Scroll_Move_Event;
            }
            _chartParents.Clear();
            _scrollableHandlers.Clear();
        }

        private void ParentChanged(object sender, EventArgs e)
        {
            // Handlers are rebuilt from scratch because the chain of ancestors may now be
            // different; removing first keeps each handler from being attached twice.
            RemoveEventHandlersFromParents();
            Form form = GetTopForm(_parentChart);
            AddEventHandlersToParents();
            // Only a change of top form forces a new overlay; within the same form re-subscribing
            // the parents is enough.
            if (form != null && form != _topForm && _chartOverlay != null)
            {
                // Only the old overlay and the handlers are torn down; this component stays alive
                // and remains registered with the chart, and SetUpEventHandlers re-adds them.
                _parentChart.Disposed -= _parentChart_Disposed;
                RemoveOverlay();
                _topForm = form;
                _chartOverlay = new ChartOverlay(this);
                SetUpEventHandlers();
                SetPositionAndSize(sender);
                _chartOverlay.Show(_topForm);
            }
        }

        void _parentChart_Disposed(object sender, EventArgs e)
        {
            Remove();
        }

        Form GetTopForm(Control parent)
        {
            if (parent == null)
                return null;
            if (parent is Form)
                return (Form)parent;
            return GetTopForm(parent.Parent);
        }

        #endregion

        #region ** Object Model

        /// <summary>
        /// Gets or sets the interaction mode of the LineMarker.
        /// </summary>
        [DefaultValue(LineMarkerInteraction.Move)]
        [C1Description("Interaction.LineMarker.Interaction", "Gets or sets the interaction mode of the LineMarker.")]
        public LineMarkerInteraction Interaction
        {
            get { return _interaction; }
            set
            {
                if (_interaction != value)
                {
                    _interaction = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the LineMarker lines.
        /// </summary>
        [DefaultValue(LineMarkerLines.Vertical)]
        [C1Description("Interaction.LineMarker.Lines", "Gets or sets the visibility of the LineMarker lines.")]
        public LineMarkerLines Lines
        {
            get { return _lines; }
            set
            {
                if (_lines != value)
                {
                    _lines = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the LineMarker content.
        /// </summary>
        [DefaultValue(LineMarkerAlignment.Auto)]
        [C1Description("Interaction.LineMarker.Alignment", "Gets or sets the alignment of the LineMarker content.")]
        public LineMarkerAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the content function that allows you to customize the text content of the LineMarker.
        /// </summary>
        [C1Description("Interaction.LineMarker.Content", "Gets or sets the content function that allows you to customize the text content of the LineMarker.")]
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets color of lines.
        /// </summary>
        [C1Description("Interaction.LineMarker.LineColor", "Gets or sets color of lines.")]
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    _chartOverlay._linesBrush.Color = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the current x-value as chart data coordinates.
        /// </summary>
        [C1Description("Interaction.LineMarker.X", "Gets the current x-value as chart data coordinates.")]
        public int X { get { return _selectedPoint.X; } }

        /// <summary>
        /// Gets the current y-value as chart data coordinates.
        /// </summary>
        [C1Description("Interaction.LineMarker.Y", "Gets the current y-value as chart data coordinates.")]
        public int Y { get { return _selectedPoint.Y; } }

        /// <summary>
        /// Gets or sets a value indicating whether the content of the marker is draggable when the interaction mode is "Drag."
        /// </summary>
        [C1Description("Interaction.LineMarker.DragContent", "Gets or sets a value indicating whether the content of the marker is draggable when the interaction mode is \"Drag.\"")]
        public bool DragContent
        {
            get { return _dragContent; }
            set
            {
                if (value != _dragContent)
                {
                    _dragContent = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the lines are linked when the horizontal or vertical line is dragged when the interaction mode
        /// is "Drag."
        /// </summary>
        [C1Description("Interaction.LineMarker.DragLines", "Gets or sets a value indicating whether the lines are linked when the horizontal or vertical line is dragged when the interaction mode is \"Drag.\"")]
        public bool DragLines
        {
            get { return _dragLines; }
            set
            {
                if (value != _dragLines)
                {
                    _dragLines = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum distance from the horizontal or vertical line that the marker can be dragged.
        /// </summary>
        [C1Description("Interaction.LineMarker.DragThreshold", "Gets or sets the maximum distance from the horizontal or vertical line that the marker can be dragged.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int DragThreshold { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the LineMarker.
        /// </summary>
        [C1Description("Interaction.LineMarker.Visible", "Gets or sets the visibility of the LineMarker.")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value != _visible)
                {
                    // Bringing the form to the front before hiding keeps focus and z-order with
                    // the form once the overlay window disappears.
                    if (!value && _topForm != null)
                        _topForm.BringToFront();
                    _visible = value;
                    _chartOverlay.Visible = value;
                    if (value)
                        _chartOverlay.ShowContent();
                    else
                        _chartOverlay.HideContent();
                }
            }
        }

        /// <summary>
        /// Gets or sets font of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.Font", "Gets or sets font of content.")]
        public Font Font
        {
            get { return _font; }
            set
            {
                if (_font != value)
                {
                    _font = value;
                    _chartOverlay.Font = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets background color of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.BackColor", "Gets or sets background color of content.")]
        public Color BackColor
        {
            // Back and fore colours are stored only on the content window, so reading them needs
            // the overlay to exist.
            get { return _chartOverlay._contentForm.BackColor; }
            set
            {
                if (_chartOverlay._contentForm.BackColor != value)
                {
                    _chartOverlay._contentForm.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets font color of content.
        /// </summary>
        [C1Description("Interaction.LineMarker.ForeColor", "Gets or sets font color of content.")]
        public Color ForeColor
        {
            get { return _chartOverlay._contentForm.ForeColor; }
            set
            {
                if (_chartOverlay._contentForm.ForeColor != value)
                {
                    _chartOverlay._contentForm.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets width of lines
        /// </summary>
        [C1Description("Interaction.LineMarker.LineWidth", "Gets or sets width of lines")]
        public int LineWidth
        {
            get { return _lineWidth; }
            set
            {
                if (_lineWidth != value)
                {
                    _lineWidth = value;
                    _chartOverlay.Invalidate();
                }
            }
        }

        internal int FixedVerticalPosition
        {
            get
            {
                // Maps the 0..1 fraction onto the plot rectangle, e.g. Y 20, height 300, fraction
                // 0.5 gives 20 + 150 = 170. Values outside 0..1 land outside the plot.
                return Convert.ToInt32(_parentChart.PlotRect.Y + _parentChart.PlotRect.Height * VerticalPosition);
            }
        }
        internal int FixedHorizontalPosition
        {
            get
            {
                return Convert.ToInt32(_parentChart.PlotRect.X + _parentChart.PlotRect.Width * HorizontalPosition);
            }
        }

        /// <summary>
        /// Defines Vertical position of LineMarker, where 0 - top edge, 1 - bottom edge. (0.8 - 1 actualy mean 20% of plot rectangle height)
        /// By default set to double.NaN, then Y property used
        /// </summary>
		public double VerticalPosition
        {
            get { return _verticalPosition; }
            set
            {
                _verticalPosition = value;
                // Setting a fraction moves the marker at once; Move ignores points that do not hit
                // the plot area, so a fraction outside 0..1 leaves the marker where it was.
                // Setting NaN goes back to the free X or Y.
                var pt = GetActualPosition(new Point(X, Y));
                Move(pt);
            }
        }

        /// <summary>
        /// Defines Horizontal position of LineMarker, where 0 - left edge, 1 - right edge. (0.8 - 1 actualy mean 20% of plot rectangle width)
        /// By default set to double.NaN, then X property used
        /// </summary>
		public double HorizontalPosition
        {
            get { return _horizontalPosition; }
            set
            {
                _horizontalPosition = value;
                var pt = GetActualPosition(new Point(X, Y));
                Move(pt);
            }
        }

        /// <summary>
        /// Fires when marker position was changed, allows to update content.
        /// </summary>
        [C1Description("Interaction.LineMarker.PositionChanged", "Fires when marker position was changed, allows to update content.")]
        public event PositionChangedEventHandler PositionChanged;

        /// <summary>
        /// Raises the <see cref="PositionChanged"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        public virtual void OnPositionChanged(PositionChangedEventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, e);
            }
        }

        /// <summary>
        /// Custom drawing.
        /// </summary>
        [C1Description("Interaction.LineMarker.Paint", "Custom drawing.")]
        public event PaintEventHandler Paint;

        /// <summary>
        /// Raises the <see cref="Paint"/> event.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        public virtual void OnPaint(PaintEventArgs e)
        {
            if (Paint != null)
            {
                Paint(this, e);
            }
        }

        internal bool PaintHandlerExists { get { return Paint != null; } }
        #endregion

        #region ** methods

        void ChartRenderedEvent(object sender, EventArgs e)
        {
            SetPositionAndSize(sender);
            _chartOverlay.Invalidate();
            // Data coordinates are only filled in after the first render, when the axes can
            // convert pixels; before that they stay NaN and the initial pixel point is used.
            if (double.IsNaN(_chartPoint.X) || double.IsNaN(_chartPoint.Y))
            {
                _chartPoint = PointToData(_selectedPoint.X, _selectedPoint.Y);
            }
        }

        internal _Point PointToData(double x, double y)
        {
            _Point _point = new _Point(_parentChart.AxisX.ConvertBack(x), _parentChart.AxisY.ConvertBack(y));
            return _point;
        }

        internal _Point DataToPoint(double x, double y)
        {
            _Point _point = new _Point(_parentChart.AxisX.Convert(x), _parentChart.AxisY.Convert(y));
            return _point;
        }

        void ChangeParent_Size_Scroll_Move_Event(object sender, EventArgs e)
        {
            SetPositionAndSize(sender);
            _chartOverlay.Invalidate();
        }

        void SetPositionAndSize(object sender)
        {
            // The overlay is sized to the visible part of the chart only, so when a scrolled
            // parent hides part of the chart the overlay shrinks with it instead of drawing over
            // other controls.
            Rectangle r = GetVisibleRect(_parentChart);
            r = _parentChart.RectangleToScreen(r);
            // The data coordinates are the source of truth once known; the pixel point is
            // recomputed from them on every redraw, scroll or resize so the marker stays on the
            // same data value when axes rescale.
            if (!double.IsNaN(_chartPoint.X) && !double.IsNaN(_chartPoint.Y))
            {
                _Point pt = DataToPoint(_chartPoint.X, _chartPoint.Y);
                // A conversion can yield NaN, for example before axes have a range; the old pixel
                // point is then kept rather than written as an undefined cast.
                if (!double.IsNaN(pt.X) && !double.IsNaN(pt.Y))
                {
                    _selectedPoint.X = (int)pt.X;
                    _selectedPoint.Y = (int)pt.Y;
                }
            }
            // Bounds must be set before the client point is computed, because the conversion
            // depends on the overlay's current position relative to the chart.
            _chartOverlay.Bounds = r;
            Point clientPt = _chartOverlay.ChartPointToClientPoint(_selectedPoint);
            // A zero-sized visible area or a marker scrolled out of view hides the content box and
            // ends any drag, so a drag cannot continue against a point that is no longer shown.
            if (r.Width == 0 || r.Height == 0 || !_chartOverlay.ClientRectangle.Contains(clientPt))
            {
                _chartOverlay.CancelDragging();
                _chartOverlay.HideContent();
            }
            else
            {
                _chartOverlay.ShowContent();
            }
        }

        [DllImport("gdi32")]
        static extern int GetClipBox(IntPtr hDC, ref WIN32Rect r);
        /// <summary>
        /// Represents the Win32 Rect data structure.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct WIN32Rect
        {
            /// <summary>
            /// Specifies the x-coordinate of the upper-left corner of the rectangle.
            /// </summary>
            [FieldOffset(0)]
            public int left;
            /// <summary>
            /// Specifies the y-coordinate of the upper-left corner of the rectangle.
            /// </summary>
            [FieldOffset(4)]
            public int top;
            /// <summary>
            /// Specifies the x-coordinate of the lower-right corner of the rectangle.
            /// </summary>
            [FieldOffset(8)]
            public int right;
            /// <summary>
            /// Specifies the y-coordinate of the lower-right corner of the rectangle.
            /// </summary>
            [FieldOffset(12)]
            public int bottom;
        }

        /// <summary>
        /// Gets the visible part of the control in its client coordinates.
        /// </summary>
        /// <param name="control">The control to inspect.</param>
        /// <returns>The clip box of the control's device context.</returns>
        public static Rectangle GetVisibleRect(Control control)
        {
            // Reads the clip box of a fresh device context on the chart's window, so the result is
            // only the part of the chart not covered or clipped by parents, in chart client
            // coordinates. GetHdc must be paired with ReleaseHdc before the Graphics is disposed.
            Graphics g = Graphics.FromHwnd(control.Handle);
            IntPtr hdc = g.GetHdc();
            WIN32Rect clip = new WIN32Rect();
            GetClipBox(hdc, ref clip);
            // Win32 gives right and bottom edges; Rectangle needs width and height, e.g. left 10,
            // right 110 gives width 100. If the call fails the struct stays zeroed and an empty
            // rectangle is returned.
            Rectangle rect = new Rectangle(clip.left, clip.top, clip.right - clip.left, clip.bottom - clip.top);
            g.ReleaseHdc(hdc);
            g.Dispose();
            return rect;
        }

        /// <summary>
        /// Remove LineMarker from chart
        /// </summary>
        public virtual void Remove()
        {
            _parentChart.SetLineMarker(null);
            RemoveOverlay();
            Dispose();
        }

        private void RemoveOverlay()
        {
            // Unsubscribes from the chart before disposing the overlay so a render during removal
            // cannot reach a disposed window.
            _parentChart.Rendered -= ChartRenderedEvent;
            _parentChart.ParentChanged -= ParentChanged;
            RemoveEventHandlersFromParents();
            _chartOverlay.Hide();
            _chartOverlay.Dispose();
        }

        internal Point GetActualPosition(Point pt)
        {
            // A fixed fraction overrides the requested coordinate, so the marker cannot be moved
            // off a pinned line on that axis.
            pt.Y = double.IsNaN(VerticalPosition) ? pt.Y : FixedVerticalPosition;
            pt.X = double.IsNaN(HorizontalPosition) ? pt.X : FixedHorizontalPosition;
            return pt;
        }

        internal void Move(Point pt, bool isHorizontalMove = false, bool isVerticalMove = false)
        {
            // Points the chart cannot hit-test are ignored without a change.
            var hi = _parentChart.HitTest(pt);
            if (hi == null)
            {
                return;
            }
            // A one-line move keeps the other coordinate from the current point, so dragging the
            // horizontal line changes only Y and the vertical line only X.
            if (isHorizontalMove)
                pt = new Point(_selectedPoint.X, pt.Y);
            else if (isVerticalMove)
                pt = new Point(pt.X, _selectedPoint.Y);
            // Only points inside the plot area are accepted, and an unchanged point causes no data
            // conversion or repaint.
            if (hi.ChartElement == ChartElement.PlotArea && _selectedPoint != pt)
            {
                _selectedPoint = pt;
                _chartPoint = PointToData(pt.X, pt.Y);
                _chartOverlay.Invalidate();
            }
        }

        #endregion
    }
}

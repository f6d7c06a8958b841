using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Represents a draggable label attached to a chart and, optionally, one or both of its axes.
    /// </summary>
    public class LineMarker : Component
    {
        private LineMarkerLines _lines = LineMarkerLines.Both;
        private LineMarkerInteraction _interaction = LineMarkerInteraction.Move;
        private string _content = "{seriesName}\n{value}";
        private bool _dragContent = true;
        private bool _visible = true;

        /// <summary>
        /// Marker position in chart client pixels.
        /// </summary>
        internal Point _selectedPoint = new Point(1, 1);
        /// <summary>
        /// Marker position in data units, NaN until the first render converts _selectedPoint. After
        /// that, SetPositionAndSize maps it back to pixels on each update, so the marker stays on
        /// the same data point when the chart zooms or resizes.
        /// </summary>
        internal PointF _chartPoint = new PointF(float.NaN, float.NaN);

        internal FlexChart _parentChart;

        internal ChartOverlay _chartOverlay;
        private LineMarkerAlignment _alignment;
        private Color _lineColor;
        private Form _topForm;
        private int _lineWidth = 3;
        private Font _font;
        private List<ScrollableControl> _scrollableHandlers = new List<ScrollableControl>();
        private List<Control> _chartParents = new List<Control>();
        private bool _dragLines;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineMarker"/> class.
        /// </summary>
        /// <param name="chart">The chart on which to place the line marker.</param>
        public LineMarker(FlexChart chart)
        {
            if (chart == null)
            {
                throw new ArgumentNullException("Chart cannot be null.");
            }

            this._parentChart = chart;
            this._lineColor = chart.ForeColor;
            // The overlay must exist before Font is assigned below, since the Font setter writes
            // through to it. _topForm must be found before handlers are attached.
            this._chartOverlay = new ChartOverlay(this);

            this._topForm = this.GetTopForm(this._parentChart);
            this.SetUpEventHandlers();

            this.Font = new Font(FontFamily.GenericSansSerif, 10);
            this.SetPositionAndSize(chart);
            // The marker starts at the chart centre, for example (200, 150) on a 400 x 300 chart.
            this._selectedPoint = new Point(this._parentChart.Width / 2, this._parentChart.Height / 2);

            this._chartOverlay.Show(this._topForm);
        }

        private void SetUpEventHandlers()
        {
            this._parentChart.Rendered += new EventHandler<RenderEventArgs>(this.ChartRenderedEvent);
            this._parentChart.Disposed += new EventHandler(this._parentChart_Disposed);
            this._parentChart.ParentChanged += new EventHandler(this.ParentChanged);

            this.AddEventHandlersToParents();
        }

        private void AddEventHandlersToParents()
        {
            if (this._topForm != null)
            {
                this._topForm.Move += ChangeParent_Size_Scroll_Move_Event;
                this._topForm.SizeChanged += ChangeParent_Size_Scroll_Move_Event;
            }

            // Every ancestor is hooked because moving, scrolling, painting or re-laying out any of
            // them can change where the chart sits on screen or how much of it is visible. The
            // controls are kept in lists so the same objects can be unhooked later, even after the
            // chain changes.
            for (Control p = this._parentChart.Parent; p != null; p = p.Parent)
            {
                var sc = p as ScrollableControl;
                if (sc != null)
                {
                    ((ScrollableControl)p).Scroll += new ScrollEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                    sc.MouseWheel += new MouseEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                    this._scrollableHandlers.Add(sc);
                }

                p.Paint += new PaintEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                p.Layout += new LayoutEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                // A reparent anywhere in the chain changes the ancestor list, so it triggers a
                // full rehook.
                p.ParentChanged += new EventHandler(this.ParentChanged);
                this._chartParents.Add(p);
            }
        }

        private void RemoveEventHandlersFromParents()
        {
            if (this._topForm != null)
            {
                this._topForm.Move -= ChangeParent_Size_Scroll_Move_Event;
                this._topForm.SizeChanged -= ChangeParent_Size_Scroll_Move_Event;
            }

            // Removing new delegate instances works because delegates compare equal by target and
            // method.
            foreach (var sc in this._scrollableHandlers)
            {
                sc.Scroll -= new ScrollEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                sc.MouseWheel -= new MouseEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
            }

            foreach (var p in this._chartParents)
            {
                p.ParentChanged -= new EventHandler(this.ParentChanged);
                p.Paint -= new PaintEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
                p.Layout -= new LayoutEventHandler(this.ChangeParent_Size_Scroll_Move_Event);
            }

            this._chartParents.Clear();
            this._scrollableHandlers.Clear();
        }

        private void ParentChanged(object sender, EventArgs e)
        {
            // Handlers are rebuilt against the new ancestor chain before deciding whether the
            // overlay must move.
            this.RemoveEventHandlersFromParents();

            var topForm = this.GetTopForm(this._parentChart);

            this.AddEventHandlersToParents();

            // Only a move to a different, non-null top form recreates the overlay; a chart
            // detached from every form keeps its current overlay. Only the old overlay and the
            // handlers are torn down (this component stays alive), and SetUpEventHandlers then
            // hooks it all again for the new form.
            if (topForm != null && topForm != this._topForm && this._chartOverlay != null)
            {
                this._parentChart.Disposed -= new EventHandler(this._parentChart_Disposed);
                this.RemoveOverlay();

                this._topForm = topForm;
                this._chartOverlay = new ChartOverlay(this);
                this.SetUpEventHandlers();

                this.SetPositionAndSize(sender);

                this._chartOverlay.Show(this._topForm);
            }
        }

        private void _parentChart_Disposed(object sender, EventArgs e)
        {
            this.Remove();
        }

        private Form GetTopForm(Control parent)
        {
            if (parent == null)
            {
                return null;
            }

            // Returns the nearest Form at or above the control, not necessarily the outermost one;
            // null when the chain ends without a form.
            var form = parent as Form;
            if (form != null)
            {
                return form;
            }

            return this.GetTopForm(parent.Parent);
        }

        private void ChartRenderedEvent(object sender, EventArgs e)
        {
            this.SetPositionAndSize(sender);
            this._chartOverlay.Invalidate();

            // On the first render, _selectedPoint is converted to data units only after
            // positioning, so that render still uses the pixel point.
            if (float.IsNaN(this._chartPoint.X) || float.IsNaN(this._chartPoint.Y))
            {
                this._chartPoint = this._parentChart.PointToData(this._selectedPoint);
            }
        }

        private void ChangeParent_Size_Scroll_Move_Event(object sender, EventArgs e)
        {
            this.SetPositionAndSize(sender);
            this._chartOverlay.Invalidate();
        }

        private void SetPositionAndSize(object sender)
        {
            // The overlay covers only the visible part of the chart, in screen coordinates.
            var rect = GetVisibleRect(this._parentChart);
            rect = this._parentChart.RectangleToScreen(rect);

            if (!float.IsNaN(this._chartPoint.X) && !float.IsNaN(this._chartPoint.Y))
            {
                var selectedPoint = this._parentChart.DataToPoint(this._chartPoint);
                // If the data point cannot be mapped to pixels, the last pixel position is kept.
                if (!float.IsNaN(selectedPoint.X) && !float.IsNaN(selectedPoint.Y))
                {
                    this._selectedPoint.X = (int)selectedPoint.X;
                    this._selectedPoint.Y = (int)selectedPoint.Y;
                }
            }

            this._chartOverlay.Bounds = rect;

            var clientPoint = this._chartOverlay.ChartPointToClientPoint(this._selectedPoint);
            // Content is hidden and any drag in progress is cancelled when nothing of the chart is
            // visible or the marker point lies outside the visible part, for example when the
            // chart is scrolled out of view.
            if (rect.Width == 0 || rect.Height == 0 || !this._chartOverlay.ClientRectangle.Contains(clientPoint))
            {
                this._chartOverlay.CancelDragging();
                this._chartOverlay.HideContent();
            }
            else
            {
                this._chartOverlay.ShowContent();
            }
        }

        /// <summary>
        /// Gets the visible rectangle of the specified control.
        /// </summary>
        /// <param name="control">The specified control.</param>
        /// <returns>Visible display region of the specified control.</returns>
        public static Rectangle GetVisibleRect(Control control)
        {
            // Reading Handle creates the window handle if it does not exist yet. GetClipBox
            // returns the bounding box of the visible region of the window's device context in
            // client coordinates. The HDC must be released before the Graphics is disposed.
            Graphics g = Graphics.FromHwnd(control.Handle);
            IntPtr hdc = g.GetHdc();
            WIN32Rect winRect = new WIN32Rect();
            GetClipBox(hdc, ref winRect);
            // RECT stores edges, so width and height are differences: left 10 and right 110 give a
            // width of 100.
            Rectangle rect = new Rectangle(winRect.left, winRect.top, winRect.right - winRect.left, winRect.bottom - winRect.top);
            g.ReleaseHdc(hdc);
            g.Dispose();
            g = null;
            return rect;
        }

        [DllImport("gdi32")]
        private static extern int GetClipBox(IntPtr hDC, ref WIN32Rect r);

        /// <summary>
        /// Explicit offsets match the GDI RECT layout of four 32-bit integers.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct WIN32Rect
        {
            [FieldOffset(0)]
            public int left;
            [FieldOffset(4)]
            public int top;
            [FieldOffset(8)]
            public int right;
            [FieldOffset(12)]
            public int bottom;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can interact with this line marker at runtime.
        /// </summary>
        [DefaultValue(LineMarkerInteraction.Move)]
        public LineMarkerInteraction Interaction
        {
            get
            {
                return this._interaction;
            }

            set
            {
                if (this._interaction != value)
                {
                    this._interaction = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the position of the lines that connect this marker to the chart's axes.
        /// </summary>
        [DefaultValue(LineMarkerLines.Vertical)]
        public LineMarkerLines Lines
        {
            get
            {
                return this._lines;
            }

            set
            {
                if (this._lines != value)
                {
                    this._lines = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of this marker relative to the point it indicates.
        /// </summary>
        /// <remarks>
        /// This property has no effect if Lines is set to <see cref="LineMarkerLines"/>.None.
        /// </remarks>
        [DefaultValue(LineMarkerAlignment.Auto)]
        public LineMarkerAlignment Alignment
        {
            get
            {
                return this._alignment;
            }

            set
            {
                if (this._alignment != value)
                {
                    this._alignment = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the contents of this marker.
        /// </summary>
        /// <remarks>
        /// You can use macros in the content string:
        /// {x} - x value of the selected point.
        /// {y} - y value of the selected point.
        /// {xy} - value in the format of x:y.
        /// {value} - value of this data point.
        /// {name} - name of the item specified by name column in ItemSource.
        /// {intersectionX} - x value at the intersecting point of the selected series.
        /// {intersectionY} - y value at the intersecting point of the selected series.
        /// {intersectionXy} - x and y value at the intersecting point of the selected series.
        /// {intersectionValue} - intersection point value in y direction for the selected series.
        /// {seriesName} - name of the selected series.
        /// </remarks>
        public string Content
        {
            get
            {
                return this._content;
            }

            set
            {
                if (this._content != value)
                {
                    this._content = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the lines that connect this marker to the chart's axes.
        /// </summary>
        public Color LineColor
        {
            get
            {
                return this._lineColor;
            }

            set
            {
                if (this._lineColor != value)
                {
                    this._lineColor = value;
                    // The overlay's line brush holds its own colour, so it is updated along with
                    // the field.
                    this._chartOverlay._linesBrush.Color = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the X coordinate of this marker (in pixels relative to the chart).
        /// </summary>
        public int X
        {
            get
            {
                return this._selectedPoint.X;
            }

            set
            {
                if (this._selectedPoint.X != value)
                {
                    this._selectedPoint.X = value;
                    if (!float.IsNaN(this._chartPoint.X) && !float.IsNaN(this._chartPoint.Y))
                    {
                        this._chartPoint = this._parentChart.PointToData(this._selectedPoint);
                    }
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of this marker (in pixels relative to the chart).
        /// </summary>
        public int Y
        {
            get
            {
                return this._selectedPoint.Y;
            }

            set
            {
                if (this._selectedPoint.Y != value)
                {
                    this._selectedPoint.Y = value;
                    if (!float.IsNaN(this._chartPoint.X) && !float.IsNaN(this._chartPoint.Y))
                    {
                        this._chartPoint = this._parentChart.PointToData(this._selectedPoint);
                    }
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this marker can be dragged with the mouse.
        /// </summary>
        public bool DragContent
        {
            get
            {
                return this._dragContent;
            }

            set
            {
                if (value != this._dragContent)
                {
                    this._dragContent = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the marker lines can be dragged with the mouse.
        /// </summary>
        public bool DragLines
        {
            get
            {
                return this._dragLines;
            }

            set
            {
                if (value != this._dragLines)
                {
                    this._dragLines = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the threshold distance for the line marker dragging considering.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public int DragThreshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this marker is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this._visible;
            }

            set
            {
                if (value != this._visible)
                {
                    this._visible = value;
                    // The overlay and its content are toggled together.
                    this._chartOverlay.Visible = value;
                    if (value)
                    {
                        this._chartOverlay.ShowContent();
                    }
                    else
                    {
                        this._chartOverlay.HideContent();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the font used to render the content of this marker.
        /// </summary>
        public Font Font
        {
            get { return this._font; }
            set
            {
                if (this._font != value)
                {
                    this._font = value;
                    this._chartOverlay.Font = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color of the line marker.
        /// </summary>
        public Color BackColor
        {
            get { return this._chartOverlay._contentForm.BackColor; }
            set
            {
                if (this._chartOverlay._contentForm.BackColor != value)
                {
                    this._chartOverlay._contentForm.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the line marker.
        /// </summary>
        public Color ForeColor
        {
            get { return this._chartOverlay._contentForm.ForeColor; }
            set
            {
                if (this._chartOverlay._contentForm.ForeColor != value)
                {
                    this._chartOverlay._contentForm.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width in pixels of the lines that connect this marker to the chart's axes.
        /// </summary>
        public int LineWidth
        {
            get { return this._lineWidth; }
            set
            {
                if (this._lineWidth != value)
                {
                    this._lineWidth = value;
                    this._chartOverlay.Invalidate();
                }
            }
        }

        internal bool PaintHandlerExists
        {
            // True only when at least one Paint handler is attached.
            get { return this.Paint != null; }
        }

        #region PositionChanged

        /// <summary>
        /// Occurs when the position of the marker (<see cref="LineMarker.X"/> and <see cref="LineMarker.Y"/> properties) changes.
        /// </summary>
        public event PositionChangedEventHandler PositionChanged;

        /// <summary>
        /// Represents the method that will handle the <see cref="LineMarker.PositionChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="PositionChangedEventArgs"/> data associated with the position change of the <see cref="LineMarker"/>.</param>
        public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);

        /// <summary>
        /// Raises the <see cref="LineMarker.PositionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PositionChangedEventArgs"/> data associated with the position change of the <see cref="LineMarker"/>.</param>
        public virtual void OnPositionChanged(PositionChangedEventArgs e)
        {
            this.PositionChanged?.Invoke(this, e);
        }

        #endregion PositionChanged

        #region Paint

        /// <summary>
        /// Occurs when the line marker is painted.
        /// </summary>
        public event PaintEventHandler Paint;

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        public virtual void OnPaint(PaintEventArgs e)
        {
            this.Paint?.Invoke(this, e);
        }

        #endregion Paint

        /// <summary>
        /// Removes this line marker from the chart and disposes of unmanaged resources.
        /// </summary>
        public virtual void Remove()
        {
            this.RemoveOverlay();
            this.Dispose();
        }

        private void RemoveOverlay()
        {
            // Handlers are detached before the overlay is disposed so later chart or parent events
            // do not reach it.
            this._parentChart.Rendered -= new EventHandler<RenderEventArgs>(this.ChartRenderedEvent);
            this._parentChart.ParentChanged -= new EventHandler(this.ParentChanged);

            this.RemoveEventHandlersFromParents();

            this._chartOverlay.Hide();
            this._chartOverlay.Dispose();
        }
    }
}

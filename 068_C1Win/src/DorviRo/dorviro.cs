/*
 * Defines mouse-driven chart actions, event-argument types for axis transforms and series drawing,
 * a GDI helper that repaints regions from a chart snapshot, label attachment data, and a read-only
 * action collection with a design-time editor. For an incoming mouse event, the ActionCollection
 * asks each Action in list order whether its button and exact modifier set match, and returns the
 * first matching ActionKind. ToString writes an action as an "axis;modifier;button" string and
 * ParseState reads it back. The collection editor uses this pair to snapshot every action before
 * editing and restore them all on cancel. AttachMethodData passes each property change on to its
 * attached ChartLabel.
 */
namespace C1.Win.DorviRo
{
    using C1.Util.Localization;
    using C1.Win.DorviRoBase;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Base for the mouse gestures a chart reacts to. It pairs a mouse button and a modifier-key
    /// set with the ActionKind that GetResponse reports when both match the current input.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Action : ICloneable
    {
        /// <summary>
        /// Fixed by the subclass constructors. Clone and the string indexer of ActionCollection
        /// both select on this exact text.
        /// </summary>
        internal string ActionName;
        internal ActionKind Kind;
        protected MouseButtons m_button;
        /// <summary>
        /// Defaults to Keys.None, so a new action fires only when no modifier key is held at all.
        /// </summary>
        protected Keys m_modifier = Keys.None;
        /// <summary>
        /// Stored and round-tripped through ToString, ParseState and Clone, but GetResponse does
        /// not consult it.
        /// </summary>
        protected AxisFlagEnum m_axis = AxisFlagEnum.AxesXY;

        internal Action()
        {
        }

        /// <summary>
        /// Leaves the modifier at its default of Keys.None.
        /// </summary>
        internal Action(string name, MouseButtons button, ActionKind actionType)
        {
            this.ActionName = name;
            this.Kind = actionType;
            this.m_button = button;
        }

        internal Action(string name, MouseButtons button, Keys modifier, ActionKind actionType)
        {
            this.ActionName = name;
            this.Kind = actionType;
            this.m_button = button;
            this.m_modifier = modifier;
        }

        /// <summary>
        /// Rebuilds the concrete subclass from ActionName rather than copying members, then copies
        /// the axis. Kind comes back from the subclass constructor.
        /// </summary>
        object ICloneable.Clone()
        {
            Action action;
            switch (this.ActionName)
            {
                case "Translate":
                    action = new TranslateAction(this.m_button, this.m_modifier);
                    break;
                case "Scale":
                    action = new ScaleAction(this.m_button, this.m_modifier);
                    break;
                case "Zoom":
                    action = new ZoomAction(this.m_button, this.m_modifier);
                    break;
                case "Rotate":
                    action = new RotateAction(this.m_button, this.m_modifier);
                    break;
                // An action whose name is none of the four known ones cannot be cloned, and null
                // is returned instead.
                default:
                    return null;
            }
            action.m_axis = this.m_axis;
            return action;
        }

        /// <summary>
        /// Requires an exact match of the whole modifier set, not containment. For example, a
        /// modifier of Control with Ctrl+Shift held gives Control|Shift, which is not equal to
        /// Control, so the action stays disabled.
        /// </summary>
        private bool isEnabled()
        {
            return (this.m_modifier == Control.ModifierKeys);
        }

        /// <summary>
        /// Maps an event to this action's kind only for mouse events whose Button equals the
        /// configured button while the modifier set matches. Every other event, including non-mouse
        /// EventArgs, yields ActionKind.None.
        /// </summary>
        internal ActionKind GetResponse(EventArgs e)
        {
            MouseEventArgs args = null;
            if (e is MouseEventArgs)
            {
                args = (MouseEventArgs) e;
            }
            if ((args != null) && ((this.m_button == args.Button) && this.isEnabled()))
            {
                return this.Kind;
            }
            return ActionKind.None;
        }

        [LocalizedAttribute("Gets or sets the key modifier."), TypeConverter(typeof(ModifierTypeConverter))]
        public Keys Modifier
        {
            get
            {
                return this.m_modifier;
            }
            set
            {
                this.m_modifier = value;
            }
        }

        [LocalizedAttribute("Gets or sets the axis or axes that will be used in transformation action.")]
        public AxisFlagEnum Axis
        {
            get
            {
                return this.m_axis;
            }
            set
            {
                this.m_axis = value;
            }
        }

        [LocalizedAttribute("Gets the name of action.")]
        public string Name
        {
            get
            {
                return this.ActionName;
            }
        }

        [LocalizedAttribute("Gets or sets the mouse button that starts this action.")]
        public MouseButtons MouseButton
        {
            get
            {
                return this.m_button;
            }
            set
            {
                this.m_button = value;
            }
        }

        /// <summary>
        /// Serializes in the order Axis;Modifier;MouseButton. ParseState expects that same order,
        /// and the collection editor relies on the two being symmetric.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0};{1};{2}", this.Axis, this.Modifier, this.MouseButton);
        }

        /// <summary>
        /// Restores state written by ToString. Parsing is case-insensitive, and enum flag values
        /// written as comma-separated names parse back.
        /// </summary>
        internal void ParseState(string state)
        {
            try
            {
                // A string with fewer than three parts throws on the missing index. The empty
                // catch swallows this, and any parse error, so the rest of the method is skipped
                // silently.
                string[] parts = state.Split(new char[] { ';' });
                // Fields are assigned one at a time, so when a later part fails, the fields parsed
                // before it keep their new values.
                this.m_axis = (AxisFlagEnum) Enum.Parse(typeof(AxisFlagEnum), parts[0], true);
                this.m_modifier = (Keys) Enum.Parse(typeof(Keys), parts[1], true);
                this.m_button = (MouseButtons) Enum.Parse(typeof(MouseButtons), parts[2], true);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Concrete subclasses only fix the name and the ActionKind. Clone recreates them by that name.
    /// </summary>
    internal class TranslateAction : Action
    {
        public TranslateAction(MouseButtons button, Keys modifier) : base("Translate", button, modifier, ActionKind.TranslateAction)
        {
        }
    }

    internal class ScaleAction : Action
    {
        public ScaleAction(MouseButtons button, Keys modifier) : base("Scale", button, modifier, ActionKind.ScaleAction)
        {
        }
    }

    internal class ZoomAction : Action
    {
        public ZoomAction(MouseButtons button, Keys modifier) : base("Zoom", button, modifier, ActionKind.ZoomAction)
        {
        }
    }

    internal class RotateAction : Action
    {
        public RotateAction(MouseButtons button, Keys modifier) : base("Rotate", button, modifier, ActionKind.RotateAction)
        {
        }
    }

    /// <summary>
    /// Carries the proposed new X, Y and Y2 axis ranges for a transformation. A handler may
    /// overwrite any bound or set Cancel, which starts out false.
    /// </summary>
    public class TransformEventArgs : EventArgs
    {
        private bool cancelTransform = false;
        private double dblY;
        private double dblY2;
        private double dblYMax;
        private double dblYMax2;
        private double mdblMinX;
        private double mdblX;

        /// <summary>
        /// Parameters arrive as minimums then maximums; they are stored into the backing fields
        /// that the Min and Max properties read back.
        /// </summary>
        internal TransformEventArgs(double minX, double minY, double minY2, double maxX, double maxY, double maxY2)
        {
            this.mdblMinX = minX;
            this.dblY = minY;
            this.dblY2 = minY2;
            this.mdblX = maxX;
            this.dblYMax = maxY;
            this.dblYMax2 = maxY2;
        }

        [LocalizedAttribute("Gets or sets a value indicating whether the transformation should be canceled.")]
        public bool Cancel
        {
            get
            {
                return this.cancelTransform;
            }
            set
            {
                this.cancelTransform = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisX maximum.")]
        public double MaxX
        {
            get
            {
                return this.mdblX;
            }
            set
            {
                this.mdblX = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisY maximum.")]
        public double MaxY
        {
            get
            {
                return this.dblYMax;
            }
            set
            {
                this.dblYMax = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisY2 maximum.")]
        public double MaxY2
        {
            get
            {
                return this.dblYMax2;
            }
            set
            {
                this.dblYMax2 = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisX minimum.")]
        public double MinX
        {
            get
            {
                return this.mdblMinX;
            }
            set
            {
                this.mdblMinX = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisY minimum.")]
        public double MinY
        {
            get
            {
                return this.dblY;
            }
            set
            {
                this.dblY = value;
            }
        }

        [LocalizedAttribute("Gets or sets the new AxisY2 minimum.")]
        public double MinY2
        {
            get
            {
                return this.dblY2;
            }
            set
            {
                this.dblY2 = value;
            }
        }
    }

    /// <summary>
    /// Lets a handler supply the brush and pen used to plot one series, either in the plot area or
    /// in a legend item, together with the target bounds and the indices.
    /// </summary>
    public class DrawDataSeriesEventArgs : EventArgs
    {
        private Brush brush = null;
        /// <summary>
        /// Both dispose flags default to true, so any brush or pen a handler assigns is disposed by
        /// DisposeOwned unless the handler clears the matching flag. A shared or cached instance
        /// needs the flag set to false.
        /// </summary>
        private bool disposeBrush = true;
        private RectangleF drawBounds = RectangleF.Empty;
        private bool isLegend = false;
        private int mintgroupIndex;
        private int mintSeriesIndex;
        private bool disposePen = true;
        private Pen pen = null;

        /// <summary>
        /// Creates args for plot-area drawing; IsLegend stays false.
        /// </summary>
        internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF bounds)
        {
            this.mintgroupIndex = groupIndex;
            this.mintSeriesIndex = seriesIndex;
            this.drawBounds = bounds;
        }

        internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF bounds, bool isLegend)
        {
            this.mintgroupIndex = groupIndex;
            this.mintSeriesIndex = seriesIndex;
            this.drawBounds = bounds;
            this.isLegend = isLegend;
        }

        [LocalizedAttribute("Gets or sets a brush that will be used for data plotting.")]
        public Brush Brush
        {
            get
            {
                return this.brush;
            }
            set
            {
                this.brush = value;
            }
        }

        [LocalizedAttribute("Gets or sets a value indicating whether the brush should be disposed by chart.")]
        public bool DisposeBrush
        {
            get
            {
                return this.disposeBrush;
            }
            set
            {
                this.disposeBrush = value;
            }
        }

        [LocalizedAttribute("Gets or sets a pen that will be used for data plotting.")]
        public Pen Pen
        {
            get
            {
                return this.pen;
            }
            set
            {
                this.pen = value;
            }
        }

        [LocalizedAttribute("Gets or sets a value indicating whether the pen should be disposed by chart.")]
        public bool DisposePen
        {
            get
            {
                return this.disposePen;
            }
            set
            {
                this.disposePen = value;
            }
        }

        [LocalizedAttribute("Gets bounds in that data series will be plotted.")]
        public RectangleF Bounds
        {
            get
            {
                return this.drawBounds;
            }
        }

        [LocalizedAttribute("Gets a value indicating whether the legend item is drawing.")]
        public bool IsLegend
        {
            get
            {
                return this.isLegend;
            }
        }

        [LocalizedAttribute("Gets index of chart group.")]
        public int GroupIndex
        {
            get
            {
                return this.mintgroupIndex;
            }
        }

        [LocalizedAttribute("Gets index of chart data series.")]
        public int SeriesIndex
        {
            get
            {
                return this.mintSeriesIndex;
            }
        }

        /// <summary>
        /// Disposes only what the args own: each of brush and pen is released when its flag is set
        /// and it is non-null. A null brush or pen is skipped.
        /// </summary>
        internal void DisposeOwned()
        {
            if (this.DisposeBrush && (this.Brush != null))
            {
                this.Brush.Dispose();
            }
            if (this.DisposePen && (this.Pen != null))
            {
                this.Pen.Dispose();
            }
        }
    }

    /// <summary>
    /// Holds an off-screen GDI copy of the chart image and copies selected regions of it onto a
    /// destination Graphics. A caller can repaint parts of the chart from the snapshot without
    /// redrawing.
    /// </summary>
    internal class GdiRegionBlitter : IDisposable
    {
        /// <summary>
        /// Image taken once at construction; later changes to the chart are not reflected until a
        /// new blitter is created.
        /// </summary>
        private Bitmap bmpImage = null;
        /// <summary>
        /// Memory device context compatible with the chart's screen DC; the HBITMAP below is
        /// selected into it.
        /// </summary>
        private IntPtr ctxSurface = IntPtr.Zero;
        private IntPtr hBitmap = IntPtr.Zero;
        private Graphics graphics = null;
        private Matrix m_identity = null;

        [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr contextSurface, int width, int height);
        [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr surface);
        [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
        public static extern bool DeleteDC(IntPtr surface);
        [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
        public static extern bool DeleteObject(IntPtr obj);
        [DllImport("gdi32.dll", ExactSpelling=true)]
        public static extern IntPtr SelectObject(IntPtr surface, IntPtr obj);

        /// <summary>
        /// Builds the snapshot pipeline: chart image, then a memory DC compatible with the chart
        /// surface, then an HBITMAP selected into that DC, and finally a Graphics wrapping the DC.
        /// This Graphics is the source for every later CopyRegion call.
        /// </summary>
        public GdiRegionBlitter(DorviRo chart)
        {
            this.bmpImage = (Bitmap) chart.GetImage(ImageFormat.Bmp);
            using (Graphics graphics = chart.CreateGraphics())
            {
                // The chart's HDC is needed only to create a compatible memory DC. It is released
                // at the end of this block, before the temporary Graphics is disposed.
                IntPtr hdc = graphics.GetHdc();
                this.ctxSurface = CreateCompatibleDC(hdc);
                // GetHbitmap creates a separate GDI bitmap copied from the managed Bitmap; Dispose
                // has to delete it with DeleteObject.
                this.hBitmap = this.bmpImage.GetHbitmap();
                SelectObject(this.ctxSurface, this.hBitmap);
                this.graphics = Graphics.FromHdc(this.ctxSurface);
                graphics.ReleaseHdc(hdc);
            }
            this.m_identity = new Matrix();
        }

        /// <summary>
        /// Copies the parts of the snapshot covered by reg onto gDest, using the same coordinates
        /// for source and destination. The region must therefore be in the chart's client
        /// coordinates.
        /// </summary>
        public void CopyRegion(Graphics gDest, Region reg)
        {
            // Breaks the region into rectangles. The identity matrix applies no transform, so the
            // scans keep the region's own coordinates.
            RectangleF[] regionScans = reg.GetRegionScans(this.m_identity);
            // For an empty region no device contexts are acquired and nothing is drawn.
            if ((regionScans != null) && (regionScans.Length > 0))
            {
                IntPtr hdc = gDest.GetHdc();
                // Despite its name, this handle is the blit source: the memory DC that holds the
                // snapshot.
                IntPtr destdc = this.GetGraphics().GetHdc();
                for (int i = 0; i < regionScans.Length; i++)
                {
                    // Scans are floating point; each is rounded to whole pixels for BitBlt. For
                    // example, (10.4, 5.6, 20.2, 3.5) becomes (10, 6, 20, 4).
                    Rectangle rectangle = Rectangle.Round(regionScans[i]);
                    BitBlt(hdc, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, destdc, rectangle.X, rectangle.Y, 0xcc0020);
                }
                // Both HDCs are held for the whole loop and released only afterwards. No other
                // Graphics calls may be made on either object while its HDC is acquired.
                gDest.ReleaseHdc(hdc);
                this.GetGraphics().ReleaseHdc(destdc);
            }
        }

        /// <summary>
        /// Releases resources in dependency order. The Graphics goes before the DC it wraps, and
        /// the DC is deleted before the HBITMAP selected into it. Each handle is reset so a second
        /// Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.graphics != null)
            {
                this.graphics.Dispose();
                this.graphics = null;
            }
            if (this.ctxSurface != IntPtr.Zero)
            {
                DeleteDC(this.ctxSurface);
                this.ctxSurface = IntPtr.Zero;
            }
            if (this.hBitmap != IntPtr.Zero)
            {
                DeleteObject(this.hBitmap);
                this.hBitmap = IntPtr.Zero;
            }
            if (this.bmpImage != null)
            {
                this.bmpImage.Dispose();
                this.bmpImage = null;
            }
            if (this.m_identity != null)
            {
                this.m_identity.Dispose();
                this.m_identity = null;
            }
        }

        [DllImport("GDI32.dll")]
        public static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr destdc, int nXSrc, int nYSrc, int dwRop);

        public Graphics GetGraphics()
        {
            return this.graphics;
        }
    }

    /// <summary>
    /// Describes where a chart label is attached, either by data point indices or by X/Y
    /// coordinates. Setting any property notifies the label it belongs to.
    /// </summary>
    [TypeConverter(typeof(AttachMethodData.TypeConverter))]
    public class AttachMethodData
    {
        /// <summary>
        /// Indices and coordinates all start at -1.
        /// </summary>
        private int m_groupIndex = -1;
        private ChartLabel m_label = null;
        private int m_pointIndex = -1;
        private int m_seriesIndex = -1;
        private double m_x = -1.0;
        private double m_y = -1.0;

        public AttachMethodData()
        {
        }

        /// <summary>
        /// Binds the data to its owning label so later property changes reach
        /// ChartLabel.NotifyChanges.
        /// </summary>
        internal AttachMethodData(ChartLabel chartLabel)
        {
            this.m_label = chartLabel;
        }

        /// <summary>
        /// Copies indices and coordinates but not the label link, so the receiver keeps notifying
        /// its own label. No change notification is raised here.
        /// </summary>
        internal void CopyFrom(AttachMethodData attachData)
        {
            this.m_groupIndex = attachData.m_groupIndex;
            this.m_seriesIndex = attachData.m_seriesIndex;
            this.m_pointIndex = attachData.m_pointIndex;
            this.m_x = attachData.m_x;
            this.m_y = attachData.m_y;
        }

        /// <summary>
        /// Compares all five values with exact equality; the label link is ignored. The double
        /// comparison means a coordinate that is NaN never matches, even against itself.
        /// </summary>
        internal bool IsSameAttachment(AttachMethodData data)
        {
            return (((data.m_x == this.m_x) && (data.m_y == this.m_y)) && (((data.m_pointIndex == this.m_pointIndex) && (data.m_seriesIndex == this.m_seriesIndex)) && (data.m_groupIndex == this.m_groupIndex)));
        }

        internal void AttachLabel(ChartLabel label)
        {
            this.m_label = label;
        }

        /// <summary>
        /// Does nothing when no label is attached, such as for instances made with the public
        /// constructor.
        /// </summary>
        internal void NotifyLabelChanged()
        {
            if (this.m_label != null)
            {
                this.m_label.NotifyChanges();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedAttribute("Gets or sets the group index of the data point to attach a label when the label specifies DataIndex attachment")]
        public int GroupIndex
        {
            get
            {
                return this.m_groupIndex;
            }
            set
            {
                this.m_groupIndex = value;
                this.NotifyLabelChanged();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedAttribute("Gets or sets the point index of the data point to attach a label when the label specifies DataIndex attachment")]
        public int PointIndex
        {
            get
            {
                return this.m_pointIndex;
            }
            set
            {
                this.m_pointIndex = value;
                this.NotifyLabelChanged();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedAttribute("Gets or sets the series index of the data point to attach a label when the label specifies DataIndex attachment")]
        public int SeriesIndex
        {
            get
            {
                return this.m_seriesIndex;
            }
            set
            {
                this.m_seriesIndex = value;
                this.NotifyLabelChanged();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedAttribute("Gets or sets the X coordinate (data or client) when the label species Coordinate or DataCoordinate attachment")]
        public double X
        {
            get
            {
                return this.m_x;
            }
            set
            {
                this.m_x = value;
                this.NotifyLabelChanged();
            }
        }

        [LocalizedAttribute("Gets or sets the Y coordinate (data or client) when the label species Coordinate or DataCoordinate attachment"), RefreshProperties(RefreshProperties.Repaint)]
        public double Y
        {
            get
            {
                return this.m_y;
            }
            set
            {
                this.m_y = value;
                this.NotifyLabelChanged();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : dorviRoToStringTypeConverter
        {
            /// <summary>
            /// Turns the target into an AttachMethodData obtained from CreateContextObject before
            /// the base class parses the string into it.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                object otherData = this.CreateContextObject(obj, typeof(AttachMethodData));
                return base.ObjFromString(otherData, str);
            }
        }
    }

    /// <summary>
    /// Read-only list of Action objects. Actions are added only internally through AddAction, and
    /// editing at design time goes through the nested Editor.
    /// </summary>
    [EditorAttribute(typeof(ActionCollection.Editor), typeof(UITypeEditor))]
    public class ActionCollection : ReadOnlyCollectionBase
    {
        internal ActionCollection()
        {
        }

        public bool Contains(Action a)
        {
            return base.InnerList.Contains(a);
        }

        public void CopyTo(Action[] array, int index)
        {
            base.InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Offers the event to each action in list order and returns the first kind other than
        /// None. If two actions match the same input, the earlier one wins.
        /// </summary>
        internal ActionKind GetResponse(EventArgs e)
        {
            ActionKind actions;
            foreach (Action action in base.InnerList)
            {
                actions = action.GetResponse(e);
                if (actions != ActionKind.None)
                {
                    return actions;
                }
            }
            return ActionKind.None;
        }

        public int IndexOf(Action a)
        {
            return base.InnerList.IndexOf(a);
        }

        internal void AddAction(Action a)
        {
            base.InnerList.Add(a);
        }

        /// <summary>
        /// Finds an action by exact, case-sensitive name using Equals. It returns the first match,
        /// or null if none matches.
        /// </summary>
        public Action this[string name]
        {
            get
            {
                foreach (Action action in base.InnerList)
                {
                    if (action.Name.Equals(name))
                    {
                        return action;
                    }
                }
                return null;
            }
        }

        public Action this[int i]
        {
            get
            {
                return (Action) base.InnerList[i];
            }
        }

        /// <summary>
        /// Design-time editor that can undo edits: it records each action's serialized state before
        /// editing and parses it back into the same actions when Cancel is clicked.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public class Editor : c1PreorderedReadOnlyCollectionEditor
        {
            private ActionCollection aCol;
            private string[] actionDesc;

            /// <summary>
            /// The snapshot is taken by index. Restoring assumes the collection still has the same
            /// actions in the same order when Cancel is pressed.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                this.aCol = value as ActionCollection;
                if (this.aCol != null)
                {
                    this.actionDesc = new string[this.aCol.Count];
                    for (int i = 0; i < this.actionDesc.Length; i++)
                    {
                        this.actionDesc[i] = this.aCol[i].ToString();
                    }
                }
                return base.EditValue(context, provider, value);
            }

            /// <summary>
            /// Writes each saved "axis;modifier;button" string back through ParseState. The
            /// snapshot is then cleared, so a second cancel does nothing until EditValue runs
            /// again.
            /// </summary>
            protected override void OnCancelButtonClick(object sender, EventArgs e)
            {
                if ((this.aCol != null) && (this.actionDesc != null))
                {
                    for (int i = 0; i < this.actionDesc.Length; i++)
                    {
                        this.aCol[i].ParseState(this.actionDesc[i]);
                    }
                }
                this.actionDesc = null;
            }
        }
    }
}

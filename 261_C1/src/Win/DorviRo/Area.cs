/*
 * Exposes a chart area to callers and the designer as a wrapper around the CartesianChartArea held
 * in Data, forwarding reads and writes to it. The plot area, axis, margin and style wrappers are
 * created on first get and cached in private fields, so repeated gets return the same wrapper
 * object. Location and Size combine a default value, in which -1 marks a coordinate as unset, with
 * the area's actual value. The ShouldSerialize and Reset methods follow the designer's naming
 * convention, so only non-default values are written out and the defaults can be restored.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;


using C1.Win.DorviRo;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Permissions;

using C1.Util.Localization;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo
{
    /// <summary>Class representing chart ChartArea</summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    public class Area
    {
        /// <summary>
        /// The wrapped chart area, set by the constructor; every public member of this class reads
        /// or writes through it.
        /// </summary>
        internal CartesianChartArea Data;

        internal Area(CartesianChartArea A_0)
        {
            this.Data = A_0;
        }

        /// <summary>
        /// A null area gives null, so a missing area passes through without a check by the caller;
        /// otherwise each call builds a new wrapper, so two calls for the same area return distinct
        /// Area objects.
        /// </summary>
        internal static Area FromData(CartesianChartArea A_0)
        {
            return (A_0 == null) ? null : new Area(A_0);
        }
        /// <summary>
        /// Cached wrappers filled by their properties on first access; nothing here clears them, so
        /// each keeps wrapping the object returned the first time.
        /// </summary>
        private PlotArea plotArea;
        
        private Axis axisX;
        private Axis axisY;
        private Axis axisY2;

        internal CartesianChartArea Inner
        {
            get
            {
                return Data;
            }
        }

        /// <summary>Gets the PlotArea</summary>
        [C1Description("Gets the PlotArea object"), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public PlotArea PlotArea
        {
            get
            {
                if ((this.plotArea == null))
                {
                    // Data.PlotArea() is called only once per Area; later gets return the cached
                    // wrapper without asking Data again.
                    this.plotArea = PlotArea.Wrap(this.Data.PlotArea());
                }
                return this.plotArea;
            }
        }

        /// <summary>Gets the X Axis</summary>
        [C1Description("Gets the X axis"), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public Axis AxisX
        {
            get
            {
                if ((this.axisX == null))
                {
                    // As with the plot area, the axis is fetched from Data once and then served
                    // from the field.
                    this.axisX = Axis.FromModel(this.Data.AxisX());
                }
                return this.axisX;
            }
        }

        /// <summary>Gets the Y Axis</summary>
        [C1Description("Gets the Y axis"), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public Axis AxisY
        {
            get
            {
                if ((this.axisY == null))
                {
                    this.axisY = Axis.FromModel(this.Data.AxisY());
                }
                return this.axisY;
            }
        }

        /// <summary>Gets the Y2 Axis</summary>
        [C1Description("Gets the Y2 axis"), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public Axis AxisY2
        {
            get
            {
                if ((this.axisY2 == null))
                {
                    this.axisY2 = Axis.FromModel(this.Data.AxisY2());
                }
                return this.axisY2;
            }
        }

        /// <summary>Gets the axes collection</summary>
        [C1Description("Gets the axes collection. This collection contains the X, Y and Y2 axes"), RefreshProperties(RefreshProperties.Repaint)]
        public AxesCollection Axes
        {
            get
            {
                // Unlike the single-axis properties, this is not cached: each get asks Data for
                // the collection again.
                return this.Data.Axes();
            }
        }

        /// <summary>location of ChartArea in chart control's client coordinates.</summary>
        [C1Description("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault"), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Location
        {
            get
            {
                // Each coordinate of LocationDefault wins unless it is -1; only the -1 coordinates
                // are filled from the actual location. Example: LocationDefault (-1, 40) with
                // Location (12, 30) gives (12, 40).
                int A_2 = this.Data.LocationDefault.X;
                int A_3 = this.Data.LocationDefault.Y;
                // Only exactly -1 counts as unset here; any other negative coordinate, such as -5,
                // is returned as given.
                if (((A_2 != -1) 
                            || (A_3 != -1)))
                {
                    if ((A_2 == -1))
                    {
                        A_2 = this.Data.Location.X;
                    }
                    if ((A_3 == -1))
                    {
                        A_3 = this.Data.Location.Y;
                    }
                    return new Point(A_2, A_3);
                }
                // Reached when both default coordinates are -1, so the actual location is returned
                // unchanged.
                return this.Data.Location;
            }
            set
            {
                // The setter stores the actual location and does not touch LocationDefault itself.
                this.Data.Location = value;
            }
        }

        /// <summary>Size of ChartArea in chart control's client coordinates.</summary>
        [C1Description("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault."), RefreshProperties(RefreshProperties.Repaint), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get
            {
                // The same per-coordinate rule as Location applies to width and height. Example:
                // SizeDefault (200, -1) with Size (150, 90) gives (200, 90).
                int A_2 = this.Data.SizeDefault.Width;
                int A_3 = this.Data.SizeDefault.Height;
                if (((A_2 != -1) 
                            || (A_3 != -1)))
                {
                    if ((A_2 == -1))
                    {
                        A_2 = this.Data.Size.Width;
                    }
                    if ((A_3 == -1))
                    {
                        A_3 = this.Data.Size.Height;
                    }
                    return new Size(A_2, A_3);
                }
                // Both default dimensions are -1, so the actual size is returned.
                return this.Data.Size;
            }
            set
            {
                this.Data.Size = value;
            }
        }

        private Margin margins;

        /// <summary>Gets or sets the margins of the chart area</summary>
        [C1Description("Gets or sets the margins of the ChartArea"), RefreshProperties(RefreshProperties.Repaint)]
        public Margin Margins
        {
            get
            {
                if ((this.margins == null))
                {
                    // The wrapper is built once around Data.Margins and reused by later gets.
                    this.margins = Margin.Wrap(this.Data.Margins);
                }
                return this.margins;
            }
            set
            {
                // Passes the value's Inner to the existing Margins object rather than replacing
                // the reference, so the wrapper cached by the getter stays in place; a null value
                // fails when Inner is read.
                this.Data.Margins.a(value.Inner);
            }
        }

        /// <summary>Indicates whether the Margins property should be serialized</summary>
        /// <returns>True if the value should be serialized</returns>
        public bool ShouldSerializeMargins()
        {
            // Margins are written out only when Data reports that they are not at their default.
            return !this.Data.Margins.isDefault;
        }

        /// <summary>Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.</summary>
        [C1Description("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning."), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public Point LocationDefault
        {
            get
            {
                return this.Data.LocationDefault;
            }
            set
            {
                this.Data.LocationDefault = value;
            }
        }

        /// <summary>Indicates whether the LocationDefault property should be serialized</summary>
        /// <returns>True if the value should be serialized</returns>
        public bool ShouldSerializeLocationDefault()
        {
            // Serializes when either coordinate differs from -1. For example, (-1, 50) is written,
            // while (-1, -1) is skipped and matches what ResetLocationDefault restores.
            return ((this.Data.LocationDefault.X != -1) 
                        || (this.Data.LocationDefault.Y != -1));
        }

        /// <summary>Sets LocationDefault back to default (-1,-1).</summary>
        public void ResetLocationDefault()
        {
            // Restores both coordinates to -1, which makes the Location getter fall back to the
            // actual location.
            this.Data.LocationDefault = new Point(-1, -1);
        }

        /// <summary>Gets or sets the default size of the chart area.  Negative values will allow autopositioning.</summary>
        [C1Description("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning."), Designer.TabProperty(false), RefreshProperties(RefreshProperties.Repaint)]
        public Size SizeDefault
        {
            get
            {
                return this.Data.SizeDefault;
            }
            set
            {
                this.Data.SizeDefault = value;
            }
        }

        /// <summary>Indicates whether the SizeDefault property should be serialized</summary>
        /// <returns>True if the value should be serialized</returns>
        public bool ShouldSerializeSizeDefault()
        {
            // Same test as for LocationDefault: any dimension other than -1 makes the value worth
            // writing.
            return ((this.Data.SizeDefault.Width != -1) 
                        || (this.Data.SizeDefault.Height != -1));
        }

        /// <summary>Sets SizeDefault back to default (-1,-1)</summary>
        public void ResetSizeDefault()
        {
            // With both dimensions at -1, the Size getter returns the actual size.
            this.Data.SizeDefault = new Size(-1, -1);
        }

        private Style style;

        /// <summary>Gets the area style. Inherits from the DorviRo style</summary>
        [C1Description("Gets the ChartArea style. Inherits from the DorviRo style"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint)]
        public Style Style
        {
            get
            {
                if ((this.style == null))
                {
                    // The style wrapper is built from Data.Style once and then reused.
                    this.style = Style.FromBase(this.Data.Style);
                }
                return this.style;
            }
        }

        /// <summary>Determines whether the Style property should be serialized or not</summary>
        /// <returns>True if the value should be serialized</returns>
        public bool ShouldSerializeStyle()
        {
            return this.Data.Style.d();
        }

        /// <summary>Clears the Style</summary>
        public void ResetStyle()
        {
            this.Data.Style.k();
        }

        /// <summary>Gets or sets the ChartArea visibility</summary>
        [C1Description("Gets or sets the ChartArea visibility"), RefreshProperties(RefreshProperties.Repaint), DefaultValue(true), XmlAttribute()]
        public bool Visible
        {
            get
            {
                return this.Data.Visible;
            }
            set
            {
                // Work is done only on an actual change, so assigning the current value leaves the
                // chart labels untouched.
                if ((this.Data.Visible != value))
                {
                    // The owner chart and its labels may both be null, and the call on the labels
                    // runs only when both exist. It runs before the new value is stored, and
                    // OwnerChart() is evaluated anew on each of its three uses.
                    if (((this.Data.OwnerChart() != null) 
                                && (this.Data.OwnerChart().ChartLabels != null)))
                    {
                        this.Data.OwnerChart().ChartLabels.d();
                    }
                    this.Data.Visible = value;
                }
            }
        }

        /// <summary>Gets or sets whether the X and Y axes are inverted (swapped)</summary>
        [C1Description("Gets or sets whether the X and Y axes are inverted (swapped)"), XmlAttribute(), DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
        public bool Inverted
        {
            get
            {
                // Inversion is not stored in this class; both accessors go straight to the chart
                // area's IsInverted and SetInverted.
                return this.Data.IsInverted();
            }
            set
            {
                this.Data.SetInverted(value);
            }
        }
    }
}

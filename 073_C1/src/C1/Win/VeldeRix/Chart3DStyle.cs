/*
 * Defines the 3D chart's symbol and line style objects and the abstract base for its data sets.
 * Each style property setter raises NotifyChanges; some skip it when the value is unchanged or out
 * of range. The data set base tracks X, Y and Z ranges, marks missing values through a hole value,
 * and converts int or float arrays, jagged or rectangular, to double arrays. Its change
 * notifications run SyncProps first and then forward to the parent data. Derived data sets supply
 * the points through SyncPoints and GetPointInternal.
 */
using System;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace C1.Win.VeldeRix
{

    [System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class Chart3DSymbolStyle : Notifier
    {
        /// <summary>
        /// Defaults are a size of 5, an empty symbol color and an outline width of 1.
        /// </summary>
        private int size = 5;
        private Color symbolColor = Color.Empty;
        /// <summary>
        /// Set by every Shape assignment, even one that repeats the current value. The constructors
        /// never set it.
        /// </summary>
        internal bool ShapeAssigned;
        private SymbolShapeEnum shape;

        private Color color = Color.Empty;
        private int width = 1;

        internal Chart3DSymbolStyle()
        {            
        }

        internal Chart3DSymbolStyle(int initialSize, Color initialColor, SymbolShapeEnum initialShape)
        {
            this.size = initialSize;
            this.symbolColor = initialColor;
            this.shape = initialShape;
        }

        [XmlAttribute]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [DescriptionText("Gets or sets the size of a data point symbol")]
        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                // Unlike Shape, Size and Color notify on every set, even when the value is
                // unchanged.
                this.size = value;
                NotifyChanges();
            }
        }

        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [DescriptionText("Gets or sets the color of a data point symbol")]
        [XmlAttribute]
        public Color Color
        {
            get
            {
                return this.symbolColor;
            }
            set
            {
                this.symbolColor = value;
                NotifyChanges();
            }
        }

        [XmlAttribute]
        [DescriptionText("Gets or sets the shape of a data point symbol")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public SymbolShapeEnum Shape
        {
            get
            {
                return this.shape;
            }
            set
            {
                this.ShapeAssigned = true;
                if (this.shape != value)
                {
                    this.shape = value;
                    NotifyChanges();
                }
            }
        }

        public override string ToString()
        {
            // A size of 5 ends the text with ", 5 pixel(s)". The color part is Color.ToString(),
            // for example "Color [Red]".
            return this.shape.ToString(CultureInfo.CurrentCulture) + ", " + this.symbolColor.ToString() + ", " +  
                   this.size.ToString(CultureInfo.CurrentCulture) + " pixel(s)";
        }

        [XmlAttribute]
        [DescriptionText("Gets or sets the outline color of the data point symbol")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		public Color OutlineColor
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
                NotifyChanges();
			}
		}

        [DescriptionText("Gets or sets the outline width of the data point symbol")]
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(1)]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public int OutlineWidth
        {
            get
            {
                return this.width;
            }
            set
            {
                // Negative widths are clamped, so -3 is stored as 0, and the change is still
                // notified.
                if (value < 0)
                    value = 0;
                this.width = value;
                NotifyChanges();
            }
        }
    }

    /// <summary>
    /// Line style.    
    /// </summary>    
    [System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class Chart3DLineStyle : Notifier
    {
        
        /// <summary>
        /// Thickness starts at 0 and color at black. Pattern takes the enum's zero value unless the
        /// constructor sets it.
        /// </summary>
        private float thickness;
        private LinePatternEnum pattern;

        private Color color = Color.Black;

        internal Chart3DLineStyle()
        {            
        }

        internal Chart3DLineStyle(float lineThickness, Color lineColor, LinePatternEnum linePattern)
        {
            this.thickness = lineThickness;
            this.color = lineColor;
            this.pattern = linePattern;
        }

        [DescriptionText("Gets or sets the thickness of a plotted line")]
        [XmlAttribute]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public float Thickness
        {
            get
            {
                return thickness;
            }
            set
            {
                // Values outside 0 to 1000, or equal to the current thickness, are ignored
                // silently and send no notification. For example, 1500 leaves the old thickness.
                // NaN also fails these comparisons and is ignored.
                if (thickness != value && value >= 0.0f && value <= 1000.0f)
                {
                    thickness = value;
                    NotifyChanges();
                }
            }
        }

        [XmlAttribute]
        [DescriptionText("Gets or sets the color of a plotted line")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                NotifyChanges();
            }
        }

        [XmlAttribute]
        [DescriptionText("Gets or sets the pattern of a plotted line")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public LinePatternEnum Pattern
        {
            get
            {
                return this.pattern;
            }
            set
            {
                this.pattern = value;
                NotifyChanges();
            }
        }

        public override string ToString()
        {
            return color.ToString() + ", " + thickness.ToString(CultureInfo.CurrentCulture) + " pixel(s), " + this.pattern;
        }

        /// <summary>
        /// The pattern is cast to DashStyle by its numeric value, so LinePatternEnum members must
        /// line up with DashStyle's values. The returned Pen is new, and the caller must dispose
        /// it.
        /// </summary>
        internal Pen CreatePen()
        {
            Pen pen = new Pen(color, thickness);
            pen.DashStyle = (DashStyle)this.pattern;            
            return pen;
        }

        internal bool isDefault
        {
            get
            {
                // True only for thickness 0, black and Solid together; a color of ARGB black that
                // is not the named Black is treated as different.
                return ((thickness == 0.0) && Color.Equals(Color.Black) && (this.pattern == LinePatternEnum.Solid));
            }
        }

    }

    [System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public abstract class Chart3DDataSet : INotifyChanges
    {
        /// <summary>
        /// Filled by derived data sets through UpdateRange. They start at 0, which is not a hole
        /// unless Hole is 0. So when the data lies in 3..7 and these start at 0, the minimum comes
        /// out as 0 unless it was first set to a hole such as NaN.
        /// </summary>
        internal double MinXValue;
        internal double MinYValue;
        internal double MinZValue;
        internal double MaxXValue;
        internal double MaxYValue;

        internal double MaxZValue;

        internal Chart3DData ParentData;
        internal DepthSortedPoint[] Points;
        internal DataLayoutEnum DataLayoutValue;
        internal bool NeedsRefresh;

        internal virtual Chart3DData Parent
        {
            get
            {
                return ParentData;
            }
            set
            {
                ParentData = value;
            }
        }

        /// <summary>
        /// The default hole is float's maximum value stored as a double. A float cell holding
        /// float.MaxValue widens to exactly this value, so IsHole matches it.
        /// </summary>
        internal double HoleValue = System.Single.MaxValue;

        internal Chart3DDataSet(DataLayoutEnum layout)
        {
            this.DataLayoutValue = layout;
            this.NeedsRefresh = false;
        }

        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void NotifyChanges()
        {
            if (this.ParentData != null)
            {
                SyncProps();
                this.ParentData.NotifyChanges();
            }
        }

        internal DataLayoutEnum DataLayout
        {
            get
            {
                return this.DataLayoutValue;
            }
        }

        internal Chart3DSymbolStyle SymbolStyle
        {
            get
            {
                return ParentData.mCtrl.ChartGroups.ChartStyles.b(0).SymbolStyle;
            }
        }

        [DescriptionText("Gets the minimum X value of the chart data.")]
        public virtual double MinX
        {
            get
            {
                return MinXValue;
            }
        }
        
        [DescriptionText("Gets the minimum Y value of the chart data.")]
        public virtual double MinY
        {
            get
            {
                return MinYValue;
            }
        }
        
        [DescriptionText("Gets the minimum Z value of the chart data.")]
        public virtual double MinZ
        {
            get
            {
                return this.MinZValue;
            }
        }

        [DescriptionText("Gets the maximum X value of the chart data.")]
        public virtual double MaxX
        {
            get
            {
                return this.MaxXValue;
            }
        }

        [DescriptionText("Gets the maximum Y value of the chart data.")]
        public virtual double MaxY
        {
            get
            {
                return MaxYValue;
            }
        }

        [DescriptionText("Gets the maximum Z value of the chart data.")]
        public virtual double MaxZ
        {
            get
            {
                return MaxZValue;
            }
        }

        /// <summary>
        /// Treats NaN, positive or negative infinity, and the current Hole value as missing.
        /// </summary>
        public bool IsHole(double x)
        {
            return System.Double.IsNaN(x) || System.Double.IsInfinity(x) || x == HoleValue;
        }

        /// <summary>
        /// Hole values are skipped. A min or max that is itself a hole counts as unset and is
        /// replaced by the first real value. Starting from NaN, NaN, the values 4, 2, Hole, 9 give
        /// min 2 and max 9.
        /// </summary>
        internal void UpdateRange(double value, ref double min, ref double max)
        {
            if (!IsHole(value))
            {
                if (IsHole(min))
                {
                    min = value;
                }
                else if (value < min)
                {
                    min = value;
                }

                if (IsHole(max))
                {
                    max = value;
                }
                else if (value > max)
                {
                    max = value;
                }
            }
        }
				
        /// <summary>
        /// The base only clears the flag; derived sets recompute their data before calling it.
        /// </summary>
        protected internal virtual void Refresh()
        {
            this.NeedsRefresh = false;
        }

        protected internal virtual void SyncProps()
        { 
        }

        /// <summary>
        /// SyncPoints runs on every read, so derived classes can rebuild Points lazily before it is
        /// returned.
        /// </summary>
        internal DepthSortedPoint[] PointData
        {
            get
            {
                SyncPoints();
                return this.Points;
            }
        }
        
        protected internal virtual void SyncPoints()
        {
        }

        /// <summary>
        /// The hash argument is not used here. Any exception during the lookup, such as one from a
        /// missing parent, yields null instead.
        /// </summary>
        protected internal virtual Chart3DSymbolStyle GetSStyleByHash(int hashvalue)
        {
            try
            {
                return ParentData.mCtrl.ChartGroups.ChartStyles.b(0).SymbolStyle;
            }
            catch
            {
                return null;
            }
        }

        protected internal virtual Chart3DLineStyle GetLStyleByHash(int hashvalue)
        {
            try
            {
                return ParentData.mCtrl.ChartGroups.ChartStyles.b(0).LineStyle;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The base returns -1 from both point-index lookups to mean no mapping.
        /// </summary>
        protected internal virtual int GetColumnByPointIndex(int pointIndex)
        {
            return -1;
        }

        protected internal virtual int GetRowByPointIndex(int pointIndex)
        {
            return -1;
        }

        /// <summary>
        /// GetPointInternal must return a DepthSortedPoint or null; any other type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        internal DepthSortedPoint GetPoint(int col, int row)
        {
            return (DepthSortedPoint)GetPointInternal(col, row);
        }

        protected internal virtual object GetPointInternal(int i, int j)
        {
            return null;
        }

        [XmlAttribute]
        [DescriptionText("The value representing a missing data value (a hole in the chart).")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        public virtual double Hole
        {
            get
            {
                return HoleValue;
            }
            // The new value affects only later IsHole checks and conversions; arrays converted
            // earlier keep the old hole value.
            set
            {
                HoleValue = value;
                NotifyChanges();
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Chart3DPoint this[int col, int row]
        {
            get
            {
                // Reads through GetPoint, so it depends on a derived GetPointInternal returning a
                // point for the given cell.
                return GetPoint(col, row).Point;
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Converts rows of a matrice to arrays.
        /// </summary>
        internal double[][] ToJaggedArray(object data, bool replaceHoles)
        {            
            // A double[][] is returned as the same instance. Null data throws at GetType. A type
            // other than int[][] or float[][], such as long[][], leaves the result null.
            double[][] dd = null;          

            if (data.GetType().Equals(typeof(double[][])))
            {
                dd = (double[][])data;           
                return dd;
            }

            System.Array arr = data as System.Array;

            if (arr != null && arr.Rank == 1)
            {
                int i, j, cols;
                int rows = arr.Length;
                // Int values are copied without hole replacement, since ints cannot be NaN or
                // infinite.
                if (data.GetType().Equals(typeof(int[][])))
                {
                    int[][] df = (int[][])data;
                    dd = new double[rows][];
                    for (i = 0; i < rows; i++)
                    {
                        cols = df[i].Length;
                        dd[i] = new double[cols];
                        for (j = 0; j < cols; j++)
                        {
                            dd[i][j] = df[i][j];
                        }
                    }
                }
                else if (data.GetType().Equals(typeof(float[][])))
                {
                    float[][] df = (float[][])data;
                    dd = new double[rows][];
                    for (i = 0; i < rows; i++)
                    {
                        cols = df[i].Length;
                        dd[i] = new double[cols];
                        for (j = 0; j < cols; j++)
                        {
                            // With replaceHoles, {{1.5f, NaN}} becomes {{1.5, Hole}}. Without it,
                            // the NaN passes through and IsHole still treats it as missing later.
                            if (replaceHoles)
                            {
                                if (IsHole(df[i][j]) || System.Single.IsNaN(df[i][j]) || System.Single.IsInfinity(df[i][j]))
                                {
                                    dd[i][j] = Hole;
                                    continue;
                                }
                            }
                            dd[i][j] = df[i][j];
                        }
                    }
                }
            }
            return dd;
        }

        /// <summary>
        /// Converts a matrice to C# double[,] based matrice
        /// </summary>
        internal double[,] ToRectangularArray(object data, bool replaceHoles)
        {
            // Same rules as ToJaggedArray for rank-2 arrays: a double[,] comes back as the same
            // instance, int[,] and float[,] are converted, and anything else yields null.
            double[,] dd = null;

            if (data.GetType().Equals(typeof(double[,])))
            {
                dd = (double[,])data;
                return dd;
            }

            System.Array arr = data as System.Array;

            if (arr != null && arr.Rank == 2)
            {
                int i, j;
                int rows = arr.GetLength(0);
                int cols = arr.GetLength(1);
                if (data.GetType().Equals(typeof(int[,])))
                {
                    int[,] df = (int[,])data;
                    dd = new double[rows, cols];
                    for (i = 0; i < rows; i++)
                    {
                        for (j = 0; j < cols; j++)
                        {
                            dd[i, j] = df[i, j];
                        }
                    }
                }
                else if (data.GetType().Equals(typeof(float[,])))
                {
                    // Float cells that are holes, NaN or infinite become Hole only when
                    // replaceHoles is true; with it false, every cell is widened unchanged.
                    float[,] df = (float[,])data;
                    dd = new double[rows, cols];
                    for (i = 0; i < rows; i++)
                    {
                        for (j = 0; j < cols; j++)
                        {
                            if (replaceHoles)
                            {
                                if (IsHole(df[i, j]) || System.Single.IsNaN(df[i, j]) || System.Single.IsInfinity(df[i, j]))
                                {
                                    dd[i, j] = Hole;
                                    continue;
                                }
                            }
                            dd[i, j] = df[i, j];
                        }
                    }
                }
            }
            return dd;
        }

    }

}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Drawing.Design;
using C1.Win.RenvaLin.Design;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using C1.Win.RenvaLin.Localization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using SmartAssembly.Attributes;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents the style of the <see cref="Task"/> bar. 
    /// </summary>
    /// <remarks>
    /// <para><b>BarStyle</b> objects allow you to include user-defined bars into a Gantt view chart and manage the bar visual properties. Each user-defined <b>BarStyle</b> must be added to the <see cref="RenvaLin.BarStyles"/> collection through the <see cref="BarStyleCollection.Add"/> method.</para>
    /// <para>The <see cref="BarType"/> and <see cref="BarShape"/> properties allow you to specify the appearance of the bar in the middle cell scrolled into view of the Gantt view control.The visual representation of the shape lets the user decide which bar style is which, so please pay attention when you are assigning 
    /// shape indices on your own.</para>
    /// </remarks>
    [TypeConverterAttribute(typeof(BarStyleConverter))]
    public class BarStyle : ICloneable, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Height the preset bitmaps are drawn for. Widths are scaled by BarHeight / 11, and the
        /// height clamp is 6–50.
        /// </summary>
        private const int DEFAULT_BAR_HEIGHT = 11;
        /// <summary>
        /// Width of each bar end copied unscaled when stretching. Bars wider than 24 get a
        /// stretched middle.
        /// </summary>
        private const int BARIMAGE_WIDTH_CORNERS = 12;

        private RenvaLin _view;

        #region Text1

        /// <summary>
        /// Column IDs looked up through the view. 0 is the default and the value stored for no
        /// column.
        /// </summary>
        private int _leftText1_ID;
        private int _rightText1_ID;
        private int _topText1_ID;
        private int _bottomText1_ID;
        private int _centerText1_ID;

        #endregion Text1

        #region Text2

        private int _leftText2_ID;
        private int _rightText2_ID;
        private int _topText2_ID;
        private int _bottomText2_ID;
        private int _centerText2_ID;

        #endregion Text2

        #region BarShape

        private BarType _barType;
        private BarShape _barShape;
        private HatchPattern _barPattern = HatchPattern.Gradient;
        /// <summary>
        /// Black is the default colour. The ShouldSerialize and Reset methods and Load all rely on
        /// black.
        /// </summary>
        private Color _barColor = Color.Black;

        private int _startShape;
        private HatchPattern _startPattern = HatchPattern.Gradient;
        private Color _startColor = Color.Black;

        private int _endShape;
        private HatchPattern _endPattern = HatchPattern.Gradient;
        private Color _endColor = Color.Black;

        // BarHeight in style
        private int _barHeight = DEFAULT_BAR_HEIGHT;
        private bool _adaptiveBarHeight;
        /// <summary>
        /// When true, the view's height settings override this style's height fields.
        /// </summary>
        private bool _useCommonBarHeightSettings = true;

        // cache
        private Bitmap _barImage;
        private Bitmap _startImage;
        private Bitmap _endImage;

        #endregion BarShape

        /// <summary>
        /// Initializes a new instance of the BarStyle class.
        /// </summary>
        public BarStyle()
        {
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Copies every setting and the view reference. The cached bitmaps and the
            // PropertyChanged subscribers are not copied. The clone builds its own images on first
            // draw, so disposing either instance leaves the other drawable.
            return new BarStyle() {
                _barType = this._barType,
                _barShape = this._barShape,
                _barPattern = this._barPattern,
                _barColor = this._barColor,

                _startShape = this._startShape,
                _startPattern = this._startPattern,
                _startColor = this._startColor,

                _endShape = this._endShape,
                _endPattern = this._endPattern,
                _endColor = this._endColor,

                _leftText1_ID = this._leftText1_ID,
                _leftText2_ID = this._leftText2_ID,
                _rightText1_ID = this._rightText1_ID,
                _rightText2_ID = this._rightText2_ID,
                _topText1_ID = this._topText1_ID,
                _topText2_ID = this._topText2_ID,
                _bottomText1_ID = this._bottomText1_ID,
                _bottomText2_ID = this._bottomText2_ID,
                _centerText1_ID = this._centerText1_ID,
                _centerText2_ID = this._centerText2_ID,

                _barHeight = this._barHeight,
                _adaptiveBarHeight = this._adaptiveBarHeight,
                _useCommonBarHeightSettings = this._useCommonBarHeightSettings,
                                
                _view = this._view
            };
        }

        /// <summary>
        /// Releases the resources which is taken by this instance.
        /// </summary>
        public void Dispose()
        {
            // Only the cached bitmaps are released. Every draw path rebuilds a missing cache, so a
            // style can still be drawn after Dispose.
            ClearBarImage();
            ClearStartImage();
            ClearEndImage();
        }

        private void ClearBarImage()
        {
            if (_barImage != null)
            {
                _barImage.Dispose(); _barImage = null;
            }
        }

        private void ClearStartImage()
        {
            if (_startImage != null)
            {
                _startImage.Dispose(); _startImage = null;
            }
        }

        private void ClearEndImage()
        {
            if (_endImage != null)
            {
                _endImage.Dispose(); _endImage = null;
            }
        }

        /// <summary>
        /// Attribute names here must match those read in Load. Colours are written only when they
        /// differ from black.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlAttributeHelper.WriteAttribute<BarType>(writer, "barType", this.BarType, BarType.Undefined);
            XmlAttributeHelper.WriteAttribute<BarShape>(writer, "barShape", this.BarShape, BarShape.None);
            XmlAttributeHelper.WriteAttribute<HatchPattern>(writer, "barPattern", this.BarPattern, HatchPattern.Gradient);
            if (this.ShouldSerializeBarColor())
            {
                writer.WriteAttributeString("barColor", Util.FormatColor(this.BarColor));
            }
            XmlAttributeHelper.WriteAttribute(writer, "startShape", this.StartShape, 0);
            XmlAttributeHelper.WriteAttribute<HatchPattern>(writer, "startPattern", this.StartPattern, HatchPattern.Gradient);
            if (this.ShouldSerializeStartColor())
            {
                writer.WriteAttributeString("startColor", Util.FormatColor(this.StartColor));
            }
            XmlAttributeHelper.WriteAttribute(writer, "endShape", this.EndShape, 0);
            XmlAttributeHelper.WriteAttribute<HatchPattern>(writer, "endPattern", this.EndPattern, HatchPattern.Gradient);
            if (this.ShouldSerializeEndColor())
            {
                writer.WriteAttributeString("endColor", Util.FormatColor(this.EndColor));
            }
            XmlAttributeHelper.WriteAttribute(writer, "leftText1", this.LeftText1_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "leftText2", this.LeftText2_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "rightText1", this.RightText1_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "rightText2", this.RightText2_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "topText1", this.TopText1_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "topText2", this.TopText2_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "bottomText1", this.BottomText1_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "bottomText2", this.BottomText2_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "centerText1", this.CenterText1_ID, 0);
            XmlAttributeHelper.WriteAttribute(writer, "centerText2", this.CenterText2_ID, 0);
            if (ShouldSerializeBarHeight())
            {
                // Writes the stored value, not the getter's result, so heights derived from the
                // common settings or from the font are never saved.
                XmlAttributeHelper.WriteAttribute(writer, "barHeight", _barHeight, DEFAULT_BAR_HEIGHT);
            }
            XmlAttributeHelper.WriteAttribute(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);
            XmlAttributeHelper.WriteAttribute(writer, "useCommonBarHeightSettings", _useCommonBarHeightSettings, true);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Shapes, patterns, colours and column IDs go through the public setters. Caches are
        /// therefore cleared, change events are raised, and out-of-range shape indices become 0.
        /// The three height fields are assigned directly: no clamp to 6–50 and no event.
        /// </summary>
        internal void Load(XmlNode node)
        {
            this.BarType = XmlAttributeHelper.ReadAttribute<BarType>(node, "barType", BarType.Undefined);
            this.BarShape = XmlAttributeHelper.ReadAttribute<BarShape>(node, "barShape", BarShape.None);
            this.BarPattern = XmlAttributeHelper.ReadAttribute<HatchPattern>(node, "barPattern", HatchPattern.Gradient);
            // An empty result means the attribute is absent. The colour then returns to its
            // default of black, matching Save, which omits black.
            string v = XmlAttributeHelper.ReadAttribute(node, "barColor", string.Empty);
            if (v.Length > 0)
            {
                this.BarColor = Util.ParseColor(v);
            }
            else
            {
                this.ResetBarColor();
            }
            this.StartShape = XmlAttributeHelper.ReadAttribute(node, "startShape", 0);
            this.StartPattern = XmlAttributeHelper.ReadAttribute<HatchPattern>(node, "startPattern", HatchPattern.Gradient);
            v = XmlAttributeHelper.ReadAttribute(node, "startColor", string.Empty);
            if (v.Length > 0)
            {
                this.StartColor = Util.ParseColor(v);
            }
            else
            {
                this.ResetStartColor();
            }
            this.EndShape = XmlAttributeHelper.ReadAttribute(node, "endShape", 0);
            this.EndPattern = XmlAttributeHelper.ReadAttribute<HatchPattern>(node, "endPattern", HatchPattern.Gradient);
            v = XmlAttributeHelper.ReadAttribute(node, "endColor", string.Empty);
            if (v.Length > 0)
            {
                this.EndColor = Util.ParseColor(v);
            }
            else
            {
                this.ResetEndColor();
            }
            this.LeftText1_ID = XmlAttributeHelper.ReadAttribute(node, "leftText1", 0);
            this.LeftText2_ID = XmlAttributeHelper.ReadAttribute(node, "leftText2", 0);
            this.RightText1_ID = XmlAttributeHelper.ReadAttribute(node, "rightText1", 0);
            this.RightText2_ID = XmlAttributeHelper.ReadAttribute(node, "rightText2", 0);
            this.TopText1_ID = XmlAttributeHelper.ReadAttribute(node, "topText1", 0);
            this.TopText2_ID = XmlAttributeHelper.ReadAttribute(node, "topText2", 0);
            this.BottomText1_ID = XmlAttributeHelper.ReadAttribute(node, "bottomText1", 0);
            this.BottomText2_ID = XmlAttributeHelper.ReadAttribute(node, "bottomText2", 0);
            this.CenterText1_ID = XmlAttributeHelper.ReadAttribute(node, "centerText1", 0);
            this.CenterText2_ID = XmlAttributeHelper.ReadAttribute(node, "centerText2", 0);
            _barHeight = XmlAttributeHelper.ReadAttribute(node, "barHeight", DEFAULT_BAR_HEIGHT);
            _adaptiveBarHeight = XmlAttributeHelper.ReadAttribute(node, "adaptiveBarHeight", false);
            _useCommonBarHeightSettings = XmlAttributeHelper.ReadAttribute(node, "useCommonBarHeightSettings", true);
        }

        /// <summary>
        /// Gets the RenvaLin control associated with this BarStyle.
        /// </summary>
        /// <remarks>
        /// <b>View</b> property returns the current <see cref="RenvaLin"/> object hosting the <b>BarStyle</b> collection of which this object is a member.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenvaLin View { get { return _view; } }

        /// <summary>
        /// The view supplies column lookup, the common bar height settings and the font used for
        /// the adaptive height.
        /// </summary>
        internal void SetView(RenvaLin view)
        {
            _view = view;
        }

#region BarShape

        /// <summary>
        /// Gets or sets a value representing the target <see cref="BarType"/> for the style.
        /// </summary>
        /// <remarks>
        /// If the <b>BarType</b> is undefined then the style can be applied to any bar.
        /// </remarks>
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.BarType", "Specifies the target bar type for the Style.")]
        [DefaultValue(BarType.Undefined)]
        public BarType BarType
        {
            get { return _barType; }
            set {
                // BarType does not affect the cached images, so no cache is cleared.
                if (_barType != value)
                {
                    _barType = value;
                    RaisePropertyChanged("BarType");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the shape of the bar.
        /// </summary>
        /// <remarks>
        /// The visual representation of the shape lets the user decide which bar style is which, so please pay attention when you are assigning shape indices on your own.
        /// </remarks>
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.BarShape", "Specifies the shape of the bar.")]
        [DefaultValue(BarShape.None)]
        public BarShape BarShape
        {
            get { return _barShape; }
            set {
                if (_barShape != value)
                {
                    _barShape = value;
                    // Clearing the cache makes the next draw rebuild the body with the new shape.
                    ClearBarImage();
                    RaisePropertyChanged("BarShape");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies <see cref="System.Drawing.Drawing2D.HatchStyle"/> used for filling the <see cref="Task"/> bar. 
        /// </summary> 
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.BarPattern", "Specifies the hatch style used for filling the bar.")]
        [DefaultValue(HatchPattern.Gradient)]
        public HatchPattern BarPattern
        {
            get { return _barPattern; }
            set {
                if (_barPattern != value)
                {
                    _barPattern = value;
                    ClearBarImage();
                    RaisePropertyChanged("BarPattern");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies a background color for <see cref="Task"/> bar. 
        /// </summary>
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.BarColor", "Specifies the background color for the bar.")]
        public Color BarColor
        {
            get { return _barColor; }
            set {
                if (_barColor != value)
                {
                    _barColor = value;
                    ClearBarImage();
                    RaisePropertyChanged("BarColor");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeBarColor() { return BarColor != Color.Black; }
        /// <summary>
        /// Resets the BarColor property value to its default value. 
        /// </summary>
        public void ResetBarColor() { BarColor = Color.Black; }

        /// <summary>
        /// Gets or sets a value that specifies the shape index for bar start.
        /// </summary> 
        /// <remarks>
        /// The visual representation of the shape lets the user decide which bar style is which, so please pay attention when you are assigning shape indices on your
        /// own.
        /// </remarks> 
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.StartShape", "Specifies the shape for the bar start.")]
        [DefaultValue(0)]
        [Editor(typeof(ShapeEditor), typeof(UITypeEditor))]
        public int StartShape
        {
            get { return _startShape; }
            set {
                // Valid shape indices are 0–25, where 0 means no marker. Any other value, such as
                // -1 or 30, becomes 0. The index selects a preset shape bitmap.
                if (value < 0 || value >= 26) value = 0;
                if (_startShape != value)
                {
                    _startShape = value;
                    ClearStartImage();
                    RaisePropertyChanged("StartShape");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies <see cref="System.Drawing.Drawing2D.HatchStyle"/> used for filling the shape at the bar start.
        /// </summary> 
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.StartPattern", "Specifies the hatch style used for filling the shape at the bar start.")]
        [DefaultValue(HatchPattern.Gradient)]
        public HatchPattern StartPattern
        {
            get { return _startPattern; }
            set {
                if (_startPattern != value)
                {
                    _startPattern = value;
                    ClearStartImage();
                    RaisePropertyChanged("StartPattern");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies a background color for drawing a shape at the bar start. 
        /// </summary>
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.StartColor", "Specifies the background color for the shape at the bar start.")]
        public Color StartColor
        {
            get { return _startColor; }
            set {
                if (_startColor != value)
                {
                    _startColor = value;
                    ClearStartImage();
                    RaisePropertyChanged("StartColor");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeStartColor() { return StartColor != Color.Black; }
        /// <summary>   
        /// Resets the StartColor property value to its default value.   
        /// </summary>    
        public void ResetStartColor() { StartColor = Color.Black; }

        /// <summary>
        /// Gets or sets a value that specifies the shape index for bar end.
        /// </summary>
        /// <remarks>
        /// The visual representation of the shape lets the user decide which bar style is which, so please pay attention when you are assigning shape indices on your
        /// own.
        /// </remarks>        
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.EndShape", "Specifies the shape for the bar end.")]
        [DefaultValue(0)]
        [Editor(typeof(ShapeEditor), typeof(UITypeEditor))]
        public int EndShape
        {
            get { return _endShape; }
            set {
                // Same 0–25 rule as StartShape, where 0 means no end marker.
                if (value < 0 || value >= 26) value = 0;
                if (_endShape != value)
                {
                    _endShape = value;
                    ClearEndImage();
                    RaisePropertyChanged("EndShape");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies <see cref="System.Drawing.Drawing2D.HatchStyle"/> used for drawing a shape at the bar end.
        /// </summary> 
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.EndPattern", "Specifies the hatch style used for filling the shape at the bar end.")]
        [DefaultValue(HatchPattern.Gradient)]
        public HatchPattern EndPattern
        {
            get { return _endPattern; }
            set {
                if (_endPattern != value)
                {
                    _endPattern = value;
                    ClearEndImage();
                    RaisePropertyChanged("EndPattern");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies a background color for drawing a shape at the bar end.
        /// </summary>
        [C1Category("BarShape", "Bar Shape")]
        [C1Description("BarStyle.EndColor", "Specifies the background color for the shape at the bar end.")]
        public Color EndColor
        {
            get { return _endColor; }
            set {
                if (_endColor != value)
                {
                    _endColor = value;
                    ClearEndImage();
                    RaisePropertyChanged("EndColor");
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeEndColor() { return EndColor != Color.Black; }
        /// <summary>
        /// Resets the EndColor property value to its default value.   
        /// </summary> 
        public void ResetEndColor() { EndColor = Color.Black; }

#endregion BarShape

#region Text1

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="LeftText1"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int LeftText1_ID
        {
            get { return _leftText1_ID; }
            set {
                if (_leftText1_ID != value)
                {
                    _leftText1_ID = value;
                    // The event carries the column property's name rather than the ID's, so
                    // listeners bound to LeftText1 see the change.
                    RaisePropertyChanged("LeftText1");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column displayed to the left of the bar.
        /// </summary>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.LeftText1", "Specifies the column displayed to the left of the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn LeftText1
        {
            get
            {
                return Util.GetColumnByID(_leftText1_ID, _view);
            }
            set
            {
                // A null column is stored as ID 0, the same as the default.
                int newValue = value == null ? 0 : value.ID;
                // The ID is assigned through its property descriptor, so the ID setter runs
                // exactly as a property-grid edit would, including its change event.
                if (_leftText1_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("LeftText1_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Represents the Id of the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/> has the 
        ///<see cref="BarText.Left"/> and <see cref="BarType.FinishOnly"/> values.
        ///Please note that by default the RenvaLin should be large enough to display any other text.
        ///If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary>
        /// <seealso cref="BottomText1_ID"/>
        [DefaultValue(0), Browsable(false)]
        public int LeftText2_ID
        {
            get { return _leftText2_ID; }
            set {
                if (_leftText2_ID != value)
                {
                    _leftText2_ID = value;
                    RaisePropertyChanged("LeftText2");
                }
            }
        }

        /// <summary>
        /// Represents the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/> has the 
        /// <see cref="BarText.Left"/> and <see cref="BarType.FinishOnly"/> values.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis.  
        /// </summary> 
        /// <seealso cref="BottomText1"/>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.LeftText2", "Specifies the second column displayed to the left of the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn LeftText2
        {
            get { return Util.GetColumnByID(_leftText2_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_leftText2_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("LeftText2_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="RightText1"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int RightText1_ID
        {
            get { return _rightText1_ID; }
            set {
                if (_rightText1_ID != value)
                {
                    _rightText1_ID = value;
                    RaisePropertyChanged("RightText1");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column displayed to the right of the bar.
        /// </summary>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.RightText1", "Specifies the column displayed to the right of the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn RightText1
        {
            get { return Util.GetColumnByID(_rightText1_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_rightText1_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("RightText1_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Represents the Id of the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/> has the 
        /// <see cref="BarText.Right"/> and <see cref="BarType.Default"/> values.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary> 
        /// <seealso cref="BottomText1_ID"/>
        [DefaultValue(0), Browsable(false)]
        public int RightText2_ID
        {
            get { return _rightText2_ID; }
            set {
                if (_rightText2_ID != value)
                {
                    _rightText2_ID = value;

                    RaisePropertyChanged("RightText2");
                }
            }
        }

        /// <summary>
        /// Represents the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/> has the 
        /// <see cref="BarText.Right"/> and <see cref="BarType.Default"/> values.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis.  
        /// </summary> 
        /// <seealso cref="BottomText1"/>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.RightText2", "Specifies the second column displayed to the right of the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn RightText2
        {
            get { return Util.GetColumnByID(_rightText2_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_rightText2_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("RightText2_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="TopText1"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int TopText1_ID
        {
            get { return _topText1_ID; }
            set {
                if (_topText1_ID != value)
                {
                    _topText1_ID = value;
                    RaisePropertyChanged("TopText1");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column displayed above the bar.
        /// </summary>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.TopText1", "Specifies the column displayed above the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn TopText1
        {
            get { return Util.GetColumnByID(_topText1_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_topText1_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("TopText1_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Represents the Id of the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/>
        /// <see cref="BarText.Top"/> value.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary> 
        /// <seealso cref="BottomText1_ID"/>
        [DefaultValue(0), Browsable(false)]
        public int TopText2_ID
        {
            get { return _topText2_ID; }
            set {
                if (_topText2_ID != value)
                {
                    _topText2_ID = value;
                    RaisePropertyChanged("TopText2");
                }
            }
        }

        /// <summary>
        /// Represents the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/>
        /// <see cref="BarText.Top"/> value.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis.  
        /// </summary> 
        /// <seealso cref="BottomText1"/>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.TopText2", "Specifies the second column displayed above the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn TopText2
        {
            get { return Util.GetColumnByID(_topText2_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_topText2_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("TopText2_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="BottomText1"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int BottomText1_ID
        {
            get { return _bottomText1_ID; }
            set {
                if (_bottomText1_ID != value)
                {
                    _bottomText1_ID = value;
                    RaisePropertyChanged("BottomText1");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column displayed below the bar.
        /// </summary>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.BottomText1", "Specifies the column displayed below the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn BottomText1
        {
            get { return Util.GetColumnByID(_bottomText1_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_bottomText1_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("BottomText1_ID", false).SetValue(this, newValue);

            }
        }

        /// <summary>
        /// Represents the Id of the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/>
        /// <see cref="BarText.Bottom"/> value.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary> 
        [DefaultValue(0), Browsable(false)]
        public int BottomText2_ID
        {
            get { return _bottomText2_ID; }
            set {
                if (_bottomText2_ID != value)
                {
                    _bottomText2_ID = value;
                    RaisePropertyChanged("BottomText2");
                }
            }
        }

        /// <summary>
        /// Represents the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/>
        /// <see cref="BarText.Bottom"/> value.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary> 
        /// <seealso cref="BottomText1"/>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.BottomText2", "Specifies the second column displayed below the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn BottomText2
        {
            get { return Util.GetColumnByID(_bottomText2_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_bottomText2_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("BottomText2_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="CenterText1"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int CenterText1_ID
        {
            get { return _centerText1_ID; }
            set {
                if (_centerText1_ID != value)
                {
                    _centerText1_ID = value;
                    RaisePropertyChanged("CenterText1");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column displayed inside the bar.
        /// Please note that by default the RenvaLin should be large enough to display any other text.
        /// If the <see cref="Column.Width"/> is not enough to display the text it is cut off without any ellipsis. 
        /// </summary> 
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.CenterText1", "Specifies the column displayed inside the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn CenterText1
        {
            get { return Util.GetColumnByID(_centerText1_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_centerText1_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("CenterText1_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value representing the column ID to obtain the <see cref="CenterText2"/> from.
        /// </summary>
        [DefaultValue(0), Browsable(false)]
        public int CenterText2_ID
        {
            get { return _centerText2_ID; }
            set {
                if (_centerText2_ID != value)
                {
                    _centerText2_ID = value;
                    RaisePropertyChanged("CenterText2");
                }
            }
        }

        /// <summary>
        /// Represents the Column which will be shown when <see cref="RenvaLin.DisplayBarText"/>
        /// <see cref="BarText.Center"/> value.
        /// </summary> 
        /// <seealso cref="CenterText1"/>
        [C1Category("BarText", "Bar Text")]
        [C1Description("BarStyle.CenterText2", "Specifies the second column displayed inside the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnPropertyConverter))]
        [DefaultValue(null)]
        public BaseColumn CenterText2
        {
            get { return Util.GetColumnByID(_centerText2_ID, _view); }
            set
            {
                int newValue = value == null ? 0 : value.ID;
                if (_centerText2_ID != newValue)
                    TypeDescriptor.GetProperties(this).Find("CenterText2_ID", false).SetValue(this, newValue);
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the height of task bar.
        /// </summary>
        /// <remarks>
        /// This property will be ignored if <see cref="UseCommonBarHeightSettings"/> = true.
        /// When <see cref="AdaptiveBarHeight"/> = true actual bar height is defined by current font size 
        /// and <see cref="BarHeight"/> property is not used.
        /// </remarks>
        [C1Description("BarStyle.BarHeight", "Gets or sets the height of task bar.")]
        public int BarHeight
        {
            // This is calculation of height of the task bar according to the BarStyle settings.
            // BarHeight is defined by 3 factors:
            // 1) UseCommonBarHeightSettings - when set to true all BarStyle's use the common _view.BarHeight property
            //    to define the task bar heights, otherwise they use BarHeight/AdaptiveBarHeight properies from style setting.
            // 2) AdaptiveBarHeight - when this property set to true task bar height is automatically adapted to current RenvaLin font
            // 3) BarHeight - default value or value taken from common settings (DEFAULT_BAR_HEIGHT * FontSizeFactor) 
            get
            {
                // Precedence: common settings first, then the adaptive height, then the style's
                // own value. Example for the adaptive height: a font 26 px tall with a default
                // font 13 px tall gives 26 / 13 × 11 = 22. Without a view, common settings fall
                // back to 11, and the adaptive height is not used.
                if (UseCommonBarHeightSettings)
                    return _view == null ? DEFAULT_BAR_HEIGHT : _view.BarHeight;
                if (AdaptiveBarHeight && _view != null)
                    return (int)Math.Round((float)_view.Font.Height / Control.DefaultFont.Height * DEFAULT_BAR_HEIGHT);
                return _barHeight;
            }
            // Stored values are clamped to 6–50, so 3 becomes 6 and 80 becomes 50. The value is
            // stored even while the common or adaptive settings make the getter ignore it. No
            // event is raised and no cache is cleared here; the draw paths detect the new height
            // by comparing image heights.
            set { _barHeight = value < 6 ? 6 : value > 50 ? 50 : value; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeBarHeight() { return _barHeight != DEFAULT_BAR_HEIGHT; }

        /// <summary>
        /// Gets or sets whether the bar height will be adapted according to C1GantView Font.
        /// </summary>
        /// <remarks>
        /// This property will be ignored if <see cref="UseCommonBarHeightSettings"/> = true.
        /// When <see cref="BarHeight"/> property is adaptive the <see cref="BarHeight"/> is not used.
        /// </remarks>
        [C1Description("BarStyle.BarHeightAdaptive", "Gets or sets whether the bar height will be adapted according to C1GantView Font.")]
        [DefaultValue(false)]
        public bool AdaptiveBarHeight
        {
            get {
                // Under common settings the view's value applies, and a style without a view
                // reports false.
                if (UseCommonBarHeightSettings)
                    return _view != null && _view.AdaptiveBarHeight;
                return _adaptiveBarHeight; }
            set { _adaptiveBarHeight = value; }
        }

        /// <summary>
        /// Gets or sets whether the common layout bar height settings will be used.
        /// </summary>
        /// <remarks>
        /// When this property is set to true all barstyles will use the common <see cref="RenvaLin.BarHeight"/> and <see cref="RenvaLin.AdaptiveBarHeight"/> proper values
        /// this property of bar style will be ignored.
        /// </remarks>
        [C1Description("BarStyle.UseCommonBarHeightSettings", "Gets or sets whether the common layout bar height settings will be used.")]
        [DefaultValue(true)]
        public bool UseCommonBarHeightSettings
        {
            get { return _useCommonBarHeightSettings; }
            // No change event is raised. A redraw picks up the new height through the image height
            // checks.
            set { _useCommonBarHeightSettings = value; }
        }

#endregion Text1

        /// <summary>
        /// Occurs when a property has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> instance that contains the event data.</param>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(
                new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Preview image, 110 px wide and BarHeight + 4 tall, on white. The caller owns the bitmap.
        /// </summary>
        internal Image GetSamplePattern()
        {
            Rectangle rect = new Rectangle(0, 0, 110, this.BarHeight + 4);
            Bitmap bmp = new Bitmap(
                rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // An inset of 5 px per side leaves room for markers that Draw pushes outside the
                // bar. Deadline uses 10. FinishOnly narrows the bar to 16 before the inset.
                // Examples at BarHeight 11: the image is 110 × 15 and the bar rectangle is (5, 1,
                // 100, 11). Deadline gives (10, 1, 90, 11). FinishOnly gives a width of 6.
                int offset = 5;
                if (this.BarType == BarType.Deadline) offset += 5;
                else if (this.BarType == BarType.FinishOnly) rect.Width = 16;

                rect.Y += 1;
                rect.Height -= 4;
                rect.X += offset;
                rect.Width -= offset * 2;
                // With sample set to true, milestone types are drawn with the regular marker
                // placement.
                this.Draw(g, rect, false);
            }
            return bmp;
        }

        /// <summary>
        /// Flags, so both markers can be reported at once (value 3).
        /// </summary>
        [Flags]
        internal enum RightLeftSet
        {
            None = 0,
            Right = 1,
            Left = 2,
        }

        /// <summary>
        /// Works out where the start and end markers go and widens r so that it covers them. It
        /// returns which markers should be drawn. xLeft and xRight stay -1 for a marker that is
        /// absent. A marker is skipped when its shape index is 0 or its colour is empty. The marker
        /// images are built here if needed, so this must run before Draw uses _startImage or
        /// _endImage.
        /// </summary>
        internal RightLeftSet InflateTaskRectangleByShapes(bool sample, out int xLeft, out int xRight, ref Rectangle r)
        {
            var startShape = this.StartShape;
            xLeft = xRight = -1;
            var rightLeftSet = RightLeftSet.None;
            if (startShape != 0)
            {
                if (!this.StartColor.IsEmpty)
                {
                    // Marker images are scaled to BarHeight. When the height changes (through the
                    // common settings, the font, or the clamp), the cached image no longer matches
                    // and is rebuilt here.
                    if (_startImage == null || _startImage.Height != this.BarHeight)
                    {
                        _startImage = PrepareShapeImage(startShape, this.StartPattern, this.StartColor);
                    }

                    xLeft = r.X;
                    // Milestones outside a sample keep the marker at r.X and do not widen r. The
                    // sample preview always uses the regular bar placement.
                    if (sample || !(this._barType == BarType.Milestone ||
                        this._barType == BarType.DurationOnlyMilestone))
                    {
                        // Start marker placement. Shapes 21 and 23 begin at the bar's left edge
                        // and sit inside the bar, so nothing shifts. Shapes 22 and 24 sit wholly
                        // to the left of the bar. Every other shape is centred on the edge.
                        // Example with r.X 100, width 50 and a 12 px marker: a centred shape gives
                        // xLeft 94 and r becomes (94, width 56); shape 22 gives xLeft 88 and r
                        // becomes (88, width 62).
                        switch (startShape)
                        {
                            case 23:
                            case 21: //cir right and then standard
                                break;
                            default:
                                if (startShape == 22 || startShape == 24) //0cir left
                                {
                                    int sw = _startImage.Width;
                                    xLeft -= sw;
                                    r.Width += sw;
                                    r.X = r.X - sw;
                                }
                                else     //half
                                {
                                    // Half width rounds down for odd widths. A 13 px marker shifts
                                    // by 6.
                                    int wh = _startImage.Width >> 1;
                                    xLeft -= wh;
                                    r.Width += wh;
                                    r.X = r.X - wh;
                                }
                                break;
                        }
                    }
                    rightLeftSet |= RightLeftSet.Left;
                }
            }

            var endShape = this.EndShape;
            if (endShape != 0)
            {
                if (!this.EndColor.IsEmpty)
                {
                    if (_endImage == null || _endImage.Height != this.BarHeight)
                    {
                        _endImage = PrepareShapeImage(endShape, this.EndPattern, this.EndColor);
                    }

                    xRight = r.Right;
                    // A milestone end marker is drawn from the bar's left edge, and r shrinks or
                    // grows to exactly the marker width.
                    if (!sample && (this._barType == BarType.Milestone ||
                        this._barType == BarType.DurationOnlyMilestone))
                    {
                        xRight = r.Left;
                        r.Width = _endImage.Width;
                    }
                    else if (endShape == 21 || endShape == 23)
                    {
                        r.Width += _endImage.Width;
                    }
                    else if (endShape == 22 || endShape == 24)
                    {
                        xRight -= _endImage.Width;
                    }
                    else
                    {
                        xRight -= _endImage.Width >> 1;
                        r.Width += _endImage.Width >> 1;
                    }
                    rightLeftSet |= RightLeftSet.Right;
                }
            }
            return rightLeftSet;
        }

        /// <summary>
        /// The body is drawn into the caller's r before the markers widen it, so the markers paint
        /// over the body ends. Returns r widened to include the markers.
        /// </summary>
        internal Rectangle Draw(Graphics g, Rectangle r, bool sample, float opacity = 1.0f)
        {
            // A zero or negative width skips the body only. The markers are still placed and
            // drawn.
            if (r.Width > 0)
            {
                if (this.BarShape != BarShape.None)
                {
                    if (!this.BarColor.IsEmpty)
                    {
                        switch (this.BarPattern)
                        {
                            case HatchPattern.Gradient:
                            case HatchPattern.None:
                            case HatchPattern.SolidBrush:
                                //  use image
                                if (_barImage == null || _barImage.Height != this.BarHeight)
                                {
                                    PrepareBarImage();
                                }
                                DrawStretched(g, r);
                                break;
                            default: // Hatch styles
                                // use image, too
                                // First create a temporary bitmap draw gdi hatched shape into the bitmap
                                DrawHatchedImage(g, r);
                                break;
                        }
                    }
                }
            }

            RightLeftSet rightLeftSet;
            int xLeft;
            int xRight;
            rightLeftSet = InflateTaskRectangleByShapes(sample, out xLeft, out  xRight, ref r);

            // Predefined bar shapes (left and right handles)
            if (opacity == 1.0f)
            {
                if (rightLeftSet.HasFlag(RightLeftSet.Left))
                {
                    g.DrawImage(_startImage, xLeft, r.Y);
                }

                if (rightLeftSet.HasFlag(RightLeftSet.Right))
                {
                    g.DrawImage(_endImage, xRight, r.Y);
                }
            }
            else
            {
                if (rightLeftSet.HasFlag(RightLeftSet.Left))
                {
                    using (var image = SetOpacity(_startImage, opacity))
                    {
                        g.DrawImage(image, xLeft, r.Y);
                    }
                }
                if (rightLeftSet.HasFlag(RightLeftSet.Right))
                {
                    using (var image = SetOpacity(_endImage, opacity))
                    {
                        g.DrawImage(image, xRight, r.Y);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Matrix33 scales the alpha channel. An opacity of 0.5 halves every pixel's alpha. A null
        /// image gives null. The caller must dispose the returned bitmap.
        /// </summary>
        internal static Image SetOpacity(Image image, float opacity)
        {
            if (image == null)
                return null;

            var colorMatrix = new ColorMatrix();
            colorMatrix.Matrix33 = opacity;
            var imageAtts = new ImageAttributes();
            imageAtts.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            var bitmap = new Bitmap(image.Width, image.Height);
            using (var graph = Graphics.FromImage(bitmap))
            {
                graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graph.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
                    0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAtts);
            }
            return bitmap;
        }

        /// <summary>
        /// Computes the horizontal extent that the bar plus its markers will occupy, without
        /// changing rect. It mirrors the placement rules in InflateTaskRectangleByShapes, so a
        /// change to one set of rules must be made in both. The vertical position and height are
        /// kept from rect.
        /// </summary>
        internal Rectangle GetBarStyleContainerRectangle(Rectangle rect)
        {
            int left = rect.X;
            int right = rect.Right;
            if (rect.Width > 0 && this.BarShape != BarShape.None)
            {
                if (!this.BarColor.IsEmpty)
                {
                    switch (this.BarPattern)
                    {
                        case HatchPattern.Gradient:
                        case HatchPattern.None:
                        case HatchPattern.SolidBrush:
                            if (_barImage == null || _barImage.Height != this.BarHeight)
                            {
                                PrepareBarImage();
                            }
                            break;
                    }
                }
            }
            var shapeIndex = this.StartShape;
            if (shapeIndex != 0)
            {
                if (!this.StartColor.IsEmpty)
                {
                    if (_startImage == null)
                    {
                        _startImage = PrepareShapeImage(shapeIndex, this.StartPattern, this.StartColor);
                    }
                    int w = _startImage.Width;
                    if (!(this._barType == BarType.Milestone ||
                this._barType == BarType.DurationOnlyMilestone))
                    {
                        switch (shapeIndex)
                        {
                            case 23:
                            case 21: //cir right and then standard
                                // Shapes 21 and 23 lie inside the bar start. For a bar narrower
                                // than the marker, right is pushed out to the marker's end.
                                // Example: X 100, width 4, marker 12 gives right 112.
                                right = Math.Max(right, rect.X + w);
                                break;
                            default:
                                if (shapeIndex == 22 || shapeIndex == 24) //0cir left
                                {
                                    left -= w;
                                    right = Math.Max(right, left + w);
                                }
                                else     //half
                                {
                                    int wh = w >> 1;
                                    left -= wh;
                                    right = Math.Max(right, left + w);
                                }
                                break;
                        }
                    }
                }
            }
            shapeIndex = this.EndShape;
            if (shapeIndex != 0)
            {
                if (!this.EndColor.IsEmpty)
                {
                    // END
                    if (_endImage == null)
                    {
                        _endImage = PrepareShapeImage(shapeIndex, this.EndPattern, this.EndColor);
                    }
                    int w = _endImage.Width;
                    if (this._barType == BarType.Milestone ||
                        this._barType == BarType.DurationOnlyMilestone)
                    {
                        // A milestone's end marker starts at rect.X, so only its width beyond
                        // rect.X matters.
                        right = Math.Max(right, rect.X + w);
                    }
                    else
                    {
                        switch (shapeIndex)
                        {
                            case 21:
                            case 23:
                                right = Math.Max(right, rect.Right + w);
                                break;
                            default:
                                if (shapeIndex == 22 || shapeIndex == 24)
                                {
                                    // Shapes 22 and 24 end at rect.Right. On a bar narrower than
                                    // the marker, the marker starts left of rect.X, so left can
                                    // move.
                                    left = Math.Min(left, rect.Right - w);
                                }
                                else     //half
                                {
                                    int wh = w >> 1;
                                    left = Math.Min(left, rect.Right - wh);
                                    // A centred end marker reaches half its width past rect.Right.
                                    // For odd widths the outer half is the larger one. With a 13
                                    // px marker it reaches rect.Right + 7.
                                    right = Math.Max(right, ((rect.Right + w) - wh));
                                }
                                break;
                        }
                    }
                }
            }
            return new Rectangle(left, rect.Y, right - left, rect.Height);
        }

        /// <summary>
        /// Builds a marker bitmap in layers: the fill colour, then the outer preset outline, then
        /// an optional white pattern clipped to the inner area, and finally magenta cut to
        /// transparent. The result is scaled to BarHeight, with its width scaled in proportion by
        /// AdjustWidth. The caller owns the returned bitmap, and shapeIndex must be a valid index
        /// into the preset arrays.
        /// </summary>
        private Bitmap PrepareShapeImage(int shapeIndex, HatchPattern pattern, Color color)
        {
            // Construct:
            // 1) Create filled rectangle as solid background color image.
            // 2) Draw a hatched shape to the temporary bitmap in white color.
            // 3) Replace white shape color with barColor.
            Bitmap outer_alias = Preset.OuterShapes[shapeIndex];
            int w = outer_alias.Width;   //sample width
            int h = outer_alias.Height;
            Bitmap single = new Bitmap(w, h, PixelFormat.Format32bppArgb);

            //some of shapes (only cir) inner is not used (white only), but to make image is needed 2 layers (for pattern)
            if (shapeIndex == 23 ||
                    shapeIndex == 24)
            {
                Util.WhiteToColor(single, outer_alias, color);
                Bitmap re = AdjustBitmap(single, AdjustWidth(single.Width), BarHeight);
                single.Dispose();
                return re;
            }
            // A solid marker needs no inner layer. The outer preset's magenta becomes transparent
            // and the rest takes the marker colour.
            if (pattern == HatchPattern.SolidBrush)
            {
                Util.MagentaToTransparent(single, outer_alias, color);
                Bitmap re = AdjustBitmap(single, AdjustWidth(single.Width), BarHeight);
                single.Dispose();
                return re;
            }

            Graphics g;
            //just img - no glad but text pattern - use inner part from preset
            Bitmap inner_alias = null;
            // Gradient has no inner layer. The outer preset alone, drawn over the fill colour,
            // gives the shading.
            if (pattern != HatchPattern.Gradient)
            {
                Bitmap inner = Preset.InnerShapes[shapeIndex]; //images for text patterns (pure black=white and magenta=transparent)
                inner_alias = new Bitmap(//inner magenta frame
                    w, h, PixelFormat.Format32bppArgb);

                // None fills the inner area with plain white. Every other pattern fills it with a
                // white hatch on transparent and then cuts it to the inner shape.
                if ((int)pattern == (int)HatchPattern.None)
                {
                    Util.MagentaToTransparent(inner_alias, inner, Color.White);  // inner as alias
                }
                else
                {
                    g = Graphics.FromImage(inner_alias);
                    g.Clear(Color.Transparent);
                    System.Drawing.Drawing2D.HatchBrush br = new System.Drawing.Drawing2D.HatchBrush(
                        Util.PatternToHatchStyle(pattern), Color.Transparent, Color.White);
                    g.FillRectangle(br, 0, 0, w, h);
                    br.Dispose(); g.Dispose();
                    Util.MagentaToTransparent(inner_alias, inner); //only magenta->transparent KEEP WHITE!
                }
            }
            // The order matters. The colour fill must come first so the preset's non-magenta
            // pixels and the white pattern are drawn over it. The magenta cut must come last,
            // otherwise the area outside the shape would keep the fill colour.
            g = Graphics.FromImage(single);
            g.Clear(color);
            g.DrawImage(outer_alias, 0, 0);
            if (inner_alias != null)
            {
                g.DrawImage(inner_alias, 0, 0);
                inner_alias.Dispose();
            }
            g.Dispose();

            Util.MagentaToTransparent(single, outer_alias); //only magenta->transparent KEEP WHITE!

            Bitmap result = AdjustBitmap(single, AdjustWidth(single.Width), BarHeight);
            single.Dispose();
            return result;
        }

        /// <remarks>
        /// 11 is default height, others are corrected and it is the source to produce corrected width.
        /// </remarks>
        internal int AdjustWidth(float width)
        {
            // Preset bitmaps are drawn for a height of 11, so widths scale by BarHeight / 11.
            // Example: width 12 at BarHeight 16 gives round(17.45) = 17.
            return (int)Math.Round(width * BarHeight / DEFAULT_BAR_HEIGHT);
        }

        /// <summary>
        /// Three-slice draw. Up to 12 px at each end are copied unscaled so the rounded ends keep
        /// their shape, and only the middle is stretched. Examples: width 100 gives 12 + 76 + 12;
        /// width 15 gives 7 + 0 + 8; widths of 24 or less have no middle.
        /// </summary>
        private void DrawStretched(Graphics g, Rectangle r)
        {
            int wFull = r.Width;
            int wLeft = Math.Min(wFull >> 1, BARIMAGE_WIDTH_CORNERS);
            int wRight = Math.Min(wFull - (wFull >> 1), BARIMAGE_WIDTH_CORNERS);
            int wMid = wFull > 24 ? wFull - 2 * BARIMAGE_WIDTH_CORNERS : 0;
            Image img = _barImage;  //w=24 resampled previously
            Rectangle dest = new Rectangle(r.X, r.Y, wLeft, r.Height);
            Rectangle src = new Rectangle(0, 0, wLeft, r.Height);
            if (wLeft > 0)
            {
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
            if (wRight > 0)
            {
                dest.X = r.Right - wRight;
                dest.Width = wRight;
                src.X = img.Width - wRight + 1;
                src.Width = wRight;
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
            if (wMid > 0)
            {
                dest.X = r.X + wLeft;
                dest.Width = wMid;
                src.X = wLeft;
                src.Width = img.Width - wLeft - wRight;
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
        }
        /// <summary>
        /// Builds the cached body image for the Gradient, None and SolidBrush patterns. Only the
        /// height is scaled to BarHeight. The width stays at the preset width, because
        /// DrawStretched supplies the horizontal stretch. The cache stays valid until a colour,
        /// pattern or shape change clears it, or the height no longer matches.
        /// </summary>
        private void PrepareBarImage()
        {
            Bitmap outer = Preset.OuterBars[(int)this.BarShape];
            int w = outer.Width;
            int h = outer.Height;
            Bitmap temp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            if (this.BarPattern == HatchPattern.SolidBrush)
            {
                Util.MagentaToTransparent(temp, outer, this.BarColor);
            }
            else
            {
                Bitmap inner_alias = null;
                // Only None adds the white inner layer. Gradient relies on the outer preset alone.
                if ((int)this.BarPattern == (int)HatchPattern.None)
                {
                    Bitmap inner = Preset.InnerBars[(int)this.BarShape];
                    inner_alias = new Bitmap(//inner magenta frame
                        w, h, PixelFormat.Format32bppArgb);
                    Util.MagentaToTransparent(inner_alias, inner, Color.White);
                }
                Graphics g = Graphics.FromImage(temp);
                g.Clear(this.BarColor);
                g.DrawImage(outer, 0, 0);
                if (inner_alias != null)
                {
                    g.DrawImage(inner_alias, 0, 0);
                    inner_alias.Dispose();
                }
                g.Dispose();
                // Magenta is cut after the composition. The fill was painted over the whole
                // bitmap, so this step restores transparency outside the bar outline.
                Util.MagentaToTransparent(temp, outer);
            }

            _barImage = AdjustBitmap(temp, w, this.BarHeight);
            temp.Dispose();
        }
        /// <summary>
        /// Always returns a new bitmap owned by the caller, even when no scaling is needed. Callers
        /// can therefore dispose the source unconditionally.
        /// </summary>
        private Bitmap AdjustBitmap(Bitmap bmp, int w, int h)
        {
            // Height governs the image (w=24 for corners, 3 for middle).
            if (h == bmp.Height && w == bmp.Width)
            {
                return (Bitmap)bmp.Clone();
            }
            else
            {
                Bitmap res = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(res))
                {
                    g.DrawImage(bmp, 0, 0, w, h);
                }
                return res;
            }
        }
        /// <summary>
        /// Hatched bodies are not cached. A new image is composed on every draw, in two passes that
        /// reuse one buffer: the coloured background cut to the outer shape, then the white hatch
        /// cut to the inner shape. The buffer has the preset's height and is scaled to r.Height
        /// when drawn.
        /// </summary>
        private void DrawHatchedImage(Graphics g, Rectangle r)
        {
            int w = r.Width;
            int h = r.Height;
            Bitmap bmp = StretchToWidth(Preset.OuterBars[(int)this.BarShape], w);
            using (Bitmap res = new Bitmap(w, bmp.Height, PixelFormat.Format32bppArgb))
            {
                #region Background color stuff
                using (Graphics backgroundGraphics = Graphics.FromImage(res))
                {
                    backgroundGraphics.Clear(this.BarColor);
                    backgroundGraphics.DrawImage(bmp, 0, 0);
                }
                Util.MagentaToTransparent(res, bmp);
                using (var backgroundBmp = AdjustBitmap(res, w, h))
                {
                    g.DrawImage(backgroundBmp, r.X, r.Y);
                }
                bmp.Dispose();
                #endregion

                #region Pattern Stuff
                using (bmp = StretchToWidth(Preset.InnerBars[(int)this.BarShape], w))
                {
                    using (Graphics hatchGraphics = Graphics.FromImage(res))
                    {
                        // The buffer still holds the background pass, so it must be cleared before
                        // the hatch is drawn into it.
                        hatchGraphics.Clear(Color.Transparent);
                        System.Drawing.Drawing2D.HatchBrush hatchBrush = new System.Drawing.Drawing2D.HatchBrush(
                            Util.PatternToHatchStyle(this.BarPattern), Color.Transparent, Color.White);
                        hatchGraphics.FillRectangle(hatchBrush, 0, 0, w, h);

                        hatchBrush.Dispose();
                    }

                    // This strange line about inner magenta converted to coretr color,
                    // is because of the fact, that the single solid colored image
                    // provide subsequent drawImage has to be drawn into the temporary bitmap.
                    // On the other hand hatched pattern buffering must be based only on a alpha info.
                    Util.MagentaToTransparent(res, bmp);
                    using (Bitmap hatchBitmap = AdjustBitmap(res, w, h))
                    {
                        g.DrawImage(hatchBitmap, r.X, r.Y);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Same slicing as DrawStretched, but into a new transparent bitmap of width w and the
        /// source height. The caller must dispose the result.
        /// </summary>
        private Bitmap StretchToWidth(Bitmap img, int w)
        {
            Bitmap res = new Bitmap(w, img.Height, PixelFormat.Format32bppArgb);
            int wLeft = Math.Min(w >> 1, BARIMAGE_WIDTH_CORNERS); //<12
            int wRight = Math.Min(w - (w >> 1), BARIMAGE_WIDTH_CORNERS); //<12
            int wMid = w > 24 ? w - 2 * BARIMAGE_WIDTH_CORNERS : 0;
            Rectangle dest = new Rectangle(0, 0, wLeft, img.Height);
            Rectangle src = new Rectangle(0, 0, wLeft, img.Height);
            Graphics g = Graphics.FromImage(res);
            g.Clear(Color.Transparent);
            if (wLeft > 0)
            {
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
            if (wRight > 0)
            {
                dest.X = w - wRight;
                dest.Width = wRight;
                src.X = img.Width - wRight;
                src.Width = wRight;
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
            if (wMid > 0)
            {
                dest.X = wLeft;
                dest.Width = wMid;
                src.X = wLeft;
                src.Width = img.Width - wLeft - wRight;
                g.DrawImage(img, dest, src, GraphicsUnit.Pixel);
            }
            g.Dispose();
            return res;
        }
    }
}

using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using C1.FenleVel;
using C1.FenleVel.Util;
using C1.Win.C1BarCode;
using C1.TalleRen.Design;
using C1.TalleRen.Util;
using C1.TalleRen.Util.ScriptEngine;
using C1.FenleVel.Localization;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents a field on a report. Fields are one of the typical <see cref="Section"/> children (along with 
    /// other fields, sections and subreports), and can be used to represent database columns or any calculated 
    /// value.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [DefaultProperty("Text"), Guid("52719D76-860D-4e33-B879-1E875FEA97DF")]
    public class Field : IFontOwner, ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Field"/> class.
        /// </summary>
		public Field() : this (null)
        {
        }

        /// <summary>
        /// Index -1 means the field is not in any report's Fields collection yet.
        /// </summary>
        internal Field(TalleRen r)
        {
            // store report reference
            _ownerReport = r;
            _index = -1;

            // default property values
            _foreColor = Color.Black;
            _backColor = Color.Transparent;
            _borderColor = Color.Black;
            _lineSpacing = c_DefLineSpacing;
            _align = FieldAlignEnum.General;
            _section = SectionTypeEnum.Undefined;
            _anchor = AnchorEnum.Top;
            _textDir = TextDirectionEnum.Normal;
            _visible = true;
            _wordWrap = true;
        }

        /// <summary>
        /// Line spacing is a percentage of line height, so 100 means single spacing.
        /// </summary>
        internal const double c_DefLineSpacing = 100.0;

        // check box symbols (WingDings)
        private const string CHKSTR_CHECKED = "\uF0FE";
        private const string CHKSTR_CROSSED = "\uF0FD";
        private const string CHKSTR_UNCHECKED = "\uF0A8";
        private const string CHKSTR_RADIOON = "\uF0A4";
        private const string CHKSTR_RADIOOFF = "\uF0A1";

        //----------------------------------------------------
        // fields
        internal string _name;
        internal SectionTypeEnum _section;
        internal string _text;
        internal bool _calculated;
        internal string _format;
        internal CheckBoxEnum _checkBox;
        internal BarCodeEnum _barCode;
        internal bool _rtf;
        internal double _left;
        internal double _top;
        internal double _width;
        internal double _height;
        internal int _zOrder;
        internal FieldAlignEnum _align;
        internal BorderStyleEnum _borderStyle;
        internal double _lineWidth;
        internal Color _backColor;
        internal Color _foreColor;
        internal Color _borderColor;
        internal LineSlantEnum _lineSlant;
        internal PictureHolder _pic;
        internal PictureAlignEnum _picAlign;
        internal PictureScaleEnum _picScale;
        internal double _marginLeft;
        internal double _marginTop;
        internal double _marginRight;
        internal double _marginBottom;
        internal bool _visible;
        internal bool _hideDuplicates;
        internal RunningSumEnum _runningSum;
        internal ForcePageBreakEnum _forcePageBreak;
        internal bool _wordWrap;
        internal double _lineSpacing;
        internal bool _canGrow;
        internal bool _canShrink;
        internal bool _keepTogether;
        internal bool _mustKeepTogether;
        internal string _linkTarget;
        internal string _linkValue;
        internal AnchorEnum _anchor;
        internal TextDirectionEnum _textDir;
        internal FontHolder _font;
        internal TalleRen _subreport;
        internal object _value;
        internal TalleRen _ownerReport;
        internal int _index;
        internal object _lastValue;
        internal double _heightCG;
        internal double _heightSR;
        internal double _topCG;
        internal bool _isDirty;
        internal string _expr;
        internal object _tag;
        private C1.Win.C1BarCode.C1BarCode _barCodeHelper;

        //----------------------------------------------------
        // overridables

        /// <summary>
        /// This method is called by the layout engine just before the content of the field 
        /// is rendered, and gives the application a chance to modify the text or image associated 
        /// with the field.
        /// </summary>
        /// <param name="value">String expression or image file name of the field.</param>
        /// <param name="img">Optional image associated with the field.</param>
        /// <param name="designTime">Indicates whether the report is rendered from the report designer
        /// (set to true) or to produce an actual file (set to false).</param>
        /// <remarks>
        /// <para>The method receives the <see cref="Text"/> of the field or the file name of the
        /// <see cref="Picture"/> as a reference. If you modify these values, new
        /// images or text strings will be created on the fly instead of using the original field contents.
        /// </para>
        /// <para>
        /// This method is virtual so you can override it to implement fancy rendering, like
        /// dynamic barcodes, images stored in databases, images that represent sparklines, etc.
        /// </para>
        /// <para>
        /// To find out in what section the field is rendered, examine the <see cref="Section"/>
        /// property.
        /// </para>
        /// </remarks>
        protected virtual void GetRenderContent(ref string value, ref Image img, bool designTime)
        {
        }

        /// <summary>
        /// This method is called by the TalleRen rendering engine when the <see cref="TalleRen"/>
        /// object is loaded from XML (see the <see cref="TalleRen.Save(XmlTextWriter)"/> method) and
        /// gives custom fields an opportunity to load extra properties they require.
        /// </summary>
        /// <param name="properties">Xml document fragment to read properties from.</param>
        protected internal virtual void Load(XmlNodeList properties)
        {
        }

        /// <summary>
        /// This method is called by the TalleRen rendering engine when the <see cref="TalleRen"/>
        /// object is saved to an XML file (see the <see cref="TalleRen.Save(XmlTextWriter)"/> method) 
        /// and gives custom fields an opportunity to save extra properties they require.
        /// </summary>
        /// <param name="properties">Xml writer to write document fragment to.</param>
        protected internal virtual void Save(XmlWriter properties)
        {
        }

        /// <summary>
        /// This method is caled by PropertyGrid controll for execution the field property.
        /// </summary>
		public override string ToString()
        {
            return string.Format("Field [{0}]", this.Name);
        }

        //----------------------------------------------------
        // rendering
        private void DrawBorder(Graphics g, Pen borderPen, Rectangle rc, int offset)
        {
            // A null pen means there is no border. An odd offset shrinks the rectangle by one more
            // pixel so the stroke stays inside.
            if (borderPen != null)
            {
                if (offset > 0)
                {
                    int halfOff = Utils.Round((float)(offset / 2));
                    rc.Inflate(-halfOff, -halfOff);
                    if (offset % 2 != 0)
                    {
                        rc.Height -= 1;
                        rc.Width -= 1;
                    }
                }
                if (rc.Width > 0 && rc.Height > 0)
                {
                    g.DrawRectangle(borderPen, rc);
                }
            }
        }

        private void DrawFieldImage(Graphics g, Rectangle rc, Image img)
        {
            Style style = new Style();
            TalleRenUtils.PicturePropsToImageAlign(_picAlign, _picScale, style, 12, 13, 14, 15, 16, 17, 18);
            ImageAlign align = style.GetImageAlign(null);
            GraphicsUtils.DrawImage(g, img, rc, align, null, true);
        }

        private void DrawFieldTextRtf(Graphics g, Rectangle rc, string str)
        {
            IntPtr dc = g.GetHdc();
            try
            {
                using (C1RichText dev = new C1RichText())
                {
                    dev.Transparent = true;
                    dev.DetectUrls = true;
                    dev.SetRtf(str);
                    dev.Draw(dc, dc, rc, UnitTypeEnum.Pixel, 0, -1);
                }
            }
            finally
            {
                g.ReleaseHdc(dc);
            }
        }

        private void TextDirectionToC1Text(TextDirectionEnum textDirection, C1TextBase c1Text)
        {
            switch (textDirection)
            {
                case TextDirectionEnum.Down:
                    c1Text.Style.TextAngle = 90;
                    c1Text.LinesDirection = C1TextBase.LinesDirectionEnum.Horizontal;
                    break;
                case TextDirectionEnum.Up:
                    c1Text.Style.TextAngle = 270;
                    c1Text.LinesDirection = C1TextBase.LinesDirectionEnum.Horizontal;
                    break;
                default:
                    c1Text.Style.TextAngle = 0;
                    c1Text.LinesDirection = C1TextBase.LinesDirectionEnum.Vertical;
                    break;
            }
        }

        private void DrawFieldTextPlain(Graphics g, Rectangle rc, string str)
        {
            C1TextBase c1Text;
            using (c1Text = CreateC1Text(_ownerReport._layout._doc))
            {
                Style style = new Style();
                style.Font = (System.Drawing.Font)_font;
                style.TextColor = _foreColor;
                style.LineSpacing = (float)_lineSpacing;
                c1Text.Style = style;
                c1Text.Context = null;
                TextDirectionToC1Text(_textDir, c1Text);
                AlignHorzEnum horzAlign;
                AlignVertEnum vertAlign;
                TalleRenUtils.GetTextAlignment(_align, str, out horzAlign, out vertAlign);
                c1Text.HorzAlign = horzAlign;
                c1Text.VertAlign = vertAlign;
                c1Text.IsNewParagraph = true;
                c1Text.TextIndent = 0;
                c1Text.ForceJustifyOfLastLine = false;
                c1Text.AddText((C1PrintDocument)null, str, style, (string)null, true);
                c1Text.Measure(g, g.DpiX, UnitTypeEnum.Pixel, UnitTypeEnum.Pixel, rc.Width, rc.Height, false, false);

                if (_ownerReport._layout._doc.UseGdiPlusTextRendering)
                    c1Text.Draw(g, rc.X, rc.Y, true, rc, false);
                else
                {
                    using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(g, true))
                    {
                        c1Text.Draw(dc, rc.X, rc.Y, true, rc, false);
                    }
                }
            }
        }

        private void DrawFieldText(Graphics g, Rectangle rc, string str)
        {
            // Empty text or a rectangle with no area draws nothing.
            if (str == null || str.Length <= 0 || rc.Width <= 0 || rc.Height <= 0)
            {
                return;
            }
            if (_rtf)
            {
                DrawFieldTextRtf(g, rc, str);
                return;
            }
            DrawFieldTextPlain(g, rc, str);
        }

        private void DrawField(Graphics g, Rectangle rc, string str, Image img, Pen borderPen, int borderOffset)
        {
            // The background is filled first so the text, image and border are drawn over it.
            if (!GraphicsUtils.IsColorEmpty(_backColor))
            {
                using (SolidBrush backBrush = new SolidBrush(ColorUtil.ColorToWinColor(_backColor)))
                {
                    g.FillRectangle(backBrush, rc);
                }
            }

            if (str != null || img != null)
            {
                Rectangle textRect = rc;
                if (borderPen != null)
                {
                    // Content is inset by the border width and then by the margins, converted from
                    // twips to screen pixels.
                    textRect.Inflate(-borderOffset, -borderOffset);
                }
                int marginLeft = Utils.Round(Utils.ConvertUnits(_marginLeft, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, GraphicsUtils.ScreenDpiX));
                int marginRight = Utils.Round(Utils.ConvertUnits(_marginRight, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, GraphicsUtils.ScreenDpiX));
                int marginTop = Utils.Round(Utils.ConvertUnits(_marginTop, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, GraphicsUtils.ScreenDpiY));
                int marginBottom = Utils.Round(Utils.ConvertUnits(_marginBottom, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, 0, GraphicsUtils.ScreenDpiY));

                textRect = new Rectangle(textRect.Left + marginLeft, textRect.Top + marginTop,
                    textRect.Width - (marginLeft + marginRight), textRect.Height - (marginTop + marginBottom));

                if (textRect.Width > 0 && textRect.Height > 0)
                {
                    if (img != null)
                        DrawFieldImage(g, textRect, img);
                    else
                        DrawFieldText(g, textRect, str);
                }
            }

            // The border is drawn last so it stays visible over the content.
            DrawBorder(g, borderPen, rc, borderOffset);
        }

        //----------------------------------------------------
        /// <summary>
        /// This method is caled by design tools for receiving the field rectangle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle GetFieldDesignRect(Rectangle rc)
        {
            // The design rectangle grows by half the pen width plus one pixel, so a bordered field
            // shows its whole stroke and is never thinner than the pen.
            if (this.BorderStyle != BorderStyleEnum.Transparent && this.LineSlant == LineSlantEnum.NoSlant)
            {
                // Twips to pixels: 1440 twips per inch. For example, 15 twips at 96 dpi gives 1
                // px.
                int lineWidth = (int)(this._lineWidth * GraphicsUtils.ScreenDpiY / 1440);
                lineWidth = Math.Max(1, lineWidth);
                rc.Inflate(lineWidth / 2, lineWidth / 2);
                rc.Width++;
                rc.Height++;
                if (rc.Width < lineWidth) rc.Width = lineWidth;
                if (rc.Height < lineWidth) rc.Height = lineWidth;
            }
            return rc;
        }

        /// <summary>
        /// This method is caled by design tools for rendering the field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderDesigner(Graphics g, Rectangle rc, string str)
        {
            // Draws the field in the designer. Check boxes always show their checked symbol, and
            // subreports show a placeholder with their name.
            Image img = (_pic != null && _pic._image != null) ? _pic._image : null;

            Pen borderPen = null;
            int borderWidth = (int)(_lineWidth * GraphicsUtils.ScreenDpiY / 1440);
            if (!GraphicsUtils.IsColorEmpty(_borderColor) && _borderStyle != BorderStyleEnum.Transparent)
            {
                borderPen = new Pen(ColorUtil.ColorToWinColor(_borderColor), System.Math.Max(1, borderWidth));
                switch (_borderStyle)
                {
                    case BorderStyleEnum.Dash:
                        borderPen.DashPattern = new float[] { 8, 8 };
                        break;
                    case BorderStyleEnum.DashDot:
                        borderPen.DashPattern = new float[] { 8, 8, 1, 8 };
                        break;
                    case BorderStyleEnum.DashDotDot:
                        borderPen.DashPattern = new float[] { 8, 8, 1, 8, 1, 8 };
                        break;
                    case BorderStyleEnum.Dot:
                        borderPen.DashPattern = new float[] { 1, 6 };
                        break;
                }
            }

            try
            {
                // render subreports
                if (_subreport != null)
                {
                    // A semi-transparent fill marks the subreport area.
                    using (SolidBrush disabledBrush = new SolidBrush(Color.FromArgb(90, SystemColors.ControlDark)))
                    {
                        g.FillRectangle(disabledBrush, rc);
                    }
                    str = "Subreport: [" + _subreport.ReportName + "]";
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(str, (System.Drawing.Font)this.Font, SystemBrushes.ControlText, rc, sf);
                    }

                    if (borderPen != null && this.LineSlant == LineSlantEnum.NoSlant)
                    {
                        DrawBorder(g, borderPen, rc, 0);
                    }
                    return;
                }

                // render barcodes
                if (_barCode != BarCodeEnum.None && str != null)
                {
                    img = GetBarCodeImage(str, rc);
                    str = null;
                }

                // render check boxes
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                {
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            str = CHKSTR_CHECKED;
                            break;
                        case CheckBoxEnum.CrossBox:
                            str = CHKSTR_CROSSED;
                            break;
                        case CheckBoxEnum.RadioButton:
                            str = CHKSTR_RADIOON;
                            break;
                    }
                }

                // give child classes a chance to process the content
                GetRenderContent(ref str, ref img, true);

                // regular fields overwrite picture field contents
                if (img != null)
                {
                    str = null;
                }

                // render field as line
                if (borderPen != null && this.LineSlant != LineSlantEnum.NoSlant)
                {
                    LineSlantEnum lineSlant = _lineSlant;
                    // A line with zero size that rounds to 1 px is drawn as a straight line and
                    // not a diagonal.
                    if (this.Height == 0 && rc.Height == 1 || this.Width == 0 && rc.Width == 1)
                    {
                        lineSlant = LineSlantEnum.NoSlant;
                    }
                    switch (lineSlant)
                    {
                        case LineSlantEnum.Up:
                            g.DrawLine(borderPen, rc.Left, rc.Bottom, rc.Right, rc.Top);
                            break;
                        case LineSlantEnum.Down:
                            g.DrawLine(borderPen, rc.Left, rc.Top, rc.Right, rc.Bottom);
                            break;
                        case LineSlantEnum.NoSlant:
                            if (rc.Width > rc.Height)
                            {
                                g.DrawLine(borderPen, rc.Left, rc.Top, rc.Right, rc.Top);
                            }
                            else
                            {
                                g.DrawLine(borderPen, rc.Left, rc.Top, rc.Left, rc.Bottom);
                            }
                            break;
                    }
                    return;
                }

                // render field as rectangle
                rc = GetFieldDesignRect(rc);
                DrawField(g, rc, str, img, borderPen, borderWidth);
                
                // Fields without a border get a faint outline so they can still be seen and
                // selected in the designer.
                if (borderPen == null || this.BorderStyle == BorderStyleEnum.Transparent)
                {
                    g.DrawRectangle(SystemPens.Control, rc);
                }
            }
            finally
            {
                if (borderPen != null)
                {
                    borderPen.Dispose();
                }
            }
        }

        //-----------------------------------------------------------
        /// <summary>
        /// This method is obsaleted and isn't supported any more.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnFontChanged()
        {
            CheckFont(false);
            OnPropertyChanged();
        }

        /// <summary>
        /// This method is obsaleted and isn't supported any more.
        /// </summary>
        /// <remarks>supported for API compatibility</remarks> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPropertyChanged()
        {
            if (_ownerReport != null)
            {
                _ownerReport.IsDirty = true;
            }
        }

        //-----------------------------------------------------------
        // misc
        /// <summary>
        /// Sets the z-order of this field within its section to the front (top)
        /// or the back (bottom).
        /// </summary>
        /// <param name="front">Indicates whether the field should be moved to the 
        /// front (back) of the ZOrder.</param>
        /// The z-order determines the order in which fields are rendered and unpon exported.
        public void SetZOrder(bool front)
        {
            // Fields without a report have no siblings to order against, so nothing changes.
            if (_ownerReport == null)
            {
                return;
            }
            int minZ, maxZ;
            minZ = maxZ = _zOrder;
            foreach (Field f in _ownerReport.Fields)
            {
                if (!f.Equals(this))
                {
                    minZ = Math.Min(f._zOrder, minZ);
                    maxZ = Math.Max(f._zOrder, maxZ);
                }
            }
            // The field moves one step past the current extreme z-order of the other fields, and
            // the fields are then re-sorted.
            _zOrder = (front) ? maxZ + 1 : minZ - 1;
            _ownerReport.SortFields(true);
        }

        [Browsable(false)]
        public bool SubreportHasData
        {
            get
            {
                if (_subreport == null) return false;

                // save current subreport filter
                string filter = _subreport.DataSource.Filter;

                // update subreport filter, re-open DataSource
                this.UpdateSubreportFilter();
                DataSource ds = _subreport.DataSource;
                ds.Open(true);
                ds.SortAndFilter(false);

                // check conditions below
                bool isEmpty = ds.BOF() && ds.EOF(); 
                if (!isEmpty)
                {
                    // Make sure we got the same record, because MoveFirst() and BOF()
                    // do not match. Fix for SDL Oracle provider.
                    ds.MoveFirst();
                    int n1 = ds.GetBookmark();
                    ds.MoveNext();
                    int n2 = ds.GetBookmark();
                    // When the first and next bookmarks are equal, there is no second record. In
                    // that case the data is treated as empty even though BOF and EOF do not both
                    // report it.
                    if (n1 == n2) isEmpty = true;
                }

                // restore subreport filter
                ds.Close();
                ds.Filter = filter;

                // done
                return !isEmpty;
            }
        }
        /// <summary>
        /// Gets or sets the name of the <see cref="Field"/> object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
		[DefaultValue(null)]
		[MergableProperty(false)]
		[ParenthesizePropertyName(true)]
        public string Name
        {
            get {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the object should be visible on the report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
		[DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an arbitrary Object value that can be used to store custom information about this object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    this.OnPropertyChanged();
                }
            }
        }

        //----------------------------------------------------
        // visible
        /// <summary>
        /// Gets the index of this field within the <see cref="TalleRen.Fields"/> collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// Gets or sets an identifier indicating the section this field is part of
        /// (report header, page header, detail, etc.)
        /// </summary>
        [Browsable(false)]
        public SectionTypeEnum Section
        {
            get { return _section; }
            set
            {
                if (_section != value)
                {
                    _section = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a reference to the <see cref="TalleRen"/> object this field belongs to.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property is obsolete. Use the ParentReport property instead.")]
        [Browsable(false)]
        public TalleRen Report
        {
            get { return _ownerReport; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(TalleRenStrings), "Design")]
        [Browsable(false)]
		/// <summary>
		/// Gets or sets a reference to the <see cref="TalleRen"/> object this field belongs to.
		/// </summary>
        public TalleRen ParentReport
        {
            get { return _ownerReport; }
        }

		/// <summary>
		/// Gets the Section object the field belongs to.
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Design")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Section ParentSection
        {
            // This requires the field to belong to a report and throws otherwise.
            get { return _ownerReport.Sections[_section]; }
        }

        //----------------------------------------------------
        // data
        /// <summary>
        /// Gets or sets the string expression for the <see cref="Field"/> object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
        [Editor(typeof(TextFieldEditor), typeof(UITypeEditor))]
		[DefaultValue(null)]
		public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    this.UpdateExpression();
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content of the field is text 
        /// (false) or field (true).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(false)]
        public bool Calculated
        {
            get { return _calculated; }
            set
            {
                if (_calculated != value)
                {
                    _calculated = value;
                    this.UpdateExpression();
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
		/// Gets the calculated value of the <see cref="Text"/> or <see cref="Field"/> property.
		/// </summary>
        [Browsable(false)]
        public object Value
        {
            get 
            {
                if (_isDirty) this.Calculate();
                return _value; 
            }
            set 
            {
                // Setting Value replaces Text with its string form. A null value throws.
                Text = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether to hide duplicate values.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(false)]
		public bool HideDuplicates
        {
            get { return _hideDuplicates; }
            set
            {
                if (_hideDuplicates != value)
                {
                    _hideDuplicates = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets/Sets a value indicating whether the field accumulates its content.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Data")]
		[DefaultValue(RunningSumEnum.NoRunningSum)]
		public RunningSumEnum RunningSum
        {
            get { return _runningSum; }
            set
            {
                if (_runningSum != value)
                {
                    _runningSum = value;
                    this.OnPropertyChanged();
                }
            }
        }

        //----------------------------------------------------
        // layout
        /// <summary>
        /// Gets or sets the left position relative to the parent section.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double Left
        {
            get { return _left; }
            set 
            {
                if (_left != value)
                {
                    _left = value;
                    this.OnPropertyChanged();
                }
            }
        }
        /// <summary>
		/// Gets or sets the top position of the field relative to the parent section.
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
		[DefaultValue(0d)]
		public double Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
		/// Gets or sets the width (minimum width if CanGrow is true).
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
		[DefaultValue(0d)]
		public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    // Negative sizes are clamped to 0.
                    _width = Math.Max(0, value);
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the field (minimum height if CanGrow is true).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = Math.Max(0, value);
                    // Setting the height also resets the grown height to the design height.
                    _heightCG = _height;
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
		/// Allows the section to call a page break before or after printing the field.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(ForcePageBreakEnum.None)]
		public ForcePageBreakEnum ForcePageBreak
        {
            get { return _forcePageBreak; }
            set
            {
                if (_forcePageBreak != value)
                {
                    _forcePageBreak = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
		/// Gets or sets a value indicating whether the field can grow to accomodate its contents.
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
        public bool CanGrow
        {
            get { return _canGrow; }
            set
            {
                if (_canGrow != value)
                {
                    _canGrow = value;
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether the field can shrink to accomodate its contents.
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
        public bool CanShrink
        {
            get { return _canShrink; }
            set
            {
                if (_canShrink != value)
                {
                    _canShrink = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the field should avoid being split across multiple pages.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [DefaultValue(false)]
        public bool KeepTogether
        {
            get { return _keepTogether; }
            set
            {
                if (_keepTogether != value)
                {
                    _keepTogether = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the side of the section that the field is anchored to.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [DefaultValue(AnchorEnum.Top)]
        public AnchorEnum Anchor
        {
            get { return _anchor; }
            set
            {
                if (_anchor != value)
                {
                    _anchor = value;
                    this.OnPropertyChanged();
                }
            }
        }


        //----------------------------------------------------
        // others
        /// <summary>
        /// Gets or sets the z-order position of the field within its <see cref="Section"/>.
        /// </summary>
		/// The z-order determines the order in which fields are rendered and unpon exported.
        [Browsable(false)]
        [DefaultValue(0)]
		public int ZOrder
        {
            get { return _zOrder; }
            set
            {
                if (_zOrder != value)
                {
                    _zOrder = value;
                    OnPropertyChanged();
                    if (_ownerReport != null) _ownerReport.SortFields(false);
                }
            }
        }

        /// <summary>
		/// Returns the top position of the field (relative to the section) 
		/// adjusted for the work of the expression/CanGrow/HideDuplicates logic.
		/// </summary>
		/// <remarks>For example, when field has Expression = "x" and set HideDuplicates to true - 
        /// field height will be set to 0 for duplicate field values. Thus layout engine will
        /// render this duplicated values one by one.</remarks>
        [Browsable(false)]
        [DefaultValue(0d)]
		public double RenderTop
        {
            get { return _topCG; }
        }                
		
		/// <summary>
        /// Returns the height of the field as will be rendered (see above).
		/// </summary>
		[Browsable(false)]
        [DefaultValue(0d)]
		public double RenderHeight
        {
            get { return _heightCG; }
        }

        /// <summary>
        /// Gets or sets the bounding rectangle (in twips).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [ComVisible(false)]
        public RectangleF Bounds
        {
            get 
            {
                return new RectangleF((float)Left, (float)Top, (float)Width, (float)Height);
            }
            set
            {
                Left = value.X;
                Top = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the size of the field in twips.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category(typeof(TalleRenStrings), "Layout")]
        public SizeF Size
        {
            get { return new SizeF((float)Width, (float)Height);  }
            set { Width = value.Width; Height = value.Height; }
        }

		/// <summary>
		/// Gets or sets the location (Left, Top) of the field in twips.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category(typeof(TalleRenStrings), "Layout")]
        public PointF Location
        {
            get { return new PointF((float)Left, (float)Top); }
            set { Left = value.X; Top = value.Y; }
        }

        /// <summary>
        /// Gets or sets the font of the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        public FontHolder Font
        {
            get
            {
                // Until a font is set, the field takes a copy of the report font. Without an owner
                // report the font stays null.
                if (_font == null && _ownerReport != null)
                {
                    _font = new FontHolder(this, _ownerReport.Font._font);
                }
                return _font;
            }
            set
            {
                if (value != null)
                {
                    _font = new FontHolder(this, value._font);
                }
                else if (_ownerReport != null)
                {
                    _font = new FontHolder(this, _ownerReport.Font._font);
                }
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color of the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color (used to draw text) of the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a format string to apply to the object.
        /// </summary>
		/// <remarks>A format string is used to convert an integer, float, string, 
		/// or date/Time value to a formatted string.</remarks>
        [TypeConverter(typeof(FormatConverter))]
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(null)]
        public string Format
        {
            get { return _format; }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal alignment of the text inside the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(FieldAlignEnum.General)]
		[Editor(typeof(TextAlignEditor), typeof(UITypeEditor))]
        public FieldAlignEnum Align
        {
            get { return _align; }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether text is wrapped within the field's control.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap != value)
                {
                    _wordWrap = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value from the <see cref="C1.TalleRen.TextDirectionEnum"/> enumeration that specifies the direction in which text is drawn.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(TextDirectionEnum.Normal)]
        public TextDirectionEnum TextDirection
        {
            get { return _textDir; }
            set
            {
                if (_textDir != value)
                {
                    _textDir = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
		/// Gets or sets the spacing between text lines (as percentage of line height).
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Appearance")]
        [DefaultValue(c_DefLineSpacing)]
        public double LineSpacing
        {
            get { return _lineSpacing; }
            set
            {
                if (_lineSpacing != value)
                {
                    _lineSpacing = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the left margin (extra space on left of field).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double MarginLeft
        {
            get { return _marginLeft; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginLeft != value)
                {
                    _marginLeft = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the top margin (extra space above the field).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double MarginTop
        {
            get { return _marginTop; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginTop != value)
                {
                    _marginTop = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the right margin (extra space on right of field).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double MarginRight
        {
            get { return _marginRight; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginRight != value)
                {
                    _marginRight = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom margin (extra space below the field).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Layout")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double MarginBottom
        {
            get { return _marginBottom; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(TalleRenStrings.MarginsCannotBeNegative);
                }
                if (_marginBottom != value)
                {
                    _marginBottom = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Border")]
		[DefaultValue(BorderStyleEnum.Transparent)]
        public BorderStyleEnum BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the border pen (when border not transparent).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Border")]
        [TypeConverter(typeof(PageUnitConverter))]
        [DefaultValue(0d)]
        public double LineWidth
        {
            get { return _lineWidth; }
            set
            {
                if (_lineWidth != value)
                {
                    if (value < 0) value = 0;
                    _lineWidth = value;
                    this.OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the color of the border pen.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Border")]
        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (_borderColor != value)
                {
                    _borderColor = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
		/// Gets or sets the linestyle.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Border")]
        [DefaultValue(LineSlantEnum.NoLine)]
        public LineSlantEnum LineSlant
        {
            get { return _lineSlant; }
            set
            {
                if (_lineSlant != value)
                {
                    _lineSlant = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an image to display in the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Image")]
        [Editor(typeof(PictureHolderEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public object Picture
        {
            get { return _pic; }
            set
            {
                _pic = new PictureHolder(value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the position of the image within the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Image")]
		[DefaultValue(PictureAlignEnum.LeftTop)]
        [Editor(typeof(PictureAlignEditor), typeof(UITypeEditor))]
        public PictureAlignEnum PictureAlign
        {
            get { return _picAlign; }
            set
            {
                if (_picAlign != value)
                {
                    // The alignment values that describe scaling are turned into a PictureScale,
                    // with the alignment set to LeftTop.
                    switch (value)
                    {
                        case PictureAlignEnum.Stretch:
                            this.PictureScale = PictureScaleEnum.Stretch;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Zoom:
                            this.PictureScale = PictureScaleEnum.Scale;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Tile:
                            this.PictureScale = PictureScaleEnum.Tile;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        case PictureAlignEnum.Clip:
                            this.PictureScale = PictureScaleEnum.Clip;
                            _picAlign = PictureAlignEnum.LeftTop;
                            break;
                        default:
                            _picAlign = value;
                            break;
                    }
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the position the image scaling inside the object.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Image")]
		[DefaultValue(PictureScaleEnum.Clip)]
        public PictureScaleEnum PictureScale
        {
            get { return _picScale; }
            set
            {
                if (_picScale != value)
                {
                    _picScale = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which symbol to use for the check box.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(CheckBoxEnum.NoCheckBox)]
        public CheckBoxEnum CheckBox
        {
            get { return _checkBox; }
            set
            {
                if (_checkBox != value)
                {
                    // The previous check-box state decides whether the report font should be
                    // restored.
                    bool wasCheck = _checkBox != CheckBoxEnum.NoCheckBox;
                    _checkBox = value;
                    this.CheckFont(wasCheck);
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the object should display RTF contents 
        /// (see the <see cref="Field.Text"/> property).
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Special")]
		[DefaultValue(false)]
        public bool RTF
        {
            get { return _rtf; }
            set
            {
                if (_rtf != value)
                {
                    _rtf = value;
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
        /// Gets or sets a value indicating what type of barcode to display (none if set to <see cref="BarCodeEnum.None"/>).
		/// </summary>
        [C1Category(typeof(TalleRenStrings), "Special")]
        [DefaultValue(BarCodeEnum.None)]
        public BarCodeEnum BarCode
        {
            get { return _barCode; }
            set
            {
                if (_barCode != value)
                {
                    _barCode = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets an expression that specifies the hyperlink field on the report.
        /// </summary>
        [C1Category(typeof(TalleRenStrings), "Special")]
        [DefaultValue("")]
        public string LinkTarget
        {
            get { return _linkTarget; }
            set
            {
                if (_linkTarget != value)
                {
                    _linkTarget = value;
                    // The link is evaluated again the next time it is read.
                    _isDirty = true;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
		/// Gets an reference to the subreport associated with the field.
        /// </summary>
		/// <remarks>
		/// Subreports are defined through collections NamedSubreports, SubreportNameSetFields,
		/// SubreportNameParameters in TalleRen collection.
        /// </remarks>
        [C1Category(typeof(TalleRenStrings), "Special")]
        [TypeConverter(typeof(SubreportFieldConverter))]
        [DefaultValue(null)]
        public TalleRen Subreport
        {
            get { return _subreport; }
            set
            {
                if (!object.ReferenceEquals(_subreport, value))
                {
                    _subreport = value;
                    this.OnPropertyChanged();
                }
            }
        }

		/// <summary>
		/// Returns RenderField (from <see cref="ExportFilter"/>) drawing mode for the text (document source hyperlink).
		/// </summary>
        [Browsable(false)]
        public String LinkValue
        {
            get
            {
                if (_isDirty) Calculate();
                return _linkValue;
            }
        }

        /// <summary>
		/// Gets or sets a value indicating whether the <see cref="Field"/> object is transparent or opaque.
		/// </summary>
        [Obsolete("This property is obsolete. Set the BackColor property to Color.Transparent instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(BackStyleEnum.Transparent)]
        public BackStyleEnum BackStyle
        {
            get
            {
                return (this.BackColor == Utils.TransparentColor)
                    ? BackStyleEnum.Transparent
                    : BackStyleEnum.Opaque;
            }
            set
            {
                switch (value)
                {
                    case BackStyleEnum.Transparent:
                        this.BackColor = Utils.TransparentColor;
                        break;
                    case BackStyleEnum.Opaque:
                        if (this.BackColor == Utils.TransparentColor)
                        {
                            this.BackColor = Utils.WhiteColor;
                        }
                        break;
                }
            }
        }

		/// <summary>
		/// Returns a clone of the Field object.
		/// </summary>
		/// <returns>Object clone.</returns>
        public virtual object Clone()
        {
            // The shallow copy would share the font holder, so the clone gets its own copy.
            Field f2 = (Field)MemberwiseClone();
            if (this.Font != null)
            {
                f2.Font = (FontHolder)this.Font._font;
            }
            return f2;
        }
        //----------------------------------------------------
        // internal

        /// <summary>
        /// Gets whether the field has a custom font.
        /// </summary>
        internal bool HasCustomFont
        {
            // This assumes an owner report is set whenever a font exists.
            get { return _font != null && _font.ToString() != _ownerReport.Font.ToString(); }
        }

        /// <summary>
        /// Renders the barcode into a bitmap that fills rc. Returns null when the helper yields no
        /// usable metafile or when conversion fails.
        /// </summary>
        private Image GetBarCodeImage(string str, Rectangle rc)
        {
            if (_barCodeHelper == null)
            {
                _barCodeHelper = new C1.Win.C1BarCode.C1BarCode();
                _barCodeHelper.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            }
            // The lock serialises use of the shared helper between concurrent renders of this
            // field.
            lock (_barCodeHelper)
            {
                // The code type is set to an invalid value first, so that assigning the real type
                // always registers as a change, even when it equals the previous type.
                _barCodeHelper.CodeType = (C1.Win.C1BarCode.CodeTypeEnum)int.MinValue;
                // BarCodeEnum values are offset by one from CodeTypeEnum, because None is at index
                // 0.
                _barCodeHelper.CodeType = (C1.Win.C1BarCode.CodeTypeEnum)(this._barCode - 1);
                _barCodeHelper.Text = str;
                _barCodeHelper.Size = rc.Size;
                _barCodeHelper.ForeColor = C1.FenleVel.Utils.FromWpfColor(this.ForeColor);
                // BarCode doesn't support transparent color, so we should replace it with any other color
                switch (this.TextDirection)
                {
                    case TextDirectionEnum.Normal:
                        _barCodeHelper.BarDirection = C1.Win.C1BarCode.BarDirectionEnum.Normal;
                        break;
                    case TextDirectionEnum.Up:
                        _barCodeHelper.BarDirection = C1.Win.C1BarCode.BarDirectionEnum.Up;
                        break;
                    case TextDirectionEnum.Down:
                        _barCodeHelper.BarDirection = C1.Win.C1BarCode.BarDirectionEnum.Down;
                        break;
                }

                // Pure black is swapped for a near-black color, and the bars still look black.
                if (this.ForeColor.Equals(Color.Black))
                {
                    _barCodeHelper.ForeColor = Color.FromArgb(1, 1, 1);
                }

                try
                {
                    using (Metafile metafile = _barCodeHelper.Image as Metafile)
                    {
                        if (metafile != null && metafile.Width > 0 && metafile.Height > 0)
                        {
                            Bitmap img = null;
                            MemoryStream ms = null;
                            try
                            {
                                img = new Bitmap(metafile);
                                ms = new MemoryStream();
                                // The image is converted through PNG so the returned bitmap has no
                                // dependence on the metafile, which is disposed when the using
                                // block ends.
                                img.Save(ms, ImageFormat.Png); // save as PNG (has no bit per pixel limitations)
                                img.Dispose();
                                img = new Bitmap(ms);
                                return img;
                            }
                            catch
                            {
                                if (img != null) img.Dispose();
                                if (ms != null) ms.Dispose();
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // fail
            return null;
        }

        private C1TextBase CreateC1Text(C1PrintDocument doc)
        {
            if (doc.UseGdiPlusTextRendering)
                return new C1GdiPlusText();
            return new C1Text();
        }

        private C1TextBase CreateC1TextForMeasure(C1PrintDocument doc, string str, int startIndex)
        {
            C1TextBase c1Text = CreateC1Text(doc);
            c1Text.Context = null;
            c1Text.Style = Style.CreateInlineStyle(TalleRenUtils.s_StyleOwner);
            c1Text.Style.Font = _font.Font;
            c1Text.Style.WordWrap = _wordWrap;
            c1Text.Style.LineSpacing = (float)_lineSpacing;
            TextDirectionToC1Text(_textDir, c1Text);
            AlignHorzEnum horzAlign;
            AlignVertEnum vertAlign;
            TalleRenUtils.GetTextAlignment(_align, str, out horzAlign, out vertAlign);
            c1Text.HorzAlign = horzAlign;
            c1Text.VertAlign = vertAlign;
            c1Text.IsNewParagraph = false;
            c1Text.TextIndent = 0;
            c1Text.ForceJustifyOfLastLine = false;
            c1Text.AddText(doc, str.Substring(startIndex), c1Text.Style, false);
            return c1Text;
        }

        /// <summary>
        /// The margins are widened by half the border width so text does not overlap the border. A
        /// border with no width adds 1 twip on each side.
        /// </summary>
        private void GetMargins(out double left, out double top, out double right, out double bottom)
        {
            left = _marginLeft;
            top = _marginTop;
            right = _marginRight;
            bottom = _marginBottom;
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                if (_lineWidth <= 0)
                {
                    left += 1;
                    top += 1;
                    right += 1;
                    bottom += 1;
                }
                else
                {
                    left += _lineWidth / 2.0d;
                    top += _lineWidth / 2.0d;
                    right += _lineWidth / 2.0d;
                    bottom += _lineWidth / 2.0d;
                }
            }
        }

        // measurements
        double Measure(Layout layout, string str, Image image)
        {
            double marginLeft;
            double marginTop;
            double marginRight;
            double marginBottom;
            GetMargins(out marginLeft, out marginTop, out marginRight, out marginBottom);

            // Image height in twips is pixels × 1440 / dpi. For example, 96 px at 96 dpi is 1440
            // twips, plus the vertical margins. With no resolution the result is 0.
            if (image != null)
            {
                if (image.VerticalResolution > 0)
                {
                    return image.Height * 1440d / image.VerticalResolution + marginTop + marginBottom;
                }
                return 0;
            }
            else if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            using (Graphics g = Graphics.FromHdc((IntPtr)layout._refDC.Hdc))
            {
                if (_rtf && str.StartsWith(@"{\rtf1"))
                {
                    using (C1RichText rtf = new C1RichText())
                    {
                        rtf.SetRtf(str);
                        // The RTF measurement uses a very large height so nothing is cut off.
                        C1RichText.MeasureInfo mi = rtf.Measure(g, new RectangleD(0, 0, _width, 1000000), UnitTypeEnum.Twip, 0, -1);
                        return mi.BoundsRect.Height + marginTop + marginBottom;
                    }
                }

                using (C1TextBase c1Text = CreateC1TextForMeasure(layout._doc, str, 0))
                {
                    // Horizontal text is measured for height within the width inside the margins.
                    // Rotated text is measured for width within the height inside the margins.
                    if (c1Text.LinesDirection == C1TextBase.LinesDirectionEnum.Vertical)
                    {
                        c1Text.Measure(layout._doc, _width - marginLeft - marginRight, 0, false, true);
                        return c1Text.FittedHeight + marginTop + marginBottom;
                    }
                    else
                    {
                        c1Text.Measure(layout._doc, 0, _height - marginTop - marginBottom, true, false);
                        return c1Text.FittedWidth + marginLeft + marginRight;
                    }
                }
            }
        }

        // sub-report support
        double RenderAsSubreport(double x, double y, bool measure)
        {
            if (measure)
            {
                // In measure mode the field height is returned as it is, without running the
                // subreport.
                return _height;
            }

            // save current subreport filter
            string filter = _subreport.DataSource.Filter;

            // update subreport filter, re-open DataSource
            this.UpdateSubreportFilter();
            _subreport._ownerReport = _ownerReport;

            // store 
            Layout lo = _subreport.GetLayout();
            int oldPage = lo._currPage;
            int oldCol = lo._currCol;
            double oldWid = lo._width;
            double oldLeft = lo._marginLeft;
            double oldCY = lo._currY;
            int oldColumns = lo._columns;
            ColumnLayoutEnum oldColumnLayout = lo._columnLayout;
            SectionTypeEnum currSection = lo._currSection;
            SectionTypeEnum nextSection = lo._nextSection;
            // The X position is changed only for single-column subreports. Multi-column layouts
            // keep their own column positions.
            if (lo.Columns == 1) //do not change X in case of multicolumn subreports #5484
            {
                lo.Width = _subreport.Layout._width;  //#5047
                lo._marginLeft = x + _left;
                // for UseReportIndent, in case of single column subreports #5704
                if (lo._marginsLeft == null)
                    lo._marginsLeft = new Dictionary<TalleRen, double>();
                if (!lo._marginsLeft.ContainsKey(_subreport))
                    lo._marginsLeft.Add(_subreport, lo._marginLeft);
            }
            lo._currY = y + _topCG;
            lo._currX = x + _left;
            if (lo.Columns > 1) lo._columnLayout = ColumnLayoutEnum.Down; //#5052
            if (lo.Columns == 1 && _subreport.Layout.Columns > 1) //#5847
            {
                lo.Columns = _subreport.Layout.Columns;
                lo.ColumnLayout = ColumnLayoutEnum.Across;
            }

            // _bottomSR limits content to the fixed field height. A value of 0 means no limit,
            // which is used with CanGrow.
            lo._bottomSR = _canGrow ? 0 : lo._currY + _height;

            _subreport.RenderReport();

            // The border is drawn only if the subreport stayed on the same page and column,
            // because a border drawn after a page change would land in the wrong place.
            bool rendered = lo._currPage == oldPage;
            if (oldColumns > 1 && lo._currCol != oldCol)
            {
                //destination via multicolumn report stream gets empty...
                rendered = false;
            }

            // render border around subreport
            _heightSR = _height;

            // process grow/shrink
            if (_canGrow || _canShrink)
            {
                // A negative height means rendering went on to a later page or column, so whole
                // page heights are added until the value is positive.
                double newHeight = lo._currY - (y + _topCG);
                if (newHeight < 0)
                {
                    double pageHeight = lo._pageHeight - (lo._marginTop + lo._marginBottom);
                    while(newHeight < 0) //for multicolumn subreport
                        newHeight += pageHeight;
                }
                if (_canGrow && newHeight > _height)
                {
                    _heightSR = newHeight;
                }
                if (_canShrink && newHeight < _height)
                {
                    _heightSR = newHeight;
                }

                // re-measure section when growing/shrinking
                if (_heightSR != _height)
                {
                    Section sec = _ownerReport.Sections[_section];
                    sec.Calculate(true);
                }
            }
            if (rendered && _borderStyle != BorderStyleEnum.Transparent)
            {
                double pad = GetLineWidthTw(lo);

                RectangleD rc = new RectangleD(x + _left, y + _topCG, _width, _heightSR);
                rc.Inflate(pad / 2.0f, pad / 2.0f);
                RenderArea ra = new RenderArea(lo._doc);
                ra.SplitHorzBehavior = SplitBehaviorEnum.Never;
                ra.SplitVertBehavior = SplitBehaviorEnum.Never;
                ra.Style.SetAllBorders(TalleRenUtils.BorderToLineDef(pad, _borderColor, _borderStyle));
                lo.RenderDirect(rc.X, rc.Y, ra, rc.Width, rc.Height);
            }

            lo._width = oldWid;
            lo._marginLeft = oldLeft;
            // The X position is set back to the left of the current column, using the saved column
            // width.
            lo._currX = oldLeft + (lo._currCol - 1) * oldWid;
            lo._currSection = currSection;
            lo._nextSection = nextSection;
            lo._bottomSR = 0;
            // If columns were switched for a multi-column subreport, the original layout is
            // restored from the first column at the saved Y.
            if (lo._columns != oldColumns)
            {
                lo._columns = oldColumns;
                lo._columnLayout = oldColumnLayout;
                lo._currCol = 1;
                lo._currX = oldLeft;
                lo._currY = oldCY;
            }
            if (lo._columnLayout != oldColumnLayout)
            {
                lo._columnLayout = oldColumnLayout;
            }
            _subreport.DataSource.Filter = filter;

            if (_ownerReport.Cancel)
            {
                _subreport.Cancel = true;
            }
            if (lo._marginsLeft != null) //restore#5704
                lo._marginsLeft.Remove(_subreport);
            return _height;
        }

        // combine the field's value with the subreport filter
        private void UpdateSubreportFilter()
        {
            // _calculated is forced on so that Text is evaluated as the filter expression.
            _calculated = true;
            UpdateExpression();
            Calculate();
            string filter = _value as string;
            if (filter != null && filter.Length > 0)
            {
                // no more master records, show nothing
                if (_ownerReport._dataSource.EOF())
                {
                    filter = "0 = 1";
                }
                DataSource ds = _subreport.DataSource;
                string oldFilter = ds.Filter;
                // Any filter already on the subreport is kept and combined with AND.
                if (oldFilter != null && oldFilter.Length > 0)
                {
                    ds.Filter = string.Format("{0} And {1}", oldFilter, filter);
                    return;
                }
                ds.Filter = filter;
            }
        }

        /// <summary>
        /// Evaluates the link target, the picture source field and Text. A running sum adds the
        /// previous value, and a value that is not numeric is left as it is.
        /// </summary>
        internal void Calculate()
        {
            _isDirty = false;
            if (_linkTarget != null && _linkTarget.Length > 0)
            {
                _linkValue = _linkTarget;

                // apply the expression to the link data
                object linkExprValue = _ownerReport._script.Evaluate(_linkTarget);

                if (linkExprValue is string)
                {
                    _linkValue = (string)linkExprValue;
                }
            }
            if (_pic != null && _pic._fieldName != null && _pic._fieldName.Length > 0)
            {
                object picVal = _ownerReport._script.Evaluate(_pic._fieldName);
                _pic.Load(picVal);
            }
            // Uncalculated or empty text is used as it is. Only calculated text goes through the
            // script engine.
            _value = _calculated && _text != null && _text.Length > 0 && _ownerReport != null
                ? _ownerReport._script.Evaluate(_expr)
                : _text;
            // do running sum (#1049)
            if (_runningSum != RunningSumEnum.NoRunningSum)
            {
                try
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    if (_lastValue == null)
                    {
                        _lastValue = 0.0;
                    }
                    // Running sum: value + _lastValue. For example, 5 on top of a previous 12
                    // gives 17. The first record starts from 0.
                    _value = Convert.ToDouble(_value, ci) + Convert.ToDouble(_lastValue, ci);
                }
                catch 
                {
                }
            }
            _isDirty = false;
        }

        // handle switching Wingdings fonts (not needed in Everett)
        internal void CheckFont(bool wasCheck)
        {
            CultureInfo ic = CultureInfo.InvariantCulture;
            bool isWingdings = string.Compare(this.Font.Name, "WingDings", true, ic) == 0;
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                if (!isWingdings)
                {
                    this.Font.Name = "WingDings";
                }
            }
            else
            {
                if (wasCheck)
                {
                    if (isWingdings)
                    {
                        string fc = _ownerReport.Font.Name;
                        if (string.Compare(this.Font.Name, fc, true, ic) != 0)
                        {
                            this.Font.Name = fc;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resetting _lastValue clears the hide-duplicate and running-sum history whenever the
        /// expression changes.
        /// </summary>
        internal void UpdateExpression()
        {
            // reset so the section does not wing this time
            _lastValue = null;

            // check whether we need to calculate content or not
            if (!_calculated || _text == null || _text.Length == 0)
            {
                _expr = _text;
                _value = _text;
                return;
            }

            // update expression
            _expr = _text.Trim();
            // A leading '=' is optional and is removed.
            if (_expr.Length > 0 && _expr[0] == '=')
            {
                _expr = _expr.Substring(1).Trim();
            }
            if (_expr.IndexOf('*') > -1 &&
                _expr.ToLower().IndexOf("count") > -1)
            {
                // count(*) is rewritten to count(1) before evaluation.
                _expr = Regex.Replace(_expr, @"count\s*\(\s*\*", "count(1", RegexOptions.IgnoreCase);
            }
            _isDirty = true;
        }

        /// <summary>
        /// Returns the smallest vertical gap between this field and any field above it in the same
        /// section. It returns 0 when there is no such field.
        /// </summary>
        internal double GetGrowShrinkSpacing(bool useCG)
        {
            // safety
            if (_ownerReport == null)
            {
                return 0;
            }

            // find smallest space between this field and any other fields below it and on the same section
            bool gotOne = false;
            double small = 0;
            bool useTalleRen = _ownerReport.GrowShrinkMode == GrowShrinkModeEnum.TalleRen;
            for (int i = 0; i < _ownerReport._fields.Count; i++)
            {
                Field f = (Field)_ownerReport._fields[i];

                // same section, different field
                if (f._section != _section || f == this)
                {
                    continue;
                }

                // field is either above ours or on the same line
                if (f._top + f._height > _top)
                {
                    continue;
                }

                // if using TalleRen rules, skip if the fields intersect horizontally
                if (useTalleRen)
                {
                    // skip if other field is completely to the left or right 
                    if (f._left + f._width <= _left || f._left >= _left + _width)
                    {
                        continue;
                    }
                }

                // found a field below ours, use CG if necessary
                double height = f._visible ? f._heightCG : 0;
                double space = (useCG)
                    ? _topCG - (f._topCG + height)
                    : _top - (f._top + f._height);

                // use smallest value
                if (!gotOne || space < small)
                {
                    small = space;
                    gotOne = true;
                }
            }
            return small;
        }

        /// <summary>
        /// Fields that can neither grow nor shrink keep their design height. Otherwise the height
        /// comes from measuring the content.
        /// </summary>
        internal double GetHeightCG()
        {
            if (!_canGrow && !_canShrink)
            {
                return _height;
            }

            // handle visible
            if (!_visible && _canShrink)
            {
                return 0; // 5395
            }

            // handle HideDuplicates
            if (_hideDuplicates && _lastValue != null && _value != null &&
                _lastValue.ToString() == _value.ToString())
            {
                // A duplicate value that is hidden collapses to 0 only if the field can shrink.
                return _canShrink ? 0 : _height;
            }

            // if this is a subreport, the height has been calculated already
            if (_heightSR > 0)
            {
                return _heightSR;
            }

            // calculate actual height
            // this causes the contents to (partially) render, but it is nessesary
            // to determine whether we need page breaks for the Field (#13155)
            double height = Render(0, 0, true);
            if (_canShrink && height < _height)
            {
                return height;
            }
            if (_canGrow && height > _height)
            {
                return height;
            }
            return _height;
        }

        internal bool HandlePageBreakBefore(double y)
        {
            if (_ownerReport == null)
            {
                return false;
            }

            // get any pending page breaks (and remove the After one)
            Layout lo = _ownerReport.GetLayout();
            // Bit 512 marks a pending break as "after". It is masked off so that only "before"
            // breaks apply here.
            int forceBreak = lo._pendingPageBreak & ~512;

            // add any Before breaks
            if (((int)_forcePageBreak & (int)ForcePageBreakEnum.Before) != 0)
            {
                forceBreak |= (int)_forcePageBreak;
            }

            if (forceBreak == 0)
            {
                // if set to KeepTogether, check whether we need to move this to the next
                // page because it doesn't fit in this one (#1856)
                bool keepTogether = _mustKeepTogether || _keepTogether;
                // Pictures, barcodes and check boxes cannot be split, so they always move whole to
                // the next page.
                if (_pic != null && _pic._image != null)
                {
                    keepTogether = true;
                }
                if (_barCode != BarCodeEnum.None)
                {
                    keepTogether = true;
                }
                if (_checkBox != CheckBoxEnum.NoCheckBox)
                {
                    keepTogether = true;
                }
                // getheightcg => field height
                if (keepTogether && (y + _topCG > lo._pageTop))
                {
                    double remainingSpace = lo._currY + lo.GetSpaceLeft();
                    double bottom = y + _topCG + _heightCG;
                    if (bottom > remainingSpace)
                    {
                        // get the amount of space that was not used on this page
                        Section sec = _ownerReport.Sections[_section];
                        // The unused space on this page is added to the section remainder, to be
                        // painted on the next page.
                        sec._remainder += remainingSpace - y - _top;
                        forceBreak |= 1;
                    }
                }
            }

            // break?
            if (forceBreak != 0)
            {
                lo.NewPage(forceBreak);
                return true;
            }

            // return false if no page break was triggered
            return false;
        }

        internal void HandlePageBreakAfter()
        {
            if (_ownerReport == null)
            {
                return;
            }

            Layout lo = _ownerReport.GetLayout();

            // add any After breaks
            if (((int)_forcePageBreak & (int)ForcePageBreakEnum.After) != 0)
            {
                // The 512 flag tells NewPage and HandlePageBreakBefore that this break comes after
                // the field.
                lo.NewPage((int)_forcePageBreak | 512);
            }
        }

        private double GetLineWidthTw(Layout layout)
        {
            // Borders are at least one device pixel wide, converted to twips.
            return Math.Max(_lineWidth, Utils.ConvertUnits(1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, layout._doc.CreationDpi, 0));
        }

        private void FillPaddingBorder(double borderWidthTw, out Layout.PaddingBorderProps paddingBorder)
        {
            paddingBorder = new Layout.PaddingBorderProps();
            paddingBorder.PaddingLeft = _marginLeft;
            paddingBorder.PaddingTop = _marginTop;
            paddingBorder.PaddingRight = _marginRight;
            paddingBorder.PaddingBottom = _marginBottom;
            paddingBorder.BorderColor = _borderColor;
            paddingBorder.BorderStyle = _borderStyle;
            paddingBorder.BorderWidthTw = borderWidthTw;
        }

        private void RenderLine(Layout layout, RectangleD bounds, double lineWidthTw)
        {
            RenderLine line = new RenderLine(layout._doc);
            line.SplitVertBehavior = SplitBehaviorEnum.Never;
            Layout.LineStyleProps style = new Layout.LineStyleProps();
            style.LineColor = _borderColor;
            style.LineStyle = _borderStyle;
            style.LineWidthTw = lineWidthTw;
            layout._styleCache.SetStyle(line, this, style);
            switch (_lineSlant)
            {
                case LineSlantEnum.Up:
                    line.Line.X1 = Unit.Empty;
                    line.Line.Y1 = LengthRef.Predefined.SelfHeight;
                    line.Line.X2 = LengthRef.Predefined.SelfWidth;
                    line.Line.Y2 = Unit.Empty;
                    break;
                case LineSlantEnum.Down:
                    line.Line.X1 = Unit.Empty;
                    line.Line.Y1 = Unit.Empty;
                    line.Line.X2 = LengthRef.Predefined.SelfWidth;
                    line.Line.Y2 = LengthRef.Predefined.SelfHeight;
                    break;
                case LineSlantEnum.NoSlant:
                    line.Line.X1 = Unit.Empty;
                    line.Line.Y1 = Unit.Empty;
                    if (bounds.Width > bounds.Height)
                    {
                        line.Line.X2 = LengthRef.Predefined.SelfWidth;
                        line.Line.Y2 = Unit.Empty;
                    }
                    else
                    {
                        line.Line.X2 = Unit.Empty;
                        line.Line.Y2 = LengthRef.Predefined.SelfHeight;
                    }
                    break;
            }
            layout.RenderDirect(bounds, line);
        }

        private void RenderImage(Layout layout, RectangleD bounds, Image img, double lineWidthTw)
        {
            RenderImage r = new RenderImage(layout._doc);
            r.SplitVertBehavior = SplitBehaviorEnum.Never;
            Metafile mf = img as Metafile;
            if (mf == null)
                r.Image = img;
            else
                r.Metafile = mf;
            if (!string.IsNullOrEmpty(_linkValue))
                r.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            Layout.ImageStyleProps style = new Layout.ImageStyleProps();
            style.BackColor = _backColor;
            style.PictureAlign = _picAlign;
            style.PictureScale = _picScale;
            FillPaddingBorder(lineWidthTw, out style.PaddingBorder);
            layout._styleCache.SetStyle(r, this, style);
            layout.RenderDirect(bounds, r);
        }

        private void RenderText(Layout layout, RectangleD bounds, string str, bool rtf, double lineWidthTw)
        {
            RenderObject ro;
            if (rtf)
            {
                RenderRichText r = new RenderRichText(layout._doc);
                r.SplitVertBehavior = SplitBehaviorEnum.Never;
                r.Rtf = str;
                Layout.RtfStyleProps style = new Layout.RtfStyleProps();
                FillPaddingBorder(lineWidthTw, out style.PaddingBorder);
                style.BackColor = _backColor;
                layout._styleCache.SetStyle(r, this, style);
                ro = r;
            }
            else
            {
                RenderText r = new RenderText(layout._doc);
                r.SplitVertBehavior = SplitBehaviorEnum.Never;
                r.Text = str;
                Layout.TextStyleProps style = new Layout.TextStyleProps();
                FillPaddingBorder(lineWidthTw, out style.PaddingBorder);
                style.BackColor = _backColor;
                style.WordWrap = _wordWrap;
                style.Font = _font.Font;
                style.TextColor = _foreColor;
                style.LineSpacing = _lineSpacing;
                TalleRenUtils.GetTextAlignment(_align, str, out style.HorzAlign, out style.VertAlign);
                style.TextDirection = _textDir;
                layout._styleCache.SetStyle(r, this, style);
                ro = r;
            }
            if (!string.IsNullOrEmpty(_linkValue))
            {
                C1HyperlinkTextAttrs attrs = new C1HyperlinkTextAttrs(ro.Style.GetBackColor(null), ro.Style.GetTextColor(null), ro.Style.GetFontUnderline(null));
                ro.Style.VisitedHyperlinkAttrs = attrs;
                ro.Style.HoverHyperlinkAttrs = attrs;
                ro.Style.HyperlinkAttrs = attrs;
                ro.Hyperlink = new C1Hyperlink(new C1LinkTargetFile(_linkValue));
            }
            layout.RenderDirect(bounds, ro);
        }

        /// <summary>
        /// Renders current field
        /// </summary>
        internal void Render(double x, double y)
        {
			Render(x, y, false);
        }

        /// <summary>
        /// With measure set to true, this returns the content height (or width for rotated text)
        /// without drawing. Otherwise it returns the height that was rendered.
        /// </summary>
        internal double Render(double x, double y, bool measure)
        {
            // is this a subreport?
            if (_subreport != null)
            {
                return RenderAsSubreport(x, y, measure);
            }

            // check for subreport ExportFilter override
            ExportFilter export = _ownerReport.GetExportFilter();

            // build rectangle to render
            Layout lo = _ownerReport.GetLayout();
            RectangleD rc = new RectangleD(x + _left, y + _topCG, _width, _heightCG);

            // skip if field cannot fit on bottom of page and must be placed in the next page
            //
            // this must occur here because BreakAfter and KeepTogether fields do not know the upper limit of
            // the rendering (since HandlePageBreakBefore does not get called on them) and these produce
            // incorrect results (#2070)
            //
            // this fix causes other multi-page fields to break the pur page in which they begin
            // and so fix item #2276
            System.Drawing.Rectangle rcPx = lo.ToPixels(rc.X, rc.Y, rc.Width, rc.Height);

            // While a subreport is being rendered into a fixed-height field, content below
            // _bottomSR sets _cancelSR instead of being drawn. Page header and footer are exempt.
            if (lo._bottomSR > 0) //subreport grow/shrink calculation
                if (_section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter)
                {
                    double bottom = y + _topCG + _heightCG;
                    if (bottom > lo._bottomSR)
                    {
                        _ownerReport._cancelSR = true; //(#10319)
                        return rc.Height;
                    }
                }

            // track lowest position we render
            if (!measure && (_section != SectionTypeEnum.PageHeader && _section != SectionTypeEnum.PageFooter))
            {
                // The lowest point drawn is recorded so the page-break logic knows where the
                // content ends. Page header and footer are excluded.
                lo._pageBrkBottom = Math.Max(y + _topCG + _heightCG, lo._pageBrkBottom);
            }

            // get text
            if (_isDirty)
            {
                Calculate();
            }
            Image img = null;
            string str = null;
            if (_pic != null && _pic._image != null)
            {
                img = _pic._image;
            }

            // check hide duplicates
            if (img == null)
            {
                // A value equal to the previous record's value is skipped entirely and takes no
                // height. Picture fields are never hidden this way.
                if (_hideDuplicates &&
                    _value != null && _lastValue != null &&
                    _value.ToString() == _lastValue.ToString())
                {
                    return 0;
                }
                // Calculated values pass through the Format string. Literal text is used as it is.
                str = (_calculated) 
                    ? ScriptEngine.Format(_value, _format)
                    : (_value == null) ? null : _value.ToString();
            }

            // render Barcode fields
            if (_barCode != BarCodeEnum.None && str != null)
            {
                // The barcode image replaces the text, so only the image is rendered from here on.
                img = GetBarCodeImage(str, rcPx);
                str = null;
            }

            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                bool b;
                try
                {
                    // A value that cannot be converted to a number leaves str as it was, because
                    // the exception is swallowed.
                    b = Convert.ToDouble((_value), CultureInfo.CurrentCulture) != 0;
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            str = b ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
                            break;
                        case CheckBoxEnum.CrossBox:
                            str = b ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
                            break;
                        case CheckBoxEnum.RadioButton:
                            str = b ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                            break;
                    }
                }
                catch
                {
                }
            }

            GetRenderContent(ref str, ref img, false);

            // measure
            if (measure)
            {
                return Measure(lo, str, img);
            }

            // handle field overlays - do this first the just hide/show logic so it still works
            if (str != null && str.IndexOf("#\bPages\b#") > -1)
            {
                if (export != null)
                {
                    export.RenderField(this, Utils.Round(rc), str);
                }
                FieldOverlay overlay = new FieldOverlay(this, str, lo._currPage, x, y);
                lo._fieldOverlays.Add(overlay);
                
                return rc.Height;
            }

            // build convenient pen to draw borders
            double lineWidthTw = GetLineWidthTw(lo);

            // line slant
            if (_lineSlant != LineSlantEnum.NoSlant && this.BorderStyle != BorderStyleEnum.Transparent)
            {
                RenderLine(lo, rc, lineWidthTw);
                if (export != null)
                    export.RenderField(this, Utils.Round(rc), string.Empty);
                return rc.Height;
            }

            // The bounds are widened by half the pen width so the border stroke surrounds the
            // content, and they are at least one pen wide.
            if (_borderStyle != BorderStyleEnum.Transparent)
            {
                rc.Inflate(lineWidthTw / 2.0d, lineWidthTw / 2.0d);
                rc.Width += 1;
                rc.Height += 1;
                if (rc.Width < lineWidthTw) rc.Width = lineWidthTw;
                if (rc.Height < lineWidthTw) rc.Height = lineWidthTw;
            }

            // handle RenderField on image
            if (img != null)
            {
                if (export != null)
                    export.RenderField(this, Utils.Round(rc), string.Empty, img);
                // Images are drawn into the document unless the exporter does not use images. It
                // still receives RenderField first.
                if (export == null || export.UsesImages())
                    RenderImage(lo, rc, img, lineWidthTw);
                return rc.Height;
            }

            if (str == null)
                str = string.Empty;

            // keep text together if filter is binary or if this is an RTF field
            bool keepTogether = _mustKeepTogether;
            // RTF sent to an RtfFilter, and rotated text, cannot be split across pages, so they
            // are drawn in one piece.
            if (RTF && export is RtfFilter && str.StartsWith(@"{\rtf1"))
            {
                keepTogether = true;         // XOR #5024
            }
            if (_textDir != TextDirectionEnum.Normal)
            {
                keepTogether = true;         // XOR #5024
            }
            if (keepTogether)
            {
                if (export != null)
                    export.RenderField(this, Utils.Round(rc), str);
                if (export == null || export.UsesImages())
                    RenderText(lo, rc, str, RTF && str.StartsWith(@"{\rtf1"), lineWidthTw);

                // remove section remainder
                Section sec = _ownerReport.Sections[_section];
                // A field drawn in one piece clears the section remainder so that no continuation
                // fill is painted.
                sec._remainder = 0;

                return rc.Height;
            }

            // gota love this: multi-page text (#1659)
            return RenderMultiPageText(rc, str, export);
        }

        /// <summary>
        /// Matches count(*) with optional spaces, in any letter case.
        /// </summary>
        internal static Regex _rxCount = new Regex(@"count *\( *\* *\)",
            RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private double RenderMultiPageText(RectangleD bounds, string str, ExportFilter export)
		{
			bool rtf = this._rtf;
            // Exporters that do not draw images get plain text taken from the RTF, so the split
            // works on characters instead of RTF markup.
            if (export != null && !export.UsesImages())
            {
                if (this._rtf && str.StartsWith(@"{\rtf1"))
                {
                    using (C1RichText C1Rtf = new C1RichText())
                    {
                        C1Rtf.SetRtf(str);
                        str = C1Rtf.GetText();
                        rtf = false;
                    }
                }
            }
		    return RenderMultiPageTextInternal(bounds, str, rtf, export);
		}

		/// <summary>
		/// In RTF mode the offsets are not added back to the fitted height, and maxLineHeight is
		/// fixed at 1.0. As a result, any fitted height of 1 or more counts as at least one line.
		/// </summary>
		private void MeasureText(Layout layout, bool rtf, string str, int startIndex, double maxWidth, double maxHeight, bool autoHeight, double leftOffset, double topOffset, double rightOffset, double bottomOffset, out double fittedHeight, out int fittedCharCount, out double maxLineHeight)
		{
            if (rtf)
            {
                using (C1RichText C1Rtf = new C1RichText())
                {
                    C1Rtf.SetRtf(str);
                    double height;
                    if (autoHeight)
                    {
                        // A very large height stands in for an unbounded layout when autoHeight is
                        // set.
                        height = 1000000;
                    }
                    else
                    {
                        height = maxHeight - topOffset - bottomOffset;
                    }
                    C1RichText.MeasureInfo mi = C1Rtf.Measure(layout._doc.CreationGraphics, new RectangleD(0, 0, (maxWidth - leftOffset - rightOffset), height), UnitTypeEnum.Twip, startIndex, -1);
                    fittedHeight = mi.BoundsRect.Height;
                    fittedCharCount = mi.FittedCharsCount;
                    maxLineHeight = 1.0;
                }
            }
            else
            {
                using (C1TextBase c1Text = CreateC1TextForMeasure(layout._doc, str, startIndex))
                {
                    c1Text.Measure(layout._doc, maxWidth - leftOffset - rightOffset, maxHeight - topOffset - bottomOffset, false, autoHeight);
                    fittedHeight = c1Text.FittedHeight + topOffset + bottomOffset;
                    fittedCharCount = c1Text.FittedCharCount;
                    maxLineHeight = c1Text.GetMaxLineHeight();
                }
            }
		}

        private void RenderText(Layout layout, RectangleD bounds, bool rtf, string str, int firstIndex, int length, double lineWidthTw)
        {
            string s;
            if (string.IsNullOrEmpty(str))
            {
                s = string.Empty;
            }
            else if (rtf)
            {
                using (C1RichText C1Rtf = new C1RichText())
                {
                    C1Rtf.SetRtf(str);
                    // For RTF, the selection keeps the formatting of the chosen character range.
                    C1Rtf.SetSelection(firstIndex, length);
                    s = C1Rtf.GetSelectedRtf();
                }
            }
            else
            {
                // A length of -1 means everything from firstIndex to the end of the string.
                if (length == -1)
                {
                    length = str.Length - firstIndex;
                }
                s = str.Substring(firstIndex, length);
            }
            RenderText(layout, bounds, s, rtf, lineWidthTw);
        }
        
        // render text that spans more than one page
		private double RenderMultiPageTextInternal(RectangleD bounds, string str, bool rtf, ExportFilter export)
		{
			Layout lo = _ownerReport.GetLayout();
			double pageSpaceLeft = lo._currY + lo.GetSpaceLeft();

            // do not split text in the Page Header or Page Footer. If we do, the remainder of the page
            // would not render in the Section remainder class.
            if (_section == SectionTypeEnum.PageHeader || _section == SectionTypeEnum.PageFooter)
            {
                // Page header and footer text is never split, because the section remainder logic
                // cannot fill the rest of those sections.
                pageSpaceLeft = double.MaxValue;
            }

            // #2466.
            if (lo._isRenderingPageHdrFtr)
            {
                pageSpaceLeft = double.MaxValue;
            }

            double marginLeft, marginTop, marginRight, marginBottom;
            GetMargins(out marginLeft, out marginTop, out marginRight, out marginBottom);

		    // iterate over all parts of the text
			int startIndex = 0;
			bool firstPass = true;
            Section sec = _ownerReport.Sections[_section];

			double lineWidthTw = GetLineWidthTw(lo);
			
            // Each pass lays out as much text as fits above pageSpaceLeft, then starts a new page
            // and continues from startIndex. It ends only through the early returns: when the rest
            // fits, or when a later pass finds no room at all.
            while (true)
			{
				// can we measure the text with unlimited height?
				if (bounds.Bottom <= pageSpaceLeft)
				{
					double fittedHeight = 0;
					int fittedCharCount;
					double maxLineHeight;

                    MeasureText(lo, _rtf, str, startIndex, bounds.Width, 0.0, true, marginLeft, marginTop, marginRight, marginBottom, out fittedHeight, out fittedCharCount, out maxLineHeight);
               	
					if (_canGrow && fittedHeight > bounds.Height)
					{
						bounds.Height = fittedHeight;
					}
					
					// render remainder at top of page
					if (!firstPass)
					{
                        // On a continuation page, the section's background is painted behind the
                        // carried-over text, at least as tall as the text.
                        double oldRemainderX, top;
                        lo.GetSectionPosition(sec, out oldRemainderX, out top);
						top = lo._currY;

                        RectangleD secFillRect = sec.GetRectangle(lo, oldRemainderX, top);
                        double newRemainder = lo.GetSpaceLeft();
                        // The fill is clamped to the space left on this page. Unlike the split
                        // path, this final pass does not reduce _remainder.
                        if (sec._remainder > newRemainder)
                        {
                            secFillRect.Height = newRemainder;
                        }
                        else
                        {
                            secFillRect.Height = sec._remainder;
                        }
                        if (secFillRect.Bottom < bounds.Bottom)
                            secFillRect.Height = bounds.Bottom - bounds.Y;

                        RenderArea ra = new RenderArea(lo._doc);
                        ra.Style.BackColor = sec.BackColor;
                        ra.SplitHorzBehavior = SplitBehaviorEnum.Never;
                        lo.RenderDirect(secFillRect, ra);
					}

                    lo._pageBrkBottom = Math.Max(bounds.Bottom, lo._pageBrkBottom);
                    if (export != null)
                        export.RenderField(this, Utils.Round(bounds), str.Substring(startIndex));

                    RenderText(lo, bounds, rtf, str, startIndex, -1, lineWidthTw);

					// clean up and get outta here
					return bounds.Bottom;
				}


				// calculate height based on what'll fit now
				RectangleD bounds2 = bounds;
				bounds2.Height = pageSpaceLeft - bounds.Y;
				
                
                // The raw space left is kept, even when negative, so that the new page can shift
                // the continuation down by the same overshoot.
                double oldBottom = bounds2.Height;
                // If no space is left on a later pass, the loop stops so it cannot add empty pages
                // forever. On the first pass a 1-twip height still lets the loop go on to a new
                // page.
                if (bounds2.Height < 0) // #13012
                {
                    if (!firstPass)
                        return bounds.Bottom;
                    bounds2.Height = 1; //fix #10952
                }
                // measure the string
                double fittedHeight2;
                int fittedCharCount2;
                double maxLineHeight2;

                MeasureText(lo, rtf, str, startIndex, bounds2.Width, bounds2.Height, false, marginLeft, marginTop, marginRight, marginBottom, out fittedHeight2, out fittedCharCount2, out maxLineHeight2);

				bounds2.Height = fittedHeight2;
				// A fitted height smaller than one line means nothing fits here, so nothing is
				// drawn on this page and all of the text carries over.
				if (bounds2.Height >= maxLineHeight2)
				{
					// let the report have its way with potentially invisible content removed #979
                    if (export != null)
                    {
                        int charCount = fittedCharCount2;
                        // The exporter only receives the portion when the start and count describe
                        // a valid substring.
                        if (startIndex > -1 && charCount > -1 && startIndex + charCount <= str.Length)
                        {
                            string portion = str.Substring(startIndex, charCount);
                            export.RenderField(this, Utils.Round(bounds2), portion);
                        }
                    }

					// render remainder at top of page. Do this in both HTML and
                    // RTF filters (#3466, #3474, #3626, #3648)
                    if (!firstPass)
                    {
                        double oldRemainderX, top;
                        lo.GetSectionPosition(sec, out oldRemainderX, out top);

                        top = lo._currY; // page may have changed
                        RectangleD secFillRect = sec.GetRectangle(lo, oldRemainderX, top);

                        // The remainder is used up page by page. For example, a remainder of 5000
                        // twips with 3000 left on the page paints 3000 and carries 2000 forward.
                        double newRemainder = lo.GetSpaceLeft();
                        if (sec._remainder > newRemainder)
                        {
                            secFillRect.Height = newRemainder;
                            sec._remainder -= newRemainder;
                        }
                        else
                        {
                            secFillRect.Height = sec._remainder;
                            sec._remainder = 0;
                        }
                        if (secFillRect.Bottom < bounds2.Bottom)
                            secFillRect.Height = bounds2.Bottom - bounds2.Y;

                        RenderArea ra = new RenderArea(lo._doc);
                        ra.Style.BackColor = sec.BackColor;
                        ra.SplitHorzBehavior = SplitBehaviorEnum.Never;
                        lo.RenderDirect(secFillRect, ra);
                    }

                    // don't render empty strings
                    if (fittedCharCount2 > 0)
                        RenderText(lo, bounds2, rtf, str, startIndex, fittedCharCount2, lineWidthTw);

					// next iteration
					startIndex += fittedCharCount2;
					// The field's remaining height shrinks by what was placed. For example, 3000
					// twips of bounds with 1800 fitted leaves 1200 twips for the next page.
					bounds.Height -= bounds2.Height;
				}
                lo._pageBrkBottom = Math.Max(bounds2.Bottom, lo._pageBrkBottom);

				firstPass = false;

				// new page
				lo.NewPage();
				pageSpaceLeft = lo._currY + lo.GetSpaceLeft();
				// After a negative overshoot, the next Y moves down by that amount. For example,
				// with oldBottom = -200 and _currY = 1000, Y becomes 1200.
				bounds.Y = (oldBottom < 0) ? (lo._currY - oldBottom) : lo._currY;
			}
		}
	}
}

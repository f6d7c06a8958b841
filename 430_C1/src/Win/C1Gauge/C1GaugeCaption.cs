using System;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.C1Gauge.Design;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Captions are text labels that help to annotate and better visualize gauges.
    /// </summary>
    public class C1GaugeCaption : C1GaugeBaseShape, ICustomTypeDescriptor
    {
        private double _rotateAngle;
        private double _width = double.NaN;
        private double _height = double.NaN;
        private Color _color = Color.Empty;
        private string _text = string.Empty;
        private string _commonFontName = string.Empty;
        private Font _font;
        private double _fontSize = double.NaN;
        private StringFormatFlags _flags;
        private StringTrimming _trimming = StringTrimming.EllipsisCharacter;
        private StringAlignment _alignment = StringAlignment.Center;
        private StringAlignment _lineAlignment = StringAlignment.Center;

        /// <summary>
        /// Initializes a new instance of the C1GaugeCaption class.
        /// </summary>
        public C1GaugeCaption()
        {
            _flags = StringFormatFlags.FitBlackBox
                | StringFormatFlags.LineLimit
                | StringFormatFlags.NoClip;
        }

        #region serialization

        /// <summary>
        /// The XML element name for a caption. It must match what the loader expects when it
        /// recreates shapes from a file.
        /// </summary>
        internal override string GetXmlNodeName() => "caption";

        /// <summary>
        /// Every attribute is read with a default value. A missing attribute therefore resets its
        /// property instead of keeping the previous value. This matches SaveAttributes, which
        /// leaves out attributes that hold their default.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            Text = GaugeXmlHelper.ReadStringAttribute(node, "text", string.Empty);
            CommonFontName = GaugeXmlHelper.ReadStringAttribute(node, "commonFontName", string.Empty);
            // An absent or empty "color" attribute means Color.Empty, and the caption then draws
            // in the host's fore colour.
            string a = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
            if (a.Length > 0) Color = GaugeUtils.StringToColor(a); else ResetColor();
            a = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
            if (a.Length > 0)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                // Font is read and written with the invariant culture, so a saved file parses the
                // same on machines with other culture settings.
                Font = (Font)tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, a);
            }
            else Font = null;
            FontSize = GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);
            DirectionRightToLeft = GaugeXmlHelper.ReadBoolAttribute(node, "directionRightToLeft", false);
            DirectionVertical = GaugeXmlHelper.ReadBoolAttribute(node, "directionVertical", false);
            NoClip = GaugeXmlHelper.ReadBoolAttribute(node, "noClip", true);
            NoWrap = GaugeXmlHelper.ReadBoolAttribute(node, "noWrap", false);
            a = GaugeXmlHelper.ReadStringAttribute(node, "trimming", string.Empty);
            // Enum.Parse throws ArgumentException for a name that is not a StringTrimming member.
            // The same happens for the two alignment attributes below.
            if (a.Length > 0) Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), a);
            else Trimming = StringTrimming.EllipsisCharacter;
            a = GaugeXmlHelper.ReadStringAttribute(node, "alignment", string.Empty);
            if (a.Length > 0) Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), a);
            else Alignment = StringAlignment.Center;
            a = GaugeXmlHelper.ReadStringAttribute(node, "lineAlignment", string.Empty);
            if (a.Length > 0) LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), a);
            else LineAlignment = StringAlignment.Center;
            RotateAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "rotateAngle", 0.0);
            Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", double.NaN);
            Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", double.NaN);
        }

        /// <summary>
        /// Each Write* helper takes the same default as LoadAttributes and leaves out values equal
        /// to it. The two sides must keep identical defaults.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
            GaugeXmlHelper.WriteStringAttribute(writer, "text", Text, string.Empty);
            GaugeXmlHelper.WriteStringAttribute(writer, "commonFontName", CommonFontName, string.Empty);
            if (ShouldSerializeColor()) writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
            if (Font != null)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
                string s = tc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
                writer.WriteAttributeString("font", s);
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", FontSize, double.NaN);
            GaugeXmlHelper.WriteBoolAttribute(writer, "directionRightToLeft", DirectionRightToLeft, false);
            GaugeXmlHelper.WriteBoolAttribute(writer, "directionVertical", DirectionVertical, false);
            GaugeXmlHelper.WriteBoolAttribute(writer, "noClip", NoClip, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "noWrap", NoWrap, false);
            if (Trimming != StringTrimming.EllipsisCharacter) writer.WriteAttributeString("trimming", Trimming.ToString());
            if (Alignment != StringAlignment.Center) writer.WriteAttributeString("alignment", Alignment.ToString());
            if (LineAlignment != StringAlignment.Center) writer.WriteAttributeString("lineAlignment", LineAlignment.ToString());
            GaugeXmlHelper.WriteDoubleAttribute(writer, "rotateAngle", RotateAngle, 0.0);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "width", Width, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "height", Height, double.NaN);
        }

        #endregion

        internal override C1GaugeBaseShape CreateInstance() => new C1GaugeCaption();

        /// <summary>
        /// Throws InvalidCastException if shape is not a C1GaugeCaption. Fields are set directly,
        /// so no NotifyOwner call is made for them.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeBaseShape shape)
        {
            base.CopySettingsFrom(shape);
            C1GaugeCaption obj = (C1GaugeCaption)shape;
            _text = obj._text;
            _commonFontName = obj._commonFontName;
            _color = obj._color;
            // The Font reference is shared with the source caption, not cloned.
            _font = obj._font;
            _fontSize = obj._fontSize;
            // The four format flags share _flags and have no separate fields, so they go through
            // their setters. These call NotifyOwner when the value changes.
            DirectionRightToLeft = obj.DirectionRightToLeft;
            DirectionVertical = obj.DirectionVertical;
            NoClip = obj.NoClip;
            NoWrap = obj.NoWrap;
            _trimming = obj._trimming;
            _alignment = obj._alignment;
            _lineAlignment = obj._lineAlignment;
            _rotateAngle = obj._rotateAngle;
            _width = obj._width;
            _height = obj._height;
        }

        #region ICustomTypeDescriptor

        /// <summary>
        /// Every member passes noCustomTypeDesc = true so TypeDescriptor reads the class metadata
        /// directly. Without it, the call would come back into this descriptor.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, /* noCustomTypeDesc = */ true);

        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, /* noCustomTypeDesc = */ true);

        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, /* noCustomTypeDesc = */ true);

        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, /* noCustomTypeDesc = */ true);

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, /* noCustomTypeDesc = */ true);

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, /* noCustomTypeDesc = */ true);

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, /* noCustomTypeDesc = */ true);

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, /* noCustomTypeDesc = */ true);

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, /* noCustomTypeDesc = */ true);

        /// <summary>
        /// While a font template name is set, the property grid hides Color, Font and FontSize,
        /// since the template supplies them. RefreshProperties.All on CommonFontName makes the grid
        /// ask again when the name changes.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection ret = TypeDescriptor.GetProperties(this, attributes, /* noCustomTypeDesc = */ true);
            if (CommonFontName.Length > 0)
            {
                // Filtering applies only when the request includes Browsable(true), as the
                // property grid sends. Other callers still see all properties.
                for (int i = 0; i < attributes.Length; i++)
                {
                    BrowsableAttribute attr = attributes[i] as BrowsableAttribute;
                    if (attr?.Browsable == true) return FilterCommonFontNameProperties(ret);
                }
            }
            return ret;
        }

        private PropertyDescriptorCollection FilterCommonFontNameProperties(PropertyDescriptorCollection originalCollection)
        {
            ArrayList a = new ArrayList(originalCollection.Count);
            foreach (PropertyDescriptor p in originalCollection)
            {
                string name = p.Name;
                // These names must stay in step with the property names declared below.
                if (name != "Color" && name != "Font" && name != "FontSize") a.Add(p);
            }
            PropertyDescriptor[] new_props = new PropertyDescriptor[a.Count];
            a.CopyTo(new_props, 0);
            return new PropertyDescriptorCollection(new_props);
        }

        /// <summary>
        /// Without an attribute filter the full, unfiltered set is returned.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() => TypeDescriptor.GetProperties(this, /* noCustomTypeDesc = */ true);

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Specifies the text displayed in this caption.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        [C1Description("C1GaugeCaption.Text", "The text displayed in this caption.")]
        public string Text
        {
            get => _text;
            set
            {
                // Null is stored as an empty string, and empty text draws nothing.
                if (value == null) value = string.Empty;
                if (_text != value)
                {
                    _text = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the name of the font and color template.
        /// </summary>
        /// <remarks>
        /// This property is examined at every drawing operation. If it is not empty, 
        /// the Color, Font, and FontSize properties have no effect as long as the specified 
        /// font and color template is found.
        /// </remarks>
        [Editor(typeof(CommonFontNameEditor), typeof(UITypeEditor))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeCaption.CommonFontName", "Specifies the name of the font and color template.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.All)]
        public string CommonFontName
        {
            get => _commonFontName;
            set
            {
                // Null is stored as an empty string, which means "no template".
                if (value == null) value = string.Empty;
                if (_commonFontName != value)
                {
                    _commonFontName = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the Color used to display text caption.
        /// </summary>
        /// <remarks>
        /// This property is examined at every drawing operation 
        /// as long as the CommonFontName property is empty or contains an invalid name.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1GaugeCaption.Color", "Specifies the Color used to display text caption.")]
        public Color Color
        {
            get => _color;
            set
            {
                // Color.Empty is the default; it means the host's fore colour is used when
                // drawing.
                if (_color != value)
                {
                    _color = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether Color property should be persisted.
        /// </summary>
        /// <returns>
        /// If Color property doesn't equals to Color.Empty, ShouldSerializeColor method returns true.
        /// </returns>
        protected bool ShouldSerializeColor() => Color != Color.Empty;

        /// <summary>
        /// Resets the Color property to the default value (Color.Empty).
        /// </summary>
        protected void ResetColor() => Color = Color.Empty;

        /// <summary>
        /// Specifies the font used to display text caption.
        /// </summary>
        /// <remarks>
        /// This property is examined at every drawing operation as long as the CommonFontName 
        /// property is empty or contains an invalid name.
        /// </remarks>
        [DefaultValue((string)null)]
        [Localizable(true)]
        [C1Category("Appearance")]
        [C1Description("C1GaugeCaption.Font", "Specifies the font used to display text caption.")]
        public Font Font
        {
            get => _font;
            set
            {
                if (_font != value)
                {
                    _font = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Scalable logical value representing font size (in logical units).
        /// </summary>
        /// <remarks>
        /// This property is examined at every drawing operation as long as the CommonFontName 
        /// property is empty or contains an invalid name.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("C1GaugeCaption.FontSize", "Logical value representing the scalable font size.")]
        [DefaultValue(double.NaN)]
        public double FontSize
        {
            get => _fontSize;
            set
            {
                // Zero and negative sizes are ignored without error. NaN means the font's own size
                // is used unscaled.
                if (_fontSize != value && (double.IsNaN(value) || value > 0))
                {
                    _fontSize = value;
                    NotifyOwner();
                }
            }
        }

        #region format flags

        /// <summary>
        /// Indicates whether unwrapped text reaching outside the formatting rectangle is allowed to show.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.NoClip", "If set to True, unwrapped text reaching outside the formatting rectangle is allowed to show.")]
        [DefaultValue(true)]
        public bool NoClip
        {
            // NoClip starts set in the constructor, which matches DefaultValue(true).
            get => (_flags & StringFormatFlags.NoClip) == StringFormatFlags.NoClip;
            set
            {
                if (NoClip != value)
                {
                    if (value) _flags |= StringFormatFlags.NoClip;
                    else _flags &= ~StringFormatFlags.NoClip;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether text wrapping between lines when formatting within a rectangle is disabled.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.NoWrap", "If set to True, text wrapping between lines when formatting within a rectangle is disabled.")]
        [DefaultValue(false)]
        public bool NoWrap
        {
            get => (_flags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap;
            set
            {
                if (NoWrap != value)
                {
                    if (value) _flags |= StringFormatFlags.NoWrap;
                    else _flags &= ~StringFormatFlags.NoWrap;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates how text is trimmed when it exceeds the edges of the layout rectangle.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.Trimming", "Indicates how text is trimmed when it exceeds the edges of the layout rectangle.")]
        [DefaultValue(StringTrimming.EllipsisCharacter)]
        public StringTrimming Trimming
        {
            get => _trimming;
            set
            {
                if (_trimming != value)
                {
                    _trimming = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>Indicates whether the text is displayed from right to left.
        /// </summary>
        /// <remarks>
        /// If this value is set to true, the text is read from right to left that could 
        /// be required for Hebrew or Arabic text.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.DirectionRightToLeft", "Indicates whether the Text is displayed from right to left.")]
        [DefaultValue(false)]
        public bool DirectionRightToLeft
        {
            get =>
                (_flags & StringFormatFlags.DirectionRightToLeft)
                == StringFormatFlags.DirectionRightToLeft;
            set
            {
                if (DirectionRightToLeft != value)
                {
                    if (value) _flags |= StringFormatFlags.DirectionRightToLeft;
                    else _flags &= ~StringFormatFlags.DirectionRightToLeft;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Indicates whether the text is displayed in vertical direction.
        /// </summary>
        /// <remarks>
        /// If this value is set to true, the text is written in the vertical direction. 
        /// Set this to true for a vertical Chinese, Japanese, or Korean text.
        /// </remarks>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.DirectionVertical", "Indicates whether the Text is displayed in vertical direction.")]
        [DefaultValue(false)]
        public bool DirectionVertical
        {
            get =>
                (_flags & StringFormatFlags.DirectionVertical)
                == StringFormatFlags.DirectionVertical;
            set
            {
                if (DirectionVertical != value)
                {
                    if (value) _flags |= StringFormatFlags.DirectionVertical;
                    else _flags &= ~StringFormatFlags.DirectionVertical;
                    NotifyOwner();
                }
            }
        }

        #endregion

        /// <summary>
        /// Specifies text alignment information on the vertical plane.
        /// </summary>
        [DefaultValue(StringAlignment.Center)]
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.Alignment", "Specifies text alignment information on the vertical plane.")]
        public StringAlignment Alignment
        {
            get => _alignment;
            set
            {
                if (_alignment != value)
                {
                    _alignment = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the line alignment on the horizontal plane.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.LineAlignment", "Specifies the line alignment on the horizontal plane.")]
        [DefaultValue(StringAlignment.Center)]
        public StringAlignment LineAlignment
        {
            get => _lineAlignment;
            set
            {
                if (_lineAlignment != value)
                {
                    _lineAlignment = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the rotation angle (pivot point is at the center of the caption).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.RotateAngle", "Specifies the rotation angle (pivot point is at the center of the caption).")]
        [DefaultValue(0.0)]
        public double RotateAngle
        {
            get => _rotateAngle;
            set
            {
                // NaN is ignored; any other angle is accepted and normalized only at draw time.
                if (_rotateAngle != value && !double.IsNaN(value))
                {
                    _rotateAngle = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the logical (positive) or fraction-based (negative) width of the caption.
        /// </summary>
        /// <remarks>
        /// If this property is set to NaN, the width is automatically computed to fit whole text.
        /// </remarks>
        [DefaultValue(double.NaN)]
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.Width", "Specifies the logical (positive) or fraction-based (negative) width of the caption.")]
        public double Width
        {
            get => _width;
            set
            {
                // Any value is accepted, including NaN (auto size). A positive value is multiplied
                // by the layout scale; a negative one is a fraction of the layout width.
                if (_width != value)
                {
                    _width = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the logical (positive) or fraction-based (negative) height of the caption.
        /// </summary>
        /// <remarks>
        /// If this property is set to NaN, the height is automatically computed to fit the text that is 
        /// wrapped or unwrapped.
        /// </remarks>
        [DefaultValue(double.NaN)]
        [C1Category("Layout")]
        [C1Description("C1GaugeCaption.Height", "Specifies the logical (positive) or fraction-based (negative) height of the caption.")]
        public double Height
        {
            get => _height;
            set
            {
                // Same rule as Width, with a negative value taken as a fraction of the layout
                // height.
                if (_height != value)
                {
                    _height = value;
                    NotifyOwner();
                }
            }
        }

        #endregion

        /// <summary>
        /// Fill the list with the names of the common fonts available for this caption.
        /// </summary>
        /// <param name="list">An IList (ArrayList is recommended) to add the names to</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillCommonFontNames(IList list)
        {
            // The list is always cleared first. It stays empty when the caption has no owner.
            list.Clear();
            if (OwnerInner == null) return;
            C1GaugeBase g = ((IGaugeNode)OwnerInner).NotifyOwner();
            // Names from the gauge's own templates come first, then the host's.
            if (g != null) g.CommonFonts.CopyNamesTo(list);
            GaugeContainer2 p = ((IGaugeNode)OwnerInner).GetHost();
            if (p != null) p.CommonFonts().CopyNamesTo(list);
        }

        /// <summary>
        /// Draws the text centred on the caption's screen point and rotated about it. It also
        /// registers a hit region when hit testing is enabled.
        /// </summary>
        internal override void DrawShape(Graphics g, LayoutBox spi)
        {
            string text = Text;
            if (text.Length == 0) return;
            double width = Width;
            // For example, Width -0.5 with a layout width of 200 gives 100. Width 30 with a scale
            // of 2 gives 60.
            if (!double.IsNaN(width)) width *= width < 0.0 ? -spi.width : spi.scale;
            double height = Height;
            if (!double.IsNaN(height))
                height *= height < 0.0 ? -spi.height : spi.scale;
            Color color;
            double fs;
            Font font;
            // A template found by name overrides all three of the caption's own settings. An
            // unknown name falls back to them.
            CommonFont cf = GetCommonFont();
            if (cf != null)
            {
                color = cf.Color;
                fs = cf.FontSize;
                font = cf.Font;
            }
            else
            {
                color = Color;
                fs = FontSize;
                font = Font;
            }
            if (font == null) font = ((IGaugeNode)OwnerInner).GetHost().OwnerFont();
            // The size is in pixels. For example, FontSize 12 at scale 1.5 gives an 18 px font.
            // Only a font created here is disposed later; the others belong to the caption, the
            // template or the host.
            if (!double.IsNaN(fs)) font = new Font(font.FontFamily, (float)(fs * spi.scale), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
            // Text is skipped when the font size is below 0.1.
            if (font.Size < 0.1f)
            {
                if (!double.IsNaN(fs)) font.Dispose();
                return;
            }
            RenderTo(g);
            if (color.IsEmpty) color = ((IGaugeNode)OwnerInner).GetHost().OwnerForeColor();
            SolidBrush sb = new SolidBrush(color);
            SizeF size;
            StringFormat sf = (StringFormat)StringFormat.GenericDefault.Clone();
            sf.FormatFlags = _flags;
            sf.Alignment = Alignment;
            sf.LineAlignment = LineAlignment;
            sf.Trimming = Trimming;
            if (double.IsNaN(width))
            {
                size = g.MeasureString(text, font, PointF.Empty, sf);
                width = size.Width;
                if (double.IsNaN(height)) height = size.Height;
            }
            else if (double.IsNaN(height))
            {
                // The layout width is rounded to whole pixels here, so 99.6 becomes 100.
                size = g.MeasureString(text, font, (int)(width + 0.5), sf);
                height = size.Height;
            }
            // A measured or scaled size of 0 still gives a rectangle with positive size.
            width += 1e-4;
            height += 1e-4;
            // The rectangle is centred on the origin so that the rotation below pivots about the
            // caption's centre. For example, 100 x 20 gives (-50, -10, 100, 20).
            GaugeRect r = new GaugeRect(-width * 0.5, -height * 0.5, width, height);
            float cx = GetScreenX(spi);
            float cy = GetScreenY(spi);
            float ra = (float)GaugeUtils.NormalizeAngle(RotateAngle);
            // GDI+ prepends each transform, so the text is first rotated about the origin and then
            // moved to (cx, cy). Swapping the two calls would change the pivot.
            g.TranslateTransform(cx, cy);
            g.RotateTransform(ra);
            g.DrawString(text, font, sb, r.ToRectangleF(), sf);
            // This clears every transform on g, including any that was there before this method
            // ran.
            g.ResetTransform();
            sb.Dispose();
            sf.Dispose();
            if (!double.IsNaN(fs)) font.Dispose();
            if (CanHitTest())
            {
                // The matrix repeats the drawing transform, so the hit region covers exactly the
                // rotated text rectangle.
                Matrix m = new Matrix();
                m.Translate(cx, cy);
                m.Rotate(ra);
                Region reg = new Region(r.ToRectangleF());
                reg.Transform(m);
                m.Dispose();
                HitRegion hr = new HitRegion(this);
                hr.Union(reg);
                reg.Dispose();
                // Parts outside the current clip cannot be hit.
                hr.Intersect(g.Clip);
                ExportTo(hr);
            }
            DrawOverlay(g);
        }

        /// <summary>
        /// The gauge's own template wins over a host template with the same name. Returns null when
        /// the name is empty or matches neither.
        /// </summary>
        private CommonFont GetCommonFont()
        {
            CommonFont cf = null;
            string n = CommonFontName;
            if (n.Length > 0)
            {
                C1GaugeBase g = ((IGaugeNode)OwnerInner).NotifyOwner();
                if (g != null) cf = g.CommonFonts[n];
                if (cf == null)
                    cf = ((IGaugeNode)OwnerInner).GetHost().CommonFonts()[n];
            }
            return cf;
        }
    }
}

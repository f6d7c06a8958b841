/*
 * Draws the tick marks of a radial or linear gauge scale and keeps their layout, shape, image and
 * fill settings. Every public setter that changes a value calls NotifyOwner. The full and view XML
 * pairs read and write the same attributes, and a value equal to its default is not written.
 * Render first applies the clip and then calls the radial or linear overload. Each overload
 * resolves the bounds and collects the tick values. It then walks those values while stepping
 * forward through the sorted value images and value colors, and draws every mark through a
 * translated and rotated Graphics. When GetHost is true, it also gathers the marks' regions into
 * one hit region.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

using C1.Win.C1Gauge.Localization;
using System.ComponentModel;
using C1.Win.C1Gauge.Design;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents tick marks of the gauge.
    /// </summary>
    public class C1GaugeMarks
        : C1GaugeScaleDecorator
        , IToggleable
        , IFillProvider
    {
        /// <summary>
        /// Start length of a mark in logical units. Render multiplies it by the radial scale or by
        /// the linear trackLength. The default of 14 is the same default that the XML read and
        /// write calls use.
        /// </summary>
        private double _length = 14;
        /// <summary>
        /// End length of the marks. NaN means every mark uses Length. Any other value makes the
        /// size change from Length toward this value across the range.
        /// </summary>
        private double _length2 = double.NaN;
        /// <summary>
        /// Fixed extra rotation in degrees. In the radial overload it is added to each tick's angle
        /// when IsRotated is set. In the linear overload it is added to the orientation's base
        /// angle.
        /// </summary>
        private double _shapeAngle;
        /// <summary>
        /// Holds OrthogonalAlignment. Render combines it with the base class's Alignment: this
        /// field moves marks sideways along the scale, and Alignment moves them across it.
        /// </summary>
        private C1GaugeAlignment _alignment = C1GaugeAlignment.Center;
        /// <summary>
        /// Sideways shift of the marks in logical units. The radial overload turns it into an extra
        /// angle around the center. The linear overload adds it to each position along the track.
        /// </summary>
        private double _orthogonalOffset;
        /// <summary>
        /// Read only by the radial overload. When it is false, every mark keeps the rotation given
        /// by ShapeAngle alone.
        /// </summary>
        private bool _isRotated = true;

        /// <summary>
        /// Image used for every mark when no value images apply. Render swaps it for a named common
        /// image when CommonImageName matches one.
        /// </summary>
        private C1GaugeCustomImage _customImage;
        /// <summary>
        /// Names an entry in Owner.ImageMaps. When the entry exists, its ValueImages collection
        /// replaces _valueImages in IsBound and Render.
        /// </summary>
        private string _imageMapName = string.Empty;
        /// <summary>
        /// Images tied to value thresholds. Render sorts them and switches to the next image as the
        /// tick values pass each threshold.
        /// </summary>
        private ValueImageCollection _valueImages;

        /// <summary>
        /// Builds the GraphicsPath of each non-image mark. Its MaxWidth also stores the Width
        /// property, so this object holds the width for both predefined and custom shapes.
        /// </summary>
        private C1GaugeCustomShape _customShape;
        /// <summary>
        /// Predefined shape. Every value except Custom is turned into a path by calling
        /// ApplyMarkShape on _customShape.
        /// </summary>
        private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
        private bool _flipShape;

        /// <summary>
        /// Border settings. Render asks them for a Pen through CreatePen, which takes the scale
        /// factor.
        /// </summary>
        private C1GaugeBorder _border;

        /// <summary>
        /// Fill settings. BrushType decides whether value colors are used and whether the brush has
        /// to be rebuilt for each path.
        /// </summary>
        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;

        /// <summary>
        /// The child objects receive this instance as their node or fill provider. ApplyMarkShape
        /// runs last so that the default Rectangle path and its width already exist before any
        /// property is read.
        /// </summary>
        public C1GaugeMarks()
        {
            _border = new C1GaugeBorder((IGaugeNode)this);
            _filling = new C1GaugeFilling((IFillProvider)this);
            _gradient = new C1GaugeGradient((IFillProvider)this);

            _customImage = new C1GaugeCustomImage((IGaugeNode)this);
            _valueImages = new ValueImageCollection(this);

            _customShape = new C1GaugeCustomShape(this);
            _customShape.ApplyMarkShape(_shape);
        }

        /// <summary>
        /// Releases the inner image of the custom image and disposes the value images before the
        /// base class is disposed.
        /// </summary>
        internal override void Dispose()
        {
            _customImage.ReleaseInnerImage();
            _valueImages.ClearAndDispose();
            base.Dispose();
        }

        /// <summary>
        /// Element name under which the marks are written and found in the gauge XML.
        /// </summary>
        internal override string GetXmlNodeName()
        {
            return "marks";
        }

        /// <summary>
        /// Every attribute falls back to the same default that SaveAttributes leaves out, so a
        /// missing attribute restores the default rather than keeping the current value. Enum.Parse
        /// throws on a name that is not a member of the enum.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            Length = GaugeXmlHelper.ReadDoubleAttribute(node, "length", 14);
            Length2 = GaugeXmlHelper.ReadDoubleAttribute(node, "length2", double.NaN);
            ShapeAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "shapeAngle", 0);

            string value = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
            if (value.Length > 0)
            {
                // An empty string means the attribute was absent. Parse is called only for a
                // non-empty value, and anything else falls back to Center.
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), value);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0);
            IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", true);

            ImageMapName = GaugeXmlHelper.ReadStringAttribute(node, "imageMapName", string.Empty);

            FlipShape = GaugeXmlHelper.ReadBoolAttribute(node, "flipShape", false);

            // The Shape setter runs before Width is read. Whatever ApplyMarkShape changes is
            // therefore in place first, and the stored width is applied on top of it.
            value = GaugeXmlHelper.ReadStringAttribute(node, "shape", string.Empty);
            if (value.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), value);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }

            // A Custom shape takes its width from the customShape element that LoadElements reads,
            // so the width attribute is skipped here. This matches ShouldSerializeWidth, which
            // never writes it for Custom.
            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", 5);
            }
        }

        /// <summary>
        /// Runs after LoadAttributes has set Shape, because the customShape element is read only
        /// when the shape is Custom.
        /// </summary>
        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);

            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customShape"));
            }

            // SelectNodeOrDummy is used for each child, so every sub-object goes through its
            // loader even when its element is absent from the node.
            Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
            Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
            Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
            CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));

            // The collection is emptied and its images disposed before reading, so loading twice
            // does not leave the old entries behind. Each new image is added to the collection
            // before it loads its own XML.
            ValueImages.ClearAndDispose();
            foreach (XmlNode nodeValue in node.SelectNodes("valueImages/valueImage"))
            {
                C1GaugeValueImage valueImage = new C1GaugeValueImage();
                ValueImages.Add(valueImage);
                valueImage.LoadXml(nodeValue);
            }
        }

        /// <summary>
        /// Writes only the values that differ from the defaults LoadAttributes falls back to, so
        /// reading this output back gives the same settings.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            GaugeXmlHelper.WriteDoubleAttribute(writer, "length", Length, 14);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "length2", Length2, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "shapeAngle", ShapeAngle, 0);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", OrthogonalOffset, 0);
            // isRotated is written only when it is false and the owner is a radial gauge. Linear
            // gauges never write it, and on reload it falls back to true.
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }

            GaugeXmlHelper.WriteStringAttribute(writer, "imageMapName", ImageMapName, string.Empty);

            GaugeXmlHelper.WriteBoolAttribute(writer, "flipShape", FlipShape, false);

            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            if (ShouldSerializeWidth())
            {
                // Width is formatted with the invariant culture so the decimal separator does not
                // depend on the machine's locale.
                writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Each sub-object is written only when its ShouldSerialize check passes. The element names
        /// are the same ones LoadElements selects.
        /// </summary>
        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);

            if (ShouldSerializeCustomShape())
            {
                CustomShape.SaveXml(writer, "customShape");
            }

            if (ShouldSerializeBorder())
            {
                Border.SaveToXml(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.SaveToXml(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.SaveToXml(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.WriteXml(writer, "customImage");
            }

            // Value images are nested under a valueImages element, one valueImage child each,
            // which is the path LoadElements queries.
            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage valueImage in ValueImages)
                {
                    valueImage.SaveXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Mirrors LoadAttributes exactly, including the defaults and the rule that the width is
        /// skipped for Custom shapes.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            Length = GaugeXmlHelper.ReadDoubleAttribute(node, "length", 14);
            Length2 = GaugeXmlHelper.ReadDoubleAttribute(node, "length2", double.NaN);
            ShapeAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "shapeAngle", 0);

            string value = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
            if (value.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), value);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0);
            IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", true);

            ImageMapName = GaugeXmlHelper.ReadStringAttribute(node, "imageMapName", string.Empty);

            FlipShape = GaugeXmlHelper.ReadBoolAttribute(node, "flipShape", false);

            value = GaugeXmlHelper.ReadStringAttribute(node, "shape", string.Empty);
            if (value.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), value);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }

            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", 5);
            }
        }

        /// <summary>
        /// Unlike LoadElements, this does not rebuild the value images. Each valueImageView node is
        /// matched by its view tag to an image that already exists, and only that image reloads its
        /// view data. Nodes with no match are ignored.
        /// </summary>
        internal override void LoadViewElements(XmlNode node)
        {
            base.LoadViewElements(node);

            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customShape"));
            }

            Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
            Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
            Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
            CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));

            foreach (XmlNode nodeValue in node.SelectNodes("valueImages/valueImageView"))
            {
                long id = GaugeXmlHelper.ReadViewTag(nodeValue);
                C1GaugeValueImage valueImage = ValueImages.FindByViewTag(id);
                if (valueImage != null)
                {
                    valueImage.LoadViewXml(nodeValue);
                }
            }
        }

        /// <summary>
        /// Writes the same attributes as SaveAttributes, with the same rules for leaving defaults
        /// out.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            GaugeXmlHelper.WriteDoubleAttribute(writer, "length", Length, 14);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "length2", Length2, double.NaN);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "shapeAngle", ShapeAngle, 0);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", OrthogonalOffset, 0);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }

            GaugeXmlHelper.WriteStringAttribute(writer, "imageMapName", ImageMapName, string.Empty);

            GaugeXmlHelper.WriteBoolAttribute(writer, "flipShape", FlipShape, false);

            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Same element sequence as SaveElements, except that value images write their view form
        /// with SaveViewXml.
        /// </summary>
        internal override void SaveViewElements(XmlWriter writer)
        {
            base.SaveViewElements(writer);

            if (ShouldSerializeCustomShape())
            {
                CustomShape.SaveXml(writer, "customShape");
            }

            if (ShouldSerializeBorder())
            {
                Border.SaveToXml(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.SaveToXml(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.SaveToXml(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.WriteXml(writer, "customImage");
            }

            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage valueImage in ValueImages)
                {
                    valueImage.SaveViewXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns a fresh instance with the constructor's defaults. CopySettingsFrom can then fill
        /// it.
        /// </summary>
        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeMarks();
        }

        /// <summary>
        /// The cast throws when the argument is not a C1GaugeMarks. Fields are assigned directly,
        /// so no setter runs and NotifyOwner is not called for each field. Sub-objects copy their
        /// contents into the existing instances. Each source value image is cloned through
        /// ICloneable and appended to the current collection.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);

            C1GaugeMarks src = (C1GaugeMarks)d;
            _length = src._length;
            _length2 = src._length2;
            _shapeAngle = src._shapeAngle;
            _alignment = src._alignment;
            _orthogonalOffset = src._orthogonalOffset;
            _isRotated = src._isRotated;
            _imageMapName = src._imageMapName;
            _flipShape = src._flipShape;
            _shape = src._shape;
            _customShape.CopyFrom(src._customShape);
            _border.CopyFrom(src._border);
            _filling.CopyFrom(src._filling);
            _gradient.CopyFrom(src._gradient);
            _customImage.CopyFrom(src._customImage);
            foreach (C1GaugeValueImage item in src._valueImages)
            {
                _valueImages.Add((C1GaugeValueImage)((ICloneable)item).Clone());
            }
        }

        /// <summary>
        /// Hides IsRotated on linear gauges, because the linear overload never reads it. Hides
        /// ValueImages while an image map name is set, because the named map then supplies the
        /// images.
        /// </summary>
        internal override bool IsPropertyBrowsable(string name)
        {
            if (name == "IsRotated" &&
                Owner is C1LinearGauge)
            {
                return false;
            }

            if (_imageMapName.Length > 0 &&
                name == "ValueImages")
            {
                return false;
            }
            return base.IsPropertyBrowsable(name);
        }

        #region interface IToggleable

        /// <summary>
        /// The custom shape counts as active exactly when Shape is Custom.
        /// </summary>
        bool IToggleable.IsActive()
        {
            return (Shape == C1GaugeMarkShape.Custom);
        }

        /// <summary>
        /// Writes the field directly instead of going through the Shape setter. This skips that
        /// setter's ResetToDefaults and ApplyMarkShape and does not notify the owner. The
        /// CustomShape setter depends on this when it copies a shape in right afterwards.
        /// </summary>
        void IToggleable.SetActive(bool value)
        {
            _shape = C1GaugeMarkShape.Custom;
        }

        bool IToggleable.GetFlipShape()
        {
            return FlipShape;
        }

        #endregion interface IToggleable

        #region interface IFillProvider

        C1GaugeFilling IFillProvider.GetFilling()
        {
            return Filling;
        }

        C1GaugeGradient IFillProvider.GetGradient()
        {
            return Gradient;
        }

        #endregion interface IFillProvider

        #region Properties

        /// <summary>
        /// Negative values and NaN are rejected without an error, because NaN &gt;= 0 is false.
        /// Zero is accepted and yields empty marks, which Render skips.
        /// </summary>
        [C1Description("C1GaugeMarks.Length", "Logical value representing the length of each tick mark.")]
        [C1Category("Layout")]
        [DefaultValue(14.0)]
        public double Length
        {
            get { return _length; }
            set
            {
                if (_length != value && value >= 0)
                {
                    _length = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Accepts NaN or any non-negative value. NaN fails the inequality test, so NaN assigned
        /// over NaN never counts as a change.
        /// </summary>
        [C1Description("C1GaugeMarks.Length2", "Specifies the end length of the tick marks (Length is the start length).")]
        [C1Category("Layout")]
        [DefaultValue(double.NaN)]
        public double Length2
        {
            get { return _length2; }
            set
            {
                if (_length2 != value)
                {
                    if (double.IsNaN(value) || value >= 0)
                    {
                        _length2 = value;
                        NotifyOwner();
                    }
                }
            }
        }

        /// <summary>
        /// NaN is rejected. Any other angle is stored as given, and Render normalizes it before the
        /// 0/90/180/270 checks.
        /// </summary>
        [C1Description("C1GaugeMarks.ShapeAngle", "Specifies the fixed angle (in degrees) to rotate the tick marks.")]
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        public double ShapeAngle
        {
            get { return _shapeAngle; }
            set
            {
                if (_shapeAngle != value && !double.IsNaN(value))
                {
                    _shapeAngle = value;
                    NotifyOwner();
                }
            }
        }

        [C1Description("C1GaugeMarks.OrthogonalAlignment", "Specifies the orthogonal alignment of the tick marks.")]
        [C1Category("Layout")]
        [DefaultValue(C1GaugeAlignment.Center)]
        public C1GaugeAlignment OrthogonalAlignment
        {
            get { return _alignment; }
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
        /// NaN is rejected. The radial overload multiplies the value by scale and the linear
        /// overload by trackLength.
        /// </summary>
        [C1Description("C1GaugeMarks.OrthogonalOffset", "Specifies the logical orthogonal offset of the tick marks.")]
        [C1Category("Layout")]
        [DefaultValue(0.0)]
        public double OrthogonalOffset
        {
            get { return _orthogonalOffset; }
            set
            {
                if (_orthogonalOffset != value && !double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// There is no DefaultValue attribute here. The default only matters for radial owners, so
        /// the ShouldSerializeIsRotated and ResetIsRotated pair takes its place.
        /// </summary>
        [C1Description("C1GaugeMarks.IsRotated", "Indicates whether the tick marks should be rotated depending on their values (for radial Gauges only).")]
        [C1Category("Layout")]
        public bool IsRotated
        {
            get { return _isRotated; }
            set
            {
                if (_isRotated != value)
                {
                    _isRotated = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Serialize only a non-default false, and only on a radial gauge where the value takes
        /// effect.
        /// </summary>
        protected bool ShouldSerializeIsRotated()
        {
            return (!IsRotated && Owner is C1RadialGauge);
        }

        protected void ResetIsRotated()
        {
            IsRotated = true;
        }

        [C1Description("C1GaugeMarks.FlipShape", "Indicates whether the shape of a tick mark is inverted.")]
        [C1Category("Layout")]
        [DefaultValue(false)]
        public bool FlipShape
        {
            get { return _flipShape; }
            set
            {
                if (_flipShape != value)
                {
                    _flipShape = value;
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Choosing Custom resets the custom shape to its defaults. Any other shape rebuilds the
        /// custom shape through ApplyMarkShape and notifies the owner.
        /// </summary>
        [C1Description("C1GaugeMarks.Shape", "Selects a shape from the set of predefined mark shapes.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Category("Layout")]
        [DefaultValue(C1GaugeMarkShape.Rectangle)]
        public C1GaugeMarkShape Shape
        {
            get { return _shape; }
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    if (value == C1GaugeMarkShape.Custom)
                    {
                        CustomShape.ResetToDefaults();
                    }
                    else
                    {
                        CustomShape.ApplyMarkShape(value);
                        NotifyOwner();
                    }
                }
            }
        }

        /// <summary>
        /// Stored as CustomShape.MaxWidth, so the value follows whatever shape is currently
        /// applied. The image branch of Render also uses it when an image keeps neither its size
        /// nor its aspect ratio.
        /// </summary>
        [C1Description("C1GaugeMarks.Width", "Specifies the logical width of a tick mark.")]
        [C1Category("Layout")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double Width
        {
            get { return CustomShape.MaxWidth; }
            set { CustomShape.MaxWidth = value; }
        }

        /// <summary>
        /// For predefined shapes the default width is 5. Custom shapes keep their width inside the
        /// customShape element instead.
        /// </summary>
        protected bool ShouldSerializeWidth()
        {
            return (Shape != C1GaugeMarkShape.Custom && Width != 5);
        }

        protected void ResetWidth()
        {
            Width = 5;
        }

        /// <summary>
        /// A null value is ignored. A non-null value switches Shape to Custom through SetActive and
        /// copies the given shape into the instance this object owns, so the reference itself is
        /// never stored.
        /// </summary>
        [C1Description("C1GaugeMarks.CustomShape", "The custom shape for the tick marks.")]
        [C1Category("Layout")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomShapeExpandableConverter))]
        public C1GaugeCustomShape CustomShape
        {
            get { return _customShape; }
            set
            {
                if (value != null)
                {
                    ((IToggleable)this).SetActive(true);
                    _customShape.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Only written when the shape is Custom and the custom shape has something worth saving.
        /// </summary>
        protected bool ShouldSerializeCustomShape()
        {
            return (
                Shape == C1GaugeMarkShape.Custom &&
                GaugeUtils.HasSerializableProperties(_customShape));
        }

        /// <summary>
        /// Reset clears only the common shape name. Other settings of the custom shape stay as they
        /// are.
        /// </summary>
        protected void ResetCustomShape()
        {
            _customShape.CommonShapeName = string.Empty;
        }

        /// <summary>
        /// Border, Filling, Gradient and CustomImage follow one pattern. A null value is ignored,
        /// and a non-null value is copied into the existing child object rather than replacing it.
        /// </summary>
        [C1Description("C1GaugeMarks.Border", "The properties of the tick marks border.")]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(BorderExpandableConverter))]
        public C1GaugeBorder Border
        {
            get { return _border; }
            set
            {
                if (value != null)
                {
                    _border.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        protected bool ShouldSerializeBorder()
        {
            return GaugeUtils.HasSerializableProperties(_border);
        }

        /// <summary>
        /// Reset clears only the common border name.
        /// </summary>
        protected void ResetBorder()
        {
            _border.CommonBorderName = string.Empty;
        }

        [C1Description("C1GaugeMarks.Filling", "Adjusts the interior filling of tick marks.")]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(FillingExpandableConverter))]
        public C1GaugeFilling Filling
        {
            get { return _filling; }
            set
            {
                if (value != null)
                {
                    _filling.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        protected bool ShouldSerializeFilling()
        {
            return GaugeUtils.HasSerializableProperties(_filling);
        }

        /// <summary>
        /// Reset clears only the common filling name.
        /// </summary>
        protected void ResetFilling()
        {
            _filling.CommonFillingName = string.Empty;
        }

        [C1Description("C1GaugeMarks.Gradient", "Encapsulates properties of a color gradient.")]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GradientExpandableConverter))]
        public C1GaugeGradient Gradient
        {
            get { return _gradient; }
            set
            {
                if (value != null)
                {
                    _gradient.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        protected bool ShouldSerializeGradient()
        {
            return GaugeUtils.HasSerializableProperties(_gradient);
        }

        /// <summary>
        /// Reset clears only the common gradient name.
        /// </summary>
        protected void ResetGradient()
        {
            _gradient.CommonGradientName = string.Empty;
        }

        [C1Description("C1GaugeMarks.CustomImage", "The custom image for the tick marks.")]
        [C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomImageExpandableConverter))]
        public C1GaugeCustomImage CustomImage
        {
            get { return _customImage; }
            set
            {
                if (value != null)
                {
                    _customImage.CopyFrom(value);
                    NotifyOwner();
                }
            }
        }

        protected bool ShouldSerializeCustomImage()
        {
            return GaugeUtils.HasSerializableProperties(_customImage);
        }

        /// <summary>
        /// Reset clears only the common image name.
        /// </summary>
        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = string.Empty;
        }

        [C1Description("C1GaugeMarks.ImageMapName", "Specifies the name of template for the ValueImages collection.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.All)]
        [Editor(typeof(ImageMapNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ImageMapName
        {
            get { return _imageMapName; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_imageMapName != value)
                {
                    _imageMapName = value;
                    NotifyOwner();
                }
            }
        }

        [C1Description("C1GaugeMarks.ValueImages", "Collection of values with their associated images.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueImageCollection ValueImages
        {
            get { return _valueImages; }
        }
        /// <summary>
        /// An empty collection is not written at all, and LoadElements then leaves the collection
        /// empty.
        /// </summary>
        protected bool ShouldSerializeValueImages()
        {
            return (_valueImages.Count > 0);
        }

        #endregion Properties

        #region Overriden

        /// <summary>
        /// Default position of the marks, returned to the base class when no location is set.
        /// </summary>
        internal override double DefaultLocation
        {
            get
            {
                return 85;
            }
        }

        /// <summary>
        /// The clip is applied before and restored after the overload runs. An owner that is
        /// neither radial nor linear draws nothing, but its clip is still restored.
        /// </summary>
        internal override void Render(Graphics g, bool shadow)
        {
            GaugeContainer2 gc = Owner.GaugeContainer;
            gc.ApplyClipping(g, (IShapeRenderer)Owner, null, Clippings);

            HitRegion dl = null;

            if (Owner is C1RadialGauge)
            {
                Render(g, (RadialLayout)Owner.PaintInfo, shadow, ref dl);
            }
            else if (Owner is C1LinearGauge)
            {
                Render(g, (LinearLayout)Owner.PaintInfo, shadow, ref dl);
            }

            // The overloads create the hit region lazily, only when GetHost is true and at least
            // one mark was drawn. It is cut to the current clip before being added to the painter.
            if (dl != null)
            {
                dl.Intersect(g.Clip);
                gc.Painter().AddItem(dl);
            }

            gc.RestoreClip(g);
        }

        /// <summary>
        /// Uses the named image map's value images when that map exists, and the marks' own
        /// collection otherwise. This is the same choice Render makes.
        /// </summary>
        internal override bool IsBound()
        {
            CommonImageMap commonImageMap = Owner.ImageMaps[_imageMapName];
            ValueImageCollection valueImages;
            if (commonImageMap != null)
            {
                valueImages = commonImageMap.ValueImages;
            }
            else
            {
                valueImages = _valueImages;
            }

            if (valueImages.HasPendingPointerValue())
            {
                return true;
            }

            return base.IsBound();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. The marks therefore join a sequence when they have a
        /// sequence number and either an Interval is set, or irregular endpoints are requested
        /// while IntervalWidth is NaN.
        /// </summary>
        internal override bool IsInSequence()
        {
            return SequenceNo >= 0 &&
                   (!double.IsNaN(Interval) ||
                    (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth));
        }

        /// <summary>
        /// Uses the same condition as IsInSequence. When the bounds resolve, it runs the same
        /// collection step Render uses, against the owner's inner-value list for this sequence
        /// number, with a local list as the target.
        /// </summary>
        internal override void CountValues()
        {
            if (SequenceNo >= 0)
            {
                bool intervalLogic = !double.IsNaN(Interval);
                if (intervalLogic || (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth))
                {
                    double min, max, logMin, logMax;

                    if (ResolveBounds(out min, out max, out logMin, out logMax))
                    {
                        List<double> source = Owner.PaintInfo.GetInnerValues(SequenceNo);
                        List<double> temp = new List<double>();

                        if (intervalLogic)
                        {
                            CollectTicks(source, temp, min, max, logMin, logMax);
                        }
                        else
                        {
                            AddIrregularEndpoints(source, temp, min, max, logMin, logMax);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Radial drawing works in five steps. Resolve the bounds, collect the tick values, choose
        /// an image or shape, then place each mark by its angle and radius from the gauge center.
        /// Finally dispose the path, brush and pen created here.
        /// </summary>
        private void Render(Graphics g, RadialLayout pi, bool shadow, ref HitRegion omiList)
        {
            double min, max, logMin, logMax;
            if (!ResolveBounds(out min, out max, out logMin, out logMax))
            {
                return;
            }

            // Both angles are in degrees. Later they are combined with a value's fraction and
            // converted to radians.
            double angle1 = pi.startAngle;
            double angle2 = pi.sweepAngle;
            double x, y;
            // x and y are the radii used at the low and high ends of the range. The alignment
            // offset is added to both, and the loop interpolates between them for each value.
            ResolveLocation(out x, out y, pi.scale);
            x += AlignmentOffset;
            y += AlignmentOffset;
            double length = Length;
            double length2 = Length2;
            if (double.IsNaN(length2))
            {
                length2 = length;
            }
            // Both lengths are in logical units and become pixels once multiplied by scale.
            length *= pi.scale;
            length2 *= pi.scale;

            List<double> values = new List<double>();
            // Three modes. A set Interval gives regular ticks. Otherwise a set IntervalWidth gives
            // range ticks spaced by the width, the radii and the sweep. Otherwise only the
            // irregular endpoints are used.
            if (!double.IsNaN(Interval))
            {
                CollectTicks(pi.GetInnerValues(SequenceNo), values, min, max, logMin, logMax);
            }
            else if (!double.IsNaN(IntervalWidth))
            {
                CollectRangeTicks(values, min, max, logMin, logMax, x, y, IntervalWidth * pi.scale, angle2);
            }
            else
            {
                AddIrregularEndpoints(pi.GetInnerValues(SequenceNo), values, min, max, logMin, logMax);
            }
            // No values means nothing to draw. The method returns before any brush or pen is
            // created.
            if (values.Count == 0)
            {
                return;
            }

            double w, h;
            C1GaugeCustomImage ci;
            int valueImageIndex = 1;
            C1GaugeValueImage valueImage = null;
            CommonImageMap commonImageMap = Owner.ImageMaps[ImageMapName];
            List<C1GaugeValueImage> valueImages;
            if (commonImageMap != null)
            {
                valueImages = commonImageMap.ValueImages.GetSortedImages(this);
            }
            else
            {
                valueImages = _valueImages.GetSortedImages(this);
            }
            bool isImageBased;
            // The first sorted value image is the starting image. When there is a second one,
            // valueImage points to it and serves as the next threshold for switching.
            if (valueImages.Count > 0)
            {
                valueImage = valueImages[0];
                ci = valueImage.InnerCustomImage;
                isImageBased = ci.TryGetSize(pi.scale, out w, out h);
                if (valueImages.Count > 1)
                {
                    valueImage = valueImages[1];
                }
            }
            else
            {
                // Without value images, every mark uses CustomImage, or the named common image
                // when one is found. A zero width or height then makes every mark empty, so the
                // method returns.
                ci = CustomImage;
                CommonImage commonImage = Owner.FindShape(ci.CommonImageName);
                if (commonImage != null)
                {
                    ci = commonImage.CustomImage;
                }
                isImageBased = ci.TryGetSize(pi.scale, out w, out h);
                if (isImageBased)
                {
                    if (w == 0 || h == 0)
                    {
                        return;
                    }
                }
            }

            int valueColorIndex = 0;
            int lastColorFilled = 0;
            C1GaugeValueColor valueColorCurr = null;
            C1GaugeValueColor valueColorNext = null;
            GaugeColor valueColorCurrA = null;
            GaugeColor valueColorNextA = null;
            double valueColorStep = 0;
            ValueColorCollection valueColors;
            C1GaugeValueColorFalloff falloff = GetEffectiveValueColors(out valueColors);
            List<C1GaugeValueColor> valueColorList = null;

            C1GaugeBrushType brushType = Filling.BrushType;
            double drawX;
            double drawY;
            Brush fillingBrush = null;
            Pen borderPen = null;
            if (shadow)
            {
                fillingBrush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {
                // Value colors apply only to solid, gradient and hatch brushes. Any other brush
                // type keeps one brush from CreateBrush(null). A gradient with no value colors
                // gets its brush inside the loop, because the brush depends on the path bounds.
                if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
                {
                    valueColorList = valueColors.GetSortedColors(this);
                }
                // The color stepping starts with the current and next entry both set to the first
                // color. The first value that reaches its threshold then moves the walk forward.
                if (valueColorList != null && valueColorList.Count > 0)
                {
                    valueColorCurr = valueColorList[0];
                    valueColorNext = valueColorCurr;
                    valueColorCurrA = new GaugeColor(valueColorCurr.ColorIntBack, 0);
                    valueColorNextA = valueColorCurrA;
                }
                else if (brushType != C1GaugeBrushType.Gradient)
                {
                    fillingBrush = Filling.CreateBrush(null);
                }
                borderPen = Border.CreatePen(pi.scale);
            }
            GraphicsPath gp = null;
            C1GaugeAlignment alignment = Alignment;
            C1GaugeAlignment alignmentOrthogonal = OrthogonalAlignment;
            bool isRotated = IsRotated;
            // Mark size changes per value only when the start and end lengths differ. In that case
            // the path is rebuilt for every mark instead of once.
            bool windowSizeChanged = (length != length2);
            // Any alignment other than Center on either axis means the marks need an offset
            // computed from the path bounds.
            bool size2Changed = (alignment != C1GaugeAlignment.Center || alignmentOrthogonal != C1GaugeAlignment.Center);
            // Offsets are recomputed for each mark when the size changes, or when a rotated,
            // aligned mark sits at a radius that varies. In the second case x1 is recomputed every
            // time and loses the previous adjustment.
            bool size1Changed = (windowSizeChanged || size2Changed && isRotated && x != y);

            // The radius and size are recomputed per value whenever either of them varies.
            // Otherwise the values from the first mark, including any alignment shift, are reused.
            bool axisRadiusChanged = size1Changed || x != y;

            // Normalized so that the exact tests against 0, 90, 180 and 270 below can match.
            double anglea = GaugeUtils.NormalizeAngle(ShapeAngle);
            double anglen = anglea;
            bool negativeScale = false;
            double axisOffsetHelper = OrthogonalOffset * pi.scale;
            // With a negative sweep, values increase in the opposite angular direction. The
            // sideways offset changes sign, and negativeScale mirrors the sideways alignment
            // shifts.
            if (pi.sweepAngle < 0)
            {
                axisOffsetHelper = -axisOffsetHelper;
                negativeScale = true;
            }
            double axisOffset = axisOffsetHelper;
            GaugeRect path = new GaugeRect();
            double offsetX = 0;
            double offsetY = 0;
            double x1 = x;
            double size = length;

            // Marks are placed around the layout center. The shadow pass shifts that center by the
            // shadow offset.
            double dX = pi.centerX;
            double dY = pi.centerY;
            if (shadow)
            {
                dX += Shadow.OffsetXInt;
                dY += Shadow.OffsetYInt;
            }
            for (int i = 0; i < values.Count; i++)
            {
                double value = values[i];

                // image logic
                if (valueImage != null)
                {
                    if (valueImageIndex < valueImages.Count &&
                        value >= valueImage.InnerValue)
                    {
                        do
                        {
                            valueImageIndex++;
                            ci = valueImage.InnerCustomImage;
                            if (valueImageIndex >= valueImages.Count)
                            {
                                break;
                            }
                            valueImage = valueImages[valueImageIndex];
                        } while (value >= valueImage.InnerValue);
                        isImageBased = ci.TryGetSize(pi.scale, out w, out h);
                    }
                    // An image of zero size skips only this mark. The remaining values are still
                    // drawn.
                    if (isImageBased && (w == 0 || h == 0))
                    {
                        continue;
                    }
                }

                // gauge logic
                double helper = Owner.ToFraction(value);
                // Angle of this tick in degrees. Example: start 135, sweep 270 and fraction 0.5
                // give 270.
                double angle1Curr = angle2 * helper + angle1;
                if (isRotated)
                {
                    // A rotated mark turns with its tick angle plus ShapeAngle and a constant 90
                    // degrees. An unrotated mark keeps anglea for every tick.
                    anglen = GaugeUtils.NormalizeAngle(angle1Curr + anglea + 90);
                }
                angle1Curr *= Math.PI / 180;

                // shape
                if (axisRadiusChanged)
                {
                    // Example: radii x = 100 and y = 80 with a fraction of 0.5 give x1 = 90. With
                    // lengths 14 and 6, size becomes 10.
                    helper = Owner.GetFraction(value, logMin, logMax);
                    x1 = (y - x) * helper + x;
                    size = (length2 - length) * helper + length;
                }
                // The mark's bounds are computed on the first mark and then only when the size
                // varies. The path fields are reused for all later marks.
                if (windowSizeChanged || i == 0)
                {
                    if (isImageBased)
                    {
                        // KeepSize uses the image's own measured size. KeepAspectRatio derives the
                        // width from the current size. Otherwise the width is Width scaled. In
                        // every case the rectangle is centered on the origin.
                        if (ci.KeepSize)
                        {
                            size = h;
                            path.width = w;
                        }
                        else if (ci.KeepAspectRatio)
                        {
                            path.width = size * w / h;
                        }
                        else
                        {
                            path.width = Width * pi.scale;
                        }
                        path.height = size;
                        path.x = -path.width * 0.5;
                        path.y = -size * 0.5;
                    }
                    else
                    {
                        if (gp != null)
                        {
                            gp.Dispose();
                        }
                        // The previous path is disposed before a new one replaces it. The offsets
                        // and the size check below read path's fields after this call.
                        gp = CustomShape.BuildPath(path, -size * 0.5, size, pi.scale);
                    }
                }
                // offset
                if (size2Changed)
                {
                    if (size1Changed || i == 0)
                    {
                        bool custom = false;
                        if (isRotated)
                        {
                            // The sideways offset restarts from its base value each time this
                            // block runs, so shifts from earlier marks do not pile up.
                            axisOffset = axisOffsetHelper;
                            // With an axis-aligned ShapeAngle the shifts are half the mark's
                            // extent. Example: height 14 gives path.y = -7, so Out moves x1
                            // outward by 7 and In moves it inward by 7. At 90 and 270, width and
                            // height swap roles.
                            if (anglea == 0 || anglea == 180)
                            {
                                if (alignmentOrthogonal == C1GaugeAlignment.Out)
                                {
                                    axisOffset += (negativeScale) ? path.x : -path.x;
                                }
                                else if (alignmentOrthogonal == C1GaugeAlignment.In)
                                {
                                    axisOffset += (negativeScale) ? -path.x : path.x;
                                }

                                if (alignment == C1GaugeAlignment.Out)
                                {
                                    x1 -= path.y;
                                }
                                else if (alignment == C1GaugeAlignment.In)
                                {
                                    x1 += path.y;
                                }
                            }
                            else if (anglea == 270 || anglea == 90)
                            {
                                if (alignmentOrthogonal == C1GaugeAlignment.Out)
                                {
                                    axisOffset += (negativeScale) ? path.y : -path.y;
                                }
                                else if (alignmentOrthogonal == C1GaugeAlignment.In)
                                {
                                    axisOffset += (negativeScale) ? -path.y : path.y;
                                }

                                if (alignment == C1GaugeAlignment.Out)
                                {
                                    x1 -= path.x;
                                }
                                else if (alignment == C1GaugeAlignment.In)
                                {
                                    x1 += path.x;
                                }
                            }
                            else
                            {
                                custom = true;
                            }
                        }
                        else
                        {
                            custom = true;
                        }
                        if (custom)
                        {
                            // Any other angle builds a shift vector from half the width and height
                            // and turns it by ShapeAngle. A rotated mark takes the result as a
                            // sideways and radial change. An unrotated one takes it as a screen
                            // offset.
                            double shiftX = 0;
                            double shiftY = 0;
                            if (alignmentOrthogonal == C1GaugeAlignment.Out)
                            {
                                shiftX = (negativeScale) ? path.x : -path.x;
                            }
                            else if (alignmentOrthogonal == C1GaugeAlignment.In)
                            {
                                shiftX = (negativeScale) ? -path.x : path.x;
                            }

                            if (alignment == C1GaugeAlignment.Out)
                            {
                                shiftY = path.y;
                            }
                            else if (alignment == C1GaugeAlignment.In)
                            {
                                shiftY = -path.y;
                            }

                            // Recovers the vector's angle with asin, mirrors it to the other
                            // half-plane when shiftX is negative, and adds anglea. Example: shift
                            // (0, 7) at 45 degrees becomes about (-4.95, 4.95).
                            double distance = Math.Sqrt(shiftX * shiftX + shiftY * shiftY);
                            if (anglea != 0 && distance > 0)
                            {
                                helper = Math.Asin(shiftY / distance);
                                if (shiftX < 0)
                                {
                                    helper = Math.PI - helper;
                                }
                                helper = (helper * (180 / Math.PI) + anglea) * (Math.PI / 180);
                                shiftX = Math.Cos(helper) * distance;
                                shiftY = Math.Sin(helper) * distance;
                            }
                            if (isRotated)
                            {
                                axisOffset += shiftX;
                                x1 -= shiftY;
                            }
                            else
                            {
                                offsetX = shiftX;
                                offsetY = shiftY;
                            }
                        }
                    }
                }

                // A mark with zero width or height is not drawn and leaves no hit area.
                if (path.width > 0 && path.height > 0)
                {
                    // draw
                    helper = x1;
                    // A sideways offset is turned into polar form. Example: x1 = 90 and offset 5
                    // add atan2(5, 90), about 3.18 degrees, to the angle and give a radius of
                    // about 90.14.
                    if (axisOffset != 0)
                    {
                        angle1Curr += Math.Atan2(axisOffset, x1);
                        helper = Math.Sqrt(x1 * x1 + axisOffset * axisOffset);
                    }

                    // Screen position is the center plus the polar point plus any unrotated
                    // offset.
                    drawX = Math.Cos(angle1Curr) * helper + offsetX + dX;
                    drawY = Math.Sin(angle1Curr) * helper + offsetY + dY;

                    // The path is centered on the origin, so translate and rotate put it in place.
                    // ResetTransform clears this after each mark.
                    g.TranslateTransform((float)drawX, (float)drawY);
                    g.RotateTransform((float)anglen);

                    if (isImageBased)
                    {
                        if (shadow)
                        {
                            GaugeUtils.DrawGrayscaleImage(g, ci, path, Shadow.OpacityInt);
                        }
                        else
                        {
                            g.DrawImage(ci.InnerImage, path.ToRectangleF());

                            // Builds the same translate and rotate in a Matrix, so the region
                            // covers the mark as drawn on screen. The region is disposed after
                            // being merged into the lazily created hit region.
                            if (GetHost())
                            {
                                Matrix mtr = new Matrix();
                                mtr.Translate((float)drawX, (float)drawY);
                                mtr.Rotate((float)anglen);
                                Region region = new Region(path.ToRectangleF());
                                region.Transform(mtr);
                                mtr.Dispose();

                                if (omiList == null)
                                {
                                    omiList = new HitRegion(this);
                                }
                                omiList.Union(region);
                                region.Dispose();
                            }
                        }
                    }
                    else
                    {
                        if (shadow)
                        {
                            g.FillPath(fillingBrush, gp);
                        }
                        else
                        {
                            // Colors step forward in the same way as images. valueColorStep holds
                            // the reciprocal of the gap between the current and next thresholds,
                            // or zero once the last color has been passed and current equals next.
                            if (valueColorCurr != null)
                            {
                                // make one color from more provided
                                if (valueColorIndex < valueColorList.Count &&
                                    value >= valueColorNext.InnerValue)
                                {
                                    do
                                    {
                                        valueColorIndex++;
                                        valueColorCurr = valueColorNext;
                                        valueColorCurrA = valueColorNextA;
                                        if (valueColorIndex >= valueColorList.Count)
                                        {
                                            break;
                                        }
                                        valueColorNext = valueColorList[valueColorIndex];
                                        valueColorNextA = new GaugeColor(valueColorNext.ColorIntBack, 0);
                                    } while (value >= valueColorNext.InnerValue);
                                    valueColorStep = valueColorNext.InnerValue - valueColorCurr.InnerValue;
                                    if (valueColorStep != 0)
                                    {
                                        valueColorStep = 1 / valueColorStep;
                                    }
                                }
                                int valueColorLast;
                                // No falloff, or a zero gap, gives the current color as it is.
                                // Otherwise the color is blended by the value's position in the
                                // gap. Example: red at 0 and blue at 100 give 0.25 for a value of
                                // 25.
                                if (falloff == C1GaugeValueColorFalloff.None ||
                                    valueColorStep == 0)
                                {
                                    valueColorLast = valueColorCurr.ColorIntBack.ToArgb();
                                }
                                else
                                {
                                    valueColorLast = valueColorCurrA.MixUnpremultipliedWithFalloff(
                                        (float)((value - valueColorCurr.InnerValue) * valueColorStep),
                                        valueColorNextA, falloff);
                                }
                                // if color change or brush doesn't exist create brush
                                if (valueColorLast != lastColorFilled ||
                                    fillingBrush == null ||
                                    brushType == C1GaugeBrushType.Gradient && windowSizeChanged)
                                {
                                    if (fillingBrush != null)
                                    {
                                        fillingBrush.Dispose();
                                    }
                                    fillingBrush = Filling.CreateBrushFromArgb(path, valueColorLast);
                                    lastColorFilled = valueColorLast;
                                }
                            }
                            // control of new gradient repaint
                            else if (brushType == C1GaugeBrushType.Gradient)
                            {
                                // Without value colors, a gradient brush is rebuilt only when the
                                // path bounds can change. These are the same conditions under
                                // which the path itself is rebuilt.
                                if (windowSizeChanged || i == 0 )
                                {
                                    if (fillingBrush != null)
                                    {
                                        fillingBrush.Dispose();
                                    }
                                    fillingBrush = Filling.CreateBrush(path);
                                }
                            }
                            if (fillingBrush != null)
                            {
                                g.FillPath(fillingBrush, gp);
                            }
                            if (borderPen != null)
                            {
                                g.DrawPath(borderPen, gp);
                            }

                            if (GetHost())
                            {
                                Matrix mtr = new Matrix();
                                mtr.Translate((float)drawX, (float)drawY);
                                mtr.Rotate((float)anglen);
                                Region region = new Region(gp);
                                region.Transform(mtr);
                                mtr.Dispose();

                                if (omiList == null)
                                {
                                    omiList = new HitRegion(this);
                                }
                                omiList.Union(region);
                                region.Dispose();
                            }
                        }
                    }
                    g.ResetTransform();
                }
            }
            // The last path and brush and the pen belong to this call and are disposed here, after
            // every mark is drawn.
            if (gp != null)
            {
                gp.Dispose();
            }
            if (fillingBrush != null)
            {
                fillingBrush.Dispose();
            }
            if (borderPen != null)
            {
                borderPen.Dispose();
            }
        }

        /// <summary>
        /// Linear drawing places each mark at a position along the track plus a position across it.
        /// It keeps the value-image and value-color stepping of the radial overload, but uses
        /// trackLength as its scale and a fixed base angle for the orientation.
        /// </summary>
        private void Render(Graphics g, LinearLayout pi, bool shadow, ref HitRegion omiList)
        {
            double min, max, logMin, logMax;
            if (!ResolveBounds(out min, out max, out logMin, out logMax))
            {
                return;
            }

            bool reversed = false;
            // A descending track mirrors the sideways offset and sets reversed, which later flips
            // the sideways alignment shifts. startPosition then makes it the base position along
            // the track.
            double axisOffset = OrthogonalOffset * pi.trackLength;
            if (pi.isDescending)
            {
                axisOffset = -axisOffset;
                reversed = true;
            }
            axisOffset += pi.startPosition;
            // Position along the track is span times the value's fraction plus axisOffset.
            // Example: span 200, start 10 and fraction 0.25 give 60.
            double x1 = pi.span;
            double x;
            double y;
            // x and y are the cross-track positions at the range ends. A flipped layout mirrors
            // the alignment offset, and the origin moves both into layout coordinates.
            ResolveLocation(out x, out y, pi.scale);
            bool reversedScale = false;
            double alignmentOffset = AlignmentOffset;
            if (pi.isFlipped)
            {
                alignmentOffset = -alignmentOffset;
                reversedScale = true;
            }
            x += pi.origin + alignmentOffset;
            y += pi.origin + alignmentOffset;
            double length = Length;
            double length2 = Length2;
            if (double.IsNaN(length2))
            {
                length2 = length;
            }
            length *= pi.trackLength;
            length2 *= pi.trackLength;

            List<double> values = new List<double>();
            // Same three collection modes as the radial overload. Range ticks use the cross
            // positions, the scaled width and the span.
            if (!double.IsNaN(Interval))
            {
                CollectTicks(pi.GetInnerValues(SequenceNo), values, min, max, logMin, logMax);
            }
            else if (!double.IsNaN(IntervalWidth))
            {
                CollectRangeTicksScaled(values, min, max, logMin, logMax, x, y, IntervalWidth * pi.trackLength, x1);
            }
            else
            {
                AddIrregularEndpoints(pi.GetInnerValues(SequenceNo), values, min, max, logMin, logMax);
            }
            if (values.Count == 0)
            {
                return;
            }

            double w, h;
            C1GaugeCustomImage ci;
            int valueImageIndex = 1;
            C1GaugeValueImage valueImage = null;
            CommonImageMap commonImageMap = Owner.ImageMaps[ImageMapName];
            List<C1GaugeValueImage> valueImages;
            if (commonImageMap != null)
            {
                valueImages = commonImageMap.ValueImages.GetSortedImages(this);
            }
            else
            {
                valueImages = _valueImages.GetSortedImages(this);
            }
            bool isImageBased;
            // The image is chosen as in the radial overload, with sizes measured against
            // trackLength instead of the radial scale.
            if (valueImages.Count > 0)
            {
                valueImage = valueImages[0];
                ci = valueImage.InnerCustomImage;
                isImageBased = ci.TryGetSize(pi.trackLength, out w, out h);
                if (valueImages.Count > 1)
                {
                    valueImage = valueImages[1];
                }
            }
            else
            {
                ci = CustomImage;
                CommonImage commonImage = Owner.FindShape(ci.CommonImageName);
                if (commonImage != null)
                {
                    ci = commonImage.CustomImage;
                }
                isImageBased = ci.TryGetSize(pi.trackLength, out w, out h);
                if (isImageBased)
                {
                    if (w == 0 || h == 0)
                    {
                        return;
                    }
                }
            }

            int valueColorIndex = 0;
            int lastColorFilled = 0;
            C1GaugeValueColor valueColorCurr = null;
            C1GaugeValueColor valueColorNext = null;
            GaugeColor valueColorCurrA = null;
            GaugeColor valueColorNextA = null;
            List<C1GaugeValueColor> valueColorList = null;
            ValueColorCollection valueColors;
            C1GaugeValueColorFalloff falloff = GetEffectiveValueColors(out valueColors);

            C1GaugeBrushType brushType = Filling.BrushType;
            double valueColorStep = 0;
            Brush fillingBrush = null;
            Pen borderPen = null;
            // The brush and pen are set up as in the radial overload. The pen width is scaled by
            // trackLength.
            if (shadow)
            {
                fillingBrush = new SolidBrush(Shadow.ColorInt);
            }
            else
            {
                if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
                {
                    valueColorList = valueColors.GetSortedColors(this);
                }
                if (valueColorList != null && valueColorList.Count > 0)
                {
                    valueColorCurr = valueColorList[0];
                    valueColorNext = valueColorCurr;
                    valueColorCurrA = new GaugeColor(valueColorCurr.ColorIntBack, 0);
                    valueColorNextA = valueColorCurrA;
                }
                else if (brushType != C1GaugeBrushType.Gradient)
                {
                    fillingBrush = Filling.CreateBrush(null);
                }
                borderPen = Border.CreatePen(pi.trackLength);
            }
            GraphicsPath gp = null;
            C1GaugeAlignment alignment = Alignment;
            C1GaugeAlignment alignmentOrthogonal = OrthogonalAlignment;
            bool windowSizeChanged = (length != length2);
            bool size2Changed = (alignment != C1GaugeAlignment.Center || alignmentOrthogonal != C1GaugeAlignment.Center);
            // The size or cross position varies per value when the lengths differ or when the two
            // cross positions differ.
            bool size1Changed = (windowSizeChanged || x != y);

            GaugeRect path = new GaugeRect();

            // Base angle for the orientation: 90 for vertical, 270 for vertical flipped, 180 for
            // horizontal and 0 for horizontal flipped. ShapeAngle is added and the sum normalized.
            double angle = ShapeAngle;
            if (pi.isVertical)
            {
                if (pi.isFlipped)
                {
                    angle += 270;
                }
                else
                {
                    angle += 90;
                }
            }
            else
            {
                if (pi.isFlipped)
                {
                    angle += 0;
                }
                else
                {
                    angle += 180;
                }
            }
            angle = GaugeUtils.NormalizeAngle(angle);

            double offsetX = 0;
            double offsetY = 0;
            // x2 and size keep the first mark's values when nothing varies per value.
            double x2 = x;
            double size = length;

            double dX = 0;
            double dY = 0;
            if (shadow)
            {
                dX = Shadow.OffsetXInt;
                dY = Shadow.OffsetYInt;
            }
            for (int i = 0; i < values.Count; i++)
            {
                double value = values[i];
                double helper;

                // image logic
                if (valueImage != null)
                {
                    if (valueImageIndex < valueImages.Count &&
                        value >= valueImage.InnerValue)
                    {
                        do
                        {
                            valueImageIndex++;
                            ci = valueImage.InnerCustomImage;
                            if (valueImageIndex >= valueImages.Count)
                            {
                                break;
                            }
                            valueImage = valueImages[valueImageIndex];
                        } while (value >= valueImage.InnerValue);
                        isImageBased = ci.TryGetSize(pi.trackLength, out w, out h);
                    }
                    if (isImageBased && (w == 0 || h == 0))
                    {
                        continue;
                    }
                }

                // gauge logic
                helper = Owner.ToFraction(value);
                double a1Helper = x1 * helper + axisOffset;

                // shape
                if (size1Changed)
                {
                    // Example: cross positions 20 and 40 with a fraction of 0.5 give x2 = 30.
                    helper = Owner.GetFraction(value, logMin, logMax);
                    x2 = (y - x) * helper + x;
                    size = (length2 - length) * helper + length;
                }
                double posX;
                double posY;
                // A vertical track runs along Y, so the along-track position becomes posY and the
                // cross position becomes posX.
                if (pi.isVertical)
                {
                    posY = a1Helper;
                    posX = x2;
                }
                else
                {
                    posX = a1Helper;
                    posY = x2;
                }
                // Offsets are computed inside this block and reset to zero first. They depend only
                // on the path, so they change only when the path does.
                if (windowSizeChanged || i == 0)
                {
                    if (isImageBased)
                    {
                        if (ci.KeepSize)
                        {
                            size = h;
                            path.width = w;
                        }
                        else if (ci.KeepAspectRatio)
                        {
                            path.width = size * w / h;
                        }
                        else
                        {
                            path.width = Width * pi.trackLength;
                        }
                        path.height = size;
                        path.x = -path.width * 0.5;
                        path.y = -size * 0.5;
                    }
                    else
                    {
                        if (gp != null)
                        {
                            gp.Dispose();
                        }
                        gp = CustomShape.BuildPath(path, -size * 0.5, size, pi.trackLength);
                    }

                    // offset
                    if (size2Changed)
                    {
                        offsetX = 0;
                        offsetY = 0;
                        bool custom = false;
                        // The offset depends on where the track runs and on the final angle. The
                        // shifts are half the path's width or height, and which one applies
                        // depends on the angle. reversed mirrors the along-track shift and
                        // reversedScale mirrors the cross shift.
                        if (pi.isVertical)
                        {
                            if (angle == 0 || angle == 180)
                            {
                                if (alignmentOrthogonal == C1GaugeAlignment.Out)
                                {
                                    offsetY = (reversed) ? path.y : -path.y;
                                }
                                else if (alignmentOrthogonal == C1GaugeAlignment.In)
                                {
                                    offsetY = (reversed) ? -path.y : path.y;
                                }

                                if (alignment == C1GaugeAlignment.Out)
                                {
                                    offsetX = (reversedScale) ? path.x : -path.x;
                                }
                                else if (alignment == C1GaugeAlignment.In)
                                {
                                    offsetX = (reversedScale) ? -path.x : path.x;
                                }
                            }
                            else
                            {
                                if (alignmentOrthogonal == C1GaugeAlignment.Out)
                                {
                                    offsetY = (reversed) ? path.x : -path.x;
                                }
                                else if (alignmentOrthogonal == C1GaugeAlignment.In)
                                {
                                    offsetY = (reversed) ? -path.x : path.x;
                                }

                                if (alignment == C1GaugeAlignment.Out)
                                {
                                    offsetX = (reversedScale) ? path.y : -path.y;
                                }
                                else if (alignment == C1GaugeAlignment.In)
                                {
                                    offsetX = (reversedScale) ? -path.y : path.y;
                                }

                                if (angle != 90 && angle != 270)
                                {
                                    custom = true;
                                }
                            }
                        }
                        else if (angle == 90 || angle == 270)
                        {
                            if (alignmentOrthogonal == C1GaugeAlignment.Out)
                            {
                                offsetX = (reversed) ? path.y : -path.y;
                            }
                            else if (alignmentOrthogonal == C1GaugeAlignment.In)
                            {
                                offsetX = (reversed) ? -path.y : path.y;
                            }

                            if (alignment == C1GaugeAlignment.Out)
                            {
                                offsetY = (reversedScale) ? path.x : -path.x;
                            }
                            else if (alignment == C1GaugeAlignment.In)
                            {
                                offsetY = (reversedScale) ? -path.x : path.x;
                            }
                        }
                        else
                        {
                            if (alignmentOrthogonal == C1GaugeAlignment.Out)
                            {
                                offsetX = (reversed) ? path.x : -path.x;
                            }
                            else if (alignmentOrthogonal == C1GaugeAlignment.In)
                            {
                                offsetX = (reversed) ? -path.x : path.x;
                            }

                            if (alignment == C1GaugeAlignment.Out)
                            {
                                offsetY = (reversedScale) ? path.y : -path.y;
                            }
                            else if (alignment == C1GaugeAlignment.In)
                            {
                                offsetY = (reversedScale) ? -path.y : path.y;
                            }

                            if (angle != 0 && angle != 180)
                            {
                                custom = true;
                            }
                        }

                        // For angles that are not axis-aligned, the shift vector is turned by
                        // ShapeAngle alone, since the base angle is already accounted for in the
                        // choice of case. This uses the same asin rotation as the radial overload.
                        if (custom)
                        {
                            double distance = Math.Sqrt(offsetX * offsetX + offsetY * offsetY);
                            if (distance > 0)
                            {
                                helper = Math.Asin(offsetY / distance);
                                if (offsetX < 0)
                                {
                                    helper = Math.PI - helper;
                                }
                                helper = (helper * (180 / Math.PI) + ShapeAngle) * (Math.PI / 180);
                                offsetX = Math.Cos(helper) * distance;
                                offsetY = Math.Sin(helper) * distance;
                            }
                        }
                    }
                }
                // Unlike the radial overload there is no center. Positions are already in layout
                // coordinates, and dX and dY are non-zero only in the shadow pass.
                if (path.width > 0 && path.height > 0)
                {
                    // draw
                    float transX = (float)(dX + posX + offsetX);
                    float transY = (float)(dY + posY + offsetY);

                    g.TranslateTransform(transX, transY);
                    g.RotateTransform((float)angle);

                    if (isImageBased)
                    {
                        if (shadow)
                        {
                            GaugeUtils.DrawGrayscaleImage(g, ci, path, Shadow.OpacityInt);
                        }
                        else
                        {
                            g.DrawImage(ci.InnerImage, path.ToRectangleF());
                            
                            // The hit region repeats the translate and rotate used for drawing, so
                            // it matches the mark on screen.
                            if (GetHost())
                            {
                                Matrix mtr = new Matrix();
                                mtr.Translate(transX, transY);
                                mtr.Rotate((float)angle);
                                Region region = new Region(path.ToRectangleF());
                                region.Transform(mtr);
                                mtr.Dispose();

                                if (omiList == null)
                                {
                                    omiList = new HitRegion(this);
                                }
                                omiList.Union(region);
                                region.Dispose();
                            }
                        }
                    }
                    else
                    {
                        if (shadow)
                        {
                            g.FillPath(fillingBrush, gp);
                        }
                        else
                        {
                            // Colors step forward and blend exactly as in the radial overload.
                            if (valueColorCurr != null)
                            {
                                if (valueColorIndex < valueColorList.Count &&
                                    value >= valueColorNext.InnerValue)
                                {
                                    do
                                    {
                                        valueColorIndex++;
                                        valueColorCurr = valueColorNext;
                                        valueColorCurrA = valueColorNextA;
                                        if (valueColorIndex >= valueColorList.Count)
                                        {
                                            break;
                                        }
                                        valueColorNext = valueColorList[valueColorIndex];
                                        valueColorNextA = new GaugeColor(valueColorNext.ColorIntBack, 0);
                                    } while (value >= valueColorNext.InnerValue);
                                    valueColorStep = valueColorNext.InnerValue - valueColorCurr.InnerValue;
                                    if (valueColorStep != 0)
                                    {
                                        valueColorStep = 1 / valueColorStep;
                                    }
                                }
                                int valueColorLast;
                                if (falloff == C1GaugeValueColorFalloff.None ||
                                    valueColorStep == 0)
                                {
                                    valueColorLast = valueColorCurr.ColorIntBack.ToArgb();
                                }
                                else
                                {
                                    valueColorLast = valueColorCurrA.MixUnpremultipliedWithFalloff(
                                        (float)((value - valueColorCurr.InnerValue) * valueColorStep),
                                        valueColorNextA, falloff);
                                }
                                if (valueColorLast != lastColorFilled ||
                                    fillingBrush == null ||
                                    brushType == C1GaugeBrushType.Gradient && windowSizeChanged)
                                {
                                    if (fillingBrush != null)
                                    {
                                        fillingBrush.Dispose();
                                    }
                                    fillingBrush = Filling.CreateBrushFromArgb(path, valueColorLast);
                                    lastColorFilled = valueColorLast;
                                }
                            }
                            else if (brushType == C1GaugeBrushType.Gradient)
                            {
                                if (windowSizeChanged || i == 0)
                                {
                                    if (fillingBrush != null)
                                    {
                                        fillingBrush.Dispose();
                                    }
                                    fillingBrush = Filling.CreateBrush(path);
                                }
                            }
                            if (fillingBrush != null)
                            {
                                g.FillPath(fillingBrush, gp);
                            }
                            if (borderPen != null)
                            {
                                g.DrawPath(borderPen, gp);
                            }

                            if (GetHost())
                            {
                                Matrix mtr = new Matrix();
                                mtr.Translate(transX, transY);
                                mtr.Rotate((float)angle);
                                Region region = new Region(gp);
                                region.Transform(mtr);
                                mtr.Dispose();

                                if (omiList == null)
                                {
                                    omiList = new HitRegion(this);
                                }
                                omiList.Union(region);
                                region.Dispose();
                            }
                        }
                    }
                    g.ResetTransform();
                }
            }
            // The path, pen and brush created in this call are disposed after the loop.
            if (gp != null)
            {
                gp.Dispose();
            }
            if (borderPen != null)
            {
                borderPen.Dispose();
            }
            if (fillingBrush != null)
            {
                fillingBrush.Dispose();
            }
        }

        #endregion
    }
}

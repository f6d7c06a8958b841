/*
 * Draws a single mark, either a vector shape or an image, on a radial or linear gauge, and saves
 * and loads its settings as XML. The mark is placed in one of three ways: at an explicit Angle or
 * Position, at a fixed Value, or at the current value of a pointer picked by PointerIndex. Render
 * clips to the owner, then calls RenderOnRadialGauge or RenderOnLinearGauge; each of these works
 * out the value, the location, the image or shape, the alignment shifts and the fill colour, and
 * returns a hit-test spot. The constructor creates the border, filling, gradient, image, value
 * images and custom shape. These objects stay for the life of the mark: setters and
 * CopySettingsFrom copy settings into them rather than replacing them. The full Save/Load pair
 * writes the value and sequence settings, and the View pair leaves them out.
 */
using System;
using System.Xml;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections.Generic;
using GaugeList = System.Collections.Generic.List<C1.Shared.Design.C1Gauge.C1GaugeValueImage>;

namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// A decorator that supplies its own shape, brush and child elements through the three owner
    /// interfaces. In its double fields, NaN means "not set", and in its int fields, -1 does. The
    /// XML readers use these same defaults, so a missing attribute restores the initial state.
    /// </summary>
    internal class C1GaugeSingleMark : C1GaugeDecorator, ICustomShapeOwner, IGaugeBrushOwner, IGaugeElementOwner
    {
        /// <summary>
        /// NaN means "no fixed angle". On a radial gauge the angle then comes from the value, or
        /// from the gauge's off angle.
        /// </summary>
        private double _angle = double.NaN;
        /// <summary>
        /// A fraction of the axis length on a linear gauge. NaN means "no fixed position".
        /// </summary>
        private double _position = double.NaN;
        /// <summary>
        /// A fixed value for the mark. When it is NaN and _pointerIndex is 0 or more, the pointer's
        /// value is used in its place.
        /// </summary>
        private double _value = double.NaN;
        /// <summary>
        /// The index of the owner's pointer whose value drives the mark. -1 means no pointer.
        /// </summary>
        private int _pointerIndex = -1;
        /// <summary>
        /// Passed to GetPointerValue and returned by ShouldIgnoreSweepTime.
        /// </summary>
        private bool _immediateUpdate;
        /// <summary>
        /// The index of the marks sequence this mark takes part in. -1 means none, and the setter
        /// rejects anything below -1.
        /// </summary>
        private int _sequenceNo = -1;
        /// <summary>
        /// The mark's extent in gauge units, before scaling. It becomes the height of the local
        /// shape rectangle.
        /// </summary>
        private double _length = 14;
        private double _shapeAngle;
        private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
        private double _orthogonalOffset;
        /// <summary>
        /// On a radial gauge, true turns the shape to follow the radius. False keeps only
        /// ShapeAngle.
        /// </summary>
        private bool _isRotated = true;
        /// <summary>
        /// The name of a shared image map. When the owner has a map by this name, its value images
        /// are used in place of _valueImages.
        /// </summary>
        private string _imageMapName = string.Empty;
        private bool _flipShape;
        private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
        private C1GaugeCustomImage _customImage;
        private ValueImageCollection _valueImages;
        private C1GaugeCustomShape _customShape;
        private C1GaugeBorder _border;
        private C1GaugeFilling _filling;
        private C1GaugeGradient _gradient;

        /// <summary>
        /// Every child object is given this mark as its owner. The custom shape is then loaded from
        /// the initial shape, Rectangle.
        /// </summary>
        public C1GaugeSingleMark()
        {
            _border = new C1GaugeBorder(this);
            _filling = new C1GaugeFilling(this);
            _gradient = new C1GaugeGradient(this);
            _customImage = new C1GaugeCustomImage(this);
            _valueImages = new ValueImageCollection(this);

            _customShape = new C1GaugeCustomShape(this);
            _customShape.LoadPredefinedShape(_shape);
        }

        /// <summary>
        /// Frees the image resources held by the custom image and the value images before the base
        /// cleanup runs.
        /// </summary>
        internal override void Dispose()
        {
            _customImage.Dispose();
            _valueImages.ClearAndDispose();
            base.Dispose();
        }

        #region serializing/deserializing

        internal override string GetXmlNodeName()
        {
            return "singleMark";
        }

        /// <summary>
        /// Reads every attribute, using defaults that match the field initializers, so an attribute
        /// that is absent resets that property rather than leaving the old value. Assignments go
        /// through the property setters, so range checks apply and each change calls Redraw.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);

            Angle = XmlUtil.Read<double>(node, "angle", double.NaN);
            Position = XmlUtil.Read<double>(node, "position", double.NaN);
            Value = XmlUtil.Read<double>(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read<int>(node, "pointerIndex", -1);
            ImmediateUpdate = XmlUtil.Read<bool>(node, "immediateUpdate", false);
            SequenceNo = XmlUtil.Read<int>(node, "sequenceNo", -1);
            Length = XmlUtil.Read<double>(node, "length", 14);
            
            ShapeAngle = XmlUtil.Read<double>(node, "shapeAngle", 0.0);
            // Enum.Parse throws when the stored name is not a member of C1GaugeAlignment, so a bad
            // attribute aborts the load at this point.
            string align = XmlUtil.Read<string>(node, "orthogonalAlignment", string.Empty);
            if (align.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), align);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read<double>(node, "orthogonalOffset", 0.0);
            IsRotated = XmlUtil.Read<bool>(node, "isRotated", true);
            ImageMapName = XmlUtil.Read<string>(node, "imageMapName", string.Empty);
            FlipShape = XmlUtil.Read<bool>(node, "flipShape", false);

            // The align variable is reused here to hold the shape name.
            align = XmlUtil.Read<string>(node, "shape", string.Empty);
            if (align.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), align);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            // Width is read only after Shape is set, because Width is stored in CustomShape, and
            // the Shape setter reloads that object. A Rectangle mark takes its width from the
            // customShape element instead.
            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                Width = XmlUtil.Read<double>(node, "width", 5);
            }
        }

        /// <summary>
        /// The base elements are loaded first, then the child objects, then the value images. A
        /// missing sub-node is handed to each Load call just as GetSubNode returns it.
        /// </summary>
        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);

            // Only the Rectangle and Custom settings keep a user-defined path. Predefined shapes
            // rebuild theirs from Shape.
            if (Shape == C1GaugeMarkShape.Rectangle || Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }

            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

            // Existing value images are disposed and removed, so loading replaces the list rather
            // than adding to it.
            ValueImages.ClearAndDispose();

            foreach (XmlNode child in node.SelectNodes("valueImages/valueImage"))
            {
                C1GaugeValueImage valueImage = new C1GaugeValueImage();
                // Each new value image is added to the collection before its own Load call runs.
                ValueImages.Add(valueImage);
                valueImage.Load(child);
            }
        }

        /// <summary>
        /// Writes only settings that differ from their defaults. Each XmlUtil.Write call is given
        /// the same default that LoadAttributes uses for that attribute, so an attribute left out
        /// reloads to the same value.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);

            // Angle is written only when the mark sits on a radial gauge. On a linear gauge a set
            // angle is dropped, and it reloads as NaN.
            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString());
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString());
            }
            // Value, PointerIndex, ImmediateUpdate and SequenceNo are written only here. The view
            // writer leaves them out.
            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
            XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);
            XmlUtil.Write(writer, "length", Length, 14.0);

            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);
            // Enum values are written by name, which is the form Enum.Parse expects when the file
            // is read back.
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
            // Written only when the value is false on a radial gauge, since true is the default
            // that LoadAttributes supplies.
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
            XmlUtil.Write(writer, "flipShape", FlipShape, false);

            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            // The width is written only for non-Rectangle shapes and when it is not 5, the default
            // that the loader and ResetWidth use.
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString());
            }
        }

        /// <summary>
        /// Each child element is written only when its ShouldSerialize check passes. The element
        /// names match the ones LoadElements looks up.
        /// </summary>
        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);

            if (ShouldSerializeCustomShape())
            {
                CustomShape.Save(writer, "customShape");
            }

            if (ShouldSerializeBorder())
            {
                Border.Save(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.Save(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.Save(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }

            // Writes a valueImages wrapper around each item's own Save output. LoadElements reads
            // the items back through the valueImages/valueImage path.
            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage valueImage in ValueImages)
                {
                    valueImage.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads the view subset of the attributes. It matches LoadAttributes except that Value,
        /// PointerIndex, ImmediateUpdate and SequenceNo are left untouched.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);

            Angle = XmlUtil.Read<double>(node, "angle", double.NaN);
            Position = XmlUtil.Read<double>(node, "position", double.NaN);
            Length = XmlUtil.Read<double>(node, "length", 14);

            ShapeAngle = XmlUtil.Read<double>(node, "shapeAngle", 0.0);
            string align = XmlUtil.Read<string>(node, "orthogonalAlignment", string.Empty);
            if (align.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), align);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read<double>(node, "orthogonalOffset", 0.0);
            IsRotated = XmlUtil.Read<bool>(node, "isRotated", true);
            ImageMapName = XmlUtil.Read<string>(node, "imageMapName", string.Empty);
            FlipShape = XmlUtil.Read<bool>(node, "flipShape", false);
            
            align = XmlUtil.Read<string>(node, "shape", string.Empty);
            if (align.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), align);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                Width = XmlUtil.Read<double>(node, "width", 5);
            }
        }

        /// <summary>
        /// Works like LoadElements, except that the value images are not rebuilt. Each
        /// valueImageView node is matched to an existing image by its view tag.
        /// </summary>
        internal override void LoadViewElements(XmlNode node)
        {
            base.LoadViewElements(node);

            if (Shape == C1GaugeMarkShape.Rectangle || Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }

            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

            foreach (XmlNode child in node.SelectNodes("valueImages/valueImageView"))
            {
                long viewTag = XmlUtil.ReadViewTag(child);
                // A view node whose tag matches no current value image is skipped without any
                // error.
                C1GaugeValueImage valueImage = ValueImages.SearchByViewTag(viewTag);
                if (valueImage != null)
                {
                    valueImage.LoadView(child);
                }
            }
        }

        /// <summary>
        /// Writes the same attributes as SaveAttributes, minus the value and sequence settings, so
        /// it mirrors LoadViewAttributes.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);

            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString());
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString());
            }
            XmlUtil.Write(writer, "length", Length, 14.0);

            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
            XmlUtil.Write(writer, "flipShape", FlipShape, false);

            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString());
            }
        }

        /// <summary>
        /// Writes the child elements as SaveElements does, but uses each value image's SaveView,
        /// which LoadViewElements matches by view tag.
        /// </summary>
        internal override void SaveViewElements(XmlWriter writer)
        {
            base.SaveViewElements(writer);

            if (ShouldSerializeCustomShape())
            {
                CustomShape.Save(writer, "customShape");
            }

            if (ShouldSerializeBorder())
            {
                Border.Save(writer, "border");
            }
            if (ShouldSerializeFilling())
            {
                Filling.Save(writer, "filling");
            }
            if (ShouldSerializeGradient())
            {
                Gradient.Save(writer, "gradient");
            }
            if (ShouldSerializeCustomImage())
            {
                CustomImage.Save(writer, "customImage");
            }

            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage valueImage in ValueImages)
                {
                    valueImage.SaveView(writer);
                }
                writer.WriteEndElement();
            }
        }

        #endregion

        /// <summary>
        /// Used together with CopySettingsFrom to duplicate a mark. The new mark starts with
        /// freshly made child objects.
        /// </summary>
        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeSingleMark();
        }

        /// <summary>
        /// Copies the fields directly, bypassing the setters, so none of the copies calls Redraw or
        /// reloads the predefined shape. The copied shape arrives through
        /// _customShape.CopySettingsFrom instead.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);

            // The cast throws InvalidCastException when d is some other kind of decorator.
            C1GaugeSingleMark m = (C1GaugeSingleMark)d;
            _angle = m._angle;
            _position = m._position;
            _value = m._value;
            _pointerIndex = m._pointerIndex;
            _immediateUpdate = m._immediateUpdate;
            _sequenceNo = m._sequenceNo;
            _length = m._length;
            _shapeAngle = m._shapeAngle;
            _orthogonalAlignment = m._orthogonalAlignment;
            _orthogonalOffset = m._orthogonalOffset;
            _isRotated = m._isRotated;
            _imageMapName = m._imageMapName;
            _flipShape = m._flipShape;
            _shape = m._shape;

            _customShape.CopySettingsFrom(m._customShape);
            _border.CopySettingsFrom(m._border);
            _filling.CopySettingsFrom(m._filling);
            _gradient.CopySettingsFrom(m._gradient);
            _customImage.CopySettingsFrom(m._customImage);

            // Each source value image is cloned and appended. Entries already in this collection
            // are kept, since it is not cleared first.
            foreach (C1GaugeValueImage valueImage in m._valueImages)
            {
                _valueImages.Add((C1GaugeValueImage)((ICloneable)valueImage).Clone());
            }
        }

        /// <summary>
        /// Hides settings that the owner type ignores: Angle and IsRotated on a linear gauge, and
        /// Position on a radial gauge. It also hides ValueImages while an image map name is set,
        /// because the map's images are then used instead.
        /// </summary>
        internal override bool IsPropertyBrowsable(string name)
        {
            if (name == "Angle" || name == "IsRotated")
            {
                if (Owner is C1LinearGauge)
                {
                    return false;
                }
            }
            if (name == "Position")
            {
                if (Owner is C1RadialGauge)
                {
                    return false;
                }
            }

            if (_imageMapName.Length > 0 && name == "ValueImages")
            {
                return false;
            }

            return base.IsPropertyBrowsable(name);
        }

        #region ICustomShapeOwner members

        /// <summary>
        /// The getter reports whether Shape is Custom. The setter ignores its argument and always
        /// switches to Custom by writing the field, so the path is not reloaded and Redraw is not
        /// called.
        /// </summary>
        bool ICustomShapeOwner.IsCustomShape
        {
            get
            {
                return (Shape == C1GaugeMarkShape.Custom);
            }
            set
            {
                _shape = C1GaugeMarkShape.Custom;
            }
        }

        bool ICustomShapeOwner.FlipShape
        {
            get
            {
                return FlipShape;
            }
        }

        #endregion

        #region IGaugeBrushOwner members

        C1GaugeFilling IGaugeBrushOwner.Filling
        {
            get
            {
                return Filling;
            }
        }

        C1GaugeGradient IGaugeBrushOwner.Gradient
        {
            get
            {
                return Gradient;
            }
        }

        #endregion

        #region serialized properties

        /// <summary>
        /// Angles are in degrees. Because NaN never equals NaN, assigning NaN while the angle is
        /// already NaN still calls Redraw.
        /// </summary>
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (_angle != value)
                {
                    _angle = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Saved only when set and only on a radial gauge, which is the only place
        /// RenderOnRadialGauge reads it.
        /// </summary>
        protected bool ShouldSerializeAngle()
        {
            return (!double.IsNaN(Angle) && (Owner is C1RadialGauge));
        }
        protected void ResetAngle()
        {
            this.Angle = double.NaN;
        }

        public double Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Saved only when set and only on a linear gauge, where RenderOnLinearGauge scales it by
        /// the axis length.
        /// </summary>
        protected bool ShouldSerializePosition()
        {
            return (!double.IsNaN(Position) && (Owner is C1LinearGauge));
        }
        protected void ResetPosition()
        {
            this.Position = double.NaN;
        }

        [DefaultValue(double.NaN)]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int PointerIndex
        {
            get
            {
                return _pointerIndex;
            }
            set
            {
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(false)]
        public bool ImmediateUpdate
        {
            get
            {
                return _immediateUpdate;
            }
            set
            {
                if (_immediateUpdate != value)
                {
                    _immediateUpdate = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(-1)]
        public int SequenceNo
        {
            get
            {
                return _sequenceNo;
            }
            set
            {
                // Values below -1 are ignored without any error, so -1 is the smallest stored
                // value.
                if (_sequenceNo != value && value >= -1)
                {
                    _sequenceNo = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(14.0)]
        public double Length
        {
            get
            {
                return _length;
            }
            set
            {
                // Negative values are ignored. NaN is ignored too, because NaN >= 0.0 is false.
                if (_length != value && value >= 0.0)
                {
                    _length = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double ShapeAngle
        {
            get
            {
                return _shapeAngle;
            }
            set
            {
                // NaN is rejected because the value feeds straight into Mod360 and into
                // RotateTransform during rendering.
                if (_shapeAngle != value && !double.IsNaN(value))
                {
                    _shapeAngle = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeAlignment.Center)]
        public C1GaugeAlignment OrthogonalAlignment
        {
            get
            {
                return _orthogonalAlignment;
            }
            set
            {
                if (_orthogonalAlignment != value)
                {
                    _orthogonalAlignment = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(0.0)]
        public double OrthogonalOffset
        {
            get
            {
                return _orthogonalOffset;
            }
            set
            {
                if (_orthogonalOffset != value && !double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }

        public bool IsRotated
        {
            get
            {
                return _isRotated;
            }
            set
            {
                if (_isRotated != value)
                {
                    _isRotated = value;
                    Redraw();
                }
            }
        }
        /// <summary>
        /// Saved only when the value is false on a radial gauge. The attribute has no effect on a
        /// linear gauge.
        /// </summary>
        protected bool ShouldSerializeIsRotated()
        {
            return (!IsRotated && Owner is C1RadialGauge);
        }
        protected void ResetIsRotated()
        {
            this.IsRotated = true;
        }

        [DefaultValue(false)]
        public bool FlipShape
        {
            get
            {
                return _flipShape;
            }
            set
            {
                if (_flipShape != value)
                {
                    _flipShape = value;
                    Redraw();
                }
            }
        }

        [DefaultValue(C1GaugeMarkShape.Rectangle)]
        public C1GaugeMarkShape Shape
        {
            get
            {
                return _shape;
            }
            // When the shape changes to Rectangle, the path is reset. Any other shape loads its
            // predefined path and then redraws.
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    if (value == C1GaugeMarkShape.Rectangle)
                    {
                        CustomShape.ResetShape();
                    }
                    else
                    {
                        CustomShape.LoadPredefinedShape(value);
                        Redraw();
                    }
                }
            }
        }

        /// <summary>
        /// Does not store its own value: it reads and writes CustomShape.MaxWidth. On a linear
        /// gauge, image rendering multiplies it by lgi.Kabs, and on a radial gauge by rgi.K.
        /// </summary>
        public double Width
        {
            get
            {
                return CustomShape.MaxWidth;
            }
            set
            {
                CustomShape.MaxWidth = value;
            }
        }
        /// <summary>
        /// A Rectangle's width is saved inside the customShape element, so the attribute is written
        /// only for the other shapes.
        /// </summary>
        protected bool ShouldSerializeWidth()
        {
            return (Shape != C1GaugeMarkShape.Rectangle && Width != 5.0);
        }
        protected void ResetWidth()
        {
            this.Width = 5.0;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(CustomShapeExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1GaugeCustomShape CustomShape
        {
            get
            {
                return _customShape;
            }
            set
            {
                // A null value is ignored. Otherwise the shape is switched to Custom first, and
                // then the settings are copied into the existing object, so its owner link stays
                // in place.
                if (value != null)
                {
                    ((ICustomShapeOwner)this).IsCustomShape = true;
                    _customShape.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeCustomShape()
        {
            // A custom path is saved only while Shape is Rectangle or Custom, matching the
            // condition used on load.
            return ((Shape == C1GaugeMarkShape.Rectangle || Shape == C1GaugeMarkShape.Custom) && GaugeUtil.ShouldSerializeObject(_customShape));
        }
        /// <summary>
        /// Clears only the common shape name on the existing object. The object itself is kept.
        /// </summary>
        protected void ResetCustomShape()
        {
            _customShape.CommonShapeName = string.Empty;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(BorderExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1GaugeBorder Border
        {
            get
            {
                return _border;
            }
            // The border object is never replaced. The incoming settings are copied into it, so
            // its owner stays this mark, and null is ignored. The Filling, Gradient and
            // CustomImage setters work the same way.
            set
            {
                if (value != null)
                {
                    _border.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeBorder()
        {
            return (GaugeUtil.ShouldSerializeObject(_border));
        }
        /// <summary>
        /// Clears the common border name on the existing object.
        /// </summary>
        protected void ResetBorder()
        {
            _border.CommonBorderName = string.Empty;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(FillingExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1GaugeFilling Filling
        {
            get
            {
                return _filling;
            }
            set
            {
                if (value != null)
                {
                    _filling.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeFilling()
        {
            return (GaugeUtil.ShouldSerializeObject(_filling));
        }
        protected void ResetFilling()
        {
            _filling.CommonFillingName = string.Empty;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(GradientExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1GaugeGradient Gradient
        {
            get
            {
                return _gradient;
            }
            set
            {
                if (value != null)
                {
                    _gradient.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeGradient()
        {
            return (GaugeUtil.ShouldSerializeObject(_gradient));
        }
        protected void ResetGradient()
        {
            _gradient.CommonGradientName = string.Empty;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(CustomImageExpandableConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1GaugeCustomImage CustomImage
        {
            get
            {
                return _customImage;
            }
            set
            {
                if (value != null)
                {
                    _customImage.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }
        protected bool ShouldSerializeCustomImage()
        {
            return (GaugeUtil.ShouldSerializeObject(_customImage));
        }
        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = string.Empty;
        }

        [DefaultValue("")]
        public string ImageMapName
        {
            get
            {
                return _imageMapName;
            }
            // A null value is stored as an empty string, so _imageMapName is never null, and
            // Length can be called on it without a check.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_imageMapName != value)
                {
                    _imageMapName = value;
                    Redraw();
                }
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueImageCollection ValueImages
        {
            get
            {
                return _valueImages;
            }
        }
        /// <summary>
        /// The value images are saved only when there is at least one.
        /// </summary>
        protected bool ShouldSerializeValueImages()
        {
            return (_valueImages.Count > 0);
        }

        #endregion

        /// <summary>
        /// The default distance from the centre, or across the axis, that this decorator uses when
        /// no location is set.
        /// </summary>
        internal override double DefaultLocation
        {
            get
            {
                return 85;
            }
        }

        /// <summary>
        /// The mark counts as bound when it follows a pointer with no fixed Value, or when the
        /// active value images contain bound images. The active images are those of the named map,
        /// or this mark's own when the owner has no such map.
        /// </summary>
        internal override bool IsBound()
        {
            if (PointerIndex >= 0 && double.IsNaN(Value))
            {
                return true;
            }

            CommonImageMap imageMap = Owner.ImageMaps[_imageMapName];
            ValueImageCollection imgs = (imageMap != null) ? imageMap.ValueImages : _valueImages;

            if (imgs.ContainsBoundImages())
            {
                return true;
            }

            return base.IsBound();
        }

        /// <summary>
        /// A mark set to update immediately asks the gauge to skip the sweep animation.
        /// </summary>
        internal override bool ShouldIgnoreSweepTime()
        {
            return ImmediateUpdate;
        }

        /// <summary>
        /// The mark takes part in a sequence only when it has a sequence number and some value to
        /// place, either a fixed Value or a pointer.
        /// </summary>
        internal override bool IsInSequence()
        {
            return (SequenceNo >= 0 && (!double.IsNaN(Value) || PointerIndex >= 0));
        }

        /// <summary>
        /// Works out the value the same way the render methods do and passes it to CheckValue with
        /// the marks of its sequence. The result is ignored here, whereas both render methods skip
        /// drawing when CheckValue returns false.
        /// </summary>
        internal override void CountValues()
        {
            if (SequenceNo >= 0)
            {
                double value = Value;
                if (PointerIndex >= 0 && double.IsNaN(value))
                {
                    value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
                }
                if (!double.IsNaN(value))
                {
                    CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), value);
                }
            }
        }

        /// <summary>
        /// Sets clipping for the owner, draws the mark through the renderer for the owner's type,
        /// and resets clipping. An owner that is neither radial nor linear draws nothing.
        /// </summary>
        internal override void Render(Graphics g, bool shadow)
        {
            GaugeContainer gc = Owner.GaugeContainer;
            gc.UpdateClipping(g, Owner, null, Clippings);

            HitTestSpot spot = null;
            if (Owner is C1RadialGauge)
            {
                RenderOnRadialGauge(g, ((RadialGaugePaintInfo)Owner.PaintInfo), shadow, ref spot);
            }
            else if (Owner is C1LinearGauge)
            {
                RenderOnLinearGauge(g, ((LinearGaugePaintInfo)Owner.PaintInfo), shadow, ref spot);
            }

            // Only non-shadow drawing creates a spot. It takes the current clip before being added
            // to the hot-spot list, so clipped parts are not hit-tested.
            if (spot != null)
            {
                spot.UpdateClipping(g.Clip);
                gc.HotSpotList.Add(spot);
            }

            gc.ResetClipping(g);
        }

        /// <summary>
        /// Places the mark on a radial gauge. It works out the value, the angle and the radial
        /// distance, picks an image or a shape, applies In/Out alignment, and then draws the mark
        /// in a frame moved to the mark and rotated.
        /// </summary>
        private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
        {
            // value
            double value = this.Value;
            // A fixed Value takes priority. The pointer value is used only when Value is NaN.
            if (PointerIndex >= 0 && double.IsNaN(value))
            {
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            // A mark in a sequence is drawn only when CheckValue accepts its value for that
            // sequence.
            if (SequenceNo >= 0 && !double.IsNaN(value))
            {
                if (!CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), value))
                {
                    return;
                }
            }

            // angle
            double angle = this.Angle;
            // An explicit Angle is measured from straight up. Adding 270 maps 0 to screen-up,
            // because GDI+ angles run clockwise from the x axis with y pointing down. For example,
            // Angle 90 becomes 360, which points right.
            if (!double.IsNaN(angle))
            {
                angle += 270;
            }
            else if (!double.IsNaN(value))
            {
                // The value is mapped to a fraction of the sweep. For example, a fraction of 0.5
                // with StartAngle 135 and SweepAngle 270 gives 270, which is straight up.
                angle = Owner.ValueToAlpha(value) * rgi.SweepAngle + rgi.StartAngle;
            }
            else
            {
                // With neither an angle nor a value, the mark sits at the off angle. When that is
                // also NaN, nothing is drawn.
                angle = rgi.OffAngle;
                if (double.IsNaN(angle))
                {
                    return;
                }
            }

            // alignment
            double x = this.Location * rgi.K + this.AlignmentOffset;
            // x is the distance of the centre from the middle of the gauge. The scaled Length
            // becomes the height of the local shape rectangle.
            double width = this.Length * rgi.K;

            // image
            C1GaugeCustomImage customImage = null;
            double imageWidth, imageHeight;
            // Value images apply only when there is a value. The list comes from the named image
            // map when the owner has one, and otherwise from the mark's own collection.
            if (!double.IsNaN(value))
            {
                CommonImageMap imageMap = Owner.ImageMaps[ImageMapName];
                GaugeList valueImages;
                if (imageMap != null)
                {
                    valueImages = imageMap.ValueImages.GetItemList(this);
                }
                else
                {
                    valueImages = this.ValueImages.GetItemList(this);
                }

                if (valueImages.Count > 0)
                {
                    customImage = valueImages[0].InnerCustomImage;
                    if (valueImages.Count > 1)
                    {
                        // Picks the last image whose threshold is not above the value. The first
                        // image is used for anything below the second threshold. For example,
                        // thresholds 0, 50 and 80 with value 60 stop at the image for 50, and
                        // value 90 runs to the end and takes 80.
                        int i = 1;
                        C1GaugeValueImage valueImage = valueImages[1];
                        while (value >= valueImage.InnerValue)
                        {
                            i++;
                            customImage = valueImage.InnerCustomImage;
                            if (i >= valueImages.Count)
                            {
                                break;
                            }
                            valueImage = valueImages[i];
                        }
                    }
                }
            }
            // With no value image, the mark's own image is used, replaced by the owner's common
            // image when the name matches one.
            if (customImage == null)
            {
                customImage = this.CustomImage;
                CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);
                if (commonImage != null)
                {
                    customImage = commonImage.CustomImage;
                }
            }

            // A true result means an image will be drawn instead of the shape. An image with zero
            // width or height cancels drawing altogether.
            bool imageRes = customImage.GetImageSize(rgi.K, out imageWidth, out imageHeight);
            if (imageRes)
            {
                if ((imageWidth == 0.0) || (imageHeight == 0.0))
                {
                    return;
                }
            }

            // rotation
            double shapeAngle = GaugeUtil.Mod360(ShapeAngle);
            // When IsRotated is true, the frame turns by angle+90, so the local height, which is
            // the Length, runs along the radius. When it is false, only ShapeAngle is applied.
            double rotationAngle = (IsRotated) ? GaugeUtil.Mod360(angle + shapeAngle + 90) : shapeAngle;
            angle *= GaugeUtil.DegToRad;

            // local alignment
            C1GaugeAlignment align = Alignment;
            C1GaugeAlignment orthogonalAlign = OrthogonalAlignment;
            double orthogonalOffset = OrthogonalOffset * rgi.K;
            bool invertedX = false;
            // A negative sweep runs counter-clockwise. The tangential offset is then negated and
            // invertedX is set, so In and Out stay on the same visual side.
            if (rgi.SweepAngle < 0.0)
            {
                orthogonalOffset = -orthogonalOffset;
                invertedX = true;
            }

            double gaugeX = rgi.PX;
            double gaugeY = rgi.PY;
            // The shadow is the same drawing moved by the shadow offset.
            if (shadow)
            {
                gaugeX += Shadow.OffsetXInt;
                gaugeY += Shadow.OffsetYInt;
            }

            GraphicsPath path = null;
            RectangleD shapeRect = new RectangleD();
            if (imageRes)
            {
                // KeepSize uses the image's size scaled by K. KeepAspectRatio fixes the height to
                // the scaled Length. For example, Length 14 and K 2 give a height of 28, and a
                // 40×20 image then gets a width of 56.
                if (customImage.KeepSize)
                {
                    width = imageHeight;
                    shapeRect.Width = imageWidth;
                }
                else if (customImage.KeepAspectRatio)
                {
                    shapeRect.Width = width * imageWidth / imageHeight;
                }
                else
                {
                    shapeRect.Width = Width * rgi.K;
                }
                shapeRect.Height = width;
                // The rectangle is centred on the origin, so X and Y are minus half the width and
                // minus half the height. The alignment code below uses them as half-extents.
                shapeRect.X = -shapeRect.Width * 0.5;
                shapeRect.Y = -width * 0.5;
            }
            else
            {
                // The scaled Length and K are passed to CreatePath, and shapeRect is passed with
                // them. shapeRect is then used for the size check and as the brush bounds.
                path = CustomShape.CreatePath(shapeRect, -width * 0.5, width, rgi.K);
            }

            // local alignment
            if (align != C1GaugeAlignment.Center || orthogonalAlign != C1GaugeAlignment.Center)
            {
                // When IsRotated is true and the shape is turned by a multiple of 90 degrees, the
                // half-extents are added straight to the radius and to the tangential offset.
                // Every other case goes through the vector rotation under other.
                bool other = false;
                if (IsRotated)
                {
                    // At 0 or 180 degrees, height lies along the radius. For example, with
                    // Location×K equal to 100 and height 28, Out subtracts -14 from x, giving 114,
                    // so the inner edge sits at 100.
                    if (shapeAngle == 0 || shapeAngle == 180)
                    {
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalOffset += (invertedX) ? shapeRect.X : -shapeRect.X;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalOffset += (invertedX) ? -shapeRect.X : shapeRect.X;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            x -= shapeRect.Y;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            x += shapeRect.Y;
                        }
                    }
                    else if (shapeAngle == 270 || shapeAngle == 90)
                    {
                        // At 90 or 270 degrees, the shape is turned a quarter, so width and height
                        // swap roles.
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalOffset += (invertedX) ? shapeRect.Y : -shapeRect.Y;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalOffset += (invertedX) ? -shapeRect.Y : shapeRect.Y;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            x -= shapeRect.X;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            x += shapeRect.X;
                        }
                    }
                    else
                    {
                        other = true;
                    }
                }
                else
                {
                    other = true;
                }

                // Builds the shift as a vector in the shape's frame, turns it by shapeAngle, and
                // then applies it along the radius when IsRotated is true, or directly in screen
                // coordinates when it is false.
                if (other)
                {
                    double orthogonalX = 0.0;
                    double orthogonalY = 0.0;
                    if (orthogonalAlign == C1GaugeAlignment.Out)
                    {
                        orthogonalX = (invertedX) ? shapeRect.X : -shapeRect.X;
                    }
                    else if (orthogonalAlign == C1GaugeAlignment.In)
                    {
                        orthogonalX = (invertedX) ? -shapeRect.X : shapeRect.X;
                    }
                    if (align == C1GaugeAlignment.Out)
                    {
                        orthogonalY = shapeRect.Y;
                    }
                    else if (align == C1GaugeAlignment.In)
                    {
                        orthogonalY = -shapeRect.Y;
                    }

                    double radius = Math.Sqrt(orthogonalX * orthogonalX + orthogonalY * orthogonalY);
                    if (shapeAngle != 0.0 && radius > 0.0)
                    {
                        // Asin gives only -90 to 90 degrees, so a negative x is mirrored with π
                        // minus a to get the full direction before shapeAngle is added.
                        double a = Math.Asin(orthogonalY / radius);
                        if (orthogonalX < 0.0)
                        {
                            a = Math.PI - a;
                        }
                        a = (a * GaugeUtil.RadToDeg + shapeAngle) * GaugeUtil.DegToRad;
                        orthogonalX = Math.Cos(a) * radius;
                        orthogonalY = Math.Sin(a) * radius;
                    }

                    if (IsRotated)
                    {
                        orthogonalOffset += orthogonalX;
                        x -= orthogonalY;
                    }
                    else
                    {
                        gaugeX += orthogonalX;
                        gaugeY += orthogonalY;
                    }
                }
            }

            // An empty shape rectangle means nothing is drawn.
            if (shapeRect.Width > 0 && shapeRect.Height > 0)
            {
                // Turns the pair of radial distance and tangential offset into polar form. For
                // example, x 100 and offset 10 add about 5.7 degrees and give a distance of about
                // 100.5.
                if (orthogonalOffset != 0)
                {
                    angle += Math.Atan2(orthogonalOffset, x);
                    x = Math.Sqrt(x * x + orthogonalOffset * orthogonalOffset);
                }

                gaugeX += Math.Cos(angle) * x;
                gaugeY += Math.Sin(angle) * x;
                // The shape is drawn around the origin. The translate and rotate calls move it to
                // the mark and turn it there.
                g.TranslateTransform((float)gaugeX, (float)gaugeY);
                g.RotateTransform((float)rotationAngle);

                if (imageRes)
                {
                    if (shadow)
                    {
                        GaugeUtil.DrawImageShadow(g, customImage, shapeRect, Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(customImage.InnerImage, shapeRect.ToRectangleF());
                        // The hit-test region is built with the same translate-then-rotate, so it
                        // covers the drawn image on screen.
                        Matrix matrix = new Matrix();
                        matrix.Translate((float)gaugeX, (float)gaugeY);
                        matrix.Rotate((float)rotationAngle);
                        Region region = new Region(shapeRect.ToRectangleF());
                        region.Transform(matrix);
                        matrix.Dispose();

                        spot = new HitTestSpot(this);
                        spot.AppendRegion(region);
                        region.Dispose();
                    }
                }
                else
                {
                    Brush brush = null;
                    // A shadow is a plain fill in the shadow colour, with no border and no hit
                    // spot.
                    if (shadow)
                    {
                        brush = new SolidBrush(Shadow.ColorInt);
                        g.FillPath(brush, path);
                        brush.Dispose();
                    }
                    else
                    {
                        C1GaugeValueColor valueColor = null;
                        C1GaugeBrushType brushType = Filling.BrushType;
                        // Value colours apply only to solid, gradient and hatch brushes, and only
                        // when there is a value.
                        if (brushType == C1GaugeBrushType.SolidColor ||
                            brushType == C1GaugeBrushType.Gradient ||
                            brushType == C1GaugeBrushType.Hatch)
                        {
                            if (!double.IsNaN(value))
                            {
                                C1GaugeValueColorFalloff falloff = GetInnerValueColors(out ValueColorCollection valueColors);
                                List<C1GaugeValueColor> valueColorList = valueColors.GetItemList(this);
                                if (valueColorList.Count > 0)
                                {
                                    int i = 0;
                                    valueColor = valueColorList[i];
                                    C1GaugeValueColor valueColor2 = valueColor;
                                    ColorData colorData1 = new ColorData(valueColor.ColorIntBack, 0.0f);
                                    ColorData colorData2 = colorData1;
                                    double f = 0.0;
                                    // When the loop ends, valueColor is the last entry whose
                                    // threshold is not above the value, and valueColor2 is the
                                    // next one. At the last entry, valueColor2 is the same as
                                    // valueColor, so f stays 0.
                                    if (value >= valueColor2.InnerValue)
                                    {
                                        do
                                        {
                                            i++;
                                            valueColor = valueColor2;
                                            colorData1 = colorData2;
                                            if (i >= valueColorList.Count)
                                            {
                                                break;
                                            }
                                            valueColor2 = valueColorList[i];
                                            colorData2 = new ColorData(valueColor2.ColorIntBack, 0.0f);
                                        }
                                        while (value >= valueColor2.InnerValue);

                                        // f is the reciprocal of the gap between the two
                                        // thresholds, so that multiplying by it turns the distance
                                        // above the lower threshold into a blend fraction between
                                        // 0 and 1.
                                        f = valueColor2.InnerValue - valueColor.InnerValue;
                                        if (f != 0)
                                        {
                                            f = 1 / f;
                                        }
                                    }

                                    int color;
                                    // Below the first threshold, at the last entry, or with
                                    // falloff off, a solid colour is used. For example, thresholds
                                    // 0 and 100 with value 25 give a blend fraction of 0.25, and
                                    // value 150 gives solid colour from the entry at 100.
                                    if (falloff == C1GaugeValueColorFalloff.Disabled || f == 0)
                                    {
                                        color = valueColor.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        color = colorData1.BlendRich((float)((value - valueColor.InnerValue) * f), colorData2, falloff);
                                    }
                                    brush = Filling.CreateBrush(shapeRect, color);
                                }
                            }
                        }
                        // Without a value colour, the filling's own brush is used. A null brush
                        // skips the fill but still draws the border.
                        if (valueColor == null)
                        {
                            brush = Filling.CreateBrush(shapeRect);
                        }
                        if (brush != null)
                        {
                            g.FillPath(brush, path);
                            brush.Dispose();
                        }

                        // The border pen is scaled by K, and a null pen means no outline.
                        Pen pen = Border.CreatePen(rgi.K);
                        if (pen != null)
                        {
                            g.DrawPath(pen, path);
                            pen.Dispose();
                        }

                        // The hit-test region mirrors the drawing transform, so clicks on the
                        // shape match what is shown.
                        Matrix matrix = new Matrix();
                        matrix.Translate((float)gaugeX, (float)gaugeY);
                        matrix.Rotate((float)rotationAngle);
                        Region region = new Region(path);
                        region.Transform(matrix);
                        matrix.Dispose();

                        spot = new HitTestSpot(this);
                        spot.AppendRegion(region);
                        region.Dispose();
                    }
                    path.Dispose();
                }
                g.ResetTransform();
            }
        }

        /// <summary>
        /// Places the mark on a linear gauge. x runs along the axis and y across it, and these are
        /// swapped into screen coordinates when the gauge is vertical. The shape turns by
        /// ShapeAngle plus a term for the axis direction, not by the value.
        /// </summary>
        private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
        {
            // value
            double value = this.Value;
            // Works out the value the same way as the radial renderer: a fixed Value first, then
            // the pointer value.
            if (PointerIndex >= 0 && double.IsNaN(value))
            {
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }
            if (SequenceNo >= 0 && !double.IsNaN(value))
            {
                if (!CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), value))
                {
                    return;
                }
            }

            // position
            double position = this.Position;
            if (!double.IsNaN(position))
            {
                // An explicit Position is a fraction of the axis. For example, 0.25 with
                // AxisLength 400 and AxisStart 50 gives 150.
                position = position * lgi.AxisLength + lgi.AxisStart;
            }
            else if (!double.IsNaN(value))
            {
                position = Owner.ValueToAlpha(value) * lgi.AxisLength + lgi.AxisStart;
            }
            else
            {
                // With neither a position nor a value, the gauge's off position is used. When that
                // is also NaN, nothing is drawn.
                position = lgi.Gauge.OffPosition;
                if (double.IsNaN(position))
                {
                    return;
                }
                position = position * lgi.AxisLength + lgi.AxisStart;
            }
            double x = position;

            // image
            C1GaugeCustomImage customImage = null;
            double imageWidth, imageHeight;
            // Picks the image the same way the radial renderer does: the last image whose
            // threshold is not above the value, and otherwise the mark's own or common image.
            if (!double.IsNaN(value))
            {
                CommonImageMap imageMap = Owner.ImageMaps[ImageMapName];
                GaugeList valueImages;
                if (imageMap != null)
                {
                    valueImages = imageMap.ValueImages.GetItemList(this);
                }
                else
                {
                    valueImages = this.ValueImages.GetItemList(this);
                }

                if (valueImages.Count > 0)
                {
                    customImage = valueImages[0].InnerCustomImage;
                    if (valueImages.Count > 1)
                    {
                        int i = 1;
                        C1GaugeValueImage valueImage = valueImages[1];
                        while (value >= valueImage.InnerValue)
                        {
                            i++;
                            customImage = valueImage.InnerCustomImage;
                            if (i >= valueImages.Count)
                            {
                                break;
                            }
                            valueImage = valueImages[i];
                        }
                    }
                }
            }
            if (customImage == null)
            {
                customImage = this.CustomImage;
                CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);
                if (commonImage != null)
                {
                    customImage = commonImage.CustomImage;
                }
            }

            // Images on a linear gauge are scaled by the absolute factor Kabs, so a negative K
            // does not give negative sizes.
            bool imageRes = customImage.GetImageSize(lgi.Kabs, out imageWidth, out imageHeight);
            if (imageRes)
            {
                if ((imageWidth == 0.0) || (imageHeight == 0.0))
                {
                    return;
                }
            }

            // rotation
            double shapeAngle = ShapeAngle;
            // Turns the shape to match the axis direction. For example, a vertical axis with no
            // inversion adds 90, and a horizontal axis adds 180 unless the Y axis is inverted.
            if (lgi.IsVertical)
            {
                shapeAngle = (lgi.YAxisInverted) ? shapeAngle + 270.0 : shapeAngle + 90.0;
            }
            else
            {
                shapeAngle = (lgi.YAxisInverted) ? shapeAngle + 0.0 : shapeAngle + 180.0;
            }
            shapeAngle = GaugeUtil.Mod360(shapeAngle);

            // local alignment
            C1GaugeAlignment align = this.Alignment;
            C1GaugeAlignment orthogonalAlign = this.OrthogonalAlignment;
            // The tangential offset lies along the axis. It is negated for an inverted X axis and
            // added to the axis position.
            double orthogonalOffset = OrthogonalOffset * lgi.Kabs;
            bool invertedX = false;
            if (lgi.XAxisInverted)
            {
                orthogonalOffset = -orthogonalOffset;
                invertedX = true;
            }
            x += orthogonalOffset;

            bool invertedY = false;
            // The position across the axis is the alignment offset, negated for an inverted Y
            // axis, plus the scaled Location and the base line. K keeps its sign here.
            double y = AlignmentOffset;
            if (lgi.YAxisInverted)
            {
                y = -y;
                invertedY = true;
            }
            y += Location * lgi.K + lgi.Base;
            double width = Length * lgi.Kabs;

            double orthogonalX = 0.0;
            double orthogonalY = 0.0;
            RectangleD shapeRect = new RectangleD();

            double imageX, imageY;
            // On a vertical gauge, the axis coordinate becomes screen y and the cross coordinate
            // becomes screen x.
            if (lgi.IsVertical)
            {
                imageY = x;
                imageX = y;
            }
            else
            {
                imageX = x;
                imageY = y;
            }
            if (shadow)
            {
                imageX += Shadow.OffsetXInt;
                imageY += Shadow.OffsetYInt;
            }

            GraphicsPath path = null;
            // Sizes the image or the shape just as the radial renderer does, but with Kabs.
            if (imageRes)
            {
                if (customImage.KeepSize)
                {
                    width = imageHeight;
                    shapeRect.Width = imageWidth;
                }
                else if (customImage.KeepAspectRatio)
                {
                    shapeRect.Width = width * imageWidth / imageHeight;
                }
                else
                {
                    shapeRect.Width = Width * lgi.Kabs;
                }
                shapeRect.Height = width;
                shapeRect.X = -shapeRect.Width * 0.5;
                shapeRect.Y = -width * 0.5;
            }
            else
            {
                path = CustomShape.CreatePath(shapeRect, -width * 0.5, width, lgi.Kabs);
            }

            // local alignment
            if (align != C1GaugeAlignment.Center || orthogonalAlign != C1GaugeAlignment.Center)
            {
                // Unlike the radial renderer, these shifts are in screen coordinates and are added
                // to the centre. Whether width or height supplies each shift depends on axis
                // orientation and shape angle.
                bool other = false;
                if (lgi.IsVertical)
                {
                    // For a vertical gauge at 0 or 180 degrees, the cross-axis shift uses half the
                    // width and the along-axis shift uses half the height.
                    if (shapeAngle == 0 || shapeAngle == 180)
                    {
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalY = (invertedX) ? shapeRect.Y : -shapeRect.Y;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalY = (invertedX) ? -shapeRect.Y : shapeRect.Y;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            orthogonalX = (invertedY) ? shapeRect.X : -shapeRect.X;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            orthogonalX = (invertedY) ? -shapeRect.X : shapeRect.X;
                        }
                    }
                    else
                    {
                        // For other angles on a vertical gauge, the roles swap. Angles that are
                        // not 90 or 270 are then also rotated below.
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalY = (invertedX) ? shapeRect.X : -shapeRect.X;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalY = (invertedX) ? -shapeRect.X : shapeRect.X;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            orthogonalX = (invertedY) ? shapeRect.Y : -shapeRect.Y;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            orthogonalX = (invertedY) ? -shapeRect.Y : shapeRect.Y;
                        }

                        if (shapeAngle != 90 && shapeAngle != 270)
                        {
                            other = true;
                        }
                    }
                }
                else
                {
                    // On a horizontal gauge, 90 and 270 swap width and height. Other angles keep
                    // them, and only 0 and 180 skip the rotation below.
                    if (shapeAngle == 90 || shapeAngle == 270)
                    {
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalX = (invertedX) ? shapeRect.Y : -shapeRect.Y;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalX = (invertedX) ? -shapeRect.Y : shapeRect.Y;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            orthogonalY = (invertedY) ? shapeRect.X : -shapeRect.X;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            orthogonalY = (invertedY) ? -shapeRect.X : shapeRect.X;
                        }
                    }
                    else
                    {
                        if (orthogonalAlign == C1GaugeAlignment.Out)
                        {
                            orthogonalX = (invertedX) ? shapeRect.X : -shapeRect.X;
                        }
                        else if (orthogonalAlign == C1GaugeAlignment.In)
                        {
                            orthogonalX = (invertedX) ? -shapeRect.X : shapeRect.X;
                        }
                        if (align == C1GaugeAlignment.Out)
                        {
                            orthogonalY = (invertedY) ? shapeRect.Y : -shapeRect.Y;
                        }
                        else if (align == C1GaugeAlignment.In)
                        {
                            orthogonalY = (invertedY) ? -shapeRect.Y : shapeRect.Y;
                        }

                        if (shapeAngle != 0 && shapeAngle != 180)
                        {
                            other = true;
                        }
                    }
                }

                // Turns the shift vector by the mark's own ShapeAngle property, without the
                // axis-direction term added to shapeAngle above.
                if (other)
                {
                    double radius = Math.Sqrt(orthogonalX * orthogonalX + orthogonalY * orthogonalY);
                    if (radius > 0.0)
                    {
                        double a = Math.Asin(orthogonalY / radius);
                        if (orthogonalX < 0.0)
                        {
                            a = Math.PI - a;
                        }
                        a = (a * GaugeUtil.RadToDeg + ShapeAngle) * GaugeUtil.DegToRad;
                        orthogonalX = Math.Cos(a) * radius;
                        orthogonalY = Math.Sin(a) * radius;
                    }
                }
            }

            // An empty rectangle means nothing is drawn. Otherwise the frame is moved to the mark
            // plus its alignment shift and turned by the adjusted shapeAngle.
            if (shapeRect.Width > 0 && shapeRect.Height > 0)
            {
                float gaugeX = (float)(imageX + orthogonalX);
                float gaugeY = (float)(imageY + orthogonalY);
                g.TranslateTransform(gaugeX, gaugeY);
                g.RotateTransform((float)shapeAngle);

                if (imageRes)
                {
                    if (shadow)
                    {
                        GaugeUtil.DrawImageShadow(g, customImage, shapeRect, Shadow.OpacityInt);
                    }
                    else
                    {
                        g.DrawImage(customImage.InnerImage, shapeRect.ToRectangleF());
                        Matrix matrix = new Matrix();
                        matrix.Translate(gaugeX, gaugeY);
                        matrix.Rotate((float)shapeAngle);
                        Region region = new Region(shapeRect.ToRectangleF());
                        region.Transform(matrix);
                        matrix.Dispose();

                        spot = new HitTestSpot(this);
                        spot.AppendRegion(region);
                        region.Dispose();
                    }
                }
                else
                {
                    Brush brush = null;
                    if (shadow)
                    {
                        brush = new SolidBrush(Shadow.ColorInt);
                        g.FillPath(brush, path);
                        brush.Dispose();
                    }
                    else
                    {
                        // The value colour is chosen and blended the same way as in the radial
                        // renderer: the last threshold not above the value, then a blend toward
                        // the next one.
                        C1GaugeValueColor valueColor = null;
                        C1GaugeBrushType brushType = Filling.BrushType;
                        if (brushType == C1GaugeBrushType.SolidColor ||
                            brushType == C1GaugeBrushType.Gradient ||
                            brushType == C1GaugeBrushType.Hatch)
                        {
                            if (!double.IsNaN(value))
                            {
                                C1GaugeValueColorFalloff falloff = GetInnerValueColors(out ValueColorCollection valueColors);
                                List<C1GaugeValueColor> valueColorList = valueColors.GetItemList(this);
                                if (valueColorList.Count > 0)
                                {
                                    int i = 0;
                                    valueColor = valueColorList[i];
                                    C1GaugeValueColor valueColor2 = valueColor;
                                    ColorData colorData1 = new ColorData(valueColor.ColorIntBack, 0.0f);
                                    ColorData colorData2 = colorData1;
                                    double f = 0.0;
                                    if (value >= valueColor2.InnerValue)
                                    {
                                        do
                                        {
                                            i++;
                                            valueColor = valueColor2;
                                            colorData1 = colorData2;
                                            if (i >= valueColorList.Count)
                                            {
                                                break;
                                            }
                                            valueColor2 = valueColorList[i];
                                            colorData2 = new ColorData(valueColor2.ColorIntBack, 0.0f);
                                        }
                                        while (value >= valueColor2.InnerValue);

                                        f = valueColor2.InnerValue - valueColor.InnerValue;
                                        if (f != 0)
                                        {
                                            f = 1 / f;
                                        }
                                    }

                                    int color;
                                    if (falloff == C1GaugeValueColorFalloff.Disabled || f == 0)
                                    {
                                        color = valueColor.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        color = colorData1.BlendRich((float)((value - valueColor.InnerValue) * f), colorData2, falloff);
                                    }
                                    brush = Filling.CreateBrush(shapeRect, color);
                                }
                            }
                        }
                        if (valueColor == null)
                        {
                            brush = Filling.CreateBrush(shapeRect);
                        }
                        if (brush != null)
                        {
                            g.FillPath(brush, path);
                            brush.Dispose();
                        }

                        Pen pen = Border.CreatePen(lgi.Kabs);
                        if (pen != null)
                        {
                            g.DrawPath(pen, path);
                            pen.Dispose();
                        }

                        // The hit-test region uses the same translation and rotation as the
                        // drawing.
                        Matrix matrix = new Matrix();
                        matrix.Translate(gaugeX, gaugeY);
                        matrix.Rotate((float)shapeAngle);
                        Region region = new Region(path);
                        region.Transform(matrix);
                        matrix.Dispose();

                        spot = new HitTestSpot(this);
                        spot.AppendRegion(region);
                        region.Dispose();
                    }
                    path.Dispose();
                }
                g.ResetTransform();
            }
        }
    }
}

/*
 * Draws one tick mark on a radial or linear gauge. The mark sits at a fixed angle or position, at
 * a fixed value, or at the live value of a bound pointer. The mark creates its own shape, border,
 * filling, gradient, custom image and value-image list in the constructor, with itself as owner,
 * and the setters copy incoming objects into these rather than replacing them. Render picks the
 * radial or linear path from the owner's type, and property setters call Redraw only when the
 * stored value changes. XML load and save come in full and view-only pairs that read and write the
 * same attributes with matching defaults, and cloning runs CreateInstance followed by
 * CopySettingsFrom.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Specifies a graphical element used to indicate the tick marks on a gauge.
    /// </summary>
	public class C1GaugeSingleMark : C1GaugeDecorator,
		ICustomShapeOwner, IGaugeElementOwner, IGaugeBrushOwner
	{
		#region fields

		/// <summary>
		/// NaN means no fixed angle, so a radial mark falls back to its value and then to the
		/// gauge's off angle.
		/// </summary>
		private double _angle = double.NaN;
		/// <summary>
		/// NaN means no fixed position on a linear gauge, with the same fallback order as the
		/// angle.
		/// </summary>
		private double _position = double.NaN;
		/// <summary>
		/// NaN leaves the value to come from the pointer chosen by _pointerIndex, if one is bound.
		/// </summary>
		private double _value = double.NaN;
		/// <summary>
		/// Logical length, scaled by the gauge factor at render time; 14 is also the default that
		/// load and save use.
		/// </summary>
		private double _length = 14;
		private double _shapeAngle;
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		private double _orthogonalOffset;
		/// <summary>
		/// Empty means the mark draws from its own _valueImages. A non-empty name is looked up in
		/// the owner's ImageMaps, and a found map's images are used instead.
		/// </summary>
		private string _imageMapName = String.Empty;

		private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
		private C1GaugeCustomImage _customImage;
		private ValueImageCollection _valueImages;
		private C1GaugeCustomShape _customShape;
        private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;

		/// <summary>
		/// -1 binds no pointer. Any non-negative index supplies the value whenever _value is NaN.
		/// </summary>
		private int _pointerIndex = -1;
		private bool _immediateUpdate;
		/// <summary>
		/// -1 keeps the mark out of any sequence, and the setter refuses anything below -1.
		/// </summary>
		private int _sequenceNo = -1;

		/// <summary>
		/// Only read on radial gauges, where true turns the mark along with its angle.
		/// </summary>
		private bool _isRotated = true;
		private bool _flipShape;
		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeSingleMark"/> class.
		/// </summary>
		public C1GaugeSingleMark()
		{
			// Every part object is created with this mark as its owner.
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_customImage = new C1GaugeCustomImage(this);
			_valueImages = new ValueImageCollection(this);
			_customShape = new C1GaugeCustomShape(this);
			// The mark starts as the predefined rectangle, and Width lives in this shape's
			// MaxWidth.
			_customShape.LoadPredefinedShape(_shape);
		}
		#endregion

        #region IC1Serializable

        /// <summary>
        /// Releases the images held by the custom image and by every value image before the base
        /// class cleans up.
        /// </summary>
        internal override void Dispose()
        {
            _customImage.Dispose();
            _valueImages.ClearAndDispose();
            base.Dispose();
        }

        internal override string GetXmlNodeName()
        {
            return "singleMark";
        }

        /// <summary>
        /// Attributes are read with the same defaults that SaveAttributes leaves out, so values
        /// that were never written come back as their defaults. Every value passes through its
        /// property setter, so setter rules still apply: a negative length, for instance, is
        /// ignored and the previous length stays.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            base.LoadAttributes(node);
            Angle = XmlUtil.Read(node, "angle", double.NaN);
            Position = XmlUtil.Read(node, "position", double.NaN);
            Value = XmlUtil.Read(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
            ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
            SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
            Length = XmlUtil.Read(node, "length", 14d);
            ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
            // An absent or empty attribute means Center. A present one must name a
            // C1GaugeAlignment member, or Enum.Parse throws.
            string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
            IsRotated = XmlUtil.Read(node, "isRotated", true);
            ImageMapName = XmlUtil.Read(node, "imageMapName", String.Empty);
            FlipShape = XmlUtil.Read(node, "flipShape", false);
            // Shape is assigned before Width because the Shape setter reloads CustomShape, and
            // Width is stored in CustomShape.MaxWidth, so the width has to be applied once the
            // shape is in place.
            s = XmlUtil.Read(node, "shape", string.Empty);
            if (s.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            // For custom shapes the width belongs to the customShape element, which LoadElements
            // reads instead.
            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = XmlUtil.Read(node, "width", 5d);
            }
        }

        /// <summary>
        /// Attributes are read before elements, so Shape is already known here and decides whether
        /// a customShape element is read at all.
        /// </summary>
        internal override void LoadElements(XmlNode node)
        {
            base.LoadElements(node);
            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }
            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
            // The list is emptied and its images disposed first, so loading twice does not pile up
            // images. Each new image joins the collection before it loads its own settings from
            // the element.
            ValueImages.ClearAndDispose();
            foreach (XmlNode elem in node.SelectNodes("valueImages/valueImage"))
            {
                C1GaugeValueImage image = new C1GaugeValueImage();
                ValueImages.Add(image);
                image.Load(elem);
            }
        }

        /// <summary>
        /// Writes only values that differ from their defaults, mirroring the fallbacks in
        /// LoadAttributes.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            base.SaveAttributes(writer);
                
            // The ShouldSerialize checks write Angle only for a radial owner and Position only for
            // a linear one. Numbers use invariant formatting, so a file saved under one culture
            // reads back the same under another.
            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString(NumberFormatInfo.InvariantInfo));
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString(NumberFormatInfo.InvariantInfo));
            }
            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
            XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
            XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);
            XmlUtil.Write(writer, "length", Length, 14d);
            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0d);
            // Center is left out because LoadAttributes falls back to it when the attribute is
            // missing.
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);
            if (ShouldSerializeIsRotated())
            {
                writer.WriteAttributeString("isRotated", IsRotated.ToString());
            }
            XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
            XmlUtil.Write(writer, "flipShape", FlipShape, false);
            // Rectangle is omitted for the same reason: it is the fallback for an empty shape
            // attribute.
            if (Shape != C1GaugeMarkShape.Rectangle)
            {
                writer.WriteAttributeString("shape", Shape.ToString());
            }
            // Width is skipped for custom shapes and whenever it equals 5, the fallback
            // LoadAttributes uses.
            if (ShouldSerializeWidth())
            {
                writer.WriteAttributeString("width", Width.ToString(NumberFormatInfo.InvariantInfo)); 
            }
        }

        internal override void SaveElements(XmlWriter writer)
        {
            base.SaveElements(writer);
            // Each child part is written only when its ShouldSerialize check passes. A part that
            // is skipped is read back by LoadElements from a missing sub-node.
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
            // All value images go inside one valueImages wrapper, which is where LoadElements
            // searches for them.
            if (ShouldSerializeValueImages())
            {
                writer.WriteStartElement("valueImages");
                foreach (C1GaugeValueImage vi in ValueImages)
                {
                    vi.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Sets only layout and appearance attributes. Value, PointerIndex, ImmediateUpdate and
        /// SequenceNo keep whatever they held before.
        /// </summary>
        internal override void LoadViewAttributes(XmlNode node)
        {
            base.LoadViewAttributes(node);
            Angle = XmlUtil.Read(node, "angle", double.NaN);
            Position = XmlUtil.Read(node, "position", double.NaN);
            Length = XmlUtil.Read(node, "length", 14d);
            ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
            string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
            if (s.Length > 0)
            {
                OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
            }
            else
            {
                OrthogonalAlignment = C1GaugeAlignment.Center;
            }
            OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
            IsRotated = XmlUtil.Read(node, "isRotated", true);
            ImageMapName = XmlUtil.Read(node, "imageMapName", String.Empty);
            FlipShape = XmlUtil.Read(node, "flipShape", false);
            s = XmlUtil.Read(node, "shape", string.Empty);
            if (s.Length > 0)
            {
                Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
            }
            else
            {
                Shape = C1GaugeMarkShape.Rectangle;
            }
            if (Shape != C1GaugeMarkShape.Custom)
            {
                Width = XmlUtil.Read(node, "width", 5d);
            }
        }

        /// <summary>
        /// Unlike LoadElements, this does not rebuild the value image list.
        /// </summary>
        internal override void LoadViewElements(XmlNode node)
        {
            base.LoadViewElements(node);
            if (Shape == C1GaugeMarkShape.Custom)
            {
                CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
            }
            Border.Load(XmlUtil.GetSubNode(node, "border"));
            Filling.Load(XmlUtil.GetSubNode(node, "filling"));
            Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
            CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
            // Each valueImageView element is matched by its view tag to an image already in the
            // list, and tags with no match are skipped.
            foreach (XmlNode elem in node.SelectNodes("valueImages/valueImageView"))
            {
                long viewTag = XmlUtil.ReadViewTag(elem);
                C1GaugeValueImage image = ValueImages.SearchByViewTag(viewTag);
                if (image != null)
                {
                    image.LoadView(elem);
                }
            }
        }

        /// <summary>
        /// Writes the same layout attributes as SaveAttributes, minus the value-binding ones, so it
        /// pairs with LoadViewAttributes.
        /// </summary>
        internal override void SaveViewAttributes(XmlWriter writer)
        {
            base.SaveViewAttributes(writer);
            if (ShouldSerializeAngle())
            {
                writer.WriteAttributeString("angle", Angle.ToString(NumberFormatInfo.InvariantInfo));
            }
            if (ShouldSerializePosition())
            {
                writer.WriteAttributeString("position", Position.ToString(NumberFormatInfo.InvariantInfo));
            }
            XmlUtil.Write(writer, "length", Length, 14d);
            XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0d);
            if (OrthogonalAlignment != C1GaugeAlignment.Center)
            {
                writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
            }
            XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0d);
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
                writer.WriteAttributeString("width", Width.ToString(NumberFormatInfo.InvariantInfo));
            }
        }

        /// <summary>
        /// Mirrors SaveElements but writes each value image through SaveView, for LoadViewElements
        /// to match by view tag.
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
                foreach (C1GaugeValueImage vi in ValueImages)
                {
                    vi.SaveView(writer);
                }
                writer.WriteEndElement();
            }
        }
        #endregion IC1Serializable

        #region ICloneable

        /// <summary>
        /// Supplies a blank mark for cloning, which the caller then fills through CopySettingsFrom.
        /// </summary>
        internal override C1GaugeDecorator CreateInstance()
        {
            return new C1GaugeSingleMark();
        }

        /// <summary>
        /// Fields are copied directly, past the setters, so no Redraw runs and the Shape setter's
        /// reload of CustomShape is avoided. The custom shape's own settings are copied over
        /// afterwards. The argument must be a C1GaugeSingleMark or the cast throws.
        /// </summary>
        internal override void CopySettingsFrom(C1GaugeDecorator d)
        {
            base.CopySettingsFrom(d);
            C1GaugeSingleMark sm = (C1GaugeSingleMark)d;
            _angle = sm._angle;
            _position = sm._position;
            _value = sm._value;
            _pointerIndex = sm._pointerIndex;
            _immediateUpdate = sm._immediateUpdate;
            _sequenceNo = sm._sequenceNo;
            _length = sm._length;
            _shapeAngle = sm._shapeAngle;
            _orthogonalAlignment = sm._orthogonalAlignment;
            _orthogonalOffset = sm._orthogonalOffset;
            _isRotated = sm._isRotated;
            _imageMapName = sm._imageMapName;
            _flipShape = sm._flipShape;
            _shape = sm._shape;
            _customShape.CopySettingsFrom(sm._customShape);
            _border.CopySettingsFrom(sm._border);
            _filling.CopySettingsFrom(sm._filling);
            _gradient.CopySettingsFrom(sm._gradient);
            _customImage.CopySettingsFrom(sm._customImage);
            // Each source value image is cloned and appended. On an instance from CreateInstance
            // the list starts empty, so the copy ends up with the same images.
            foreach (C1GaugeValueImage vi in sm._valueImages)
            {
                _valueImages.Add((C1GaugeValueImage)((ICloneable)vi).Clone());
            }
        }
        #endregion ICloneable

        #region property browsing

        /// <summary>
        /// Hides properties that have no effect for the current owner: Angle and IsRotated on a
        /// linear gauge, Position on a radial gauge, and ValueImages while an image map name is
        /// set, since rendering looks up that map first.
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
            if (name == "Position" && Owner is C1RadialGauge)
            {
                return false;
            }
            if (_imageMapName.Length > 0 && name == "ValueImages")
            {
                return false;
            }
            return base.IsPropertyBrowsable(name);
        }
        #endregion property browsing

        #region ICustomShapeOwner Members

        /// <summary>
        /// Any assignment, true or false, switches the field to Custom. It goes past the Shape
        /// setter, so CustomShape is neither reset nor reloaded and no Redraw runs.
        /// </summary>
        bool ICustomShapeOwner.IsCustomShape
        {
            get
            {
                return Shape == C1GaugeMarkShape.Custom;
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
        #endregion ICustomShapeOwner Members

        #region IGaugeBrushOwner Members

        /// <summary>
        /// Hands out the same filling and gradient objects as the public properties.
        /// </summary>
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
        #endregion IGaugeBrushOwner Members

        #region public properties

        /// <summary>
        /// Specifies the angle relative to the <see cref="C1Gauge.C1RadialGauge"/> pointer origin where the tick mark 
        /// should appear (for radial gauges only).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.Angle", "Specifies the angle relative to the Gauge pointer origin where the tick mark should appear (for radial Gauges only).")]
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                // NaN never equals itself, so assigning NaN while the angle is already NaN still
                // counts as a change and calls Redraw.
                if (_angle != value)
                {
                    _angle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the Angle property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Angle property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeAngle()
        {
            // A fixed angle is saved only when it is set and the owner is radial, so the same mark
            // placed on a linear gauge saves no angle.
            return !double.IsNaN(Angle) && Owner is C1RadialGauge;
        }

        /// <summary>
        /// Resets the Angle property to the default value.
        /// </summary>
        protected void ResetAngle()
        {
            Angle = double.NaN;
        }

        /// <summary>
        /// Specifies the fraction-based position where the tick mark should appear (for linear gauges only).
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1GaugeSingleMark.Position", "Specifies the fraction-based position where the tick mark should appear (for linear Gauges only).")]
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
        /// This method returns true if the Position property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Position property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializePosition()
        {
            // Same rule for linear owners: the position is saved only when it is set and the owner
            // is linear.
            return !double.IsNaN(Position) && Owner is C1LinearGauge;
        }

        /// <summary>
        /// Resets the Position property to the default value.
        /// </summary>
        protected void ResetPosition()
        {
            Position = double.NaN;
        }

        /// <summary>
        /// Specifies the value associated with this tick mark.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(double.NaN)]
        [C1Description("C1GaugeSingleMark.Value", "Specifies the value associated with this tick mark.")]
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

        /// <summary>
        /// Index of a Pointer that gives the value for the tick mark (large index binds to the main Pointer).
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(-1)]
        [C1Description("C1GaugeSingleMark.PointerIndex", "Index of a Pointer that gives the value for the tick mark (large index binds to the main Pointer).")]
        public int PointerIndex
        {
            get
            {
                return _pointerIndex;
            }
            set
            {
                // Any negative index means unbound, because rendering and binding checks test
                // PointerIndex >= 0.
                if (_pointerIndex != value)
                {
                    _pointerIndex = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether the bound tick mark should ignore the Pointer's sweep time.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1GaugeSingleMark.ImmediateUpdate", "Indicates whether the bound tick mark should ignore the Pointer's sweep time.")]
        public bool ImmediateUpdate
        {
            get
            {
                return _immediateUpdate;
            }
            set
            {
                // Only read by ShouldIgnoreSweepTime and by the pointer lookups in CountValues and
                // the render methods.
                if (_immediateUpdate != value)
                {
                    _immediateUpdate = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the sequence number (set to -1 to ignore the order of this tick mark).
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(-1)]
        [C1Description("C1GaugeSingleMark.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this tick mark).")]
        public int SequenceNo
        {
			get
            {
                return _sequenceNo;
            }
			set
            {
                // Numbers below -1 are ignored and the old number stays. 0 and above place the
                // mark in a sequence.
                if (_sequenceNo != value && value >= -1)
                {
                    _sequenceNo = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Logical value representing the length of this tick mark.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(14d)]
        [C1Description("C1GaugeSingleMark.Length", "Logical value representing the length of this tick mark.")]
        public double Length
        {
            get
            {
                return _length;
            }
            set
            {
                // Negative lengths are ignored. Zero is accepted; with a zero length an image mark
                // gets a zero-height rectangle and is not drawn.
                if (_length != value && value >= 0)
                {
                    _length = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the fixed angle (in degrees) to rotate this tick mark.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(0d)]
        [C1Description("C1GaugeSingleMark.ShapeAngle", "Specifies the fixed angle (in degrees) to rotate this tick mark.")]
        public double ShapeAngle
        {
            get
            {
                return _shapeAngle;
            }
            set
            {
                // NaN is rejected because this angle feeds every rotation in both render paths.
                if (_shapeAngle != value && !double.IsNaN(value))
                {
                    _shapeAngle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Specifies the orthogonal alignment of the tick mark.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(C1GaugeAlignment.Center)]
        [C1Description("C1GaugeSingleMark.OrthogonalAlignment", "Specifies the orthogonal alignment of the tick mark.")]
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

        /// <summary>
        /// Specifies the logical orthogonal offset of the tick mark.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(0d)]
        [C1Description("C1GaugeSingleMark.OrthogonalOffset", "Specifies the logical orthogonal offset of the tick mark.")]
        public double OrthogonalOffset
        {
            get
            {
                return _orthogonalOffset;
            }
            set
            {
                // NaN is rejected because the offset is scaled and added straight into the mark's
                // position.
                if (_orthogonalOffset != value && !double.IsNaN(value))
                {
                    _orthogonalOffset = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether the tick mark should be rotated depending on its angle (for radial gauges only).
        /// </summary>
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.IsRotated", "Indicates whether the tick mark should be rotated depending on its angle (for radial Gauges only).")]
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
        /// This method returns true if the IsRotated property should be serialized at design time.
        /// </summary>
        /// <returns>True if the IsRotated property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeIsRotated()
        {
            // Only false is saved, and only for a radial owner, because LoadAttributes falls back
            // to true.
            return !IsRotated && Owner is C1RadialGauge;
        }

        /// <summary>
        /// Resets the IsRotated property to the default value.
        /// </summary>
        protected void ResetIsRotated()
        {
            IsRotated = true;
        }

        /// <summary>
        /// Indicates whether the shape of a tick mark is inverted.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(false)]
        [C1Description("C1GaugeSingleMark.FlipShape", "Indicates whether the shape of a tick mark is inverted.")]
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

        /// <summary>
        /// Selects a shape from the set of predefined mark shapes.
        /// </summary>
        [C1Category("Layout")]
        [DefaultValue(C1GaugeMarkShape.Rectangle)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("C1GaugeSingleMark.Shape", "Selects a shape from the set of predefined mark shapes.")]
        public C1GaugeMarkShape Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                if (_shape != value)
                {
                    _shape = value;
                    // Choosing Custom resets CustomShape. Any other value loads the matching
                    // predefined outline into CustomShape, which also carries the width.
                    if (value == C1GaugeMarkShape.Custom)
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
        /// Specifies the logical width of a tick mark.
        /// </summary>
        [C1Category("Layout")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("C1GaugeSingleMark.Width", "Specifies the logical width of a tick mark.")]
        public double Width
        {
            get
            {
                // Width has no field of its own. It reads and writes CustomShape.MaxWidth, so
                // changing Shape or CustomShape can change it.
                return CustomShape.MaxWidth;
            }
            set
            {
                CustomShape.MaxWidth = value;
            }
        }

        /// <summary>
        /// This method returns true if the Width property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Width property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeWidth()
        {
            // 5 counts as the default width. Custom shapes keep their width inside the saved
            // customShape element instead.
            return Shape != C1GaugeMarkShape.Custom && Width != 5;
        }

        /// <summary>
        /// Resets the Width property to the default value.
        /// </summary>
        protected void ResetWidth()
        {
            Width = 5;
        }

        /// <summary>
        /// The custom shape for this tick mark.
        /// </summary>
		[RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomShapeExpandableConverter))]
        [C1Category("Layout")]
        [C1Description("C1GaugeSingleMark.CustomShape", "The custom shape for this tick mark.")]
        public C1GaugeCustomShape CustomShape
        {
            get
            {
                return _customShape;
            }
            set
            {
                // A null assignment is ignored. Otherwise the mark switches to Custom and the
                // given shape's settings are copied into the existing object, which stays the one
                // created with this mark as owner.
                if (value != null)
                {
                    ((ICustomShapeOwner)this).IsCustomShape = true;
                    _customShape.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the CustomShape property should be serialized at design time.
        /// </summary>
        /// <returns>True if the CustomShape property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeCustomShape()
        {
            // Saved only while Shape is Custom, because predefined outlines are rebuilt from the
            // shape attribute on load.
            return Shape == C1GaugeMarkShape.Custom && GaugeUtil.ShouldSerializeObject(_customShape);
        }

        /// <summary>
        /// Resets the CustomShape property to the default value.
        /// </summary>
        protected void ResetCustomShape()
        {
            // Resets by clearing the common shape name; the object itself is kept.
            _customShape.CommonShapeName = string.Empty;
        }

        /// <summary>
        /// The properties of the tick mark border.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(BorderExpandableConverter))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Border", "The properties of the tick mark border.")]
        public C1GaugeBorder Border
        {
            get
            {
                return _border;
            }
            set
            {
                // Null is ignored. The existing border object, created with this mark as owner, is
                // kept and receives a copy of the settings.
                if (value != null)
                {
                    _border.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the Border property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Border property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeBorder()
        {
            return GaugeUtil.ShouldSerializeObject(_border);
        }

        /// <summary>
        /// Resets the Border property to the default value.
        /// </summary>
        protected void ResetBorder()
        {
            // Resets by clearing the common border name; the object itself is kept.
            _border.CommonBorderName = string.Empty;
        }

        /// <summary>
        /// Adjusts the interior filling of a tick mark.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(FillingExpandableConverter))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Filling", "Adjusts the interior filling of a tick mark.")]
        public C1GaugeFilling Filling
        {
            get
            {
                return _filling;
            }
            set
            {
                // As with Border, the filling object is kept and only its settings are copied in.
                if (value != null)
                {
                    _filling.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the Filling property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Filling property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeFilling()
        {
            return GaugeUtil.ShouldSerializeObject(_filling);
        }

        /// <summary>
        /// Resets the Filling property to the default value.
        /// </summary>
        protected void ResetFilling()
        {
            _filling.CommonFillingName = string.Empty;
        }

        /// <summary>
        /// Encapsulates properties of a color gradient.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GradientExpandableConverter))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.Gradient", "Encapsulates properties of a color gradient.")]
        public C1GaugeGradient Gradient
        {
            get
            {
                return _gradient;
            }
            set
            {
                // The gradient object is kept and only its settings are copied in.
                if (value != null)
                {
                    _gradient.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the Gradient property should be serialized at design time.
        /// </summary>
        /// <returns>True if the Gradient property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeGradient()
        {
            return GaugeUtil.ShouldSerializeObject(_gradient);
        }

        /// <summary>
        /// Resets the Gradient property to the default value.
        /// </summary>
        protected void ResetGradient()
        {
            _gradient.CommonGradientName = string.Empty;
        }

        /// <summary>
        /// The custom image for the tick mark.
        /// </summary>
		[RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(CustomImageExpandableConverter))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.CustomImage", "The custom image for the tick mark.")]
        public C1GaugeCustomImage CustomImage
        {
            get
            {
				return _customImage;
            }
            set
            {
                // The custom image object is kept and only its settings are copied in; the object
                // is disposed along with the mark.
                if (value != null)
                {
					_customImage.CopySettingsFrom(value);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// This method returns true if the CustomImage property should be serialized at design time.
        /// </summary>
        /// <returns>True if the CustomImage property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeCustomImage()
        {
            return GaugeUtil.ShouldSerializeObject(_customImage);
        }

        /// <summary>
        /// Resets the CustomImage property to the default value.
        /// </summary>
        protected void ResetCustomImage()
        {
            _customImage.CommonImageName = string.Empty;
        }

        /// <summary>
        /// Specifies the name of template for the ValueImages collection.
        /// </summary>
		[RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        [Editor("C1.Win.C1Gauge.Design.ImageMapNameEditor, C1.Win.C1Gauge.4.Design, Version=4.0.20211.495", typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.ImageMapName", "Specifies the name of template for the ValueImages collection.")]
		public string ImageMapName
		{
			get
			{
				return _imageMapName;
			}
			set
			{
                // Null is stored as an empty string, so the Length check in IsPropertyBrowsable
                // and the ImageMaps lookups get a string.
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

        /// <summary>
        /// Collection of values with their associated images.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Appearance")]
        [C1Description("C1GaugeSingleMark.ValueImages", "Collection of values with their associated images.")]
        public ValueImageCollection ValueImages
        {
            get
            {
                // Read-only: images are added and removed through the collection itself.
                return _valueImages;
            }
        }

        /// <summary>
        /// This method returns true if the ValueImages property should be serialized at design time.
        /// </summary>
        /// <returns>True if the ValueImages property should be serialized, false otherwise.</returns>
        protected bool ShouldSerializeValueImages()
        {
            // An empty list writes no valueImages element at all.
            return _valueImages.Count > 0;
        }
        #endregion public properties

        #region internals
        internal override double DefaultLocation
        {
            get
            {
                // Overrides the base default location with 85 logical units.
                return 85;
            }
        }

        internal override void Render(Graphics g, bool shadow)
        {
            // Clipping is applied for the owner before drawing and reset afterwards, whichever
            // path runs. An owner that is neither radial nor linear draws nothing.
            GaugeContainer e = Owner.GaugeContainer;
            e.UpdateClipping(g, Owner, null, Clippings);
            HitTestSpot spot = null;
            if (Owner is C1RadialGauge)
            {
                RenderOnRadialGauge(g, (RadialGaugePaintInfo)(Owner.PaintInfo), shadow, ref spot);
            }
            else if (Owner is C1LinearGauge)
            {
                RenderOnLinearGauge(g, (LinearGaugePaintInfo)(Owner.PaintInfo), shadow, ref spot);
            }
            // A hit spot produced by either path is narrowed to the current clip and then added to
            // the container's hot spot list.
            if (spot != null)
            {
                spot.UpdateClipping(g.Clip);
                e.HotSpotList.Add(spot);
            }
            e.ResetClipping(g);
        }

        /// <summary>
        /// The mark counts as bound when it shows a pointer's value (a pointer index and no fixed
        /// Value), or when the image list it would draw from holds bound images.
        /// </summary>
        internal override bool IsBound()
        {
            if (PointerIndex >= 0 && double.IsNaN(Value))
            {
                return true;
            }
            // A name that matches no map gives null, and the mark's own collection is checked
            // instead.
            CommonImageMap map = Owner.ImageMaps[_imageMapName];
            ValueImageCollection vic = (map == null) ? _valueImages : map.ValueImages;
            if (vic.ContainsBoundImages())
            {
                return true;
            }
            return base.IsBound();
        }

        internal override bool ShouldIgnoreSweepTime()
        {
            return ImmediateUpdate;
        }

		/// <summary>
		/// In a sequence only with a number of 0 or more and a source of value, either fixed or
		/// from a pointer.
		/// </summary>
		internal override bool IsInSequence()
        {
			return SequenceNo >= 0 && (!double.IsNaN(Value) || PointerIndex >= 0);
        }

        /// <summary>
        /// Resolves the value the same way the render methods do and passes it to CheckValue with
        /// this sequence's marks. The result is discarded here, while rendering uses it to decide
        /// whether to draw.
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
        #endregion internals

        #region render

        /// <summary>
        /// Places the mark around the gauge pivot. The steps are: resolve the value, pick an angle,
        /// choose an image or a shape, shift for alignment, then translate and rotate the Graphics
        /// and draw. It fills the hit spot only when not drawing a shadow.
        /// </summary>
        private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
        {
            // A fixed Value wins. Only when Value is NaN and a pointer is bound does the pointer's
            // current value, honouring ImmediateUpdate, take over.
            double value = Value;
            if (PointerIndex >= 0 && double.IsNaN(value))
            {
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }

            // A mark in a sequence is drawn only when CheckValue accepts its value. A mark with no
            // value skips this test.
            if (SequenceNo >= 0 && !double.IsNaN(value) &&
                !CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), value))
            {
                return;
            }
            // Priority is the explicit Angle, then the value mapped through the sweep, then the
            // gauge's off angle; with all three NaN nothing is drawn. An explicit Angle of 30
            // becomes 300. A value with alpha 0.5 on a sweep of 270 starting at 135 gives 270.
            double angle = Angle;
            if (!double.IsNaN(angle))
            {
                angle += 270;
            }
            else if (!double.IsNaN(value))
            {
                angle = Owner.ValueToAlpha(value) * rgi.SweepAngle + rgi.StartAngle;
            }
            else
            {
                angle = rgi.OffAngle;
                if (double.IsNaN(angle))
                {
                    return;
                }
            }
            // x is the distance from the pivot along the mark's angle, and y is the scaled length.
            // With Location 85, K 2 and no alignment offset, x is 170.
            double x = Location * rgi.K + AlignmentOffset;
            double y = Length * rgi.K;

            C1GaugeCustomImage img = null;

            if (!double.IsNaN(value))
            {
                // An image map that is named and found overrides the mark's own value images.
                CommonImageMap map = Owner.ImageMaps[ImageMapName];
                List<C1GaugeValueImage> images;
                if (map != null)
                {
                    images = map.ValueImages.GetItemList(this);
                }
                else
                {
                    images = ValueImages.GetItemList(this);
                }
                // The first image is the base choice even when value lies below its InnerValue.
                // Each following image takes over while value reaches its InnerValue, and the walk
                // stops at the first one it does not reach. With thresholds 0, 50 and 80, a value
                // of 60 picks the second image, 90 picks the third, and 10 picks the first.
                if (images.Count > 0)
                { 
                    img = images[0].InnerCustomImage;
                    if (images.Count > 1)
                    {
                        int fi = 1;
                        C1GaugeValueImage ni = images[1];
                        while (value >= ni.InnerValue)
                        {
                            fi++;
                            img = ni.InnerCustomImage;
                            if (fi >= images.Count)
                            {
                                break;
                            }
                            ni = images[fi];
                        }
                    }
                }
            }
            // Without a value image the mark's own CustomImage is used, replaced by the owner's
            // common image of that name when one exists.
            if (img == null)
            {
                img = CustomImage;
                CommonImage ci = Owner.GetCommonImage(img.CommonImageName);
                if (ci != null)
                {
                    img = ci.CustomImage;
                }
            }

            double iw, ih;

            // hasImg false means the shape path is drawn instead. An image whose scaled size has a
            // zero side draws nothing at all.
            bool hasImg = img.GetImageSize(rgi.K, out iw, out ih);
            if (hasImg)
            {
                if (iw == 0 || ih == 0)
                {
                    return;
                }
            }

            // inAngle is the user's own rotation. When IsRotated, the drawing also follows the
            // radial angle plus 90: angle 300 with ShapeAngle 0 gives 390 before Mod360 wraps it.
            double inAngle = GaugeUtil.Mod360(ShapeAngle);
            double outAngle = (IsRotated)
                                ? GaugeUtil.Mod360(angle + inAngle + 90)
                                : inAngle;

            // Converted to radians for Math.Cos and Math.Sin below, while outAngle stays in
            // degrees for RotateTransform.
            angle *= Math.PI / 180;
            var al = Alignment;
            var oa = OrthogonalAlignment;
            double oo = OrthogonalOffset * rgi.K;

            bool inverted = false;
            // With a negative sweep the orthogonal offset's sign is flipped, and the inverted flag
            // also swaps which side In and Out move toward in the alignment code below.
            if (rgi.SweepAngle < 0)
            {
                oo = -oo;
                inverted = true;
            }

            double px = rgi.PX;
            double py = rgi.PY;
            // A shadow moves the pivot by the shadow offset, which shifts the whole mark.
            if (shadow)
            {
                px += Shadow.OffsetXInt;
                py += Shadow.OffsetYInt;
            }

            GraphicsPath gp = null;
            RectangleD rc = new RectangleD();

            // The image rectangle is centred on the origin. KeepSize uses the image's own scaled
            // size and replaces the length. KeepAspectRatio derives the width from the length: an
            // image of 20 by 40 with y of 28 gets width 14. Otherwise the logical Width is scaled
            // by K.
            if (hasImg)
            {
                if (img.KeepSize)
                {
                    y = ih;
                    rc.Width = iw;
                }
                else if (img.KeepAspectRatio)
                {
                    rc.Width = y * iw / ih;
                }
                else 
                {
                    rc.Width = Width * rgi.K;
                }
                rc.Height = y;
                rc.X = -rc.Width * 0.5;
                rc.Y = -y * 0.5;
            }
            else
            {
                // Builds the outline centred on the origin, spanning the length from -y/2. Drawing
                // below happens only if rc then has a positive width and height.
                gp = CustomShape.CreatePath(rc, -y * 0.5, y, rgi.K);
            }

			// Alignment moves the mark by half its extent, along the radius through x, or across
			// it through oo. For example, rc.Y of -14 with Alignment Out adds 14 to x.
			if (al != C1GaugeAlignment.Center || oa != C1GaugeAlignment.Center)
			{
                bool isGeneral = false;
				if (IsRotated)
				{
					// At ShapeAngle 0 or 180 the rectangle's width lies across the radius, so half
					// the width (rc.X) shifts oo and half the height (rc.Y) shifts x. At 90 or 270
					// the two roles swap.
					if (inAngle == 0 || inAngle == 180)
					{
						if (oa == C1GaugeAlignment.Out)
						{
							oo += (inverted) ? rc.X : -rc.X;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							oo += (inverted) ? -rc.X : rc.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							x -= rc.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							x += rc.Y;
						}
					}
					else if (inAngle == 270 || inAngle == 90)
					{
						if (oa == C1GaugeAlignment.Out)
						{
							oo += (inverted) ? rc.Y : -rc.Y;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							oo += (inverted) ? -rc.Y : rc.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							x -= rc.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							x += rc.X;
						}
					}
                    else
                    {
                        // Tilted rotated marks and all unrotated marks take the general case,
                        // which rotates the offset itself.
                        isGeneral = true;
                    }
				}
                else
                {
                    isGeneral = true;
                }

                if (isGeneral)
                {
                    // The offsets start in the shape's own axes: ox across and oy along. They are
                    // then turned by inAngle.
                    double ox = 0, oy = 0;
                    if (oa == C1GaugeAlignment.Out)
                    {
                        ox = (inverted) ? rc.X : -rc.X;
                    }
                    else if (oa == C1GaugeAlignment.In)
                    {
                        ox = (inverted) ? -rc.X : rc.X;
                    }
                    if (al == C1GaugeAlignment.Out)
                    {
                        oy = rc.Y;
                    }
                    else if (al == C1GaugeAlignment.In)
                    {
                        oy = -rc.Y;
                    }

                    // The rotation works in polar form: Asin gives the angle for a non-negative
                    // ox, and a negative ox is mirrored with PI - u. ox 5 and oy 0 at inAngle 90
                    // end near ox 0, oy 5.
                    double r = Math.Sqrt(ox * ox + oy * oy);
                    if (inAngle != 0 && r > 0)
                    {
                        double u = Math.Asin(oy / r);
                        if (ox < 0)
                        {
                            u = Math.PI - u;
                        }
                        u = (u * (180 / Math.PI) + inAngle) * (Math.PI / 180);
                        ox = Math.Cos(u) * r;
                        oy = Math.Sin(u) * r;
                    }

                    // For rotated marks the offset joins the radial frame: ox goes across the
                    // radius, oy back along it. For unrotated marks it moves the pivot directly in
                    // screen axes.
                    if (IsRotated)
                    {
                        oo += ox;
                        x -= oy;
                    }
                    else
                    {
                        px += ox;
                        py += oy;
                    }
                }
			}

			// Nothing is drawn unless the rectangle has a positive size, which also skips a shape
			// whose path left rc empty.
			if (rc.Width > 0 && rc.Height > 0)
			{
				// The orthogonal offset is folded into polar form around the pivot. x 100 and oo
				// 10 add about 0.0997 radians to the angle and make x about 100.5.
				if (oo != 0)
				{
					angle += Math.Atan2(oo, x);
					x = Math.Sqrt(x * x + oo * oo);
				}
				px += Math.Cos(angle) * x;
				py += Math.Sin(angle) * x;

				// Translates to the mark's centre and then rotates by outAngle, so the
				// origin-centred rectangle or path lands in place.
				g.TranslateTransform((float)px, (float)py);
				g.RotateTransform((float)outAngle);

				if (hasImg)
				{
					if (shadow)
					{
						GaugeUtil.DrawImageShadow(g, img, rc, Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(img.InnerImage, rc.ToRectangleF());
						if (IsHitTestable())
						{
							// The hit region is built with a matrix matching the current
							// transform, so the spot holds coordinates in the untransformed space.
							Matrix pm = new Matrix();
							pm.Translate((float)px, (float)py);
							pm.Rotate((float)outAngle);
							Region reg = new Region(rc.ToRectangleF());
							reg.Transform(pm);
							pm.Dispose();
							spot = new HitTestSpot(this);
							spot.AppendRegion(reg);
							reg.Dispose();
						}
					}
				}
				else
				{
					Brush b = null;
					if (shadow)
					{
						// A shadow is a plain fill in the shadow colour, with no border and no hit
						// spot.
						b = new SolidBrush(Shadow.ColorInt);

						g.FillPath(b, gp);
						b.Dispose();
					}
					else
					{
						C1GaugeValueColor vc;
						C1GaugeValueColor vc0;
						vc = null;
						if (!double.IsNaN(value))
						{
							// Value colours apply only to solid, gradient and hatch fillings.
							// Other brush types fall through to the plain filling below.
							C1GaugeBrushType bt = Filling.BrushType;
							if (bt == C1GaugeBrushType.SolidColor ||
								bt == C1GaugeBrushType.Gradient ||
								bt == C1GaugeBrushType.Hatch)
							{
								ValueColorCollection vcc;
								C1GaugeValueColorFalloff fof = GetInnerValueColors(out vcc);
								List<C1GaugeValueColor> l = vcc.GetItemList(this);
								if (l.Count > 0)
								{   int j = 0;
									vc = l[0];
									vc0 = vc;
									ColorData fa0 = new ColorData(vc.ColorIntBack, 0);
									ColorData fa = fa0;
									double dev = 0;
									// vc ends as the last entry whose InnerValue the value reaches
									// and vc0 as the next one. With entries 0 (red) and 100
									// (blue), a value of 25 gives dev 0.01 and a blend fraction of
									// 0.25. A value of 150 runs past the end, making dev 0 and the
									// colour plain blue. A value below the first entry keeps that
									// entry's colour.
									if (value >= vc0.InnerValue)
									{
										do
										{
											j++;
											vc = vc0;
											fa0 = fa;
											if (j >= l.Count)
											{
												break;
											}
											vc0 = l[j];
											fa = new ColorData(vc0.ColorIntBack, 0);
										} while (value >= vc0.InnerValue);

										dev = vc0.InnerValue - vc.InnerValue;
										if (dev != 0)
										{
											dev = 1 / dev;
										}
									}
                                    // With no falloff, or a zero span between entries, the flat
                                    // back colour of vc is used.
                                    if (fof == C1GaugeValueColorFalloff.None || dev == 0)
                                    {
                                        j = vc.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        j = fa0.BlendRich((float)((value - vc.InnerValue) * dev), fa, fof);
                                    }
                                    // The chosen ARGB value is passed as the brush colour for the
                                    // filling.
                                    b = Filling.CreateBrush(rc, j);
								}
							}
						}
						// vc stays null when no value colour applied, and the filling's own brush
						// is used.
						if (vc == null)
						{
                            b = Filling.CreateBrush(rc);
						}
						if (b != null)
						{
                            g.FillPath(b, gp);
							b.Dispose();
						}

						// The pen width is scaled by K, and a null pen means no border is drawn.
						Pen pen = Border.CreatePen(rgi.K);
						if (pen != null)
						{
							g.DrawPath(pen, gp);
							pen.Dispose();
						}
						// Built the same way as the image hit region, but from the outline path.
						if (IsHitTestable())
						{
							Matrix pm = new Matrix();
							pm.Translate((float)px, (float)py);
							pm.Rotate((float)outAngle);

							Region reg = new Region(gp);
							reg.Transform(pm);
							pm.Dispose();
							spot = new HitTestSpot(this);
							spot.AppendRegion(reg);
							reg.Dispose();
						}
					}
					// The path is disposed in both the shadow and the normal branch.
					gp.Dispose();
				}
				// The transform is reset only on this drawing branch, because the translate and
				// rotate happen only here.
				g.ResetTransform();
			}
        }

		/// <summary>
		/// Places the mark along the axis of a linear gauge. The axis coordinate comes from
		/// Position, the value or the off position, and the cross coordinate comes from Location,
		/// Base and the alignment offset. The two are swapped for vertical gauges, then the mark is
		/// turned by a base angle for the gauge's orientation plus ShapeAngle.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
        {
            // Same value resolution and sequence filtering as the radial path.
            double value = Value;
            if (PointerIndex >= 0 && double.IsNaN(value))
            {
                value = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
            }

            if (SequenceNo >= 0 && !double.IsNaN(value) && !CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), value))
            {
                return;
            }
            // A fixed Position is a fraction of the axis: 0.25 on an axis of length 200 starting
            // at 10 gives 60.
            double dx = Position;
            if (!double.IsNaN(dx))
            {
                dx = dx * lgi.AxisLength + lgi.AxisStart;
            }
            else if (!double.IsNaN(value))
            {
                dx = Owner.ValueToAlpha(value) * lgi.AxisLength + lgi.AxisStart;
            }
            else
            {
                // Without position or value, the gauge's off position is used, and NaN there draws
                // nothing.
                dx = lgi.OffPosition;
                if (double.IsNaN(dx))
                {
                    return;
                }
            }

            C1GaugeCustomImage img = null;

            if (!double.IsNaN(value))
            {
                CommonImageMap map = Owner.ImageMaps[ImageMapName];
                List<C1GaugeValueImage> images;
                if (map != null)
                {
                    images = map.ValueImages.GetItemList(this);
                }
                else
                {
                    images = ValueImages.GetItemList(this);
                }
                if (images.Count > 0)
                {
                    img = images[0].InnerCustomImage;
                    if (images.Count > 1)
                    {
                        int fi = 1;
                        C1GaugeValueImage ni = images[1];
                        while (value >= ni.InnerValue)
                        {
                            fi++;
                            img = ni.InnerCustomImage;
                            if (fi >= images.Count)
                            {
                                break;
                            }
                            ni = images[fi];
                        }
                    }
                }
            }
            if (img == null)
            {
                img = CustomImage;
                CommonImage ci = Owner.GetCommonImage(img.CommonImageName);
                if (ci != null)
                {
                    img = ci.CustomImage;
                }
            }

            double iw, ih;
            // Image size, length and width use Kabs, while the cross coordinate below uses K.
            bool hasImg = img.GetImageSize(lgi.Kabs, out iw, out ih);
            if (hasImg)
            {
                if (iw == 0 || ih == 0)
                {
                    return;
                }
            }

            // Adds a base turn by orientation: 90 for vertical gauges, 270 for vertical ones with
            // an inverted Y axis, and 180 for horizontal ones.
            double inAngle = ShapeAngle;
            if (lgi.IsVertical)
            {
                if (lgi.YAxisInverted)
                {
                    inAngle += 270;
                }
                else
                {
                    inAngle += 90;
                }
            }
            else if (lgi.YAxisInverted)
            {
                // Horizontal gauges with an inverted Y axis keep ShapeAngle unchanged.
                inAngle += 0;
            }
            else
            {
                inAngle += 180;
            }
            inAngle = GaugeUtil.Mod360(inAngle);

            var al = Alignment;
            var oa = OrthogonalAlignment;
            // The orthogonal offset runs along the axis here, so it is added to dx, with its sign
            // flipped on an inverted X axis.
            double oo = OrthogonalOffset * lgi.Kabs;

            bool oinv = false;
            if (lgi.XAxisInverted)
            {
                oo = -oo;
                oinv = true;
            }

            dx += oo;

            bool ainv = false;
            // The cross coordinate is the alignment offset, negated on an inverted Y axis, plus
            // the scaled Location and the gauge base.
            double o = AlignmentOffset;
            if (lgi.YAxisInverted)
            {
                o = -o;
                ainv = true;
            }
            o += Location * lgi.K + lgi.Base;

            double y = Length * lgi.Kabs;
            double ax = 0;
            double ay = 0;

            RectangleD rc = new RectangleD();

            double oix, oiy;
            // On vertical gauges the axis runs down the Y direction, so the axis and cross
            // coordinates swap.
            if (lgi.IsVertical)
            {
                oix = o;
                oiy = dx;
            } 
            else
            {
                oix = dx;
                oiy = o;
            }

            if (shadow)
            {
                // The shadow shifts the mark's centre by the shadow offset.
                oix += Shadow.OffsetXInt;
                oiy += Shadow.OffsetYInt;
            }
            
            GraphicsPath gp = null;
			// Image and shape sizing match the radial path, but scaled by Kabs.
			if (hasImg)
            {
				if (img.KeepSize)
				{
					y = ih;
					rc.Width = iw;
				}
				else if (img.KeepAspectRatio)
				{
                    rc.Width = y * iw / ih;
				}
				else 
				{
					rc.Width = Width * lgi.Kabs;
                }
				rc.Height = y;
				rc.X = -rc.Width * 0.5;
				rc.Y = -y * 0.5;
			}
			else
			{
				gp = CustomShape.CreatePath(rc, -y * 0.5, y, lgi.Kabs);
			}

			// ax and ay shift the centre in screen axes. For each axis-aligned turn, either the
			// half width (rc.X) or the half height (rc.Y) is picked for each direction, and the
			// oinv and ainv flags swap In and Out.
			if (al != C1GaugeAlignment.Center || oa != C1GaugeAlignment.Center)
			{
				bool isGen = false;
				if (lgi.IsVertical)
				{
					if (inAngle == 0 || inAngle == 180)
					{
						if (oa == C1GaugeAlignment.Out)
						{
							ay =  (oinv) ? rc.Y : - rc.Y;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							ay =  (oinv) ? - rc.Y : rc.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							ax =  (ainv) ? rc.X : - rc.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							ax =  (ainv) ? - rc.X : rc.X;
						}
					}
					else
					{
						if (oa == C1GaugeAlignment.Out)
						{
							ay =  (oinv) ? rc.X : - rc.X;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							ay =  (oinv) ? - rc.X : rc.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							ax =  (ainv) ? rc.Y : - rc.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							ax =  (ainv) ? - rc.Y : rc.Y;
						}
						// A vertical gauge with a turn other than the four right angles is marked
						// for the general rotation below.
						if (inAngle != 90 && inAngle != 270)
						{
							isGen = true;
						}
					}
				}
				else
				{
					if (inAngle == 90 || inAngle == 270)
					{
						if (oa == C1GaugeAlignment.Out)
						{
							ax =  (oinv) ? rc.Y : - rc.Y;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							ax =  (oinv) ? - rc.Y : rc.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							ay =  (ainv) ? rc.X : - rc.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							ay =  (ainv) ? - rc.X : rc.X;
						}
					}
					else
					{
						if (oa == C1GaugeAlignment.Out)
						{
							ax =  (oinv) ? rc.X : - rc.X;
						}
						else if (oa == C1GaugeAlignment.In)
						{
							ax =  (oinv) ? - rc.X : rc.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							ay =  (ainv) ? rc.Y : - rc.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							ay =  (ainv) ? - rc.Y : rc.Y;
						}
						// The same applies on horizontal gauges for turns other than 0 and 180.
						if (inAngle != 0 && inAngle != 180)
						{
							isGen = true;
						}
					}
				}
				// The offset is turned in polar form like the radial case, but by ShapeAngle
				// alone, without the orientation's base turn.
				if (isGen)
				{
					double r = Math.Sqrt(ax * ax + ay * ay);
					if (r > 0)
					{
						double u = Math.Asin(ay / r);
						if (ax < 0)
						{
							u = Math.PI - u;
						}
						u = (u * (180 / Math.PI) + ShapeAngle) * (Math.PI / 180);
						ax = Math.Cos(u) * r;
						ay = Math.Sin(u) * r;
					}
				}
			}
			// Drawing needs a positive size. px and py combine the placed centre with the
			// alignment shift.
			if (rc.Width > 0 && rc.Height > 0)
			{
				float px = (float)(oix + ax);
				float py = (float)(oiy + ay);
				g.TranslateTransform(px, py);
				// The rotation uses inAngle, including the base turn, so image and outline follow
				// the gauge's orientation.
				g.RotateTransform((float)inAngle);
				if (hasImg)
				{
					if (shadow)
					{
						GaugeUtil.DrawImageShadow(g, img, rc, Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(img.InnerImage, rc.ToRectangleF());
						if (IsHitTestable())
						{
                            Matrix pm = new Matrix();
							pm.Translate(px, py);
							pm.Rotate((float)inAngle);
							Region reg = new Region(rc.ToRectangleF());
							reg.Transform(pm);
							pm.Dispose();
							spot = new HitTestSpot(this);
							spot.AppendRegion(reg);
							reg.Dispose();
						}
					}
				}
				else
				{
					Brush b = null;
					if (shadow)
					{
						b = new SolidBrush(Shadow.ColorInt);

						g.FillPath(b, gp);
						b.Dispose();
					}
					else
					{
						// Same value-colour search and blending as the radial path.
						C1GaugeValueColor vc;
						C1GaugeValueColor vc0;
						vc = null;
						if (!double.IsNaN(value))
						{
							C1GaugeBrushType bt = Filling.BrushType;
							if (bt == C1GaugeBrushType.SolidColor ||
								bt == C1GaugeBrushType.Gradient ||
								bt == C1GaugeBrushType.Hatch)
							{
								ValueColorCollection vcc;
								C1GaugeValueColorFalloff fof = GetInnerValueColors(out vcc);
								List<C1GaugeValueColor> l = vcc.GetItemList(this);
								if (l.Count > 0)
								{
									int j = 0;
									vc = l[0];
									vc0 = vc;
									ColorData fa0 = new ColorData(vc.ColorIntBack, 0);
									ColorData fa = fa0;
									double dev = 0;
									if (value >= vc0.InnerValue)
									{
										do
										{
											j++;
											vc = vc0;
											fa0 = fa;
											if (j >= l.Count)
											{
												break;
											}
											vc0 = l[j];
											fa = new ColorData(vc0.ColorIntBack, 0);
										} while (value >= vc0.InnerValue);

										dev = vc0.InnerValue - vc.InnerValue;
										if (dev != 0)
										{
											dev = 1 / dev;
										}
									}
                                    if (fof == C1GaugeValueColorFalloff.None || dev == 0)
                                    {
                                        j = vc.ColorIntBack.ToArgb();
                                    }
                                    else
                                    {
                                        j = fa0.BlendRich((float)((value - vc.InnerValue) * dev), fa, fof);
                                    }
                                    b = Filling.CreateBrush(rc, j);
								}
							}
						}
						if (vc == null)
						{
							b = Filling.CreateBrush(rc);
						}
						if (b != null)
						{
							g.FillPath(b, gp);
							b.Dispose();
						}

						// Border width scales with Kabs.
						Pen pen = Border.CreatePen(lgi.Kabs);
						if (pen != null)
						{
							g.DrawPath(pen, gp);
							pen.Dispose();
						}
						if (IsHitTestable())
						{
							Matrix pm = new Matrix();
							pm.Translate(px, py);
							pm.Rotate((float)inAngle);
							Region reg = new Region(gp);
							reg.Transform(pm);
							pm.Dispose();
							spot = new HitTestSpot(this);
							spot.AppendRegion(reg);
							reg.Dispose();
						}
					}
					gp.Dispose();
				}
				// Resets the translate and rotate applied above, and only on this drawing branch.
				g.ResetTransform();
			}
        }

        #endregion render
    }
}

/*
 * Describes one gauge tick mark that sits at a fixed angle or position, at a fixed value, or
 * follows a pointer's value, and draws it either as an image or as a vector shape. Property
 * setters store a change and call NotifyOwner. The XML readers fall back to the same defaults that
 * the writers skip, so a save and load round trip keeps every setting. Render(Graphics, bool) sets
 * clipping and hands off to a radial or a linear overload chosen by owner type. Each overload
 * resolves the value, picks an image or shape, computes location, alignment offsets and rotation,
 * then paints and records a hit region. Sequence numbers tie marks to the owner's per-sequence
 * value lists, which CountValues fills and the render overloads check again before drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;

using C1.Win.C1Gauge.Localization;
using C1.Win.C1Gauge.Design;


namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Class that represents a single tick mark on a Gauge's scale.
	/// </summary>
	public class C1GaugeSingleMark : C1GaugeDecorator, IToggleable, IFillProvider
	{
		#region ** fields

		/// <summary>
		/// NaN in markAngle, markPosition and markValue means unset. Rendering then falls back from
		/// the explicit angle or position to the value, and from there to the layout's off angle or
		/// off value.
		/// </summary>
		private double markAngle = double.NaN;
		private double markPosition = double.NaN;
		private double markValue = double.NaN;
		/// <summary>
		/// Logical length. The radial render scales it by pi.scale and the linear render by
		/// pi.trackLength. The default of 14 must match the fallback used in LoadAttributes,
		/// SaveAttributes and the view variants.
		/// </summary>
		private double contentLength = 14d;
		/// <summary>
		/// Extra rotation in degrees added to the mark's own orientation. The setter refuses NaN.
		/// </summary>
		private double shapeAngle = 0d;	
		private C1GaugeAlignment orthogonalAlignment = C1GaugeAlignment.Center;
		private double orthogonalOffset = 0d;		
		private string imageMapName = string.Empty;
		private C1GaugeMarkShape shape = C1GaugeMarkShape.Rectangle;
		/// <summary>
		/// -1 leaves the mark unbound. A non-negative index makes the mark read the owner's pointer
		/// value whenever markValue is NaN.
		/// </summary>
		private int pointerIndex = -1;
		private C1GaugeCustomImage customImage;
		/// <summary>
		/// -1 keeps the mark out of every sequence. Zero or more selects the owner's inner value
		/// list for that sequence number.
		/// </summary>
		private int sequenceNo = -1;
		private bool immediateUpdate = false;
		/// <summary>
		/// Radial only. When true, the mark turns with its angle on the dial. When false, only
		/// ShapeAngle rotates it.
		/// </summary>
		private bool isRotated = true;
		/// <summary>
		/// The mark's own value images. Render and IsBound use them only when ImageMapName does not
		/// resolve to an image map on the owner.
		/// </summary>
		private ValueImageCollection valueImages;
		private C1GaugeCustomShape customShape;
		private C1GaugeBorder border;
		private C1GaugeFilling filling;
		private C1GaugeGradient gradient;
		private bool flipShape = false;

		#endregion

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeSingleMark"/> class.
		/// </summary>
		public C1GaugeSingleMark()
		{
			// Every sub-object gets this mark as its owner. The XML, copy and render code below
			// uses these instances in place and never replaces them.
			this.border = new C1GaugeBorder(this);
			this.filling = new C1GaugeFilling(this);
			this.gradient = new C1GaugeGradient(this);
			this.customImage = new C1GaugeCustomImage(this);
			this.valueImages = new ValueImageCollection(this);
			this.customShape = new C1GaugeCustomShape(this);
			// Gives a new mark the Rectangle outline directly. Going through the Shape setter
			// would do nothing here, because it only reacts when the value changes.
			this.customShape.ApplyMarkShape(this.shape);
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Releases the custom image and disposes the value images before the base class cleans up.
		/// </summary>
		internal override void Dispose()
		{
			this.customImage.ReleaseInnerImage();
			this.valueImages.ClearAndDispose();

			base.Dispose();
		}
		internal override string GetXmlNodeName()
		{
			return "singleMark";
		}

		/// <summary>
		/// Each fallback passed to a Read helper equals the default that SaveAttributes skips, so
		/// an absent attribute restores the default value.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			this.Angle = GaugeXmlHelper.ReadDoubleAttribute(node, "angle", double.NaN);
			this.Position = GaugeXmlHelper.ReadDoubleAttribute(node, "position", double.NaN);
			this.Value = GaugeXmlHelper.ReadDoubleAttribute(node, "value", double.NaN);
			this.PointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "pointerIndex", -1);
			this.ImmediateUpdate = GaugeXmlHelper.ReadBoolAttribute(node, "immediateUpdate", false);
			this.SequenceNo = GaugeXmlHelper.ReadIntAttribute(node, "sequenceNo", -1);
			this.Length = GaugeXmlHelper.ReadDoubleAttribute(node, "length", 14d);
			this.ShapeAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "shapeAngle", 0d);

			// Enum.Parse throws ArgumentException for a name that is not a C1GaugeAlignment
			// member. An empty or missing attribute selects Center.
			string attr = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			if (attr.Length > 0)
			{
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), attr);
			}
			else
			{
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			this.OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0d);
			this.IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", true);
			this.ImageMapName = GaugeXmlHelper.ReadStringAttribute(node, "imageMapName", string.Empty);
			this.FlipShape = GaugeXmlHelper.ReadBoolAttribute(node, "flipShape", false);

			// Shape is assigned before Width because Width lives in CustomShape, and the Shape
			// setter reconfigures CustomShape through ApplyMarkShape.
			attr = GaugeXmlHelper.ReadStringAttribute(node, "shape", string.Empty);
			if (attr.Length > 0)
			{
				this.Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), attr);
			}
			else
			{
				this.Shape = C1GaugeMarkShape.Rectangle;
			}
			// For Custom, the width is part of the custom shape geometry that LoadElements reads
			// from the customShape element. No width attribute is read in that case.
			if (this.Shape != C1GaugeMarkShape.Custom)
			{
				this.Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", 5d);
			}
		}
		/// <summary>
		/// Runs after LoadAttributes, so Shape is already known when deciding whether to read a
		/// customShape element. Each sub-object reads from the node that SelectNodeOrDummy returns
		/// for the element name SaveElements writes.
		/// </summary>
		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);

			if (this.Shape == C1GaugeMarkShape.Custom)
			{
				this.CustomShape.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customShape"));
			}
			this.Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
			this.Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
			this.Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
			this.CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
			// The collection is emptied and disposed before the saved value images are rebuilt.
			// Each item is added before LoadXml reads its settings.
			this.ValueImages.ClearAndDispose();
			foreach (XmlNode subNode in node.SelectNodes("valueImages/valueImage"))
			{
				C1GaugeValueImage vColor = new C1GaugeValueImage();
				this.ValueImages.Add(vColor);
				vColor.LoadXml(subNode);
			}
		}

		/// <summary>
		/// Angle is written only for radial owners and Position only for linear owners, as decided
		/// by the ShouldSerialize methods. Doubles use the invariant culture so that LoadAttributes
		/// parses them the same way in any locale.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			if (this.ShouldSerializeAngle())
			{
				writer.WriteAttributeString("angle", this.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (this.ShouldSerializePosition())
			{
				writer.WriteAttributeString("position", this.Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "value", this.Value, double.NaN);
			GaugeXmlHelper.WriteIntAttribute(writer, "pointerIndex", this.PointerIndex, -1);
			GaugeXmlHelper.WriteBoolAttribute(writer, "immediateUpdate", this.ImmediateUpdate, false);
			GaugeXmlHelper.WriteIntAttribute(writer, "sequenceNo", this.SequenceNo, -1);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "length", this.Length, 14d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "shapeAngle", this.ShapeAngle, 0d);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", this.OrthogonalOffset, 0d);
			if (this.ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			GaugeXmlHelper.WriteStringAttribute(writer, "imageMapName", this.ImageMapName, string.Empty);
			GaugeXmlHelper.WriteBoolAttribute(writer, "flipShape", this.FlipShape, false);
			// Rectangle is the default read back when the attribute is missing, so it is not
			// written.
			if (this.Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", this.Shape.ToString());
			}
			// Width is skipped for Custom shapes and when it equals 5, matching the fallback in
			// LoadAttributes.
			if (this.ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", this.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Writes a sub-object only when it reports serializable settings, so an untouched border,
		/// filling, gradient or image adds no element.
		/// </summary>
		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);

			if (this.ShouldSerializeCustomShape())
			{
				this.CustomShape.SaveXml(writer, "customShape");
			}
			if (this.ShouldSerializeBorder())
			{
				this.Border.SaveToXml(writer, "border");
			}
			if (this.ShouldSerializeFilling())
			{
				this.Filling.SaveToXml(writer, "filling");
			}
			if (this.ShouldSerializeGradient())
			{
				this.Gradient.SaveToXml(writer, "gradient");
			}
			if (this.ShouldSerializeCustomImage())
			{
				this.CustomImage.WriteXml(writer, "customImage");
			}
			if (this.ShouldSerializeValueImages())
			{
				// The wrapper name and the per-item names that SaveXml writes must match the
				// valueImages/valueImage path that LoadElements selects.
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vColor in this.ValueImages)
				{
					vColor.SaveXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads the view subset of the attributes: layout and look only. Value, PointerIndex,
		/// ImmediateUpdate and SequenceNo are left as they are. The defaults and the
		/// Shape-before-Width order follow LoadAttributes.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			this.Angle = GaugeXmlHelper.ReadDoubleAttribute(node, "angle", double.NaN);
			this.Position = GaugeXmlHelper.ReadDoubleAttribute(node, "position", double.NaN);
			this.Length = GaugeXmlHelper.ReadDoubleAttribute(node, "length", 14d);
			this.ShapeAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "shapeAngle", 0d);

			string attr = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			if (attr.Length > 0)
			{
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), attr);
			}
			else
			{
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			this.OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0d);
			this.IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", true);
			this.ImageMapName = GaugeXmlHelper.ReadStringAttribute(node, "imageMapName", string.Empty);
			this.FlipShape = GaugeXmlHelper.ReadBoolAttribute(node, "flipShape", false);

			attr = GaugeXmlHelper.ReadStringAttribute(node, "shape", string.Empty);
			if (attr.Length > 0)
			{
				this.Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), attr);
			}
			else
			{
				this.Shape = C1GaugeMarkShape.Rectangle;
			}
			if (this.Shape != C1GaugeMarkShape.Custom)
			{
				this.Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", 5d);
			}
		}
		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);

			if (this.Shape == C1GaugeMarkShape.Custom)
			{
				this.CustomShape.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customShape"));
			}
			this.Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
			this.Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
			this.Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
			this.CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
			
			// View data does not rebuild the collection. Each valueImageView node is matched to an
			// existing item by its view tag, and a tag with no matching item is skipped.
			foreach (XmlNode subNode in node.SelectNodes("valueImages/valueImageView"))
			{
				long id = GaugeXmlHelper.ReadViewTag(subNode);
				C1GaugeValueImage t = this.ValueImages.FindByViewTag(id);
				if (t != null)
				{
					t.LoadViewXml(subNode);
				}
			}
		}

		/// <summary>
		/// Mirrors SaveAttributes without the value and binding attributes, which keeps it
		/// symmetric with LoadViewAttributes.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			if (this.ShouldSerializeAngle())
			{
				writer.WriteAttributeString("angle", this.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (this.ShouldSerializePosition())
			{
				writer.WriteAttributeString("position", this.Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "length", this.Length, 14d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "shapeAngle", this.ShapeAngle, 0d);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", this.OrthogonalOffset, 0d);
			if (this.ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			GaugeXmlHelper.WriteStringAttribute(writer, "imageMapName", this.ImageMapName, string.Empty);
			GaugeXmlHelper.WriteBoolAttribute(writer, "flipShape", this.FlipShape, false);
			if (this.Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", this.Shape.ToString());
			}
			if (this.ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", this.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Same element choices as SaveElements. Value images are written through SaveViewXml so
		/// that LoadViewElements can match them by view tag.
		/// </summary>
		internal override void SaveViewElements(XmlWriter writer)
		{
			base.SaveViewElements(writer);

			if (this.ShouldSerializeCustomShape())
			{
				this.CustomShape.SaveXml(writer, "customShape");
			}
			if (this.ShouldSerializeBorder())
			{
				this.Border.SaveToXml(writer, "border");
			}
			if (this.ShouldSerializeFilling())
			{
				this.Filling.SaveToXml(writer, "filling");
			}
			if (this.ShouldSerializeGradient())
			{
				this.Gradient.SaveToXml(writer, "gradient");
			}
			if (this.ShouldSerializeCustomImage())
			{
				this.CustomImage.WriteXml(writer, "customImage");
			}
			if (this.ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vColor in this.ValueImages)
				{
					vColor.SaveViewXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeSingleMark();
		}
		/// <summary>
		/// Copies fields directly, bypassing the setters, so NotifyOwner is not raised for each
		/// field. Sub-objects are copied into the existing instances, which keeps their owner
		/// references. Value images are cloned through ICloneable and appended to this mark's
		/// collection. The cast throws InvalidCastException if d is not a C1GaugeSingleMark.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);
			C1GaugeSingleMark t = (C1GaugeSingleMark)d;
			this.markAngle = t.markAngle;
			this.markPosition = t.markPosition;
			this.markValue = t.markValue;
			this.pointerIndex = t.pointerIndex;
			this.immediateUpdate = t.immediateUpdate;
			this.sequenceNo = t.sequenceNo;
			this.contentLength = t.contentLength;
			this.shapeAngle = t.shapeAngle;
			this.orthogonalAlignment = t.orthogonalAlignment;
			this.orthogonalOffset = t.orthogonalOffset;
			this.isRotated = t.isRotated;
			this.imageMapName = t.imageMapName;
			this.flipShape = t.flipShape;
			this.shape = t.shape;
			this.customShape.CopyFrom(t.customShape);
			this.border.CopyFrom(t.border);
			this.filling.CopyFrom(t.filling);
			this.gradient.CopyFrom(t.gradient);
			this.customImage.CopyFrom(t.customImage);
			foreach (C1GaugeValueImage img in t.valueImages)
			{
				this.valueImages.Add((C1GaugeValueImage)((ICloneable)img).Clone());
			}
		}

		/// <summary>
		/// Hides properties that have no effect for the current owner: Angle and IsRotated on a
		/// linear gauge, Position on a radial gauge. Every other name goes to the base rule.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (name == "Angle" || name == "IsRotated")
			{
				if (this.Owner is C1LinearGauge)
				{
					return false;
				}
			}

			if (name == "Position")
			{
				if (this.Owner is C1RadialGauge)
				{
					return false;
				}
			}

			// A named image map replaces the mark's own value images when the map is found, so the
			// local collection is hidden while a name is set.
			if (this.imageMapName.Length > 0 && name == "ValueImages")
			{
				return false;
			}

			return base.IsPropertyBrowsable(name);
		}

		#endregion

		#region ** interfaces

		/// <summary>
		/// The toggle counts as active exactly when the Custom shape is selected.
		/// </summary>
		bool IToggleable.IsActive()
		{
			return this.Shape == C1GaugeMarkShape.Custom;
		}
		/// <summary>
		/// Writes the shape field directly to Custom, whatever the argument. This skips the Shape
		/// setter, so CustomShape is neither reset nor reshaped and no notification is raised. The
		/// CustomShape setter relies on this before it copies the new outline.
		/// </summary>
		void IToggleable.SetActive(bool value)
		{
			this.shape = C1GaugeMarkShape.Custom;
		}
		bool IToggleable.GetFlipShape()
		{
			return this.FlipShape;
		}

		C1GaugeFilling IFillProvider.GetFilling()
		{
			return this.Filling;
		}
		C1GaugeGradient IFillProvider.GetGradient()
		{
			return this.Gradient;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Specifies the angle relative to the Gauge pointer origin where the tick mark should appear (for radial Gauges only).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.Angle", "Specifies the angle relative to the Gauge pointer origin where the tick mark should appear (for radial Gauges only).")]
		public double Angle
		{
			get
			{
				return this.markAngle;
			}
			set
			{
				// Assigning the current value does nothing. Any other value, NaN included, is
				// stored and the owner is notified.
				if (this.markAngle != value)
				{
					this.markAngle = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Used both by the designer and by the XML writers. An angle stays unwritten while unset
		/// or while the owner is not radial.
		/// </summary>
		protected bool ShouldSerializeAngle()
		{
			return !double.IsNaN(this.Angle) && this.Owner is C1RadialGauge;
		}
		protected void ResetAngle()
		{
			this.Angle = double.NaN;
		}
		/// <summary>
		/// Specifies the fraction-based position where the tick mark should appear (for linear Gauges only).
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.Position", "Specifies the fraction-based position where the tick mark should appear (for linear Gauges only).")]
		public double Position
		{
			get
			{
				return this.markPosition;
			}
			set
			{
				if (this.markPosition != value)
				{
					this.markPosition = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// A position is written only when it is set and the owner is a linear gauge.
		/// </summary>
		protected bool ShouldSerializePosition()
		{
			return !double.IsNaN(this.Position) && this.Owner is C1LinearGauge;
		}
		protected void ResetPosition()
		{
			this.Position = double.NaN;
		}
		/// <summary>
		/// Specifies the value associated with this tick mark.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.Value", "Specifies the value associated with this tick mark.")]
		public double Value
		{
			get
			{
				return this.markValue;
			}
			set
			{
				if (this.markValue != value)
				{
					this.markValue = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Index of a Pointer that gives the value for the tick mark (large index binds to the main Pointer).
		/// </summary>
		[DefaultValue(-1)]
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.PointerIndex", "Index of a Pointer that gives the value for the tick mark (large index binds to the main Pointer).")]
		public int PointerIndex
		{
			get
			{
				return this.pointerIndex;
			}
			set
			{
				if (this.pointerIndex != value)
				{
					this.pointerIndex = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Indicates whether the bound tick mark should ignore the Pointer's sweep time.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.ImmediateUpdate", "Indicates whether the bound tick mark should ignore the Pointer's sweep time.")]
		[DefaultValue(false)]
		public bool ImmediateUpdate
		{
			get
			{
				return this.immediateUpdate;
			}
			set
			{
				if (this.immediateUpdate != value)
				{
					this.immediateUpdate = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Specifies the sequence number (set to -1 to ignore the order of this tick mark).
		/// </summary>
		[DefaultValue(-1)]
		[C1Category("Behavior")]
		[C1Description("C1GaugeSingleMark.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this tick mark).")]
		public int SequenceNo
		{
			get
			{
				return this.sequenceNo;
			}
			set
			{
				// Values below -1 are ignored. For example, assigning -5 leaves the current
				// sequence number unchanged.
				if (this.sequenceNo != value && value >= -1)
				{
					this.sequenceNo = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Logical value representing the length of this tick mark.
		/// </summary>
		[DefaultValue(14d)]
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.Length", "Logical value representing the length of this tick mark.")]
		public double Length
		{
			get
			{
				return this.contentLength;
			}
			set
			{
				// Negative values are rejected, and so is NaN, because NaN >= 0 is false.
				if (this.contentLength != value && value >= 0)
				{
					this.contentLength = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Specifies the fixed angle (in degrees) to rotate this tick mark.
		/// </summary>
		[DefaultValue(0d)]
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.ShapeAngle", "Specifies the fixed angle (in degrees) to rotate this tick mark.")]
		public double ShapeAngle
		{
			get
			{
				return this.shapeAngle;
			}
			set
			{
				// NaN is rejected, so the rotation always stays a number that the render code can
				// normalize.
				if (this.shapeAngle != value && !double.IsNaN(value))
				{
					this.shapeAngle = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Specifies the orthogonal alignment of the tick mark.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.OrthogonalAlignment", "Specifies the orthogonal alignment of the tick mark.")]
		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get
			{
				return this.orthogonalAlignment;
			}
			set
			{
				if (this.orthogonalAlignment != value)
				{
					this.orthogonalAlignment = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Specifies the logical orthogonal offset of the tick mark.
		/// </summary>
		[DefaultValue(0d)]
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.OrthogonalOffset", "Specifies the logical orthogonal offset of the tick mark.")]
		public double OrthogonalOffset
		{
			get
			{
				return this.orthogonalOffset;
			}
			set
			{
				// NaN is rejected. The render code multiplies this value by the layout scale.
				if (this.orthogonalOffset != value && !double.IsNaN(value))
				{
					this.orthogonalOffset = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Indicates whether the tick mark should be rotated depending on its angle (for radial Gauges only).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.IsRotated", "Indicates whether the tick mark should be rotated depending on its angle (for radial Gauges only).")]
		public bool IsRotated
		{
			get
			{
				return this.isRotated;
			}
			set
			{
				if (this.isRotated != value)
				{
					this.isRotated = value;
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeIsRotated()
		{
			// Written only when the value is false and the owner is radial, since true is the
			// default the readers use.
			return !this.IsRotated && this.Owner is C1RadialGauge;
		}
		protected void ResetIsRotated()
		{
			this.IsRotated = true;
		}
		/// <summary>
		/// Indicates whether the shape of a tick mark is inverted.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.FlipShape", "Indicates whether the shape of a tick mark is inverted.")]
		public bool FlipShape
		{
			get
			{
				return this.flipShape;
			}
			set
			{
				if (this.flipShape != value)
				{
					this.flipShape = value;
					this.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Selects a shape from the set of predefined mark shapes.
		/// </summary>
		[DefaultValue(C1GaugeMarkShape.Rectangle)]
		[C1Category("Layout")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1GaugeSingleMark.Shape", "Selects a shape from the set of predefined mark shapes.")]
		public C1GaugeMarkShape Shape
		{
			get
			{
				return this.shape;
			}
			// Choosing Custom resets the custom shape to its defaults and does not notify the
			// owner here. Any other shape rebuilds the outline through ApplyMarkShape and then
			// notifies.
			set
			{
				if (this.shape != value)
				{
					this.shape = value;
					if (value == C1GaugeMarkShape.Custom)
					{
						this.CustomShape.ResetToDefaults();
					}
					else
					{
						this.CustomShape.ApplyMarkShape(value);
						this.NotifyOwner();
					}
				}
			}
		}
		/// <summary>
		/// Specifies the logical width of a tick mark.
		/// <para>This property does not apply to a tick mark with the shape set to Custom.</para>
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Layout")]
		[C1Description("C1GaugeSingleMark.Width", "Specifies the logical width of a tick mark.")]
		public double Width
		{
			// Reads and writes the custom shape's MaxWidth, so width and shape geometry share one
			// store.
			get
			{
				return this.CustomShape.MaxWidth;
			}
			set
			{
				this.CustomShape.MaxWidth = value;
			}
		}
		/// <summary>
		/// Width is stored for predefined shapes only, and only when it differs from 5, the same
		/// fallback the readers use.
		/// </summary>
		protected bool ShouldSerializeWidth()
		{
			return this.Shape != C1GaugeMarkShape.Custom
				&& this.Width != 5d;
		}
		protected void ResetWidth()
		{
			this.Width = 5d;
		}
		/// <summary>
		/// The custom shape for this tick mark.
		/// </summary>
		[TypeConverter(typeof(CustomShapeExpandableConverter))]
		[C1Category("Layout")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeSingleMark.CustomShape", "The custom shape for this tick mark.")]
		public C1GaugeCustomShape CustomShape
		{
			get
			{
				return this.customShape;
			}
			// A null assignment is ignored. Otherwise the mark switches to Custom first, and then
			// the outline is copied into the existing instance.
			set
			{
				if (value != null)
				{
					((IToggleable)this).SetActive(true);
					this.customShape.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeCustomShape()
		{
			return this.Shape == C1GaugeMarkShape.Custom && GaugeUtils.HasSerializableProperties(this.customShape);
		}
		/// <summary>
		/// The Reset methods for the sub-objects clear the common name on the existing instance
		/// rather than replacing it.
		/// </summary>
		protected void ResetCustomShape()
		{
			this.customShape.CommonShapeName = string.Empty;
		}
		/// <summary>
		/// The properties of the tick mark border.
		/// </summary>
		[TypeConverter(typeof(BorderExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeSingleMark.Border", "The properties of the tick mark border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeBorder Border
		{
			get
			{
				return this.border;
			}
			set
			{
				if (value != null)
				{
					this.border.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeBorder()
		{
			return GaugeUtils.HasSerializableProperties(this.border);
		}
		protected void ResetBorder()
		{
			this.border.CommonBorderName = string.Empty;
		}
		/// <summary>
		/// Adjusts the interior filling of a tick mark.
		/// </summary>
		[TypeConverter(typeof(FillingExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeSingleMark.Filling", "Adjusts the interior filling of a tick mark.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeFilling Filling
		{
			get
			{
				return this.filling;
			}
			set
			{
				if (value != null)
				{
					this.filling.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeFilling()
		{
			return GaugeUtils.HasSerializableProperties(this.filling);
		}
		protected void ResetFilling()
		{
			this.filling.CommonFillingName = string.Empty;
		}
		/// <summary>
		/// Encapsulates properties of a color gradient.
		/// </summary>
		[C1Category("Appearance")]
		[TypeConverter(typeof(GradientExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeSingleMark.Gradient", "Encapsulates properties of a color gradient.")]
		public C1GaugeGradient Gradient
		{
			get
			{
				return this.gradient;
			}
			set
			{
				if (value != null)
				{
					this.gradient.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtils.HasSerializableProperties(this.gradient);
		}
		protected void ResetGradient()
		{
			this.gradient.CommonGradientName = string.Empty;
		}
		/// <summary>
		/// The custom image for the tick mark.
		/// </summary>
		[TypeConverter(typeof(CustomImageExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeSingleMark.CustomImage", "The custom image for the tick mark.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeCustomImage CustomImage
		{
			get
			{
				return this.customImage;
			}
			set
			{
				if (value != null)
				{
					this.customImage.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}
		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtils.HasSerializableProperties(this.customImage);
		}
		protected void ResetCustomImage()
		{
			this.customImage.CommonImageName = string.Empty;
		}
		/// <summary>
		/// Specifies the name of template for the <see cref="C1GaugeSingleMark.ValueImages"/> 
		/// collection.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(ImageMapNameEditor), typeof(UITypeEditor))]
		[C1Category("Appearance")]
		[DefaultValue("")]
		[C1Description("C1GaugeSingleMark.ImageMapName", "Specifies the name of template for the ValueImages collection.")]
		public string ImageMapName
		{
			get
			{
				return this.imageMapName;
			}
			// Null becomes an empty string. IsPropertyBrowsable relies on this when it checks
			// Length, and an empty name selects the local value images.
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (this.imageMapName != value)
				{
					this.imageMapName = value;
					this.NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Collection of values with their associated images.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeSingleMark.ValueImages", "Collection of values with their associated images.")]
		public ValueImageCollection ValueImages
		{
			get
			{
				return this.valueImages;
			}
		}
		protected bool ShouldSerializeValueImages()
		{
			return this.valueImages.Count > 0;
		}

		#endregion

		#region ** internals

		/// <summary>
		/// Location used when none is set. Render multiplies Location by the layout scale, so this
		/// is in logical units.
		/// </summary>
		internal override double DefaultLocation
		{
			get
			{
				return 85d;
			}
		}

		/// <summary>
		/// The clip is applied before painting and restored only after the hit region is
		/// intersected with it. The recorded region therefore covers only the visible part of the
		/// mark. An owner that is neither radial nor linear draws nothing.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer2 gc = this.Owner.GaugeContainer;

			gc.ApplyClipping(g, (IShapeRenderer)this.Owner, null, this.Clippings);
			
			HitRegion info = null;
			
			if (this.Owner is C1RadialGauge)
			{
				this.Render(g, (RadialLayout)this.Owner.PaintInfo, shadow, ref info);
			}
			else if (this.Owner is C1LinearGauge)
			{
				this.Render(g, (LinearLayout)this.Owner.PaintInfo, shadow, ref info);
			}
			
			if (info != null)
			{
				// info stays null unless an overload built a hit region, which happens only when
				// GetHost returns true on a non-shadow pass.
				info.Intersect(g.Clip);
				gc.Painter().AddItem(info);
			}
			gc.RestoreClip(g);
		}

		/// <summary>
		/// The mark counts as bound when it follows a pointer without a fixed value, or when the
		/// value image source in use reports a pending pointer value. Otherwise the base rule
		/// decides.
		/// </summary>
		internal override bool IsBound()
		{
			if (this.pointerIndex >= 0 && double.IsNaN(this.markValue))
			{
				return true;
			}

			// The map is looked up by name on the owner. When no map is found, the mark's own
			// collection is used, the same choice the render overloads make.
			CommonImageMap imageMap = this.Owner.ImageMaps[this.imageMapName];
			ValueImageCollection r1 = imageMap != null ? imageMap.ValueImages : this.valueImages;
			if (r1.HasPendingPointerValue())
			{
				return true;
			}

			return base.IsBound();
		}
		internal override bool ShouldIgnoreSweepTime()
		{
			return this.ImmediateUpdate;
		}
		/// <summary>
		/// In a sequence only when a sequence number is set and there is a value source: either a
		/// fixed value or a pointer binding.
		/// </summary>
		internal override bool IsInSequence()
		{
			return this.sequenceNo >= 0 && (!double.IsNaN(this.markValue) || this.pointerIndex >= 0);
		}
		/// <summary>
		/// Registers the mark's effective value (the fixed Value, or else the bound pointer's
		/// value) in the inner value list for its sequence number. A NaN result is not added.
		/// </summary>
		internal override void CountValues()
		{
			if (this.sequenceNo >= 0)
			{
				double v = this.Value;
				if (this.pointerIndex >= 0 && double.IsNaN(v))
				{
					v = this.Owner.GetPointerValue(this.pointerIndex, this.ImmediateUpdate);
				}
				if (!double.IsNaN(v))
				{
					this.AddIfDistinct(this.Owner.PaintInfo.GetInnerValues(this.sequenceNo), v);
				}
			}
		}

		#endregion

		#region ** private

		/// <summary>
		/// Radial drawing. It resolves the value, the angle and the radius, then picks an image or
		/// builds a shape path. Next it applies alignment offsets, and finally translates and
		/// rotates the Graphics to paint at the computed point. It returns early when the mark is
		/// filtered out by its sequence, has no angle, or has an image with a zero side.
		/// </summary>
		private void Render(Graphics g, RadialLayout pi, bool shadow, ref HitRegion info)
		{
			double value = this.Value;
			if (this.pointerIndex >= 0 && double.IsNaN(value))
			{
				value = this.Owner.GetPointerValue(this.pointerIndex, this.ImmediateUpdate);
			}
			// When a sequence is set and AddIfDistinct returns false for this value in that
			// sequence's list, the mark is not drawn.
			if (this.SequenceNo >= 0 && !double.IsNaN(value) && !this.AddIfDistinct(this.Owner.PaintInfo.GetInnerValues(this.SequenceNo), value))
			{
				return;
			}

			// An explicit Angle is shifted by 270 degrees, so Angle 0 maps to 270, where cos is 0
			// and sin is -1, the top of the dial in GDI+ coordinates. Otherwise the value is
			// mapped through the sweep. For example, with fraction 0.5, startAngle 135 and
			// sweepAngle 270, the result is 270. With no value either, offAngle is used, and NaN
			// there means nothing is drawn.
			double angle = this.Angle;
			if (!double.IsNaN(angle))
			{
				angle += 270d;
			}
			else
			{
				if (!double.IsNaN(value))
				{
					angle = this.Owner.ToFraction(value) * pi.sweepAngle + pi.startAngle;
				}
				else
				{
					angle = pi.offAngle;
					if (double.IsNaN(angle))
					{
						return;
					}
				}
			}
			// Radial distance from the center: scaled location plus the base alignment offset. For
			// example, Location 85 with scale 1 and offset 0 gives 85.
			double l = this.Location * pi.scale + this.AlignmentOffset;
			double dim = this.Length * pi.scale;

			double path_width, path_height;
			C1GaugeCustomImage customImage = null;
			// Images sorted by value are walked while the value is at least the next item's value.
			// With items at 0, 50 and 100, value 75 picks the 50 item, value 120 picks the 100
			// item, and value -5 still gets the first item.
			if (!double.IsNaN(value))
			{
				CommonImageMap imageMap = this.Owner.ImageMaps[this.imageMapName];
				List<C1GaugeValueImage> valueImages;
				if (imageMap != null)
				{
					valueImages = imageMap.ValueImages.GetSortedImages(this);
				}
				else
				{
					valueImages = this.valueImages.GetSortedImages(this);
				}
				if (valueImages.Count > 0)
				{
					customImage = valueImages[0].InnerCustomImage;
					if (valueImages.Count > 1)
					{
						int i = 1;
						C1GaugeValueImage vc = valueImages[1];
						while (value >= vc.InnerValue)
						{
							++i;
							customImage = vc.InnerCustomImage;
							if (i >= valueImages.Count)
							{
								break;
							}
							vc = valueImages[i];
						}
					}
				}
			}
			// With no value image, the mark's own custom image is used, unless its CommonImageName
			// finds a shared image on the owner, which then replaces it.
			if (customImage == null)
			{
				customImage = this.CustomImage;
				CommonImage ci = this.Owner.FindShape(
					customImage.CommonImageName);
				if (ci != null)
				{
					customImage = ci.CustomImage;
				}
			}

			// A true result means an image will be drawn, with its size in path_width and
			// path_height. A false result means a vector shape is built from CustomShape instead.
			bool keepAspectRatio = customImage.TryGetSize(
				pi.scale,
				out path_width,
				out path_height);

			if (keepAspectRatio)
			{
				if (path_width == 0d || path_height == 0d)
				{
					return;
				}
			}

			// When IsRotated is set, the mark turns with the dial. The extra 90 degrees lines the
			// mark's length axis up with the radius. For example, angle 270 with ShapeAngle 0
			// gives 360 before normalization.
			double shapeTotalAngle = GaugeUtils.NormalizeAngle(this.ShapeAngle);
			double shapeAngle = !this.IsRotated ? shapeTotalAngle : GaugeUtils.NormalizeAngle(angle + shapeTotalAngle + 90d);
			angle = angle * Math.PI / 180;

			C1GaugeAlignment alignment = this.Alignment;
			C1GaugeAlignment orthogonalAlignment = this.OrthogonalAlignment;
			double orth_offset = this.OrthogonalOffset * pi.scale;
			// A negative sweep mirrors the orthogonal offset and flips In and Out across the
			// radius, so they keep the same meaning relative to the sweep direction.
			bool reverse = false;
			if (pi.sweepAngle < 0)
			{
				orth_offset = -orth_offset;
				reverse = true;
			}
			double dx = pi.centerX;
			double dy = pi.centerY;
			// The shadow pass draws the same geometry moved by the shadow offset.
			if (shadow)
			{
				dx += this.Shadow.OffsetXInt;
				dy += this.Shadow.OffsetYInt;
			}
			GraphicsPath gp = null;
			GaugeRect rect = new GaugeRect();
			if (keepAspectRatio)
			{
				// KeepSize uses the image's own size. KeepAspectRatio keeps the length and derives
				// the width; for example, dim 20 with an image 40 by 80 gives width 10. Otherwise
				// the scaled Width is used. In every case the rectangle is centered on the origin.
				if (customImage.KeepSize)
				{
					dim = path_height;
					rect.width = path_width;
				}
				else if (customImage.KeepAspectRatio)
				{
					rect.width = dim * path_width / path_height;
				}
				else
				{
					rect.width = this.Width * pi.scale;
				}
				rect.height = dim;
				rect.x = -rect.width * 0.5;
				rect.y = -dim * 0.5;
			}
			else
			{
				// The vector outline runs along the length axis from -dim/2 over dim. The rect
				// passed in is the one whose width and height are checked before drawing.
				gp = this.CustomShape.BuildPath(
					rect,
					-dim * 0.5,
					dim,
					pi.scale);
			}
			// Alignment moves the mark so that an edge, not its center, sits at the location. Out
			// and In work along the radius, and the orthogonal alignment works across it.
			if (alignment != C1GaugeAlignment.Center || orthogonalAlignment != C1GaugeAlignment.Center)
			{
				bool calc_sincos = false;
				if (this.IsRotated)
				{
					// When the mark is rotated and its extra angle is a multiple of 90, the
					// offsets come straight from the rect's half sizes. For example, Out with dim
					// 14 gives rect.y = -7, so l grows by 7. At 90 or 270 degrees the rect's axes
					// swap roles.
					if (shapeTotalAngle == 0 || shapeTotalAngle == 180)
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							orth_offset += reverse ? rect.x : -rect.x;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							orth_offset += reverse ? -rect.x : rect.x;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							l -= rect.y;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							l += rect.y;
						}
					}
					else if (shapeTotalAngle == 270 || shapeTotalAngle == 90)
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							orth_offset += reverse ? rect.y : -rect.y;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							orth_offset += reverse ? -rect.y : rect.y;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							l -= rect.x;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							l += rect.x;
						}
					}
					else
					{
						calc_sincos = true;
					}
				}
				else
				{
					calc_sincos = true;
				}
				// For other angles, the edge offset vector is turned by shapeTotalAngle. Asin
				// gives the vector's angle, and the correction for negative x puts it in the right
				// quadrant before it is converted back to x and y.
				if (calc_sincos)
				{
					double tmp_x = 0;
					double tmp_y = 0;
					if (orthogonalAlignment == C1GaugeAlignment.Out)
					{
						tmp_x = reverse ? rect.x : -rect.x;
					}
					else if (orthogonalAlignment == C1GaugeAlignment.In)
					{
						tmp_x = reverse ? -rect.x : rect.x;
					}
					if (alignment == C1GaugeAlignment.Out)
					{
						tmp_y = rect.y;
					}
					else if (alignment == C1GaugeAlignment.In)
					{
						tmp_y = -rect.y;
					}
					double tmp_r = Math.Sqrt(tmp_x * tmp_x + tmp_y * tmp_y);
					if (shapeTotalAngle != 0 && tmp_r > 0)
					{
						double tmp_angle = Math.Asin(tmp_y / tmp_r);
						if (tmp_x < 0)
						{
							tmp_angle = Math.PI - tmp_angle;
						}
						tmp_angle = tmp_angle * 180 / Math.PI + shapeTotalAngle;
						tmp_angle = tmp_angle * Math.PI / 180;
						tmp_x = Math.Cos(tmp_angle) * tmp_r;
						tmp_y = Math.Sin(tmp_angle) * tmp_r;
					}
					// A rotated mark takes the offset in its local radial frame, across and along
					// the radius. An unrotated mark shifts the drawing point in screen
					// coordinates.
					if (this.IsRotated)
					{
						orth_offset += tmp_x;
						l -= tmp_y;
					}
					else
					{
						dx += tmp_x;
						dy += tmp_y;
					}
				}
			}
			// A shape or image with zero area is skipped, and nothing is drawn or recorded.
			if (rect.width > 0 && rect.height > 0)
			{
				// The sideways offset is folded into polar form. For example, l 100 with offset 10
				// turns the angle by atan(0.1), about 0.0997 radians, and makes l about 100.5.
				if (orth_offset != 0)
				{
					angle += Math.Atan2(orth_offset, l);
					l = Math.Sqrt(l * l + orth_offset * orth_offset);
				}
				dx += Math.Cos(angle) * l;
				dy += Math.Sin(angle) * l;
				float sx = (float)dx;
				float sy = (float)dy;
				g.TranslateTransform(sx, sy);
				g.RotateTransform((float)shapeAngle);
				if (keepAspectRatio)
				{
					if (shadow)
					{
						GaugeUtils.DrawGrayscaleImage(g, customImage, rect, this.Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());
						// The hit region is built from the same translation and rotation as the
						// drawing, so it lines up on screen with what was painted.
						if (this.GetHost())
						{
							Matrix matrix = new Matrix();
							matrix.Translate(sx, sy);
							matrix.Rotate((float)shapeAngle);
							Region r = new Region(rect.ToRectangleF());
							r.Transform(matrix);
							matrix.Dispose();
							info = new HitRegion(this);
							info.Union(r);
							r.Dispose();
						}
					}
				}
				else
				{
					Brush br = null;
					if (shadow)
					{
						br = new SolidBrush(this.Shadow.ColorInt);
						g.FillPath(br, gp);
						br.Dispose();
					}
					else
					{
						C1GaugeValueColor vc = null;

						// Value colors apply only when there is a value and the filling is a
						// solid, gradient or hatch brush. Other brush types use the plain filling.
						if (!double.IsNaN(value))
						{
							C1GaugeBrushType brushType = this.Filling.BrushType;
							if (brushType == C1GaugeBrushType.SolidColor
								|| brushType == C1GaugeBrushType.Gradient
								|| brushType == C1GaugeBrushType.Hatch)
							{
								ValueColorCollection valueColors;
								C1GaugeValueColorFalloff falloffMode = this.GetEffectiveValueColors(
									out valueColors);
								List<C1GaugeValueColor> list = valueColors.GetSortedColors(this);
								if (list.Count > 0)
								{
									int colorInt = 0;
									vc = list[0];
									C1GaugeValueColor lastVC = vc;
									GaugeColor lastColor = new GaugeColor(vc.ColorIntBack, 0f);
									GaugeColor nextColor = lastColor;
									double ratio = 0;
									// The loop finds the pair of sorted colors around the value.
									// With stops at 0, 50 and 100, value 75 ends with vc at 50 and
									// lastVC at 100, so ratio is 1/50 and the mix fraction is
									// (75-50)/50 = 0.5. Value 120 runs past the end, leaving ratio
									// 0 and the 100 color. A value below the first stop keeps the
									// first color.
									if (value >= lastVC.InnerValue)
									{
										while (true)
										{
											++colorInt;
											vc = lastVC;
											lastColor = nextColor;
											if (colorInt >= list.Count)
											{
												break;
											}
											lastVC = list[colorInt];
											nextColor = new GaugeColor(lastVC.ColorIntBack, 0f);
											if (value < lastVC.InnerValue)
											{
												break;
											}
										}
										ratio = lastVC.InnerValue - vc.InnerValue;
										if (ratio != 0)
										{
											ratio = 1 / ratio;
										}
									}
									// With no falloff, or no next stop to blend toward, the lower
									// stop's color is used unchanged.
									if (falloffMode == C1GaugeValueColorFalloff.None
										|| ratio == 0)
									{
										colorInt = vc.ColorIntBack.ToArgb();
									}
									else
									{
										colorInt = lastColor.MixUnpremultipliedWithFalloff(
											(float)((value - vc.InnerValue) * ratio),
											nextColor,
											falloffMode);
									}
									br = this.Filling.CreateBrushFromArgb(rect, colorInt);
								}
							}
						}
						
						// vc stays null when value colors did not apply, and then the normal
						// filling brush is used. CreateBrush may return null, in which case only
						// the border is drawn.
						if (vc == null)
						{
							br = this.Filling.CreateBrush(rect);
						}
						if (br != null)
						{
							g.FillPath(br, gp);
							br.Dispose();
						}
						// The border pen is scaled with the layout, and no outline is drawn when
						// no pen is returned.
						Pen p = this.Border.CreatePen(pi.scale);
						if (p != null)
						{
							g.DrawPath(p, gp);
							p.Dispose();
						}
						if (this.GetHost())
						{
							Matrix matrix = new Matrix();
							matrix.Translate(sx, sy);
							matrix.Rotate((float)shapeAngle);
							Region r = new Region(gp);
							r.Transform(matrix);
							matrix.Dispose();
							info = new HitRegion(this);
							info.Union(r);
							r.Dispose();
						}
					}
					gp.Dispose();
				}
				// Clears the translation and rotation so that later drawing on the same Graphics
				// starts from the identity transform.
				g.ResetTransform();
			}
		}
		/// <summary>
		/// Linear drawing. It follows the radial steps, but places the mark on a straight track.
		/// Here v is the position along the track, e is the position across it, and the lengths are
		/// scaled by pi.trackLength.
		/// </summary>
		private void Render(Graphics g, LinearLayout pi, bool shadow, ref HitRegion info)
		{
			double value = this.Value;
			if (this.pointerIndex >= 0 && double.IsNaN(value))
			{
				value = this.Owner.GetPointerValue(this.pointerIndex, this.ImmediateUpdate);
			}
			if (this.SequenceNo >= 0 && !double.IsNaN(value) && !this.AddIfDistinct(this.Owner.PaintInfo.GetInnerValues(this.SequenceNo), value))
			{
				return;
			}

			// An explicit Position is a fraction of the track span. For example, 0.25 with span
			// 200 and startPosition 10 gives 60. Otherwise the value's fraction is used, and then
			// offValue. NaN there means nothing is drawn.
			double v = this.Position;
			if (!double.IsNaN(v))
			{
				v = v * pi.span + pi.startPosition;
			}
			else
			{
				if (!double.IsNaN(value))
				{
					v = this.Owner.ToFraction(value) * pi.span + pi.startPosition;
				}
				else
				{
					v = pi.offValue;
					if (double.IsNaN(v))
					{
						return;
					}
				}
			}

			double path_width, path_height;
			C1GaugeCustomImage customImage = null;
			if (!double.IsNaN(value))
			{
				CommonImageMap imageMap = this.Owner.ImageMaps[this.imageMapName];
				List<C1GaugeValueImage> valueImages;
				if (imageMap != null)
				{
					valueImages = imageMap.ValueImages.GetSortedImages(this);
				}
				else
				{
					valueImages = this.valueImages.GetSortedImages(this);
				}
				if (valueImages.Count > 0)
				{
					customImage = valueImages[0].InnerCustomImage;
					if (valueImages.Count > 1)
					{
						int i = 1;
						C1GaugeValueImage vc = valueImages[1];
						while (value >= vc.InnerValue)
						{
							++i;
							customImage = vc.InnerCustomImage;
							if (i >= valueImages.Count)
							{
								break;
							}
							vc = valueImages[i];
						}
					}
				}
			}
			if (customImage == null)
			{
				customImage = this.CustomImage;
				CommonImage ci = this.Owner.FindShape(
					customImage.CommonImageName);
				if (ci != null)
				{
					customImage = ci.CustomImage;
				}
			}
			bool keepAspectRatio = customImage.TryGetSize(
				pi.trackLength,
				out path_width,
				out path_height);

			if (keepAspectRatio)
			{
				if (path_width == 0d || path_height == 0d)
				{
					return;
				}
			}

			// Base rotation by track orientation: 90 degrees for vertical, 270 for vertical
			// flipped, 180 for horizontal and 0 for horizontal flipped. ShapeAngle is added to
			// this base.
			double shapeTotalAngle = this.ShapeAngle;
			if (pi.isVertical)
			{
				if (pi.isFlipped)
				{
					shapeTotalAngle += 270d;
				}
				else
				{
					shapeTotalAngle += 90d;
				}
			}
			else
			{
				if (pi.isFlipped)
				{
					shapeTotalAngle += 0d;
				}
				else
				{
					shapeTotalAngle += 180d;
				}
			}
			shapeTotalAngle = GaugeUtils.NormalizeAngle(shapeTotalAngle);			
			
			C1GaugeAlignment alignment = this.Alignment;
			C1GaugeAlignment orthogonalAlignment = this.OrthogonalAlignment;
			// The orthogonal offset moves the mark along the track. It is mirrored on a descending
			// track so that In and Out keep their meaning.
			double orth_offset = this.OrthogonalOffset * pi.trackLength;
			bool reverse_orth = false;
			if (pi.isDescending)
			{
				orth_offset = -orth_offset;
				reverse_orth = true;
			}
			v += orth_offset;
			bool reverse = false;
			// The cross-track coordinate is the scaled location plus the alignment offset. The
			// offset is mirrored on a flipped track.
			double e = this.AlignmentOffset;
			if (pi.isFlipped)
			{
				e = -e;
				reverse = true;
			}
			e += this.Location * pi.scale + pi.origin;

			double l = this.Length * pi.trackLength;
			
			double dx = 0;
			double dy = 0;
			double shift_x = 0;
			double shift_y = 0;

			GaugeRect rect = new GaugeRect();
			
			// On a vertical track, e becomes x and v becomes y. On a horizontal track they swap.
			if (pi.isVertical)
			{
				shift_x = e;
				shift_y = v;
			}
			else
			{
				shift_x = v;
				shift_y = e;
			}
			if (shadow)
			{
				shift_x += this.Shadow.OffsetXInt;
				shift_y += this.Shadow.OffsetYInt;
			}

			GraphicsPath gp = null;
			if (keepAspectRatio)
			{
				if (customImage.KeepSize)
				{
					l = path_height;
					rect.width = path_width;
				}
				else if (customImage.KeepAspectRatio)
				{
					rect.width = l * path_width / path_height;
				}
				else
				{
					rect.width = this.Width * pi.trackLength;
				}
				rect.height = l;
				rect.x = -rect.width * 0.5;
				rect.y = -l * 0.5;
			}
			else
			{
				gp = this.CustomShape.BuildPath(
					rect,
					-l * 0.5,
					l,
					pi.trackLength);
			}
			// Edge offsets go directly into dx and dy. Which rect half size drives which axis
			// depends on the track direction and on whether the shape is turned a quarter turn.
			if (alignment != C1GaugeAlignment.Center || orthogonalAlignment != C1GaugeAlignment.Center)
			{
				bool calc_sincos = false;
				if (pi.isVertical)
				{
					if (shapeTotalAngle == 0 || shapeTotalAngle == 180)
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							dy = reverse_orth ? rect.y : -rect.y;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							dy = reverse_orth ? -rect.y : rect.y;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							dx = reverse ? rect.x : -rect.x;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							dx = reverse ? -rect.x : rect.x;
						}
					}
					else
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							dy = reverse_orth ? rect.x : -rect.x;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							dy = reverse_orth ? -rect.x : rect.x;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							dx = reverse ? rect.y : -rect.y;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							dx = reverse ? -rect.y : rect.y;
						}
						// Angles that are not quarter turns need the offset vector rotated, which
						// is done below.
						if (shapeTotalAngle != 90 && shapeTotalAngle != 270)
						{
							calc_sincos = true;
						}
					}
				}
				else
				{
					if (shapeTotalAngle == 90 || shapeTotalAngle == 270)
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							dx = reverse_orth ? rect.y : -rect.y;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							dx = reverse_orth ? -rect.y : rect.y;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							dy = reverse ? rect.x : -rect.x;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							dy = reverse ? -rect.x : rect.x;
						}
					}
					else
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
						{
							dx = reverse_orth ? rect.x : -rect.x;
						}
						else if (orthogonalAlignment == C1GaugeAlignment.In)
						{
							dx = reverse_orth ? -rect.x : rect.x;
						}
						if (alignment == C1GaugeAlignment.Out)
						{
							dy = reverse ? rect.y : -rect.y;
						}
						else if (alignment == C1GaugeAlignment.In)
						{
							dy = reverse ? -rect.y : rect.y;
						}
						if (shapeTotalAngle != 0 && shapeTotalAngle != 180)
						{
							calc_sincos = true;
						}
					}
				}
				// The offset vector is turned by ShapeAngle, using the same asin and quadrant
				// correction as the radial case.
				if (calc_sincos)
				{
					double tmp_r = Math.Sqrt(dx * dx + dy * dy);
					if (tmp_r > 0)
					{
						double tmp_angle = Math.Asin(dy / tmp_r);
						if (dx < 0)
						{
							tmp_angle = Math.PI - tmp_angle;
						}
						tmp_angle = (tmp_angle * 180 / Math.PI + this.ShapeAngle) * Math.PI / 180;
						dx = Math.Cos(tmp_angle) * tmp_r;
						dy = Math.Sin(tmp_angle) * tmp_r;
					}
				}
			}
			// The translation includes the alignment offset. The Graphics is rotated by the total
			// orientation angle before painting.
			if (rect.width > 0 && rect.height > 0)
			{
				float sx = (float)(shift_x + dx);
				float sy = (float)(shift_y + dy);
				g.TranslateTransform(sx, sy);
				g.RotateTransform((float)shapeTotalAngle);
				if (keepAspectRatio)
				{
					if (shadow)
					{
						GaugeUtils.DrawGrayscaleImage(g, customImage, rect, this.Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());
						if (this.GetHost())
						{
							Matrix matrix = new Matrix();
							matrix.Translate(sx, sy);
							matrix.Rotate((float)shapeTotalAngle);
							Region r = new Region(rect.ToRectangleF());
							r.Transform(matrix);
							matrix.Dispose();
							info = new HitRegion(this);
							info.Union(r);
							r.Dispose();
						}
					}
				}
				else
				{
					Brush br = null;
					if (shadow)
					{
						br = new SolidBrush(this.Shadow.ColorInt);
						g.FillPath(br, gp);
						br.Dispose();
					}
					else
					{
						C1GaugeValueColor vc = null;
						if (!double.IsNaN(value))
						{
							C1GaugeBrushType brushType = this.Filling.BrushType;
							if (brushType == C1GaugeBrushType.SolidColor
								|| brushType == C1GaugeBrushType.Gradient
								|| brushType == C1GaugeBrushType.Hatch)
							{
								ValueColorCollection valueColors;
								C1GaugeValueColorFalloff falloffMode = this.GetEffectiveValueColors(
									out valueColors);
								List<C1GaugeValueColor> list = valueColors.GetSortedColors(this);
								if (list.Count > 0)
								{
									int colorInt = 0;
									vc = list[0];
									C1GaugeValueColor lastVC = vc;
									GaugeColor lastColor = new GaugeColor(vc.ColorIntBack, 0f);
									GaugeColor nextColor = lastColor;
									double ratio = 0;
									if (value >= lastVC.InnerValue)
									{
										while (true)
										{
											++colorInt;
											vc = lastVC;
											lastColor = nextColor;
											if (colorInt >= list.Count)
											{
												break;
											}
											lastVC = list[colorInt];
											nextColor = new GaugeColor(lastVC.ColorIntBack, 0f);
											if (value < lastVC.InnerValue)
											{
												break;
											}
										}
										ratio = lastVC.InnerValue - vc.InnerValue;
										if (ratio != 0)
										{
											ratio = 1 / ratio;
										}
									}
									if (falloffMode == C1GaugeValueColorFalloff.None
										|| ratio == 0)
									{
										colorInt = vc.ColorIntBack.ToArgb();
									}
									else
									{
										colorInt = lastColor.MixUnpremultipliedWithFalloff(
											(float)((value - vc.InnerValue) * ratio),
											nextColor,
											falloffMode);
									}
									br = this.Filling.CreateBrushFromArgb(rect, colorInt);
								}
							}
						}
						if (vc == null)
						{
							br = this.Filling.CreateBrush(rect);
						}
						if (br != null)
						{
							g.FillPath(br, gp);
							br.Dispose();
						}
						// The linear border pen is scaled by the track length rather than the
						// radial scale.
						Pen p = this.Border.CreatePen(pi.trackLength);
						if (p != null)
						{
							g.DrawPath(p, gp);
							p.Dispose();
						}

						if (this.GetHost())
						{
							Matrix matrix = new Matrix();
							matrix.Translate(sx, sy);
							matrix.Rotate((float)shapeTotalAngle);
							Region r = new Region(gp);
							r.Transform(matrix);
							matrix.Dispose();
							info = new HitRegion(this);
							info.Union(r);
							r.Dispose();
						}
					}
					// The shape path is disposed after painting and building the hit region, both
					// of which use it.
					gp.Dispose();
				}
				g.ResetTransform();
			}
		}

		#endregion
	}
}

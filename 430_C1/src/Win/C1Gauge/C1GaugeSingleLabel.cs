/*
 * Defines a gauge decorator that draws one text label on a radial or linear gauge, placed at a
 * fixed angle or position or at a value taken from the label itself or from a bound pointer. Each
 * property setter stores an accepted, changed value and calls NotifyOwner. The Load/Save pairs map
 * the properties to XML attributes, and CopySettingsFrom clones them. Render sets clipping, picks
 * the radial or linear overload by owner type, and records a hit region. Each overload resolves
 * the value, builds the text, raises FormatLabel, picks font and brush, then draws. CountValues
 * and both overloads share the owner's per-sequence outer value list through AddIfDistinct.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1Gauge;
using C1.Win.C1Gauge.Localization;
using C1.Win.C1Gauge.Design;
using System.Globalization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Specifies a label that can be attached to a particular
	/// position or value of the Gauge.
	/// </summary>
	public class C1GaugeSingleLabel : C1GaugeDecorator
	{
		/// <summary>
		/// NaN means no explicit angle, so the radial render places the label from the value or
		/// from the layout's off angle instead.
		/// </summary>
		private double angle = double.NaN;
		private double position = double.NaN;
		/// <summary>
		/// NaN means the label has no fixed value; with a non-negative pointerIndex the value is
		/// then read from that pointer at paint time.
		/// </summary>
		private double value = double.NaN;
		/// <summary>
		/// -1 leaves the label unbound; any index &gt;= 0 makes the render read the pointer value,
		/// but only while the value field is NaN.
		/// </summary>
		private int pointerIndex = -1;
		/// <summary>
		/// -1 keeps the label out of value sequencing; 0 and above select which outer value list of
		/// the owner's paint info the label's value is checked against.
		/// </summary>
		private int sequenceNo = -1;
		/// <summary>
		/// The displayed number is value * valueFactor + valueOffset, so the defaults 1.0 and 0.0
		/// show the raw value.
		/// </summary>
		private double valueFactor = 1.0;
		private string text = string.Empty;
		/// <summary>
		/// NaN keeps the font's own size; a set value is a logical size that the render multiplies
		/// by the layout scale (radial) or track length (linear).
		/// </summary>
		private double fontSize = double.NaN;
		private double textAngle = 0.0;
		private C1GaugeAlignment orthogonalAlignment = C1GaugeAlignment.Center;
		private double orthogonalOffset = 0.0;
		/// <summary>
		/// A non-empty name makes GetCommonFont supply color, font and font size, so the label's
		/// own Color, Font and FontSize are ignored while drawing.
		/// </summary>
		private string commonFontName = string.Empty;
		private Color color = Color.Empty;
		private Font font = null;
		private string format = string.Empty;
		private bool immediateUpdate = false;
		private double valueOffset = 0.0;
		private bool isRotated = false;
		private bool allowFlip = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeSingleLabel"/> class.
		/// </summary>
		public C1GaugeSingleLabel()
		{
		}

		/// <summary>
		/// Element name used for this decorator in the gauge XML.
		/// </summary>
		internal override string GetXmlNodeName()
		{
			return "singleLabel";
		}

		/// <summary>
		/// Every attribute is read with its default as fallback, so a missing attribute resets the
		/// property rather than keeping the current value; loading therefore replaces the whole
		/// label state. Values go through the setters, so each change calls NotifyOwner and the
		/// setters' range checks apply.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			this.Angle = GaugeXmlHelper.ReadDoubleAttribute(node, "angle", double.NaN);
			this.Position = GaugeXmlHelper.ReadDoubleAttribute(node, "position", double.NaN);
			this.Value = GaugeXmlHelper.ReadDoubleAttribute(node, "value", double.NaN);
			this.PointerIndex = GaugeXmlHelper.ReadIntAttribute(node, "pointerIndex", -1);
			this.ImmediateUpdate = GaugeXmlHelper.ReadBoolAttribute(node, "immediateUpdate", false);
			this.ValueFactor = GaugeXmlHelper.ReadDoubleAttribute(node, "valueFactor", 1.0);
			this.ValueOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "valueOffset", 0.0);
			this.SequenceNo = GaugeXmlHelper.ReadIntAttribute(node, "sequenceNo", -1);
			this.Format = GaugeXmlHelper.ReadStringAttribute(node, "format", string.Empty);
			this.Text = GaugeXmlHelper.ReadStringAttribute(node, "text", string.Empty);
			this.CommonFontName = GaugeXmlHelper.ReadStringAttribute(node, "commonFontName", string.Empty);

			// An absent or empty color attribute resets to Color.Empty, which the render later
			// replaces with the container's fore color.
			string attrStr = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (attrStr.Length > 0)
				this.Color = GaugeUtils.StringToColor(attrStr);
			else
				this.ResetColor();

			attrStr = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
			if (attrStr.Length > 0)
			{
				// The Font converter with the invariant culture matches the conversion in
				// SaveAttributes, so font strings survive a round trip regardless of the current
				// culture.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				this.Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, attrStr);
			}
			else
				this.Font = null;

			this.FontSize = GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);

			this.TextAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "textAngle", 0.0);
			// Enum.Parse takes the enum member name as written by SaveAttributes and throws on an
			// unknown name.
			attrStr = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			if (attrStr.Length > 0)
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), attrStr);
			else
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			this.OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0.0);
			this.IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", false);
			this.AllowFlip = GaugeXmlHelper.ReadBoolAttribute(node, "allowFlip", false);
		}

		/// <summary>
		/// Writes the same attribute set LoadAttributes reads. Angle, position, color, isRotated
		/// and allowFlip are written only when their ShouldSerialize checks pass, and
		/// orthogonalAlignment only when it is not Center; the rest go through the helper together
		/// with their default.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// Angle is written only under a radial owner and Position only under a linear one, so
			// the value meaningless for the current gauge type is dropped and reloads as NaN.
			if (this.ShouldSerializeAngle())
				writer.WriteAttributeString("angle", this.Angle.ToString(CultureInfo.InvariantCulture));
			if (this.ShouldSerializePosition())
				writer.WriteAttributeString("position", this.Position.ToString(CultureInfo.InvariantCulture));

			GaugeXmlHelper.WriteDoubleAttribute(writer, "value", this.Value, double.NaN);
			GaugeXmlHelper.WriteIntAttribute(writer, "pointerIndex", this.PointerIndex, -1);
			GaugeXmlHelper.WriteBoolAttribute(writer, "immediateUpdate", this.ImmediateUpdate, false);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "valueFactor", this.ValueFactor, 1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "valueOffset", this.ValueOffset, 0.0);
			GaugeXmlHelper.WriteIntAttribute(writer, "sequenceNo", this.SequenceNo, -1);
			GaugeXmlHelper.WriteStringAttribute(writer, "format", this.Format, string.Empty);
			GaugeXmlHelper.WriteStringAttribute(writer, "text", this.Text, string.Empty);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonFontName", this.CommonFontName, string.Empty);

			if (this.ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
			// A null font writes no attribute, which LoadAttributes reads back as null.
			if (this.Font != null)
			{
				string attrStr = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null,
					CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", attrStr);
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", this.FontSize, double.NaN);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "textAngle", this.TextAngle, 0.0);
			// Center is the value LoadAttributes assumes when the attribute is missing, so it is
			// never written.
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", this.OrthogonalOffset, 0.0);
			if (this.ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			if (this.ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", this.AllowFlip.ToString());
		}

		/// <summary>
		/// Reads only the appearance and placement attributes; value, pointer binding, immediate
		/// update, factor, offset and sequence number are left untouched. Missing attributes still
		/// reset to their defaults.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			this.Angle = GaugeXmlHelper.ReadDoubleAttribute(node, "angle", double.NaN);
			this.Position = GaugeXmlHelper.ReadDoubleAttribute(node, "position", double.NaN);
			this.Format = GaugeXmlHelper.ReadStringAttribute(node, "format", string.Empty);
			this.Text = GaugeXmlHelper.ReadStringAttribute(node, "text", string.Empty);
			this.CommonFontName = GaugeXmlHelper.ReadStringAttribute(node, "commonFontName", string.Empty);

			string attrStr = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (attrStr.Length > 0)
				this.Color = GaugeUtils.StringToColor(attrStr);
			else
				this.ResetColor();

			attrStr = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
			if (attrStr.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				this.Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, attrStr);
			}
			else
				this.Font = null;

			this.FontSize = GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);

			this.TextAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "textAngle", 0.0);
			attrStr = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			if (attrStr.Length > 0)
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), attrStr);
			else
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			this.OrthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0.0);
			this.IsRotated = GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", false);
			this.AllowFlip = GaugeXmlHelper.ReadBoolAttribute(node, "allowFlip", false);
		}

		/// <summary>
		/// Counterpart of LoadViewAttributes, writing the same subset with the same conditions as
		/// SaveAttributes.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			if (this.ShouldSerializeAngle())
				writer.WriteAttributeString("angle", this.Angle.ToString(CultureInfo.InvariantCulture));
			if (this.ShouldSerializePosition())
				writer.WriteAttributeString("position", this.Position.ToString(CultureInfo.InvariantCulture));
			GaugeXmlHelper.WriteStringAttribute(writer, "format", this.Format, string.Empty);
			GaugeXmlHelper.WriteStringAttribute(writer, "text", this.Text, string.Empty);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonFontName", this.CommonFontName, string.Empty);
			if (this.ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(this.Color));
			if (this.Font != null)
			{
				string attrStr = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null,
					CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", attrStr);
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", this.FontSize, double.NaN);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "textAngle", this.TextAngle, 0.0);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", this.OrthogonalOffset, 0.0);
			if (this.ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			if (this.ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", this.AllowFlip.ToString());
		}

		/// <summary>
		/// Creates a blank label of this type to be filled by CopySettingsFrom.
		/// </summary>
		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeSingleLabel();
		}

		/// <summary>
		/// Copies fields directly instead of through the setters, so no NotifyOwner call is made
		/// and the setters' range checks are not rerun.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d) 
		{
			base.CopySettingsFrom(d);
			// The cast throws InvalidCastException when the source is a different decorator type.
			C1GaugeSingleLabel src = (C1GaugeSingleLabel)d;
			this.angle = src.angle;
			this.position = src.position;
			this.value = src.value;
			this.pointerIndex = src.pointerIndex;
			this.immediateUpdate = src.immediateUpdate;
			this.valueFactor = src.valueFactor;
			this.valueOffset = src.valueOffset;
			this.sequenceNo = src.sequenceNo;
			this.format = src.format;
			this.text = src.text;
			this.commonFontName = src.commonFontName;
			this.color = src.color;
			// Font is a reference type, so both labels end up sharing the same Font instance.
			this.font = src.font;
			this.fontSize = src.fontSize;
			this.textAngle = src.textAngle;
			this.orthogonalAlignment = src.orthogonalAlignment;
			this.orthogonalOffset = src.orthogonalOffset;
			this.isRotated = src.isRotated;
			this.allowFlip = src.allowFlip;
		}
		
		/// <summary>
		/// Hides properties that have no effect: Color, Font and FontSize while a common font name
		/// is set; Angle, AllowFlip and IsRotated on linear gauges; Position on radial gauges. Any
		/// other name defers to the base class.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (this.commonFontName.Length > 0 && (name == "Color" || name == "Font" || name == "FontSize"))
				return false;
			if ((name == "Angle" || name == "AllowFlip" || name == "IsRotated") && this.Owner is C1LinearGauge)
				return false;
			if (name == "Position" && this.Owner is C1RadialGauge)
				return false;
			return base.IsPropertyBrowsable(name);
		}

		/// <summary>
		/// Specifies the angle relative to the Gauge pointer origin where the label should appear
		/// (for radial Gauges only).
		/// </summary>
		[C1Description("C1GaugeSingleLabel.Angle", "Specifies the angle relative to the Gauge pointer origin where the label should appear (for radial Gauges only).")]
		[C1Category("Behavior")]
		public double Angle
		{
			get { return this.angle; }
			set
			{
				// NaN never equals itself, so assigning NaN while the angle is already NaN still
				// passes this test and calls NotifyOwner again; the same holds for Position, Value
				// and FontSize.
				if (this.angle != value)
				{
					this.angle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Angle"/> property should be serialized at run time.
		/// </summary>
		protected bool ShouldSerializeAngle()
		{
			// True only for a non-NaN angle under a radial owner; SaveAttributes and
			// SaveViewAttributes use this to decide whether to write the angle.
			return !double.IsNaN(this.Angle) && this.Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="Angle"/> property to its default value.
		/// </summary>
		protected void ResetAngle()
		{
			this.Angle = double.NaN;
		}

		/// <summary>
		/// Specifies the fraction-based position where this label should appear
		/// (for linear Gauges only).  Set it to NaN to ignore.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.Position", "Specifies the fraction-based position where this label should appear (for linear Gauges only).")]
		[C1Category("Behavior")]
		public double Position
		{
			get { return this.position; }
			set
			{
				if (this.position != value)
				{
					this.position = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Position" /> property should be serialized at run time.
		/// </summary>
		protected bool ShouldSerializePosition()
		{
			// True only for a non-NaN position under a linear owner.
			return ! double.IsNaN(this.Position) && this.Owner is C1LinearGauge;
		}

		/// <summary>
		/// Resets the <see cref="Position"/> property to its default value.
		/// </summary>
		protected void ResetPosition()
		{
			this.Position = double.NaN;
		}

		/// <summary>
		/// Specifies the value associated with this label.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.Value", "Specifies the value associated with this label.")]
		[C1Category("Behavior")]
		[DefaultValue(double.NaN)]
		public double Value
		{
			get { return this.value; }
			set
			{
				if (this.value != value)
				{
					this.value = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Index of a Pointer that gives the value for this label
		/// (large index binds to the main Pointer).
		/// </summary>
		/// <seealso cref="IsBound"/>
		[C1Description("C1GaugeSingleLabel.PointerIndex", "Index of a Pointer that gives the value for this label (large index binds to the main Pointer).")]
		[C1Category("Behavior")]
		[DefaultValue(-1)]
		public int PointerIndex
		{
			get { return this.pointerIndex; }
			set
			{
				if (this.pointerIndex != value)
				{
					this.pointerIndex = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the bound label should ignore the Pointer's sweep time.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.ImmediateUpdate", "Indicates whether the bound label should ignore the Pointer's sweep time.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool ImmediateUpdate
		{
			get { return this.immediateUpdate; }
			set
			{
				if (this.immediateUpdate != value)
				{
					this.immediateUpdate = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Allows to increase or decrease the displayed value by the specified multiplier.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.ValueFactor", "Allows to increase or decrease the displayed value by the specified multiplier.")]
		[C1Category("Behavior")]
		[DefaultValue(1.0)]
		public double ValueFactor
		{
			get { return this.valueFactor; }
			set
			{
				// NaN is rejected and leaves the old factor in place, so the displayed value never
				// becomes NaN through the factor.
				if (this.valueFactor != value && ! double.IsNaN(value))
				{
					this.valueFactor = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Allows to increase or decrease the displayed value by adding the specified amount.
		/// This offset is applied after the <see cref="ValueFactor"/>.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.ValueOffset", "Allows to increase or decrease the displayed value by adding the specified amount.")]
		[C1Category("Behavior")]
		[DefaultValue(0.0)]
		public double ValueOffset
		{
			get { return this.valueOffset; }
			set
			{
				if (this.valueOffset != value && ! double.IsNaN(value))
				{
					this.valueOffset = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the sequence number (set to -1 to ignore the order of this label).
		/// </summary>
		[C1Description("C1GaugeSingleLabel.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this label).")]
		[C1Category("Behavior")]
		[DefaultValue(-1)]
		public int SequenceNo
		{
			get { return this.sequenceNo; }
			set
			{
				// Values below -1 are ignored; -1 switches sequencing off and 0 or more selects a
				// sequence list.
				if (this.sequenceNo != value && value >= -1)
				{
					this.sequenceNo = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Standard or custom numeric format string for the label.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[C1Description("C1GaugeSingleLabel.Format", "Standard or custom numeric format string for the label.")]
		[C1Category("Appearance")]
		public string Format
		{
			get { return this.format; }
			set
			{
				// Null is stored as an empty string so the Length checks in the render never meet
				// null; Text and CommonFontName do the same.
				if (value == null) value = string.Empty;
				if (this.format != value)
				{
					this.format = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// The text displayed in this label.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
		[C1Description("C1GaugeSingleLabel.Text", "The text displayed in this label.")]
		[C1Category("Appearance")]
		public string Text
		{
			get { return this.text; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.text != value)
				{
					this.text = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the name of the font and color template.  The
		/// <b>CommonFontName</b> is looked up in the common fonts of the owner Gauge
		/// first, then in the common fonts of the container.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1GaugeSingleLabel.CommonFontName", "Specifies the name of the font and color template.")]
		[C1Category("Appearance")]
		[Editor(typeof(CommonFontNameEditor), typeof(UITypeEditor))]
		public string CommonFontName
		{
			get { return this.commonFontName; }
			set
			{
				if (value == null) value = string.Empty;
				if (this.commonFontName != value)
				{
					this.commonFontName = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the <see cref="Color"/> used to display
		/// text label.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.Color", "Specifies the Color used to display text label.")]
		[C1Category("Appearance")]
		public Color Color
		{
			get { return this.color; }
			set
			{
				if (this.color != value)
				{
					this.color = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Color"/> property should be serialized
		/// at run time.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			// Color.Empty is the unset state; the render replaces it with the container's fore
			// color.
			return this.Color != Color.Empty;
		}

		/// <summary>
		/// Resets the <see cref="Color"/> property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Specifies the <see cref="Font"/> used to display
		/// text label.
		/// </summary>
		[Localizable(true)]
		[DefaultValue((string)null)]
		[C1Description("C1GaugeSingleLabel.Font", "Specifies the font used to display text label.")]
		[C1Category("Appearance")]
		public Font Font
		{
			get { return this.font; }
			set
			{
				if (this.font != value)
				{
					this.font = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Logical value representing the scalable font size.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Description("C1GaugeSingleLabel.FontSize", "Logical value representing the scalable font size.")]
		[C1Category("Appearance")]
		public double FontSize
		{
			get { return this.fontSize; }
			set
			{
				if (this.fontSize != value)
				{
					// Only NaN (use the font's own size) or a positive size is accepted; zero and
					// negative values are ignored.
					if (double.IsNaN(value) || value > 0.0)
					{
						this.fontSize = value;
						NotifyOwner();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the angle (in degrees) to rotate the label text.
		/// </summary>
		/// <remarks>
		/// The rotation is done after evaluating the <see cref="C1GaugeDecorator.Alignment"/> and
		/// <see cref="OrthogonalAlignment"/> positions.
		/// </remarks>
		[C1Description("C1GaugeSingleLabel.TextAngle", "Specifies the angle (in degrees) to rotate the label text.")]
		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double TextAngle
		{
			get { return this.textAngle; }
			set
			{
				if (this.textAngle != value && ! double.IsNaN(value))
				{
					this.textAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the orthogonal alignment of the text label.
		/// </summary>
		[DefaultValue(C1GaugeAlignment.Center)]
		[C1Description("C1GaugeSingleLabel.OrthogonalAlignment", "Specifies the orthogonal alignment of the text label.")]
		[C1Category("Layout")]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get { return this.orthogonalAlignment; }
			set
			{
				if (this.orthogonalAlignment != value)
				{
					this.orthogonalAlignment = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Specifies the logical orthogonal offset of the text label and is applied
		/// before the <see cref="TextAngle"/> rotation.
		/// </summary>
		[C1Description("C1GaugeSingleLabel.OrthogonalOffset", "Specifies the logical orthogonal offset of the text label.")]
		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double OrthogonalOffset
		{
			get { return this.orthogonalOffset; }
			set
			{
				if (this.orthogonalOffset != value && ! double.IsNaN(value))
				{
					this.orthogonalOffset = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the label should be rotated depending on its <see cref="Angle"/>
		/// and the orientation of the Gauge (for radial Gauges only).
		/// </summary>
		[C1Description("C1GaugeSingleLabel.IsRotated", "Indicates whether the label should be rotated depending on its angle (for radial Gauges only).")]
		[C1Category("Layout")]
		public bool IsRotated
		{
			get { return this.isRotated; }
			set
			{
				if (this.isRotated != value)
				{
					this.isRotated = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="IsRotated"/> property should be serialized
		/// at run time.
		/// </summary>
		protected bool ShouldSerializeIsRotated()
		{
			return this.IsRotated && this.Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="IsRotated"/> property to its default value.
		/// </summary>
		protected void ResetIsRotated()
		{
			this.IsRotated = false;
		}

		/// <summary>
		/// Indicates whether the label should be flipped if it appears inverted
		/// (for radial Gauges only).
		/// </summary>
		[C1Description("C1GaugeSingleLabel.AllowFlip", "Indicates whether the label should be flipped if it appears inverted (for radial Gauges only).")]
		[C1Category("Layout")]
		public bool AllowFlip
		{
			get { return this.allowFlip; }
			set
			{
				if (this.allowFlip != value)
				{
					this.allowFlip = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="AllowFlip"/> property should be serialized
		/// at run time.
		/// </summary>
		protected bool ShouldSerializeAllowFlip()
		{
			// Like IsRotated, AllowFlip is written only when set and under a radial owner.
			return this.AllowFlip && this.Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="AllowFlip"/> property to its default value.
		/// </summary>
		protected void ResetAllowFlip()
		{
			this.AllowFlip = false;
		}

		/// <summary>
		/// Default location used for this decorator type, in the same logical units as Location.
		/// </summary>
		internal override double DefaultLocation
		{
			get { return 65; }
		}

		/// <summary>
		/// Sets clipping for the owner, dispatches to the overload that matches the owner type,
		/// then adds any hit region, cut down to the current clip, to the painter. An owner that is
		/// neither radial nor linear draws nothing but still has its clip restored.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer2 gaugeControl = this.Owner.GaugeContainer;
			// Clipping is applied before either overload draws, and RestoreClip at the end undoes
			// it even when the overload returned early.
			gaugeControl.ApplyClipping(g, (IShapeRenderer)this.Owner, null, this.Clippings);

			HitRegion newRegion = null; // for hit testing
			if (this.Owner is C1RadialGauge)
				Render(g, (RadialLayout)this.Owner.PaintInfo, shadow, ref newRegion);
			else if (this.Owner is C1LinearGauge)
				Render(g, (LinearLayout)this.Owner.PaintInfo, shadow, ref newRegion);
			
			// newRegion stays null for shadow passes, for labels with no text, and when GetHost
			// returns false, so those cases add nothing for hit testing.
			if (newRegion != null)
			{
				newRegion.Intersect(g.Clip);
				gaugeControl.Painter().AddItem(newRegion);
			}
			gaugeControl.RestoreClip(g);
		}

		/// <summary>
		/// The label counts as bound when it has a pointer index and no fixed value; a fixed value
		/// takes priority over the pointer.
		/// </summary>
		internal override bool IsBound()
		{
			if (this.PointerIndex >= 0 && double.IsNaN(this.Value)) return true;
			return base.IsBound();
		}

		internal override bool ShouldIgnoreSweepTime()
		{
			return this.ImmediateUpdate;
		}

		/// <summary>
		/// The label takes part in a sequence only with a sequence number and some value source,
		/// either a fixed value or a pointer.
		/// </summary>
		internal override bool IsInSequence()
		{
			return this.SequenceNo >= 0 && (!double.IsNaN(this.Value) || this.PointerIndex >= 0);
		}

		/// <summary>
		/// Resolves the value the same way the render overloads do and offers it to the sequence's
		/// outer value list, so labels can be counted before drawing. A NaN value is not added.
		/// </summary>
		internal override void CountValues()
		{
			if (this.SequenceNo >= 0)
			{
				double v = this.Value;
				if (this.PointerIndex >= 0 && double.IsNaN(v))
					v = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);
				if (! double.IsNaN(v))
					this.AddIfDistinct(this.Owner.PaintInfo.GetOuterValues(this.SequenceNo), v);
			}
		}

		/// <summary>
		/// Radial drawing. The value comes from Value or the bound pointer; the text comes from
		/// Text or from formatting value * ValueFactor + ValueOffset, and FormatLabel handlers may
		/// replace it. The label is then placed on a circle around the layout centre at radius
		/// Location * scale + AlignmentOffset, with an angle from Angle, the value, or the off
		/// angle. IsRotated and TextAngle choose one of four drawing modes.
		/// </summary>
		private void Render(Graphics g, RadialLayout info, bool shadow, ref HitRegion newRegion)
		{
			double v = this.Value;
			if (this.PointerIndex >= 0 && double.IsNaN(v))
				v = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);

			// When AddIfDistinct refuses the value for this sequence's list, the label is skipped;
			// labels without a sequence or a value are always drawn.
			if (this.SequenceNo >= 0 && ! double.IsNaN(v) &&
				! this.AddIfDistinct(this.Owner.PaintInfo.GetOuterValues(this.SequenceNo), v))
				return;

			double actualValue;
			string text = this.Text;
			if (double.IsNaN(v))
				actualValue = v;
			else
			{
				// For example v = 40, ValueFactor 2 and ValueOffset 5 give 85, which is both
				// reported to FormatLabel and formatted when Text is empty.
				actualValue = v * this.ValueFactor + this.ValueOffset;
				if (text.Length == 0)
				{
					string f = this.Format;
					// An empty Format falls back to GaugeConstants.GaugeTag as the numeric format
					// string.
					if (f.Length == 0) f = GaugeConstants.GaugeTag;
					text = actualValue.ToString(f, CultureInfo.CurrentCulture);
				}
			}

			// FormatLabel receives the raw value, the scaled value and the proposed text; a NaN
			// value still raises the event, so a handler can supply text for an unbound label.
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			e.SetValues(v, actualValue, text);
			this.Owner.RaiseFormatLabel(e);

			text = e.Text;
			// An empty final text draws nothing and creates no hit region.
			if (text.Length == 0) return;

			// Determine the radial angle and offset.
			double outAngle = this.Angle;
			// An explicit Angle is measured from the pointer origin, so 270 is added to turn it
			// into the drawing angle; otherwise the value's fraction of the scale maps onto the
			// sweep, for example fraction 0.5, sweep 270 and start 135 give 270.
			if (!double.IsNaN(outAngle))
				outAngle += 270;
			else if (!double.IsNaN(v))
				outAngle = this.Owner.ToFraction(v) * info.sweepAngle + info.startAngle;
			else
			{
				// With neither angle nor value, the layout's off angle is used, and a NaN off
				// angle skips the label.
				outAngle = info.offAngle;
				if (double.IsNaN(outAngle)) return;
			}
			
			// outValue is the radius from the centre; AlignmentOffset is added after scaling
			// Location.
			double outValue = this.Location * info.scale + this.AlignmentOffset;

			// A resolved common font supplies all three of color, font size and font, even when
			// some of them are unset there.
			CommonFont common = this.GetCommonFont();
			Color color;
			double fontSize;
			Font font;
			if (common != null)
			{
				color = common.Color;
				fontSize = common.FontSize;
				font = common.Font;
			}
			else
			{
				color = this.Color;
				fontSize = this.FontSize;
				font = this.Font;
			}

			// With no font from the label or template, the container's font is used.
			if (font == null) font = this.Owner.GaugeContainer.OwnerFont();
			// A set font size builds a new pixel-sized font scaled by the layout; only this
			// created font is disposed later, which is why every dispose below is guarded by the
			// same NaN test.
			if (! double.IsNaN(fontSize)) font = new Font(font.FontFamily,
				(float)(fontSize * info.scale), font.Style, GraphicsUnit.Pixel,
				font.GdiCharSet, font.GdiVerticalFont);
			// Fonts below 0.1 units are too small to draw; the label is skipped and a font created
			// here is released first.
			if (font.Size < 0.1f)
			{
				if (! double.IsNaN(fontSize)) font.Dispose();
				return;
			}

			SolidBrush brush = null;
			// Shadow passes use the shadow color and skip the value colors.
			if (shadow)
				brush = new SolidBrush(this.Shadow.ColorInt);
			else
			{
				// Calculate the color based on the value.
				if (! double.IsNaN(v))
				{
					ValueColorCollection col;
					C1GaugeValueColorFalloff falloff = this.GetEffectiveValueColors(out col);
					
					List<C1GaugeValueColor> vcols = col.GetSortedColors(this);
					// Walks the colors sorted by InnerValue to find the entry at or below v (o)
					// and the next one (c). With entries at 0 and 50 and v = 25, o is the first, c
					// the second and factor = 1/50, so the mix point is (25 - 0) / 50 = 0.5.
					if (vcols.Count > 0)
					{
						int n = 0;
						C1GaugeValueColor o = vcols[0];
						C1GaugeValueColor c = o;
						GaugeColor l = new GaugeColor(o.ColorIntFore, 0);
						GaugeColor lc = l;
						double factor = 0.0;
						// A value below the first InnerValue leaves factor at 0, so the first
						// color is used as a solid fill.
						if (v >= c.InnerValue)
						{
							do
							{
								++n;
								o = c;
								l = lc;
								if (n >= vcols.Count) break;
								c = vcols[n];
								lc = new GaugeColor(c.ColorIntFore, 0);
							}
							while (v >= c.InnerValue);

							// When v passes the last entry the loop breaks with c equal to o,
							// factor becomes 0 and the last color is used solid; equal InnerValues
							// also leave factor at 0.
							factor = c.InnerValue - o.InnerValue;
							if (factor != 0) factor = 1.0 / factor;
						}

						// Without falloff, or with no next color, the lower entry's fore color is
						// used as is.
						if (falloff == C1GaugeValueColorFalloff.None || factor == 0)
							brush = new SolidBrush(o.ColorIntFore);
						else
						{
							// Blends from the lower color toward the next one by the fraction of
							// the way v lies between their inner values, using the falloff mode.
							n = l.MixUnpremultipliedWithFalloff((float)((v - o.InnerValue) * factor), lc, falloff);
							brush = new SolidBrush(Color.FromArgb(n));
						}
					}
				}

				if (brush == null)
				{
					// With no value colors, or a NaN value, the label color is used, falling back
					// to the container's fore color when empty.
					if (color.IsEmpty) color = this.Owner.GaugeContainer.OwnerForeColor();
					brush = new SolidBrush(color);
				}
			}

			// Determine the alignment
			C1GaugeAlignment alignment = this.Alignment;
			C1GaugeAlignment oa = this.OrthogonalAlignment;
			
			// The orthogonal offset is scaled by the layout scale and negated on a negative sweep
			// so it moves in the sweep direction; negated also mirrors the In/Out choices below.
			double offset = this.OrthogonalOffset * info.scale;
			bool negated = false;
			if (info.sweepAngle < 0)
			{
				offset = -offset;
				negated = true;
			}
			
			// Normalized so the exact tests for 0, 90, 180 and 270 below match any equivalent
			// angle.
			double angle = GaugeUtils.NormalizeAngle(this.TextAngle);
			
			double x0 = info.centerX;
			double y0 = info.centerY;
			if (shadow)
			{
				x0 += this.Shadow.OffsetXInt;
				y0 += this.Shadow.OffsetYInt;
			}
			// The text is centred by default: ox and oy start at minus half the measured width and
			// height.
			SizeF tsize = g.MeasureString(text, font);
			float ox = -tsize.Width * 0.5f;
			float oy = -tsize.Height * 0.5f;
			// Non-rotated mode: the anchor point is computed on the circle and the text stays
			// upright unless TextAngle is set.
			if (! this.IsRotated)
			{
				// Math.Cos and Math.Sin need radians, while the rotated modes keep outAngle in
				// degrees for RotateTransform.
				outAngle *= Math.PI / 180.0;
				if (offset != 0)
				{
					// The orthogonal offset acts as a tangential shift: for radius 100 and offset
					// 10 the angle grows by atan2(10, 100), about 0.0997 rad, and the radius
					// becomes sqrt(10100), about 100.5.
					outAngle += Math.Atan2(offset, outValue);
					outValue = Math.Sqrt(outValue * outValue + offset * offset);
				}

				double radX = Math.Cos(outAngle) * outValue + x0;
				double radY = Math.Sin(outAngle) * outValue + y0;
			
				// In the upright modes OrthogonalAlignment moves the text horizontally and
				// Alignment moves it vertically; Out puts the anchor at the left edge and In at
				// the right, swapped when the sweep is negated.
				if (oa == C1GaugeAlignment.Out)		// align to the outside perimeter
					ox = negated ? -tsize.Width : 0;
				else if (oa == C1GaugeAlignment.In)
					ox = negated ? 0 : -tsize.Width;
			
				if (alignment == C1GaugeAlignment.Out)
					oy = -tsize.Height;
				else if (alignment == C1GaugeAlignment.In)
					oy = 0;
				
				// Check if the text should be rotated at all angles
				if (angle == 0)
					g.DrawString(text, font, brush, (float)(radX + ox), (float)(radY + oy));
				else
				{
					// Rotation is about the anchor point, so the text turns in place around the
					// same offsets used for the upright case.
					g.TranslateTransform((float)radX, (float)radY);
					g.RotateTransform((float)angle);
					g.DrawString(text, font, brush, ox, oy);
					// ResetTransform clears the whole Graphics transform, not only the translation
					// and rotation added here.
					g.ResetTransform();
				}
				
				// The hit region reuses the same translation, rotation and rectangle as the drawn
				// text so clicks match what was drawn.
				if (! shadow && this.GetHost())
				{
					using (Matrix hitMatrix = new Matrix())
					{
						hitMatrix.Translate((float)radX, (float)radY);
						hitMatrix.Rotate((float)angle);
						using (Region hitRegion = new Region(new RectangleF(ox, oy, tsize.Width, tsize.Height)))
						{
							hitRegion.Transform(hitMatrix);
							newRegion = new HitRegion(this);
							newRegion.Union(hitRegion);
						}
					}
				}
			}
			else
			{
				// Check whether the text should be rotated.
				if (angle == 0 || angle == 180)
				{
					double textX = ox;
					double textY;
					// Adding 90 turns the radial angle into a tangent direction, so the rotated
					// frame has the radius pointing up and the text runs along the circle.
					outAngle = GaugeUtils.NormalizeAngle(outAngle + 90);
					
					// Check whether to align the text on the other side of the pivot.
					if ((angle == 0 && this.AllowFlip && outAngle > 90 && outAngle < 270) ||
						(angle == 180 && (! this.AllowFlip || outAngle >= 90 && outAngle <= 270)))
					{
						// Flipping by 180 keeps the text upright: TextAngle 0 flips on the lower
						// half only when AllowFlip is set, and TextAngle 180 flips unless
						// AllowFlip is set and the text is outside 90..270.
						outAngle = GaugeUtils.NormalizeAngle(outAngle - 180);
					
						if (alignment == C1GaugeAlignment.Out) // align to the outside perimeter
							textY = outValue;
						else if (alignment == C1GaugeAlignment.In)
							textY = outValue - tsize.Height;
						else	// center
							textY = outValue + oy;

						if (oa == C1GaugeAlignment.Out)
							textX = negated ? 0 : -tsize.Width;
						else if (oa == C1GaugeAlignment.In)
							textX = negated ? -tsize.Width : 0;
						textX -= offset;
					}
					else
					{
						// Unflipped text sits above the centre in the rotated frame, at -outValue,
						// with In and Out choosing which edge touches that radius.
						if (alignment == C1GaugeAlignment.Out)
							textY = -outValue - tsize.Height;
						else if (alignment == C1GaugeAlignment.In)
							textY = -outValue;
						else	// center
							textY = -outValue + oy;

						if (oa == C1GaugeAlignment.Out)
							textX = negated ? -tsize.Width : 0;
						else if (oa == C1GaugeAlignment.In)
							textX = negated ? 0 : -tsize.Width;
						textX += offset;
					}

					// The frame is rotated around the gauge centre rather than the anchor point,
					// so the text position comes from textX and textY.
					g.TranslateTransform((float)x0, (float)y0);
					g.RotateTransform((float)outAngle);
					g.DrawString(text, font, brush, (float)textX, (float)textY);
					g.ResetTransform();

					if (! shadow && this.GetHost())
					{
						using (Matrix hitMatrix = new Matrix())
						{
							hitMatrix.Translate((float)x0, (float)y0);
							hitMatrix.Rotate((float)outAngle);
							using (Region hitRegion = new Region(new RectangleF(
								(float)textX, (float)textY, tsize.Width, tsize.Height)))
							{
								hitRegion.Transform(hitMatrix);
								newRegion = new HitRegion(this);
								newRegion.Union(hitRegion);
							}
						}
					}
				}
				else if (angle == 90 || angle == 270)
				{
					double textY = oy;
					double textX;
					// Adding 180 makes the text run along the radius; the same flip rules apply,
					// with the radial distance now on the x axis.
					outAngle = GaugeUtils.NormalizeAngle(outAngle + 180);
					
					// Check whether to align the text on the other side of the pivot.
					if ((angle == 90 && this.AllowFlip && outAngle > 90 && outAngle < 270) ||
						(angle == 270 && (! this.AllowFlip || outAngle >= 90 && outAngle <= 270)))
					{
						outAngle = GaugeUtils.NormalizeAngle(outAngle - 180);

						if (alignment == C1GaugeAlignment.Out) // align to the outside perimeter
							textX = outValue;
						else if (alignment == C1GaugeAlignment.In)
							textX = outValue - tsize.Width;
						else	// center
							textX = outValue + ox;

						if (oa == C1GaugeAlignment.Out)
							textY = negated ? -tsize.Height : 0;
						else if (oa == C1GaugeAlignment.In)
							textY = negated ? 0 : -tsize.Height;
						textY += offset;
					}
					else
					{
						// Unflipped, the text lies on the negative x side at -outValue, and the
						// orthogonal offset moves it along y.
						if (alignment == C1GaugeAlignment.Out)
							textX = -outValue - tsize.Width;
						else if (alignment == C1GaugeAlignment.In)
							textX = -outValue;
						else	// center
							textX = -outValue + ox;

						if (oa == C1GaugeAlignment.Out)
							textY = negated ? 0 : -tsize.Height;
						else if (oa == C1GaugeAlignment.In)
							textY = negated ? -tsize.Height : 0;
						textY -= offset;
					}

					g.TranslateTransform((float)x0, (float)y0);
					g.RotateTransform((float)outAngle);
					g.DrawString(text, font, brush, (float)textX, (float)textY);
					g.ResetTransform();

					if (! shadow && this.GetHost())
					{
						using (Matrix hitMatrix = new Matrix())
						{
							hitMatrix.Translate((float)x0, (float)y0);
							hitMatrix.Rotate((float)outAngle);
							using (Region hitRegion = new Region(new RectangleF(
								(float)textX, (float)textY, tsize.Width, tsize.Height)))
							{
								hitRegion.Transform(hitMatrix);
								newRegion = new HitRegion(this);
								newRegion.Union(hitRegion);
							}
						}
					}
				}
				else	// arbitrary angle
				{
					// Arbitrary angles: the text rotation ra combines the position angle,
					// TextAngle and the 90-degree tangent turn.
					double ra = GaugeUtils.NormalizeAngle(outAngle + angle + 90);
					// When this would leave the text upside down and AllowFlip is set, the text is
					// turned 180 degrees; because its local axes then point the other way, In and
					// Out are swapped for both alignments.
					if (this.AllowFlip && ra > 90 && ra < 270)
					{
						ra = GaugeUtils.NormalizeAngle(ra + 180);
						
						// Swap the aligments
						if (alignment == C1GaugeAlignment.Out)
							alignment = C1GaugeAlignment.In;
						else if (alignment == C1GaugeAlignment.In)
							alignment = C1GaugeAlignment.Out;
			
						if (oa == C1GaugeAlignment.Out)
							oa = C1GaugeAlignment.In;
						else if (oa == C1GaugeAlignment.In)
							oa = C1GaugeAlignment.Out;
					}
				
					// From here the anchor is computed exactly as in the non-rotated mode, then
					// the text is drawn rotated by ra around it.
					outAngle *= Math.PI / 180.0;
					if (offset != 0)
					{
						outAngle += Math.Atan2(offset, outValue);
						outValue = Math.Sqrt(outValue * outValue + offset * offset);
					}

					double radX = Math.Cos(outAngle) * outValue + x0;
					double radY = Math.Sin(outAngle) * outValue + y0;
				
					if (oa == C1GaugeAlignment.Out)		// align to the outside perimeter
						ox = negated ? -tsize.Width : 0;
					else if (oa == C1GaugeAlignment.In)
						ox = negated ? 0 : -tsize.Width;
				
					if (alignment == C1GaugeAlignment.Out)
						oy = -tsize.Height;
					else if (alignment == C1GaugeAlignment.In)
						oy = 0;

					g.TranslateTransform((float)radX, (float)radY);
					g.RotateTransform((float)ra);
					g.DrawString(text, font, brush, ox, oy);
					g.ResetTransform();

					if (! shadow && this.GetHost())
					{
						using (Matrix hitMatrix = new Matrix())
						{
							hitMatrix.Translate((float)radX, (float)radY);
							hitMatrix.Rotate((float)ra);
							using (Region hitRegion = new Region(new RectangleF(ox, oy, tsize.Width, tsize.Height)))
							{
								hitRegion.Transform(hitMatrix);
								newRegion = new HitRegion(this);
								newRegion.Union(hitRegion);
							}
						}
					}
				}
			}
			
			// The brush is always created here; the font only when a font size was set.
			brush.Dispose();
			if (! double.IsNaN(fontSize)) font.Dispose();
		}

		/// <summary>
		/// Linear drawing. Value and text are resolved as in the radial overload. The label lies at
		/// a point along the track (from Position, the value or the off value) and at a cross-track
		/// coordinate from Location and AlignmentOffset, mapped to x/y by the track orientation.
		/// </summary>
		private void Render(Graphics g, LinearLayout info, bool shadow, ref HitRegion newRegion)
		{
			double v = this.Value;
			if (this.PointerIndex >= 0 && double.IsNaN(v))
				v = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);
			if (this.SequenceNo >= 0 && ! double.IsNaN(v) &&
				! this.AddIfDistinct(this.Owner.PaintInfo.GetOuterValues(this.SequenceNo), v))
				return;

			double actualValue;
			string text = this.Text;
			if (double.IsNaN(v))
				actualValue = v;
			else
			{
				actualValue = v * this.ValueFactor + this.ValueOffset;
				if (text.Length == 0)
				{
					string f = this.Format;
					if (f.Length == 0) f = GaugeConstants.GaugeTag;
					text = actualValue.ToString(f, CultureInfo.CurrentCulture);
				}
			}

			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			e.SetValues(v, actualValue, text);
			this.Owner.RaiseFormatLabel(e);

			text = e.Text;
			if (text.Length == 0) return;

			// Determine the position and orthogonal offset.
			double position = this.Position;
			// Position is a fraction of the track, for example 0.25 with span 200 and start 20
			// gives 70; without it the value's fraction is used, and otherwise the off value,
			// where NaN skips the label.
			if (!double.IsNaN(position))
				position = position * info.span + info.startPosition;
			else if (! double.IsNaN(v))
				position = this.Owner.ToFraction(v) * info.span + info.startPosition;
			else
			{
				position = info.offValue;
				if (double.IsNaN(position)) return;
			}


			// The orthogonal offset is a fraction of the track length and moves the label along
			// the track, in reverse on a descending track.
			double offset = this.OrthogonalOffset * info.trackLength;
			bool negated = false;
			if (info.isDescending)
			{
				offset = -offset;
				negated = true;
			}
			position += offset;

			CommonFont common = this.GetCommonFont();
			Color color;
			double fontSize;
			Font font;
			if (common != null)
			{
				color = common.Color;
				fontSize = common.FontSize;
				font = common.Font;
			}
			else
			{
				color = this.Color;
				fontSize = this.FontSize;
				font = this.Font;
			}

			if (font == null) font = this.Owner.GaugeContainer.OwnerFont();
			// Font size here scales by track length rather than the layout scale.
			if (! double.IsNaN(fontSize)) font = new Font(font.FontFamily,
				(float)(fontSize * info.trackLength), font.Style, GraphicsUnit.Pixel,
				font.GdiCharSet, font.GdiVerticalFont);
			if (font.Size < 0.1f)
			{
				if (! double.IsNaN(fontSize)) font.Dispose();
				return;
			}

			SolidBrush brush = null;
			if (shadow)
				brush = new SolidBrush(this.Shadow.ColorInt);
			else
			{
				// Calculate the color based on the value.
				if (! double.IsNaN(v))
				{
					ValueColorCollection col;
					C1GaugeValueColorFalloff falloff = this.GetEffectiveValueColors(out col);
					
					List<C1GaugeValueColor> vcols = col.GetSortedColors(this);
					if (vcols.Count > 0)
					{
						int n = 0;
						// Same color walk as the radial overload, with c as the entry at or below
						// v and lc as the next one.
						C1GaugeValueColor c = vcols[0];
						C1GaugeValueColor lc = c;
						GaugeColor l = new GaugeColor(c.ColorIntFore, 0);
						GaugeColor ll = l;
						double factor = 0.0;
						if (v >= lc.InnerValue)
						{
							do
							{
								++n;
								c = lc;
								l = ll;
								if (n >= vcols.Count) break;
								lc = vcols[n];
								ll = new GaugeColor(lc.ColorIntFore, 0);
							}
							while (v >= lc.InnerValue);

							// factor stays 0 below the first entry or past the last, which selects
							// a solid color below.
							factor = lc.InnerValue - c.InnerValue;
							if (factor != 0) factor = 1.0 / factor;
						}
						
						if (falloff == C1GaugeValueColorFalloff.None || factor == 0)
							brush = new SolidBrush(c.ColorIntFore);
						else
						{
							n = l.MixUnpremultipliedWithFalloff((float)((v - c.InnerValue) * factor), ll, falloff);
							brush = new SolidBrush(Color.FromArgb(n));
						}
					}
				}

				if (brush == null)
				{
					if (color.IsEmpty) color = this.Owner.GaugeContainer.OwnerForeColor();
					brush = new SolidBrush(color);
				}
			}

			// Determine the angle offset and alignment.
			double angle = GaugeUtils.NormalizeAngle(this.TextAngle);
			bool negated2 = false;
			// Cross-track coordinate: AlignmentOffset, negated on a flipped layout, plus the
			// scaled Location and the layout origin; negated2 mirrors the In/Out choices for this
			// axis.
			double offset2 = this.AlignmentOffset;
			if (info.isFlipped)
			{
				offset2 = -offset2;
				negated2 = true;
			}
			offset2 += this.Location * info.scale + info.origin;

			// Determine the alignment
			C1GaugeAlignment alignment = this.Alignment;
			C1GaugeAlignment oa = this.OrthogonalAlignment;
			
			double x0 = 0;
			double y0 = 0;
			if (shadow)
			{
				x0 = this.Shadow.OffsetXInt;
				y0 = this.Shadow.OffsetYInt;
			}
			double posX, posY;
			// A vertical track puts the along-track position on y and the cross-track coordinate
			// on x.
			if (info.isVertical)
			{
				posY = position;
				posX = offset2;
			}
			else
			{
				posX = position;
				posY = offset2;
			}
			
			SizeF tsize = g.MeasureString(text, font);
			float ox = -tsize.Width * 0.5f;
			float oy = -tsize.Height * 0.5f;
			
			// Check whether the text should be rotated.
			if (angle == 0 || angle == 180)
			{
				// For 0 and 180 the anchor point itself is shifted by half the text size so the
				// centred text touches it with the chosen edge; for example Out on an ascending
				// vertical track moves posY by +height/2.
				if (info.isVertical)
				{
					if (oa == C1GaugeAlignment.Out)
						posY = (negated ? posY + oy : posY - oy);
					else if (oa == C1GaugeAlignment.In)
						posY = (negated ? posY - oy : posY + oy);

					if (alignment == C1GaugeAlignment.Out)
						posX = (negated2 ? posX + ox : posX - ox);
					else if (alignment == C1GaugeAlignment.In)
						posX = (negated2 ? posX - ox : posX + ox);
				}
				else
				{
					if (oa == C1GaugeAlignment.Out)
						posX = (negated ? posX + ox : posX - ox);
					else if (oa == C1GaugeAlignment.In)
						posX = (negated ? posX - ox : posX + ox);

					if (alignment == C1GaugeAlignment.Out) // align to the outside perimeter
						posY = (negated2 ? posY + oy : posY - oy);
					else if (alignment == C1GaugeAlignment.In)
						posY = (negated2 ? posY - oy : posY + oy);
				}
				
				float posX2 = (float)(x0 + posX);
				float posY2 = (float)(y0 + posY);
				
				// Check if the text should be rotated at all angles
				if (angle == 0)
					g.DrawString(text, font, brush, posX2 + ox, posY2 + oy);
				else
				{
					// A 180-degree label is drawn upside down around the shifted anchor.
					g.TranslateTransform(posX2, posY2);
					g.RotateTransform(180f);
					g.DrawString(text, font, brush, ox, oy);
					g.ResetTransform();
				}
				
				if (! shadow && this.GetHost())
				{
					using (Matrix hitMatrix = new Matrix())
					{
						hitMatrix.Translate(posX2, posY2);
						// The hit matrix rotates by the normalized angle, 0 or 180 here, matching
						// the drawing.
						hitMatrix.Rotate((float)angle);
						using (Region hitRegion = new Region(new RectangleF(ox, oy, tsize.Width, tsize.Height)))
						{
							hitRegion.Transform(hitMatrix);
							newRegion = new HitRegion(this);
							newRegion.Union(hitRegion);
						}
					}
				}
			}
			else
			{
				// Check whether the text should be rotated.
				if (angle == 90 || angle == 270)
				{
					// At 90 and 270 the text's width lies across the other axis, so the anchor
					// shifts use the half-width and half-height swapped compared with the 0/180
					// case.
					if (info.isVertical)
					{
						if (oa == C1GaugeAlignment.Out)
							posY = (negated ? posY + ox : posY - ox);
						else if (oa == C1GaugeAlignment.In)
							posY = (negated ? posY - ox : posY + ox);

						if (alignment == C1GaugeAlignment.Out)
							posX = (negated2 ? posX + oy : posX - oy);
						else if (alignment == C1GaugeAlignment.In)
							posX = (negated2 ? posX - oy : posX + oy);
					}
					else
					{
						if (oa == C1GaugeAlignment.Out)
							posX = (negated ? posX + oy : posX - oy);
						else if (oa == C1GaugeAlignment.In)
							posX = (negated ? posX - oy : posX + oy);

						if (alignment == C1GaugeAlignment.Out) // align to the outside perimeter
							posY = (negated2 ? posY + ox : posY - ox);
						else if (alignment == C1GaugeAlignment.In)
							posY = (negated2 ? posY - ox : posY + ox);
					}
				}
				else if (info.isVertical)
				{
					// For other angles the anchor stays put and ox/oy move the text's corner in
					// the rotated frame instead.
					if (oa == C1GaugeAlignment.Out) // align to the outside perimeter
						oy = (negated ? -tsize.Height : 0);
					else if (oa == C1GaugeAlignment.In)
						oy = (negated ? 0 : -tsize.Height);

					if (alignment == C1GaugeAlignment.Out)
						ox = (negated2 ? -tsize.Width : 0);
					else if (alignment == C1GaugeAlignment.In)
						ox = (negated2 ? 0 : -tsize.Width);
				}
				else
				{
					if (oa == C1GaugeAlignment.Out) // align to the outside perimeter
						ox = (negated ? -tsize.Width : 0);
					else if (oa == C1GaugeAlignment.In)
						ox = (negated ? 0 : -tsize.Width);

					if (alignment == C1GaugeAlignment.Out)
						oy = (negated2 ? -tsize.Height : 0);
					else if (alignment == C1GaugeAlignment.In)
						oy = (negated2 ? 0 : -tsize.Height);
				}
				
				float posX2 = (float)(x0 + posX);
				float posY2 = (float)(y0 + posY);

				// The 90/270 and arbitrary cases are drawn and hit-tested with the same translate
				// and rotate around the final anchor.
				g.TranslateTransform(posX2, posY2);
				g.RotateTransform((float)angle);
				g.DrawString(text, font, brush, ox, oy);
				g.ResetTransform();

				if (! shadow && this.GetHost())
				{
					using (Matrix hitMatrix = new Matrix())
					{
						hitMatrix.Translate(posX2, posY2);
						hitMatrix.Rotate((float)angle);
						using (Region hitRegion = new Region(
							new RectangleF(ox, oy, tsize.Width, tsize.Height)))
						{
							hitRegion.Transform(hitMatrix);
							newRegion = new HitRegion(this);
							newRegion.Union(hitRegion);
						}
					}
				}
			}
			
			// Releases the brush and, when a font size was set, the font created for this call.
			brush.Dispose();
			if (! double.IsNaN(fontSize)) font.Dispose();
		}

		/// <summary>
		/// Looks the name up in the owner's common fonts first and then in the container's; an
		/// empty name or a name found in neither returns null, and the label then uses its own
		/// appearance settings.
		/// </summary>
		private CommonFont GetCommonFont()
		{
			CommonFont common = null;
			string commonFontName = this.CommonFontName;
			if (commonFontName.Length > 0)
			{
				common = this.Owner.CommonFonts[commonFontName];
				if (common == null)
					common = this.Owner.GaugeContainer.CommonFonts()[commonFontName];
			}
			return common;
		}
	}
}

/*
 * Holds the settings for a scale decorator that draws numeric labels on a radial or linear gauge,
 * reads and writes them as attributes of a "labels" XML element, and paints the text. Property
 * setters store a value and call NotifyOwner only when it changes and passes their checks. Render
 * sets up clipping, then hands over to RenderRadialGauge or RenderLinearGauge according to the
 * owner's type. Both renderers pick the values to label, resolve font, size and color, format each
 * value and let the owner's FormatLabel event change the text, then place and draw it. When
 * GetHost() returns true and no shadow is being drawn, each label's rotated bounds are merged into
 * one HitRegion, which Render passes to the container's painter.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Globalization;
using C1.Win.C1Gauge.Design;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents the text elements that display scale values.
	/// </summary>
	public class C1GaugeLabels : C1GaugeScaleDecorator
	{
		#region Fields

		/// <summary>
		/// Labels show value * m_valueFactor + m_valueOffset rather than the raw scale value; for
		/// example a value of 50 with factor 2 and offset -10 is shown as 90. The position on the
		/// scale still comes from the raw value.
		/// </summary>
		private double m_valueFactor = 1;
		private double m_valueOffset;
		/// <summary>
		/// NaN keeps the pixel size of the chosen Font. A positive number is a logical size that
		/// the render methods multiply by the layout scale (radial) or track length (linear) and
		/// apply in pixels.
		/// </summary>
		private double m_fontSize = double.NaN;
		/// <summary>
		/// Only used when the start size is a number. NaN, or a value equal to the start size,
		/// gives one size for every label; otherwise the size is interpolated between the two
		/// across the labelled range.
		/// </summary>
		private double m_fontSize2 = double.NaN;
		private double m_textAngle;
		private C1GaugeAlignment m_orthogonalAlignment = C1GaugeAlignment.Center;
		private double m_orthogonalOffset;
		/// <summary>
		/// When not empty, GetCommonFont looks this name up. If a template is found, its color,
		/// font and size replace Color, Font and FontSize while rendering, and IsPropertyBrowsable
		/// hides those three properties.
		/// </summary>
		private string m_commonFontName = string.Empty;
		/// <summary>
		/// Color.Empty means there is no own color: when no value colors apply, the owner's fore
		/// color is used instead.
		/// </summary>
		private Color m_color = Color.Empty;
		/// <summary>
		/// Null means the container's owner font is used for drawing.
		/// </summary>
		private Font m_font;
		private string m_format = string.Empty;
		/// <summary>
		/// Both flags only affect radial gauges; they are hidden from the property grid and not
		/// saved when the owner is linear.
		/// </summary>
		private bool m_isRotated;
		private bool m_allowFlip;

		#endregion

		#region General

		/// <summary>
		/// Element name used for this decorator in gauge XML.
		/// </summary>
		internal override string GetXmlNodeName()
		{
			return "labels";
		}

		/// <summary>
		/// Reads every setting from the node and gives each missing attribute its default, so
		/// loading onto an existing instance resets anything the XML leaves out. Values pass
		/// through the public setters, so NaN factors or non-positive font sizes are ignored and
		/// the previous value stays.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			ValueFactor = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "valueFactor", 1);
			ValueOffset = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "valueOffset", 0);
			CommonFontName = (string)GaugeXmlHelper.ReadStringAttribute(node, "commonFontName", string.Empty);
			
			// An empty or missing color resets to Color.Empty instead of keeping the current
			// color.
			string s = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (s.Length > 0)
				Color = GaugeUtils.StringToColor(s);
			else
				ResetColor();

			s = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
			if (s.Length > 0)
			{
				// The Font converter runs with the invariant culture here and in SaveAttributes,
				// so the stored string does not depend on the current culture's separators.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			else
				Font = null;

			FontSize = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);
			FontSize2 = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize2", double.NaN);
			Format = (string)GaugeXmlHelper.ReadStringAttribute(node, "format", string.Empty);
			TextAngle = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "textAngle", 0);
			
			s = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			// Enum.Parse is case-sensitive here and throws for a name that is not a
			// C1GaugeAlignment member; a missing attribute gives Center.
			if (s.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0);
			IsRotated = (bool)GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", false);
			AllowFlip = (bool)GaugeXmlHelper.ReadBoolAttribute(node, "allowFlip", false);
		}

		/// <summary>
		/// Writes the same attributes LoadAttributes reads, passing the same defaults the loader
		/// uses for each one.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "valueFactor", ValueFactor, 1);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "valueOffset", ValueOffset, 0);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonFontName", CommonFontName, string.Empty);

			// Color and Font are written only when set; the loader turns their absence back into
			// Color.Empty and null.
			if (ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			if (Font != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", s);
			}

			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", FontSize, Double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize2", FontSize2, Double.NaN);
			GaugeXmlHelper.WriteStringAttribute(writer, "format", Format, string.Empty);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "textAngle", TextAngle, 0);

			// Center is the loader's default, so it is not written.
			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", OrthogonalOffset, 0);

			// These are written only when true and the owner is a radial gauge, so for a linear
			// owner a true value is not saved and reads back as false.
			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
		}

		/// <summary>
		/// Same as LoadAttributes except that valueFactor and valueOffset are not read, so loading
		/// a view leaves the value mapping unchanged.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			CommonFontName = (string)GaugeXmlHelper.ReadStringAttribute(node, "commonFontName", string.Empty);

			string s = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (s.Length > 0)
				Color = GaugeUtils.StringToColor(s);
			else
				ResetColor();

			s = GaugeXmlHelper.ReadStringAttribute(node, "font", string.Empty);
			if (s.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			else
				Font = null;

			FontSize = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize", double.NaN);
			FontSize2 = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "fontSize2", double.NaN);
			Format = (string)GaugeXmlHelper.ReadStringAttribute(node, "format", string.Empty);
			TextAngle = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "textAngle", 0);
			
			s = GaugeXmlHelper.ReadStringAttribute(node, "orthogonalAlignment", string.Empty);
			if (s.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = (double)GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0);
			IsRotated = (bool)GaugeXmlHelper.ReadBoolAttribute(node, "isRotated", false);
			AllowFlip = (bool)GaugeXmlHelper.ReadBoolAttribute(node, "allowFlip", false);
		}

		/// <summary>
		/// Writes what LoadViewAttributes reads: all of SaveAttributes' output except valueFactor
		/// and valueOffset.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			GaugeXmlHelper.WriteStringAttribute(writer, "commonFontName", CommonFontName, string.Empty);

			if (ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			if (Font != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", s);
			}

			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize", FontSize, Double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "fontSize2", FontSize2, Double.NaN);
			GaugeXmlHelper.WriteStringAttribute(writer, "format", Format, string.Empty);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "textAngle", TextAngle, 0);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", OrthogonalOffset, 0);

			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <returns>The newly created instance.</returns>
		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeLabels();
		}

		/// <summary>
		/// Copies settings from another instance.
		/// </summary>
		/// <param name="d">The source for copying.</param>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			// The cast throws InvalidCastException if d is not a C1GaugeLabels. Fields are
			// assigned directly rather than through the setters, so no NotifyOwner call and no
			// validation happen here.
			base.CopySettingsFrom(d);

			C1GaugeLabels labels = (C1GaugeLabels)d;
			m_valueFactor = labels.m_valueFactor;
			m_valueOffset = labels.m_valueOffset;
			m_commonFontName = labels.m_commonFontName;
			m_color = labels.m_color;
			// The Font object is shared by reference with the source, not cloned.
			m_font = labels.m_font;
			m_fontSize = labels.m_fontSize;
			m_fontSize2 = labels.m_fontSize2;
			m_format = labels.m_format;
			m_textAngle = labels.m_textAngle;
			m_orthogonalAlignment = labels.m_orthogonalAlignment;
			m_orthogonalOffset = labels.m_orthogonalOffset;
			m_isRotated = labels.m_isRotated;
			m_allowFlip = labels.m_allowFlip;
		}

		/// <summary>
		/// Hides Color, Font and FontSize while a common font name is set, because the template
		/// supplies them at render time. Also hides AllowFlip and IsRotated on a linear gauge,
		/// whose renderer does not read them.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (m_commonFontName.Length > 0)
			{
				if (name == "Color" || name == "Font" || name == "FontSize")
					return false;
			}
			if (name == "AllowFlip" || name == "IsRotated")
			{
				if (Owner is C1LinearGauge)
					return false;
			}
			return base.IsPropertyBrowsable(name);
		}

		#endregion

		#region Public instance properties

		/// <summary>
		/// Gets or sets the factor by which the displayed value is increased or decreased.
		/// </summary>
		[DefaultValue(1d)]
		[C1Category("Behavior")]
		[C1Description("C1GaugeLabels.ValueFactor", "Allows to increase or decrease the displayed value by the specified multiplier.")]
		public double ValueFactor
		{
			get
			{
				return m_valueFactor;
			}
			set
			{
				// A NaN value is ignored without notice, as in ValueOffset, TextAngle and
				// OrthogonalOffset.
				if (m_valueFactor != value && !double.IsNaN(value))
				{
					m_valueFactor = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the constant that is added or subtracted from the displayed value.
		/// </summary>
		[DefaultValue(0d)]
		[C1Category("Behavior")]
		[C1Description("C1GaugeLabels.ValueOffset", "Allows to increase or decrease the displayed value by adding the specified amount.")]
		public double ValueOffset
		{
			get
			{
				return m_valueOffset;
			}
			set
			{
				if (m_valueOffset != value && !double.IsNaN(value))
				{
					m_valueOffset = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the font and color template.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.CommonFontName", "Specifies the name of the font and color template.")]
		[Editor(typeof(CommonFontNameEditor), typeof(UITypeEditor))]
		public string CommonFontName
		{
			get
			{
				return m_commonFontName;
			}
			set
			{
				// Null is stored as an empty string, so m_commonFontName.Length can be read
				// without a null check.
				if (value == null)
					value = string.Empty;
				if (m_commonFontName != value)
				{
					m_commonFontName = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Color"/> used to display text on labels.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.Color", "Specifies the Color used to display text on labels.")]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				if (m_color != value)
				{
					m_color = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="Color"/> has changed from its default value.
		/// </summary>
		/// <returns>True if color has changed from its default value, otherwise returns false.</returns>
		protected bool ShouldSerializeColor()
		{
			// Follows the designer's ShouldSerialize/Reset naming pattern for a property without a
			// DefaultValue attribute; SaveAttributes and SaveViewAttributes use it as well.
			return Color != Color.Empty;
		}

		/// <summary>
		/// Resets <see cref="Color"/> to its default value.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the font used to display text on labels.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.Font", "Specifies the font used to display text in labels.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font Font
		{
			get
			{
				return m_font;
			}
			set
			{
				if (m_font != value)
				{
					m_font = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical value representing the scalable font size.
		/// </summary>
		[DefaultValue(Double.NaN)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.FontSize", "Logical value representing the scalable font size.")]
		public double FontSize
		{
			get
			{
				return m_fontSize;
			}
			set
			{
				// Equals is used instead of != because NaN != NaN is true, which would make
				// assigning NaN over NaN look like a change. Only NaN or a positive size is
				// accepted; zero or a negative value is dropped and nothing is notified.
				if (!m_fontSize.Equals(value))
				{
					if (double.IsNaN(value) || value > 0)
					{
						m_fontSize = value;
						NotifyOwner();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the end font size of the labels (<see cref="FontSize"/> is the start font size).
		/// </summary>
		[DefaultValue(Double.NaN)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.FontSize2", "Specifies the end font size of the labels (FontSize is the start font size).")]
		public double FontSize2
		{
			get
			{
				return m_fontSize2;
			}
			set
			{
				// Same rules as FontSize: NaN or positive only, compared with Equals so NaN counts
				// as equal to NaN.
				if (!m_fontSize2.Equals(value))
				{
					if (double.IsNaN(value) || value > 0)
					{
						m_fontSize2 = value;
						NotifyOwner();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the standard or custom numeric format string for the labels.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Appearance")]
		[C1Description("C1GaugeLabels.Format", "Standard or custom numeric format string for the labels.")]
		[Localizable(true)]
		public string Format
		{
			get
			{
				return m_format;
			}
			set
			{
				// Null becomes an empty string; an empty Format makes the render methods fall back
				// to GaugeConstants.GaugeTag.
				if (value == null)
					value = string.Empty;
				if (m_format != value)
				{
					m_format = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// The angle (in degrees) to rotate the label text.
		/// </summary>
		[DefaultValue(0d)]
		[C1Category("Layout")]
		[C1Description("C1GaugeLabels.TextAngle", "Specifies the angle (in degrees) to rotate the label text.")]
		public double TextAngle
		{
			get
			{
				return m_textAngle;
			}
			set
			{
				// NaN is ignored; other values are kept as given and only normalized when
				// rendering.
				if (m_textAngle != value && !double.IsNaN(value))
				{
					m_textAngle = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the orthogonal alignment of the text labels.
		/// </summary>
		[DefaultValue(C1GaugeAlignment.Center)]
		[C1Category("Layout")]
		[C1Description("C1GaugeLabels.OrthogonalAlignment", "Specifies the orthogonal alignment of the text labels.")]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get
			{
				return m_orthogonalAlignment;
			}
			set
			{
				if (m_orthogonalAlignment != value)
				{
					m_orthogonalAlignment = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the logical orthogonal offset of the text labels.
		/// </summary>
		[DefaultValue(0d)]
		[C1Category("Layout")]
		[C1Description("C1GaugeLabels.OrthogonalOffset", "Specifies the logical orthogonal offset of the text labels.")]
		public double OrthogonalOffset
		{
			get
			{
				return m_orthogonalOffset;
			}
			set
			{
				if (m_orthogonalOffset != value && !double.IsNaN(value))
				{
					m_orthogonalOffset = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the labels should be rotated depending on their values (for radial Gauges only).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeLabels.IsRotated", "Indicates whether the labels should be rotated depending on their values (for radial Gauges only).")]
		public bool IsRotated
		{
			get
			{
				return m_isRotated;
			}
			set
			{
				if (m_isRotated != value)
				{
					m_isRotated = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="IsRotated"/> has changed from its default value.
		/// </summary>
		/// <returns>True if <see cref="IsRotated"/> has changed from its default value, otherwise, returns false.</returns>
		protected bool ShouldSerializeIsRotated()
		{
			// True only for a radial owner, matching IsPropertyBrowsable, which hides the property
			// on a linear gauge.
			return IsRotated && Owner is C1RadialGauge;
		}
		/// <summary>
		/// Resets <see cref="IsRotated"/> to its default value.
		/// </summary>
		protected void ResetIsRotated()
		{
			IsRotated = false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the labels should be flipped if they appear inverted (for radial Gauges only).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeLabels.AllowFlip", "Indicates whether the labels should be flipped if they appear inverted (for radial Gauges only).")]
		public bool AllowFlip
		{
			get
			{
				return m_allowFlip;
			}
			set
			{
				if (m_allowFlip != value)
				{
					m_allowFlip = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="AllowFlip"/> has changed from its default value.
		/// </summary>
		/// <returns>True if <see cref="AllowFlip"/> has changed from its default value, otherwise, returns false.</returns>
		protected bool ShouldSerializeAllowFlip()
		{
			// Same rule as ShouldSerializeIsRotated.
			return AllowFlip && Owner is C1RadialGauge;
		}
		/// <summary>
		/// Resets <see cref="AllowFlip"/> to its default value.
		/// </summary>
		protected void ResetAllowFlip()
		{
			AllowFlip = false;
		}

		#endregion

		#region Internal instance properties

		internal override double DefaultLocation
		{
			get
			{
				return 65;
			}
		}

		#endregion

		#region Internal instance methods

		/// <summary>
		/// Applies the decorator's clippings, draws through the layout matching the owner type,
		/// then restores the clip. An owner that is neither radial nor linear gets no labels.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer2 container = Owner.GaugeContainer;

			container.ApplyClipping(g, (IShapeRenderer)Owner, null, Clippings);

			HitRegion data = null;

			if (Owner is C1RadialGauge)
				RenderRadialGauge(g, (RadialLayout)Owner.PaintInfo, shadow, ref data);
			else if (Owner is C1LinearGauge)
				RenderLinearGauge(g, (LinearLayout)Owner.PaintInfo, shadow, ref data);

			// data is non-null only when at least one label added its bounds. It is cut to the
			// current clip before RestoreClip, so the region handed to the painter covers only the
			// area inside the clip.
			if (data != null)
			{
				data.Intersect(g.Clip);
				container.Painter().AddItem(data);
			}

			container.RestoreClip(g);
		}

		/// <summary>
		/// True when SequenceNo is non-negative and labels come either from Interval or from the
		/// irregular From/To endpoints with no IntervalWidth; CountValues checks the same
		/// conditions.
		/// </summary>
		internal override bool IsInSequence()
		{
			return (SequenceNo >= 0 && (!double.IsNaN(Interval) || (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth)));
		}

		/// <summary>
		/// Returns early under the opposite of IsInSequence's conditions or when ResolveBounds
		/// fails. Otherwise it takes the owner's outer values for this SequenceNo and gathers the
		/// labelled ones with CollectTicks or AddIrregularEndpoints.
		/// </summary>
		internal override void CountValues()
		{
			// is this labels fixed to the value or it is star labels?
			if (SequenceNo < 0)
				return;

			bool useInterval = !double.IsNaN(Interval);
			if (!useInterval && (!(ShowIrregularFrom || ShowIrregularTo) || !double.IsNaN(IntervalWidth)))
				return;

			double scaleFrom, scaleTo, scaleMin, scaleMax;
			if (!ResolveBounds(out scaleFrom, out scaleTo, out scaleMin, out scaleMax))
				return;

			List<double> valueList = Owner.PaintInfo.GetOuterValues(SequenceNo);
			List<double> tempValueList = new List<double>();

			// determine which values have to have labels
			if (useInterval)
				CollectTicks(valueList, tempValueList, scaleFrom, scaleTo, scaleMin, scaleMax);
			else
				AddIrregularEndpoints(valueList, tempValueList, scaleFrom, scaleTo, scaleMin, scaleMax);
		}

		#endregion

		#region Render

		/// <summary>
		/// Places each label at angle startAngle + sweepAngle * ToFraction(value) and at a radius
		/// interpolated between lengthFrom and lengthTo. Without IsRotated the text is turned by
		/// TextAngle about its own anchor. With IsRotated, TextAngle 0/180 and 90/270 rotate the
		/// whole frame about the dial centre, and any other angle rotates about the anchor by the
		/// radial direction plus TextAngle.
		/// </summary>
		private void RenderRadialGauge(Graphics g, RadialLayout pi, bool shadow, ref HitRegion data)
		{
			// prepare data for rendering
			double scaleFrom, scaleTo, scaleMin, scaleMax;
			if (!ResolveBounds(out scaleFrom, out scaleTo, out scaleMin, out scaleMax))
				return;

			// get the geometrical parameters
			double startAngle = pi.startAngle;
			double sweepAngle = pi.sweepAngle;

			double lengthFrom, lengthTo;
			// AlignmentOffset is added to both ends, so the whole ring of labels moves radially by
			// the same amount.
			ResolveLocation(out lengthFrom, out lengthTo, pi.scale);
			var offset = AlignmentOffset;
			lengthFrom += offset;
			lengthTo += offset;
			
			// Values are chosen in this order: a set Interval uses the owner's outer values for
			// SequenceNo; otherwise a set IntervalWidth, scaled by pi.scale, goes to
			// CollectRangeTicks with the radii and sweep; otherwise only the irregular endpoints
			// are labelled.
			var valueList = new List<double>();

			// determine which values have to have labels
			if (!double.IsNaN(Interval))
				CollectTicks(pi.GetOuterValues(SequenceNo), valueList, scaleFrom, scaleTo, scaleMin, scaleMax);
			else if (!double.IsNaN(IntervalWidth))
				CollectRangeTicks(valueList, scaleFrom, scaleTo, scaleMin, scaleMax, lengthFrom, lengthTo, IntervalWidth * pi.scale, sweepAngle);
			else
				AddIrregularEndpoints(pi.GetOuterValues(SequenceNo), valueList, scaleFrom, scaleTo, scaleMin, scaleMax);
			// Returning here means no brush or font has been created yet, so nothing needs
			// disposing.
			if (valueList.Count == 0)
				return;
			// determine other params
			Color color;
			double fontSize;
			Font font;
			// A common font found by name replaces all three of color, size and font; if the name
			// is unset or not found, this instance's own properties are used.
			CommonFont cf = GetCommonFont();
			if (cf != null)
			{
				color = cf.Color;
				fontSize = cf.FontSize;
				font = cf.Font;
			}
			else
			{
				color = Color;
				fontSize = FontSize;
				font = Font;
			}
			if (font == null)
				font = Owner.GaugeContainer.OwnerFont();

			Font sampleFont = null;
			bool blend = false;
			bool internalFont = false;

			// There are three size modes. NaN uses the font as given, and this method does not own
			// it. A single size creates one pixel-sized font for all labels. Two different sizes
			// set blend, and a font is then built per label inside the loop. internalFont records
			// whether sampleFont was created here and must be disposed.
			if (double.IsNaN(fontSize))
				sampleFont = font;
			else if (double.IsNaN(FontSize2) || fontSize == FontSize2)
			{
				// Example: FontSize 8 with pi.scale 2.5 gives a 20-pixel font.
				sampleFont = new Font(font.FontFamily, (float)(fontSize * pi.scale), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
				internalFont = true;
			}
			else
				blend = true;

			// State for value colors. currValueColor and lastValueColor bound the section the
			// current value lies in, and their colors are held in currColorInt and lastColorInt.
			// diffSectionValue holds 1 / section width, or 0. currArgb remembers the brush color
			// so the brush is only rebuilt on a change.
			int currValueSegment = 0;
			int currArgb = 0;
			C1GaugeValueColor currValueColor = null;
			C1GaugeValueColor lastValueColor = null;
			GaugeColor currColorInt = null;
			GaugeColor lastColorInt = null;

			double diffSectionValue = 0;

			ValueColorCollection valueColors;
			C1GaugeValueColorFalloff falloff = GetEffectiveValueColors(out valueColors);

			List<C1GaugeValueColor> vcs = null;
			SolidBrush brush = null;
			// A shadow pass draws all labels in the shadow color and ignores both the value colors
			// and the label color.
			if (shadow)
				brush = new SolidBrush(Shadow.ColorInt);
			else
			{
				// With value colors, the brush stays null until the loop picks the first label's
				// color. Without them, one brush is used for every label, in the label color or in
				// the owner's fore color when Color is empty.
				vcs = valueColors.GetSortedColors(this);
				if (vcs.Count > 0)
				{
					currValueColor = vcs[0];
					lastValueColor = currValueColor;
					currColorInt = new GaugeColor(currValueColor.ColorIntFore, 0);
					lastColorInt = currColorInt;
				}
				else
				{
					if (color.IsEmpty)
						color = Owner.GaugeContainer.OwnerForeColor();
					brush = new SolidBrush(color);
				}
			}
			// One event args object is reused for every label; SetValues refills it before each
			// FormatLabel event.
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);

			// The format string is applied with the current culture's number format.
			NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;

			string format = Format;
			if (format.Length == 0)
				format = GaugeConstants.GaugeTag;

			C1GaugeAlignment alignment = Alignment;
			C1GaugeAlignment orthogonalAlignment = OrthogonalAlignment;
			// A negative sweep runs the other way round, so the orthogonal offset is negated and
			// isReversed swaps the In/Out edge choices in the orthogonal direction.
			bool isReversed = false;
			double orthogonalOffset = OrthogonalOffset * pi.scale;
			if (sweepAngle < 0)
			{
				orthogonalOffset = -orthogonalOffset;
				isReversed = true;
			}

			// Normalized once before the loop; the branches below compare this value with 0, 90,
			// 180 and 270.
			double textAngl = GaugeUtils.NormalizeAngle(TextAngle);

			double left, top;
			double centerXint = pi.centerX;
			double centerYint = pi.centerY;
			// A shadow pass shifts the centre by the shadow offsets, which moves every label and
			// its rotation point together.
			if (shadow)
			{
				centerXint += Shadow.OffsetXInt;
				centerYint += Shadow.OffsetYInt;
			}

			// cycle through the values with painting
			for (int i = 0; i < valueList.Count; i++)
			{
				double value = valueList[i];

				// Example: value 40 with ValueFactor 0.5 and ValueOffset 100 is shown as 120,
				// while the raw value 40 still sets the position.
				var displayedValue = value * ValueFactor + ValueOffset;
				var text = displayedValue.ToString(format, numberFormat);
				e.SetValues(value, displayedValue, text);
				// A FormatLabel handler may replace the text; an empty result skips the label, so
				// nothing is drawn and no hit area is added.
				Owner.RaiseFormatLabel(e);
				text = e.Text;
				if (text.Length == 0)
					continue;

				// ToFraction gives the angle along the full sweep. GetFraction against scaleMin
				// and scaleMax gives the fraction used for the radius between lengthFrom and
				// lengthTo and for the blended font size.
				double actualLength = Owner.ToFraction(value);
				double angle = sweepAngle * actualLength + startAngle;
				actualLength = Owner.GetFraction(value, scaleMin, scaleMax);
				double rLength = (lengthTo - lengthFrom) * actualLength + lengthFrom;
				// Example: FontSize 10, FontSize2 20, fraction 0.5 and pi.scale 2 give ((20 - 10)
				// * 0.5 + 10) * 2 = 30 pixels. The previous label's font is disposed first.
				if (blend)
				{
					if (sampleFont != null)
						sampleFont.Dispose();
					sampleFont = new Font(font.FontFamily, (float)(((FontSize2 - fontSize) * actualLength + fontSize) * pi.scale), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
					internalFont = true;
				}
				if (sampleFont.Size < 0.1f) // avoid the exception with the font size is too small
					continue;
				// Skipped in a shadow pass and when there are no value colors, since
				// currValueColor is then null.
				if (currValueColor != null)
				{
					// Advances through the sorted value colors until lastValueColor's InnerValue
					// exceeds the value. Example with inner values 0, 50 and 100 and a value of
					// 75: the loop ends with currValueColor at 50 and lastValueColor at 100, so
					// diffSectionValue is 1 / 50. Past the final entry, both point to that entry
					// and diffSectionValue becomes 0. The index only moves forward, so a value
					// lower than an earlier one keeps the current section.
					if (currValueSegment < vcs.Count && value >= lastValueColor.InnerValue)
					{
						do
						{
							currValueSegment++;
							currValueColor = lastValueColor;
							currColorInt = lastColorInt;
							if (currValueSegment >= vcs.Count)
								break;
							lastValueColor = vcs[currValueSegment];
							lastColorInt = new GaugeColor(lastValueColor.ColorIntFore, 0);
						} while (value >= lastValueColor.InnerValue);
						diffSectionValue = lastValueColor.InnerValue - currValueColor.InnerValue;
						if (diffSectionValue != 0)
							diffSectionValue = 1 / diffSectionValue;
					}
					int argb;
					// With no falloff, an empty section, or a value below the first entry, the
					// label gets the section's own color. Otherwise the fraction, (75 - 50) / 50 =
					// 0.5 in the example above, mixes the two section colors using the chosen
					// falloff.
					if (falloff == C1GaugeValueColorFalloff.None || diffSectionValue == 0)
						argb = currValueColor.ColorIntFore.ToArgb();
					else
						argb = currColorInt.MixUnpremultipliedWithFalloff((float)((value - currValueColor.InnerValue) * diffSectionValue), lastColorInt,
							falloff);

					// The brush is rebuilt only when the color changes, or for the first coloured
					// label while it is still null.
					if (argb != currArgb || brush == null)
					{
						if (brush != null)
							brush.Dispose();
						brush = new SolidBrush(Color.FromArgb(argb));
						currArgb = argb;
					}
				}
				// The default offsets centre the measured text on its anchor point; the alignments
				// below replace them with edge offsets.
				var sf = g.MeasureString(text, sampleFont);
				var sfWidth2_neg = -sf.Width * 0.5f;
				var sfHeight2_neg = -sf.Height * 0.5f;

				// Without IsRotated the text keeps only TextAngle, turned about its own anchor
				// point on the circle.
				if (!IsRotated)
				{
					angle *= Math.PI / 180;
					// Moves the anchor sideways by orthogonalOffset, at right angles to the
					// radius. Example: rLength 100 and offset 10 add atan2(10, 100) ≈ 0.0997 rad
					// to the angle and give rLength ≈ 100.5.
					if (orthogonalOffset != 0)
					{
						angle += Math.Atan2(orthogonalOffset, rLength);
						rLength = Math.Sqrt(rLength * rLength + orthogonalOffset * orthogonalOffset);
					}

					left = (Math.Cos(angle) * rLength) + centerXint;
					top = (Math.Sin(angle) * rLength) + centerYint;

					// For orthogonal alignment, Out puts the left edge at the anchor (the right
					// edge for a reversed sweep) and In does the opposite. For alignment, Out puts
					// the bottom edge there and In the top edge. Center keeps the half-size
					// offsets.
					if (orthogonalAlignment == C1GaugeAlignment.Out)
						sfWidth2_neg = isReversed ? -sf.Width : 0;
					else if (orthogonalAlignment == C1GaugeAlignment.In)
						sfWidth2_neg = isReversed ? 0 : -sf.Width;
					
					if (alignment == C1GaugeAlignment.Out)
						sfHeight2_neg = -sf.Height;
					else if (alignment == C1GaugeAlignment.In)
						sfHeight2_neg = 0;

					// use another coordinate transformation for the exact position of the letters
					if (textAngl == 0)
						g.DrawString(text, sampleFont, brush, (float)(left + sfWidth2_neg), (float)(top + sfHeight2_neg));
					else
					{
						// Rotating about the anchor keeps the same anchor point as the unrotated
						// DrawString above.
						g.TranslateTransform((float)left, (float)top);
						g.RotateTransform((float)textAngl);

						g.DrawString(text, sampleFont, brush, sfWidth2_neg, sfHeight2_neg);

						g.ResetTransform();
					}

					// The hit area is the text rectangle moved and rotated by the same transform
					// used for drawing, then merged into data.
					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate((float)left, (float)top);
						matrix.Rotate((float)textAngl);

						Region curRegion = new Region(new RectangleF(sfWidth2_neg, sfHeight2_neg, sf.Width, sf.Height));
						curRegion.Transform(matrix);

						matrix.Dispose();

						if (data == null)
							data = new HitRegion(this);
						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
				else if (textAngl == 0 || textAngl == 180)
				{
					// With IsRotated and TextAngle 0 or 180, the whole frame is rotated about the
					// dial centre so the text runs along the circle, and the label sits at
					// distance rLength along the rotated y axis.
					left = sfWidth2_neg;
					// Adding 90 turns the radial direction into the text's up direction. Example:
					// a label at angle -90 (straight up on screen) gets a rotation of 0, and top =
					// -rLength places it above the centre.
					angle = GaugeUtils.NormalizeAngle(angle + 90);
					// The label is turned over by 180 degrees when AllowFlip is set and it would
					// point down (angle between 90 and 270). With textAngl 180 it is turned over
					// unless AllowFlip is set and it already reads upright.
					// After turning over, the radius runs downward, so top becomes +rLength and
					// the orthogonal offset changes sign.
					if ((textAngl == 0 && AllowFlip && angle > 90 && angle < 270) || (textAngl == 180 && (!AllowFlip || angle >= 90 && angle <= 270)))
					{
						angle = GaugeUtils.NormalizeAngle(angle - 180);
						if (alignment == C1GaugeAlignment.Out)
							top = rLength;
						else if (alignment == C1GaugeAlignment.In)
							top = rLength - sf.Height;
						else
							top = rLength + sfHeight2_neg;

						// In the turned frame the In/Out choices for left are swapped compared
						// with the branch below, and top places the text on the positive side at
						// distance rLength.
						if (orthogonalAlignment == C1GaugeAlignment.Out)
							left = isReversed ? 0 : -sf.Width;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							left = isReversed ? -sf.Width : 0;

						left -= orthogonalOffset;
					}
					else
					{
						if (alignment == C1GaugeAlignment.Out)
							top = -rLength - sf.Height;
						else if (alignment == C1GaugeAlignment.In)
							top = -rLength;
						else 
							top = -rLength + sfHeight2_neg;

						if (orthogonalAlignment == C1GaugeAlignment.Out)
							left = isReversed ? -sf.Width : 0;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							left = isReversed ? 0 : -sf.Width;

						left += orthogonalOffset;
					}
					// left and top are relative to the dial centre; the translation and rotation
					// move them into place.
					g.TranslateTransform((float)centerXint, (float)centerYint);
					g.RotateTransform((float)angle);
					g.DrawString(text, sampleFont, brush, (float)left, (float)top);
					g.ResetTransform();

					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate((float)centerXint, (float)centerYint);
						matrix.Rotate((float)angle);

						Region curRegion = new Region(new RectangleF((float)left, (float)top, sf.Width, sf.Height));
						curRegion.Transform(matrix);

						matrix.Dispose();

						if (data == null)
							data = new HitRegion(this);
						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
				else if (textAngl == 90 || textAngl == 270)
				{
					// With IsRotated and TextAngle 90 or 270 the text runs along the radius. The
					// frame is rotated by angle + 180, so the negative x axis points from the
					// centre toward the label, and left = -rLength puts the text there. After a
					// turn-over, the x axis points outward, so left uses +rLength and the In/Out
					// choices for top swap.
					top = sfHeight2_neg; 
					angle = GaugeUtils.NormalizeAngle(angle + 180);
					if ((textAngl == 90 && AllowFlip && angle > 90 && angle < 270) || (textAngl == 270 && (!AllowFlip || (angle >= 90 && angle <= 270))))
					{
						angle = GaugeUtils.NormalizeAngle(angle - 180);
						if (alignment == C1GaugeAlignment.Out)
							left = rLength;
						else if (alignment == C1GaugeAlignment.In)
							left = rLength - sf.Width;
						else
							left = rLength + sfWidth2_neg;

						if (orthogonalAlignment == C1GaugeAlignment.Out)
							top = isReversed ? -sf.Height : 0;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							top = isReversed ? 0 : -sf.Height;
						top += orthogonalOffset;
					}
					else
					{
						if (alignment == C1GaugeAlignment.Out)
							left = -rLength - sf.Width;
						else if (alignment == C1GaugeAlignment.In)
							left = -rLength;
						else
							left = -rLength + sfWidth2_neg;

						if (orthogonalAlignment == C1GaugeAlignment.Out)
							top = isReversed ? 0 : -sf.Height;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							top = isReversed ? -sf.Height : 0;
						top -= orthogonalOffset;
					}
					g.TranslateTransform((float)centerXint, (float)centerYint);
					g.RotateTransform((float)angle);

					g.DrawString(text, sampleFont, brush, (float)left, (float)top);

					g.ResetTransform();

					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate((float)centerXint, (float)centerYint);
						matrix.Rotate((float)angle);

						Region curRegion = new Region(new RectangleF((float)left, (float)top, sf.Width, sf.Height));
						curRegion.Transform(matrix);

						matrix.Dispose();

						if (data == null)
							data = new HitRegion(this);

						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
				else
				{
					// Any other TextAngle with IsRotated: the text is rotated by the radial
					// direction plus TextAngle (angle1) about its own anchor, which is placed as
					// in the non-rotated branch.
					double angle1 = GaugeUtils.NormalizeAngle(angle + textAngl + 90);
					if (AllowFlip)
					{
						// Re-read on every label because a previous flipped label may have swapped
						// them. When angle1 falls between 90 and 270, the text is turned over by
						// 180 degrees, and swapping In and Out keeps it on the same side of the
						// anchor.
						alignment = Alignment;
						orthogonalAlignment = OrthogonalAlignment;
						if (angle1 > 90 && angle1 < 270)
						{
							angle1 = GaugeUtils.NormalizeAngle(angle1 + 180);
							if (alignment == C1GaugeAlignment.Out)
								alignment = C1GaugeAlignment.In;
							else if (alignment == C1GaugeAlignment.In)
								alignment = C1GaugeAlignment.Out;
							if (orthogonalAlignment == C1GaugeAlignment.Out)
								orthogonalAlignment = C1GaugeAlignment.In;
							else if (orthogonalAlignment == C1GaugeAlignment.In)
								orthogonalAlignment = C1GaugeAlignment.Out;
						}
					}

					angle *= Math.PI / 180;
					if (orthogonalOffset != 0)
					{
						angle += Math.Atan2(orthogonalOffset, rLength);
						rLength = Math.Sqrt(rLength * rLength + orthogonalOffset * orthogonalOffset);
					}

					var x = (Math.Cos(angle) * rLength) + centerXint;
					var y = (Math.Sin(angle) * rLength) + centerYint;

					if (orthogonalAlignment == C1GaugeAlignment.Out) 
						sfWidth2_neg = isReversed ? -sf.Width : 0;
					else if (orthogonalAlignment == C1GaugeAlignment.In)
						sfWidth2_neg = isReversed ? 0 : -sf.Width;
					
					if (alignment == C1GaugeAlignment.Out)
						sfHeight2_neg = -sf.Height;
					else if (alignment == C1GaugeAlignment.In) 
						sfHeight2_neg = 0;

					g.TranslateTransform((float)x, (float)y);
					g.RotateTransform((float)angle1);

					g.DrawString(text, sampleFont, brush, sfWidth2_neg, sfHeight2_neg);

					g.ResetTransform();

					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate((float)x, (float)y);
						matrix.Rotate((float)angle1);

						Region curRegion = new Region(new RectangleF(sfWidth2_neg, sfHeight2_neg, sf.Width, sf.Height));
						curRegion.Transform(matrix);

						matrix.Dispose();

						if (data == null)
							data = new HitRegion(this);
						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
			}

			// Disposes the last brush and, only if this method created it, the sample font; a font
			// taken from the properties, a common font or the owner is left alone.
			if (brush != null)
				brush.Dispose();
			if (internalFont)
				sampleFont.Dispose();
		}

		/// <summary>
		/// For a horizontal layout, x is pi.span * ToFraction(value) plus the scaled
		/// OrthogonalOffset and pi.startPosition. y is interpolated between lengthFrom and lengthTo
		/// with GetFraction. A vertical layout swaps the two. IsRotated and AllowFlip are not read
		/// here.
		/// </summary>
		private void RenderLinearGauge(Graphics g, LinearLayout pi, bool shadow, ref HitRegion data)
		{
			// prepare data for rendering
			double scaleFrom, scaleTo, scaleMin, scaleMax;
			if (!ResolveBounds(out scaleFrom, out scaleTo, out scaleMin, out scaleMax))
				return;

			// get the geometrical parameters
			bool isReversed = false;
			// Scaled by trackLength, negated for a descending layout (which also sets isReversed),
			// then startPosition is added. Example: OrthogonalOffset 0.05, trackLength 200 and
			// startPosition 10 give 20 when ascending and 0 when descending.
			double orthogonalOffset = OrthogonalOffset * pi.trackLength;
			if (pi.isDescending)
			{
				orthogonalOffset = -orthogonalOffset;
				isReversed = true;
			}
			orthogonalOffset += pi.startPosition;

			double length = pi.span;
			double lengthFrom, lengthTo;
			ResolveLocation(out lengthFrom, out lengthTo, pi.scale);
			// A flipped layout negates AlignmentOffset and sets isExtendedToMinMax, which swaps
			// the In/Out edge choices for Alignment below.
			bool isExtendedToMinMax = false;
			double offset = AlignmentOffset;
			if (pi.isFlipped)
			{
				offset = -offset;
				isExtendedToMinMax = true;
			}
			lengthFrom += pi.origin + offset;
			lengthTo += pi.origin + offset;

			// determine which values have to have labels
			var valueList = new List<double>();
			// Same selection order as the radial case, but IntervalWidth is scaled by trackLength
			// and passed with the span to CollectRangeTicksScaled.
			if (!double.IsNaN(Interval))
				CollectTicks(pi.GetOuterValues(SequenceNo), valueList, scaleFrom, scaleTo, scaleMin, scaleMax);
			else if (!double.IsNaN(IntervalWidth))
				CollectRangeTicksScaled(valueList, scaleFrom, scaleTo, scaleMin, scaleMax, lengthFrom, lengthTo, IntervalWidth * pi.trackLength, length);
			else
				AddIrregularEndpoints(pi.GetOuterValues(SequenceNo), valueList, scaleFrom, scaleTo, scaleMin, scaleMax);
			if (valueList.Count == 0)
				return;

			// determine other params
			Color color;
			double fontSize;
			Font font;
			CommonFont cf = GetCommonFont();
			if (cf != null)
			{
				color = cf.Color;
				fontSize = cf.FontSize;
				font = cf.Font;
			}
			else
			{
				color = Color;
				fontSize = FontSize;
				font = Font;
			}
			if (font == null)
				font = Owner.GaugeContainer.OwnerFont();

			Font sampleFont = null;
			bool blend = false;
			bool internalFont = false;

			if (double.IsNaN(fontSize))
				sampleFont = font;
			else if (double.IsNaN(FontSize2) || fontSize == FontSize2)
			{
				// Logical font sizes are scaled by pi.trackLength here rather than pi.scale,
				// including the blended size in the loop.
				sampleFont = new Font(font.FontFamily, (float)(fontSize * pi.trackLength), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
				internalFont = true;
			}
			else
				blend = true;

			int currValueSegment = 0;
			int currArgb = 0;
			C1GaugeValueColor currValueColor = null;
			C1GaugeValueColor lastValueColor = null;
			GaugeColor currColorInt = null;
			GaugeColor lastColorInt = null;

			double diffSectionValue = 0;

			ValueColorCollection valueColors;
			C1GaugeValueColorFalloff falloff = GetEffectiveValueColors(out valueColors);

			List<C1GaugeValueColor> vcs = null;
			SolidBrush brush = null;
			if (shadow)
				brush = new SolidBrush(Shadow.ColorInt);
			else
			{
				vcs = valueColors.GetSortedColors(this);
				if (vcs.Count > 0)
				{
					currValueColor = vcs[0];
					lastValueColor = currValueColor;
					currColorInt = new GaugeColor(currValueColor.ColorIntFore, 0);
					lastColorInt = currColorInt;
				}
				else
				{
					if (color.IsEmpty)
						color = Owner.GaugeContainer.OwnerForeColor();
					brush = new SolidBrush(color);
				}
			}
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);

			NumberFormatInfo numberFormat = CultureInfo.CurrentCulture.NumberFormat;

			string format = Format;
			if (format.Length == 0)
				format = GaugeConstants.GaugeTag;

			C1GaugeAlignment alignment = Alignment;
			C1GaugeAlignment orthogonalAlignment = OrthogonalAlignment;

			double textAngl = GaugeUtils.NormalizeAngle(TextAngle);

			// In a shadow pass the shadow offsets are added to each label's final drawing
			// position.
			double tx = 0, ty = 0;
			if (shadow)
			{
				tx = Shadow.OffsetXInt;
				ty = Shadow.OffsetYInt;
			}

			// cycle through the values with painting
			for (int i = 0; i < valueList.Count; i++)
			{
				double value = valueList[i];

				var displayedValue = value * ValueFactor + ValueOffset;
				var text = displayedValue.ToString(format, numberFormat);
				e.SetValues(value, displayedValue, text);
				Owner.RaiseFormatLabel(e);
				text = e.Text;
				if (text.Length == 0)
					continue;

				// Example for a horizontal layout: span 200, ToFraction 0.25 and an offset base of
				// 10 give top = 60, which becomes x; centerX, interpolated between lengthFrom and
				// lengthTo, becomes y.
				double actualLength = Owner.ToFraction(value);
				double top = length * actualLength + orthogonalOffset;
				actualLength = Owner.GetFraction(value, scaleMin, scaleMax);
				double centerX = (lengthTo - lengthFrom) * actualLength + lengthFrom;
				double centerY = top;

				// After this swap, the crossed reads at cx and cy make the track value y and the
				// interpolated value x.
				if (pi.isVertical)
				{
					GaugeUtils.Swap(ref centerY, ref centerX);
				}

				if (blend)
				{
					if (sampleFont != null)
						sampleFont.Dispose();
					sampleFont = new Font(font.FontFamily, (float)(((FontSize2 - fontSize) * actualLength + fontSize) * pi.trackLength), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
					internalFont = true;
				}
				if (sampleFont.Size < 0.1f) // avoid the exception with the font size is too small
					continue;
				if (currValueColor != null)
				{
					if (currValueSegment < vcs.Count && value >= lastValueColor.InnerValue)
					{
						do
						{
							currValueSegment++;
							currValueColor = lastValueColor;
							currColorInt = lastColorInt;
							if (currValueSegment >= vcs.Count)
								break;
							lastValueColor = vcs[currValueSegment];
							lastColorInt = new GaugeColor(lastValueColor.ColorIntFore, 0);
						} while (value >= lastValueColor.InnerValue);
						diffSectionValue = lastValueColor.InnerValue - currValueColor.InnerValue;
						if (diffSectionValue != 0)
							diffSectionValue = 1 / diffSectionValue;
					}
					int argb;
					if (falloff == C1GaugeValueColorFalloff.None || diffSectionValue == 0)
						argb = currValueColor.ColorIntFore.ToArgb();
					else
						argb = currColorInt.MixUnpremultipliedWithFalloff((float)((value - currValueColor.InnerValue) * diffSectionValue), lastColorInt, falloff);

					if (argb != currArgb || brush == null)
					{
						if (brush != null)
							brush.Dispose();
						brush = new SolidBrush(Color.FromArgb(argb));
						currArgb = argb;
					}
				}
				var sf = g.MeasureString(text, sampleFont);
				var sfWidth2_neg = -sf.Width * 0.5f;
				var sfHeight2_neg = -sf.Height * 0.5f;

				// For TextAngle 0 or 180 the alignments shift the centre point by half the text
				// size, and the text is drawn centred on that point, turned half a turn about it
				// for 180.
				if (textAngl == 0 || textAngl == 180)
				{
					// In a vertical layout centerX ends up as y, so orthogonal alignment moves it
					// by half the text height, and alignment moves centerY, the x coordinate, by
					// half the width. In the horizontal case, half the width is used for the x
					// shift and half the height for y.
					if (pi.isVertical)
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
							centerX = isReversed ? centerX + sfHeight2_neg : centerX - sfHeight2_neg;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							centerX = isReversed ? centerX - sfHeight2_neg : centerX + sfHeight2_neg;
						if (alignment == C1GaugeAlignment.Out)
							centerY = isExtendedToMinMax ? centerY + sfWidth2_neg : centerY - sfWidth2_neg;
						else if (alignment == C1GaugeAlignment.In)
							centerY = isExtendedToMinMax ? centerY - sfWidth2_neg : centerY + sfWidth2_neg;
					}
					else
					{
						if (orthogonalAlignment == C1GaugeAlignment.Out)
							centerY = isReversed ? centerY + sfWidth2_neg : centerY - sfWidth2_neg;
						else if (orthogonalAlignment == C1GaugeAlignment.In)
							centerY = isReversed ? centerY - sfWidth2_neg : centerY + sfWidth2_neg;
						if (alignment == C1GaugeAlignment.Out)
							centerX = isExtendedToMinMax ? centerX + sfHeight2_neg : centerX - sfHeight2_neg;
						else if (alignment == C1GaugeAlignment.In) 
							centerX = isExtendedToMinMax ? centerX - sfHeight2_neg : centerX + sfHeight2_neg;
					}

					// centerY and centerX are read crossed here, giving the x and y of the label
					// centre plus any shadow offset.
					float cx = (float)(tx + centerY);
					float cy = (float)(ty + centerX);

					if (textAngl == 0)
						g.DrawString(text, sampleFont, brush, cx + sfWidth2_neg, cy + sfHeight2_neg);
					else
					{
						g.TranslateTransform(cx, cy);
						g.RotateTransform(180);

						g.DrawString(text, sampleFont, brush, sfWidth2_neg, sfHeight2_neg);

						g.ResetTransform();
					}

					// The hit rectangle is rotated by textAngl, so it matches the drawn text for
					// both 0 and 180.
					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate(cx, cy);
						matrix.Rotate((float)textAngl);
					
						Region curRegion = new Region(new RectangleF(sfWidth2_neg, sfHeight2_neg, sf.Width, sf.Height));
						curRegion.Transform(matrix);
					
						matrix.Dispose();
					
						if (data == null)
							data = new HitRegion(this);
						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
				else
				{
					// At 90 or 270 the text lies on its side, so each shift uses the other
					// half-size compared with the 0/180 case.
					if (textAngl == 90 || textAngl == 270) 
					{
						if (pi.isVertical)
						{
							if (orthogonalAlignment == C1GaugeAlignment.Out)
								centerX = isReversed ? centerX + sfWidth2_neg : centerX - sfWidth2_neg;
							else if (orthogonalAlignment == C1GaugeAlignment.In)
								centerX = isReversed ? centerX - sfWidth2_neg : centerX + sfWidth2_neg;
							if (alignment == C1GaugeAlignment.Out)
								centerY = isExtendedToMinMax ? centerY + sfHeight2_neg : centerY - sfHeight2_neg;
							else if (alignment == C1GaugeAlignment.In)
								centerY = isExtendedToMinMax ? centerY - sfHeight2_neg : centerY + sfHeight2_neg;
						}
						else
						{
							if (orthogonalAlignment == C1GaugeAlignment.Out)
								centerY = isReversed ? centerY + sfHeight2_neg : centerY - sfHeight2_neg;
							else if (orthogonalAlignment == C1GaugeAlignment.In)
								centerY = isReversed ? centerY - sfHeight2_neg : centerY + sfHeight2_neg;
							if (alignment == C1GaugeAlignment.Out)
								centerX = isExtendedToMinMax ? centerX + sfWidth2_neg : centerX - sfWidth2_neg;
							else if (alignment == C1GaugeAlignment.In)
								centerX = isExtendedToMinMax ? centerX - sfWidth2_neg : centerX + sfWidth2_neg;
						}
					}
					else
					{
						// Other angles keep the anchor point where it is and instead move the
						// text's edge onto it through sfWidth2_neg and sfHeight2_neg, as the
						// radial renderer does, before rotating by TextAngle about the anchor.
						if (pi.isVertical)
						{
							if (orthogonalAlignment == C1GaugeAlignment.Out)
								sfHeight2_neg = isReversed ? -sf.Height : 0;
							else if (orthogonalAlignment == C1GaugeAlignment.In)
								sfHeight2_neg = isReversed ? 0 : -sf.Height;
							if (alignment == C1GaugeAlignment.Out)
								sfWidth2_neg = isExtendedToMinMax ? -sf.Width : 0;
							else if (alignment == C1GaugeAlignment.In)
								sfWidth2_neg = isExtendedToMinMax ? 0 : -sf.Width;
						}
						else
						{
							if (orthogonalAlignment == C1GaugeAlignment.Out)
								sfWidth2_neg = isReversed ? -sf.Width : 0;
							else if (orthogonalAlignment == C1GaugeAlignment.In)
								sfWidth2_neg = isReversed ? 0 : -sf.Width;
							if (alignment == C1GaugeAlignment.Out)
								sfHeight2_neg = isExtendedToMinMax ? -sf.Height : 0;
							else if (alignment == C1GaugeAlignment.In)
								sfHeight2_neg = isExtendedToMinMax ? 0 : -sf.Height;
						}
					}
					float cx = (float)(tx + centerY);
					float cy = (float)(ty + centerX);

					g.TranslateTransform(cx, cy);
					g.RotateTransform((float)textAngl);

					g.DrawString(text, sampleFont, brush, sfWidth2_neg, sfHeight2_neg);

					g.ResetTransform();

					if (!shadow && GetHost())
					{
						Matrix matrix = new Matrix();
						matrix.Translate(cx, cy);
						matrix.Rotate((float)textAngl);
					
						Region curRegion = new Region(new RectangleF(sfWidth2_neg, sfHeight2_neg, sf.Width, sf.Height));
						curRegion.Transform(matrix);
					
						matrix.Dispose();
					
						if (data == null)
							data = new HitRegion(this);
						data.Union(curRegion);
						curRegion.Dispose();
					}
				}
			}
			// Same disposal rule as the radial renderer.
			if (brush != null)
				brush.Dispose();
			if (internalFont)
				sampleFont.Dispose();
		}
#endregion

		#region Private instance methods

		/// <summary>
		/// Looks the name up first in the owner's CommonFonts, then in the container's. Returns
		/// null when the name is empty or neither lookup yields a template, which makes the
		/// renderers use this instance's own Color, Font and FontSize.
		/// </summary>
		private CommonFont GetCommonFont()
		{
			CommonFont cf = null;
			string cfn = CommonFontName;
			if (cfn.Length > 0)
			{
				cf = Owner.CommonFonts[cfn];
				if (cf == null)
					cf = Owner.GaugeContainer.CommonFonts()[cfn];
			}
			return cf;
		}

		#endregion
	}
}

/*
 * Draws one text label on a radial or linear gauge and saves its settings as XML attributes. The
 * label's place comes from a fixed Angle or Position, from a fixed Value, or from a pointer's
 * current value. Its text is either Text or that value, scaled and formatted. LoadAttributes and
 * SaveAttributes handle every setting. LoadViewAttributes and SaveViewAttributes skip the value,
 * pointer, scaling and sequence settings. Render picks the radial or linear routine by owner type.
 * Each routine works out the value and the text, lets the owner's FormatLabel handler change the
 * text, chooses font and brush, positions and draws the string, and builds a hit-test region.
 * Every property setter calls Redraw only when the stored value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Owner, Location, Alignment, AlignmentOffset, Shadow, Clippings and CheckValue come from
	/// C1GaugeDecorator. Both render routines read these inherited values alongside this class's
	/// own settings.
	/// </summary>
	internal class C1GaugeSingleLabel : C1GaugeDecorator
	{
		#region Fields

		/// <summary>
		/// Degrees on a radial gauge; NaN means the angle comes from the value instead. The radial
		/// renderer adds 270 before using it.
		/// </summary>
		private double _angle = double.NaN;
		/// <summary>
		/// Fraction along a linear axis, multiplied by AxisLength and added to AxisStart; NaN means
		/// the position comes from the value.
		/// </summary>
		private double _position = double.NaN;
		/// <summary>
		/// NaN means no fixed value. In that case, a PointerIndex of 0 or more makes the label
		/// follow that pointer.
		/// </summary>
		private double _value = double.NaN;
		/// <summary>
		/// -1 means no pointer. Only values of 0 or more are passed to Owner.GetPointerValue.
		/// </summary>
		private int _pointerIndex = -1;
		/// <summary>
		/// Passed to GetPointerValue and returned by ShouldIgnoreSweepTime.
		/// </summary>
		private bool _immediateUpdate;
		/// <summary>
		/// Shown number = value * _valueFactor + _valueOffset. For example, 50 * 2 + 10 gives 110.
		/// </summary>
		private double _valueFactor = 1.0;
		private double _valueOffset;

		//--------------------------------

		private int _sequenceNo = -1;
		/// <summary>
		/// Used only when _text is empty; an empty format falls back to
		/// GaugeConst.Label_DefaultFormat.
		/// </summary>
		private string _format = string.Empty;
		private string _text = string.Empty;
		/// <summary>
		/// When non-empty, the named common font supplies color, font and size instead of _color,
		/// _font and _fontSize.
		/// </summary>
		private string _commonFontName = string.Empty;
		/// <summary>
		/// Color.Empty means the container's ForeColor is used when no value color applies.
		/// </summary>
		private Color _color = Color.Empty;
		/// <summary>
		/// Null means the container's Font is used.
		/// </summary>
		private Font _font;
		/// <summary>
		/// NaN keeps the chosen font's own size. Otherwise the font is rebuilt in pixels at
		/// _fontSize times the gauge scale.
		/// </summary>
		private double _fontSize = double.NaN;
		/// <summary>
		/// Extra rotation of the text in degrees; it is normalized with GaugeUtil.Mod360 at render
		/// time.
		/// </summary>
		private double _textAngle;
		/// <summary>
		/// Placement of the text box across the needle or axis direction; Alignment handles the
		/// other direction.
		/// </summary>
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		private double _orthogonalOffset;
		/// <summary>
		/// Radial only. When true, the text turns with the needle instead of keeping a fixed
		/// orientation.
		/// </summary>
		private bool _isRotated;
		private bool _allowFlip;

		#endregion

		//--------------------------------

		#region Constructor

		public C1GaugeSingleLabel()
		{
		}

		#endregion

		//--------------------------------

		#region Serialization

		internal override string GetXmlNodeName()
		{
			return "singleLabel";
		}

		//--------------------------------

		internal override void LoadAttributes(XmlNode node)
		{
			// The base attributes are read first; then each value goes through its property, so
			// the setter checks apply. For example, a sequenceNo below -1 or a fontSize of zero or
			// less leaves the current value in place.
			base.LoadAttributes(node);

			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);
			Value = XmlUtil.Read(node, "value", double.NaN);
			PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
			ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
			ValueFactor = XmlUtil.Read(node, "valueFactor", 1.0);
			ValueOffset = XmlUtil.Read(node, "valueOffset", 0.0);
			SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
			Format = XmlUtil.Read(node, "format", string.Empty);
			Text = XmlUtil.Read(node, "text", string.Empty);
			CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);

			// A missing color attribute resets to Color.Empty, so loading into an existing label
			// clears any color it had before.
			string str = XmlUtil.Read(node, "color", string.Empty);
			if (str.Length > 0)
			{
				Color = GaugeUtil.ParseColor(str);
			}
			else
			{
				ResetColor();
			}

			str = XmlUtil.Read(node, "font", string.Empty);
			if (str.Length > 0)
			{
				// Parsed with the invariant culture to match the invariant-culture string that
				// SaveAttributes writes.
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
			}
			else
			{
				Font = null;
			}

			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

			// Enum.Parse is case-sensitive and throws on a name that is not in C1GaugeAlignment. A
			// missing attribute means Center.
			str = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (str.Length > 0)
			{
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), str);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
			IsRotated = XmlUtil.Read(node, "isRotated", false);
			AllowFlip = XmlUtil.Read(node, "allowFlip", false);
		}

		//--------------------------------

		internal override void SaveAttributes(XmlWriter writer)
		{
			// Each attribute is written with the same default that LoadAttributes uses when the
			// attribute is absent.
			base.SaveAttributes(writer);

			// ShouldSerializeAngle is true only on a radial owner, and ShouldSerializePosition
			// only on a linear one. So only the setting that applies to the owner's gauge type is
			// saved.
			if (ShouldSerializeAngle())
				writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));
			if (ShouldSerializePosition())
				writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));
			XmlUtil.Write(writer, "value", Value, double.NaN);
			XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);
			XmlUtil.Write(writer, "immediateUpdate", ImmediateUpdate, false);
			XmlUtil.Write(writer, "valueFactor", ValueFactor, 1.0);
			XmlUtil.Write(writer, "valueOffset", ValueOffset, 0.0);
			XmlUtil.Write(writer, "sequenceNo", SequenceNo, -1);
			XmlUtil.Write(writer, "format", Format, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);

			// Empty colors are not written; loading then finds no attribute and resets to Empty.
			if (ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			// A null font writes no attribute, and LoadAttributes turns a missing attribute back
			// into null.
			if (Font != null)
			{
				string str = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", str);
			}

			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

			// Center is left out because LoadAttributes treats a missing attribute as Center.
			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			// These flags are written only when true on a radial owner; a missing attribute reads
			// back as false.
			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
		}

		//--------------------------------

		internal override void LoadViewAttributes(XmlNode node)
		{
			// Reads only the display settings. Value, PointerIndex, ImmediateUpdate, ValueFactor,
			// ValueOffset and SequenceNo keep whatever they held before.
			base.LoadViewAttributes(node);

			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);
			Format = XmlUtil.Read(node, "format", string.Empty);
			Text = XmlUtil.Read(node, "text", string.Empty);
			CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);

			string str = XmlUtil.Read(node, "color", string.Empty);
			if (str.Length > 0)
			{
				Color = GaugeUtil.ParseColor(str);
			}
			else
			{
				ResetColor();
			}

			str = XmlUtil.Read(node, "font", string.Empty);
			if (str.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
			}
			else
			{
				Font = null;
			}

			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

			str = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (str.Length > 0)
			{
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), str);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
			IsRotated = XmlUtil.Read(node, "isRotated", false);
			AllowFlip = XmlUtil.Read(node, "allowFlip", false);
		}

		//--------------------------------

		internal override void SaveViewAttributes(XmlWriter writer)
		{
			// Writes the same display subset that LoadViewAttributes reads, with the same defaults
			// and conditions as SaveAttributes.
			base.SaveViewAttributes(writer);

			if (ShouldSerializeAngle())
				writer.WriteAttributeString("angle", Angle.ToString(CultureInfo.InvariantCulture));
			if (ShouldSerializePosition())
				writer.WriteAttributeString("position", Position.ToString(CultureInfo.InvariantCulture));
			XmlUtil.Write(writer, "format", Format, string.Empty);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);

			if (ShouldSerializeColor())
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			if (Font != null)
			{
				string str = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", str);
			}

			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			XmlUtil.Write(writer, "textAngle", TextAngle, 0.0);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			if (ShouldSerializeAllowFlip())
				writer.WriteAttributeString("allowFlip", AllowFlip.ToString());
		}

		#endregion

		//--------------------------------

		#region Overrides

		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeSingleLabel();
		}

		//--------------------------------

		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);

			// The cast throws InvalidCastException if d is some other decorator type.
			C1GaugeSingleLabel d2 = (C1GaugeSingleLabel)d;

			// Fields are copied directly, bypassing the setters, so no Redraw or value checks
			// happen during the copy.
			_angle = d2._angle;
			_position = d2._position;
			_value = d2._value;
			_pointerIndex = d2._pointerIndex;
			_immediateUpdate = d2._immediateUpdate;
			_valueFactor = d2._valueFactor;
			_valueOffset = d2._valueOffset;

			_sequenceNo = d2._sequenceNo;
			_format = d2._format;
			_text = d2._text;
			_commonFontName = d2._commonFontName;
			_color = d2._color;
			// Font is a reference type, so both labels end up holding the same Font object.
			_font = d2._font;
			_fontSize = d2._fontSize;
			_textAngle = d2._textAngle;
			_orthogonalAlignment = d2._orthogonalAlignment;
			_orthogonalOffset = d2._orthogonalOffset;
			_isRotated = d2._isRotated;
			_allowFlip = d2._allowFlip;
		}

		//--------------------------------

		internal override bool IsPropertyBrowsable(string name)
		{
			// A label that uses a common font draws with that font's color and size, so its own
			// Color, Font and FontSize are hidden.
			if (_commonFontName.Length > 0)
			{
				if (name == "Color" || name == "Font" || name == "FontSize")
					return false;
			}
			// Angle, AllowFlip and IsRotated only affect radial rendering, so they are hidden on a
			// linear owner.
			if (name == "Angle" || name == "AllowFlip" || name == "IsRotated")
			{
				if (Owner is C1LinearGauge)
					return false;
			}
			// Position only affects linear rendering, so it is hidden on a radial owner.
			if (name == "Position")
			{
				if (Owner is C1RadialGauge)
					return false;
			}

			return base.IsPropertyBrowsable(name);
		}

		#endregion

		//--------------------------------

		#region Properties

		public double Angle
		{
			get { return _angle; }
			set
			{
				// NaN never equals NaN, so assigning NaN while the angle is already NaN still
				// counts as a change and calls Redraw. Position, Value and FontSize behave the
				// same way.
				if (_angle != value)
				{
					_angle = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeAngle()
		{
			// Used by both save methods to decide whether to write the angle attribute.
			return (!double.IsNaN(Angle) && Owner is C1RadialGauge);
		}

		protected void ResetAngle()
		{
			Angle = double.NaN;
		}

		//--------------------------------

		public double Position
		{
			get { return _position; }
			set
			{
				if (_position != value)
				{
					_position = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializePosition()
		{
			// Position is saved only for a linear owner, mirroring the angle rule.
			return (!double.IsNaN(Position) && Owner is C1LinearGauge);
		}

		protected void ResetPosition()
		{
			Position = double.NaN;
		}

		//--------------------------------

		[DefaultValue(double.NaN)]
		public double Value
		{
			get { return _value; }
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
			get { return _pointerIndex; }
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
			get { return _immediateUpdate; }
			set
			{
				if (_immediateUpdate != value)
				{
					_immediateUpdate = value;
					Redraw();
				}
			}
		}

		[DefaultValue(1.0)]
		public double ValueFactor
		{
			get { return _valueFactor; }
			set
			{
				// NaN is rejected and the previous factor is kept; infinities are accepted.
				if (_valueFactor != value && !double.IsNaN(value))
				{
					_valueFactor = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double ValueOffset
		{
			get { return _valueOffset; }
			set
			{
				// NaN is rejected and the previous offset is kept.
				if (_valueOffset != value && !double.IsNaN(value))
				{
					_valueOffset = value;
					Redraw();
				}
			}
		}

		//--------------------------------

		[DefaultValue(-1)]
		public int SequenceNo
		{
			get { return _sequenceNo; }
			set
			{
				// Values below -1 are ignored. -1 takes the label out of any sequence; 0 or more
				// selects the label list passed to CheckValue.
				if (_sequenceNo != value && value >= -1)
				{
					_sequenceNo = value;
					Redraw();
				}
			}
		}

		[DefaultValue("")]
		[Localizable(true)]
		public string Format
		{
			get { return _format; }
			set
			{
				// Null becomes the empty string, so the render code can test Length without a null
				// check. Text and CommonFontName do the same.
				if (value == null)
					value = string.Empty;

				if (_format != value)
				{
					_format = value;
					Redraw();
				}
			}
		}

		[DefaultValue("")]
		[Localizable(true)]
		[Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
		public string Text
		{
			get { return _text; }
			set
			{
				if (value == null)
					value = string.Empty;

				if (_text != value)
				{
					_text = value;
					Redraw();
				}
			}
		}

		[DefaultValue("")]
		public string CommonFontName
		{
			get { return _commonFontName; }
			set
			{
				if (value == null)
					value = string.Empty;

				if (_commonFontName != value)
				{
					_commonFontName = value;
					Redraw();
				}
			}
		}

		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeColor()
		{
			return (Color != Color.Empty);
		}

		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		[DefaultValue(null)]
		[Localizable(true)]
		public Font Font
		{
			get { return _font; }
			set
			{
				if (_font != value)
				{
					_font = value;
					Redraw();
				}
			}
		}

		[DefaultValue(double.NaN)]
		public double FontSize
		{
			get { return _fontSize; }
			set
			{
				if (_fontSize != value)
				{
					// Only NaN (use the font's size) or a positive size is stored; zero and
					// negative values are ignored.
					if (double.IsNaN(value) || value > 0)
					{
						_fontSize = value;
						Redraw();
					}
				}
			}
		}

		[DefaultValue(0.0)]
		public double TextAngle
		{
			get { return _textAngle; }
			set
			{
				// NaN is rejected so that the Mod360 normalization at render time always gets a
				// number.
				if (_textAngle != value && !double.IsNaN(value))
				{
					_textAngle = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get { return _orthogonalAlignment; }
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
			get { return _orthogonalOffset; }
			set
			{
				// NaN is rejected; the offset is later scaled by K on radial gauges and by Kabs on
				// linear ones.
				if (_orthogonalOffset != value && !double.IsNaN(value))
				{
					_orthogonalOffset = value;
					Redraw();
				}
			}
		}

		public bool IsRotated
		{
			get { return _isRotated; }
			set
			{
				if (_isRotated != value)
				{
					_isRotated = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeIsRotated()
		{
			// Saved only when true and the owner is radial, the only gauge type that reads it.
			return (IsRotated && Owner is C1RadialGauge);
		}

		protected void ResetIsRotated()
		{
			IsRotated = false;
		}

		public bool AllowFlip
		{
			get { return _allowFlip; }
			set
			{
				if (_allowFlip != value)
				{
					_allowFlip = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeAllowFlip()
		{
			return (AllowFlip && Owner is C1RadialGauge);
		}

		protected void ResetAllowFlip()
		{
			AllowFlip = false;
		}

		#endregion

		//--------------------------------

		#region Internals

		internal override double DefaultLocation
		{
			get { return 65; }
		}

		//--------------------------------

		internal override void Render(Graphics g, bool shadow)
		{
			// Clipping is set before drawing and reset at the end. The hit-test spot takes g.Clip
			// before the reset, so its region is limited to the visible area. An owner that is
			// neither radial nor linear draws nothing.
			GaugeContainer container = Owner.GaugeContainer;

			container.UpdateClipping(g, Owner, null, Clippings);

			HitTestSpot spot = null;

			if (Owner is C1RadialGauge)
			{
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}
			else if (Owner is C1LinearGauge)
			{
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}

			// spot stays null when nothing was drawn, when this is the shadow pass, or when the
			// label is not hit-testable.
			if (spot != null)
			{
				spot.UpdateClipping(g.Clip);
				container.HotSpotList.Add(spot);
			}

			container.ResetClipping(g);
		}

		//--------------------------------

		internal override bool IsBound()
		{
			// A label that follows a pointer with no fixed Value counts as bound.
			if (PointerIndex >= 0 && double.IsNaN(Value))
				return true;

			return base.IsBound();
		}

		//--------------------------------

		internal override bool ShouldIgnoreSweepTime()
		{
			return ImmediateUpdate;
		}

		//--------------------------------

		internal override bool IsInSequence()
		{
			// In a sequence only when SequenceNo is 0 or more and there is a value to show, fixed
			// or from a pointer.
			return (SequenceNo >= 0 && (!double.IsNaN(Value) || PointerIndex >= 0));
		}

		//--------------------------------

		internal override void CountValues()
		{
			// Works out the value the same way as the render routines and passes it to CheckValue
			// with the sequence's label list. Labels with no value are skipped.
			if (SequenceNo >= 0)
			{
				double val = Value;

				if (PointerIndex >= 0 && double.IsNaN(val))
				{
					val = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
				}

				if (!double.IsNaN(val))
				{
					CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), val);
				}
			}
		}

		#endregion

		//--------------------------------

		#region Private Methods (Radial)

		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
		{
			// A fixed Value takes priority; the pointer is read only when Value is NaN and
			// PointerIndex is 0 or more.
			double val = Value;

			if (PointerIndex >= 0 && double.IsNaN(val))
			{
				val = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
			}

			// In a sequence, a false CheckValue result stops the drawing. Labels without a value
			// skip this check.
			if (SequenceNo >= 0 && !double.IsNaN(val) && !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), val))
				return;

			double sweepVal;
			string text = Text;

			// With no value, sweepVal stays NaN and the text is Text alone, which may be empty.
			if (double.IsNaN(val))
			{
				sweepVal = val;
			}
			else
			{
				// The scaled value drives the text, but position and value colors below still use
				// the unscaled val. For example, val 50 with factor 2 and offset 10 shows 110 at
				// the position of 50.
				sweepVal = val * ValueFactor + ValueOffset;

				if (text.Length == 0)
				{
					string format = Format;

					if (format.Length == 0)
						format = GaugeConst.Label_DefaultFormat;

					text = sweepVal.ToString(format, CultureInfo.CurrentCulture);
				}
			}

			// The handler sees the raw value, the scaled value and the proposed text, and may
			// replace the text. An empty result draws nothing.
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);

			e.Update(val, sweepVal, text);

			Owner.RaiseFormatLabel(e);

			text = e.Text;

			if (text.Length == 0)
				return;

			// Chooses the anchor angle in degrees. A fixed Angle gets 270 added. Otherwise the
			// value's ValueToAlpha result scales SweepAngle from StartAngle: for example, 0.5 *
			// 270 + 135 = 270. With no value the OffAngle is used, and NaN there draws nothing.
			double alpha = Angle;

			if (!double.IsNaN(alpha))
			{
				alpha += 270.0;
			}
			else if (!double.IsNaN(val))
			{
				alpha = Owner.ValueToAlpha(val) * rgi.SweepAngle + rgi.StartAngle;
			}
			else
			{
				alpha = rgi.OffAngle;
				if (double.IsNaN(alpha))
					return;
			}

			// Distance from the gauge center to the anchor, in scaled units.
			double posInscribedRect = Location * rgi.K + AlignmentOffset;

			CommonFont commonFont = GetCommonFont();

			Color clr;
			double fontSize;
			Font font;

			if (commonFont != null)
			{
				clr = commonFont.Color;
				fontSize = commonFont.FontSize;
				font = commonFont.Font;
			}
			else
			{
				clr = Color;
				fontSize = FontSize;
				font = Font;
			}

			if (font == null)
			{
				font = Owner.GaugeContainer.Font;
			}

			// The rebuilt font is sized in pixels. For example, FontSize 10 with K 1.5 gives 15
			// px. It is created here, so it is disposed on every exit only when fontSize is not
			// NaN; otherwise the font belongs to the label, the common font or the container.
			if (!double.IsNaN(fontSize))
			{
				font = new Font(font.FontFamily, (float)(fontSize * rgi.K), font.Style, GraphicsUnit.Pixel,
					font.GdiCharSet, font.GdiVerticalFont);
			}

			// Fonts under 0.1 units are not drawn.
			if (font.Size < 0.1)
			{
				if (!double.IsNaN(fontSize))
					font.Dispose();
				return;
			}

			SolidBrush brush = null;

			// The shadow pass uses the shadow color and ignores value colors.
			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				if (!double.IsNaN(val))
				{
					ValueColorCollection vcc;
					C1GaugeValueColorFalloff falloffType = GetInnerValueColors(out vcc);

					List<C1GaugeValueColor> items = vcc.GetItemList(this);

					// Walks the value colors to find the band that holds val. Below the first
					// InnerValue, prec stays 0 and the first color is used. Past the last item,
					// item1 equals item0, so prec is 0 and the last color is used. For example,
					// with items at 0 and 100 and val 25, the blend fraction is (25 - 0) * (1/100)
					// = 0.25. The walk stops at the first InnerValue above val, so it finds the
					// band only if the list is ascending.
					if (items.Count > 0)
					{
						int index = 0;
						C1GaugeValueColor item0 = items[0];
						C1GaugeValueColor item1 = item0;

						ColorData cd0 = new ColorData(item0.ColorIntFore, 0);
						ColorData cd1 = cd0;

						double prec = 0;

						if (val >= item1.InnerValue)
						{
							do
							{
								index++;

								item0 = item1;
								cd0 = cd1;

								if (index >= items.Count)
									break;

								item1 = items[index];

								cd1 = new ColorData(item1.ColorIntFore, 0);
							} while (val >= item1.InnerValue);

							// prec holds the reciprocal of the band width; a zero-width band keeps
							// prec at 0 and uses a solid color.
							prec = item1.InnerValue - item0.InnerValue;

							if (prec != 0)
								prec = 1 / prec;
						}

						if (falloffType == C1GaugeValueColorFalloff.None || prec == 0)
						{
							brush = new SolidBrush(item0.ColorIntFore);
						}
						else
						{
							int iclr = cd0.BlendRich(
								(float)((val - item0.InnerValue) * prec), cd1,
								falloffType);

							brush = new SolidBrush(Color.FromArgb(iclr));
						}
					}
				}

				// With no value or no value colors, the label color is used, falling back to the
				// container's ForeColor.
				if (brush == null)
				{
					if (clr.IsEmpty)
						clr = Owner.GaugeContainer.ForeColor;

					brush = new SolidBrush(clr);
				}
			}

			C1GaugeAlignment align = Alignment;
			C1GaugeAlignment inOut = OrthogonalAlignment;

			double orthOffset = OrthogonalOffset * rgi.K;
			bool flipOrthOff = false;

			// A negative sweep reverses the direction of travel. The orthogonal offset is negated
			// and the In/Out placements below are swapped through flipOrthOff.
			if (rgi.SweepAngle < 0)
			{
				orthOffset = -orthOffset;
				flipOrthOff = true;
			}

			// The special-angle checks below compare against this normalized angle.
			double textAngle = GaugeUtil.Mod360(TextAngle);
			double xc = rgi.PX;
			double yc = rgi.PY;

			if (shadow)
			{
				xc += Shadow.OffsetXInt;
				yc += Shadow.OffsetYInt;
			}

			// The text is measured once. The default box offsets center the text on the anchor
			// point.
			SizeF sz1 = g.MeasureString(text, font);

			float rectTextX = -sz1.Width * 0.5f;
			float rectTextY = -sz1.Height * 0.5f;

			// Unrotated mode: the anchor is a point on the circle, and the text keeps its own
			// TextAngle about that point.
			if (!IsRotated)
			{
				// normal orientation

				alpha *= (Math.PI / 180);

				// The offset moves the anchor sideways to the radius. The angle grows by
				// atan2(offset, r) and the radius becomes the hypotenuse. For example, r 100 and
				// offset 10 give about 5.71 degrees more and r about 100.5.
				if (orthOffset != 0)
				{
					alpha += Math.Atan2(orthOffset, posInscribedRect);
					posInscribedRect = Math.Sqrt(posInscribedRect * posInscribedRect + orthOffset * orthOffset);
				}

				double x = Math.Cos(alpha) * posInscribedRect + xc;
				double y = Math.Sin(alpha) * posInscribedRect + yc;

				// Out puts the box's left edge on the anchor and Center puts its right edge there;
				// with a reversed sweep these swap. Any other value keeps the box centered. The
				// vertical Alignment test below works the same way with the box height.
				if (inOut == C1GaugeAlignment.Out)
				{
					rectTextX = (flipOrthOff) ? -sz1.Width : 0;
				}
				else if (inOut == C1GaugeAlignment.Center)
				{
					rectTextX = (flipOrthOff) ? 0 : -sz1.Width;
				}

				if (align == C1GaugeAlignment.Out)
				{
					rectTextY = -sz1.Height;
				}
				else if (align == C1GaugeAlignment.Center)
				{
					rectTextY = 0;
				}


				// With no text rotation the string is drawn without touching the transform.
				if (textAngle == 0)
				{
					g.DrawString(text, font, brush,
						(float)(x + rectTextX), (float)(y + rectTextY));
				}
				else
				{
					g.TranslateTransform((float)x, (float)y);
					g.RotateTransform((float)textAngle);
					g.DrawString(text, font, brush, rectTextX, rectTextY);
					g.ResetTransform();
				}

				// The hit region is the text box passed through the same translate-and-rotate used
				// for drawing.
				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate((float)x, (float)y);
					m.Rotate((float)textAngle);

					Region rgn = new Region(new RectangleF(rectTextX, rectTextY, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}
			else if (textAngle == 0 || textAngle == 180)
			{
				// needle's orthogonal orientation

				double x = rectTextX;
				double y;

				// After rotating by alpha + 90, the point (0, -r) lands on the anchor, so the text
				// runs sideways to the needle.
				alpha = GaugeUtil.Mod360(alpha + 90);

				// Turns the text 180 degrees and moves it to +r when it would otherwise read
				// upside down. That happens with TextAngle 0 and AllowFlip in the left half (90 to
				// 270 degrees), or with TextAngle 180 unless AllowFlip is set and the angle is
				// outside that half.
				if (textAngle == 0 && AllowFlip && alpha > 90 && alpha < 270 ||
					textAngle == 180 && (!AllowFlip || alpha >= 90 && alpha <= 270))
				{
					alpha = GaugeUtil.Mod360(alpha - 180);

					if (align == C1GaugeAlignment.Out)
					{
						y = posInscribedRect;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						y = posInscribedRect - sz1.Height;
					}
					else
					{
						y = posInscribedRect + rectTextY;
					}

					if (inOut == C1GaugeAlignment.Out)
					{
						x = (flipOrthOff) ? 0 : -sz1.Width;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						x = (flipOrthOff) ? -sz1.Width : 0;
					}

					// After the 180-degree turn the sideways axis is reversed, so the offset is
					// subtracted here and added in the other branch.
					x -= orthOffset;
				}
				else
				{
					if (align == C1GaugeAlignment.Out)
					{
						y = -posInscribedRect - sz1.Height;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						y = -posInscribedRect;
					}
					else
					{
						y = -posInscribedRect + rectTextY;
					}

					if (inOut == C1GaugeAlignment.Out)
					{
						x = (flipOrthOff) ? -sz1.Width : 0;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						x = (flipOrthOff) ? 0 : -sz1.Width;
					}

					x += orthOffset;
				}

				// Rotation is about the gauge center, not the anchor, because the anchor was
				// expressed in the rotated frame.
				g.TranslateTransform((float)xc, (float)yc);
				g.RotateTransform((float)alpha);
				g.DrawString(text, font, brush, (float)x, (float)y);
				g.ResetTransform();

				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate((float)xc, (float)yc);
					m.Rotate((float)alpha);

					Region rgn = new Region(new RectangleF(
						(float)x, (float)y, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}
			else if (textAngle == 90 || textAngle == 270)
			{
				// needle's normal orientation

				double x;
				double y = rectTextY;

				// After rotating by alpha + 180, the point (-r, 0) lands on the anchor, so the
				// text runs along the needle.
				alpha = GaugeUtil.Mod360(alpha + 180);

				// Same flip rule as the sideways case, tested with TextAngle 90 and 270.
				if (textAngle == 90 && AllowFlip && alpha > 90 && alpha < 270 ||
					textAngle == 270 && (!AllowFlip || alpha >= 90 && alpha <= 270))
				{
					alpha = GaugeUtil.Mod360(alpha - 180);

					if (align == C1GaugeAlignment.Out)
					{
						x = posInscribedRect;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						x = posInscribedRect - sz1.Width;
					}
					else
					{
						x = posInscribedRect + rectTextX;
					}

					if (inOut == C1GaugeAlignment.Out)
					{
						y = (flipOrthOff) ? -sz1.Height : 0;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						y = (flipOrthOff) ? 0 : -sz1.Height;
					}

					y += orthOffset;
				}
				else
				{
					if (align == C1GaugeAlignment.Out)
					{
						x = -posInscribedRect - sz1.Width;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						x = -posInscribedRect;
					}
					else
					{
						x = -posInscribedRect + rectTextX;
					}

					if (inOut == C1GaugeAlignment.Out)
					{
						y = (flipOrthOff) ? 0 : -sz1.Height;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						y = (flipOrthOff) ? -sz1.Height : 0;
					}

					y -= orthOffset;
				}

				g.TranslateTransform((float)xc, (float)yc);
				g.RotateTransform((float)alpha);
				g.DrawString(text, font, brush, (float)x, (float)y);
				g.ResetTransform();

				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate((float)xc, (float)yc);
					m.Rotate((float)alpha);

					Region rgn = new Region(new RectangleF(
						(float)x, (float)y, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}
			else
			{
				// custom angle

				double totalAngle = GaugeUtil.Mod360(alpha + textAngle + 90);

				// With AllowFlip, an upside-down angle is turned 180 degrees. Alignment and
				// OrthogonalAlignment are then remapped, Out to In and Center to Out, so the box
				// stays on the same side.
				if (AllowFlip && totalAngle > 90 && totalAngle < 270)
				{
					totalAngle = GaugeUtil.Mod360(totalAngle + 180);

					if (align == C1GaugeAlignment.Out)
					{
						align = C1GaugeAlignment.In;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						align = C1GaugeAlignment.Out;
					}

					if (inOut == C1GaugeAlignment.Out)
					{
						inOut = C1GaugeAlignment.In;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						inOut = C1GaugeAlignment.Out;
					}
				}

				alpha *= (Math.PI / 180);

				if (orthOffset != 0)
				{
					alpha += Math.Atan2(orthOffset, posInscribedRect);
					posInscribedRect = Math.Sqrt(posInscribedRect * posInscribedRect + orthOffset * orthOffset);
				}

				double x = Math.Cos(alpha) * posInscribedRect + xc;
				double y = Math.Sin(alpha) * posInscribedRect + yc;

				if (inOut == C1GaugeAlignment.Out)
				{
					rectTextX = (flipOrthOff) ? -sz1.Width : 0;
				}
				else if (inOut == C1GaugeAlignment.Center)
				{
					rectTextX = (flipOrthOff) ? 0 : -sz1.Width;
				}

				if (align == C1GaugeAlignment.Out)
				{
					rectTextY = -sz1.Height;
				}
				else if (align == C1GaugeAlignment.Center)
				{
					rectTextY = 0;
				}

				g.TranslateTransform((float)x, (float)y);
				g.RotateTransform((float)totalAngle);
				g.DrawString(text, font, brush, rectTextX, rectTextY);
				g.ResetTransform();

				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate((float)x, (float)y);
					m.Rotate((float)totalAngle);

					Region rgn = new Region(new RectangleF(rectTextX, rectTextY, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}

			// The brush is always created in this method. The font is disposed only when it was
			// rebuilt above.
			brush.Dispose();

			if (!double.IsNaN(fontSize))
				font.Dispose();
		}

		#endregion

		//--------------------------------

		#region Private Methods (Linear) 

		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{
			// The value, text and FormatLabel steps match the radial routine.
			double val = Value;

			if (PointerIndex >= 0 && double.IsNaN(val))
			{
				val = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
			}

			if (SequenceNo >= 0 && !double.IsNaN(val) && !CheckValue(Owner.PaintInfo.GetLabels(SequenceNo), val))
				return;

			double sweepVal;
			string text = Text;

			if (double.IsNaN(val))
			{
				sweepVal = val;
			}
			else
			{
				sweepVal = val * ValueFactor + ValueOffset;

				if (text.Length == 0)
				{
					string format = Format;

					if (format.Length == 0)
					{
						format = GaugeConst.Label_DefaultFormat;
					}

					text = sweepVal.ToString(format, CultureInfo.CurrentCulture);
				}
			}

			FormatLabelEventArgs e = new FormatLabelEventArgs(this);

			e.Update(val, sweepVal, text);

			Owner.RaiseFormatLabel(e);

			text = e.Text;

			if (text.Length == 0)
				return;

			// Chooses the anchor along the axis. For example, Position 0.25 with AxisLength 200
			// and AxisStart 20 gives 70. Otherwise the value's ValueToAlpha result is used, then
			// OffPosition; NaN there draws nothing.
			double axisPosition = Position;

			if (!double.IsNaN(axisPosition))
			{
				axisPosition = axisPosition * lgi.AxisLength + lgi.AxisStart;
			}
			else if (!double.IsNaN(val))
			{
				axisPosition = Owner.ValueToAlpha(val) * lgi.AxisLength + lgi.AxisStart;
			}
			else
			{
				axisPosition = lgi.OffPosition;
				if (double.IsNaN(axisPosition))
					return;
			}

			// The orthogonal offset moves the anchor along the axis and is negated when the x axis
			// is inverted.
			double xf = OrthogonalOffset * lgi.Kabs;
			bool flipOrthOff = false;

			if (lgi.XAxisInverted)
			{
				xf = -xf;
				flipOrthOff = true;
			}

			axisPosition += xf;

			CommonFont commonFont = GetCommonFont();

			Color clr;
			double fontSize;
			Font font;

			if (commonFont != null)
			{
				clr = commonFont.Color;
				fontSize = commonFont.FontSize;
				font = commonFont.Font;
			}
			else
			{
				clr = Color;
				fontSize = FontSize;
				font = Font;
			}

			if (font == null)
			{
				font = Owner.GaugeContainer.Font;
			}

			if (!double.IsNaN(fontSize))
			{
				font = new Font(font.FontFamily, (float)(fontSize * lgi.Kabs), font.Style,
					GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
			}

			if (font.Size < 0.1)
			{
				if (!double.IsNaN(fontSize))
					font.Dispose();
				return;
			}

			SolidBrush brush = null;

			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				if (!double.IsNaN(val))
				{
					ValueColorCollection vcc;
					C1GaugeValueColorFalloff falloffType = GetInnerValueColors(out vcc);

					List<C1GaugeValueColor> items = vcc.GetItemList(this);

					if (items.Count > 0)
					{
						int index = 0;
						C1GaugeValueColor item0 = items[0];
						C1GaugeValueColor item1 = item0;

						ColorData cd0 = new ColorData(item0.ColorIntFore, 0);
						ColorData cd1 = cd0;

						double prec = 0;

						if (val >= item1.InnerValue)
						{
							do
							{
								index++;

								item0 = item1;
								cd0 = cd1;

								if (index >= items.Count)
									break;

								item1 = items[index];

								cd1 = new ColorData(item1.ColorIntFore, 0);
							} while (val >= item1.InnerValue);

							prec = item1.InnerValue - item0.InnerValue;

							if (prec != 0)
								prec = 1 / prec;
						}

						if (falloffType == C1GaugeValueColorFalloff.None || prec == 0)
						{
							brush = new SolidBrush(item0.ColorIntFore);
						}
						else
						{
							int iclr = cd0.BlendRich(
								(float)((val - item0.InnerValue) * prec), cd1,
								falloffType);

							brush = new SolidBrush(Color.FromArgb(iclr));
						}
					}
				}

				if (brush == null)
				{
					if (clr.IsEmpty)
						clr = Owner.GaugeContainer.ForeColor;

					brush = new SolidBrush(clr);
				}
			}

			double textAngle = GaugeUtil.Mod360(TextAngle);
			bool flipAlignOff = false;
			// The cross-axis coordinate is the alignment offset, negated when the y axis is
			// inverted, plus Location * K + Base.
			double alignOffset = AlignmentOffset;

			if (lgi.YAxisInverted)
			{
				alignOffset = -alignOffset;
				flipAlignOff = true;
			}

			alignOffset += Location * lgi.K + lgi.Base;

			C1GaugeAlignment align = Alignment;
			C1GaugeAlignment inOut = OrthogonalAlignment;

			// Only the shadow pass gets a nonzero offset.
			double xc = 0;
			double yc = 0;

			if (shadow)
			{
				xc = Shadow.OffsetXInt;
				yc = Shadow.OffsetYInt;
			}

			double xt, yt;

			// On a vertical gauge the axis runs along y, so the two coordinates swap.
			if (lgi.IsVertical)
			{
				yt = axisPosition;
				xt = alignOffset;
			}
			else
			{
				xt = axisPosition;
				yt = alignOffset;
			}

			SizeF sz1 = g.MeasureString(text, font);

			float rectTextX = -sz1.Width * 0.5f;
			float rectTextY = -sz1.Height * 0.5f;

			// For 0 and 180 degrees the anchor itself moves by half the box size. Out shifts it
			// one way and Center the other, and the inverted-axis flags swap the directions. The
			// box then stays centered on the moved anchor.
			if (textAngle == 0 || textAngle == 180)
			{
				if (lgi.IsVertical)
				{
					if (inOut == C1GaugeAlignment.Out)
					{
						yt = (flipOrthOff) ? yt + rectTextY : yt - rectTextY;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						yt = (flipOrthOff) ? yt - rectTextY : yt + rectTextY;
					}

					if (align == C1GaugeAlignment.Out)
					{

						xt = (flipAlignOff) ? xt + rectTextX : xt - rectTextX;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						xt = (flipAlignOff) ? xt - rectTextX : xt + rectTextX;
					}
				}
				else
				{
					if (inOut == C1GaugeAlignment.Out)
					{
						xt = (flipOrthOff) ? xt + rectTextX : xt - rectTextX;
					}
					else if (inOut == C1GaugeAlignment.Center)
					{
						xt = (flipOrthOff) ? xt - rectTextX : xt + rectTextX;
					}

					if (align == C1GaugeAlignment.Out)
					{
						yt = (flipAlignOff) ? yt + rectTextY : yt - rectTextY;
					}
					else if (align == C1GaugeAlignment.Center)
					{
						yt = (flipAlignOff) ? yt - rectTextY : yt + rectTextY;
					}
				}

				float x = (float)(xc + xt);
				float y = (float)(yc + yt);

				// At 180 degrees the centered box is turned about its own center, so it keeps the
				// same place.
				if (textAngle == 0)
				{
					g.DrawString(text, font, brush, x + rectTextX, y + rectTextY);
				}
				else
				{
					g.TranslateTransform(x, y);
					g.RotateTransform(180);
					g.DrawString(text, font, brush, rectTextX, rectTextY);
					g.ResetTransform();
				}

				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate(x, y);
					m.Rotate((float)textAngle);

					Region rgn = new Region(new RectangleF(rectTextX, rectTextY, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}
			else
			{
				// At 90 and 270 degrees the rotated text's width and height trade places, so the
				// half-width and half-height shifts trade axes.
				if (textAngle == 90 || textAngle == 270)
				{
					if (lgi.IsVertical)
					{
						if (inOut == C1GaugeAlignment.Out)
						{
							yt = (flipOrthOff) ? yt + rectTextX : yt - rectTextX;
						}
						else if (inOut == C1GaugeAlignment.Center)
						{
							yt = (flipOrthOff) ? yt - rectTextX : yt + rectTextX;
						}

						if (align == C1GaugeAlignment.Out)
						{

							xt = (flipAlignOff) ? xt + rectTextY : xt - rectTextY;
						}
						else if (align == C1GaugeAlignment.Center)
						{
							xt = (flipAlignOff) ? xt - rectTextY : xt + rectTextY;
						}
					}
					else
					{
						if (inOut == C1GaugeAlignment.Out)
						{
							xt = (flipOrthOff) ? xt + rectTextY : xt - rectTextY;
						}
						else if (inOut == C1GaugeAlignment.Center)
						{
							xt = (flipOrthOff) ? xt - rectTextY : xt + rectTextY;
						}

						if (align == C1GaugeAlignment.Out)
						{
							yt = (flipAlignOff) ? yt + rectTextX : yt - rectTextX;
						}
						else if (align == C1GaugeAlignment.Center)
						{
							yt = (flipAlignOff) ? yt - rectTextX : yt + rectTextX;
						}
					}
				}
				else
				{
					// For other angles the anchor stays put. Instead, an edge of the box within
					// the rotated frame is pinned to it: Out and Center pick opposite edges,
					// swapped by the inversion flags.
					if (lgi.IsVertical)
					{
						if (inOut == C1GaugeAlignment.Out)
						{
							rectTextY = (flipOrthOff) ? -sz1.Height : 0;
						}
						else if (inOut == C1GaugeAlignment.Center)
						{
							rectTextY = (flipOrthOff) ? 0 : -sz1.Height;
						}

						if (align == C1GaugeAlignment.Out)
						{
							rectTextX = (flipAlignOff) ? -sz1.Width : 0;
						}
						else if (align == C1GaugeAlignment.Center)
						{
							rectTextX = (flipAlignOff) ? 0 : -sz1.Width;
						}
					}
					else
					{
						if (inOut == C1GaugeAlignment.Out)
						{
							rectTextX = (flipOrthOff) ? -sz1.Width : 0;
						}
						else if (inOut == C1GaugeAlignment.Center)
						{
							rectTextX = (flipOrthOff) ? 0 : -sz1.Width;
						}

						if (align == C1GaugeAlignment.Out)
						{
							rectTextY = (flipAlignOff) ? -sz1.Height : 0;
						}
						else if (align == C1GaugeAlignment.Center)
						{
							rectTextY = (flipAlignOff) ? 0 : -sz1.Height;
						}
					}
				}

				float x = (float)(xc + xt);
				float y = (float)(yc + yt);

				g.TranslateTransform(x, y);
				g.RotateTransform((float)textAngle);
				g.DrawString(text, font, brush, rectTextX, rectTextY);
				g.ResetTransform();

				if (!shadow && IsHitTestable())
				{
					Matrix m = new Matrix();

					m.Translate(x, y);
					m.Rotate((float)textAngle);

					Region rgn = new Region(new RectangleF(rectTextX, rectTextY, sz1.Width, sz1.Height));

					rgn.Transform(m);
					m.Dispose();

					spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					rgn.Dispose();
				}
			}

			brush.Dispose();

			if (!double.IsNaN(fontSize))
				font.Dispose();
		}

		//--------------------------------

		private CommonFont GetCommonFont()
		{
			// Looks the name up in the owner's common fonts first, then the container's. The
			// result is null when the name is empty or neither lookup returns a font.
			CommonFont cf = null;
			string cfn = CommonFontName;

			if (cfn.Length > 0)
			{
				cf = Owner.CommonFonts[cfn];

				if (cf == null)
				{
					cf = Owner.GaugeContainer.CommonFonts[cfn];
				}
			}

			return cf;
		}

		#endregion
	}
}

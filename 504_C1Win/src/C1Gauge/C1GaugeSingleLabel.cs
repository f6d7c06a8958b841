/*
 * Draws one text label on a radial or linear gauge, either at a fixed place or at the spot that
 * matches a number, and reads and writes that label's settings as XML attributes. The number comes
 * from Value or, when Value is NaN and PointerIndex is 0 or more, from the owner's pointer. It is
 * scaled by ValueFactor and ValueOffset, formatted, and passed through the owner's FormatLabel
 * event, and the event's text is what gets drawn. Render picks the radial or linear path from the
 * owner's type. Each path resolves font and color (a common font found by name wins over the
 * label's own), measures the text, places and draws it, and for non-shadow passes records a
 * hit-test region. Every property setter calls Redraw only after its inequality check passes.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;

#endregion

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Decorator that is used to label the specifc value or pointer on a Gauge.
	/// </summary>
	/// <remarks>
	/// <para>The following sample illustrates how to create a single label:</para>
	/// <code>
	///C1RadialGauge Gauge1;
	///C1GaugeSingleLabel sl;
	///void Form1_Load(object sender, System.EventArgs e)
	///{
	///   InitGauge();
	///   sl = new C1GaugeSingleLabel();
	///   sl.Location = 85;
	///   sl.FontSize = 8;
	///   sl.Format = "n2";
	///   Gauge1.Labels.Add(sl);
	///}</code>
	/// <para>In this example a C1RadialGauge has been synthesized using a couple of functions. 
	///   Also a single label named sl has been created. The properties of the label are set to give it a location on the gauge,
	///   and it's text size and format.
	///   Once those properties have been set up the label is added to the labels of the gauge.</para>
	/// </remarks>
	public class C1GaugeSingleLabel : C1GaugeDecorator
	{
		#region Private variables
		//*****************************
		//private variables
		//*****************************
		private double _angle = double.NaN;
		/// <summary>
		/// NaN for Position, as for Angle above, means no fixed placement: rendering then derives
		/// the place from the value, or from the gauge's off position when there is no value.
		/// </summary>
		private double _position = double.NaN;
		/// <summary>
		/// NaN means the label has no fixed value; with PointerIndex at 0 or above, the value is
		/// read from the owner's pointer instead.
		/// </summary>
		private double _value = double.NaN;
		/// <summary>
		/// Added after multiplying by _valueFactor, so the shown number is value * factor + offset;
		/// for example 0.5 * 100 + 0 = 50.
		/// </summary>
		private double _valueOffset;
		/// <summary>
		/// Multiplier applied before _valueOffset; its setter rejects NaN, so it stays a number.
		/// </summary>
		private double _valueFactor = 1;
		private double _textAngle;
		private double _orthogonalOffset;
		/// <summary>
		/// -1 leaves the label unbound; IsBound, IsInSequence, CountValues and both render paths
		/// only test whether it is &gt;= 0.
		/// </summary>
		private int _pointerIndex = -1;
		/// <summary>
		/// -1 keeps the label out of sequence checks; the setter refuses anything lower.
		/// </summary>
		private int _sequenceNo = -1;
		private string _text = string.Empty;
		private string _format = string.Empty;
		/// <summary>
		/// When non-empty, names a CommonFont looked up by GetCommonFont whose color, font and size
		/// replace _color, _font and _fontSize during rendering.
		/// </summary>
		private string _commonFontName = string.Empty;
		/// <summary>
		/// Color.Empty means drawing falls back to the container's ForeColor.
		/// </summary>
		private Color _color = Color.Empty;
		private Font _font;
		/// <summary>
		/// NaN means use the chosen Font at its own size; otherwise a temporary pixel-sized Font
		/// scaled by the paint info factor is made for each render.
		/// </summary>
		private double _fontSize = double.NaN;
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		private bool _immediateUpdate;
		private bool _isRotated;
		private bool _allowFlip;
		#endregion

		#region Ctors
		/// <summary>
		/// Creats a new single Label object.
		/// </summary>
		/// <remarks>
		/// <para>The following sample illustrates how to create a single label:</para>
		/// <code>
		///C1RadialGauge Gauge1;
		///C1GaugeSingleLabel sl;
		///void Form1_Load(object sender, System.EventArgs e)
		///{
		///   InitGauge();
		///   sl = new C1GaugeSingleLabel();
		///   sl.Location = 85;
		///   sl.FontSize = 8;
		///   sl.Format = "n2";
		///   Gauge1.Labels.Add(sl);
		///}</code>
		/// </remarks>
		public C1GaugeSingleLabel()
			: base()
		{
		}
		#endregion

		//--------------------------------------------------
		#region Serialization support
		internal override string GetXmlNodeName()
		{
			// Element name under which this label is written and read back.
			return "singleLabel";
		}

		/// <summary>
		/// Each read passes the same default that the save methods compare against, so an absent
		/// attribute sets the property to that default rather than leaving the previous value in
		/// place.
		/// </summary>
		internal override void LoadAttributes(System.Xml.XmlNode node)
		{
			// The base class reads its shared attributes first; the label's own follow.
			base.LoadAttributes(node);

			this.Angle = XmlUtil.Read(node, "angle", double.NaN);
			this.Position = XmlUtil.Read(node, "position", double.NaN);
			this.Value = XmlUtil.Read(node, "value", double.NaN);
			this.PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
			this.ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
			this.ValueFactor = XmlUtil.Read(node, "valueFactor", 1.0);
			this.ValueOffset = XmlUtil.Read(node, "valueOffset", 0.0);
			this.SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
			this.Format = XmlUtil.Read(node, "format", string.Empty);
			this.Text = XmlUtil.Read(node, "text", string.Empty);
			this.CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);

			// Color is stored as text made by GaugeUtil.FormatColor; an empty or missing attribute
			// clears the color through ResetColor.
			string s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0) {
				this.Color = GaugeUtil.ParseColor(s);
			}
			else {
				this.ResetColor();
			}

			s = XmlUtil.Read(node, "font", string.Empty);
			if (s.Length > 0) {
				// The Font TypeConverter with the invariant culture is the same converter and
				// culture SaveAttributes uses, so the text does not depend on the machine's
				// culture.
				TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
				this.Font = (Font)c.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else {
				this.Font = null;
			}

			this.FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			this.TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

			s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (s.Length > 0) {
				// Enum.Parse throws for a name that is not a C1GaugeAlignment member; a missing
				// attribute means Center, which is the value the save methods omit.
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else {
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			}

            this.OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);

            this.IsRotated = XmlUtil.Read(node, "isRotated", false);
            this.AllowFlip = XmlUtil.Read(node, "allowFlip", false); 
		}

		/// <summary>
		/// Angle is written only for radial owners and Position only for linear ones, through their
		/// ShouldSerialize methods; IsRotated and AllowFlip are written only when true on a radial
		/// owner.
		/// </summary>
		internal override void SaveAttributes(System.Xml.XmlWriter writer)
		{
			base.SaveAttributes(writer);

			if (ShouldSerializeAngle()) {
				// The invariant culture keeps the number text independent of the current culture,
				// matching how LoadAttributes reads it.
				writer.WriteAttributeString("angle", this.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (ShouldSerializePosition()) {
				writer.WriteAttributeString("position", this.Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			XmlUtil.Write(writer, "value", this.Value, double.NaN);
			XmlUtil.Write(writer, "pointerIndex", this.PointerIndex, -1);
			XmlUtil.Write(writer, "immediateUpdate", this.ImmediateUpdate, false);
            XmlUtil.Write(writer, "valueFactor", this.ValueFactor, 1.0);
			XmlUtil.Write(writer, "valueOffset", this.ValueOffset, 0.0);
			XmlUtil.Write(writer, "sequenceNo", this.SequenceNo, -1);
			XmlUtil.Write(writer, "format", this.Format, string.Empty);
			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			XmlUtil.Write(writer, "commonFontName", this.CommonFontName, string.Empty);
			if (ShouldSerializeColor()) {
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
			}
			// A null Font writes nothing, which LoadAttributes reads back as null.
			if (this.Font != null) {
				string t = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", t);
			}
			XmlUtil.Write(writer, "fontSize", this.FontSize, double.NaN);
            XmlUtil.Write(writer, "textAngle", this.TextAngle, 0.0);
			// Center is the load-time default, so only other alignments are written.
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center) {
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
            XmlUtil.Write(writer, "orthogonalOffset", this.OrthogonalOffset, 0.0);

			if (ShouldSerializeIsRotated()) {
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			if (ShouldSerializeAllowFlip()) {
				writer.WriteAttributeString("allowFlip", this.AllowFlip.ToString());
			}
		}

		/// <summary>
		/// Reads the placement and appearance subset only; Value, PointerIndex, ImmediateUpdate,
		/// ValueFactor, ValueOffset and SequenceNo are not touched and keep their current values.
		/// </summary>
		internal override void LoadViewAttributes(System.Xml.XmlNode node)
		{
			base.LoadViewAttributes(node);

			this.Angle = XmlUtil.Read(node, "angle", double.NaN);
			this.Position = XmlUtil.Read(node, "position", double.NaN);
			this.Format = XmlUtil.Read(node, "format", string.Empty);
			this.Text = XmlUtil.Read(node, "text", string.Empty);
			this.CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);

			string s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0) {
				this.Color = GaugeUtil.ParseColor(s);
			}
			else {
				this.ResetColor();
			}

			s = XmlUtil.Read(node, "font", string.Empty);
			if (s.Length > 0) {
				TypeConverter c = TypeDescriptor.GetConverter(typeof(Font));
				this.Font = (Font)c.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else {
				this.Font = null;
			}

			this.FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			this.TextAngle = XmlUtil.Read(node, "textAngle", 0.0);

			s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (s.Length > 0) {
				this.OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else {
				this.OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			this.OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);

			this.IsRotated = XmlUtil.Read(node, "isRotated", false);
			this.AllowFlip = XmlUtil.Read(node, "allowFlip", false); 
		}

		/// <summary>
		/// Writes the same subset that LoadViewAttributes reads, with the same rules for which
		/// attributes are skipped.
		/// </summary>
		internal override void SaveViewAttributes(System.Xml.XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			if (ShouldSerializeAngle()) {
				writer.WriteAttributeString("angle", this.Angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (ShouldSerializePosition()) {
				writer.WriteAttributeString("position", this.Position.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			XmlUtil.Write(writer, "format", this.Format, string.Empty);
			XmlUtil.Write(writer, "text", this.Text, string.Empty);
			XmlUtil.Write(writer, "commonFontName", this.CommonFontName, string.Empty);
			if (ShouldSerializeColor()) {
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(this.Color));
			}
			if (this.Font != null) {
				string t = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Font);
				writer.WriteAttributeString("font", t);
			}
			XmlUtil.Write(writer, "fontSize", this.FontSize, double.NaN);
			XmlUtil.Write(writer, "textAngle", this.TextAngle, 0.0);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center) {
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
			XmlUtil.Write(writer, "orthogonalOffset", this.OrthogonalOffset, 0.0);

			if (ShouldSerializeIsRotated()) {
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			if (ShouldSerializeAllowFlip()) {
				writer.WriteAttributeString("allowFlip", this.AllowFlip.ToString());
			}
		}
		#endregion

		//--------------------------------------------------
		#region Clone
		internal override C1GaugeDecorator CreateInstance()
		{
			// Returns a blank label of this exact type; CopySettingsFrom is what fills in its
			// settings.
			return new C1GaugeSingleLabel();
		}

		/// <summary>
		/// The cast throws InvalidCastException when d is not a C1GaugeSingleLabel. Fields are
		/// assigned directly, so no Redraw runs, and _font is a reference copy: both labels then
		/// refer to the same Font instance.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);

			C1GaugeSingleLabel o = (C1GaugeSingleLabel)d;
			_angle = o._angle;
			_position = o._position;
			_value = o._value;
			_pointerIndex = o._pointerIndex;
			_immediateUpdate = o._immediateUpdate;
			_valueFactor = o._valueFactor;
			_valueOffset = o._valueOffset;
			_sequenceNo = o._sequenceNo;
			_format = o._format;
			_text = o._text;
			_commonFontName = o._commonFontName;
			_color = o._color;
			_font = o._font;
			_fontSize = o._fontSize;
			_textAngle = o._textAngle;
			_orthogonalAlignment = o._orthogonalAlignment;
			_orthogonalOffset = o._orthogonalOffset;
			_isRotated = o._isRotated;
			_allowFlip = o._allowFlip;
		}
		#endregion

		//--------------------------------------------------
		#region Design-time support
		internal override bool IsPropertyBrowsable(string name)
		{
			// With a common font name set, Color, Font and FontSize are hidden because the named
			// template, when GetCommonFont finds it, supplies those three values at render time.
			if (_commonFontName.Length > 0) {
				if (name == "Color" || name == "Font" || name == "FontSize") {
					return false;
				}
			}
			// Angle, AllowFlip and IsRotated are used only by the radial render path, so they are
			// hidden for linear owners; Position is hidden for radial owners for the matching
			// reason.
			if (name == "Angle" || name == "AllowFlip" || name == "IsRotated") {
				if (this.Owner is C1LinearGauge) {
					return false;
				}
			}
			if (name == "Position") {
				if (this.Owner is C1RadialGauge) {
					return false;
				}
			}
			return base.IsPropertyBrowsable(name);
		}
		#endregion

		//--------------------------------------------------
		#region Public properties
		/// <summary>
		/// Specifies the angle relative to the Gauge pointer origin where the label should appear (for radial Gauges only).
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.Angle", "Specifies the angle relative to the Gauge pointer origin where the label should appear (for radial Gauges only)."),
		]
		public double Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				// Because NaN never equals itself, assigning NaN while the field is already NaN
				// still passes this check and calls Redraw.
				if (_angle != value)
				{
					_angle = value;
					Redraw();
				}
			}
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ShouldSerialize/*' />
		protected bool ShouldSerializeAngle()
		{
			// Angle is persisted only when set and the owner is radial, matching its radial-only
			// use in rendering.
			return (!double.IsNaN(this.Angle) && this.Owner is C1RadialGauge);
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ResetProperty/*' />
		protected void ResetAngle()
		{
			// NaN puts the label back to value-driven placement.
			this.Angle = double.NaN;
		}

		/// <summary>
		/// Specifies the fraction-based position where this label should appear (for linear Gauges only).
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.Position", "Specifies the fraction-based position where this label should appear (for linear Gauges only)."),
		]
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

		/// <include file='C1Gauge.doc.xml' path='Gauge/ShouldSerialize/*' />
		protected bool ShouldSerializePosition()
		{
			// Position is persisted only when set and the owner is linear, matching its
			// linear-only use in rendering.
			return (!double.IsNaN(this.Position) && this.Owner is C1LinearGauge);
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ResetProperty/*' />
		protected void ResetPosition()
		{
			this.Position = double.NaN;
		}

		/// <summary>
		/// Specifies the value associated with this label.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.Value", "Specifies the value associated with this label."),
		DefaultValue(double.NaN),
		]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				// NaN is accepted here; it is the state that makes rendering fall back to the
				// bound pointer.
				if (_value != value)
				{
					_value = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Index of a Pointer that gives the value for this label (large index binds to the main Pointer).
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.PointerIndex", "Index of a Pointer that gives the value for this label (large index binds to the main Pointer)."),
		DefaultValue(-1),
		]
		public int PointerIndex
		{
			get
			{
				return _pointerIndex;
			}
			set
			{
				// No range check is made; elsewhere in this class only whether the index is at
				// least 0 matters.
				if (_pointerIndex != value)
				{
					_pointerIndex = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the bound label should ignore the Pointer's sweep time.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.ImmediateUpdate", "Indicates whether the bound label should ignore the Pointer's sweep time."),
		DefaultValue(false),
		]
		public bool ImmediateUpdate
		{
			get
			{
				return _immediateUpdate;
			}
			set
			{
				// Passed to GetPointerValue at render and count time and returned by
				// ShouldIgnoreSweepTime.
				if (_immediateUpdate != value)
				{
					_immediateUpdate = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Allows to increase or decrease the displayed value by the specified multiplier.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.ValueFactor", "Allows to increase or decrease the displayed value by the specified multiplier."),
		DefaultValue(1.0),
		]
		public double ValueFactor
		{
			get
			{
				return _valueFactor;
			}
			set
			{
				// NaN is ignored; zero is accepted and makes every shown number equal ValueOffset.
				if (_valueFactor != value && !double.IsNaN(value))
				{
					_valueFactor = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Allows to increase or decrease the displayed value by adding the specified amount.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.ValueOffset", "Allows to increase or decrease the displayed value by adding the specified amount."),
		DefaultValue(0.0),
		]
		public double ValueOffset
		{
			get
			{
				return _valueOffset;
			}
			set
			{
				// NaN is ignored, so the shown number is never turned into NaN by the offset
				// alone.
				if (_valueOffset != value && !double.IsNaN(value))
				{
					_valueOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the sequence number (set to -1 to ignore the order of this label).
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeSingleLabel.SequenceNo", "Specifies the sequence number (set to -1 to ignore the order of this label)."),
		DefaultValue(-1),
		]
		public int SequenceNo
		{
			get
			{
				return _sequenceNo;
			}
			set
			{
				// Values below -1 are ignored without error, leaving the previous number.
				if (_sequenceNo != value && value >= -1)
				{
					_sequenceNo = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Standard or custom numeric format string for the label.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.Format", "Standard or custom numeric format string for the label."),
		DefaultValue(""),
		Localizable(true),
		]
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				// Null is stored as an empty string, so rendering can test Format.Length without a
				// null check.
				if (value == null)
				{
					value = string.Empty;
				}
				if (_format != value)
				{
					_format = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// The text displayed in this label.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.Text", "The text displayed in this label."),
		DefaultValue(""),
		Localizable(true),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor)),
		]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Null becomes empty; an empty Text lets the formatted number be shown instead.
				if (value == null)
				{
					value = string.Empty;
				}
				if (_text != value)
				{
					_text = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the name of the font and color template.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.CommonFontName", "Specifies the name of the font and color template."),
		DefaultValue(""),
		Editor("C1.Win.C1Gauge.Design.CommonFontNameEditor, C1.Win.C1Gauge.4.Design, Version=4.0.20211.495", typeof(UITypeEditor)),
		]
		public string CommonFontName
		{
			get
			{
				return _commonFontName;
			}
			set
			{
				// Null becomes empty, which GetCommonFont and IsPropertyBrowsable treat as no
				// template.
				if (value == null)
				{
					value = string.Empty;
				}
				if (_commonFontName != value)
				{
					_commonFontName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the Color used to display text label.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.Color", "Specifies the Color used to display text label."),
		]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				if (_color != value)
				{
					_color = value;
					Redraw();
				}
			}
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ShouldSerialize/*' />
		protected bool ShouldSerializeColor()
		{
			// Color.Empty is the unset state and is not written to XML.
			return (this.Color != Color.Empty);
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ResetProperty/*' />
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Specifies the font used to display text label.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.Font", "Specifies the font used to display text label."),
		DefaultValue(null),
		Localizable(true),
		]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Compared by reference; the render code disposes only fonts it creates itself,
				// never the one held here.
				if (_font != value)
				{
					_font = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Logical value representing the scalable font size.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeSingleLabel.FontSize", "Logical value representing the scalable font size."),
		DefaultValue(double.NaN),
		]
		public double FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				if (_fontSize != value)
				{
					// Only NaN or a positive size is accepted; zero or negative values are dropped
					// without error.
					if (double.IsNaN(value) || value > 0)
					{
						_fontSize = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the angle (in degrees) to rotate the label text.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeSingleLabel.TextAngle", "Specifies the angle (in degrees) to rotate the label text."),
		DefaultValue(0.0),
		]
		public double TextAngle
		{
			get
			{
				return _textAngle;
			}
			set
			{
				// NaN is rejected; other degree values, including ones beyond one turn, are kept
				// and passed through GaugeUtil.Mod360 at render time.
				if (_textAngle != value && !double.IsNaN(value))
				{
					_textAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the orthogonal alignment of the text label.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeSingleLabel.OrthogonalAlignment", "Specifies the orthogonal alignment of the text label."),
		DefaultValue(C1GaugeAlignment.Center),
		]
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
		/// Specifies the logical orthogonal offset of the text label.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeSingleLabel.OrthogonalOffset", "Specifies the logical orthogonal offset of the text label."),
		DefaultValue(0.0),
		]
		public double OrthogonalOffset
		{
			get
			{
				return _orthogonalOffset;
			}
			set
			{
				// NaN is rejected; the value is logical and is scaled by K on radial gauges or
				// Kabs on linear ones when drawn.
				if (_orthogonalOffset != value && !double.IsNaN(value))
				{
					_orthogonalOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the label should be rotated depending on its angle (for radial Gauges only).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeSingleLabel.IsRotated", "Indicates whether the label should be rotated depending on its angle (for radial Gauges only)."),
		]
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

		/// <include file='C1Gauge.doc.xml' path='Gauge/ShouldSerialize/*' />
		protected bool ShouldSerializeIsRotated()
		{
			// Persisted only when true on a radial owner, the only render path that reads it.
			return (this.IsRotated && this.Owner is C1RadialGauge);
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ResetProperty/*' />
		protected void ResetIsRotated()
		{
			this.IsRotated = false;
		}

		/// <summary>
		/// Indicates whether the label should be flipped if it appears inverted (for radial Gauges only).
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("C1GaugeSingleLabel.AllowFlip", "Indicates whether the label should be flipped if it appears inverted (for radial Gauges only)."),
		]
		public bool AllowFlip
		{
			get
			{
				return _allowFlip;
			}
			set
			{
				if (_allowFlip != value)
				{
					_allowFlip = value;
					Redraw();
				}
			}
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ShouldSerialize/*' />
		protected bool ShouldSerializeAllowFlip()
		{
			return (this.AllowFlip && this.Owner is C1RadialGauge);
		}

		/// <include file='C1Gauge.doc.xml' path='Gauge/ResetProperty/*' />
		protected void ResetAllowFlip()
		{
			this.AllowFlip = false;
		}
		#endregion

		//--------------------------------------------------
		#region Rendering
		internal override double DefaultLocation
		{
			// Value this decorator type reports as its default Location; Location is multiplied by
			// the paint info factor K when drawing.
			get
			{
				return 65;
			}
		}

		/// <summary>
		/// Clipping is set before dispatching and restored afterwards; the spot takes g.Clip before
		/// ResetClipping so its hit region matches the visible part. Owners that are neither radial
		/// nor linear get nothing drawn.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer gc = this.Owner.GaugeContainer;

			gc.UpdateClipping(g, this.Owner, null, this.Clippings);

			HitTestSpot spot = null;
			if (this.Owner is C1RadialGauge) {
				this.RenderOnRadialGauge(g, (RadialGaugePaintInfo)this.Owner.PaintInfo, shadow, ref spot);
			}
			else if (this.Owner is C1LinearGauge) {
				this.RenderOnLinearGauge(g, (LinearGaugePaintInfo)this.Owner.PaintInfo, shadow, ref spot);
			}
			// spot stays null for shadow passes, for labels that are not hit-testable and for
			// every early return, so nothing is added then.
			if (spot != null) {
				spot.UpdateClipping(g.Clip);
				gc.HotSpotList.Add(spot);
			}

			gc.ResetClipping(g);
		}

		/// <summary>
		/// Steps run in a fixed order: resolve the value, apply the sequence check, build and
		/// format the text, let FormatLabel change it, find the angle, resolve font and brush, then
		/// place and draw in one of four branches chosen by IsRotated and TextAngle. The scaled
		/// font is the only resource owned before the brush exists, which is why the small-font
		/// return disposes it.
		/// </summary>
		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
		{
			// get the value
			double v0 = this.Value;
			// A fixed Value wins over the pointer; the pointer is read only when Value is NaN.
			if (this.PointerIndex >= 0 && double.IsNaN(v0))
			{
				v0 = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);
			}
			// In a sequence, CheckValue on the owner's label list for this sequence number decides
			// whether this value is drawn, and a false result hides the label; NaN values skip the
			// check.
			if (this.SequenceNo >= 0 && !double.IsNaN(v0) && !CheckValue(this.Owner.PaintInfo.GetLabels(this.SequenceNo), v0))
			{
				return;
			}

			// calculate the displayed value
			double v;
			string text = this.Text;
			// With no value there is nothing to format, so v stays NaN and only a non-empty Text
			// can be shown.
			if (double.IsNaN(v0))
			{
				v = v0;
			}
			else
			{
				// Example: v0 = 0.42, ValueFactor 100 and ValueOffset 0 give v = 42, formatted
				// with Format, or GaugeConst.Label_DefaultFormat when Format is empty, in the
				// current culture. A non-empty Text replaces the number entirely.
				v = v0 * this.ValueFactor + this.ValueOffset;
				if (text.Length == 0)
				{
					string f = this.Format;
					if (f.Length == 0)
						f = GaugeConst.Label_DefaultFormat;
					text = v.ToString(f, System.Globalization.CultureInfo.CurrentCulture);
				}
			}

			// raise FormatLabel event
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			// Handlers receive the raw value, the scaled value and the text; whatever text they
			// leave is drawn, and an empty result skips drawing.
			e.Update(v0, v, text);
			this.Owner.RaiseFormatLabel(e);
			text = e.Text;
			if (text.Length == 0)
				return;

			// calculate the label position
			double alpha;
			double position = this.Angle;
			// An explicit Angle is measured from the top: adding 270 turns Angle 0 into 270
			// degrees, where cos is 0 and sin is -1, so with screen y growing downward the point
			// lies straight above the center.
			if (!double.IsNaN(position))
			{
				alpha = position + 270;
			}
			else if (!double.IsNaN(v0))
			{
				// The ValueToAlpha result is scaled by the sweep and shifted by the start angle;
				// for example 0.5 with a 270 degree sweep starting at 135 gives 270.
				alpha = this.Owner.ValueToAlpha(v0) * rgi.SweepAngle + rgi.StartAngle;
			}
			else
			{
				// With neither Angle nor value, the gauge's off angle is used, and a NaN off angle
				// means the label is not drawn.
				alpha = rgi.OffAngle;
				if (double.IsNaN(alpha))
					return;
			}

			// calculate the relative origin for the label and the orthogonal alignment
			double offset = this.Location * rgi.K + this.AlignmentOffset;
			CommonFont cf = this.GetCommonFont();
			Color color;
			double fontSize;
			Font font;
			if (cf != null) {
				color = cf.Color;
				fontSize = cf.FontSize;
				font = cf.Font;
			}
			else {
				color = this.Color;
				fontSize = this.FontSize;
				font = this.Font;
			}
			// The font falls back from the common font or the label's Font to the container's
			// Font.
			if (font == null)
				font = this.Owner.GaugeContainer.Font;
			// A set size creates a new pixel Font scaled by K; only this case owns the font, which
			// is why every Dispose of it is guarded by the same NaN test.
			if (!double.IsNaN(fontSize))
				font = new Font(font.FontFamily, (float)(fontSize * rgi.K),
				   font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);

			// skip small fonts
			if (font.Size < 0.1f) {
				if (!double.IsNaN(fontSize))
					font.Dispose();
				return;
			}

			// select suitable brush
			SolidBrush sb = null;
			// Shadow passes use the shadow color alone and skip the value-color ranges.
			if (shadow)
			{
				sb = new SolidBrush(this.Shadow.ColorInt);
			}
			else
			{
				if (!double.IsNaN(v0))
				{
					ValueColorCollection items;
					// GetInnerValueColors returns the falloff mode and fills items, and
					// GetItemList(this) gives the entries used for this label. The loop below
					// walks forward while v0 reaches the next entry's InnerValue, leaving lVc on
					// the last entry reached and iVc on the one after it.
					C1GaugeValueColorFalloff falloff = this.GetInnerValueColors(out items);
					List<C1GaugeValueColor> lst = items.GetItemList(this);
					if (lst.Count > 0)
					{
						int iIndex = 0;
						C1GaugeValueColor iVc = lst[0];
						C1GaugeValueColor lVc = iVc;
						ColorData lC = new ColorData(iVc.ColorIntFore, 0);
						ColorData iC = lC;
						double diff = 0;
						// Example with InnerValues 0, 50, 100 and v0 = 75: the loop stops with lVc
						// at 50 and iVc at 100, diff becomes 1/50, and the blend fraction is (75 -
						// 50) / 50 = 0.5. A v0 below the first entry never enters the loop, so
						// diff stays 0 and the first color is used unblended.
						if (v0 >= iVc.InnerValue)
						{
							do
							{
								iIndex++;
								lVc = iVc;
								lC = iC;
								// Running past the end leaves lVc and iVc on the same last entry,
								// so diff is 0 and the last color is used without blending.
								if (iIndex >= lst.Count)
									break;
								iVc = lst[iIndex];
								iC = new ColorData(iVc.ColorIntFore, 0);
							} while (v0 >= iVc.InnerValue);
							diff = iVc.InnerValue - lVc.InnerValue;
							// The reciprocal turns the blend fraction into a multiplication; equal
							// InnerValues keep diff at 0 and force the solid color.
							if (diff != 0)
								diff = 1 / diff;
						}
						if (falloff == C1GaugeValueColorFalloff.None || diff == 0)
						{
							sb = new SolidBrush(lVc.ColorIntFore);
						}
						else
						{
							// iIndex is reused here to hold the ARGB integer returned by
							// BlendRich.
							iIndex = lC.BlendRich((float)((v0 - lVc.InnerValue) * diff), iC, falloff);
							sb = new SolidBrush(Color.FromArgb(iIndex));
						}
					}
				}
				// No value or no value-color entries falls back to the resolved color, and an
				// empty color to the container's ForeColor.
				if (sb == null)
				{
					if (color.IsEmpty)
					{
						color = this.Owner.GaugeContainer.ForeColor;
					}
					sb = new SolidBrush(color);
				}
			}

			// calculate additional parameters
			C1GaugeAlignment align = this.Alignment;
			C1GaugeAlignment aligno = this.OrthogonalAlignment;
			double offo = this.OrthogonalOffset * rgi.K;
			bool inv = false;
			// A negative sweep runs the scale the other way, so the orthogonal offset is negated
			// and inv swaps the side toward which In and Out push the text.
			if (rgi.SweepAngle < 0) {
				offo = -offo;
				inv = true;
			}
			double angle = GaugeUtil.Mod360(this.TextAngle);
			double px = rgi.PX;
			double py = rgi.PY;
			// The shadow is drawn by moving the center, so every branch below is shifted by the
			// shadow offset.
			if (shadow) {
				px += this.Shadow.OffsetXInt;
				py += this.Shadow.OffsetYInt;
			}

			// finally draw the label
			float dx, dy;
			// dx and dy start at minus half the text size, centring the box on the anchor; the
			// alignment checks replace them where needed.
			SizeF sf = g.MeasureString(text, font);
			dx = -sf.Width * 0.5f;
			dy = -sf.Height * 0.5f;
			// The text keeps its own orientation: only its anchor moves around the circle, and a
			// non-zero TextAngle rotates it about that anchor.
			if (!this.IsRotated) {
				// do not rotate: the common case
				alpha *= Math.PI / 180; // convert alpha from degrees to radians
				// Adding offo sideways puts the anchor in polar form: offset 30 and offo 40 give a
				// radius of 50 and an angle increase of atan2(40, 30), about 0.927 radians, which
				// moves the point 40 pixels perpendicular to the radius.
				if (offo != 0) {
					alpha += Math.Atan2(offo, offset);
					offset = Math.Sqrt(offset * offset + offo * offo);
				}
				double x = Math.Cos(alpha) * offset + px;
				double y = Math.Sin(alpha) * offset + py;
				// OrthogonalAlignment shifts along x and Alignment along y: Out puts the left edge
				// (for Alignment, the bottom edge) on the anchor, In the right (top) edge, and
				// Center leaves the box centred; inv swaps left and right.
				if (aligno == C1GaugeAlignment.Out) {
					dx = inv ? -sf.Width : 0;
				}
				else if (aligno == C1GaugeAlignment.In) {
					dx = inv ? 0 : -sf.Width;
				}
				if (align == C1GaugeAlignment.Out) {
					dy = -sf.Height;
				}
				else if (align == C1GaugeAlignment.In) {
					dy = 0;
				}

				// Zero TextAngle draws directly; otherwise the graphics are moved to the anchor
				// and rotated, and ResetTransform returns them to identity afterwards.
				if (angle == 0) {
					g.DrawString(text, font, sb, (float)(x + dx), (float)(y + dy));
				}
				else {
					g.TranslateTransform((float)x, (float)y);
					g.RotateTransform((float)angle);
					g.DrawString(text, font, sb, dx, dy);
					g.ResetTransform();
				}

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)x, (float)y);
					m.Rotate((float)angle);
					Region region = new Region(new RectangleF(dx, dy, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}
			else if (angle == 0 || angle == 180) {
				// simple horizonal rotation: direct matrix application
				double x = dx;
				double y;

				// check result angle
				alpha = GaugeUtil.Mod360(alpha + 90);
				// Text is flipped when it would read upside down: at TextAngle 0 only with
				// AllowFlip and a rotation between 90 and 270 (ray in the lower half); at 180
				// always unless AllowFlip and the ray is in the upper half. Turning another 180
				// makes +y point outward, hence y = offset and the mirrored alignments and offset
				// sign in this branch.
				if (angle == 0 && this.AllowFlip && alpha > 90 && alpha < 270 ||
				   angle == 180 && (!this.AllowFlip || alpha >= 90 && alpha <= 270)) {
					// mirror the inverted text
					alpha = GaugeUtil.Mod360(alpha - 180);

					// reverse alignments
					if (align == C1GaugeAlignment.Out) {
						y = offset;
					}
					else if (align == C1GaugeAlignment.In) {
						y = offset - sf.Height;
					}
					else {
						y = offset + dy;
					}

					if (aligno == C1GaugeAlignment.Out) {
						x = inv ? 0 : -sf.Width;
					}
					else if (aligno == C1GaugeAlignment.In) {
						x = inv ? -sf.Width : 0;
					}

					// reverse offset
					x -= offo;
				}
				else {
					// default alignments
					if (align == C1GaugeAlignment.Out) {
						y = -offset - sf.Height;
					}
					else if (align == C1GaugeAlignment.In) {
						y = -offset;
					}
					else {
						y = -offset + dy;
					}

					if (aligno == C1GaugeAlignment.Out) {
						x = inv ? -sf.Width : 0;
					}
					else if (aligno == C1GaugeAlignment.In) {
						x = inv ? 0 : -sf.Width;
					}

					// reverse offset
					x += offo;
				}
				// Rotation is about the gauge center (px, py), not the anchor, so x and y are
				// already in the rotated frame.
				g.TranslateTransform((float)px, (float)py);
				g.RotateTransform((float)alpha);
				g.DrawString(text, font, sb, (float)x, (float)y);
				g.ResetTransform();

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)px, (float)py);
					m.Rotate((float)alpha);
					Region region = new Region(new RectangleF((float)x, (float)y, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}
			else if (angle == 90 || angle == 270) {
				// simple vertical rotation: direct matrix application
				double y = dy;
				double x;

				// check result angle
				alpha = GaugeUtil.Mod360(alpha + 180);
				// Same flip rule as the horizontal branch, with 90 in place of 0 and 270 in place
				// of 180; after flipping, +x points outward, hence x = offset.
				if (angle == 90 && this.AllowFlip && alpha > 90 && alpha < 270 ||
				   angle == 270 && (!this.AllowFlip || alpha >= 90 && alpha <= 270)) {
					// mirror the inverted text
					alpha = GaugeUtil.Mod360(alpha - 180);

					// reverse alignments
					if (align == C1GaugeAlignment.Out) {
						x = offset;
					}
					else if (align == C1GaugeAlignment.In) {
						x = offset - sf.Width;
					}
					else {
						x = offset + dx;
					}

					if (aligno == C1GaugeAlignment.Out) {
						y = inv ? -sf.Height : 0;
					}
					else if (aligno == C1GaugeAlignment.In) {
						y = inv ? 0 : -sf.Height;
					}

					// reverse offset
					y += offo;
				}
				else {
					// default alignments
					if (align == C1GaugeAlignment.Out) {
						x = -offset - sf.Width;
					}
					else if (align == C1GaugeAlignment.In) {
						x = -offset;
					}
					else {
						x = -offset + dx;
					}

					if (aligno == C1GaugeAlignment.Out) {
						y = inv ? 0 : -sf.Height;
					}
					else if (aligno == C1GaugeAlignment.In) {
						y = inv ? -sf.Height : 0;
					}

					// reverse offset
					y -= offo;
				}
				g.TranslateTransform((float)px, (float)py);
				g.RotateTransform((float)alpha);
				g.DrawString(text, font, sb, (float)x, (float)y);
				g.ResetTransform();

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)px, (float)py);
					m.Rotate((float)alpha);
					Region region = new Region(new RectangleF((float)x, (float)y, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}
			else {
				// complex way using separate offsets
				// calculate resulting angle and compare to the inverted:
				// apply it if the inverted is "smaller" in the [-90,+90] domain

				double ang = GaugeUtil.Mod360(alpha + angle + 90);
				if (this.AllowFlip && ang > 90 && ang < 270) {
					// invert the angle and related properties
					ang = GaugeUtil.Mod360(ang + 180);
					if (align == C1GaugeAlignment.Out)
						align = C1GaugeAlignment.In;
					else if (align == C1GaugeAlignment.In)
						align = C1GaugeAlignment.Out;
					if (aligno == C1GaugeAlignment.Out)
						aligno = C1GaugeAlignment.In;
					else if (aligno == C1GaugeAlignment.In)
						aligno = C1GaugeAlignment.Out;
				}

				alpha *= Math.PI / 180; // convert alpha from degrees to radians
				if (offo != 0) {
					alpha += Math.Atan2(offo, offset);
					offset = Math.Sqrt(offset * offset + offo * offo);
				}
				double x = Math.Cos(alpha) * offset + px;
				double y = Math.Sin(alpha) * offset + py;
				if (aligno == C1GaugeAlignment.Out) {
					dx = inv ? -sf.Width : 0;
				}
				else if (aligno == C1GaugeAlignment.In) {
					dx = inv ? 0 : -sf.Width;
				}
				if (align == C1GaugeAlignment.Out) {
					dy = -sf.Height;
				}
				else if (align == C1GaugeAlignment.In) {
					dy = 0;
				}
				g.TranslateTransform((float)x, (float)y);
				g.RotateTransform((float)ang);
				g.DrawString(text, font, sb, dx, dy);
				g.ResetTransform();

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate((float)x, (float)y);
					m.Rotate((float)ang);
					Region region = new Region(new RectangleF(dx, dy, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}

			// clean
			sb.Dispose();
			// Only a font created from fontSize is disposed; fonts from the label, the common font
			// or the container are left alone.
			if (!double.IsNaN(fontSize))
				font.Dispose();
		}

		/// <summary>
		/// Follows the same value, text, font and brush steps as the radial path, but places the
		/// label by a distance along the axis (pos) and one across it (offset), swapping the two on
		/// vertical gauges.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{
			// get the value
			double v0 = this.Value;
			if (this.PointerIndex >= 0 && double.IsNaN(v0))
			{
				v0 = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);
			}
			if (this.SequenceNo >= 0 && !double.IsNaN(v0) && !CheckValue(this.Owner.PaintInfo.GetLabels(this.SequenceNo), v0))
			{
				return;
			}

			// calculate the displayed value
			double v;
			string text = this.Text;
			if (double.IsNaN(v0))
			{
				v = v0;
			}
			else
			{
				v = v0 * this.ValueFactor + this.ValueOffset;
				if (text.Length == 0)
				{
					string f = this.Format;
					if (f.Length == 0)
						f = GaugeConst.Label_DefaultFormat;
					text = v.ToString(f, System.Globalization.CultureInfo.CurrentCulture);
				}
			}

			// raise FormatLabel event
			FormatLabelEventArgs e = new FormatLabelEventArgs(this);
			e.Update(v0, v, text);
			this.Owner.RaiseFormatLabel(e);
			text = e.Text;
			if (text.Length == 0)
				return;

			// calculate the label position
			double pos = this.Position;
			if (!double.IsNaN(pos))
			{
				// Position is a fraction of the axis: 0.25 with AxisLength 200 and AxisStart 10
				// gives 60 pixels.
				pos = pos * lgi.AxisLength + lgi.AxisStart;
			}
			else if (!double.IsNaN(v0))
			{
				// The fraction from ValueToAlpha is mapped onto the axis the same way as Position.
				pos = this.Owner.ValueToAlpha(v0) * lgi.AxisLength + lgi.AxisStart;
			}
			else
			{
				pos = lgi.OffPosition;
				if (double.IsNaN(pos))
					return;
			}
            // The orthogonal offset moves the label along the axis here, scaled by Kabs and
            // negated when the axis runs backwards; inv also swaps In and Out along the axis
            // below.
            double offo = this.OrthogonalOffset * lgi.Kabs;
            bool inv = false;
            if (lgi.XAxisInverted) {
                offo = -offo;
                inv = true;
            }
            pos	+= offo;

			// calculate the relative origin for the label and the orthogonal alignment
			CommonFont cf = this.GetCommonFont();
			Color color;
			double fontSize;
			Font font;
			if (cf != null) {
				color = cf.Color;
				fontSize = cf.FontSize;
				font = cf.Font;
			}
			else {
				color = this.Color;
				fontSize = this.FontSize;
				font = this.Font;
			}
			if (font == null)
				font = this.Owner.GaugeContainer.Font;
			// Here the size scales by Kabs, while Location below uses K.
			if (!double.IsNaN(fontSize))
				font = new Font(font.FontFamily, (float)(fontSize * lgi.Kabs),
				   font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);

			// skip small fonts
			if (font.Size < 0.1f) {
				if (!double.IsNaN(fontSize))
					font.Dispose();
				return;
			}

			// select suitable brush
			SolidBrush sb = null;
			if (shadow)
			{
				sb = new SolidBrush(this.Shadow.ColorInt);
			}
			else
			{
				if (!double.IsNaN(v0))
				{
					ValueColorCollection items;
					C1GaugeValueColorFalloff falloff = this.GetInnerValueColors(out items);
					List<C1GaugeValueColor> lst = items.GetItemList(this);
					if (lst.Count > 0)
					{
						int iIndex = 0;
						C1GaugeValueColor iVc = lst[0];
						C1GaugeValueColor lVc = iVc;
						ColorData lC = new ColorData(iVc.ColorIntFore, 0);
						ColorData iC = lC;
						double diff = 0;
						if (v0 >= iVc.InnerValue)
						{
							do
							{
								iIndex++;
								lVc = iVc;
								lC = iC;
								if (iIndex >= lst.Count)
									break;
								iVc = lst[iIndex];
								iC = new ColorData(iVc.ColorIntFore, 0);
							} while (v0 >= iVc.InnerValue);
							diff = iVc.InnerValue - lVc.InnerValue;
							if (diff != 0)
								diff = 1 / diff;
						}
						if (falloff == C1GaugeValueColorFalloff.None || diff == 0)
						{
							sb = new SolidBrush(lVc.ColorIntFore);
						}
						else
						{
							iIndex = lC.BlendRich((float)((v0 - lVc.InnerValue) * diff), iC, falloff);
							sb = new SolidBrush(Color.FromArgb(iIndex));
						}
					}
				}
				if (sb == null)
				{
					if (color.IsEmpty)
					{
						color = this.Owner.GaugeContainer.ForeColor;
					}
					sb = new SolidBrush(color);
				}
			}

			// calculate additional parameters
			double angle = GaugeUtil.Mod360(this.TextAngle);
			bool minv = false;
            // Cross-axis distance: AlignmentOffset, negated when the cross axis is inverted
            // (minv), plus Location * K and the paint info's Base.
            double offset = this.AlignmentOffset;
            if (lgi.YAxisInverted) {
                offset = -offset;
                minv = true;
            }
			offset += this.Location * lgi.K + lgi.Base;
			C1GaugeAlignment align = this.Alignment;
			C1GaugeAlignment aligno = this.OrthogonalAlignment;
			double shx = 0;
			double shy = 0;
			if (shadow) {
				shx = this.Shadow.OffsetXInt;
				shy = this.Shadow.OffsetYInt;
			}
			double x, y;
			// A vertical gauge runs along y, so the two distances swap coordinates.
			if (lgi.IsVertical) {
                y = pos;
                x = offset;
			}
			else {
                x = pos;
                y = offset;
			}

			// finally draw the label
			float dx, dy;
			SizeF sf = g.MeasureString(text, font);
			dx = -sf.Width * 0.5f;
			dy = -sf.Height * 0.5f;
			// For 0 and 180 the anchor is moved to the center of the final box, so drawing at (dx,
			// dy) from it, or rotating 180 about it, fills the same box. On a horizontal gauge
			// with text 40 wide and anchor x 100, Out moves x to 120 and draws from 100, In moves
			// it to 80 and draws from 60, and Center draws from 80.
			if (angle == 0 || angle == 180) {
				if (lgi.IsVertical) {
					if (aligno == C1GaugeAlignment.Out) {
                        y = inv ? y + dy : y - dy;
					}
					else if (aligno == C1GaugeAlignment.In) {
                        y = inv ? y - dy : y + dy;
					}
					if (align == C1GaugeAlignment.Out) {
						x = minv ? x + dx : x - dx;
					}
					else if (align == C1GaugeAlignment.In) {
						x = minv ? x - dx : x + dx;
					}
				} else {
					if (aligno == C1GaugeAlignment.Out) {
						x = inv ? x + dx : x - dx;
					}
					else if (aligno == C1GaugeAlignment.In) {
						x = inv ? x - dx : x + dx;
					}
					if (align == C1GaugeAlignment.Out) {
                        y = minv ? y + dy : y - dy;
					}
					else if (align == C1GaugeAlignment.In) {
                        y = minv ? y - dy : y + dy;
					}
				}

				float sx = (float)(shx + x);
				float sy = (float)(shy + y);
				if (angle == 0) {
					g.DrawString(text, font, sb, sx + dx, sy + dy);
				}
				else {
					g.TranslateTransform(sx, sy);
					g.RotateTransform(180);
					g.DrawString(text, font, sb, dx, dy);
					g.ResetTransform();
				}

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate(sx, sy);
					m.Rotate((float)angle);
					Region region = new Region(new RectangleF(dx, dy, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}
			else if (angle == 90 || angle == 270)
			{
				// At 90 or 270 the text's width lies along the other screen axis, so dx moves y
				// and dy moves x; rotating about the box center keeps the box in place.
				if (lgi.IsVertical) {
					if (aligno == C1GaugeAlignment.Out) {
						y = inv ? y + dx : y - dx;
					} else if (aligno == C1GaugeAlignment.In) {
						y = inv ? y - dx : y + dx;
					}
					if (align == C1GaugeAlignment.Out) {
						x = minv ? x + dy : x - dy;
					} else if (align == C1GaugeAlignment.In) {
						x = minv ? x - dy : x + dy;
					}
				} else {
					if (aligno == C1GaugeAlignment.Out) {
						x = inv ? x + dy : x - dy;
					} else if (aligno == C1GaugeAlignment.In) {
						x = inv ? x - dy : x + dy;
					}
					if (align == C1GaugeAlignment.Out) {
						y = minv ? y + dx : y - dx;
					} else if (align == C1GaugeAlignment.In) {
						y = minv ? y - dx : y + dx;
					}
				}

				float sx = (float)(shx + x);
				float sy = (float)(shy + y);
				g.TranslateTransform(sx, sy);
				g.RotateTransform((float)angle);
				g.DrawString(text, font, sb, dx, dy);
				g.ResetTransform();

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate(sx, sy);
					m.Rotate((float)angle);
					Region region = new Region(new RectangleF(dx, dy, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			} else {
				// Other angles keep the anchor fixed and instead choose which corner of the text
				// box, in the text's rotated frame, sits on it.
				if (lgi.IsVertical) {
					if (aligno == C1GaugeAlignment.Out) {
						dy = inv ? -sf.Height : 0;
					} else if (aligno == C1GaugeAlignment.In) {
						dy = inv ? 0 : -sf.Height;
					}
					if (align == C1GaugeAlignment.Out) {
						dx = minv ? -sf.Width : 0;
					} else if (align == C1GaugeAlignment.In) {
						dx = minv ? 0 : -sf.Width;
					}
				} else {
					if (aligno == C1GaugeAlignment.Out) {
						dx = inv ? -sf.Width : 0;
					} else if (aligno == C1GaugeAlignment.In) {
						dx = inv ? 0 : -sf.Width;
					}
					if (align == C1GaugeAlignment.Out) {
						dy = minv ? -sf.Height : 0;
					} else if (align == C1GaugeAlignment.In) {
						dy = minv ? 0 : -sf.Height;
					}
				}

				float sx = (float)(shx + x);
				float sy = (float)(shy + y);
				g.TranslateTransform(sx, sy);
				g.RotateTransform((float)angle);
				g.DrawString(text, font, sb, dx, dy);
				g.ResetTransform();

				// add hit-test spot
				if (!shadow && this.IsHitTestable()) {
					Matrix m = new Matrix();
					m.Translate(sx, sy);
					m.Rotate((float)angle);
					Region region = new Region(new RectangleF(dx, dy, sf.Width, sf.Height));
					region.Transform(m);
					m.Dispose();
					spot = new HitTestSpot(this);
					spot.AppendRegion(region);
					region.Dispose();
				}
			}

			// clean
			sb.Dispose();
			if (!double.IsNaN(fontSize))
				font.Dispose();
		}

		/// <summary>
		/// Looks the name up in the owner's CommonFonts first and the container's second; an empty
		/// name or a null result from both makes callers use the label's own color, font and size.
		/// </summary>
		private CommonFont GetCommonFont()
		{
			CommonFont cf = null;
			string s = this.CommonFontName;
			if (s.Length > 0)
			{
				cf = this.Owner.CommonFonts[s];
				if (cf == null)
				{
					cf = this.Owner.GaugeContainer.CommonFonts[s];
				}
			}
			return cf;
		}
		#endregion

		//--------------------------------------------------
		internal override bool IsBound()
		{
			// Same condition the render paths use to read the pointer: bound only when a pointer
			// is chosen and no fixed Value overrides it.
			if (this.PointerIndex >= 0 && double.IsNaN(this.Value))
			{
				return true;
			}
			return base.IsBound();
		}

		internal override bool ShouldIgnoreSweepTime()
		{
			// Returns the ImmediateUpdate flag, the same one passed to GetPointerValue.
			return this.ImmediateUpdate;
		}

		internal override bool IsInSequence()
		{
			// A label takes part in a sequence only with a sequence number and some value source,
			// fixed or pointer.
			return (this.SequenceNo >= 0 && (!double.IsNaN(this.Value) || this.PointerIndex >= 0));
		}

		//--------------------------------------------------
		internal override void CountValues()
		{
			// Resolves the value exactly as rendering does and hands it to CheckValue for its
			// sequence, discarding the result; rendering calls CheckValue again and uses that
			// result to hide the label.
			if (this.SequenceNo >= 0)
			{
				double d = this.Value;
				if (this.PointerIndex >= 0 && double.IsNaN(d))
				{
					d = this.Owner.GetPointerValue(this.PointerIndex, this.ImmediateUpdate);
				}
				if (!double.IsNaN(d))
					this.CheckValue(this.Owner.PaintInfo.GetLabels(this.SequenceNo), d);
			}
		}
	}
}

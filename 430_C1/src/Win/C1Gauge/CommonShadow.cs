/*
 * Holds shadow settings for a gauge item (opacity, color, X and Y offsets, visibility) and reads
 * and writes them as a "commonShadow" XML element. Each public setter stores a value and calls
 * NotifyOwner only when the value actually changes. NaN, Color.Empty and false serve as the
 * defaults on both the read and the write side. CopySettingsFrom assigns the fields directly, so
 * it raises no notifications.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a wrapper around native C1GaugeShadow, for data storage and interaction with the design-time UI.
	/// </summary>
	public class CommonShadow : CommonItem
	{
		#region Fields

		/// <summary>
		/// Stays NaN until set; the Opacity setter accepts only NaN or a value from 0 to 1.
		/// </summary>
		private double _opacity = double.NaN;
		private double _offsetX = double.NaN;
		private double _offsetY = double.NaN;
		private Color _color = Color.Empty;

		private bool _visible;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the opacity.
		/// </summary>
		[DefaultValue(double.NaN)]
		[TypeConverter(typeof(OpacityWithNaNConverter))]
		[C1Category("Shadow")]
		[C1Description("CommonShadow.Opacity", "Specifies the opacity of the shadow between 0.0 (transparent) and 1.0 (dark).")]		
		public double Opacity
		{
			get
			{
				return _opacity;
			}

			set
			{
				// Equals is used instead of != because NaN != NaN is true; with Equals, setting
				// NaN while the field is already NaN counts as no change and raises no
				// notification.
				if (!_opacity.Equals(value))
				{
					// Out-of-range values are dropped without an error: setting 1.5 keeps the
					// previous opacity and notifies nobody, and an "opacity" attribute of 1.5 in
					// XML behaves the same way during Load.
					if ((value >= 0d && value <= 1d) || double.IsNaN(value))
					{
						_opacity = value;
						NotifyOwner();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		[C1Description("CommonShadow.Color", "Specifies the Color of the shadow.")]
		[C1Category("Shadow")]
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
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Follows the designer's ShouldSerialize/Reset pattern for a Color, which has no usable
		/// DefaultValue; Save also uses it to omit the attribute.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			return _color != Color.Empty;
		}

		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a logical value that specifies the X offset of the shadow.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Category("Shadow")]
		[C1Description("CommonShadow.OffsetX", "Specifies the logical X offset of the shadow.")]
		public double OffsetX
		{
			get
			{
				return _offsetX;
			}

			set
			{
				// Equals keeps a repeated NaN from counting as a change, as in Opacity.
				if (!_offsetX.Equals(value))
				{
					_offsetX = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets a logical value that specifies the Y offset of the shadow.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Category("Shadow")]
		[C1Description("CommonShadow.OffsetY", "Specifies the logical Y offset of the shadow.")]
		public double OffsetY
		{
			get
			{
				return _offsetY;
			}

			set
			{
				if (!_offsetY.Equals(value))
				{
					_offsetY = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the shadow is visible.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Shadow")]
		[C1Description("CommonShadow.Visible", "Indicates whether the shadow is visible.")]
		public bool Visible
		{
			get
			{
				return _visible;
			}

			set
			{
				if (_visible != value)
				{
					_visible = value;
					NotifyOwner();
				}
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Each value goes through its property setter, so range checks apply and every changed
		/// value calls NotifyOwner.
		/// </summary>
		internal override void Load(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", double.NaN);

			string color = GaugeXmlHelper.ReadStringAttribute(node, "color", string.Empty);
			if (color.Length > 0)
			{
				Color = GaugeUtils.StringToColor(color);
			}
			else
			{
				// Resetting when the attribute is missing clears any color set earlier instead of
				// keeping it.
				ResetColor();
			}

			OffsetX = GaugeXmlHelper.ReadDoubleAttribute(node, "offsetX", double.NaN);
			OffsetY = GaugeXmlHelper.ReadDoubleAttribute(node, "offsetY", double.NaN);
			Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonShadow");

			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", Opacity, double.NaN);

			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			}

			GaugeXmlHelper.WriteDoubleAttribute(writer, "offsetX", OffsetX, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "offsetY", OffsetY, double.NaN);
			GaugeXmlHelper.WriteBoolAttribute(writer, "visible", Visible, false);

			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonShadow();
		}

		/// <summary>
		/// Assigning fields directly skips the opacity range check and all owner notifications;
		/// Name is not copied.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonShadow commonShadow = (CommonShadow)cbi;
			_opacity = commonShadow._opacity;
			_color = commonShadow._color;
			_offsetX = commonShadow._offsetX;
			_offsetY = commonShadow._offsetY;
			_visible = commonShadow._visible;
		}

		#endregion
	}
}

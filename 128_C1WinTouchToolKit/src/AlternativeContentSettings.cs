using System.ComponentModel;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Represent the setting of alternative content.
	/// </summary>
	[TypeConverter(typeof(AlternativeContentSettingsTypeConverter))]
	public class AlternativeContentSettings
	{
		/// <summary>
		/// The default is the localized caption followed by "{Percentage}%". At factor 0.53 this
		/// shows the caption, then "53%".
		/// </summary>
		private string _format = SR<Resources.Resource>.GetString("AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}%";
		private Font _font;
		private Color _foreColor;
		/// <summary>
		/// Initialize a new instance of <see cref="AlternativeContentSettings"/>.
		/// </summary>
		public AlternativeContentSettings()
		{
		}

		/// <summary>
		/// The format of the content.
		/// </summary>
		/// <remarks>
		/// It consists of normal text and variable {(constant)}.
		/// Constants:
		///		ZoomFactor : The zoom factor of current images, it keeps two decimal places. For example if the zoom factor is 0.53 then display content is 0.53.
		///		Percentage : The percentage of current images. For example 0.53 zoom factor display 53.
		/// Caution: The constant is upper case insensitive. 
		/// </remarks>
		[SRCategory("cd:Apperance")]
		[SRDescription("pd:AlternativeContentSettings.Format")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(AlternativeContentFormatTypeConverter))]
		public string Format
		{
			get
			{
				return _format;
			}
			set
			{
				// check the Format string rightness
				// when wrong will throw FormatException
				AlternativeContentFormatStringHelper.BuildFormatString(value, (float)1.0);
				_format = value;
			}
		}

		/// <summary>
		/// The font of the content.
		/// </summary>
		[SRCategory("cd:Apperance")]
		[SRDescription("pd:AlternativeContentSettings.Font")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}

		/// <summary>
		/// The font color of the content.
		/// </summary>
		[SRCategory("cd:Apperance")]
		[SRDescription("pd:AlternativeContentSettings.ForeColor")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				_foreColor = value;
			}
		}

		
		#region ShouldSerialize
		/// <summary>
		/// The designer serializes Format only when it differs from the localized default. Building
		/// the string the same way as the initializer keeps the two in step.
		/// </summary>
		private bool ShouldSerializeFormat()
		{
			return (string.Compare(_format, 
				SR<Resources.Resource>.GetString("AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE+ "}%")
				!= 0);
		}
		private void ResetFormat()
		{
			_format = SR<Resources.Resource>.GetString("AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}%";

		}
		#endregion
	}
}

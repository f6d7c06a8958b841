using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Defines the settings of font,foreColor and format to display the alternative content.
	/// </summary>
	[TypeConverter(typeof(C1.Win.TouchToolKit.AlternativeContentSettingsTypeConverter))]
	public class AlternativeContentSettings
	{
		/// <summary>
		/// The default is the resource text, a space and "{Percentage}%". The keyword constant has
		/// no closing brace, so "}" is appended. At zoom 1.5 this renders the text followed by
		/// "150%".
		/// </summary>
		private string _format = SR<C1.Win.TouchToolKit.Resources.Resource>.GetString(
			"AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE+"}%";
		private Font _font;
		private Color _foreColor;

		/// <summary>
		/// Initializes a new instance of the <see cref="AlternativeContentSettings"/> class.
		/// </summary>
		public AlternativeContentSettings()
		{

		}
		
		/// <summary>
		/// Gets or sets the format of the content to display.
		/// </summary>
		/// <remarks>
		/// Uses "{Percentage}" or "{ZoomFactor}" to represent the current zoom factor value.
		/// </remarks>
		[SRDescription("pd:AlternativeContentSettings.Format")]
		[TypeConverter(typeof(AlternativeContentFormatTypeConverter))]
		[NotifyParentProperty(true)]
		[SRCategory("cd:Apperance")]
		public string Format
		{
			get
			{
				
				return _format;
			}
			set
			{
				// Formatting once with zoom 1 validates the pattern. A bad pattern throws
				// FormatException here, so an invalid value is never stored.
				AlternativeContentFormatStringHelper.BuildFormatString(value, 1F);
				_format = value;
			}
		}

		/// <summary>
		/// The designer writes Format only when it differs from the default built in the field
		/// initializer; this string must stay identical to that one.
		/// </summary>
		private bool ShouldSerializeFormat()
		{
			return string.Compare(_format, SR<C1.Win.TouchToolKit.Resources.Resource>.GetString(
				"AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}%") != 0;
		}
		
		/// <summary>
		/// Rebuilds the same default as the field initializer.
		/// </summary>
		private void ResetFormat()
		{
			_format = SR<C1.Win.TouchToolKit.Resources.Resource>.GetString(
				"AlternativeContentSettings.DefaultContent") + " " + AlternativeContentFormatKeyword.PERCENTAGE + "}%";
		}

		/// <summary>
		/// Gets or sets the font used to display text.
		/// </summary>
		/// <remarks>
		///	This property last the lifetime of your control. 
		///	To dispose the <see cref="Font"/> object:
		/// <code lang="vbnet">
		///	If Not C1MultiScaleImage1.ZoomAlternativeContentSettings.Font Is Nothing Then
		///		C1MultiScaleImage1.ZoomAlternativeContentSettings.Font.Dispose()
		///	End If
		///	
		///	C1MultiScaleImage1.ZoomAlternativeContentSettings.Font = New Font("Tahoma", 20.25F)
		/// </code>
		/// <code lang="cs source=..\..\CS\ExtendedControls\MultiScaleImage\AlternativeContentSettings.cs">
		///	if (c1MultiScaleImage1.ZoomAlternativeContentSettings.Font != null) 
		///		c1MultiScaleImage1.ZoomAlternativeContentSettings.Font.Dispose();
		///	
		///	c1MultiScaleImage1.ZoomAlternativeContentSettings.Font = new Font("Tahoma", 20.25f);
		/// </code>
		/// </remarks>
		/// <example>
		/// <code lang="vbnet">
		/// ' The example demonstrates how to dispose the Font object.
		///	If Not C1MultiScaleImage1.ZoomAlternativeContentSettings.Font Is Nothing Then
		///		C1MultiScaleImage1.ZoomAlternativeContentSettings.Font.Dispose()
		///	End If
		///	
		///	C1MultiScaleImage1.ZoomAlternativeContentSettings.Font = New Font("Tahoma", 20.25F)
		/// </code>
		/// <code lang="cs source=..\..\CS\ExtendedControls\MultiScaleImage\AlternativeContentSettings.cs">
		/// // The example demonstrates how to dispose the Font object.
		///	if (c1MultiScaleImage1.ZoomAlternativeContentSettings.Font != null) 
		///		c1MultiScaleImage1.ZoomAlternativeContentSettings.Font.Dispose();
		///	
		///	c1MultiScaleImage1.ZoomAlternativeContentSettings.Font = new Font("Tahoma", 20.25f);
		/// </code>
		/// </example>
		[NotifyParentProperty(true)]
		[SRDescription("pd:AlternativeContentSettings.Font")]
		[SRCategory("cd:Apperance")]
		[DefaultValue(null)]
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
		/// Gets or sets the foreground color of the content.
		/// </summary>
		[NotifyParentProperty(true)]
		[SRCategory("cd:Apperance")]
		[SRDescription("pd:AlternativeContentSettings.ForeColor")]
		[DefaultValue(typeof(Color), "")]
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
	}

	#region AlternativeContentFormatKeyword
	static class AlternativeContentFormatKeyword
	{
		/// <summary>
		/// The keywords have no closing brace; every caller appends "}" itself.
		/// </summary>
		public static readonly string ZOOMFACTOR = "{ZoomFactor";
		public static readonly string PERCENTAGE = "{Percentage";
	}
	#endregion

	#region AlternativeContentFormatStringHelper
	static class AlternativeContentFormatStringHelper
	{
		/// <summary>
		/// Returns the pattern with "{{" turned into "{", "}}" turned into "}", and each {Keyword}
		/// replaced by its value. A lone "}" throws FormatException. Null or empty input gives an
		/// empty string.
		/// </summary>
		public static string BuildFormatString(string formatString, float zoomFactor)
		{
			if (string.IsNullOrEmpty(formatString))
			{
				return string.Empty;
			}
			StringBuilder result = new StringBuilder();
			int index = 0;
			while (index < formatString.Length)
			{
				char c = formatString[index++];
				if (c == '}')
				{
					if (index < formatString.Length && formatString[index] == '}')
					{
						result.Append(c);
						index++;
						continue;
					}
					else
					{
						throw new FormatException(C1.Win.TouchToolKit.SR<C1.Win.TouchToolKit.Resources.Resource>.GetString("fe:notpaired", new object[] { "}" }));
					}
				}

				if (c == '{')
				{
					if (index < formatString.Length && formatString[index] == '{')
					{
						result.Append(c);
						index++;
						continue;
					}
					// The substring starts at the '{' just read. The returned length covers the
					// whole token including both braces; for "{Percentage}" it is 12.
					int matchBracket = FindMatchBracketPosition(formatString.Substring(index - 1));
					result.Append(PraseFormatString(formatString.Substring(index - 1, matchBracket), zoomFactor));
					// index already points one past the '{', so it advances by the token length
					// minus one.
					index += matchBracket - 1;
					continue;
				}
				result.Append(c);
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Returns the length from the start of text up to and including the first '}' that is not
		/// part of a "}}" pair. For "{ZoomFactor} x" it returns 12. If no '}' exists, it throws
		/// FormatException.
		/// </summary>
		internal static int FindMatchBracketPosition(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				throw new FormatException(C1.Win.TouchToolKit.SR<C1.Win.TouchToolKit.Resources.Resource>.GetString("fe:FormatException"));
			}
			int index = 0;
			while (true)
			{
				index = text.IndexOf('}', index);
				if (index == -1)
				{
					throw new FormatException(C1.Win.TouchToolKit.SR<C1.Win.TouchToolKit.Resources.Resource>.GetString("fe:notpaired", new object[] { "{" }));
				}
				index++;
				if (index < text.Length)
				{
					if (text[index] != '}')
					{
						index--;
						break;
					}
					index++;
				}
				else 
				{
					if (index == text.Length)
					{
						index--;
					}
					else
					{
						throw new FormatException(C1.Win.TouchToolKit.SR<C1.Win.TouchToolKit.Resources.Resource>.GetString("fe:FormatException"));
					}
					break;
				}
			}

			return index+1;
		}
		
		internal static string PraseFormatString(string formatString, float zoomFactor)
		{
			if (string.IsNullOrEmpty(formatString))
			{
				return string.Empty;
			}

			// Upper-casing makes the keyword match case-insensitive, so "{percentage}" is accepted
			// too.
			formatString = formatString.ToUpper();
			if (formatString.CompareTo(AlternativeContentFormatKeyword.PERCENTAGE.ToUpper() + "}") == 0)
			{
				// Percentage is rounded to a whole number: zoom 1.255 gives "126". ZoomFactor
				// keeps two decimals, so 1.5 gives "1.50". Both use the current culture's number
				// formatting.
				zoomFactor = zoomFactor * 100;
				return zoomFactor.ToString("0");
			}
			else if (formatString.CompareTo(AlternativeContentFormatKeyword.ZOOMFACTOR.ToUpper() + "}") == 0)
			{
				return zoomFactor.ToString("0.00");
			}
			else
			{
				throw new FormatException(
					SR<C1.Win.TouchToolKit.Resources.Resource>.GetString("fe:errorKeyword",
					new object[] { AlternativeContentFormatKeyword.PERCENTAGE.Substring(1), AlternativeContentFormatKeyword.ZOOMFACTOR.Substring(1), "{", "}" }));
			}
		}
	}
	#endregion
}

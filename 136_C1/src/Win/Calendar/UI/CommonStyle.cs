using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
	using C1.Framework;

	/// <summary>
	/// Represents style contains display common attributes that determine the appearance of control on the screen.
	/// </summary>
	public class CommonStyle : BaseStyle, ITextStyle
	{
		internal CommonStyle(string name)
			: base(name)
		{
		}

		internal CommonStyle(Style style)
			: base(style)
		{
		}

		#region ** properties

		/// <summary>
		/// Gets or sets how elements should be aligned in the vertical direction when
		/// <see cref="C1.Win.Calendar.UI.C1CalendarView.VerticalOrientationLayout"/> is set to True.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("CommonStyle.VerticalAlignment", "Gets or sets how elements should be aligned in the vertical direction when VerticalOrientationLayout is set to True.")]
		public override Alignment VerticalAlignment
		{
			get
			{
				return base.VerticalAlignment;
			}
			set
			{
				base.VerticalAlignment = value;
			}
		}

		/// <summary>
		/// Gets or sets text font.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[C1Description("CommonStyle.Font", "Gets or sets text font.")]
		new public Font Font 
		{ 
			get
			{
			    return Style.Font;	
			}
			set
			{
			    Style.Font = value;		
			}
		}
		
		/// <summary>
		/// Indicates whether property should be included into designer code.
		/// </summary>
		/// <returns></returns>
		new public bool ShouldSerializeFont()
		{
			// With no font set, it's serialized only if the default has one; with no provider the
			// default style is null and this throws.
			if (Font == null)
			{
				return DefaultCommonStyle.Font != null;
			}
			else
			{
				return !Font.Equals(DefaultCommonStyle.Font);
			}
		}

		/// <summary>
		/// Gets an instance of default customized Font.
		/// </summary>
		new public void ResetFont()
		{
			Font = DefaultCommonStyle.Font;
		}

		/// <summary>
		/// Gets or sets the background image for the <see cref="C1.Win.Calendar.UI.C1CalendarView" /> control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("CommonStyle.BackImage", "Gets or sets the background image for the C1CalendarView control.")]
		new public Image BackImage
		{
			get
			{
				return Style.BackImage;
			}
			set
			{
				Style.BackImage = value;
			}
		}

		internal bool ShouldSerializeBackImage()
		{
			// A null image is never serialized, even when the default has an image.
			return BackImage != null && !BackImage.Equals(DefaultCommonStyle.BackImage);
		}

		internal void ResetBackImage()
		{
			BackImage = DefaultCommonStyle.BackImage;
		}

		/// <summary>
		/// Gets or sets the alignment used to render the background image of 
		/// <see cref="C1.Win.Calendar.UI.C1CalendarView"/> control.
		/// </summary>
		/// <value>
		/// A <see cref="C1.Framework.ImageAlignment"/> value indicating the alignment used to render the background image of 
		/// <see cref="C1.Win.Calendar.UI.C1CalendarView"/> control.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("CommonStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of C1CalendarView control.")]
		new public ImageAlignment BackImageAlignment
		{
			get
			{
				return Style.BackImageAlignment;
			}
			set
			{
				Style.BackImageAlignment = value;
			}
		}

		internal bool ShouldSerializeBackImageAlignment()
		{
			return !BackImageAlignment.Equals(DefaultCommonStyle.BackImageAlignment);
		}

		internal void ResetBackImageAlignment()
		{
			BackImageAlignment = DefaultCommonStyle.BackImageAlignment;
		}

		/// <summary>
		/// Gets or sets the scaling used to render the background image of the 
		/// <see cref="C1.Win.Calendar.UI.C1CalendarView"/> control.
		/// </summary>
		/// <value>
		/// A <see cref="C1.Framework.ImageScaling"/> value indicating the scaling used to render the background image of 
		/// <see cref="C1.Win.Calendar.UI.C1CalendarView"/> control.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("CommonStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of the C1CalendarView control.")]
		new public ImageScaling BackImageScaling
		{
			get
			{
				return Style.BackImageScaling;
			}
			set
			{
				Style.BackImageScaling = value;
			}
		}

		internal bool ShouldSerializeBackImageScaling()
		{
			return !BackImageScaling.Equals(DefaultCommonStyle.BackImageScaling);
		}

		internal void ResetBackImageScaling()
		{
			BackImageScaling = DefaultCommonStyle.BackImageScaling;
		}

		#endregion

		#region ** theme provider stuff

		CommonStyle DefaultCommonStyle
		{
			get
			{
				return (CommonStyle)DefaultStyle;
			}
		}

		internal override BaseStyle DefaultStyle
		{
			get
			{
				// Without a provider there is no default, so callers that read DefaultCommonStyle
				// members need a provider.
				return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.Common;
			}
		}

		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Themed values are looked up under C1CalendarView, C1CalendarViewStyles, Common,
			// joined by the theme separator.
			var elementPath = "C1CalendarView" + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "C1CalendarViewStyles" + 
				C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Common";

			var defaultStyle = DefaultStyle;
			// With no default style (no provider) the theme is not applied and the current values
			// stay.
			if(defaultStyle != null)
			{
				SetBaseStyle(tp, elementPath, defaultStyle);

				var defaultCommonStyle = (CommonStyle)defaultStyle;

				// The theme's font is used only while the control keeps the system default font; a
				// font set on the control takes precedence.
				Font = object.Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont) ? 
					GetThemedFont(tp, elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "Font", defaultCommonStyle.Font)
					: CalendarThemeProvider.ControlFont;
				BackImage = tp.GetImage(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BackImage", defaultCommonStyle.BackImage);
				BackImageAlignment = tp.GetEnum<ImageAlignment>(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BackImageAlignment", defaultCommonStyle.BackImageAlignment);
				BackImageScaling = tp.GetEnum<ImageScaling>(elementPath + C1.Win.C1Themes.Shared.C1ThemeProxy.THEME_SEPARATOR + "BackImageScaling", defaultCommonStyle.BackImageScaling);
			}
		}

		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge(style);

			// After the base merge, the common-only properties are copied as well, so the merged
			// style fully replaces them.
			Font = style.Font;
			Border = style.Border; 
			BackImage = style.BackImage; 
			BackImageAlignment = style.BackImageAlignment; 
			BackImageScaling = style.BackImageScaling;
		}

		internal override bool IsDefault
		{
			get
			{
				// Default only when the base properties and every common property match the
				// provider's default.
				return base.IsDefault && !ShouldSerializeFont() && !ShouldSerializeBackImage() && !ShouldSerializeBackImageAlignment() && !ShouldSerializeBackImageScaling();
			}
		}

		#endregion
	}
}

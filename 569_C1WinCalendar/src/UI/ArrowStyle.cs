using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Calendar.Localization;
using C1.Win.C1Themes;
using SmartAssembly.Attributes;
using Reflection = System.Reflection;

namespace C1.Win.Calendar.UI
{	
	/// <summary>
	/// BaseArrowStyle defines basic style properties for ArrowButton.
	/// </summary>
	public class BaseArrowStyle : BaseStyle
	{
		[ExcludeFromStyledProperty]
		protected override StyledPropertyCollection Parent
		{
			// The parent of a Hot substyle is the ArrowStyle that owns it, so unset hot values
			// fall back to that arrow's normal values.
			get { return Owner as ArrowStyle; }
		}

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the arrow.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("BaseArrowStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the arrow.")]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetForeColor()
		{
			// Black is the default, used both for reset and for the default check.
			ResetProperty("ForeColor", Color.Black);
		}

		/// <summary>
		/// Gets or sets the background image for the ArrowButton element.
		/// </summary>
		/// <value>
		/// A System.Drawing.Image representing the background of the ArrowButton.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("BaseArrowStyle.BackImage", "Gets or sets the background image for the ArrowButton element.")]
		public Image BackImage
		{
			get { return (Image)GetProperty("BackImage"); }
			set { SetProperty(value, "BackImage"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImage()
		{
			return !IsDefaultProperty("BackImage");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImage()
		{
			// Null means no background image.
			ResetProperty("BackImage", null);
		}

		/// <summary>
		/// Gets or sets the alignment used to render the background image of ArrowButton.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("BaseArrowStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of ArrowButton.")]
		public ImageAlignment BackImageAlignment
		{
			get { return (ImageAlignment)GetProperty("BackImageAlignment"); }
			set { SetProperty(value, "BackImageAlignment"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageAlignment()
		{
			return !IsDefaultProperty("BackImageAlignment");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageAlignment()
		{
			// TopLeft is the default alignment.
			ResetProperty("BackImageAlignment", ImageAlignment.TopLeft);
		}

		/// <summary>
		/// Gets or sets the scaling used to render the background image of ArrowButton.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("BaseArrowStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of ArrowButton.")]
		public ImageScaling BackImageScaling
		{
			get { return (ImageScaling)GetProperty("BackImageScaling"); }
			set { SetProperty(value, "BackImageScaling"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageScaling()
		{
			return !IsDefaultProperty("BackImageScaling");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageScaling()
		{
			// SizeToFit is the default scaling.
			ResetProperty("BackImageScaling", ImageScaling.SizeToFit);
		}

		public BaseArrowStyle() { }
	}

	/// <summary>
	/// Represents style for up and down buttons.
	/// </summary>
	public class ArrowStyle : BaseArrowStyle
	{
		#region ** const
		/// <summary>
		/// ArrowNext is the root arrow style, and every other arrow style inherits from it.
		/// </summary>
		const string c_paretArrowName = "ArrowNext";
		#endregion

		internal ArrowStyle()
		{
			// Hot is created in the constructor, so ShouldSerializeHot and ResetHot can use it
			// directly.
			Hot = new BaseArrowStyle();
		}

		[ExcludeFromStyledProperty]
		protected override StyledPropertyCollection Parent
		{
			get 
			{
				// An arrow named ArrowNext, or an arrow not owned by a NavigationButtonsTheme, has
				// no parent. Otherwise the theme's ArrowNext supplies the unset values.
				return Name != c_paretArrowName ? Owner as NavigationButtonsTheme != null ?
					((NavigationButtonsTheme)Owner).ArrowNext : null : null;
			}
		}

		public override bool ApplyToStyle(Style dst)
		{
			base.ApplyToStyle(dst);
			// The target's Hot style is created on demand, so the hot settings always have
			// somewhere to be applied.
			if (dst.Hot == null)
			{
				dst.Hot = new Style();
			}
			// Applied after the base settings, so the target's normal and hot states are both
			// filled in one call.
			Hot.ApplyToStyle(dst.Hot);
			return true;
		}
		
		/// <summary>
		/// Gets or sets the style to be used when the ArrowButton element is hot.
		/// </summary>
		/// <returns>
		/// A BaseArrowStyle representing the style to be used when the ArrowButton element is hot.
		/// </returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("ArrowStyle.Hot", "Gets or sets the style to be used when the ArrowButton element is hot.")]
		public BaseArrowStyle Hot
		{
			get { return (BaseArrowStyle)GetProperty("Hot"); }
			set { SetProperty(value, "Hot"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHot()
		{
			// Non-default hot values force the owning arrow style to be serialized.
			return !Hot.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHot()
		{
			Hot.Reset();
		}
	}
}

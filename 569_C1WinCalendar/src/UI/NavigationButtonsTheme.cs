using System.ComponentModel;
using C1.Win.Calendar.Localization;
using SmartAssembly.Attributes;
using Reflection = System.Reflection;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// NavigationButtonsTheme defines style for navigation buttons in calendar.
	/// Navigation buttons are '?' in top-right on title, '?' in top-left on title,
	/// '.' in bottom-left on month and '.' in bottom-right on month.
	/// </summary>
	public class NavigationButtonsTheme : BaseTheme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationButtonsTheme"/> class.
		/// </summary>
		public NavigationButtonsTheme()
		{
			// Both arrow styles exist from construction, so the default checks and Reset never see
			// null.
			ArrowNext = new ArrowStyle();
			ArrowPrevious = new ArrowStyle();
		}

		/// <summary>
		/// Gets or sets image for arrow next button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ImageArrowNext", "Gets or sets image for arrow next button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public System.Drawing.Image ImageArrowNext
		{
			get { return (System.Drawing.Image)GetProperty("ImageArrowNext"); }
			set { SetProperty(value, "ImageArrowNext"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeImageArrowNext()
		{
			// The image is saved only when it differs from the default, which the Reset method
			// sets to null.
			return !IsDefaultProperty("ImageArrowNext");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetImageArrowNext()
		{
			ResetProperty("ImageArrowNext", null);
		}

		/// <summary>
		/// Gets or sets image for arrow previous button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ImageArrowPrevious", "Gets or sets image for arrow previous button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public System.Drawing.Image ImageArrowPrevious
		{
			get { return (System.Drawing.Image)GetProperty("ImageArrowPrevious"); }
			set { SetProperty(value, "ImageArrowPrevious"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeImageArrowPrevious()
		{
			return !IsDefaultProperty("ImageArrowPrevious");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetImageArrowPrevious()
		{
			ResetProperty("ImageArrowPrevious", null);
		}

		/// <summary>
		/// Gets or sets style for arrow next button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ArrowNext", "Gets or sets style for arrow next button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ArrowStyle ArrowNext
		{
			get { return (ArrowStyle)GetProperty("ArrowNext"); }
			// Assigning replaces the whole ArrowStyle instance. ArrowPrevious inherits unset
			// values from whichever instance is current here.
			set { SetProperty(value, "ArrowNext"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeArrowNext()
		{
			// The style is saved only when it or its Hot substyle holds non-default values.
			return !ArrowNext.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetArrowNext()
		{
			ArrowNext.Reset();
		}

		/// <summary>
		/// Gets or sets style for arrow previous button.
		/// </summary>
		[C1Description("NavigationButtonsTheme.ArrowPrevious", "Gets or sets style for arrow previous button.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ArrowStyle ArrowPrevious
		{
			get { return (ArrowStyle)GetProperty("ArrowPrevious"); }
			set { SetProperty(value, "ArrowPrevious"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeArrowPrevious()
		{
			return !ArrowPrevious.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetArrowPrevious()
		{
			// Clears values on the existing instance, so the inheritance link from ArrowPrevious
			// to ArrowNext stays intact.
			ArrowPrevious.Reset();
		}

		/// <summary>
		/// Copies all settings from another NavigationButtonsTheme object to this.
		/// </summary>
		/// <param name="prototype">Source object.</param>
		public NavigationButtonsTheme(NavigationButtonsTheme prototype) : this()
		{
			// The provider is set before Copy, so the copy runs with the source's provider.
			ThemeProvider = prototype.ThemeProvider;
			Copy(prototype);
		}
	}
}

using System.ComponentModel;
using C1.Win.Calendar.Localization;
using Reflection = System.Reflection;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines the style for particular day element (day of more, week, month, day of month, etc.).
	/// </summary>
	public class DayTheme : BaseTheme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DayTheme"/> class.
		/// </summary>
		public DayTheme()
		{
			// Every day style is created here so the getters and the ShouldSerialize and Reset
			// methods below can use them without null checks.
			Ordinary = new DayStyle();
			Trail = new DayStyle();
			Selected = new DayStyle();
			Bolded = new DayStyle();
			Disabled = new DayStyle();
			Weekend = new DayStyle();
			Today = new DayStyle();
		}

		/// <summary>
		/// Gets or sets ordinary day style.
		/// </summary>
		[C1Description("DayTheme.Ordinary", "Gets or sets Ordinary day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Ordinary
		{
			// The key string must match the property name, because the same key is read here,
			// written by the setter, and relied on by the ShouldSerializeOrdinary and
			// ResetOrdinary pair.
			get { return (DayStyle)GetProperty("Ordinary"); }
			set { SetProperty(value, "Ordinary"); }
		}

		// this method should exist for VS WinDesign because vsdesign load themes save/reload
		// albums and compare the result - so for continue work correct it should to create
		// new instance for properties which are null after themes reload.
		// If xml does not contain these properties - after loading it became null and VS component.
		// initialization of properties via design time assembly works wrong - vs treats it as 
		// binary compatibility problem.
		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeOrdinary()
		{
			// The nested style is written by the designer only when it differs from its default,
			// so unchanged day styles add nothing to the generated code.
			return !Ordinary.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetOrdinary()
		{
			// Resets the existing instance in place instead of assigning a new one, so the
			// property keeps pointing to the same object.
			Ordinary.Reset();
		}

		/// <summary>
		/// Gets or sets trail day style.
		/// </summary>
		[C1Description("DayTheme.Trail", "Gets or sets Trail day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Trail
		{
			get { return (DayStyle)GetProperty("Trail"); }
			set { SetProperty(value, "Trail"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeTrail()
		{
			// Trail is saved only when it holds non-default values, the same rule used for every
			// day style in this theme.
			return !Trail.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetTrail()
		{
			Trail.Reset();
		}

		/// <summary>
		/// Gets or sets selected day style.
		/// </summary>
		[C1Description("DayTheme.Selected", "Gets or sets selected day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Selected
		{
			get { return (DayStyle)GetProperty("Selected"); }
			// Assigning replaces the whole nested style, while Reset only clears its values.
			set { SetProperty(value, "Selected"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSelected()
		{
			return !Selected.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSelected()
		{
			Selected.Reset();
		}

		/// <summary>
		/// Gets or sets bolded day style.
		/// </summary>
		[C1Description("DayTheme.Bolded", "Gets or sets bolded day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Bolded
		{
			get { return (DayStyle)GetProperty("Bolded"); }
			set { SetProperty(value, "Bolded"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBolded()
		{
			// A Bolded style whose font is still inherited counts as default here, even though its
			// getter returns a derived bold font.
			return !Bolded.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBolded()
		{
			Bolded.Reset();
		}

		/// <summary>
		/// Gets or sets disabled day style.
		/// </summary>
		[C1Description("DayTheme.Disabled", "Gets or sets disabled day style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Disabled
		{
			get { return (DayStyle)GetProperty("Disabled"); }
			set { SetProperty(value, "Disabled"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDisabled()
		{
			return !Disabled.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetDisabled()
		{
			Disabled.Reset();
		}

		/// <summary>
		/// Gets or sets base weekend day style. Determines the appearance of all weekends
		/// on the screen if they have no their own definition.
		/// </summary>
		[C1Description("DayTheme.Weekend", "Gets or sets base weekend day style. Determines the appearance of all weekends on the screen if they have no their own definition.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Weekend
		{
			get { return (DayStyle)GetProperty("Weekend"); }
			// Weekend takes part in the same default check and Reset as the other day styles.
			set { SetProperty(value, "Weekend"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeWeekend()
		{
			return !Weekend.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetWeekend()
		{
			Weekend.Reset();
		}

		/// <summary>
		/// Gets or sets style for today date.
		/// </summary>
		[C1Description("DayTheme.Today", "Gets or sets style for today date.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayStyle Today
		{
			get { return (DayStyle)GetProperty("Today"); }
			set { SetProperty(value, "Today"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeToday()
		{
			return !Today.IsDefault;
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSecondToday()
		{
			Today.Reset();
		}

		/// <summary>
		/// Copies all settings from another DayTheme object to this.
		/// </summary>
		/// <param name="prototype">Source object.</param>
		public DayTheme(DayTheme prototype)
			: this()
		{
			// The provider is assigned before Copy, so the copy runs with the same provider as the
			// source.
			ThemeProvider = prototype.ThemeProvider;
			Copy(prototype);
		}
	}
}

/*
 * Groups the calendar's five title styles: day, weekend, week, month and today caption. The
 * parameterless constructor creates fresh style objects. The copying constructor first builds
 * those, then copies the prototype's values over them after taking over its theme provider. Each
 * style is serialized by content, written out only when not default, and reset in place.
 */
using System.ComponentModel;
using C1.Win.Calendar.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Calendar.UI
{
	public class TitleTheme : BaseTheme
	{
		public TitleTheme(TitleTheme prototype)
			: this()
		{
			// The this() call has already created fresh styles when this runs. The provider is
			// taken over before Copy, so the copy happens with the prototype's provider in place.
			ThemeProvider = prototype.ThemeProvider;
			base.Copy(prototype);
		}

		public TitleTheme()
		{
			Day = new DayTitleStyle();
			// Weekend uses the same type as Day, so its parent lookup can point it at this theme's
			// Day style, provided its owner is this theme and its name is not Day.
			Weekend = new DayTitleStyle();
			Week = new WeekTitleStyle();
			Month = new MonthTitleStyle();
			Today = new TodayCaptionStyle();
		}

		[C1Description("TitleTheme.Day", "Gets or sets day title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Day
		{
			get { return (DayTitleStyle) GetProperty("Day"); }
			set { SetProperty(value, "Day"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeDay()
		{
			// Written out only when the Day style holds some non-default value.
			return !Day.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetDay()
		{
			// Resets the existing style object instead of assigning a new one, so references
			// already held to Day stay valid.
			Day.Reset();
		}

		[C1Description("TitleTheme.Weekend", "Gets or sets Weekend title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Weekend
		{
			get { return (DayTitleStyle) GetProperty("Weekend"); }
			set { SetProperty(value, "Weekend"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeWeekend()
		{
			return !Weekend.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetWeekend()
		{
			Weekend.Reset();
		}

		[C1Description("TitleTheme.Week", "Gets or sets week title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WeekTitleStyle Week
		{
			get { return (WeekTitleStyle) GetProperty("Week"); }
			set { SetProperty(value, "Week"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeWeek()
		{
			return !Week.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetWeek()
		{
			Week.Reset();
		}

		[C1Description("TitleTheme.Month", "Gets or sets month title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonthTitleStyle Month
		{
			get { return (MonthTitleStyle) GetProperty("Month"); }
			set { SetProperty(value, "Month"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeMonth()
		{
			return !Month.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetMonth()
		{
			Month.Reset();
		}

		[C1Description("TitleTheme.Today", "Gets or sets today caption style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TodayCaptionStyle Today
		{
			get { return (TodayCaptionStyle) GetProperty("Today"); }
			set { SetProperty(value, "Today"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeToday()
		{
			return !Today.IsDefault;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetToday()
		{
			Today.Reset();
		}
	}
}

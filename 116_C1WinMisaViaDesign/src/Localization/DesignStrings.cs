// Written from its callers (the designers, floatie forms and mapping pages of 501_C1WinMisaVia/src/Design): the
// design assembly's string tables, DesignStrings.About, .DesignActions, .Misc, .Floaties and .VisualStyle. The texts
// stand in the scheduler's localized string tables (115_C1's Strings: About, DesignActions, DesignStrings, Floaties,
// VisualStyle); each member hands on to its entry there, so a translation of those tables reaches the designers too.
namespace C1.Win.MisaVia.Localization
{
	/// <summary>The design-time strings of the scheduler's designers.</summary>
	internal static class DesignStrings
	{
		internal static class About
		{
			public static string AboutFmt { get { return Strings.About.AboutFmt; } }
		}
		internal static class DesignActions
		{
			public static string EnableUI { get { return Strings.DesignActions.EnableUI; } }
			public static string ResetAppearance { get { return Strings.DesignActions.ResetAppearance; } }
			public static string ResetProperties { get { return Strings.DesignActions.ResetProperties; } }
		}
		internal static class Floaties
		{
			public static string AppearanceOptions { get { return Strings.Floaties.AppearanceOptions; } }
			public static string CalendarParameters { get { return Strings.Floaties.CalendarParameters; } }
			public static string CalendarProperties { get { return Strings.Floaties.CalendarProperties; } }
			public static string DefaultView { get { return Strings.Floaties.DefaultView; } }
			public static string MisaViaSettings { get { return Strings.Floaties.MisaViaSettings; } }
			public static string StorageProperties { get { return Strings.Floaties.StorageProperties; } }
		}
		internal static class Misc
		{
			public static string BaseFont { get { return Strings.DesignStrings.BaseFont; } }
			public static string Body { get { return Strings.DesignStrings.Body; } }
			public static string Bound { get { return Strings.DesignStrings.Bound; } }
			public static string CalendarDimensions { get { return Strings.DesignStrings.CalendarDimensions; } }
			public static string CaptionMapping { get { return Strings.DesignStrings.CaptionMapping; } }
			public static string ChooseDataSource { get { return Strings.DesignStrings.ChooseDataSource; } }
			public static string ColorMapping { get { return Strings.DesignStrings.ColorMapping; } }
			public static string Customize { get { return Strings.DesignStrings.Customize; } }
			public static string DayHeaderFormat { get { return Strings.DesignStrings.DayHeaderFormat; } }
			public static string DefaultView { get { return Strings.DesignStrings.DefaultView; } }
			public static string DisplayAllDayArea { get { return Strings.DesignStrings.DisplayAllDayArea; } }
			public static string DisplayWorkTimeOnly { get { return Strings.DesignStrings.DisplayWorkTimeOnly; } }
			public static string EditOptions { get { return Strings.DesignStrings.EditOptions; } }
			public static string End { get { return Strings.DesignStrings.End; } }
			public static string FirstDate { get { return Strings.DesignStrings.FirstDate; } }
			public static string Holidays { get { return Strings.DesignStrings.Holidays; } }
			public static string IdMapping { get { return Strings.DesignStrings.IdMapping; } }
			public static string IndexMapping { get { return Strings.DesignStrings.IndexMapping; } }
			public static string InvalidCalendarDimensions { get { return Strings.DesignStrings.InvalidCalendarDimensions; } }
			public static string ListInstances { get { return Strings.DesignStrings.ListInstances; } }
			public static string Location { get { return Strings.DesignStrings.Location; } }
			public static string MonthHeaderFormat { get { return Strings.DesignStrings.MonthHeaderFormat; } }
			public static string NextMonth { get { return Strings.DesignStrings.NextMonth; } }
			public static string None { get { return Strings.DesignStrings.None; } }
			public static string NotAllMappings { get { return Strings.DesignStrings.NotAllMappings; } }
			public static string OwnerId { get { return Strings.DesignStrings.OwnerId; } }
			public static string OwnerIndex { get { return Strings.DesignStrings.OwnerIndex; } }
			public static string PreviousMonth { get { return Strings.DesignStrings.PreviousMonth; } }
			public static string Properties { get { return Strings.DesignStrings.Properties; } }
			public static string SetMappings { get { return Strings.DesignStrings.SetMappings; } }
			public static string ShowAppointmentToolTip { get { return Strings.DesignStrings.ShowAppointmentToolTip; } }
			public static string ShowContextMenu { get { return Strings.DesignStrings.ShowContextMenu; } }
			public static string ShowReminderForm { get { return Strings.DesignStrings.ShowReminderForm; } }
			public static string ShowTitle { get { return Strings.DesignStrings.ShowTitle; } }
			public static string ShowWeekNumbers { get { return Strings.DesignStrings.ShowWeekNumbers; } }
			public static string Start { get { return Strings.DesignStrings.Start; } }
			public static string StorageProperties { get { return Strings.DesignStrings.StorageProperties; } }
			public static string Subject { get { return Strings.DesignStrings.Subject; } }
			public static string TextMapping { get { return Strings.DesignStrings.TextMapping; } }
			public static string TimeInterval { get { return Strings.DesignStrings.TimeInterval; } }
			public static string TimeLineStyle { get { return Strings.DesignStrings.TimeLineStyle; } }
			public static string TitleText { get { return Strings.DesignStrings.TitleText; } }
			public static string Unbound { get { return Strings.DesignStrings.Unbound; } }
			public static string VisualStyle { get { return Strings.DesignStrings.VisualStyle; } }
			public static string Warning { get { return Strings.DesignStrings.Warning; } }
			public static string WeekStart { get { return Strings.DesignStrings.WeekStart; } }
			public static string WeekViewStyle { get { return Strings.DesignStrings.WeekViewStyle; } }
			public static string WeekendExceptions { get { return Strings.DesignStrings.WeekendExceptions; } }
		}
		internal static class VisualStyle
		{
			public static string AllDay { get { return Strings.VisualStyle.AllDay; } }
			public static string Appearance { get { return Strings.VisualStyle.Appearance; } }
			public static string BoldDay { get { return Strings.VisualStyle.BoldDay; } }
			public static string Common { get { return Strings.VisualStyle.Common; } }
			public static string CurrentDate { get { return Strings.VisualStyle.CurrentDate; } }
			public static string CurrentTime { get { return Strings.VisualStyle.CurrentTime; } }
			public static string DayHeader { get { return Strings.VisualStyle.DayHeader; } }
			public static string DayView { get { return Strings.VisualStyle.DayView; } }
			public static string Days { get { return Strings.VisualStyle.Days; } }
			public static string GridHeader { get { return Strings.VisualStyle.GridHeader; } }
			public static string Import { get { return Strings.VisualStyle.Import; } }
			public static string MonthDayHeader { get { return Strings.VisualStyle.MonthDayHeader; } }
			public static string MonthHeader { get { return Strings.VisualStyle.MonthHeader; } }
			public static string NavPanel { get { return Strings.VisualStyle.NavPanel; } }
			public static string NavigationButtons { get { return Strings.VisualStyle.NavigationButtons; } }
			public static string NoCustomStyles { get { return Strings.VisualStyle.NoCustomStyles; } }
			public static string NoStylesImported { get { return Strings.VisualStyle.NoStylesImported; } }
			public static string OrdinaryDay { get { return Strings.VisualStyle.OrdinaryDay; } }
			public static string Palette { get { return Strings.VisualStyle.Palette; } }
			public static string SaveToFile { get { return Strings.VisualStyle.SaveToFile; } }
			public static string SelectedBoldDay { get { return Strings.VisualStyle.SelectedBoldDay; } }
			public static string SelectedDay { get { return Strings.VisualStyle.SelectedDay; } }
			public static string SelectedDayHeader { get { return Strings.VisualStyle.SelectedDayHeader; } }
			public static string SelectedMonthDayHeader { get { return Strings.VisualStyle.SelectedMonthDayHeader; } }
			public static string SelectedWeekDayHeader { get { return Strings.VisualStyle.SelectedWeekDayHeader; } }
			public static string StylesLoaded { get { return Strings.VisualStyle.StylesLoaded; } }
			public static string TimeLineView { get { return Strings.VisualStyle.TimeLineView; } }
			public static string TimeRuler { get { return Strings.VisualStyle.TimeRuler; } }
			public static string Title { get { return Strings.VisualStyle.Title; } }
			public static string Today { get { return Strings.VisualStyle.Today; } }
			public static string TrailDay { get { return Strings.VisualStyle.TrailDay; } }
			public static string VisualStyleName { get { return Strings.VisualStyle.VisualStyleName; } }
			public static string WeekDayHeader { get { return Strings.VisualStyle.WeekDayHeader; } }
			public static string WeekTab { get { return Strings.VisualStyle.WeekTab; } }
		}
	}
}

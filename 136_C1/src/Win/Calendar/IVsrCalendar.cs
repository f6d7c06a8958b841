/*
 * Exposes calendar styling as read-only values (colors, fonts, a back image with its scaling, and
 * sizes), plus methods that write or reset these on a CalendarSettings object and tell whether a
 * named property is styled.
 */
using System.Drawing;

namespace C1.Win.Calendar
{
	internal interface IVsrCalendar
	{
		/// <summary>
		/// This is GaldaZo's VisualStyle, not the Shared ThemeVisualStyle enum.
		/// </summary>
		C1.Win.GaldaZo.VisualStyle VisualStyle { get; }
		string[] StyledProperties { get; }

		void UpdateProperties(CalendarSettings cs);
		void ResetProperties(CalendarSettings cs);
		bool IsStyledProperty(string propName);
		bool PropertyHasStyleValue(string name, object value);

		Color BackColor { get; }
		Image BackImage { get; }
		/// <summary>
		/// Framework ImageScaling, distinct from the Shared enum of the same name.
		/// </summary>
		C1.Framework.ImageScaling BackImageScaling { get; }
		Color BorderColor { get; }
		Color ForeColor { get; }
		Color SelectionBackColor { get; }
		Color SelectionForeColor { get; }
		Color LineColor { get; }
		Color ArrowColor { get; }
		Color TodayBorderColor { get; }
		Color TrailingForeColor { get; }
		Color DayNamesColor { get; }
		Color TitleBackColor { get; }
		Color TitleForeColor { get; }
		int DayNameLength { get; }
		int TitleHeight { get; }
		Font Font { get; }
		Font TitleFont { get; }
		Font DayNamesFont { get; }
		Font WeekNumbersFont { get; }
	}
}

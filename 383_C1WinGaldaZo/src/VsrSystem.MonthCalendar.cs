/*
 * System-style renderer for the date editor's month calendar. Every value comes from
 * Vsd.MonthCalendarProperties of the shared system descriptor. UpdateProperties assigns the values
 * directly, and ResetProperties sends most of them by name through VsrHelper. Both do their work
 * between SuspendAllLayout and ResumeAllLayout(false). The explicit IVsrMonthCalendar properties
 * expose the same descriptor values as defaults, and PropertyHasStyleValue compares a candidate
 * value against them.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo;
using C1.Util;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZo
{
#region ** VsrSystem

	internal partial class VsrSystem
	{
		#region ** MonthCalendar

		internal class MonthCalendar : VsrSystem.Base, IVsrMonthCalendar
		{
			public override void UpdateProperties(object target)
			{
				// target must be a DateEditMonthCalendar, or the cast throws.
				DateEditMonthCalendar dc = (DateEditMonthCalendar)target;
				VisualStyleDescriptor.MonthCalendarProps props = Vsd.MonthCalendarProperties;
				// New assignments belong between this call and ResumeAllLayout.
				dc.SuspendAllLayout();
				dc.BackColor = props.Background;
				dc.ForeColor = props.Foreground;
				dc.TitleFont = props.TitleFont;
				dc.DayNamesFont = props.DayNamesFont;
				// Font has no == operator of its own, so this is a reference check, and Font is
				// assigned only when it is a different instance.
				if (dc.Font != props.DaysFont)
				{
					dc.Font = props.DaysFont;
				}
				dc.LineColor = props.LineColor;
				dc.SelectionBackColor = props.SelectedBackground;
				dc.SelectionForeColor = props.SelectedForeground;
				dc.TitleBackColor = props.TitleBackColor;
				dc.TitleForeColor = props.TitleForeColor;
				dc.TodayBorderColor = props.TodayBorder;
				dc.ArrowColor = props.ArrowColor;
				dc.TrailingForeColor = props.OtherMonthForeground;
				dc.DayNamesColor = props.DayNamesColor;
				dc.TitleHeight = props.TitleHeight;
				dc.DayNameLength = props.DayNameLength;
				dc.ResumeAllLayout(false);
			}

			public override void ResetProperties(object target)
			{
				DateEditMonthCalendar dc = (DateEditMonthCalendar)target;
				VisualStyleDescriptor.MonthCalendarProps props = Vsd.MonthCalendarProperties;
				dc.SuspendAllLayout();
				
				// Sends 12 pairs. Font, LineColor, ArrowColor and DayNameLength are not among
				// them.
				VsrHelper.UpdateProperties(target,
					new VsrHelper.NameValue("BackColor", props.Background),
					new VsrHelper.NameValue("ForeColor", props.Foreground),
					new VsrHelper.NameValue("TitleFont", props.TitleFont),
					new VsrHelper.NameValue("DayNamesFont", props.DayNamesFont),
					new VsrHelper.NameValue("SelectionBackColor", props.SelectedBackground),
					new VsrHelper.NameValue("SelectionForeColor", props.SelectedForeground),
					new VsrHelper.NameValue("TitleBackColor", props.TitleBackColor),
					new VsrHelper.NameValue("TitleForeColor", props.TitleForeColor),
					new VsrHelper.NameValue("TodayBorderColor", props.TodayBorder),
					new VsrHelper.NameValue("TrailingForeColor", props.OtherMonthForeground),
					new VsrHelper.NameValue("DayNamesColor", props.DayNamesColor),
					new VsrHelper.NameValue("TitleHeight", props.TitleHeight)
				);
				dc.ResumeAllLayout(false);
			}

			#region ** IVsrMonthCalendar

			/// <summary>
			/// Each default reads the descriptor again on every call rather than caching the value.
			/// </summary>
			Color IVsrMonthCalendar.DefaultBackground
			{
				get
				{
					return Vsd.MonthCalendarProperties.Background;
				}
			}
			Color IVsrMonthCalendar.DefaultForeground
			{
				get
				{
					return Vsd.MonthCalendarProperties.Foreground;
				}
			}

			Color IVsrMonthCalendar.DefaultTitleBackColor
			{
				get
				{
					return Vsd.MonthCalendarProperties.TitleBackColor;
				}
			}

			Color IVsrMonthCalendar.DefaultTitleForeColor
			{
				get
				{
					return Vsd.MonthCalendarProperties.TitleForeColor;
				}
			}

			Font IVsrMonthCalendar.DefaultTitleFont
			{
				get
				{
					return Vsd.MonthCalendarProperties.TitleFont;
				}
			}

			Font IVsrMonthCalendar.DefaultDayNamesFont
			{
				get
				{
					return Vsd.MonthCalendarProperties.DayNamesFont;
				}
			}

			Font IVsrMonthCalendar.DefaultDaysFont
			{
				get
				{
					return Vsd.MonthCalendarProperties.DaysFont;
				}
			}

			Color IVsrMonthCalendar.DefaultLineColor
			{
				get
				{
					return Vsd.MonthCalendarProperties.LineColor;
				}
			}

			Color IVsrMonthCalendar.DefaultOtherMonthForeground
			{
				get
				{
					return Vsd.MonthCalendarProperties.OtherMonthForeground;
				}
			}

			Color IVsrMonthCalendar.DefaultSelectedBackground
			{
				get
				{
					return Vsd.MonthCalendarProperties.SelectedBackground;
				}
			}

			Color IVsrMonthCalendar.DefaultSelectedForeground
			{
				get
				{
					return Vsd.MonthCalendarProperties.SelectedForeground;
				}
			}

			Color IVsrMonthCalendar.DefaultTodayBorder
			{
				get
				{
					return Vsd.MonthCalendarProperties.TodayBorder;
				}
			}

			Color IVsrMonthCalendar.DefaultArrowColor
			{
				get
				{
					return Vsd.MonthCalendarProperties.ArrowColor;
				}
			}

			Color IVsrMonthCalendar.DefaultDayNamesColor
			{
				get
				{
					return Vsd.MonthCalendarProperties.DayNamesColor;
				}
			}

			int IVsrMonthCalendar.DefaultDayNameLength
			{
				get
				{
					return Vsd.MonthCalendarProperties.DayNameLength;
				}
			}
			int IVsrMonthCalendar.DefaultTitleHeight
			{
				get
				{
					return Vsd.MonthCalendarProperties.TitleHeight;
				}
			}

			/// <summary>
			/// Pass-through flags for arrow placement and paging, also read from the descriptor.
			/// </summary>
			bool IVsrMonthCalendar.DefaultArrowOnCaption
			{ get { return Vsd.MonthCalendarProperties.ArrowsOnCaption; } }
			bool IVsrMonthCalendar.DefaultPageByOneMonth
			{ get { return Vsd.MonthCalendarProperties.PageByOneMonth; } }
			/// <summary>
			/// Both arrow drawing methods are empty, so this renderer paints no calendar arrows.
			/// </summary>
			public void DrawLeftArrow(Image image, Rectangle rect, bool pressed, bool enabled)
			{
			}

			public void DrawRightArrow(Image image, Rectangle rect, bool pressed, bool enabled)
			{
			}
			#endregion

		#region ** IVisualStyleRenderer
			/// <summary>
			/// 15 names, each with a matching case below. The name "Font" corresponds to DaysFont.
			/// </summary>
			public override string[] StyledProperties
			{
				get
				{
					return new string[]
					{
						"BackColor", "ForeColor", "TitleBackColor", "TitleForeColor", "TitleFont", "TitleHeight",
						"DayNamesFont", "Font", "LineColor", "SelectionBackColor", "SelectionForeColor",
						"TodayBorderColor", "TrailingForeColor", "DayNamesColor", "DayNameLength"
					};
				}
			}
			/// <summary>
			/// Fonts are compared with ==, which is reference equality, so an equal but separately
			/// created Font is not reported as styled. TrailingForeColor maps to
			/// OtherMonthForeground and Font to DaysFont.
			/// </summary>
			public override bool PropertyHasStyleValue(object target, string name, object value)
			{
				switch (name)
				{
					case "BackColor":
						return (Color)value == Vsd.MonthCalendarProperties.Background;
					case "ForeColor":
						return (Color)value == Vsd.MonthCalendarProperties.Foreground;
					case "TitleBackColor":
						return (Color)value == Vsd.MonthCalendarProperties.TitleBackColor;
					case "TitleForeColor":
						return (Color)value == Vsd.MonthCalendarProperties.TitleForeColor;
					case "TitleFont":
						return (Font)value == Vsd.MonthCalendarProperties.TitleFont;
					case "TitleHeight":
						return (int)value == Vsd.MonthCalendarProperties.TitleHeight;
					case "DayNamesFont":
						return (Font)value == Vsd.MonthCalendarProperties.DayNamesFont;
					case "DayNameLength":
						return (int)value == Vsd.MonthCalendarProperties.DayNameLength;
					case "Font":
						return (Font)value == Vsd.MonthCalendarProperties.DaysFont;
					case "LineColor":
						return (Color)value == Vsd.MonthCalendarProperties.LineColor;
					case "SelectionBackColor":
						return (Color)value == Vsd.MonthCalendarProperties.SelectedBackground;
					case "SelectionForeColor":
						return (Color)value == Vsd.MonthCalendarProperties.SelectedForeground;
					case "TodayBorderColor":
						return (Color)value == Vsd.MonthCalendarProperties.TodayBorder;
					case "ArrowColor":
						return (Color)value == Vsd.MonthCalendarProperties.ArrowColor;
					case "TrailingForeColor":
						return (Color)value == Vsd.MonthCalendarProperties.OtherMonthForeground;
					case "DayNamesColor":
						return (Color)value == Vsd.MonthCalendarProperties.DayNamesColor;
					default:
						return false;
				}
			}
			#endregion
			#region ** private
			/// <summary>
			/// Disabled takes precedence over pressed: enabled=false with pressed=true gives
			/// Disabled.
			/// </summary>
			private ThemeItemState GetThemeItemState(bool pressed, bool enabled)
			{
				ThemeItemState ts = ThemeItemState.Normal;
				if (!enabled)
				{
					ts = ThemeItemState.Disabled;
				}
				else if (pressed)
				{
					ts = ThemeItemState.Pressed;
				}
				return ts;
			}

			#endregion
		}

		#endregion
	}
#endregion
}

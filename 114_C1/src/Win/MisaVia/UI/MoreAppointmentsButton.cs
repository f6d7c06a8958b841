/*
 * Shows a 14x14 hit-testable button holding one glyph in a Webdings text style shared by all
 * instances. Clicking it makes the schedule show only the date of the enclosing date-time slot.
 * Hovering shows a localized tooltip.
 */
namespace C1.Win.MisaVia.UI
{
	using System;

	using System.Windows.Forms;
	using System.Drawing;

	using C1.Framework;

	/// <summary>
	/// Button that shows the day holding more appointments than fit.
	/// </summary>
	internal class MoreAppointmentsButton : ButtonElement, IToolTipElement
	{
		/// <summary>
		/// Built once in the static constructor and shared by every button.
		/// </summary>
		static Style textStyle;

		ViewLayoutBase view;

		static MoreAppointmentsButton()
		{
			textStyle = new Style();
			textStyle.Padding =
				textStyle.Margins = new Thickness(0);
			textStyle.Font = new Font( "Webdings", 12 );
			textStyle.Cursor = Cursors.Hand;
			// Gray at alpha 128, so the glyph is drawn half transparent.
			textStyle.ForeBrush = new SolidBrush( Color.FromArgb( 128, 106, 106, 106 ) );
			textStyle.HorizontalAlignment = textStyle.VerticalAlignment = Alignment.Center;
		}

		internal MoreAppointmentsButton(ViewLayoutBase owner)
		{
			this.view = owner;

			char symbol = '6';

			TextElement te = new TextElement( symbol.ToString() );
			te.Style = textStyle;

			this.Children.Add( te );

			this.Height = 14;
			this.Width = 14;
			this.HitTestable = true;
		}


		public override void OnClick(EventArgs e)
		{
			DateTimeSlotElement d_owner = GetParentOfType(typeof(DateTimeSlotElement)) as DateTimeSlotElement;
			// Outside a DateTimeSlotElement no dates are shown, and only the base click runs.
			if (d_owner != null )
			{
				DateTime selectDate = d_owner.GetDate();

				this.view.GetSchedule().ShowDates( new DateTime[] { selectDate } );
			}

			base.OnClick (e);
		}

		public string ToolTipText
		{
			get
			{
				// Looks up the MoreAppointments key in the localized string table, using the
				// culture of the schedule's calendar.
				return C1.Win.MisaVia.Localization.Strings.MiscStrings["MoreAppointments", ( (ScheduleControl)this.HostControl ).GetSchedule().CalendarInfo.CultureInfo];
			}
		}
	}
}

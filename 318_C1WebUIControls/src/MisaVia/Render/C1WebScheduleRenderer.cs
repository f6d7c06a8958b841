/*
 * Renders a schedule control to HTML through an HtmlTextWriter. Render wraps the output in two
 * divs. RenderMainDivContents first loads the appointment occurrences for the view range into a
 * shared list, then hands off to the time-ruler path (RenderDay, RenderDays) for the day and
 * vertical week views or to the grid path (RenderWeeks) for the horizontal week and month views.
 * Both paths write an optional view selection strip, a navigation bar, a table of cells tagged
 * with type_id, date_val and c1dom_uid attributes, and a status bar, and they place appointments
 * through the Find lookups and the RenderAppointment overloads. RenderAppointmentsInformation then
 * writes the selected date, the storages, the appointments and the settings as one JSON string
 * into a hidden input. A writer must be set before rendering, and the appointment list must be
 * loaded before any cell lookup runs.
 */
using System;
using System.Security.Permissions;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using C1.MisaVia;
using C1.Web.UI.Controls.MisaVia.Common;
using C1.Util.Localization;

#region NAMESPACE MisaVia.Render

namespace C1.Web.UI.Controls.MisaVia.Render
{
    /// <summary>
    /// Holds the state for one render: the writer, the control, the view range and the loaded
    /// occurrences. Every Render helper writes straight to the shared writer in the order it is
    /// called, so the HTML nesting depends on the order in which the helpers are invoked.
    /// </summary>
    public class C1WebScheduleRenderer
    {
        /// <summary>
        /// Output target for every helper. The one-argument constructor leaves it null, so
        /// SetWriter must be called before Render or RenderMainDivContents.
        /// </summary>
        internal HtmlTextWriter writer;

        /// <summary>
        /// Schedule control that supplies sizes, view type, calendar settings, data storage,
        /// culture and the UID strings stamped on rendered elements.
        /// </summary>
        internal MisaVia Control;

        /// <summary>
        /// Dates covered by the most recently rendered view. RenderWeeks sets it before writing the
        /// navigation bar, and RenderDays sets it after the status bar.
        /// </summary>
        private SelectedDatesCollection _SelectedDates;

        /// <summary>
        /// View range from the control's calculateViewStartDate and calculateViewEndDate, stored at
        /// the start of RenderMainDivContents.
        /// </summary>
        private DateTime aViewStartDateDt;
        private DateTime aViewEndDateDt;
        /// <summary>
        /// Occurrences inside the view range, loaded once per RenderMainDivContents.
        /// FindAppointmentByDate and FindAppointmentsByDate search it and
        /// RenderAppointmentsInformation serializes it, so all three see the same set.
        /// FindNonDisplayedAppointments reads the storage instead.
        /// </summary>
        private AppointmentList aAppointmentList;
        
        /// <summary>
        /// Create a new instance of the C1WebScheduleRenderer class.
        /// </summary>
        public C1WebScheduleRenderer(MisaVia aControl)
        {
            // The writer stays null here, and SetWriter supplies it later.
            this.Control = aControl;
        }

        /// <summary>
        /// Create a new instance of the C1WebScheduleRenderer class.
        /// </summary>
        public C1WebScheduleRenderer(MisaVia aControl, HtmlTextWriter writer)
        {
            this.Control = aControl;
            this.writer = writer;
        }

        /// <summary>
        /// Formats curDate with sFormat, then turns any &amp;lt; or &amp;gt; in the result back
        /// into &lt; or &gt;. This happens only for a bracket that the format contains literally
        /// without its escaped form. For example, a format holding '&lt;' and no "&amp;lt;" has
        /// each "&amp;lt;" in the formatted text replaced with '&lt;', while a format that already
        /// uses "&amp;lt;" leaves the result as formatted.
        /// </summary>
        private string SafeFormatDateToString(DateTime curDate, string sFormat, CultureInfo cultureInfo)
        {
            bool needToTranslateOpeningAngleQuote = false;
            bool needToTranslateClosingAngleQuote = false;

            if (sFormat.IndexOf("<") >= 0 && sFormat.IndexOf("&lt;") == -1)
            {
                needToTranslateOpeningAngleQuote = true;
            }

            if (sFormat.IndexOf(">") >= 0 && sFormat.IndexOf("&gt;") == -1)
            {
                needToTranslateClosingAngleQuote = true;
            }

            string result = curDate.ToString(sFormat, cultureInfo);
            if (needToTranslateOpeningAngleQuote)
            {
                result = result.Replace("&lt;", "<");
            }

            if (needToTranslateClosingAngleQuote)
            {
                result = result.Replace("&gt;", ">");
            }

            return result;
        }

        /// <summary>
        /// Rebinds the output target. The renderer keeps no other writer-bound state, so the next
        /// render writes to the new writer.
        /// </summary>
        internal void SetWriter(HtmlTextWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>
        /// Writes an outer div sized to the control width, then the styled inner div that carries
        /// the control's client id, and after the inner div the control's child controls. The
        /// dialog template table follows the outer div outside design mode. HtmlTextWriter applies
        /// queued AddAttribute calls to the next RenderBeginTag, so each group of attributes must
        /// come directly before its tag.
        /// </summary>
        internal void Render()
        {
            this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}", Control.Width.ToString()));
            this.writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // The class is C1WebSchedule_ followed by the VisualStyle value. The inner div also
            // repeats the width and takes the client id, which the helpers use as the prefix for
            // their element ids.
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("C1WebSchedule_{0}", Control.VisualStyle));
            this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}", Control.Width.ToString()));
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, Control.ClientID);

            this.writer.RenderBeginTag(HtmlTextWriterTag.Div);

            // Passes false for aNeedQuoting. The whole body of the inner div comes from this call:
            // the view, its bars and the hidden info field.
            this.RenderMainDivContents(false);

            this.writer.RenderEndTag();

            // Child controls render inside the outer div but after the inner div closes, so they
            // sit outside the element that carries the client id.
            Control.RenderChildrenControl(this.writer);
            this.writer.RenderEndTag();

            // The dialog template is written only at runtime, after the outer div has closed, so
            // it ends up as a sibling of the control markup.
            if (!Control.IsDesignMode) this.WriteDialogStyleSample();
        }

        /// <summary>
        /// Loads the view range and its occurrences first, because every cell lookup and the JSON
        /// written at the end read aAppointmentList. It then picks the layout by ViewType. A
        /// ViewType outside the five cases renders no grid but still writes the hidden info field.
        /// </summary>
        internal void RenderMainDivContents(bool aNeedQuoting)
        {
            this.aViewStartDateDt = Control.calculateViewStartDate();
            this.aViewEndDateDt = Control.calculateViewEndDate();

            this.aAppointmentList = Control.DataStorage.AppointmentStorage.Appointments.GetOccurrences(this.aViewStartDateDt, this.aViewEndDateDt);

            // Day, work week and vertical week become 1, 5 and 7 time-ruler columns. Horizontal
            // week and month use the grid in RenderWeeks.
            switch (Control.ViewType)
            {
                case ScheduleViewEnum.DayView:
                    this.RenderDay(1);
                    break;
                case ScheduleViewEnum.WeekViewWorkWeek:
                    this.RenderDay(5);
                    break;
                case ScheduleViewEnum.WeekViewWeekVertical:
                    this.RenderDay(7);
                    break;
                case ScheduleViewEnum.WeekViewWeekHorizontal:
                    this.RenderWeeks(false); 
                    break;
                case ScheduleViewEnum.MonthView:
                    this.RenderWeeks(true);
                    break;
            }

            // Written last, so the hidden field follows the grid inside the inner div.
            this.RenderAppointmentsInformation();
        }
        
        /// <summary>
        /// Writes a table used as the dialog template, addressed by the id
        /// ClientID_dialog_template. It holds a title row with the localized caption, a close cell
        /// with a small bordered x, and a full-width data div. The window_elem_id attributes name
        /// the title, close and data parts. The design-mode branch instead positions the table
        /// absolutely at 80px left and 135px top, 250px wide and 100px high.
        /// </summary>
        private void WriteDialogStyleSample()
        {
            if (!this.Control.IsDesignMode)
            {
                // At runtime the template fills its container and starts hidden with display:none.
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_dialog_template");
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Width, "100%");
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Height, "100%");
                // Initially dialog sample should be invisible just to not distort the look by catching user's eyes
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Display, "none");
            }
            else
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Position, "absolute");
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Left, "80px");
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Top, "135px");
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Height, "100px");
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Width, 250 + "px");
            }
            // These table attributes are queued for both branches and go onto the table opened
            // below.
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Border, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellpadding, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellspacing, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellpadding, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, "table-layout", "fixed");

            // Write main table tag
            this.writer.RenderBeginTag(HtmlTextWriterTag.Table);
            // The raw markup is written between RenderBeginTag and RenderEndTag, so it lands
            // inside the table. Only the caption passes through C1Localizer.
            this.writer.Write(
                "<tr><td height=\"18\" align=\"left\" style=\"height:18px;width:100%;color:white;font-weight:bold;background-color:#304C8A;border-top:1px solid #D4D0C8;border-left:1px solid #D4D0C8;padding-left:2px;\"  window_elem_id=\"window_title\">&nbsp;" +
                C1Localizer.GetString("Dialog style sample") +
                "</td><td style=\"height:18px;width:18px; background-color:#304C8A; border-top:1px solid #D4D0C8;border-right:1px solid #D4D0C8; text-align: center; vertical-align: middle;\" window_elem_id=\"window_close\">" +
                "<table align=\"center\" valign=\"middle\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" style=\"width:18px; height:12px;border:2px outset #FFFFFF;table-layout:fixed;background-color:#D4D0C8;\">" +
                "<tr><td style=\"font-size:12px;font-weight:bold;padding-bottom:2px;line-height:10px;vertical-align:middle;font-family: sans-serif;\">&nbsp;x&nbsp;</td></tr></table>" +
                "</td></tr>" +
                "<tr><td colspan=\"2\" style=\"border:1px solid #D4D0C8;height:100%;width:100%\">" +
                "<div style=\"height:100%;overflow:fixed;\" window_elem_id=\"window_data\"></div>" +
                "</td></tr>");
            this.writer.RenderEndTag();
        }
        
        /// <summary>
        /// Builds the grid for the horizontal week view (isMonthView false) and for the month view.
        /// The anchor day is the control's selected date, or today. The month view widens it to the
        /// whole month, and both views back the first row up to CalendarInfo.WeekStart. Each week
        /// is laid out in six columns, with the week's last two days stacked in the sixth column.
        /// Days outside the anchor's month get the inactive class.
        /// </summary>
        private void RenderWeeks(bool isMonthView)
        {
            // Each layout starts with the optional view strip, placed above its navigation bar.
            this.WriteDayWeekMonthButtonStrip();

            DateTime startDate;
            // SelectedDate.Value is read only when the collection is non-empty. With no selection,
            // midnight today anchors the view.
            if (Control.SelectedDates.Count > 0)
            {
                startDate = Control.SelectedDate.Value;
            }
            else
            {
                DateTime now = DateTime.Now;
                startDate = new DateTime(now.Year, now.Month, now.Day);
            }

            // Define start date and end date
            DateTime startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day); 
            DateTime endDateTime = startDateTime.AddDays(7);

            DateTime viewStartDateTime = startDateTime;
            DateTime viewEndDateTime = endDateTime;

            // Month of the anchor date. Any cell whose date falls in another month is rendered as
            // inactive, in both the month and the week layout.
            int curMonth = startDateTime.Month;

            // If is the month view - set "current " month
            if (isMonthView)
            {
                // In the month view the visible range becomes the first of the anchor's month up
                // to the first of the next month, exclusive.
                startDateTime = new DateTime(startDateTime.Year, startDateTime.Month, 1);
                endDateTime = startDateTime.AddMonths(1);

                viewStartDateTime = startDateTime;
                viewEndDateTime = endDateTime;
            }

            // Calculate start date for data
            DayOfWeek weekStart = Control.CalendarInfo.WeekStart;
            // Backs up to the configured week start. For example, with WeekStart Monday and the
            // 1st on a Thursday, the grid starts three days earlier on the previous Monday. At
            // most six steps are taken.
            while (startDateTime.DayOfWeek != weekStart)
            {
                startDateTime = startDateTime.AddDays(-1);
            }
            
            // For week view - set end date
            if (!isMonthView)
            {
                // In the week view the range is recomputed from the backed-up start and covers
                // exactly seven days.
                endDateTime = startDateTime.AddDays(7);
                viewStartDateTime = startDateTime;
                viewEndDateTime = endDateTime;
            }

            // Collects every midnight from the view start up to, but not including, the view end.
            // In the month view these are the days of the month only, not the leading days of the
            // previous month shown in the first row.
            ArrayList selectedValues = new ArrayList();
            DateTime selDate = new DateTime(viewStartDateTime.Year, viewStartDateTime.Month, viewStartDateTime.Day);
            if (selDate == viewEndDateTime)
            {
                selectedValues.Add(selDate);
            }
            while (selDate < viewEndDateTime)
            {
                selectedValues.Add(selDate);
                selDate = selDate.AddDays(1);
            }

            // This collection becomes _SelectedDates before the navigation bar title is formatted
            // from the same range.
            SelectedDatesCollection coll = new SelectedDatesCollection(selectedValues);
            _SelectedDates = coll;
            // The title covers the view range. In the month view that is the month itself, not the
            // padded grid.
            this.WriteNavigationBar(viewStartDateTime, viewEndDateTime);

            // Write table with day statuses
            this.writer.Write("<table id=\"" + Control.ClientID + "_data_table\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class=\"DataTable\" style=\"height:" + Control.Height.ToString() + ";\">");

            // The day-name header row and the cell loop each restart from the backed-up first grid
            // day.
            DateTime currentTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day);
            // Render header cell
            if (isMonthView)
            {
                // Month view only: a single header row of weekday names across six cells, where
                // the sixth cell names two days.
                CssStyleTranslatorHelper.AddAttribute(this.writer, "row_type", "MonthHeaderDayNames_Row");
                this.writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                for (int i = 0; i < 6; i++)
                {
                    // The sixth header carries date_val and date_val2 for its two days and shows
                    // them as first/second day name. currentTime advances once here and once more
                    // after the branch, so the row still covers seven days. With a Monday week
                    // start, for example, the cell reads Saturday/Sunday.
                    if (i == 5)
                    {
                        CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(currentTime));
                        CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val2", MisaViaDataToWebHelper.GetDateTimeForWeb(currentTime.AddDays(1)));
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DayOfWeekCell_NoRightBorder");
                        CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                        if (this.Control.IsDesignMode && !Control.Enabled)
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                        }
                        this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        this.writer.Write(currentTime.ToString("dddd", this.Control.UsedCulture));
                        currentTime = currentTime.AddDays(1);
                        this.writer.Write("/");
                        this.writer.Write(currentTime.ToString("dddd", this.Control.UsedCulture));
                        this.writer.RenderEndTag();
                    }
                    else
                    {
                        CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(currentTime));
                        // The first column uses the class without a left border, and the combined
                        // sixth column uses the class without a right border.
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, i == 0 ? "DayOfWeekCell_NoLeftBorder" : "DayOfWeekCell");
                        CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                        if (this.Control.IsDesignMode && !Control.Enabled)
                        {
                            CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                        }

                        this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        this.writer.Write(currentTime.ToString("dddd", this.Control.UsedCulture));
                        this.writer.RenderEndTag();
                    }
                    currentTime = currentTime.AddDays(1);
                }

                this.writer.RenderEndTag();
            }
            // Render cells
            currentTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day);
            // Each pass of this loop renders one whole week of the month view, or the whole
            // horizontal week. The branches move currentTime themselves, so the loop's one-day
            // step lands on the start of the next week.
            for (; currentTime < endDateTime; currentTime = currentTime.AddDays(1))
            {
                // If the month view - render 6 cells on one row
                if (isMonthView)
                {
                    // Month rows are sized from the control height minus this fixed allowance.
                    // Full cells get a fifth of the rest and the stacked sixth-column cells a
                    // tenth; for example, a height of 600px gives 82px and 41px.
                    int padding = 190;
                    this.writer.Write("<tr>");
                    DateTime startRowDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
                    // First row: headers for the first six days of the week.
                    for (int i = 0; i < 6; i++)
                    {
                        this.RenderDayCellHeader(startRowDate, curMonth != startRowDate.Month);
                        startRowDate = startRowDate.AddDays(1);
                    }
                    this.writer.Write("</tr>");

                    // Second row: data cells for the same six days. The first five span three rows
                    // through aSpanRows, so the next two rows need only a sixth column. The sixth
                    // day's cell is marked as divided and gets the shorter height.
                    this.writer.Write("<tr>");
                    startRowDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
                    for (int i = 0; i < 6; i++)
                    {
                        this.writer.AddStyleAttribute("height", String.Format("{0}px", (Control.Height.Value - padding) / (i == 5 ? 10 : 5)));
                        this.RenderDayCellData(startRowDate, curMonth != startRowDate.Month, i != 5, i == 5, i);
                        startRowDate = startRowDate.AddDays(1);
                    }
                    this.writer.Write("</tr>");

                    // Repeat rows for appointments
                    this.writer.Write("<tr>");
                    // startRowDate is now the seventh day. Its header and data cell stack under
                    // the sixth day in the sixth column, which completes the week's four table
                    // rows.
                    this.RenderDayCellHeader(startRowDate, curMonth != startRowDate.Month);
                    this.writer.Write("</tr>");
                    this.writer.Write("<tr>");
                    this.writer.AddStyleAttribute("height", String.Format("{0}px", (Control.Height.Value - padding) / 10));
                    this.RenderDayCellData(startRowDate, curMonth != startRowDate.Month, false, true, 5);
                    this.writer.Write("</tr>");

                    // Parking on the seventh day lets the loop's one-day step move to the first
                    // day of the next week.
                    currentTime = startRowDate;
                }
                // Else render first 3 rows for first mondays - tuesdays - wednesdays
                else
                {
                    // Horizontal week: three passes pair day k with day k+3 in a two-column
                    // layout, so days 0, 1 and 2 fill the left column and days 3, 4 and 5 the
                    // right one.
                    for (int i = 0; i < 3; i++)
                    {
                        // currentTime moves one day per pass, so this row starts at day 0, then
                        // day 1, then day 2.
                        DateTime startRowDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
                        this.writer.Write("<tr>");
                        this.RenderDayCellHeader(startRowDate, curMonth != startRowDate.Month);
                        startRowDate = startRowDate.AddDays(3);
                        this.RenderDayCellHeader(startRowDate, curMonth != startRowDate.Month);
                        this.writer.Write("</tr>");

                        startRowDate = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);

                        this.writer.Write("<tr>");
                        // Cells take a third of the control height less 40px; for example, a
                        // height of 400px gives 120px.
                        this.writer.AddStyleAttribute("height", String.Format("{0}px", (Control.Height.Value - 40) / 3));
                        // On the last pass the left cell spans three rows: its own data row plus
                        // the header and data rows of day 6, which need only the right column.
                        this.RenderDayCellData(startRowDate, curMonth != startRowDate.Month, i == 2, false, (int)i);
                        startRowDate = startRowDate.AddDays(3);
                        // On the last pass the right cell gets a sixth of the height (60px for a
                        // height of 400px), because day 6 stacks beneath it at the same height.
                        this.writer.AddStyleAttribute("height", String.Format("{0}px", (Control.Height.Value - 40) / (i == 2 ? 6 : 3)));
                        this.RenderDayCellData(startRowDate, curMonth != startRowDate.Month, false, i == 2, (int)i);
                        this.writer.Write("</tr>");

                        // Repeat rows for appointments on last cycle
                        if (i == 2)
                        {
                            // Moves from day 5 to day 6, the last day of the week.
                            startRowDate = startRowDate.AddDays(1);

                            this.writer.Write("<tr>");
                            this.RenderDayCellHeader(startRowDate, curMonth != startRowDate.Month);
                            this.writer.Write("</tr>");

                            this.writer.Write("<tr>");
                            this.writer.AddStyleAttribute("height", String.Format("{0}px", (Control.Height.Value - 40) / 6));
                            this.RenderDayCellData(startRowDate, curMonth != startRowDate.Month, false, true, 2);
                            this.writer.Write("</tr>");

                            // Jumping to the end date, together with the increments that follow,
                            // ends both this pass and the outer loop after one week.
                            currentTime = endDateTime;
                        }

                        currentTime = currentTime.AddDays(1);
                    }
                }
            }
            // The grid is closed before the status bar, which is a separate table.
            this.writer.Write("</table>");

            this.WriteStatusBar();
        }
        
        /// <summary>
        /// Writes a header cell tagged day_cell_header, with the class TodayCellHeader on the
        /// current date and DayCellHeader otherwise. The month view shows the two-digit day number
        /// in the control culture; other views show the short date in the current thread culture.
        /// </summary>
        private void RenderDayCellHeader(DateTime curDate, bool isInactive)
        {
            CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(curDate));
            CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "day_cell_header");
            
            if (DateTime.Now.Day == curDate.Day && DateTime.Now.Month == curDate.Month && DateTime.Now.Year == curDate.Year)
            {
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "TodayCellHeader");
            }
            else
            {
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DayCellHeader");
            }

            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            
            if (Control.ViewType == ScheduleViewEnum.MonthView)
            {
                // Wite day number
                if (curDate.Day == 1)
                {
                    this.writer.Write(curDate.ToString("dd", this.Control.UsedCulture));
                }
                else
                {
                    this.writer.Write(curDate.ToString("dd", this.Control.UsedCulture));
                }
            }
            else
            {
                // Write full date
                this.writer.Write(curDate.ToShortDateString());
            }
            
            this.writer.RenderEndTag();
        }

        /// <summary>
        /// Writes one day's data cell for the grid views. The class marks today, a normal day or an
        /// inactive day from another month, and aSpanRows adds rowspan 3. The cell holds a DataDiv
        /// that lists appointments in three groups stacked 24px apart: those that began before this
        /// day and are still running, those starting today that are all-day or cross midnight, and
        /// the remaining timed ones starting today. columnIndex caps how far a multi-day bar
        /// stretches to the right.
        /// </summary>
        private void RenderDayCellData(DateTime curDate, bool isInactive, bool aSpanRows, bool aIsDevidedCell, int columnIndex)
        {
            // Set new properties
            CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(curDate));
            CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "day_cell");

            if (aSpanRows)
            {
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Rowspan, "3");
            }
            
            // Inactive wins over today: a current date outside the anchor month still gets
            // DayCell_PrevMonth.
            if (!isInactive)
            {
                if (DateTime.Now.Day == curDate.Day && DateTime.Now.Month == curDate.Month && DateTime.Now.Year == curDate.Year)
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "TodayCell");
                }
                else
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DayCell");
                }
            }
            else
            {
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DayCell_PrevMonth");
            }

            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // A one-date collection, so that FindNonDisplayedAppointments, which compares against
            // element 0, checks exactly this day.
            SelectedDatesCollection currentDateCollection = new SelectedDatesCollection(new ArrayList() { curDate });
            {
                // Find non-displayed
                List<Appointment> nonDisplayedApts = new List<Appointment>();

                // Carried-over appointments are looked up only for Sunday and Monday cells in the
                // month view, and for every cell in the horizontal week view. In all other cases
                // the list stays empty.
                if (Control.ViewType == ScheduleViewEnum.MonthView)
                {
                    if (curDate.DayOfWeek == DayOfWeek.Sunday || curDate.DayOfWeek == DayOfWeek.Monday)
                    {
                        nonDisplayedApts = this.FindNonDisplayedAppointments(currentDateCollection);
                    }
                }
                else if (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
                {
                    nonDisplayedApts = this.FindNonDisplayedAppointments(currentDateCollection);
                }
                
                // Find all-day events for this day
                List<Appointment> allDayEvents = this.FindAppointmentsByDate(curDate, true);

                // Find non-all day events for this day
                List<Appointment> nonAllDayEvents = this.FindAppointmentsByDate(curDate, false);

                // Write info
                if (nonAllDayEvents.Count == 0 && allDayEvents.Count == 0 && nonDisplayedApts.Count == 0)
                    this.writer.Write("<div class=\"DataDiv\" />");
                else
                {
                    // An empty day gets a self-closed DataDiv. Otherwise the appointments are
                    // written inside it, with topY as the vertical offset.
                    this.writer.Write("<div class=\"DataDiv\">");
                    
                    // Write Appointments
                    int topY = 0;

                    // Carried-over appointments: in the month view, Sunday cells draw them at 90%
                    // width, while Monday cells stretch them over the days that remain.
                    foreach (Appointment apt in nonDisplayedApts)
                    {
                        if (Control.ViewType == ScheduleViewEnum.MonthView)
                        {
                            if (curDate.DayOfWeek == DayOfWeek.Sunday)
                            {
                                this.RenderAppointment(this.writer, apt, 30, topY, 90, false);
                            }
                            else if (curDate.DayOfWeek == DayOfWeek.Monday)
                            {
                                // Counts the days remaining from this Monday to the appointment
                                // end, one fewer when the end falls exactly at midnight, because
                                // that day is not occupied. For example, an end three days later
                                // at 00:00 gives 2 extra days.
                                TimeSpan lengthApt = apt.End.Subtract(curDate);

                                int diff = (apt.End.Hour == 0 && apt.End.Minute == 0 && apt.End.Second == 0) ? (int)lengthApt.Days - 1 : (int)lengthApt.Days;
                                int numDays = diff;
                                // The count is capped so the bar ends at the sixth column:
                                // columnIndex 0 allows 5 extra days, columnIndex 3 only 2.
                                if (numDays > 5 - columnIndex)
                                {
                                    numDays = 5 - columnIndex;
                                }
                                
                                // The width is a percentage of the cell: 90 for the first day plus
                                // 100 for each extra day, so 2 extra days give 290%.
                                int width = 90 + numDays * 100;

                                this.RenderAppointment(this.writer, apt, 30, topY, width, false);
                                topY += 24;
                            }
                        }
                        else if (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
                        {
                            this.RenderAppointment(this.writer, apt, 30, topY, false);                            
                        }

                        topY += 24;
                    }

                    // All-day and midnight-crossing appointments that start on this day. In the
                    // month view their bar width follows their own length; in the horizontal week
                    // view they get the default width.
                    foreach (Appointment apt in allDayEvents)
                    {
                        if (Control.ViewType == ScheduleViewEnum.MonthView)
                        {
                            // For example, an event from Wednesday 00:00 to Saturday 00:00 spans 3
                            // days, less one for the midnight end. numDays is then 2 and the width
                            // 290%, provided columnIndex allows it.
                            TimeSpan lengthApt = apt.End.Subtract(apt.Start);

                            int diff = (apt.End.Hour == 0 && apt.End.Minute == 0 && apt.End.Second == 0) ? (int)lengthApt.Days - 1 : (int)lengthApt.Days;
                            int numDays = diff;
                            if (numDays > 5 - columnIndex)
                            {
                                numDays = 5 - columnIndex;
                            }
                            
                            int width = 90 + numDays * 100;
                                                        
                            this.RenderAppointment(this.writer, apt, 30, topY, width, false);
                        }
                        else if (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
                        {
                            this.RenderAppointment(this.writer, apt, 30, topY, false);
                        }

                        topY += 24;
                    }

                    // Write other events
                    foreach (Appointment apt in nonAllDayEvents)
                    {
                        // Each timed appointment gets durationMinutes 30, which gives a height of
                        // 23*1-3 = 20px, and the default 90% width. topY steps 24px, leaving 4px
                        // between bars.
                        this.RenderAppointment(this.writer, apt, 30, topY, false);
                        topY += 24;
                    }

                    this.writer.Write("</div>");
                }
            }
            this.writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the time-ruler layout for the given consecutive dates. It writes the view strip,
        /// a navigation bar titled from the first date to the last date's 23:59:59, a fixed header
        /// table with day names and an all-day row, then a table with two rows per hour. Each hour
        /// has a ruler cell and one half-hour cell per date, and each half-hour cell holds at most
        /// one timed appointment. aSelectedDates must hold at least one date, because the last one
        /// is indexed directly.
        /// </summary>
        private void RenderDays(SelectedDatesCollection aSelectedDates)
        {
            this.WriteDayWeekMonthButtonStrip();

            TimeSpan startDayTime = Control.CalendarInfo.StartDayTime;
            int startDayHours = startDayTime.Hours;

            TimeSpan endDayTime = Control.CalendarInfo.EndDayTime;
            // The end hour is the last hour whose row starts inside working time; for example,
            // 08:00 to 17:00 gives hours 8 to 16. An end at or before the start collapses to the
            // start hour.
            int endDayHours = endDayTime.Hours - 1;
            if (endDayHours < startDayHours)
            {
                endDayHours = startDayHours;
            }

            int startHour = 0;
            int endHour = 23;

            // With ShowWorkTimeOnly the rows cover only the work hours; otherwise they cover all
            // 24 hours.
            if (Control.ShowWorkTimeOnly)
            {
                startHour = startDayHours;
                endHour = endDayHours;
            }

            // Get day range
            DateTime lastDateTime = aSelectedDates[aSelectedDates.Count - 1];
            this.WriteNavigationBar(aSelectedDates[0], new DateTime(lastDateTime.Year, lastDateTime.Month, lastDateTime.Day, 23, 59, 59));

            // Find what should be bold
            DateTime now = DateTime.Now;
            int whatShouldBeBold = 0;
            for (int i = 0; i < aSelectedDates.Count; i++)
            {
                DateTime selTime = aSelectedDates[i];
                if (selTime.Year == now.Year && selTime.Month == now.Month && selTime.Day == now.Day)
                {
                    whatShouldBeBold = i;
                    break;
                }
            }

            // Write table with day statuses
            this.writer.Write("<div id=\"" + Control.ClientID + "_days_header_div\" class=\"DaysHeader\">"); 
            this.writer.Write("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" width=\"100%\">");

            this.writer.Write("<tr>");

            string width;
            // Width of the empty corner cell above the hour column. The request's browser name
            // chooses 60.5px for AppleMAC-Safari and 60px otherwise. Design mode skips the request
            // and uses 60px.
            if (!Control.IsDesignMode)
            {
                switch (Control.Page.Request.Browser.Browser)
                {
                    case "Firefox":
                    case "IE":
                        width = "width:60px;height:60px";
                        break;
                    case "AppleMAC-Safari":
                        width = "width:60.5px;height:60px";
                        break;
                    default:
                        width = "width:60px;height:60px";
                        break;
                }
            }
            else
            {
                width = "width:60px;height:60px";
            }
            
            this.writer.AddAttribute(HtmlTextWriterAttribute.Style, width);
            this.writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "2");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.Write("&nbsp;");
            this.writer.RenderEndTag();

            // The day names and the all-day row go into a nested table inside this cell.
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DaysContainerCell");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

            this.writer.Write("<table border=\"0\" cellspacing=\"0\" cellpadding=\"0\">");

            // Write day names
            this.writer.Write("<tr id=\"" + Control.ClientID + "_day_tr1\">");
            for (int i = 0; i < aSelectedDates.Count; i++)
            {
                // Generate data
                DateTime tempDate = aSelectedDates[i];
                DateTime startTime = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, 0, 0, 0);

                // TodayCell marks the current date. The percentage width uses integer division, so
                // 7 days give 14% each and 5 days give 20%.
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (startTime.Day == DateTime.Now.Day && startTime.Month == DateTime.Now.Month && startTime.Year == DateTime.Now.Year) ? "TodayCell" : "DayCell");
                this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));

                CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "day_name_cell");
                CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(startTime));
                CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                if (this.Control.IsDesignMode && !Control.Enabled)
                {
                    CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                }
                
                // In design mode the last column of a multi-day view also gets a fixed pixel
                // width: the data-area width divided across the days, plus 5. For example, a
                // control width of 717px gives 700/7 + 5 = 105px.
                if (this.Control.IsDesignMode && i + 1 == aSelectedDates.Count && aSelectedDates.Count > 1)
                {
                    int widthPx = this.calculateWidthForDataArea() / aSelectedDates.Count;
                    widthPx += 5;
                    CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Width, widthPx.ToString() + "px");
                }
                
                this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // Quoted literals put bold tags around the day number, followed by the full day
                // name in the control culture, for example a bold 5 followed by Monday.
                this.writer.Write(tempDate.ToString("'<b>'d'</b>' dddd", Control.UsedCulture));
                this.writer.RenderEndTag();
            }
            this.writer.Write("</tr>");

            // Write "All-day events"
            this.writer.Write("<tr>");
            // All-day row: one cell per date, showing the appointments that start on that date and
            // are flagged all-day or run past its end. The first cell also shows appointments that
            // started before the first date.
            for (int i = 0; i < aSelectedDates.Count; i++)
            {
                // Generate data
                DateTime tempDate = aSelectedDates[i];
                DateTime startTime = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, 0, 0, 0);

                // Find all-day events for this day
                List<Appointment> allDayEvents = this.FindAppointmentsByDate(startTime, true);
                // Only appointments flagged all-day add to the cell height, at 30px each, so two
                // give 60px. Appointments that merely cross midnight add nothing.
                int appCount = 0;
                foreach (Appointment apt in allDayEvents)
                {
                    if (apt.AllDayEvent) appCount++;
                }
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (startTime.Day == DateTime.Now.Day && startTime.Month == DateTime.Now.Month && startTime.Year == DateTime.Now.Year) ? "AllTodayEventCell" : "AllDayEventCell");
                if (appCount > 0)
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%;height:{1}px", 100 / aSelectedDates.Count, 30 * appCount));
                }
                else
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));
                }
                CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "all_day_event_cell");
                CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(startTime));
                CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                if (this.Control.IsDesignMode && !Control.Enabled)
                {
                    CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                }
                
                if (this.Control.IsDesignMode && i + 1 == aSelectedDates.Count && aSelectedDates.Count > 1)
                {
                    int widthPx = this.calculateWidthForDataArea() / aSelectedDates.Count;
                    widthPx += 5;
                    CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Width, widthPx.ToString() + "px");
                }
                this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

                // An empty cell gets a non-breaking space. Otherwise the bars start at 10px and
                // step down 24px each.
                if (allDayEvents.Count == 0) this.writer.Write("&nbsp;");

                int top = 10;

                // Write all-day events
                if (allDayEvents.Count > 0)
                {
                    foreach (Appointment apt in allDayEvents)
                    {
                        TimeSpan lengthApt;

                        // The bar length is clipped at the end of the last shown day: an
                        // appointment ending after that day's midnight is measured only to the
                        // midnight after the last date.
                        if (apt.End <= aSelectedDates[aSelectedDates.Count - 1])
                            lengthApt = apt.End.Subtract(apt.Start);
                        else
                            lengthApt = aSelectedDates[aSelectedDates.Count - 1].AddDays(1).Subtract(apt.Start);

                        // A midnight end does not occupy its day, so one day is dropped. For
                        // example, Monday 00:00 to Wednesday 00:00 gives 2 days, so 1 extra day,
                        // and a width of 190% in the vertical or work week view; other views keep
                        // 90%.
                        int diff = (apt.End.Hour == 0 && apt.End.Minute == 0 && apt.End.Second == 0) ? (int)lengthApt.Days - 1 : (int)lengthApt.Days;
                        int numDays = diff;
                        int aptWidth = 90;
                        if (Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical || Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek)
                        {
                            aptWidth = 90 + (numDays * 100);
                        }

                        this.RenderAppointment(this.writer, apt, 30, top, aptWidth, false);
                        
                        top += 24;
                    }
                }

                // Write non-displayed appointments
                top = -20;
                // Carried-over appointments, meaning those that started before the first shown
                // date and are still running, are drawn only in the first column. They start from
                // -20px and stretch across the view.
                if (i == 0)
                {
                    List<Appointment> nonDisplayedApts = this.FindNonDisplayedAppointments(aSelectedDates);

                    if (nonDisplayedApts.Count > 0)
                    {
                        foreach (Appointment apt in nonDisplayedApts)
                        {
                            TimeSpan lengthApt;

                            // The length runs from the first shown date to the appointment end,
                            // clipped to the last shown date when the end is later.
                            if (apt.End <= aSelectedDates[aSelectedDates.Count - 1])
                                lengthApt = apt.End.Subtract(aSelectedDates[0]);
                            else
                                lengthApt = aSelectedDates[aSelectedDates.Count - 1].Subtract(aSelectedDates[0]);

                            int diff = (apt.End.Hour == 0 && apt.End.Minute == 0 && apt.End.Second == 0) ? (int)lengthApt.Days - 1 : (int)lengthApt.Days;
                            int numDays = diff;
                            int aptWidth = 90;
                            if (Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical || Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek)
                            {
                                aptWidth = 90 + (numDays * 100);
                            }

                            this.RenderAppointment(this.writer, apt, 30, top, aptWidth, false);

                            top += 24;
                        }
                    }
                }

                this.writer.RenderEndTag();
            }
            this.writer.Write("</tr>");
            this.writer.Write("</table>");

            this.writer.RenderEndTag();

            // Width of the spacer cell at the right of the header row: 15px for AppleMAC-Safari
            // and 17px otherwise.
            if (!Control.IsDesignMode)
            {
                switch (Control.Page.Request.Browser.Browser)
                {
                    case "Firefox":
                        width = "width:17px;";
                        break;
                    case "AppleMAC-Safari":
                        width = "width:15px;";
                        break;
                    default:
                        width = "width:17px;";
                        break;
                }
            }
            else
            {
                width = "width:17px;";
            }

            // The spacer cell is written outside design mode for every browser other than IE, and
            // for IE from major version 8 on. Design mode and earlier IE versions get no spacer.
            if (!Control.IsDesignMode)
            {
                if (Control.Page.Request.Browser.Browser != "IE"
                    || (Control.Page.Request.Browser.Browser == "IE"
                        && Control.Page.Request.Browser.MajorVersion >= 8))
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Style, width);
                    this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    this.writer.Write("&nbsp;");
                    this.writer.RenderEndTag();
                }
            }


            this.writer.Write("</tr>");

            // Write date header
            this.writer.Write("</table>");
            this.writer.Write("</div>");

            // Write hours
            string dataTableHTML = @"<table id=""" + Control.ClientID + @"_data_table"" border=""0"" cellspacing=""0"" cellpadding=""0"">";
            // The hour table sits in a DataPanel div of the control height. Design mode adds
            // overflow:scroll to the inline style.
            if (Control.IsDesignMode)
            {
                this.writer.Write(@"<div id=""" + 
                    Control.ClientID + 
@"_data_div"" class=""DataPanel"" style=""overflow:scroll;height:" +
 Control.Height.ToString() + 
@""">");
            }
            else
            {
                this.writer.Write(@"<div id=""" +
                    Control.ClientID +
@"_data_div"" class=""DataPanel"" style=""height:" +
 Control.Height.ToString() +
@""">");
            }

            this.writer.Write(dataTableHTML);

            // Each hour yields two table rows: the first opens with the ruler cell and holds the
            // :00 cells, and the second holds the :30 cells.
            for (int hour = startHour; hour <= endHour; hour++)
            {
                this.writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                // The ruler cell's date_val uses the first shown date at this hour.
                DateTime tempDate = aSelectedDates[0];
                DateTime t = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day, hour, 0, 0);

                // Rowspan 2 makes the ruler cell cover both the :00 and the :30 row of this hour.
                this.writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "2");
                // Vertical pixel offset of the current-time marker in the ruler cell, or -1 for
                // none. Minutes 10-24 give 0, 25-39 give 11, 40-54 give 22 and 55-59 give 33,
                // while minutes 0-9 mark the previous hour at 33. For example, 14:30 marks hour 14
                // at 11px, and 14:05 marks hour 13 at 33px.
                int whatShouldBeCurTimeMarked = -1;
                if (hour == DateTime.Now.Hour)
                {
                    if (10 <= DateTime.Now.Minute && DateTime.Now.Minute < 25)
                    {
                        whatShouldBeCurTimeMarked = 0;
                    }
                    else if (25 <= DateTime.Now.Minute && DateTime.Now.Minute < 40)
                    {
                        whatShouldBeCurTimeMarked = 11;
                    }
                    else if (40 <= DateTime.Now.Minute && DateTime.Now.Minute < 55)
                    {
                        whatShouldBeCurTimeMarked = 22;
                    }
                    else if (55 <= DateTime.Now.Minute)
                    {
                        whatShouldBeCurTimeMarked = 33;
                    }
                }
                if (hour + 1 == DateTime.Now.Hour)
                {
                    if (10 > DateTime.Now.Minute)
                    {
                        whatShouldBeCurTimeMarked = 33;
                    }
                }

                if (whatShouldBeCurTimeMarked >= 0)
                {
                    // The last rendered hour uses the Last variants of the class names, with or
                    // without the marker.
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (hour == endHour) ? "CurrentLastHourCell" : "CurrentHourCell");
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("background-position:center {0}px;", whatShouldBeCurTimeMarked));
                }
                else
                {
                    this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (hour == endHour) ? "LastHourCell" : "HourCell");
                }
                CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "time_ruler_cell");
                CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(t));
                CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                if (this.Control.IsDesignMode && !Control.Enabled)
                {
                    CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                }
                this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

                // The label is the two-digit 12-hour hour plus the minutes 00, or the AM/PM
                // designator at hours 0 and 12 when the culture defines one. In en-US, for
                // example, hour 0 reads 12 AM and hour 13 reads 01 00.
                string hourToRender = t.ToString("hh", this.Control.UsedCulture);
                string timeAccessoryString = t.ToString("mm", this.Control.UsedCulture);
                if ((this.Control.UsedCulture.DateTimeFormat.AMDesignator != "") && (hour == 0 || hour == 12 || hour == 24))
                {
                    timeAccessoryString = t.ToString("tt", this.Control.UsedCulture);
                }

                this.writer.Write("<span class=\"HourLabel\">" + hourToRender + "</span><span class=\"MinutesLabel\">&nbsp;" + timeAccessoryString + "</span>");
                
                this.writer.RenderEndTag();

                for (int i = 0; i < aSelectedDates.Count; i++)
                {
                    DateTime curDate = aSelectedDates[i];
                    // Hours outside the work range, as well as Saturdays and Sundays, get the
                    // greyed class. _Today marks the current date's column and _FirstHalf marks
                    // the :00 row.
                    if (hour < startDayHours || hour > endDayHours || curDate.DayOfWeek == DayOfWeek.Saturday || curDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("DataCellGreyed{0}{1}", (curDate.Day == DateTime.Now.Day && curDate.Month == DateTime.Now.Month && curDate.Year == DateTime.Now.Year) ? "_Today" : "", "_FirstHalf"));
                    }
                    else
                    {
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("DataCell{0}{1}", (curDate.Day == DateTime.Now.Day && curDate.Month == DateTime.Now.Month && curDate.Year == DateTime.Now.Year) ? "_Today" : "", "_FirstHalf"));
                    }

                    // t now points at this date's :00 half hour, the value used both for the
                    // cell's date_val and for the appointment lookup.
                    t = new DateTime(curDate.Year, curDate.Month, curDate.Day, hour, 0, 0);
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "time_interval_cell");
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(t));
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                    if (this.Control.IsDesignMode && !Control.Enabled)
                    {
                        CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                    }
                    
                    this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

                    // Write appointments
                    Appointment apt = this.FindAppointmentByDate(t, false);
                    // FindAppointmentByDate returns the first timed appointment starting in this
                    // half hour, which is drawn resizable with a height taken from its duration.
                    // An empty slot gets a self-closed DataDiv. Appointments flagged all-day or
                    // crossing midnight are left to the all-day row.
                    if (apt == null) this.writer.Write("<div class=\"DataDiv\" />");
                    else
                    {
                        this.RenderAppointment(this.writer, apt, true);
                    }

                    this.writer.RenderEndTag();
                }
                this.writer.RenderEndTag();
                this.writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                for (int i = 0; i < aSelectedDates.Count; i++)
                {
                    DateTime curDate = aSelectedDates[i];
                    if (hour < startDayHours || hour > endDayHours || curDate.DayOfWeek == DayOfWeek.Saturday || curDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));
                        // Second-half cells in greyed time switch to the non-greyed DataCell base
                        // with _LastCell on the last rendered hour, and otherwise use the greyed
                        // base with _SecondHalf. For example, with endHour 23, a Saturday 23:30
                        // cell gets DataCell_LastCell.
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format((hour == endHour) ? "DataCell{0}{1}" : "DataCellGreyed{0}{1}", (curDate.Day == DateTime.Now.Day && curDate.Month == DateTime.Now.Month && curDate.Year == DateTime.Now.Year) ? "_Today" : "", (hour == endHour) ? "_LastCell" : "_SecondHalf"));
                    }
                    else
                    {
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Style, string.Format("width:{0}%", 100 / aSelectedDates.Count));
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("DataCell{0}{1}", (curDate.Day == DateTime.Now.Day && curDate.Month == DateTime.Now.Month && curDate.Year == DateTime.Now.Year) ? "_Today" : "", "_SecondHalf"));
                    }

                    // The second row covers the :30 half hour of each date.
                    t = new DateTime(curDate.Year, curDate.Month, curDate.Day, hour, 30, 0);
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "type_id", "time_interval_cell");
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "date_val", MisaViaDataToWebHelper.GetDateTimeForWeb(t));
                    CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
                    if (this.Control.IsDesignMode && !Control.Enabled)
                    {
                        CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
                    }
                    
                    this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

                    // Write appointments
                    Appointment apt2 = this.FindAppointmentByDate(t, false);
                    if (apt2 == null) this.writer.Write("<div class=\"DataDiv\" />");
                    else
                    {
                        this.RenderAppointment(this.writer, apt2, true);
                    }

                    this.writer.RenderEndTag();
                }
                this.writer.RenderEndTag();
            }
            this.writer.Write("</table>");
            this.writer.Write("</div>");

            this.WriteStatusBar();

            // Stored after rendering, so _SelectedDates describes the dates just drawn.
            this._SelectedDates = aSelectedDates;
        }

        private bool IsRecurrentAppointmentOccurrence(Appointment apt, DateTime date)
        {
            return false;
        }
        
        /// <summary>
        /// Finds the first appointment in aAppointmentList whose start lies in the half hour
        /// beginning at date and whose all-day status matches isAllDayEvent, or returns null. An
        /// appointment counts as all-day when it is flagged so or when its duration exceeds the
        /// time left until 23:59:59 on its start day.
        /// </summary>
        private Appointment FindAppointmentByDate(DateTime date, bool isAllDayEvent)
        {
            foreach (Appointment item in this.aAppointmentList)
            {
                // A slot matches any appointment starting within the 30 minutes from its own time. The
                // first match in list order wins, so a half-hour cell shows at most one
                // appointment.
                if (item.Start >= date && item.Start < date.AddMinutes(30))
                {
                    // For example, a start at 22:00 leaves 1:59:59 until 23:59:59, so a three-hour
                    // appointment is treated as all-day while a one-hour one is not.
                    DateTime dateToCompare = new DateTime(item.Start.Year, item.Start.Month, item.Start.Day, 23, 59, 59);
                    TimeSpan fDiff = dateToCompare.Subtract(item.Start);
                    bool isAllDayEventFake = item.Duration > fDiff;
                    if (isAllDayEvent)
                    {
                        if (item.AllDayEvent || isAllDayEventFake)
                        {
                            return item;
                        }
                    }
                    else
                    {
                        if (!item.AllDayEvent && !isAllDayEventFake)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Uses the same all-day test as FindAppointmentByDate, but matches on the calendar day of
        /// the start and returns every match in list order. An empty list means there were none.
        /// </summary>
        private List<Appointment> FindAppointmentsByDate(DateTime date, bool isAllDayEvent)
        {
            List<Appointment> result_1 = new List<Appointment>();
            foreach (Appointment item in this.aAppointmentList)
            {
                // Matching uses only the calendar day of the start, so a multi-day appointment is
                // returned for its first day alone.
                if (item.Start.Day == date.Day && item.Start.Month == date.Month && item.Start.Year == date.Year)
                {
                    DateTime dateToCompare = new DateTime(item.Start.Year, item.Start.Month, item.Start.Day, 23, 59, 59);
                    TimeSpan fDiff = dateToCompare.Subtract(item.Start);
                    bool isAllDayEventFake = item.Duration > fDiff;
                    if (isAllDayEvent)
                    {
                        if (item.AllDayEvent || isAllDayEventFake)
                        {
                            result_1.Add(item);
                        }
                    }
                    else
                    {
                        // Only adds a non-all day event
                        if (!item.AllDayEvent && !isAllDayEventFake)
                        {
                            result_1.Add(item);
                        }
                    }
                }
            }
            return result_1;
        }

        /// <summary>
        /// Scans the whole appointment storage, not the loaded occurrences, for items that started
        /// before displayDates[0] and end after it, meaning they run across that instant. An item
        /// that starts exactly at that instant is excluded, because both comparisons are strict.
        /// </summary>
        private List<Appointment> FindNonDisplayedAppointments(SelectedDatesCollection displayDates)
        {
            List<Appointment> result_2 = new List<Appointment>();
            foreach (Appointment item in this.Control.DataStorage.AppointmentStorage.Appointments)
            {
                if (item.Start < displayDates[0] && item.End > displayDates[0])
                {
                    result_2.Add(item);
                }
            }
            return result_2;
        }

        /// <summary>
        /// Resizable overload for the time-ruler cells: the height comes from the appointment's own
        /// duration, and offset -1 yields top:-1px.
        /// </summary>
        private void RenderAppointment(HtmlTextWriter writer, Appointment appointment, bool isResizable)
        {
            this.RenderAppointment(writer, appointment, appointment.Duration.TotalMinutes, -1, isResizable);
        }

        /// <summary>
        /// Adds the default width of 90%.
        /// </summary>
        private void RenderAppointment(HtmlTextWriter writer, Appointment appointment, double durationMinutes, int offset, bool isResizable)
        {
            this.RenderAppointment(writer, appointment, durationMinutes, offset, 90, isResizable);
        }

        /// <summary>
        /// Builds the appointment markup as controls and renders it once to the writer. The
        /// structure is an AppointmentDataDiv positioned by offset, an Appointment div carrying
        /// width, height, element id and a resizable flag, a C1RoundCornerPanel, and a text div
        /// with the subject, the location and optional lock and recurrence markers. widthPercentage
        /// is emitted as a percent width even when it is above 100.
        /// </summary>
        private void RenderAppointment(HtmlTextWriter writer, Appointment appointment, double durationMinutes, int offset, int widthPercentage, bool isResizable)
        {
            // The height scales with duration at 23px per half hour minus 3, with a floor of 30
            // minutes: 15 minutes give 20px, 60 give 43px and 90 give 66px.
            double dur = (durationMinutes >= 30) ? durationMinutes : 30;
            double height = 23 * (dur / 30) - 3;

            HtmlGenericControl hgcAppointmentDataDiv = new HtmlGenericControl("div");
            hgcAppointmentDataDiv.Attributes.Add("class", "AppointmentDataDiv");
            // An offset of 0 writes no top style. Any other value, including -1, is emitted as
            // pixels.
            if (offset != 0) hgcAppointmentDataDiv.Style.Add("top", offset.ToString() + "px");

            HtmlGenericControl hgcRoundCornerDiv = new HtmlGenericControl("div");
            hgcRoundCornerDiv.Attributes.Add("class", "Appointment");
            hgcRoundCornerDiv.Style.Add("width", widthPercentage.ToString() + "%");
            // Occurrences and exceptions get the Id followed by _!_, the start in web form and
            // _RECUR, so each occurrence of one Id has its own element id. Other appointments use
            // the bare Id.
            if (appointment.RecurrenceState == RecurrenceStateEnum.Occurrence || appointment.RecurrenceState == RecurrenceStateEnum.Exception)
            {
                hgcRoundCornerDiv.ID = appointment.Id.ToString() + "_!_" + MisaViaDataToWebHelper.GetDateTimeForWeb(appointment.Start) + "_RECUR";
            }
            else
            {
                hgcRoundCornerDiv.ID = appointment.Id.ToString();
            }
            hgcRoundCornerDiv.Style.Add("height", height.ToString() + "px");
            // Writes True or False, as bool.ToString produces them.
            hgcRoundCornerDiv.Attributes.Add("resizable", isResizable.ToString());

            C1RoundCornerPanel e = new C1RoundCornerPanel();
            e.Style.Add("height", (height.ToString() + "px"));

            HtmlGenericControl hgcRoundCornerTextDiv = new HtmlGenericControl("div");
            // The text area is 8px shorter than the bar, so a 43px bar gets a 35px text area.
            hgcRoundCornerTextDiv.Style.Add("height", (height - 8).ToString() + "px");

            HtmlGenericControl hgcC1TextNodeDiv = new HtmlGenericControl("div");
            
            hgcC1TextNodeDiv.Style.Add("float", "left");
            hgcC1TextNodeDiv.Attributes.Add("class", "C1TextNode");

            // Subject and Location must be non-null, because both are trimmed. With both present,
            // the bold subject and the location go on separate lines when the bar is taller than
            // 25px, and otherwise share one line joined by a semicolon. With only one present,
            // only that one is shown, and with both blank the text is empty. All text is
            // HTML-encoded.
            if (!string.IsNullOrEmpty(appointment.Subject.Trim()) && !string.IsNullOrEmpty(appointment.Location.Trim()))
            {
                hgcC1TextNodeDiv.InnerHtml = "<span class=\"Bold\">" +
                    HttpUtility.HtmlEncode(appointment.Subject) +
                    "</span>" +
                    (((height > 25)) ?
                    "<br /><span>" :
                    "<span>; ") + HttpUtility.HtmlEncode(appointment.Location) +
                    "</span>";
            }
            else if (string.IsNullOrEmpty(appointment.Subject.Trim()) && !string.IsNullOrEmpty(appointment.Location.Trim()))
            {
                hgcC1TextNodeDiv.InnerHtml = "<span>" + HttpUtility.HtmlEncode(appointment.Location) + "</span>";
            }
            else if (!string.IsNullOrEmpty(appointment.Subject.Trim()) && string.IsNullOrEmpty(appointment.Location.Trim()))
            {
                hgcC1TextNodeDiv.InnerHtml = "<span class=\"Bold\">" + HttpUtility.HtmlEncode(appointment.Subject) + "</span>";
            }
            else
            {
                hgcC1TextNodeDiv.InnerHtml = string.Empty;
            }

            hgcRoundCornerTextDiv.Controls.Add(hgcC1TextNodeDiv);

            // Private appointments get a lock marker div, and occurrences or exceptions get a
            // recurrence marker div, both placed after the text.
            if (appointment.Private)
            {
                HtmlGenericControl hgcC1TextNodeLockDiv = new HtmlGenericControl("div");
                hgcC1TextNodeLockDiv.Attributes.Add("class", "Appointment_LockDiv");

                hgcRoundCornerTextDiv.Controls.Add(hgcC1TextNodeLockDiv);
            }

            if (appointment.RecurrenceState == RecurrenceStateEnum.Occurrence || appointment.RecurrenceState == RecurrenceStateEnum.Exception)
            {
                HtmlGenericControl hgcC1TextNodeRecurrenceDiv = new HtmlGenericControl("div");
                hgcC1TextNodeRecurrenceDiv.Attributes.Add("class", "Appointment_RecurrenceDiv");

                hgcRoundCornerTextDiv.Controls.Add(hgcC1TextNodeRecurrenceDiv);
            }

            // The tree is assembled from the inside out, then rendered in one call below.
            e.AddChildControls(hgcRoundCornerTextDiv);

            hgcRoundCornerDiv.Controls.Add(e);
            hgcAppointmentDataDiv.Controls.Add(hgcRoundCornerDiv);

            hgcAppointmentDataDiv.RenderControl(writer);
        }

        /// <summary>
        /// Chooses the dates for the time-ruler layout. Week views take aDaysCount consecutive days
        /// from the week start on or before the selected date or today; for example, WeekStart
        /// Monday and 5 days give Monday to Friday. The day view renders the control's whole
        /// SelectedDates collection, or today when it is empty.
        /// </summary>
        private void RenderDay(int aDaysCount)
        {
            if (Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek
                || Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical
                || Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
            {
                DateTime startDate;
                if (Control.SelectedDates.Count > 0)
                {
                    startDate = Control.SelectedDate.Value;
                }
                else
                {
                    DateTime now = DateTime.Now;
                    startDate = new DateTime(now.Year, now.Month, now.Day);
                }
                // Drops any time of day, so the backed-up start and the generated dates are all
                // midnights.
                startDate = new DateTime(startDate.Year, startDate.Month, startDate.Day);
                DayOfWeek weekStart = Control.CalendarInfo.WeekStart;
                while (startDate.DayOfWeek != weekStart)
                {
                    startDate = startDate.AddDays(-1);
                }

                DateTime endDate = startDate.AddDays(aDaysCount);

                ArrayList selectedValues = new ArrayList();
                // Collects the midnights from the start up to but excluding startDate plus
                // aDaysCount, which gives exactly aDaysCount dates.
                for (DateTime selDate = new DateTime(startDate.Year, startDate.Month, startDate.Day); selDate < endDate; selDate = selDate.AddDays(1))
                {
                    selectedValues.Add(selDate);
                }

                SelectedDatesCollection coll = new SelectedDatesCollection(selectedValues);

                this.RenderDays(coll);
            }
            else
            {
                if (Control.SelectedDates.Count > 0)
                {
                    this.RenderDays(Control.SelectedDates);
                }
                else
                {
                    DateTime now = DateTime.Now;
                    ArrayList selectedValues = new ArrayList();
                    selectedValues.Add(new DateTime(now.Year, now.Month, now.Day));
                    this.RenderDays(new SelectedDatesCollection(selectedValues));
                }
            }
        }

        /// <summary>
        /// Serializes the client state as one JSON object and writes it into the
        /// c1sch_initial_value attribute of a hidden input whose id and name are ViewStateFieldID.
        /// The values come from the control and its storages. The appointments are the occurrences
        /// loaded in RenderMainDivContents, so this method must run after that list is filled.
        /// </summary>
        private void RenderAppointmentsInformation()
        {
            string appointmentsInfo = "";

            appointmentsInfo += "{";
            // Without a selected date, the current time is sent.
            if (!Control.SelectedDate.HasValue)
            {
                appointmentsInfo += "\"SelectedDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(DateTime.Now) + "\"";
            }
            else
            {
                appointmentsInfo += "\"SelectedDate\":\"" + MisaViaDataToWebHelper.GetDateTimeForWeb(Control.SelectedDate.Value) + "\"";
            }
            // Values are lowercased, so booleans rendered as True and False become the JSON
            // literals true and false; the same applies to the flags below.
            appointmentsInfo += ",\"DataAreaScrollPosition\":" + Control.DataAreaScrollPosition.ToString().ToLower();

            DateTime aViewStartDate = Control.calculateViewStartDate();
            DateTime aViewEndDate = Control.calculateViewEndDate();
            appointmentsInfo += ",\"Enabled\":" + Control.Enabled.ToString().ToLower();
            appointmentsInfo += ",\"Labels\":" + Control.DataStorage.convertLabelsToJSONString(Control.DataStorage.LabelStorage.Labels);
            appointmentsInfo += ",\"Statuses\":" + Control.DataStorage.convertStatusesToJSONString(Control.DataStorage.StatusStorage.Statuses);
            appointmentsInfo += ",\"Contacts\":" + Control.DataStorage.convertContactsToJSONString(Control.DataStorage.ContactStorage.Contacts);
            appointmentsInfo += ",\"Categories\":" + Control.DataStorage.convertCategoriesToJSONString(Control.DataStorage.CategoryStorage.Categories);
            appointmentsInfo += ",\"Resources\":" + Control.DataStorage.convertResourcesToJSONString(Control.DataStorage.ResourceStorage.Resources);

            // Filled by reference while the appointments are converted, so the Appointments entry
            // must be built before RecurrencePatterns.
            Hashtable recurrencePatterns = new Hashtable();
            appointmentsInfo += ",\"Appointments\":" + Control.DataStorage.convertAppointmentsForWeb(this.aAppointmentList, ref recurrencePatterns);
            appointmentsInfo += ",\"RecurrencePatterns\":" + Control.DataStorage.convertRecurrencePatternsForWeb(recurrencePatterns, false);

            // Enums are sent as their numeric values.
            appointmentsInfo += ",\"ViewType\":" + (int)Control.ViewType;
            appointmentsInfo += ",\"UniqueID\":\"" + Control.UniqueID + "\"";
            ClientCultureInfo aUsedCultureWrapper = new ClientCultureInfo(Control.UsedCulture);
            // The key is spelled CultrueInfo, and a reader must use that exact key.
            appointmentsInfo += ",\"CultrueInfo\":" + ClientCultureInfo.SerializedCulture(aUsedCultureWrapper);
            appointmentsInfo += ",\"ShowReminderForm\":" + Control.ShowReminderForm.ToString().ToLower();
            appointmentsInfo += ",\"DefaultWeekViewLayout\":" + ((int)Control.DefaultWeekViewLayout).ToString();
            appointmentsInfo += ",\"WorkWeekOptionMode\":" + ((int)Control.WorkWeekOptionMode).ToString();
            // Client handler names are placed between quotes as given.
            appointmentsInfo += ",\"OnClientBeforeAppointmentCreate\":\"" + Control.OnClientBeforeAppointmentCreate + "\"";
            appointmentsInfo += ",\"OnClientBeforeAppointmentDelete\":\"" + Control.OnClientBeforeAppointmentDelete + "\"";
            appointmentsInfo += ",\"OnClientBeforeAppointmentUpdate\":\"" + Control.OnClientBeforeAppointmentUpdate + "\"";
            appointmentsInfo += ",\"OnClientBeforeDialogOpen\":\"" + Control.OnClientBeforeDialogOpen + "\"";
            appointmentsInfo += ",\"OnClientBeforeViewChange\":\"" + Control.OnClientBeforeViewChange + "\"";
            appointmentsInfo += ",\"OnClientCellsSelectionChanged\":\"" + Control.OnClientCellsSelectionChanged + "\"";
            appointmentsInfo += "}";

            HtmlInputHidden myHiddenInput_2 = new HtmlInputHidden();
            myHiddenInput_2.Attributes.Add("c1sch_initial_value", appointmentsInfo);
            // The id and the name both use ViewStateFieldID, so the field is posted under that
            // name.
            myHiddenInput_2.ID = Control.ViewStateFieldID;
            // the field stands in no naming container, so its client id is its ID whatever the site's setting: given as
            // such, the setting is not read (it cannot be without a site)
            myHiddenInput_2.ClientIDMode = ClientIDMode.Static;
            myHiddenInput_2.Name = Control.ViewStateFieldID;
            myHiddenInput_2.RenderControl(this.writer);
        }

        /// <summary>
        /// Writes the row of Day, Week, optional Work Week and Month buttons, plus a cell for the
        /// week-layout radio buttons. Nothing is written when ShowViewSelectionBar is off. The
        /// button that matches the current ViewType gets SelectedButtonCell.
        /// </summary>
        private void WriteDayWeekMonthButtonStrip()
        {
            if (!Control.ShowViewSelectionBar)
                return;

            this.writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "DayWeekMonthBar");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, this.Control.ClientID + "_viewselection_tbl");

            #region Begin table
            this.writer.RenderBeginTag(HtmlTextWriterTag.Table);
            #endregion

            #region First row
            this.writer.Write("<tr>");

            // Day
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "view_sel_btn_day");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (Control.ViewType == ScheduleViewEnum.DayView) ? "SelectedButtonCell" : "ButtonCell");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.Write("Day");
            this.writer.RenderEndTag();

            // Week
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "view_sel_btn_week");

            // In button-group mode, Week is selected only for the full-week views, because Work
            // Week has its own button. In the other mode, Week also covers the work week view.
            if (Control.WorkWeekOptionMode == WorkWeekOptionMode.ShowAsButtonGroup)
            {
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal
                    || Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical) ? "SelectedButtonCell" : "ButtonCell");
            }
            else
            {
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek
                                    || Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal
                                    || Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical) ? "SelectedButtonCell" : "ButtonCell");
            }

            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.Write("Week");
            this.writer.RenderEndTag();

            // Work week
            if (Control.WorkWeekOptionMode == WorkWeekOptionMode.ShowAsButtonGroup)
            {
                // The Work Week button exists only in button-group mode.
                this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "view_sel_btn_workweek");
                this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek) ? "SelectedButtonCell" : "ButtonCell");
                this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
                this.writer.Write("Work Week");
                this.writer.RenderEndTag();
            }

            // Month
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "view_sel_btn_month");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, (Control.ViewType == ScheduleViewEnum.MonthView) ? "SelectedButtonCell" : "ButtonCell");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.Write("Month");
            this.writer.RenderEndTag();

            // Week view type selectors
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "WeekViewsSelectCell");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.Write("&nbsp;");

            // Radio buttons appear only when the control is enabled and the view is a full week,
            // or the work week when the work week option is shown as a radio button. They share
            // the name WeekViews, so only one can be checked; the checked one matches the current
            // view.
            if (Control.Enabled)
            {
                if (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal
                    || Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical
                    || (Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek && Control.WorkWeekOptionMode == WorkWeekOptionMode.ShowAsRadioButton))
                {
                    if (Control.WorkWeekOptionMode == WorkWeekOptionMode.ShowAsRadioButton)
                    {
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "WeekViews_1");
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
                        this.writer.AddAttribute(HtmlTextWriterAttribute.Value, "WorkWeekView");

                        if (Control.ViewType == ScheduleViewEnum.WeekViewWorkWeek)
                        {
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                        }

                        this.writer.AddAttribute(HtmlTextWriterAttribute.Name, "WeekViews");
                        this.writer.RenderBeginTag(HtmlTextWriterTag.Input);
                        this.writer.Write("Show work week");
                        this.writer.RenderEndTag();
                        this.writer.Write("&nbsp;");
                        this.writer.Write("&nbsp;");
                    }

                    // With VerticalAndHorizontal, two full-week radios are written, one vertical
                    // and one horizontal. Otherwise, when the work week option is a radio button,
                    // a single Show full week radio is written whose value is the default layout
                    // and which is checked for either full-week view.
                    if (Control.DefaultWeekViewLayout == DefaultWeekViewLayout.VerticalAndHorizontal 
                        || Control.WorkWeekOptionMode == WorkWeekOptionMode.ShowAsRadioButton)
                    {
                        if (Control.DefaultWeekViewLayout == DefaultWeekViewLayout.VerticalAndHorizontal)
                        {
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "WeekViews_2");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Value, "WeekViewVertical");

                            if (Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical)
                            {
                                this.writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                            }

                            this.writer.AddAttribute(HtmlTextWriterAttribute.Name, "WeekViews");
                            this.writer.RenderBeginTag(HtmlTextWriterTag.Input);
                            this.writer.Write("Show full week (vertical)");
                            this.writer.RenderEndTag();
                            this.writer.Write("&nbsp;");
                            this.writer.Write("&nbsp;");

                            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "WeekViews_3");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Value, "WeekViewHorizontal");

                            if (Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
                            {
                                this.writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                            }

                            this.writer.AddAttribute(HtmlTextWriterAttribute.Name, "WeekViews");
                            this.writer.RenderBeginTag(HtmlTextWriterTag.Input);
                            this.writer.Write("Show full week (horizontal)");
                            this.writer.RenderEndTag();
                        }
                        else
                        {
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, "WeekViews_4");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
                            this.writer.AddAttribute(HtmlTextWriterAttribute.Value, 
                                (Control.DefaultWeekViewLayout == DefaultWeekViewLayout.Vertical)? "WeekViewVertical" : "WeekViewHorizontal");

                            if (Control.ViewType == ScheduleViewEnum.WeekViewWeekVertical 
                                || Control.ViewType == ScheduleViewEnum.WeekViewWeekHorizontal)
                            {
                                this.writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                            }

                            this.writer.AddAttribute(HtmlTextWriterAttribute.Name, "WeekViews");
                            this.writer.RenderBeginTag(HtmlTextWriterTag.Input);
                            this.writer.Write("Show full week");
                            this.writer.RenderEndTag();                            
                        }
                    }
                }
            }

            this.writer.RenderEndTag();

            this.writer.Write("</tr>");
            #endregion

            #region End table
            this.writer.RenderEndTag();
            #endregion
        }

        /// <summary>
        /// Writes the navigation table: left and right arrow cells with the ids ClientID_SubmitLeft
        /// and ClientID_SubmitRight, and a title cell. When ShowNavigationBar is off, the table is
        /// skipped in design mode and written hidden with display:none at runtime.
        /// </summary>
        private void WriteNavigationBar(DateTime startDate, DateTime endDate)
        {
            if (!Control.ShowNavigationBar && this.Control.IsDesignMode)
                return;

            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_navigationbar_tbl");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellspacing, "5");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellpadding, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Border, "0");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "NavigationBar");

            if (!Control.ShowNavigationBar)
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Display, "none");

            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.RenderBeginTag(HtmlTextWriterTag.Table);

            this.writer.Write("<tr>");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "NavBarLeftArrow");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_SubmitLeft", Control.ClientID));
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.RenderEndTag();

            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "NavBarRightArrow");
            this.writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_SubmitRight", Control.ClientID));
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.RenderEndTag();

            // Write info
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_nav_title");
            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.AddAttribute(HtmlTextWriterAttribute.Class, "NavBarTitle");
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // TitleText is a composite format string: {0} is the view start and {1} is the end
            // less one tick, both formatted in the control culture. An exclusive midnight end
            // therefore shows as the last instant of the previous day, so a week ending at the
            // next week start formats {1} as the seventh day.
            string aResultStringToRender = this.Control.TitleText;
            object[] additionalParameters = { startDate, new DateTime(endDate.Ticks - 1) };
            aResultStringToRender = string.Format(this.Control.UsedCulture, aResultStringToRender, additionalParameters);
            this.writer.Write(aResultStringToRender);
            this.writer.RenderEndTag();

            this.writer.Write("</tr>");

            this.writer.RenderEndTag();
        }

        /// <summary>
        /// Writes a single navigation cell whose id is ClientID_SubmitLeft for aBtnId 0 and
        /// ClientID_SubmitRight for any other value.
        /// </summary>
        private void WriteNavigationButton(int aBtnId)
        {
            string imageUrl = "";
            if (aBtnId == 0)
            {
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_SubmitLeft");
            }
            else
            {
                CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_SubmitRight");
            }
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            if (imageUrl != null && imageUrl != "")
            {
                this.writer.Write("<img src=\"" + imageUrl + "\">");
            }
            else
            {
                this.writer.Write("&nbsp;");
            }
            this.writer.RenderEndTag();
        }

        /// <summary>
        /// Writes the status bar table, which has one empty cell and the id ClientID_statusbar_tbl.
        /// With ShowStatusBar off, it is skipped in design mode and hidden with display:none at
        /// runtime.
        /// </summary>
        private void WriteStatusBar()
        {
            if (!Control.ShowStatusBar && Control.IsDesignMode)
                return;

            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellspacing, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Cellpadding, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Border, "0");
            CssStyleTranslatorHelper.AddAttribute(this.writer, "class", "StatusBar");
            CssStyleTranslatorHelper.AddAttribute(this.writer, HtmlTextWriterAttribute.Id, this.Control.ClientID + "_statusbar_tbl");
            if (!Control.ShowStatusBar)
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Display, "none");

            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.RenderBeginTag(HtmlTextWriterTag.Table);

            this.writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            CssStyleTranslatorHelper.AddAttribute(this.writer, "c1dom_uid", Control.GenerateUIDString());
            if (this.Control.IsDesignMode && !Control.Enabled)
            {
                CssStyleTranslatorHelper.AddStyleAttribute(this.writer, HtmlTextWriterStyle.Color, C1WebColorConverter.ToStringHexColor(Control.DisabledColor));
            }
            
            this.writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.writer.RenderEndTag();

            this.writer.RenderEndTag();

            this.writer.RenderEndTag();
        }

        private string GetDayCellHeightStyleStr(bool aIsDevidedCell)
        {
            return string.Empty;
        }

        /// <summary>
        /// Width available for the day columns: the control's pixel width, or 500 when the width is
        /// unset or not in pixels, less 17 for a vertical scrollbar. For example, 717px gives 700
        /// and 50% gives 483.
        /// </summary>
        private int calculateWidthForDataArea()
        {
            double myWidth = 500; // Default

            if (Control.Width != Unit.Empty)
            {
                if (Control.Width.Type == UnitType.Pixel)
                {
                    myWidth = Control.Width.Value;
                }
            }

            const double VERTICAL_SCROLL_WIDTH = 17;

            return (int)(myWidth - VERTICAL_SCROLL_WIDTH);
        }

        /// <summary>
        /// 18px when the status bar is shown, otherwise 0.
        /// </summary>
        private int GetStatusBarHeight()
        {
            return (Control.ShowStatusBar) ? 18 : 0;
        }

        /// <summary>
        /// Lists the minute offsets within an hour for a time scale: 0, then every step below 60.
        /// For example, FifteenMinutes gives 0, 15, 30 and 45, TwentyMinutes gives 0, 20 and 40,
        /// and OneHour gives only 0.
        /// </summary>
        private IList<int> GetTimeIntervals(TimeScaleEnum timeScale)
        {
            int minutes = 0;
            IList<int> res = new List<int>();

            switch (timeScale)
            {
                case TimeScaleEnum.FiveMinutes:
                    minutes = 5;
                    break;
                case TimeScaleEnum.SixMinutes:
                    minutes = 6;
                    break;
                case TimeScaleEnum.TenMinutes:
                    minutes = 10;
                    break;
                case TimeScaleEnum.FifteenMinutes:
                    minutes = 15;
                    break;
                case TimeScaleEnum.TwentyMinutes:
                    minutes = 20;
                    break;
                case TimeScaleEnum.ThirtyMinutes:
                    minutes = 30;
                    break;
                case TimeScaleEnum.OneHour:
                    minutes = 60;
                    break;
            }

            for (int i = 0; i < 60; i += minutes)
            {
                res.Add(i);
            }

            return res;
        }
    }
}

#endregion NAMESPACE MisaVia.Render

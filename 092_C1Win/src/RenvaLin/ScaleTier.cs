/*
 * Holds the settings of one timescale tier (units, count, label format, label instant, alignment,
 * minimum division width, fiscal-year use and visibility) and reports changes to the owning view.
 * Each setter ignores unchanged values and calls SetGridBusy on the view. Units, Count and
 * MinWidth also request a timescale recalculation when the tier is visible or the view is in
 * design mode, while Visible instead updates the header row height. WriteXml and ReadXml use the
 * same eight attribute names and defaults as the field initializers. GetUnitIndex turns a date
 * into an integer unit number, GetLabelDate turns such a number back into the unit's start date,
 * and GetDayCount counts the days in a range of these numbers.
 */
using System;
using System.Xml;
using System.ComponentModel;
using C1.Win.RenvaLin.Localization;
using System.Globalization;

namespace C1.Win.RenvaLin
{
	/// <summary>Represents the scale tier in GanttView's timescale.</summary>
	public class ScaleTier
	{
		#region MEMBERS

		/// <summary>
		/// Owning view, set once by the constructor; every setter calls into it when its value
		/// changes.
		/// </summary>
		private RenvaLin ganttView;
		private TimescaleUnits units = TimescaleUnits.Days;
		private int count = 1;
		private bool useFiscalYear = false;
		/// <summary>
		/// An empty format makes FormatLabel return an empty label.
		/// </summary>
		private string format = string.Empty;
		private ScaleLabelInstant instant = ScaleLabelInstant.Start;
		private ScaleLabelAlignment align = ScaleLabelAlignment.Left;
		/// <summary>
		/// The MinWidth setter keeps this between 5 and 500.
		/// </summary>
		private int minWidth = 18;
		private bool visible = false;

		#endregion

		#region CTOR

		internal ScaleTier(RenvaLin ganttView)
		{
			this.ganttView = ganttView;
		}
		#endregion

		#region SERIALIZATION
		/// <summary>
		/// Each attribute is passed the same default that ReadXml falls back to for that attribute
		/// name.
		/// </summary>
		internal void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlAttributeHelper.SaveValue(writer, "units", this.Units, TimescaleUnits.Days);
			XmlAttributeHelper.SaveValue(writer, "count", this.Count, 1);
			XmlAttributeHelper.SaveValue(writer, "useFiscalYear", this.UseFiscalYear, false);
			XmlAttributeHelper.SaveValue(writer, "format", this.Format, string.Empty);
			XmlAttributeHelper.SaveValue(writer, "instant", this.Instant, ScaleLabelInstant.Start);
			XmlAttributeHelper.SaveValue(writer, "align", this.Align, ScaleLabelAlignment.Left);
			XmlAttributeHelper.SaveValue(writer, "minWidth", this.MinWidth, 18);
			XmlAttributeHelper.SaveValue(writer, "visible", this.Visible, false);

			writer.WriteEndElement();
		}

		internal void ReadXml(XmlNode node)
		{
			// Values go through the public setters, so clamping applies on load and each changed
			// value notifies the view.
			this.Units = XmlAttributeHelper.GetValue<TimescaleUnits>(node, "units", TimescaleUnits.Days);
			this.Count = XmlAttributeHelper.GetValue(node, "count", 1);
			this.UseFiscalYear = XmlAttributeHelper.GetValue(node, "useFiscalYear", false);
			this.Format = XmlAttributeHelper.GetValue(node, "format", string.Empty);
			this.Instant = XmlAttributeHelper.GetValue<ScaleLabelInstant>(node, "instant", ScaleLabelInstant.Start);
			this.Align = XmlAttributeHelper.GetValue<ScaleLabelAlignment>(node, "align", ScaleLabelAlignment.Left);
			this.MinWidth = XmlAttributeHelper.GetValue(node, "minWidth", 18);
			this.Visible = XmlAttributeHelper.GetValue(node, "visible", false);
		}
		#endregion

		#region PROPERTIES
	
		/// <summary>
		/// Specifies the units for a timescale.
		/// </summary>
		[C1Description("ScaleTier.Units", "Specifies the units for a timescale.")]
		[RefreshProperties(RefreshProperties.All), DefaultValue(TimescaleUnits.Days), Localizable(true)]
		public TimescaleUnits Units
		{
			get { return this.units; }
			set
			{
				// Equal values return early, so reassigning the current units triggers no grid or
				// timescale work.
				if (this.units != value)
				{
					this.units = value;
					// Units passes true to SetGridBusy, while the other setters pass false.
					ganttView.SetGridBusy(true);
					// The recalculation is requested only while the tier is shown or the view is
					// in design mode.
					if (visible || ganttView.IsDesignMode)
						ganttView.RequestTimescaleRecalc();
				}
			}
		}

		/// <summary>
		/// Specifies the number of units in a scale division.
		/// </summary>
		[C1Description("ScaleTier.Count", "Specifies the number of units in a scale division.")]
		[RefreshProperties(RefreshProperties.All), DefaultValue(1), Localizable(true)]
		public int Count
		{
			get { return this.count; }
			set
			{
				// Counts below 1 are stored as 1; for example, 0 or -3 both become 1.
				if (value < 1)
					value = 1;
				if (this.count != value)
				{
					this.count = value;
					this.ganttView.SetGridBusy(false);
					if (visible || ganttView.IsDesignMode)
						ganttView.RequestTimescaleRecalc();
				}
			}
		}
		
		/// <summary>
		/// Indicates if the fiscal year should be used instead of the calendar year.
		/// </summary>
		[C1Description("ScaleTier.UseFiscalYear", "Indicates if the fiscal year should be used instead of the calendar year.")]
		[DefaultValue(false), Localizable(true)]
		public bool UseFiscalYear
		{
			get { return this.useFiscalYear; }
			set
			{
				if (this.useFiscalYear != value)
				{
					this.useFiscalYear = value;
					this.ganttView.SetGridBusy(false);
				}
			}
		}
		
		/// <summary>
		/// Specifies the format string for the scale labels.
		/// </summary>
		[Localizable(true)]
		[C1Description("ScaleTier.Format", "Specifies the format string for the scale labels.")]
		[DefaultValue("")]
		[Editor(typeof(C1.Win.RenvaLin.Design.TimescaleFormatEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Format
		{
			get { return this.format; }
			set
			{
				// Null is stored as an empty string, so the field is never null, which FormatLabel
				// relies on when it reads Length.
				if (value == null)
					value = string.Empty;
				if (this.format != value)
				{
					this.format = value;
					this.ganttView.SetGridBusy(false);
				}
			}
		}
		
		/// <summary>
		/// Specifies the point in time to be displayed as a scale label.
		/// </summary>
		[C1Description("ScaleTier.Instant", "Specifies the point in time to be displayed as a scale label.")]
		[DefaultValue(ScaleLabelInstant.Start), Localizable(true)]
		public ScaleLabelInstant Instant
		{
			get { return this.instant; }
			set
			{
				if (this.instant != value)
				{
					this.instant = value;
					this.ganttView.SetGridBusy(false);
				}
			}
		}
		
		/// <summary>
		/// Specifies the horizontal alignment of the scale labels.
		/// </summary>
		[Localizable(true)]
		[C1Description("ScaleTier.Align", "Specifies the horizontal alignment of the scale labels.")]
		[DefaultValue(ScaleLabelAlignment.Left)]
		public ScaleLabelAlignment Align
		{
			get { return this.align; }
			set
			{
				if (this.align != value)
				{
					this.align = value;
					this.ganttView.SetGridBusy(false);
				}
			}
		}
		
		/// <summary>
		/// Specifies the minimal width of the scale division.
		/// </summary>
		[C1Description("ScaleTier.MinWidth", "Specifies the minimal width of the scale division.")]
		[RefreshProperties(RefreshProperties.All), DefaultValue(18), Localizable(true)]
		public int MinWidth
		{
			get { return this.minWidth; }
			set
			{
				// Out-of-range widths are clamped; for example, 2 becomes 5 and 800 becomes 500.
				if (value < 5)
					value = 5;
				else if (value > 500)
					value = 500;

				if (this.minWidth != value)
				{
					this.minWidth = value;
					this.ganttView.SetGridBusy(false);
					if (visible || ganttView.IsDesignMode)
						ganttView.RequestTimescaleRecalc();
				}
			}
		}

		/// <summary>
		/// Indicates whether the tier is visible.
		/// </summary>
		[C1Description("ScaleTier.Visible", "Indicates whether the tier is visible.")]
		[DefaultValue(false)]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					// Visibility changes the header height instead of requesting a timescale
					// recalculation.
					ganttView.UpdateHeaderRowHeight();
				}
			}
		}
		#endregion

		#region METHODS
		/// <summary>
		/// When the format is empty, FormatValue is not called and the label is empty.
		/// </summary>
		internal string FormatLabel(DateTime value)
		{
			if (format.Length > 0)
				return this.FormatValue(value, this.format);
			else
				return string.Empty;
		}

		/// <summary>
		/// Returns a string that represent the specified <paramref name="value"/> formatted 
		/// according to the format string specified in the <paramref name="format"/> parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FormatValue(DateTime value, string format)
		{
			// Without fiscal years, the date is formatted with the view's culture through
			// GanttHelpers; otherwise the view's own FormatDate is used.
			if (!useFiscalYear)
				return GanttHelpers.FormatDate(value, format, this.ganttView.CultureInfo);

			return this.ganttView.FormatDate(value, format);
		}


		/// <summary>
		/// Converts time value to numeric value according to the Units and UseFiscalYear settings.		
		/// </summary>
		internal int GetUnitIndex(DateTime dateTime)
		{
			// Months are numbered as year*12 plus the zero-based month; for example, March 2024
			// gives 2024*12+2 = 24290.
			var res = 0;
			if (this.units == TimescaleUnits.Months)
			{
				res = dateTime.Year * 12 + dateTime.Month - 1;
			}
			else if (this.units == TimescaleUnits.ThirdsOfMonths)
			{
				res = dateTime.Day;
				// Days 1–10, 11–20 and 21 onward map to 0, 1 and 2; for example, 15 March 2024
				// gives 1 + 24290*3 = 72871.
				res = res <= 10 ? 0 : res <= 20 ? 1 : 2;
				res += (dateTime.Year * 12 + dateTime.Month - 1) * 3;
			}
			else
			{
				// The January start and starting-year defaults make the branch use calendar years
				// when fiscal years are off.
				FirstMonthOfFY firstMonth = FirstMonthOfFY.January;
				bool useStarting = true;
				if (this.useFiscalYear)
				{
					Schedule schedule = this.ganttView.Schedule;
					firstMonth = schedule.FirstMonthOfFY;
					useStarting = schedule.UseStartingYearForFY;
				}

				// Quarters become year*4 plus the quarter index and half-years become year*2 plus
				// the half index; any other unit in this branch keeps just the year.
				res = GanttHelpers.GetFiscalYear(dateTime, firstMonth, useStarting);
				if (this.units == TimescaleUnits.Quarters)
					res = (res << 2) + GanttHelpers.GetFiscalQuarterIndex(dateTime, firstMonth);
				else if (this.units == TimescaleUnits.HalfYears)
					res = (res << 1) + GanttHelpers.GetFiscalHalfYearIndex(dateTime, firstMonth);
			}
			return res;
		}

		/// <summary>
		/// Converts a numeric value generated by the GetUnitIndex method 
		/// back to DateTime value according to the Units and UseFiscalYear settings.		
		/// </summary>
		internal DateTime GetLabelDate(int index)
		{
			if (this.units == TimescaleUnits.Months)
			{
				// This reverses the month numbering; for example, 24290 gives year 2024, month
				// 24290%12+1 = 3, day 1.
				return new DateTime(index / 12, index % 12 + 1, 1);
			}
			else if (this.units == TimescaleUnits.ThirdsOfMonths)
			{
				// For example, 72871 gives year 72871/36 = 2024, month 24290%12+1 = 3 and day
				// 1*10+1 = 11, which is the start of the second third of March 2024.
				return new DateTime(index / 36, index / 3 % 12 + 1, index % 3 * 10 + 1);
			}
			else
			{
				FirstMonthOfFY firstMonth = FirstMonthOfFY.January;
				bool useStarting = true;
				if (this.useFiscalYear)
				{
					Schedule schedule = this.ganttView.Schedule;
					firstMonth = schedule.FirstMonthOfFY;
					useStarting = schedule.UseStartingYearForFY;
				}
				
				switch (this.units)
				{
					case TimescaleUnits.Quarters:
						// The upper bits give the fiscal year and the low two bits pick the
						// quarter; for example, the low bits 2 give month offset 6 within the
						// fiscal year.
						return GanttHelpers.GetFiscalMonthStart(index >> 2, (index & 3) * 3, firstMonth, useStarting);
					case TimescaleUnits.HalfYears:
						return GanttHelpers.GetFiscalMonthStart(index >> 1, (index & 1) * 6, firstMonth, useStarting);
					case TimescaleUnits.Years:
						return GanttHelpers.GetFiscalMonthStart(index, 0, firstMonth, useStarting);
					default:
						// Units without a mapping here, such as days, get DateTime.MinValue.
						return DateTime.MinValue;
				}
			}
		}


		/// <summary>
		/// Converts the given range of Units into number of days.
		/// To match the range given in from - to the range end should be equal 
		/// to the range start + 1.
		/// </summary>		
		internal int GetDayCount(int from, int to)
		{
			// The range is half-open, so from is counted and to is not; for example, months 24290
			// to 24291 give the 31 days of March 2024.
			int days = 0;
			if (this.units == TimescaleUnits.Months)
			{
				for (; from < to; from++)
				{
					days += DateTime.DaysInMonth(from / 12, from % 12 + 1);
				}
				return days;
			}

			if (this.units == TimescaleUnits.ThirdsOfMonths)
			{
				for (; from < to; from++)
				{
					// The first two thirds are always 10 days, and the last third takes the rest
					// of the month; for example, the last third of February 2024 is 29-20 = 9
					// days.
					if (from % 3 == 2)
						days += DateTime.DaysInMonth(from / 36, from / 3 % 12 + 1) - 20;
					else
						days += 10;
				}
				return days;
			}

			FirstMonthOfFY firstMonth = FirstMonthOfFY.January;
			bool useStarting = true;
			if (this.useFiscalYear)
			{
				Schedule schedule = this.ganttView.Schedule;
				firstMonth = schedule.FirstMonthOfFY;
				useStarting = schedule.UseStartingYearForFY;
			}
			switch (this.units)
			{
				case TimescaleUnits.Quarters:
					for (; from < to; from++)
					{
						// The month offsets run 0–2, 3–5, 6–8 or 9–11 within the fiscal year, so
						// the quarter's three fiscal month lengths are summed.
						for (int i = (from & 3) * 3; i < (from & 3) * 3 + 3; i++)
							days += GanttHelpers.GetFiscalMonthLength(from >> 2, i, firstMonth, useStarting);
					}
					break;
				case TimescaleUnits.HalfYears:
					for (; from < to; from++)
					{
						// This works the same way as quarters, summing the six fiscal month
						// lengths of the half starting at offset 0 or 6.
						for (int i = (from & 1) * 6; i < (from & 1) * 6 + 6; i++)
							days += GanttHelpers.GetFiscalMonthLength(from >> 1, i, firstMonth, useStarting);
					}
					break;
				case TimescaleUnits.Years:
					for (; from < to; from++)
					{
						for (int i = 0; i < 12; i++)
							days += GanttHelpers.GetFiscalMonthLength(from, i, firstMonth, useStarting);
					}
					break;
			}
			// Units not handled by the switch leave the count at 0.
			return days;
		}

		/// <summary>
		/// Visible is applied before Units, Count and MinWidth, so their recalculation checks
		/// already see the new visibility.
		/// </summary>
		internal void ApplyValues(TierSettings element)
        {
			Visible = element.GetVisible();
			Units = element.GetUnits();
			Count = element.GetCount();
			MinWidth = element.GetMinWidth();
			UseFiscalYear = element.GetUseFiscalYear();
			Instant = element.GetInstant();
			Align = element.GetAlign(); 
			Format = element.GetFormat();
		}

		#endregion
	}
}

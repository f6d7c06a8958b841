using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.IO;
using System.Reflection;
using C1.Util.Licensing;
using C1.Web.UI.Controls.Licensing;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Localization;
using C1.Web.UI.Utils;

namespace C1.Web.UI.Controls.C1Calendar
{
	/// <summary>
	/// Displays a monthly calendar that can be navigated forwards and backwards, 
	/// in which the user may select one or more days that will cause a postback 
	/// or can fire a JavaScript handler.
	/// </summary>
	[ToolboxData("<{0}:C1Calendar runat=server width=\"230px\" height=\"180px\"></{0}:C1Calendar>")]
	[ToolboxBitmap(typeof(C1Calendar), "C1Calendar.png")]
	[Localizable(true)]
	[ParseChildren(true)]
	[PersistChildren(false)]
	[ControlValueProperty("DisplayDate")]
	[DefaultProperty("DisplayDate")]
	[Designer("C1.Web.UI.Design.C1CalendarDesigner, C1.Web.UI.Design" + AssemblyInfo.VersionMark)]
	[LicenseProvider()]
	[AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	[AspNetHostingPermission(System.Security.Permissions.SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
	public class C1Calendar : C1ThemeableControl, INamingContainer, IPostBackEventHandler, IPostBackDataHandler
	{
		#region Fields

		// Selected web schedule dates
		private C1DateCollection _selWebScheduleDates;
		// Selected dates
		private C1DateCollection _selDates;
		// Json serialization helper
		private JsonSerializableHelper _jsonSerializableImpl;
		// License state
		private bool _productLicensed;
		// Width and height saved before rendering
		private Unit _width;
		private Unit _height;
		// All the month views
		private ArrayList _monthViews = new ArrayList();

		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new C1Calendar.
		/// </summary>
		[C1Description("C1Calendar.Constructor")]
		public C1Calendar() : base(HtmlTextWriterTag.Div)
		{
			this.VerifyLicense();
			this._jsonSerializableImpl = new JsonSerializableHelper(this, this);
		}	

        /// <summary>
        ///  Creates a new instance of the C1Calendar control. 
        /// </summary>
        /// <param name="key">The key parameter of the C1Calendar class.</param>
        internal C1Calendar(string key) : base(HtmlTextWriterTag.Div)
		{
            // Licensing is checked against the calling assembly with the given key. The JSON
            // helper is not created on this path.
            LicenseInfo licInfo = ProviderInfo.Validate(typeof(C1Calendar), this, Assembly.GetCallingAssembly(), key);
            this._productLicensed = (licInfo.IsValid || licInfo.IsLocalHost);
        }

		internal virtual void VerifyLicense()
		{
			LicenseInfo licInfo = ProviderInfo.Validate(typeof(C1Calendar), this);
			this._productLicensed = (licInfo.IsValid || licInfo.IsLocalHost);
		}

		#endregion

		#region Properties (written in JavaScript)

		/// <summary>
		/// Gets the unique, hierarchically qualified identifier for the Control.
		/// </summary>
		[Json(true, true, "")]
		public override string UniqueID
		{
			get
			{
				return base.UniqueID;
			}
		}

		/// <summary>
		/// Gets or sets whether the Control is functioning.
		/// </summary>
		[Json(true, true, true)]
		[DefaultValue(true)]
		[Bindable(true)]
		[Themeable(false)]
		public override bool Enabled
		{
			get
			{
				return base.Enabled; 
			}
			set
			{
				base.Enabled = value; 
			}
		}

		/// <summary>
		/// Gets or sets whether the Control is functioning.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, true)]
		[Browsable(false)]
		public bool InternalEnabled
		{
			get
			{
				// This reports the effective enabled state, including parent controls. The empty
				// setter only lets the JSON loader assign the value without error.
				return base.IsEnabled;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the string value (in pixels or a percentage) to set the height of the Control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, "")]
		public string InternalHeight
		{
			get
			{
				// Empty units are sent as "" so the client treats them as unset. These values
				// exist only after Render has saved them.
				if (this._height.IsEmpty)
					return "";
				return this._height.ToString();
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the string value (in pixels or a percentage) to set the width of the Control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Json(true, true, "")]
		public string InternalWidth
		{
			get
			{
				if (this._width.IsEmpty)
					return "";
				return this._width.ToString();
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display days in the previous and/or next months.
		/// </summary>
		[NotifyParentProperty(true)]
		[C1Category("Category.Appearance")]
		[C1Description("C1Calendar.ShowOtherMonthDays")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		public bool ShowOtherMonthDays
		{
			get
			{
				object val = ViewState["ShowOtherMonthDays"];
				if (val == null)
					return true;
				return (bool)val;
			}
			set
			{
				ViewState["ShowOtherMonthDays"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the control in the popup window.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.PopupMode")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		public bool PopupMode
		{
			get
			{
				object val = ViewState["PopupMode"];
				if (val == null)
					return false;
				return (bool)val;
			}
			set
			{
				ViewState["PopupMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the custom format string to display dates in the tooltip.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Calendar.ToolTipDateFormat")]
		[DefaultValue("dddd, MMMM dd, yyyy")]
		[Json(true, true, "dddd, MMMM dd, yyyy")]
		[NotifyParentProperty(true)]
		public string ToolTipDateFormat
		{
			get
			{
				object val = ViewState["ToolTipDateFormat"];
				if (val == null)
					return "dddd, MMMM dd, yyyy";
				return (string)val;
			}
			set
			{
				// Null or empty falls back to the default format, so the tooltip format is never
				// empty.
				if (string.IsNullOrEmpty(value))
					value = "dddd, MMMM dd, yyyy";

				ViewState["ToolTipDateFormat"] = value;
			}

		}

		/// <summary>
		/// Gets or sets the number of rows for a day group table.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.DayRows")]
		[DefaultValue(6)]
		[Json(true, true, 6)]
		[NotifyParentProperty(true)]
		public int DayRows
		{
			get
			{
				object val = ViewState["DayRows"];
				if (val == null)
					return 6;
				return (int)val;
			}
			set
			{
				// A value of zero or less throws, because the day table needs at least one row.
				if (value <= 0)
					throw new ArgumentOutOfRangeException();
				ViewState["DayRows"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of columns for a day group table.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.DayColumns")]
		[DefaultValue(7)]
		[Json(true, true, 6)]
		[NotifyParentProperty(true)]
		public int DayColumns
		{
			get
			{
				object val = ViewState["DayColumns"];
				if (val == null)
					return 7;
				return (int)val;
			}
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException();
				ViewState["DayColumns"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to postback when the select day.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.AutoPostBackOnSelect")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		public bool AutoPostBackOnSelect
		{
			get
			{
				object val = ViewState["AutoPostBackOnSelect"];
				if (val == null)
					return false;
				return (bool)val;
			}
			set
			{
				ViewState["AutoPostBackOnSelect"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to postback when navigating.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.AutoPostBackOnNavigate")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		public bool AutoPostBackOnNavigate
		{
			get
			{
				object val = ViewState["AutoPostBackOnNavigate"];
				if (val == null)
					return false;
				return (bool)val;
			}
			set
			{
				ViewState["AutoPostBackOnNavigate"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the CultureInfo Object contains culture name
		/// , which determines the culture-specific format of the Year,
		/// month and day names.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.CultureInfo")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(CultureInfoConverter))]
		public CultureInfo CultureInfo
		{
			get
			{
				return (CultureInfo)ViewState["CultureInfo"];
			}
			set
            {
				// Neutral cultures are rejected because they cannot supply the date formatting
				// that UsedCulture needs.
				if (value != null && value.IsNeutralCulture)
				{
					throw new ArgumentException(C1Localizer.GetString("Neutral Culture is not supported for CultureInfo property."));
				}
				ViewState["CultureInfo"] = value;
			}
		}

		/// <summary>
		/// Gets the CultureInfo Object contains culture name
		/// , which determines the culture-specific format of the Year,
		/// month and day names.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1Calendar.UsedCulture")]
		public CultureInfo UsedCulture
		{
			get
			{
				CultureInfo userCulture = CultureInfo;

				// A null culture, or one with an empty name, falls back to the current thread
				// culture on each read.
				if (userCulture == null || userCulture.Name == "")
				{
					// use current thread culture.
					userCulture = CultureInfo.CurrentCulture;
				}
				return userCulture;
			} 
		}

		/// <summary>
		/// Gets or sets day format of the weekday name, 1 - display only the first letter in the day name, 2 - display abbreviate day name, 3 - display full day name.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.WeekDayFormat")]
		[DefaultValue(WeekDayFormat.FirstLetter)]
		[Json(true, true, WeekDayFormat.FirstLetter)]
		[NotifyParentProperty(true)]
		public WeekDayFormat WeekDayFormat
		{
			get
			{
				object val = ViewState["WeekDayFormat"];
				if (val == null)
					return WeekDayFormat.FirstLetter;
				return (WeekDayFormat)val;
			}
			set
			{
				ViewState["WeekDayFormat"] = value;
			}
		}

		/// <summary>
		/// Gets or sets day format of the month day, 1 - no padding,2 - two-digit day.
		/// </summary>
		[C1Category("Category.Behavior")]
		[C1Description("C1Calendar.MonthDayFormat")]
		[DefaultValue(MonthDayFormat.NoPadding)]
		[Json(true, true, MonthDayFormat.NoPadding)]
		[NotifyParentProperty(true)]
		public MonthDayFormat MonthDayFormat
		{
			get
			{
				object val = ViewState["MonthDayFormat"];
				if (val == null)
					return MonthDayFormat.NoPadding;
				return (MonthDayFormat)val;
			}
			set
			{
				ViewState["MonthDayFormat"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to display calendar title.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Calendar.ShowCalendarTitle")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		[NotifyParentProperty(true)]
		public bool ShowCalendarTitle
		{
			get
			{
				object val = ViewState["ShowCalendarTitle"];
				if (val == null)
					return true;
				return (bool)val;
			}
			set
			{
				ViewState["ShowCalendarTitle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the format of the calendar title.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Calendar.CalendarTitle")]
		[DefaultValue("{0:MMMM yyyy}")]
		[Json(true, true, "{0:MMMM yyyy}")]
		[NotifyParentProperty(true)]
		[TypeConverter("C1.Web.UI.Design.CalendarTitleConverter, C1.Web.UI.Design" + AssemblyInfo.VersionMark)]
		public string CalendarTitle
		{
			get
			{
				object val = ViewState["CalendarTitle"];
				if (val == null)
					return "{0:MMMM yyyy}";
				return (string)val;
			}
			set
			{
				ViewState["CalendarTitle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the format of the month view title.
		/// </summary>
		[C1Category("Category.Appearance")]
		[C1Description("C1Calendar.MonthViewTitle")]
		[DefaultValue("{0:MMMM yyyy}")]
		[Json(true, true, "{0:MMMM yyyy}")]
		[NotifyParentProperty(true)]
		[TypeConverter("C1.Web.UI.Design.MonthViewTitleConverter, C1.Web.UI.Design" + AssemblyInfo.VersionMark)]
		public string MonthViewTitle
		{
			get
			{
				object val = ViewState["MonthViewTitle"];
				if (val == null)
					return "{0:MMMM yyyy}";
				return (string)val;
			}
			set
			{
				ViewState["MonthViewTitle"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to display the month navigator.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.ShowMonthNavigator")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		[NotifyParentProperty(true)]
		public bool ShowMonthNavigator
		{
			get
			{
				object val = ViewState["ShowMonthNavigator"];
				if(val == null)
					return true;
				return (bool) val;
			}
			set
			{
				ViewState["ShowMonthNavigator"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether to allow displaying the current month and previous/next month.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.AllowQuickPick")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		[NotifyParentProperty(true)]
		public bool AllowQuickPick
		{
			get
			{
				object val = ViewState["AllowQuickPick"];
				if (val == null)
					return true;
				return (bool)val;
			}
			set
			{
				ViewState["AllowQuickPick"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the next button.
		/// (next month)
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.NextToolTip")]
		[DefaultValue("Next")]
		[Json(true, true, "Next")]
		[NotifyParentProperty(true)]
		public string NextToolTip
		{
			get
			{
				object val = ViewState["NextToolTip"];

				if (val == null)
					return "Next";

				return (string) val;
			}
			set
			{
				ViewState["NextToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the previous button.
		/// (previous month)
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.PrevToolTip")]
		[DefaultValue("Previous")]
		[Json(true, true, "Previous")]
		[NotifyParentProperty(true)]
		public string PrevToolTip
		{
			get
			{
				object val = ViewState["PrevToolTip"];

				if (val == null)
					return "Previous";

				return (string) val;
			}
			set
			{
				ViewState["PrevToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the quick next button.
		/// (quick next month)
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.QuickNextToolTip")]
		[DefaultValue("Quick Next")]
		[Json(true, true, "Quick Next")]
		[NotifyParentProperty(true)]
		public string QuickNextToolTip
		{
			get
			{
				object val = ViewState["QuickNextToolTip"];

				if (val == null)
					return "Quick Next";

				return (string) val;
			}
			set
			{
				ViewState["QuickNextToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the quick previous button.
		/// (quick previous month)
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.QuickPrevToolTip")]
		[DefaultValue("Quick Previous")]
		[Json(true, true, "Quick Previous")]
		[NotifyParentProperty(true)]
		public string QuickPrevToolTip
		{
			get
			{
				object val = ViewState["QuickPrevToolTip"];

				if (val == null)
					return "Quick Previous";

				return (string) val;
			}
			set
			{
				ViewState["QuickPrevToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of months to move forward or backward 
		/// when user clicks on the "Next" or "Previous" button.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.NavigationStep")]
		[DefaultValue(1)]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int NavigationStep
		{
			get
			{
				object val = ViewState["NavigationStep"];
				if (val == null)
					return 1;
				return (int)val;
			}
			set
			{
				// Steps below 1 throw, so navigation always moves at least one month.
				if (value < 1)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("NavigationStep value should be greater or equal to 1."));
				ViewState["NavigationStep"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of months to move forward or backward 
		/// when user clicks on the "Quick Next" or "Quick Previous" button.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.QuickNavigationStep")]
		[DefaultValue(3)]
		[Json(true, true, 3)]
		[NotifyParentProperty(true)]
		public int QuickNavigationStep
		{
			get
			{
				object val = ViewState["QuickNavigationStep"];
				if (val == null)
					return 3;
				return (int)val;
			}
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("NavigationStep value should be greater or equal to 1."));
				ViewState["QuickNavigationStep"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the JQuery UI effect is shown when user clicks on the "Next" or "Prev" button.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.NavigationEffect")]
		[DefaultValue(NavigationEffect.Auto)]
		[Json(true, true, NavigationEffect.Auto)]
		[NotifyParentProperty(true)]
		[Layout(LayoutType.Appearance)]
		public NavigationEffect NavigationEffect
		{
			get
			{
				object val = ViewState["NavigationEffect"];
				if (val == null)
					return NavigationEffect.Auto;
				return (NavigationEffect)val;
			}
			set
			{
				ViewState["NavigationEffect"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the speed of the navigation effect animation.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.Duration")]
		[DefaultValue(350)]
		[Json(true, true, 350)]
		[NotifyParentProperty(true)]
		[Layout(LayoutType.Appearance)]
		public int Duration
		{
			get
			{
				if (this.ViewState["Duration"] != null)
				{
					return (int)this.ViewState["Duration"];
				}
				return 350;
			}
			set
			{
				// Values below 1 are dropped without an error, and the previous duration stays in
				// effect.
				if (value < 1)
				{
					return;
				}
				this.ViewState["Duration"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Easing function that controls how the animation proceeds.
		/// </summary>
		[C1Category("Category.Navigation")]
		[C1Description("C1Calendar.Easing")]
		[DefaultValue(Easing.Swing)]
		[Json(true, true, Easing.Swing)]
		[NotifyParentProperty(true)]
		[Layout(LayoutType.Appearance)]
		public Easing Easing
		{
			get
			{
				if (this.ViewState["Easing"] != null)
				{
					return (Easing)this.ViewState["Easing"];
				}
				return Easing.Swing;
			}
			set
			{
				this.ViewState["Easing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display previous/next month navigation buttons beside calendar.
		/// </summary>
		[C1Category("Category.Preview")]
		[C1Description("C1Calendar.AllowPreview")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		public bool AllowPreview
		{
			get
			{
				object val = ViewState["AllowPreview"];
				if (val == null)
					return false;
				return (bool)val;
			}
			set
			{
				ViewState["AllowPreview"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the previous preview button.
		/// </summary>
		[C1Category("Category.Preview")]
		[C1Description("C1Calendar.PrevPreviewToolTip")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		public string PrevPreviewToolTip
		{
			get
			{
				object val = ViewState["PrevPreviewToolTip"];

				if (val == null)
					return "";

				return (string) val;
			}
			set
			{
				ViewState["PrevPreviewToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip of the next preview button.
		/// </summary>
		[C1Category("Category.Preview")]
		[C1Description("C1Calendar.NextPreviewToolTip")]
		[DefaultValue("")]
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		public string NextPreviewToolTip
		{
			get
			{
				object val = ViewState["NextPreviewToolTip"];

				if (val == null)
					return "";

				return (string) val;
			}
			set
			{
				ViewState["NextPreviewToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a System.DayOfWeek value representing the first day of the week.
		/// </summary>
		[C1Category("Category.Dates")]
		[C1Description("C1Calendar.FirstDayOfWeek")]
		[DefaultValue(DayOfWeek.Sunday)]
		[Json(true, true, DayOfWeek.Sunday)]
		[NotifyParentProperty(true)]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				object val = ViewState["FirstDayOfWeek"];

				if (val == null)
					return UsedCulture.DateTimeFormat.FirstDayOfWeek;

				return (DayOfWeek) val;
			}
			set
			{
				ViewState["FirstDayOfWeek"] = value;
			}
		}

		/// <summary>
		/// Gets an object of the disabled dates collection.
		/// </summary>
		[C1Category("Category.Dates")]
		[C1Description("C1Calendar.DisabledDates")]
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Json(true, true, null)]
		public C1DateCollection DisabledDates
		{
			get
			{
				if (this._disabledDates == null)
				{
					this._disabledDates = new C1DateCollection();
				}
				return this._disabledDates;
			}
		}
		C1DateCollection _disabledDates;

		/// <summary>
		/// Gets or sets the maximum allowable date.
		/// </summary>
		[Json(true, true, (string)null)]
		[C1Description("C1Calendar.MaxDate")]
		[C1Category("Category.Dates")]
		[DefaultValue(typeof(DateTime), "12/31/2099")]
		public DateTime MaxDate
		{
			get
			{
				object val = ViewState["MaxDate"];
				if(val == null)
				{
					val = new DateTime(2099, 12, 31);
					// The default is written back into ViewState on first read, so reading the
					// property marks it as set.
					ViewState["MaxDate"] = val;
				}
					
				return (DateTime)val;
			}
			set
			{
				DateTime min = MinDate;
				
				// A MaxDate that is not later than the current MinDate is silently ignored. When
				// both limits move past each other, set them in an order that keeps Min < Max at
				// every step.
				if(value <= min)
					return;
					
				ViewState["MaxDate"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the minimum allowable date.
		/// </summary>
		[Json(true, true, (string)null)]
		[C1Description("C1Calendar.MinDate")]
		[C1Category("Category.Dates")]
		[DefaultValue(typeof(DateTime), "1/1/1900")]
		public DateTime MinDate
		{
			get
			{
				object val = ViewState["MinDate"];
				if(val == null)
				{
					val = new DateTime(1900, 1, 1);
					ViewState["MinDate"] = val;
				}
					
				return (DateTime)val;
			}
			set
			{
				DateTime max = MaxDate;
				
				// A MinDate that is not earlier than the current MaxDate is silently ignored, for
				// the same ordering reason as MaxDate.
				if(value >= max)
					return;
				
				ViewState["MinDate"] = value;
			}
		}

		/// <summary>
		/// Gets an object of the custom days collection used to format such as BackColor, ForeColor, CssClass.
		/// </summary>
		[Json(true, true, null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[C1Category("Category.Templates")]
		[C1Description("C1Calendar.CustomDays")]
		public C1CalendarDayCollection CustomDays
		{
			get
			{
				if (this._customDays == null)
				{
					this._customDays = new C1CalendarDayCollection(this);
				}
				return this._customDays;
			}
		} C1CalendarDayCollection _customDays;
		
		/// <summary>
		/// Gets an object of template object to render day.
		/// </summary>
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[C1Category("Category.Templates")]
		[C1Description("C1Calendar.DayTemplates")]
		public C1CalendarDayTemplateCollection DayTemplates
		{
			get
			{
				if (this._templates == null)
				{
					this._templates = new C1CalendarDayTemplateCollection();
				}
				return this._templates;
			}
		}
		C1CalendarDayTemplateCollection _templates;

		/// <summary>
		/// Gets or sets a template object to render calendar header.
		/// </summary>
		[C1Category("Category.Templates")]
		[C1Description("C1Calendar.HeaderTemplate")]
		[DefaultValue(null)]
		[TemplateContainer(typeof(C1CalendarTemplateContainer))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		public ITemplate HeaderTemplate
		{
			get
			{
				return this._headerTemplate;
			}
			set
			{
				this._headerTemplate = value;
			}
		}
		ITemplate _headerTemplate;

		[Json(true, true, "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string HeaderTemplateStr
		{
			get
			{
				return GetTemplateString("HeaderTemplateContainer");
			}
		}

		/// <summary>
		/// Gets or sets a template object to render calendar footter.
		/// </summary>
		[C1Category("Category.Templates")]
		[C1Description("C1Calendar.FooterTemplate")]
		[DefaultValue(null)]
		[TemplateContainer(typeof(C1CalendarTemplateContainer))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		public ITemplate FooterTemplate
		{
			get
			{
				return this._footerTemplate;
			}
			set
			{
				this._footerTemplate = value;
			}
		}
		ITemplate _footerTemplate;

		[Json(true, true, "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string FooterTemplateStr
		{
			get
			{
				return GetTemplateString("FooterTemplateContainer");
			}
		}

		/// <summary>
		/// Gets or sets the the date to display in the calendar.
		/// </summary>
		[Bindable(true, BindingDirection.TwoWay)]
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.DisplayDate")]
		[DefaultValue(typeof(DateTime), "1/1/1900")]
		[NotifyParentProperty(true)]
		[Json(true, true, (string)null)]
		public DateTime DisplayDate
		{
			get
			{
				// In design mode an unset DisplayDate reads as 1900-01-01, the same value as the
				// designer default, so the property is not persisted. At run time it reads as
				// today.
				DateTime now = this.DesignMode ? new DateTime(1900, 1, 1) : DateTime.Today;
				object val = ViewState["DisplayDate"];
				if (val == null)
					return now;
				return (DateTime)val;
			}
			set
			{
				// The old value is read before the write so DisplayDateChanged fires only on a
				// real change. Setting the same date again raises nothing.
				DateTime old = DisplayDate;
				ViewState["DisplayDate"] = value;

				if (!(old == value))
				{
					OnDisplayDateChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of month groups displayed horizontally.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.MonthCols")]
		[DefaultValue(1)]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int MonthCols
		{
			get
			{
				object val = ViewState["MonthCols"];
				if (val == null)
					return 1;
				return (int)val;
			}
			set
			{
				// At least one month column is required. IsSingleMonth and the width split both
				// depend on it.
				if (value < 1)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("MonthCol should be greater or equal to 1."));
				ViewState["MonthCols"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of month groups displayed vertically.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.MonthRows")]
		[DefaultValue(1)]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int MonthRows
		{
			get
			{
				object val = ViewState["MonthRows"];
				if (val == null)
					return 1;
				return (int)val;
			}
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("MonthRows should be greater or equal to 1."));
				ViewState["MonthRows"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the padding of monthview.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.MonthViewSpacing")]
		[DefaultValue(0)]
		[Json(true, true, 0)]
		[NotifyParentProperty(true)]
		public int MonthViewSpacing
		{
			get
			{
				object val = ViewState["MonthViewSpacing"];
				if (val == null)
					return 0;
				return (int)val;
			}
			set
			{
				// Negative spacing throws because it becomes the month-group cell padding.
				if (value < 0)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("Spacing should be greater or equal to 0."));
				ViewState["MonthViewSpacing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the week days.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.ShowWeekDays")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		public bool ShowWeekDays
		{
			get
			{
				object val = ViewState["ShowWeekDays"];
				if (val == null)
					return true;
				return (bool) val;
			}
			set
			{
				ViewState["ShowWeekDays"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the week number.
		/// </summary>
		[C1Category("Category.MonthView")]
		[C1Description("C1Calendar.ShowWeekNumbers")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		public bool ShowWeekNumbers
		{
			get
			{
				object val = ViewState["ShowWeekNumbers"];
				if (val == null)
					return false;
				return (bool) val;
			}
			set
			{
				ViewState["ShowWeekNumbers"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the kind of selecting an object is permitted.
		/// </summary>
		[C1Category("Category.Selection")]
		[C1Description("C1Calendar.SelectionMode")]
		[DefaultValue(SelectionMode.Day)]
		[Json(true, true, SelectionMode.Day)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1FlagsEnumUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		public SelectionMode SelectionMode
		{
			get
			{
				object val = ViewState["SelectionMode"];
				if (val == null)
					return SelectionMode.Day;
				return (SelectionMode)val;
			}
			set
			{
				ViewState["SelectionMode"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the date of a selected day.
		/// </summary>
		[Bindable(true, BindingDirection.TwoWay)]
		[C1Category("Category.Selection")]
		[C1Description("C1Calendar.SelectedDate")]
		[DefaultValue(typeof(DateTime), "1900/1/1")]
		public DateTime SelectedDate
		{
			get
			{
				// get from webschedule first
				try {
					// A linked schedule control takes precedence. Its CalendarInfo.FirstDate is
					// read through reflection so this assembly needs no reference to the schedule
					// type. Any failure falls through to the local selection.
					Control webControl = this.GetWebSchedule();
					if (webControl != null)
					{
						Type t = webControl.GetType();
						PropertyInfo calendarInfo = t.GetProperty("CalendarInfo");
						if (calendarInfo != null)
						{
							object tmp = calendarInfo.GetValue(webControl, null);
							t = tmp.GetType();
							PropertyInfo firstDate = t.GetProperty("FirstDate");
							if (firstDate != null && firstDate.GetValue(tmp, null) is DateTime)
							{
								return (DateTime)firstDate.GetValue(tmp, null);
							}
						}
					}
				}
				catch
				{
					// cannot get FirstDate from WebSchedule
				}

				// get from selected dates
				if (this.SelectedDates.Count == 0)
				{
					// Returned when nothing is selected. It matches the designer default and the
					// sentinel checked by the setter.
					return new DateTime(1900,1,1);
				}

				return this.SelectedDates[0].Date;
			}
			set
			{
				this.SelectedDates.Clear();
				// Assigning 1900-01-01 clears the selection and adds nothing, because the getter
				// uses that date to mean "none selected".
				if (value != new DateTime(1900, 1, 1))
					this.SelectedDates.Add(value);
			}
		}
		
		/// <summary>
		/// Gets an object of the selected dates collection.
		/// </summary>
		[Json(true, true, null)]
		[C1Category("Category.Selection")]
		[C1Description("C1Calendar.SelectedDates")]
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public C1DateCollection SelectedDates
		{
			get
			{
				// get from webschedule first
				try {
					Control webControl = this.GetWebSchedule();
					if (webControl != null)
					{
						Type t = webControl.GetType();
						PropertyInfo calendarInfo = t.GetProperty("CalendarInfo");
						if (calendarInfo != null)
						{
							object tmp = calendarInfo.GetValue(webControl, null);
							t = tmp.GetType();
							PropertyInfo firstDate = t.GetProperty("FirstDate");
							if (firstDate != null && firstDate.GetValue(tmp, null) is DateTime)
							{
								// The schedule-backed collection is rebuilt on every read, so it
								// always holds exactly one date. Changes made to it by callers are
								// lost on the next read and never reach the schedule.
								if (_selWebScheduleDates == null)
								{
									_selWebScheduleDates = new C1DateCollection();
								}
								_selWebScheduleDates.Clear();
								_selWebScheduleDates.Add((DateTime)firstDate.GetValue(tmp, null));
								return _selWebScheduleDates;
							}
						}
					}
				}
				catch
				{
					// cannot get FirstDate from WebSchedule
				}

				// get from selected dates
				if (this._selDates == null)
				{
					this._selDates = new C1DateCollection();
				}
				return this._selDates;
			}
		}

		/// <summary>
		/// Gets the DayNames.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, null)]
		public ArrayList DayNames
		{
			get
			{
				ArrayList names = new ArrayList();

				DateTimeFormatInfo format = this.UsedCulture.DateTimeFormat;

				// The names are indexed by DayOfWeek, Sunday = 0, whatever FirstDayOfWeek is. The
				// client is left to rotate them.
				for (int i = 0; i < 7; i++)
				{
					DayOfWeek day = (DayOfWeek)i;
					names.Add(String.Format("{0}", format.GetDayName(day)));
				}

				return names;
			}
		}

		/// <summary>
		/// Gets the abbreviated DayNames.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, null)]
		public ArrayList AbbreviatedDayNames
		{
			get
			{
				ArrayList names = new ArrayList();

				DateTimeFormatInfo format = this.UsedCulture.DateTimeFormat;

				for (int i = 0; i < 7; i++)
				{
					DayOfWeek day = (DayOfWeek)i;
					names.Add(String.Format("{0}", format.GetAbbreviatedDayName(day)));
				}

				return names;
			}
		}

		/// <summary>
		/// Gets the MonthNames.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, null)]
		public ArrayList MonthNames
		{
			get
			{
				ArrayList names = new ArrayList();

				DateTimeFormatInfo format = this.UsedCulture.DateTimeFormat;

				// GetMonthName is 1-based, so index 0 holds January.
				for (int i = 0; i < 12; i++)
				{
					names.Add(String.Format("{0}", format.GetMonthName(i + 1)));
				}

				return names;
			}
		}

		/// <summary>
		/// Gets or sets the LastSelDate.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Json(true, true, null)]
		public DateTime LastSelDate
		{
			get
			{
				object val = ViewState["LastSelDate"];
				if (val == null)
					val = new DateTime(1900, 1, 1);
				return (DateTime) val;
			}
			set
			{
				ViewState["LastSelDate"] = value;
			}
		}

		/// <summary>
		/// Gets or sets reference id to MisaVia Control.
		/// </summary>
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.MisaViaEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		public string WebSchedule
		{
			get
			{
				object val = ViewState["WebSchedule"];
				if (val == null)
					return "";
				return (string) val;
			}
			set
			{
				ViewState["WebSchedule"] = value;
			}
		}

		[Json(true, true, "")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string WebScheduleClientObjID
		{
			get
			{
				string val = this.WebSchedule;
				if (!string.IsNullOrEmpty(val))
				{
					// get MisaVia control
					Control webControl = this.GetWebSchedule();
					if (webControl != null)
					{
						val = webControl.ClientID;
						Type t = webControl.GetType();
						// get ClientObjectID from MisaVia control.
						PropertyInfo clientObjectID = t.GetProperty("ClientObjectID");
						if (clientObjectID != null)
						{
							val = (string)clientObjectID.GetValue(webControl, null);
						}
							
					}
					else
					{
						val = "";
					}
				}
				return val;
			}
		}

		private Control GetWebSchedule()
		{
			string val = this.WebSchedule;
			if (string.IsNullOrEmpty(val))
			{
				return null;
			}

			return InternalResolveControlByID(val, this.Page, NamingContainer);
		}

		internal static Control InternalResolveControlByID(string id, Page page, Control namingContainer)
		{
			// The lookup tries the page, then the naming container, then a full depth-first walk
			// of the page tree. The walk lets an ID be found inside other naming containers such
			// as user controls, where FindControl does not reach. The first match wins.
			Control co = page != null ? page.FindControl(id) : null;
			if (co == null && namingContainer != null)
			{
				co = namingContainer.FindControl(id);
			}
			if (co == null && page != null)
			{
				ControlCollection col = page.Controls;
				co = InternalFindControlByID(col, id);
			}

			return co;
		}

		private static Control InternalFindControlByID(ControlCollection col, string id)
		{
			if (col != null)
			{
				for (int i = 0; i < col.Count; i++)
				{
					Control c = col[i];
					if (c.ID == id)
					{
						return c;
					}
					else
					{
						Control o = null;
						// Both branches recurse into Controls. The UserControl cast does not
						// change what is searched.
						if (c is UserControl)
						{
							o = InternalFindControlByID(((UserControl)c).Controls, id);
						}
						else
						{
							o = InternalFindControlByID(c.Controls, id);
						}
						if (o != null)
						{
							return o;
						}
					}
				}
			}
			return null;
		}
		#endregion Properties (written in JavaScript)

		#region Embedded Visual Style

		/// <summary>
		/// Gets names of all embedded visual styles.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				return new string[]{ "ArcticFox", "Office2007Black", "Office2007Blue", "Office2007Silver", "Vista" };
			}
		}
		#endregion


		#region ICallbackEventHandler Members
		/// <summary>
		/// GetScriptDescriptors
		/// </summary>
		/// <returns></returns>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<ScriptDescriptor> descriptors = base.GetScriptDescriptors();
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("C1.Web.UI.Controls.C1Calendar.C1Calendar", this.ClientID);
      
			descriptors.Add(descriptor);

			return descriptors;
		}
#endregion

		#region IScriptControl Members

			/// <summary>
			/// GetScriptReferences
			/// </summary>
		/// <returns></returns>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();

			ScriptReference reference1 = new ScriptReference("C1.Web.UI.Controls.C1Calendar.Resources.C1CalendarClient.js", "C1.Web.UI.Controls" + AssemblyInfo.VersionMark);
			reference1.NotifyScriptLoaded = true;
			references.Add(reference1);
			return references;
		}

		#endregion

		#region Callback methods
		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			switch (eventArgument)
			{
				// Only the "Select" argument is handled. Any other postback argument is ignored.
				case "Select":
					this.OnSelectedDatesChanged(EventArgs.Empty);
					break;
			}
		}

		internal void LoadClientData(Hashtable data)
		{
			// process SelectedDates
			object val = data["SelectedDates"];
			if (val != null)
			{
				ArrayList arr = val as ArrayList;
				if (arr != null)
				{
					// The selection is replaced, not merged. An empty posted array clears it.
					SelectedDates.Clear();
					for (int i = 0; i < arr.Count; i ++)
					{
						Hashtable dateHash = (Hashtable)arr[i];
						// Each posted entry must be a hashtable whose "Date" holds a DateTime. Any
						// other shape throws.
						SelectedDates.Add((DateTime)dateHash["Date"]);
					}
				}
			}

			// process DisplayDate
			val = data["DisplayDate"];
			if (val != null)
			{
				// This goes through the DisplayDate setter, so DisplayDateChanged fires during
				// post-data loading whenever the client has navigated.
				this.DisplayDate = (DateTime)val;
			}

			// process LastSelDate
			val = data["LastSelDate"];
			if (val != null)
			{
				this.LastSelDate = (DateTime)val;
			}
		}

		#endregion

		#region IPostBackDataHandler Members

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool flag = false;
			// The posted JSON field overwrites selection and display date on every postback. The
			// method returns false, so RaisePostDataChangedEvent is never requested from here.
			Hashtable data = this._jsonSerializableImpl.GetJsonData(postCollection);

			this.LoadClientData(data);

			return flag;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			Console.WriteLine("RaisePostDataChangedEvent");
		}

		#endregion

		#region Events


		/// <summary>
		/// Occurs when a new set of dates has been selected.
		/// </summary>
		[C1Description("C1Calendar.SelectedDatesChanged")]
		public event EventHandler SelectedDatesChanged;

		/// <summary>
		/// Raises the C1.Web.UI.Controls.C1Calendar.SelectedDatesChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		public void OnSelectedDatesChanged(EventArgs e)
		{
			if (SelectedDatesChanged != null)
				SelectedDatesChanged(this, e);
		}

		/// <summary>
		/// Occurs when a new display date has been selected.
		/// </summary>
		[C1Description("C1Calendar.DisplayDateChanged")]
		public event EventHandler DisplayDateChanged;

		/// <summary>
		/// Raises the C1.Web.UI.Controls.C1Calendar.DisplayDateChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		public void OnDisplayDateChanged(EventArgs e)
		{
			if (DisplayDateChanged != null)
				DisplayDateChanged(this, e);
		}
		#endregion Events

		#region Client-Side Event Handling

		/// <summary>
		/// Gets or sets the client OnSelectedDatesChanged event.
		/// </summary>
		[Json(true, true, "")]
		[Layout(LayoutType.Appearance)]
		[C1Description("C1Calendar.ClientOnSelectedDatesChanged")]
		[DefaultValue("")]
		[Bindable(false)]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnSelectedDatesChanged
		{
			get
			{
				if (this.ViewState["ClientOnSelectedDatesChanged"] == null)
					return string.Empty;
				return (string)this.ViewState["ClientOnSelectedDatesChanged"];
			}
			set
			{
				// An empty string is stored as null, so clearing the handler removes the ViewState
				// entry.
				this.ViewState["ClientOnSelectedDatesChanged"] = value == string.Empty ? null : value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating the client side onBeforePopup event is fired.
		/// </summary>
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Calendar.ClientOnBeforePopup")]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnBeforePopup
		{
			get
			{
				object val = ViewState["ClientOnBeforePopup"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				ViewState["ClientOnBeforePopup"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating the client side onAfterPopup event is fired.
		/// </summary>
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Calendar.ClientOnAfterPopup")]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnAfterPopup
		{
			get
			{
				object val = ViewState["ClientOnAfterPopup"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				ViewState["ClientOnAfterPopup"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating the client side onBeforeClose event is fired.
		/// </summary>
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Calendar.ClientOnBeforeClose")]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnBeforeClose
		{
			get
			{
				object val = ViewState["ClientOnBeforeClose"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				ViewState["ClientOnBeforeClose"] = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating the client side onAfterClose event is fired.
		/// </summary>
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Calendar.ClientOnAfterClose")]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnAfterClose
		{
			get
			{
				object val = ViewState["ClientOnAfterClose"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				ViewState["ClientOnAfterClose"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the client side onSelChange is fired.
		/// </summary>
		[Json(true, true, "")]
		[NotifyParentProperty(true)]
		[C1Description("C1Calendar.ClientOnSelChange")]
		[DefaultValue("")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design" + AssemblyInfo.VersionMark, typeof(UITypeEditor))]
		[C1Category("Category.ClientSideEvents")]
		public string ClientOnSelChange
		{
			get
			{
				object val = ViewState["ClientOnSelChange"];
				if (val == null)
					return "";
				return (string)val;
			}
			set
			{
				ViewState["ClientOnSelChange"] = value;
			}
		}
		#endregion Client-Side Event Handling

		#region Overrides

		/// <summary>
		/// OnPreRender
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			LicCheck.OnPreRenderCheckLicense(this._productLicensed, this.Page, this);
			base.OnPreRender(e);

			if (!IsDesignMode)
			{
				this.ThemeHelper.RegisterRunTimeVisualStyle();
				this.CurrentScriptManager.RegisterScriptControl(this);
				if (this.Page != null)
				{
					// Registering for both raise-event and post data lets the client state be
					// loaded on every postback, even when the calendar was not the postback
					// source.
					this.Page.RegisterRequiresRaiseEvent(this);
					this.Page.RegisterRequiresPostBack(this);
				}
			}
		}

		/// <summary>
		/// RenderContents
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
			base.RenderContents(writer);

			if (IsDesignMode)
			{
				this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
			}
		}
		
		/// <summary>
		/// OnRender
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			if (!this.DesignMode)
			{
				if (!Visible) 
					return;
			}

			if (this.Page != null)
			{
				this.Page.VerifyRenderingInServerForm(this);
			}

			LicCheck.RenderLicenseWebComment(writer, IsDesignMode);

			// Child controls must exist before Width and Height change below, because the layout
			// table copies them when it is created.
			this.EnsureChildControls();

			// In popup mode the calendar is hidden at first and shown only by client script.
			if (!this.DesignMode)
			  if (PopupMode)
				  writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

			// change Height and Width
			this._width = this.Width;
			this._height = this.Height;
			// set Height to emplty
			if (!this.DesignMode)
			{
                // Height is cleared on the outer element at run time. The layout table already
                // took the original Height when the child controls were built.
                this.Height = Unit.Empty;
			}

			// save css class
			string cssClass = this.CssClass;
			// if theme is not None, add theme prefix.
			this.CssClass = GetControlCssClass();
			
			// The themed class is applied only for this render call and then restored, so
			// ViewState and later readers keep the user's CssClass.
			base.Render(writer);

			// restore css class.
			this.CssClass = cssClass;

			if (!this.IsDesignMode)
			{
				// The JSON field is written after base rendering so that it holds the saved size
				// and the templates rendered above.
				this._jsonSerializableImpl.RenderJsonDataField(writer);

				// ignore in callback.
				if ((this.Page != null) && (!this.Page.IsCallback))
				{
					this.CurrentScriptManager.RegisterScriptDescriptors(this);
				}
			}
		}

		/// <summary>
		/// CreateChildControls
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clearing first keeps a repeated call from creating duplicate child trees and IDs.
			this.Controls.Clear();
			Panel o = new Panel();
			Panel i = new Panel();
			Panel c = new Panel();

			o.CssClass = "C1calOuter";
			i.CssClass = "C1calInner";
			c.CssClass = "C1calContent";
			c.ID = "Container";

			o.Controls.Add(i);
			i.Controls.Add(c);
			c.Controls.Add(this.CreatCalendarTable());

			this.Controls.Add(o);
		}
		#endregion Overrides

		#region Methods for generating Child Controls

		internal WebControl CreatePreviewButton(string id, string tooltip)
		{
			HyperLink link = new HyperLink();
			// The client ID prefix lets the script find each button by a predictable element ID.
			link.ID = this.ClientID + "_" + id;
			link.CssClass = "C1Link";
			link.ToolTip = tooltip;
			link.NavigateUrl = "javascript:void(0);";
			link.Attributes["onclick"] = "return false;";
			// A non-breaking space keeps the empty link from collapsing, so its background image
			// stays clickable.
			link.Controls.Add(new LiteralControl("&#160;"));
			return link;
		}

		internal Table CreatCalendarTable()
		{
			//----------
			// the main layout table
			
			Table LayoutTable = new Table();
			LayoutTable.ID = "Layout";
			LayoutTable.CssClass = "C1ControlLayout";

			LayoutTable.CellPadding = 0;
			LayoutTable.CellSpacing = 0;

			LayoutTable.Width = this.Width;
			LayoutTable.Height = this.Height;

			if (!IsEnabled)
				LayoutTable.Enabled = false;
				

			TableRow row;
			TableCell cell;
			//----------
			// nav bar
			if(ShowCalendarTitle)
			{
				row = new TableRow();
				LayoutTable.Rows.Add(row);

				cell = new TableCell();
				// A span of 3 matches the preview row, which has three cells: previous button,
				// calendar and next button.
				cell.ColumnSpan = 3;
				cell.CssClass = "C1NavBar";
				cell.Controls.Add(CreateNavTable());
				row.Cells.Add(cell);
			}
			
			//----------
			// Header
			if(this.HeaderTemplate != null)
			{
				C1CalendarTemplateContainer start = new C1CalendarTemplateContainer();
				start.ID = "HeaderTemplateContainer";

				HeaderTemplate.InstantiateIn(start);
				TableRow startrow = new TableRow();
				TableCell startcell = new TableCell();
				startcell.ID = "Header";
				startcell.ColumnSpan = 3;
				startcell.CssClass = "C1Header";
				startcell.Controls.Add(start);
				startrow.Cells.Add(startcell);
				LayoutTable.Rows.Add(startrow);
			}
			
			//----------
			// main table
			
			row = new TableRow();
			LayoutTable.Rows.Add(row);

			TableCell mainCell = new TableCell();
			mainCell.CssClass = "C1CalendarArea";
			mainCell.Controls.Add(this.CreateMonthGroupTable());

			if(this.AllowPreview)
			{
				//calendar cell with previous and next month buttons outside it
				TableCell previewPrevCell = new TableCell();
				previewPrevCell.CssClass = "PrevPreviewButton";
				previewPrevCell.Controls.Add(CreatePreviewButton("PrevPreview", PrevPreviewToolTip));

				TableCell previewNextCell = new TableCell();
				previewNextCell.CssClass = "NextPreviewButton";
				previewNextCell.Controls.Add(CreatePreviewButton("NextPreview", NextPreviewToolTip));
				
				row.Cells.Add(previewPrevCell);
				row.Cells.Add(mainCell);
				row.Cells.Add(previewNextCell);
			}
			else
			{
				//only calendar
				mainCell.ColumnSpan = 3;
				row.Cells.Add(mainCell);
			}

			//----------
			// Footer
			if (this.FooterTemplate != null)
			{
				C1CalendarTemplateContainer footerTemplateContainer = new C1CalendarTemplateContainer();
				footerTemplateContainer.ID = "FooterTemplateContainer";

				FooterTemplate.InstantiateIn(footerTemplateContainer);

				TableRow footerRow = new TableRow();
				TableCell footerCell = new TableCell();
				footerCell.ID = "Footer";
				footerCell.ColumnSpan = 3;
				footerCell.CssClass = "C1Footer";
				footerCell.Controls.Add(footerTemplateContainer);
				footerRow.Cells.Add(footerCell);

				LayoutTable.Rows.Add(footerRow);
			}
			return LayoutTable;
		}

		internal Table CreateMonthGroupTable()
		{
			//----------
			// Table structure:
			//
			// <table>  LayoutTable
			//	<tr>
			//	 <td class="MonthGroup">
			// 
			//		<table>  MonthGroup
			//		  <tr> groupRow
			//			<td>
			//			  <x:MonthView />
			//			</td>
			//			<td>
			//			  <x:MonthView />
			//			</td>
			//		  </tr>
			//		  <tr> groupRow
			//			<td>
			//			  <x:MonthView />
			//			</td>
			//			<td>
			//			  <x:MonthView />
			//			</td>
			//		  </tr>
			//		</table>	MonthGroup
			//
			//	 </td>
			//	</tr>
			// </table>  LayoutTable


			//----------
			// MonthGroup
			
			Table MonthGroupTable = new Table();
			MonthGroupTable.ID = "MonthGroup";
			MonthGroupTable.CssClass = "C1MonthGroup";

			MonthGroupTable.CellPadding = this.MonthViewSpacing;
			MonthGroupTable.CellSpacing = 0;

			// IE will assign additional padding if "cellspacing" is set
			// to prevent it we are using "border-collapse" property
			
			MonthGroupTable.Style.Add(HtmlTextWriterStyle.BorderCollapse, "collapse");


			// Each cell gets an equal share of the group. For example, 3 columns give 33.33% width
			// each, and 2 rows give 50.00% height each. The invariant culture keeps the decimal
			// point a dot.
			float f1 = 100f / this.MonthCols,
				f2 = 100f / this.MonthRows;
			string width = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}%", f1);
			string height = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}%", f2);

			DateTime dateTmp = this.GetDisplayDate();
			
			for (int r = 0; r < this.MonthRows; r ++)
			{
				TableRow row = new TableRow();
				MonthGroupTable.Rows.Add(row);

				for (int c = 0; c < this.MonthCols; c ++)
				{
					TableCell cell = new TableCell();
					cell.Style.Add(HtmlTextWriterStyle.Height, height);
					cell.Style.Add(HtmlTextWriterStyle.Width, width);
					// MonthView
					C1MonthView view = new C1MonthView(this, dateTmp);
					cell.Controls.Add(view);

					row.Cells.Add(cell);

					// Month views run left to right, then top to bottom, one month apart from the
					// display date. A 2x2 grid starting in January shows January to April.
					dateTmp = dateTmp.AddMonths(1);
				}

				// Top alignment is added only for multi-month grids, so months of different
				// heights line up at the top.
				if (! this.IsSingleMonth())
				{
					row.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
				}
			}


			return MonthGroupTable;
		}

		internal WebControl CreateNavButton(string id, string tooltip)
		{
			HyperLink link = new HyperLink();
			link.ID = this.ClientID + "_" + id;
			link.CssClass = "C1Link";
			link.ToolTip = tooltip;
			link.NavigateUrl = "javascript:void(0);";
			link.Attributes["onclick"] = "return false;";
			link.Text = "&#160;";
			return link;
		}

		internal Table CreateNavTable()
		{
			// The group title uses the resolved display date, so an unset date titles the grid
			// with today's month.
			return this.CreateNavTable(true, this.GetDisplayDate());
		}

		internal Table CreateNavTable(bool group, DateTime monthDate)
		{
			Table t = new Table();
			t.ID = "NavTable";
			t.CssClass = "C1NavTable";

			t.CellSpacing = 0;
			t.CellPadding = 0;

			TableRow r1 = new TableRow();
			TableCell quickPrevious = new TableCell(),
									prevCell = new TableCell(),
									titleCell = new TableCell(),
									nextCell = new TableCell(),
									quickNext = new TableCell();

			quickPrevious.CssClass = "QuickPrevious";
			prevCell.CssClass = "Previous";
			titleCell.CssClass = group ? "GroupTitle" : "GroupTitle MonthTitle";
			nextCell.CssClass = "Next";
			quickNext.CssClass = "QuickNext";

			r1.Cells.Add(quickPrevious);
			r1.Cells.Add(prevCell);
			r1.Cells.Add(titleCell);
			r1.Cells.Add(nextCell);
			r1.Cells.Add(quickNext);
			
			t.Rows.Add(r1);
			
			if (ShowMonthNavigator)
			{
				quickPrevious.Controls.Add(CreateNavButton("QuickPrevious", QuickPrevToolTip));
				prevCell.Controls.Add(CreateNavButton("Previous", PrevToolTip));
				// Each cell receives the button whose ID and tooltip are swapped with its
				// neighbour. The client script finds buttons by these IDs, so they must change
				// together with the script.
				nextCell.Controls.Add(CreateNavButton("QuickNext", NextToolTip));
				quickNext.Controls.Add(CreateNavButton("Next", QuickNextToolTip));
			}

			try
			{
				titleCell.ID = "GroupTitle";
				// The title always uses GetDisplayDate, not the monthDate argument, and the cell
				// ID is fixed, so this table fits only one instance per naming scope.
				titleCell.Controls.Add(new LiteralControl(GetTitleText(group, GetDisplayDate())));
			}
			catch (FormatException)
			{
				throw new FormatException(C1Localizer.GetString("TitleFormat is invalid."));            
			}
	
			return t;
		}
		#endregion Methods for generating Child Controls


		#region Utility Methods


		private Control FindControlInternal(string id, ControlCollection controls)
				{
					if (controls == null)
					{
						controls = Controls;
					}
					foreach (Control c in controls)
					{
						if (c.ID == id)
						{
							return c;
						}
						// This is a depth-first search through every descendant, including nested
						// naming containers, that returns the first matching ID.
						if (c.Controls.Count > 0)
						{
							Control c1 = FindControlInternal(id, c.Controls);
							if (c1 != null)
							{
								return c1;
							}
						}
			}
				  return null;
		}

		/// <summary>
		/// Finds a child control with a specified identifier.
		/// </summary>
		/// <param name="id">The identifier to search for.</param>
		/// <returns>The specified control, or null if the control is not found.</returns>
		public override Control FindControl(string id)
		{
			// make sure child controls have been instantiated
			EnsureChildControls();

			// find child control
			return FindControlInternal(id, Controls);
		}

		/// <summary>
		/// the control-specified theme
		/// </summary>
		/// <returns></returns>
		protected virtual string GetControlCssClass()
		{
			string css = "C1Calendar";
			// The class becomes "C1Calendar_<style>" when a visual style is set. The client style
			// sheets are keyed on this name.
			if (VisualStyle != "")
			{
				css = css + "_" + VisualStyle;
			}
			return css;

		}

		internal bool IsSingleMonth()
		{
			return MonthCols * MonthRows == 1;
		}

		internal DateTime GetDisplayDate()
		{
			DateTime date = this.DisplayDate;
			
			// 1900-01-01 counts as "no date" here, so a DisplayDate set explicitly to that day
			// still shows today's month.
			if(date == new DateTime(1900, 1, 1))
				date = DateTime.Today;

			return date;
		}

		internal string GetTitleText(bool group, DateTime monthDate)
		{
			try
			{
				int count = this.MonthRows * this.MonthCols;
				DateTime date1 = GetDisplayDate();
				// The {2} argument is the last visible month. With a 2x3 grid starting in March it
				// is August (count 6, March + 5).
				DateTime date2 = date1.AddMonths(count - 1);

				// Title format placeholders are {0} month date, {1} first visible month, {2} last
				// visible month, {3} month count. A format using a higher index throws
				// FormatException, which is reported as an invalid title format.
				object[] args = { monthDate, date1, date2, count };

				string format = group ? this.CalendarTitle : this.MonthViewTitle;
				return String.Format(this.UsedCulture.DateTimeFormat, format, args);
			}
			catch (FormatException)
			{
				throw new FormatException(C1Localizer.GetString("TitleFormat is invalid."));
			}
		}



		#endregion Utility Methods

		#region Serializable Template Methods

		internal string GetTemplateString(string id)
		{
			// An absent template yields an empty string, which matches the JSON default.
			Control templateControl = FindControl(id);
			if (templateControl == null)
				return string.Empty;
			return GetTemplateString(templateControl);
		}

		internal string GetTemplateString(Control templateControl)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.IO.StringWriter sw = new System.IO.StringWriter(sb);
			HtmlTextWriter w = new HtmlTextWriter(sw);
			
			templateControl.RenderControl(w);
			string s = sb.ToString();

			// Line breaks are stripped so the rendered template fits on one line inside the JSON
			// string before encoding.
			s = s.Replace(w.NewLine, "");
			return UTFSupport.EncodeString(s);
		}
		#endregion
	}
}

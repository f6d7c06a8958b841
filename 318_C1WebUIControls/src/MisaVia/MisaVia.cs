/*
 * Implements a schedule server control that keeps its settings in ViewState, holds its data in a
 * C1WebScheduleStorage exposed as DataStorage, and writes markup through a C1WebScheduleRenderer.
 * At run time OnInit loads the file named by DataFilePath unless all six underlying storages are
 * bound. OnPreRender checks the license and registers scripts and a callback function. Render
 * saves the file when a storage needs it, or else loads it if not yet loaded, and then renders.
 * Callbacks arrive through RaiseCallbackEvent, which stores the argument, and GetCallbackResult,
 * which runs the named command. Further helpers build a culture script, compute view date ranges
 * and describe recurrence patterns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.MisaVia.Common;
using C1.Web.UI.Controls.MisaVia;
using System.IO;
using C1.Web.UI.Controls.MisaVia.Render;
using System.Collections.Generic;
using System.Drawing.Imaging;
using C1.Web.UI.Controls.MisaVia.Common.Convertors;
using C1.Web.UI.Controls.MisaVia.C1WebDataStorage;
using C1.MisaVia;
using System.Reflection;
using C1.Util;
using System.Text;

using System.Security.Permissions;
using C1.Web.UI.Controls.MisaVia.Common.Internal;
using System.Resources;
using C1.Web.UI.Utils;
using C1.Web.UI.Interfaces;

using C1.Util.Licensing;
using C1.Web.UI.Controls.C1TreeView;

namespace C1.Web.UI.Controls.MisaVia
{
	#region control

	/// <summary>
	/// C1WebSchedule control.
	/// </summary>
	[
	ToolboxData("<{0}:MisaVia runat=\"server\"></{0}:MisaVia>"),
	Designer("C1.Web.UI.Design.MisaViaDesigner, C1.Web.UI.Design.3"),
	ToolboxBitmap(typeof(MisaVia), "schedule.png"),
	LicenseProvider(),
	Themeable(true)
	]
	public class MisaVia:
		C1ThemeableControl,
		ICallbackEventHandler, IC1UrlResolutionService
	{
		#region ** fields

		/// <summary>
		/// Keys into the control's Events list for the server events below. Because they are static
		/// and read-only, each key is one object shared by all instances, so AddHandler and the
		/// raising methods find the same entry.
		/// </summary>
		private static readonly object BeforeAppointmentCreateEventKey = new object();
		private static readonly object BeforeAppointmentDeleteEventKey = new object();
		private static readonly object BeforeAppointmentUpdateEventKey = new object();
		private static readonly object BeforeViewChangeEventKey = new object();
		private static readonly object CustomClientCallEventKey = new object();


		internal CssStyleTranslatorHelper cssStyleTranslatorHelper;
		/// <summary>
		/// Backing field for DataStorage. It is null until DataStorage or LoadViewState first
		/// creates the storage, and SaveViewState and TrackViewState check it for null before using
		/// it.
		/// </summary>
		internal C1WebScheduleStorage _C1WebScheduleStorage = null;
		private C1WebScheduleRenderer renderer;
		private C1WebCalendarInfo _C1WebCalendarInfo = null;

		/// <summary>
		/// Class id passed to Type.GetTypeFromCLSID in GetDesignTimeActiveDocumentPath; used only
		/// on the design-time path.
		/// </summary>
		private readonly Guid designTimeEnvironmentCLSID = new Guid("04A72314-32E9-48E2-9B87-A63603454F3E");

		private bool _dataLoaded = false;
		/// <summary>
		/// Result of the license validation done in the constructor. It is true for a valid license
		/// or when the license info reports local host, and it is handed to the license check in
		/// OnPreRender.
		/// </summary>
		private bool _productLicensed = false;

		/// <summary>
		/// Static, so shared by every instance in the application domain. It caches the last page
		/// seen by the Page getter in design mode and the page used by ResolveClientUrl for
		/// resource URLs.
		/// </summary>
		internal static System.Web.UI.Page _ASP_PAGE = null;

		/// <summary>
		/// Gets the C1WebScheduleRenderer object associated to the MisaVia instance.
		/// </summary>
		internal C1WebScheduleRenderer Renderer 
		{
			get
			{
				return renderer;
			}
		}

		private SelectedDatesCollection selectedDates;
		/// <summary>
		/// Design mode is assumed whenever there is no current HTTP context, evaluated once when
		/// the instance is created. Run-time paths such as file loading, MapPath and script
		/// registration test this flag.
		/// </summary>
		internal bool IsDesignMode = (HttpContext.Current == null);
		private ArrayList dateList;
		/// <summary>
		/// Set once the data file has been loaded by OnInit or Render, so Render does not load it a
		/// second time in the same request.
		/// </summary>
		private bool _isDataFileLoaded = false;

		#endregion fields

		#region .ctor

		/// <summary>
		/// Constructor. Initialize an instance of MisaVia object.
		/// </summary>
		public MisaVia()
		{
			GaldaZo.C1MaskedInput x = new GaldaZo.C1MaskedInput();
			C1Calendar.C1Calendar y = new C1Calendar.C1Calendar();

			// The license is validated once per instance. A local-host result also counts as
			// licensed, and the outcome is enforced only later, in OnPreRender.
			LicenseInfo license = ProviderInfo.Validate(typeof(MisaVia), this);
			_productLicensed = license.IsValid || license.IsLocalHost;

			// Both helpers receive this control and are built here, so they exist before any
			// property or render call uses them.
			cssStyleTranslatorHelper = new CssStyleTranslatorHelper(this);
			renderer = new C1WebScheduleRenderer(this);
		}

		#endregion .ctor

		/// <summary>
		/// Method call on the Init stage of the control life cycle.
		/// </summary>
		/// <param name="e">Event parameters.</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			// C1.MisaVia.CalendarInfo.Culture is accessed through the type name, so this
			// assignment is made before the file load and applies beyond this instance.
			C1.MisaVia.CalendarInfo.Culture = UsedCulture;

			// Runs only at run time, because resolving the file path needs Context.Server.MapPath.
			// Both flags are set even when loading returned false, so Render does not retry the
			// load.
			if (!IsDesignMode)
			{
				LoadScheduleDataFromLocalFile();
				_isDataFileLoaded = true;
				_dataLoaded = true;
			}
		}

		internal string GetCultureInfoScriptBlockText()
		{
			// Builds a script block defining a JavaScript object named after the culture's LCID,
			// for example Culture_1033 for en-US. The object carries number and date/time
			// formatting fields that client script can read.
			string cultureName = "Culture_" + UsedCulture.LCID.ToString();
			string culture =
				"\r\n<script type=\"text/javascript\">\r\n";

			culture += "\r\n // " + UsedCulture.LCID.ToString() + " Culture initialization : \n\n";
			culture += "var " + cultureName + " = new Object();\r\n";

			culture += cultureName + ".NumberFormat = new Object();";
			culture += cultureName + ".NumberFormat.LCID = " + UsedCulture.LCID.ToString() + ";\r\n";
			culture += cultureName + ".NumberFormat.Name = \"" + UsedCulture.Name + "\";\r\n";
			culture += cultureName + ".NumberFormat.NativeName = \"" + UsedCulture.NativeName + "\";\r\n";
			culture += cultureName + ".NumberFormat.DisplayName = \"" + UsedCulture.DisplayName + "\";\r\n";
			culture += cultureName + ".NumberFormat.EnglishName = \"" + UsedCulture.EnglishName + "\";\r\n";


			culture += cultureName + ".DateTimeFormat = new Object();";
			culture += cultureName + ".DateTimeFormat.DateSeparator = \"" + UsedCulture.DateTimeFormat.DateSeparator + "\";\r\n";
			culture += cultureName + ".DateTimeFormat.TimeSeparator = \"" + UsedCulture.DateTimeFormat.TimeSeparator + "\";\r\n";

			// Each string array is emitted as a JavaScript array of quoted values separated by
			// commas, so three names a, b, c become new Array("a", "b", "c").
			string[] arrS = UsedCulture.DateTimeFormat.AbbreviatedDayNames;
			culture += cultureName + ".DateTimeFormat.AbbreviatedDayNames = new Array(";
			for (int i = 0; i < arrS.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + arrS[i] + "\"";
				else
					culture += "\"" + arrS[i] + "\"";
			}
			culture += ");\r\n";

			arrS = UsedCulture.DateTimeFormat.DayNames;
			culture += cultureName + ".DateTimeFormat.DayNames = new Array(";
			for (int i = 0; i < arrS.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + arrS[i] + "\"";
				else
					culture += "\"" + arrS[i] + "\"";
			}
			culture += ");\r\n";

			arrS = UsedCulture.DateTimeFormat.AbbreviatedMonthGenitiveNames;
			culture += cultureName + ".DateTimeFormat.AbbreviatedMonthGenitiveNames = new Array(";
			for (int i = 0; i < arrS.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + arrS[i] + "\"";
				else
					culture += "\"" + arrS[i] + "\"";
			}
			culture += ");\r\n";

			arrS = UsedCulture.DateTimeFormat.AbbreviatedMonthNames;
			culture += cultureName + ".DateTimeFormat.AbbreviatedMonthNames = new Array(";
			for (int i = 0; i < arrS.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + arrS[i] + "\"";
				else
					culture += "\"" + arrS[i] + "\"";
			}
			culture += ");\r\n";

			arrS = UsedCulture.DateTimeFormat.MonthNames;
			culture += cultureName + ".DateTimeFormat.MonthNames = new Array(";
			for (int i = 0; i < arrS.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + arrS[i] + "\"";
				else
					culture += "\"" + arrS[i] + "\"";
			}
			culture += ");\r\n";

			culture += cultureName + ".DateTimeFormat.AMDesignator = \"" + UsedCulture.DateTimeFormat.AMDesignator + "\";\r\n";
			culture += cultureName + ".DateTimeFormat.PMDesignator = \"" + UsedCulture.DateTimeFormat.PMDesignator + "\";\r\n";

			// FirstDayOfWeek is written as the enum name in quotes, for example "Sunday", not as a
			// number.
			culture += cultureName + ".DateTimeFormat.FirstDayOfWeek = \"" + UsedCulture.DateTimeFormat.FirstDayOfWeek.ToString() + "\";\r\n";

			culture += cultureName + ".NumberFormat = new Object();";
			culture += cultureName + ".NumberFormat.CurrencySymbol = \"" + UsedCulture.NumberFormat.CurrencySymbol + "\";\r\n";
			culture += cultureName + ".NumberFormat.PercentSymbol = \"" + UsedCulture.NumberFormat.PercentSymbol + "\";\r\n";

			// Digit counts and pattern codes are emitted unquoted, so on the client they are
			// JavaScript numbers.
			culture += cultureName + ".NumberFormat.NumberDecimalDigits = " + UsedCulture.NumberFormat.NumberDecimalDigits + ";\r\n";
			culture += cultureName + ".NumberFormat.PercentDecimalDigits = " + UsedCulture.NumberFormat.PercentDecimalDigits + ";\r\n";
			culture += cultureName + ".NumberFormat.CurrencyDecimalDigits = " + UsedCulture.NumberFormat.CurrencyDecimalDigits + ";\r\n";

			culture += cultureName + ".NumberFormat.NumberDecimalSeparator = \"" + UsedCulture.NumberFormat.NumberDecimalSeparator + "\";\r\n";
			culture += cultureName + ".NumberFormat.PercentDecimalSeparator = \"" + UsedCulture.NumberFormat.PercentDecimalSeparator + "\";\r\n";
			culture += cultureName + ".NumberFormat.CurrencyDecimalSeparator = \"" + UsedCulture.NumberFormat.CurrencyDecimalSeparator + "\";\r\n";

			culture += cultureName + ".NumberFormat.NumberGroupSeparator = \"" + UsedCulture.NumberFormat.NumberGroupSeparator + "\";\r\n";
			culture += cultureName + ".NumberFormat.PercentGroupSeparator = \"" + UsedCulture.NumberFormat.PercentGroupSeparator + "\";\r\n";
			culture += cultureName + ".NumberFormat.CurrencyGroupSeparator = \"" + UsedCulture.NumberFormat.CurrencyGroupSeparator + "\";\r\n";

			culture += cultureName + ".NumberFormat.NumberNegativePattern = " + UsedCulture.NumberFormat.NumberNegativePattern + ";\r\n";
			culture += cultureName + ".NumberFormat.PercentPositivePattern = " + UsedCulture.NumberFormat.PercentPositivePattern + ";\r\n";
			culture += cultureName + ".NumberFormat.PercentNegativePattern = " + UsedCulture.NumberFormat.PercentNegativePattern + ";\r\n";
			culture += cultureName + ".NumberFormat.CurrencyPositivePattern = " + UsedCulture.NumberFormat.CurrencyPositivePattern + ";\r\n";
			culture += cultureName + ".NumberFormat.CurrencyNegativePattern = " + UsedCulture.NumberFormat.CurrencyNegativePattern + ";\r\n";

			// Group sizes, unlike the other numeric fields, are emitted as quoted strings, so a
			// culture grouping digits by three gives new Array("3").
			int[] ia = UsedCulture.NumberFormat.NumberGroupSizes;
			culture += cultureName + ".NumberFormat.NumberGroupSizes = new Array(";
			for (int i = 0; i < ia.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + ia[i] + "\"";
				else
					culture += "\"" + ia[i] + "\"";
			}
			culture += ");\r\n";

			ia = UsedCulture.NumberFormat.PercentGroupSizes;
			culture += cultureName + ".NumberFormat.PercentGroupSizes = new Array(";
			for (int i = 0; i < ia.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + ia[i] + "\"";
				else
					culture += "\"" + ia[i] + "\"";
			}
			culture += ");\r\n";

			ia = UsedCulture.NumberFormat.CurrencyGroupSizes;
			culture += cultureName + ".NumberFormat.CurrencyGroupSizes = new Array(";
			for (int i = 0; i < ia.Length; i++)
			{
				if (i != 0)
					culture += ", \"" + ia[i] + "\"";
				else
					culture += "\"" + ia[i] + "\"";
			}
			culture += ");\r\n";

			culture += "</script>\r\n";
			return culture;
		}


		internal string parseDateFormatIntoDatePattern(string sDateFormat)
		{
			// Maps a one-character standard .NET date/time format specifier to the culture's
			// explicit pattern. Strings longer than one character are treated as custom formats
			// and returned unchanged.
			DateTimeFormatInfo dtfi = UsedCulture.DateTimeFormat;
			string retval = sDateFormat;
			if (sDateFormat.Length <= 1)
			{
				switch (sDateFormat)
				{
					case "":
						// An empty format is treated like "G": short date plus long time, for
						// example M/d/yyyy h:mm:ss tt under en-US.
						retval = dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;
						break;
					case "d":
						retval = dtfi.ShortDatePattern;
						break;
					case "D":
						retval = dtfi.LongDatePattern;
						break;
					case "f":
						retval = dtfi.LongDatePattern + " " + dtfi.ShortTimePattern;
						break;
					case "F":
						retval = dtfi.FullDateTimePattern;
						break;
					case "g":
						retval = dtfi.ShortDatePattern + " " + dtfi.ShortTimePattern;
						break;
					case "G":
						retval = dtfi.ShortDatePattern + " " + dtfi.LongTimePattern;
						break;
					// The pairs m/M, r/R and y/Y each map to the same pattern, as they do in .NET
					// formatting.
					case "m":
						retval = dtfi.MonthDayPattern;
						break;
					case "M":
						retval = dtfi.MonthDayPattern;
						break;
					case "r":
						retval = dtfi.RFC1123Pattern;
						break;
					case "R":
						retval = dtfi.RFC1123Pattern;
						break;
					case "s":
						retval = dtfi.SortableDateTimePattern;
						break;
					case "t":
						retval = dtfi.ShortTimePattern;
						break;
					case "T":
						retval = dtfi.LongTimePattern;
						break;
					case "u":
						retval = dtfi.UniversalSortableDateTimePattern;
						break;
					case "U":
						retval = dtfi.LongDatePattern + " " + dtfi.LongTimePattern;
						break;
					case "y":
						retval = dtfi.YearMonthPattern;
						break;
					case "Y":
						retval = dtfi.YearMonthPattern;
						break;

				}
			}

			// A one-character string that matches no case falls through the switch and comes back
			// unchanged.
			return retval;
		}

		/// <summary>
		/// Gets the Page object that contains this C1WebScheduleStorage instance.
		/// </summary>
		public override System.Web.UI.Page Page
		{
			get
			{
				// In design mode, a non-null base.Page is cached in the static _ASP_PAGE, and the
				// cached page is returned when base.Page is null. At run time base.Page is
				// returned untouched.
				if (IsDesignMode)
				{
					if (base.Page == null)
					{
						if (_ASP_PAGE != null)
							return _ASP_PAGE;
					}
					else
						_ASP_PAGE = base.Page;
				}

				return base.Page;
			}
			set
			{
				base.Page = value;
			}
		}

		/// <summary>
		/// Used in order C1WebP getting classNames from css files which in resources.
		/// </summary>
		/// <param name="url">Url to css file.</param>
		/// <returns>Applicaton-resolved URL.</returns>
		public string ResolveClientUrl(string url)
		{
			System.Web.UI.Page clientPage = Page;
			// Falls back to the cached static page when Page is null.
			if (_ASP_PAGE != null && clientPage == null)
				clientPage = _ASP_PAGE;

			// The "res:" prefix marks an embedded resource. Its four characters are stripped, the
			// rest is mapped to a full resource name, and the page turns that into a WebResource
			// URL; "res:x.css", for example, looks up x.css. Without any page the result is an
			// empty string.
			if (url.StartsWith("res:"))
			{
				if (clientPage == null) { return ""; }

				string fileName = url.Remove(0, 4);
				string urlRes = clientPage.ClientScript.GetWebResourceUrl(typeof(MisaVia), ResourcesWorker.GetClientResourceFullName(fileName));
				// Remembers the page that worked, so later calls made without a page can still
				// resolve resources.
				_ASP_PAGE = clientPage;
				return urlRes;
			}

			// Any other URL goes to the standard Control.ResolveClientUrl.
			return base.ResolveClientUrl(url);
		}

		internal string GetPhisicalRootPathOfSite()
		{
			string phisicalPathToFile = "";
			// At design time the root comes from GetDesignTimeActiveDocumentPath, which may be
			// empty; at run time it is the physical path of the application root.
			if (IsDesignMode)
				phisicalPathToFile = GetDesignTimeActiveDocumentPath(this.Site);
			else
				phisicalPathToFile = this.Context.Server.MapPath("~/");

			return phisicalPathToFile;
		}

		internal string ResolvePhisicalPathToFile(string aFile)
		{
			string phisicalPathToFile = aFile;
			// Only paths that begin with "~/" are rewritten. Substring(1) keeps the slash, so
			// "~/MisaViaData.xml" becomes the root path followed by "/MisaViaData.xml". Any other
			// path is returned as given.
			if (phisicalPathToFile.IndexOf("~/") == 0)
				phisicalPathToFile = this.GetPhisicalRootPathOfSite() + phisicalPathToFile.Substring(1);
			return phisicalPathToFile;
		}

		/// <summary>
		/// Load storage data from file.
		/// </summary>
		/// <returns>True if successfully loaded.</returns>
		internal bool LoadScheduleDataFromLocalFile()
		{
			try
			{
				// The file is read only at run time and only when at least one of the six
				// underlying storages is not in bound mode. When all six are bound, or in design
				// mode, nothing is read and true is returned.
				if (!IsDesignMode)
					if (!(DataStorage.WinStorage.AppointmentStorage.BoundMode &&
						DataStorage.WinStorage.ContactStorage.BoundMode &&
						DataStorage.WinStorage.CategoryStorage.BoundMode &&
						DataStorage.WinStorage.ResourceStorage.BoundMode &&
						DataStorage.WinStorage.LabelStorage.BoundMode &&
						DataStorage.WinStorage.StatusStorage.BoundMode))
						return DataStorage.Load(ResolvePhisicalPathToFile(DataFilePath));
				return true;
			}
			catch (Exception)
			{
				// Any exception thrown while resolving or loading is swallowed and reported as
				// false. OnInit and Render both ignore this result.
				return false;
			}
		}

		/// <summary>
		/// Saves appointments from Storage to local xml file.
		/// </summary>
		/// <returns>True if successfully saved.</returns>
		public bool SaveScheduleDataToLocalFile()
		{
			try
			{
				// Uses the same bound-mode and design-mode rule as loading. True is also returned
				// when nothing had to be written, so true means no error rather than that a file
				// was saved.
				if (!IsDesignMode)
					if (!(DataStorage.WinStorage.AppointmentStorage.BoundMode &&
						DataStorage.WinStorage.ContactStorage.BoundMode &&
						DataStorage.WinStorage.CategoryStorage.BoundMode &&
						DataStorage.WinStorage.ResourceStorage.BoundMode &&
						DataStorage.WinStorage.LabelStorage.BoundMode &&
						DataStorage.WinStorage.StatusStorage.BoundMode))
						DataStorage.Save(ResolvePhisicalPathToFile(DataFilePath));
				return true;
			}
			catch (Exception)
			{
				// Exceptions become false, which Render turns into an InvalidOperationException.
				return false;
			}
		}


		private bool OnPropertyChanging(string propName, object value)
		{
			// Always returns false, so the Culture setter never cancels a change.
			return false;
		}

		private void OnPropertyChanged(string propName, object value)
		{
		}


		#region ** properties

		/// <summary>
		/// Gets the viewstate key for the current control.
		/// </summary>
		internal virtual string ViewStateFieldID
		{
			// Name derived from ClientID, for example Schedule1_ViewState.
			get { return ClientID + "_ViewState"; }
		}

		/// <summary>
		/// Automatically posts back to server if the schedule data or properties is changed.
		/// If EnableCallback property is true then data will be sent through AJAX callbacks.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Behavior"),
		C1.Util.Localization.C1Description("C1WebSchedule.AutoPostBack", "Automatically posts back to server if the schedule data or properties is changed. If EnableCallback property is true then data will be sent through AJAX callbacks."),
		DefaultValue(true),
		Themeable(false)
		]
		public virtual bool AutoPostBack
		{
			get
			{
				object autoPostBack = ViewState["AutoPostBack"];
				// An unset value reads as true, matching the DefaultValue attribute.
				return autoPostBack == null || (bool)autoPostBack;
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}


		/// <summary>
		/// Gets ID of client side object associated with control.
		/// </summary>
		[C1.Util.Localization.C1Description("C1WebSchedule.ClientObjectID", "Gets ID of client side object associated with control.")]
		public virtual string ClientObjectID
		{
			// Same value as ClientID, which is also the element id GetScriptDescriptors registers
			// the client object under.
			get { return this.ClientID; }
		}


		/// <summary>
		/// CultureInfo object what currently used by control.
		/// </summary>
		[C1.Util.Localization.C1Description("C1WebSchedule.UsedCulture", "CultureInfo object what currently used by control.")]
		internal System.Globalization.CultureInfo UsedCulture
		{

			get
			{
				System.Globalization.CultureInfo culture = this.Culture;
				// A null culture, or one with an empty name (the invariant culture), falls back to
				// the thread's current culture. Callers should read this property rather than
				// Culture.
				if (culture == null || culture.Name == "")
				{
					culture = System.Globalization.CultureInfo.CurrentCulture;
				}
				return culture;
			}

		}

		

		/// <summary>
		/// Culture Information. Each culture has different conventions for displaying dates, time, numbers, currency, and other information.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Behavior"),
		C1.Util.Localization.C1Description("C1WebSchedule.Culture", "Culture Information. Each culture has different conventions for displaying dates, time, numbers, currency, and other information. Neutrals cultures are not supported."),
		Editor(typeof(System.Drawing.Design.UITypeEditor), typeof(CultureInfoConverter)),
		Bindable(false)
		]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				// Null when never set.
				return (System.Globalization.CultureInfo)this.ViewState["Culture"];
			}
			set
			{
				// Neutral cultures such as "en" are rejected with an ArgumentException. Specific
				// cultures such as "en-US" are accepted, and so is null, which clears the setting.
				if (value != null && value.IsNeutralCulture)
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("NeutralCulture is not supported for Culture property"));

				// The changing hook runs first and could veto the assignment, but as written it
				// never does.
				if (this.OnPropertyChanging("Culture", this.ViewState["Culture"])) { return; }
				this.ViewState["Culture"] = value;
				this.OnPropertyChanged("Culture", value);
			}
		}


		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		[
		DefaultValue(typeof(DateTime?), null),
		C1.Util.Localization.C1Description("C1WebSchedule.SelectedDate", "Gets or sets the selected date."),
		Bindable(true, BindingDirection.TwoWay)
		]
		public DateTime? SelectedDate
		{
			get
			{
				// The selected date is the first entry of SelectedDates, or null when nothing is
				// selected.
				return SelectedDates.Count > 0 ? new DateTime?(this.SelectedDates[0]) : null;
			}
			set
			{
				// Null clears the selection. A value selects the range from that date to itself,
				// which is a single day.
				if (!value.HasValue)
				{
					SelectedDates.Clear();
				}
				else
				{
					SelectedDates.SelectRange(value.Value, value.Value);
				}
			}
		}

		/// <summary>
		/// Gets a collection of DateTime objects that represent the selected dates on the C1WebSchedule control for DayView.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1.Util.Localization.C1Description("C1WebSchedule.SelectedDates", "Gets a collection of DateTime objects that represent the selected dates on the C1WebSchedule control for DayView.")
		]
		public SelectedDatesCollection SelectedDates
		{
			get
			{
				// The collection and its backing ArrayList are created on first use and then
				// reused for the life of the instance.
				if (selectedDates == null)
				{
					if (dateList == null)
					{
						dateList = new ArrayList();
					}
					selectedDates = new SelectedDatesCollection(dateList);
				}

				int x = selectedDates.Count;

				return selectedDates;
			}
		}


		/// <summary>
		/// Indicates whether control will use default style for empty style values.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.All),
		C1.Util.Localization.C1Description("C1WebSchedule.UseDefaultStyle", "Indicates whether control will use default style for empty style values."),
		DefaultValue(true),
		C1.Util.Localization.C1Category("Appearance")
		]
		public bool UseDefaultStyle
		{
			get
			{
				object useDefaultStyle = ViewState["UseDefaultStyle"];
				// An unset value reads as true.
				if (useDefaultStyle == null) { return true; }
				return (bool)useDefaultStyle;
			}
			set
			{
				ViewState["UseDefaultStyle"] = value;
			}
		}

		/// <summary>
		/// Color that will be used by WebSchedule when Enabled property is false.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.All),
		C1.Util.Localization.C1Description("C1WebSchedule.DisabledColor", "Color that will be used by WebSchedule when Enabled property is false."),
		DefaultValue(typeof(Color), "gray"),
		TypeConverter(typeof(WebColorConverter)),
		C1.Util.Localization.C1Category("Appearance")
		]
		public Color DisabledColor
		{
			get
			{
				object disabledColor = ViewState["DisabledColor"];
				// An unset value reads as gray, converted from its name by C1WebColorConverter.
				if (disabledColor == null) { return C1WebColorConverter.ToColor("gray"); }
				return (Color)disabledColor;
			}
			set
			{
				ViewState["DisabledColor"] = value;
			}
		}

		private Color TuneColor(Color c, int aTuneVal)
		{
			int s_r = c.R;
			// Adds aTuneVal to red, green and blue and clamps each channel to 0..255. For example,
			// (250, 10, 128) with +20 becomes (255, 30, 148), and with -20 becomes (230, 0, 108).
			s_r = c.R + aTuneVal;
			if (s_r > 255) { s_r = 255; }
			if (s_r < 0) { s_r = 0; }
			int s_g = c.G;
			s_g = c.G + aTuneVal;
			if (s_g > 255) { s_g = 255; }
			if (s_g < 0) { s_g = 0; }
			int s_b = c.B;
			s_b = c.B + aTuneVal;
			if (s_b > 255) { s_b = 255; }
			if (s_b < 0) { s_b = 0; }

			// Color.FromArgb with three arguments gives an opaque color, so the input's alpha is
			// not kept.
			c = Color.FromArgb(s_r, s_g, s_b);
			return c;
		}

		/// <summary>
		/// Gets the C1WebCalendarInfo object associated to the C1WebScheduleStorage instance.
		/// </summary>
		public C1WebCalendarInfo CalendarInfo
		{
			get
			{
				// Built on first access from this control, its ViewState and the storage's
				// WinStorage, so reading it also creates DataStorage.
				if (_C1WebCalendarInfo == null)
					_C1WebCalendarInfo = new C1WebCalendarInfo(this, ViewState, this.DataStorage.WinStorage);
				return _C1WebCalendarInfo;
			}
		}

		/// <summary>
		/// Gets the C1WebScheduleStorage object associated to the C1WebSchedule instance.
		/// </summary>
		[
		Bindable(false),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter)),
        C1.Util.Localization.C1Category("Data"),
        C1.Util.Localization.C1Description("C1WebSchedule.DataStorage", "The C1WebScheduleStorage object.")
        ]
		public C1WebScheduleStorage DataStorage
		{
			get
			{
				// Created on demand with this control as owner. If view state tracking has already
				// begun, the new storage starts tracking at once so its later changes are saved.
				if (this._C1WebScheduleStorage == null)
				{
					this._C1WebScheduleStorage = new C1WebScheduleStorage(this);
					if (this.IsTrackingViewState)
						((IStateManager)_C1WebScheduleStorage).TrackViewState();
				}
				return this._C1WebScheduleStorage;
			}
		}



		/// <summary>
		/// Gets or sets a value indicating if the control should show only
		/// working hours in a Day View.
		/// </summary>
		[
		Bindable(false),
		DefaultValue(false),
		C1.Util.Localization.C1Description("C1WebSchedule.ShowWorkTimeOnly", "Gets or sets a value indicating if the control should show only working hours in a Day View."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public bool ShowWorkTimeOnly
		{
			get
			{
				object severity = this.ViewState["ShowWorkTimeOnly"];
				// An unset value reads as false.
				if (severity == null) { return false; }
				return (bool)severity;
			}
			set
			{
				this.ViewState["ShowWorkTimeOnly"] = value;
			}
		}

		/// <summary>
		/// Show status bar at the bottom of the schedule view.
		/// </summary>
		[
		DefaultValue(true),
		Bindable(false),
		C1.Util.Localization.C1Description("C1WebSchedule.ShowStatusBar", "Show status bar at the bottom of the schedule view."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public bool ShowStatusBar
		{
			get
			{
				object showStatus = this.ViewState["ShowStatusBar"];
				// An unset value reads as true; ShowNavigationBar, ShowViewSelectionBar and
				// ShowReminderForm read the same way.
				return showStatus == null || (bool)showStatus;
			}
			set
			{
				this.ViewState["ShowStatusBar"] = value;
			}
		}

		/// <summary>
		/// Show navigation bar at the top of the schedule view.
		/// </summary>
		[
		DefaultValue(true),
		Bindable(false),
		C1.Util.Localization.C1Description("C1WebSchedule.ShowNavigationBar", "Show navigation bar at the top of the schedule view."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public bool ShowNavigationBar
		{
			get
			{
				object showNavigation = this.ViewState["ShowNavigationBar"];
				return showNavigation == null || (bool)showNavigation;
			}
			set
			{
				this.ViewState["ShowNavigationBar"] = value;
			}
		}

		/// <summary>
		/// Show the view selection bar at the top of the control.
		/// </summary>
		[
		DefaultValue(true),
		Bindable(false),
		C1.Util.Localization.C1Description("C1WebSchedule.ShowViewSelectionBar", "Show the view selection bar at the top of the control."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public bool ShowViewSelectionBar
		{
			get
			{
				object showViewsSelection = this.ViewState["ShowViewSelectionBar"];
				return showViewsSelection == null || (bool)showViewsSelection;
			}
			set
			{
				this.ViewState["ShowViewSelectionBar"] = value;
			}
		}

		/// <summary>
		/// Determines whether the control shows the reminder form.
		/// </summary>
		[
		DefaultValue(true),
		Bindable(false),
		C1.Util.Localization.C1Description("C1WebSchedule.ShowReminderForm", "Determines whether the control shows the reminder form."),
		C1.Util.Localization.C1Category("Behavior")
		]
		public bool ShowReminderForm
		{
			get
			{
				object o = this.ViewState["ShowReminderForm"];
				return o == null || (bool)o;
			}
			set
			{
				this.ViewState["ShowReminderForm"] = value;
			}
		}

		/// <summary>
		/// Type of the currently displayed view.
		/// </summary>
		[
		Bindable(false),
		DefaultValue(ScheduleViewEnum.DayView),
		C1.Util.Localization.C1Description("C1WebSchedule.ViewType", "Type of the currently displayed view."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public ScheduleViewEnum ViewType
		{
			get
			{
				object x = this.ViewState["ViewType"];
				// An unset value reads as DayView.
				return x == null ? ScheduleViewEnum.DayView : (ScheduleViewEnum)x;
			}
			set
			{
				// At run time, on a postback or callback, BeforeViewChange is raised first, and a
				// handler that sets CancelEvent keeps the previous view. On the first request and
				// in design mode the value is stored without raising the event.
				if (!this.IsDesignMode)
					if (Page != null && (Page.IsPostBack || Page.IsCallback))
					{
						CancelableBeforeViewChangeEventArgs args = new CancelableBeforeViewChangeEventArgs(value);
						OnBeforeViewChange(args);
						if (args.CancelEvent)
							return;
					}
				this.ViewState["ViewType"] = value;
			}
		}
		/// <summary>
		/// Sets the view type without raising the BeforeViewChange event.
		/// </summary>
		internal void SetViewTypeValue(ScheduleViewEnum value)
		{
			// Writes the same ViewState key as the ViewType setter but skips the event and any
			// cancellation.
			this.ViewState["ViewType"] = value;
		}

		/// <summary>
		/// Default week view layout if any.
		/// </summary>
		[
		Bindable(false),
		DefaultValue(DefaultWeekViewLayout.None),
		C1.Util.Localization.C1Description("MisaVia.DefaultWeekViewLayout", "Default week view layout if any."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public DefaultWeekViewLayout DefaultWeekViewLayout
		{
			get
			{
				object x = this.ViewState["DefaultWeekViewLayout"];
				// An unset value reads as None.
				return x == null ? DefaultWeekViewLayout.None : (DefaultWeekViewLayout)x;
			}
			set
			{
				this.ViewState["DefaultWeekViewLayout"] = value;
			}
		}

		/// <summary>
		/// Display mode for the work week option.
		/// </summary>
		[
		Bindable(false),
		DefaultValue(WorkWeekOptionMode.ShowAsButtonGroup),
		C1.Util.Localization.C1Description("MisaVia.WorkWeekOptionMode", "Display mode for the work week option."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public WorkWeekOptionMode WorkWeekOptionMode
		{
			get
			{
				object x = this.ViewState["WorkWeekOptionMode"];
				// An unset value reads as ShowAsButtonGroup.
				return x == null ? WorkWeekOptionMode.ShowAsButtonGroup : (WorkWeekOptionMode)x;
			}
			set
			{
				this.ViewState["WorkWeekOptionMode"] = value;
			}
		}

		/// <summary>
		/// Indicates DataArea scroll position for Day and WorkWeek Views. 
		/// </summary>
		[
		Bindable(false),
		DefaultValue(0),
		C1.Util.Localization.C1Description("C1WebSchedule.DataAreaScrollPosition", "Indicates DataArea scroll position for Day and WorkWeek Views."),
		C1.Util.Localization.C1Category("Appearance")
		]
		internal int DataAreaScrollPosition
		{
			get
			{
				object t = this.ViewState["DataAreaScrollPosition"];
				// An unset value reads as 0.
				return t == null ? 0 : (int)t;
			}
			set
			{
				this.ViewState["DataAreaScrollPosition"] = value;
			}
		}


		/// <summary>
		/// Time interval of the day view time slots. Values less than 1 are ignored.
		/// </summary>
		[
		Bindable(false),
		DefaultValue(30),
		C1.Util.Localization.C1Category("Appearance")
		]
		internal int DayTimeInterval
		{
			get
			{
				object t = this.ViewState["DayTimeInterval"];
				// An unset value reads as 30.
				return t == null ? 30 : (int)t;
			}
			set
			{
				// Values below 1 are dropped, and the earlier value or the default of 30 stays in
				// force. So 15 is stored, while 0 or -5 are not.
				if (value < 1)
					return;
				this.ViewState["DayTimeInterval"] = value;
			}
		}

		/// <summary>
		/// Filename what will be used for saving data when C1WebSchedule in not bounded to the data base.
		/// </summary>
		[
        C1.Util.Localization.C1Category("Data"),
        C1.Util.Localization.C1Description("C1WebSchedule.DataFilePath", "Filename what will be used for saving data when C1WebSchedule in not bounded to the data base."),
		DefaultValue("~/C1WebScheduleData.xml"),
		Bindable(false)
		]
		public string DataFilePath
		{
			get
			{
				object x = this.ViewState["DataFilePath"];
				// An unset value reads as "~/MisaViaData.xml", which ResolvePhisicalPathToFile
				// maps against the application root.
				return x == null ? "~/MisaViaData.xml" : (string)x;
			}
			set
			{
				// An empty string is stored as null, so the getter falls back to the default
				// instead of returning an empty path.
				this.ViewState["DataFilePath"] = value == string.Empty ? null : value;
			}
		}

		/// <summary>
		/// Written from the designer's smart tag (C1.Web.UI.Design.MisaViaActionList.GetDialogsTemplates), which copies
		/// the dialog templates into this folder of the site: an application-relative path, or a physical one.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Behavior"),
		C1.Util.Localization.C1Description("C1WebSchedule.DialogsPath", "The folder the designer copies the dialog templates to."),
		DefaultValue(""),
		Bindable(false)
		]
		public string DialogsPath
		{
			get
			{
				object x = this.ViewState["DialogsPath"];
				// An unset value reads as an empty string.
				return x == null ? string.Empty : (string)x;
			}
			set
			{
				this.ViewState["DialogsPath"] = value;
			}
		}

		/// <summary>
		/// Text that will be displayed in the navigation bar. {0} = start date. {1} = end date.
		/// </summary>
		[
		DefaultValue("{0:D} - {1:D}"),
		Bindable(false),
		C1.Util.Localization.C1Description("C1WebSchedule.TitleText", "Text that will be displayed in the navigation bar. {0} = start date. {1} = end date."),
		C1.Util.Localization.C1Category("Appearance")
		]
		public string TitleText
		{
			get
			{
				object x = this.ViewState["TitleText"];
				// A composite format string where {0} is the view start and {1} the view end, so
				// the default shows both as long dates.
				return x == null ? "{0:D} - {1:D}" : (string)x;
			}
			set
			{
				this.ViewState["TitleText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the control.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Layout"),
		C1.Util.Localization.C1Description("C1WebSchedule.Width", "Gets or sets the width of the control."),
		DefaultValue(typeof(Unit), "600px")
		]
		public override System.Web.UI.WebControls.Unit Width
		{
			get
			{
				// An empty Width reads as 600 pixels.
				return (base.Width == System.Web.UI.WebControls.Unit.Empty) ? new Unit(600) : base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control.
		/// </summary>
		[
		C1.Util.Localization.C1Description("C1WebSchedule.Height", "Gets or sets the height of the control."),
		DefaultValue(typeof(Unit), "500px"),
		C1.Util.Localization.C1Category("Layout")
		]
		public override System.Web.UI.WebControls.Unit Height
		{
			get
			{
				// An empty Height reads as 500 pixels.
				return (base.Height == System.Web.UI.WebControls.Unit.Empty) ? new Unit(500) : base.Height;
			}
			set
			{
				// Pixel heights under 300 are ignored and the previous height stays: 250px is
				// dropped, 300px is kept. Other unit types, such as percentages, are accepted at
				// any value.
				if (((Unit)value).Type.Equals(UnitType.Pixel) && value.Value < 300)
					return;
				base.Height = value;
			} 
		}
		#endregion ** properties

		#region ** client events

		#region ** BeforeAppointmentCreate

		/// <summary>
		/// Fires before appointment create.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.BeforeAppointmentCreate", "Fires before appointment create.")
		]
		public event BeforeAppointmentCreateEventHandler BeforeAppointmentCreate
		{
			add
			{
				// Handlers are kept in the control's Events list under the static key, not in a
				// field of their own.
				Events.AddHandler(BeforeAppointmentCreateEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(BeforeAppointmentCreateEventKey, value);
			}
		}

		internal void OnBeforeAppointmentCreate(CancelableAppointmentEventArgs args)
		{
			// Raises the event with this control as sender; with no handler attached nothing
			// happens.
			BeforeAppointmentCreateEventHandler handler = (BeforeAppointmentCreateEventHandler)Events[BeforeAppointmentCreateEventKey];
			if (handler != null)
				handler(this, args);
		}

		#endregion ** BeforeAppointmentCreate

		#region ** BeforeAppointmentDelete

		/// <summary>
		/// Fires before appointment delete.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.BeforeAppointmentDelete", "Fires before appointment delete.")
		]
		public event BeforeAppointmentDeleteEventHandler BeforeAppointmentDelete
		{
			add
			{
				Events.AddHandler(BeforeAppointmentDeleteEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(BeforeAppointmentDeleteEventKey, value);
			}
		}

		internal void OnBeforeAppointmentDelete(CancelableAppointmentEventArgs args)
		{
			// Same raising pattern as OnBeforeAppointmentCreate, with the delete key.
			BeforeAppointmentDeleteEventHandler handler = (BeforeAppointmentDeleteEventHandler)Events[BeforeAppointmentDeleteEventKey];
			if (handler != null)
				handler(this, args);
		}

		#endregion ** BeforeAppointmentDelete

		#region ** BeforeAppointmentUpdate

		/// <summary>
		/// Fires before appointment update.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.BeforeAppointmentUpdate", "Fires before appointment update.")
		]
		public event BeforeAppointmentUpdateEventHandler BeforeAppointmentUpdate
		{
			add
			{
				Events.AddHandler(BeforeAppointmentUpdateEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(BeforeAppointmentUpdateEventKey, value);
			}
		}

		internal void OnBeforeAppointmentUpdate(CancelableAppointmentEventArgs args)
		{
			// Same raising pattern as OnBeforeAppointmentCreate, with the update key.
			BeforeAppointmentUpdateEventHandler handler = (BeforeAppointmentUpdateEventHandler)Events[BeforeAppointmentUpdateEventKey];
			if (handler != null)
				handler(this, args);
		}

		#endregion ** BeforeAppointmentUpdate

		#region ** BeforeViewChange



		/// <summary>
		/// Fires before view change.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.BeforeViewChange", "Fires before view change.")
		]
		public event BeforeViewChangeEventHandler BeforeViewChange
		{
			add
			{
				Events.AddHandler(BeforeViewChangeEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(BeforeViewChangeEventKey, value);
			}
		}

		internal void OnBeforeViewChange(CancelableBeforeViewChangeEventArgs args)
		{
			// The ViewType setter reads args.CancelEvent after this returns, so a handler that
			// sets it keeps the current view.
			BeforeViewChangeEventHandler handler = (BeforeViewChangeEventHandler)Events[BeforeViewChangeEventKey];
			if (handler != null)
				handler(this, args);
		}

		#endregion ** BeforeViewChange

		#region ** CustomClientCall

		/// <summary>
		/// Fires custom client call.
		/// </summary>
		[
		C1.Util.Localization.C1Category("Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.CustomClientCall", "Fires custom client call.")
		]
		public event CustomClientCallEventHandler CustomClientCall
		{
			add
			{
				Events.AddHandler(CustomClientCallEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(CustomClientCallEventKey, value);
			}
		}

		internal void OnCustomClientCall(CustomClientCallEventArgs args)
		{
			// Raised with the args built by the caller; with no handler attached nothing happens.
			CustomClientCallEventHandler handler = (CustomClientCallEventHandler)Events[CustomClientCallEventKey];
			if (handler != null)
				handler(this, args);
		}
		#endregion ** CustomClientCall

		#region ** OnClientBeforeAppointmentCreate

		/// <summary>
		/// Fires on client side before appointment create.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientBeforeAppointmentCreate", "Fires on client side before appointment create.")
		]
		public string OnClientBeforeAppointmentCreate
		{
			get
			{
				object onBeforeAppointmentCreate = ViewState["OnClientBeforeAppointmentCreate"];
				// An unset value reads as an empty string.
				if (onBeforeAppointmentCreate == null) { return String.Empty; }
				return (string)onBeforeAppointmentCreate;
			}
			set
			{
				// An empty string is stored as null, so both read back as an empty string; the
				// other client-event properties below behave the same way.
				ViewState["OnClientBeforeAppointmentCreate"] = value == string.Empty ? null : value;
			}
		}
		#endregion ** OnClientBeforeAppointmentCreate

		#region ** OnClientBeforeAppointmentDelete

		/// <summary>
		/// Fires on client side before appointment delete.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientBeforeAppointmentDelete", "Fires on client side before appointment delete.")
		]
		public string OnClientBeforeAppointmentDelete
		{
			get
			{
				object onClientBeforeAppointmentDelete = ViewState["OnClientBeforeAppointmentDelete"];
				if (onClientBeforeAppointmentDelete == null) { return String.Empty; }
				return (string)onClientBeforeAppointmentDelete;
			}
			set
			{
				ViewState["OnClientBeforeAppointmentDelete"] = value == string.Empty ? null : value;
			}
		}
		#endregion ** OnClientBeforeAppointmentDelete

		#region ** OnClientBeforeAppointmentUpdate

		/// <summary>
		/// Fires on client side before appointment update.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientBeforeAppointmentUpdate", "Fires on client side before appointment update.")
		]
		public string OnClientBeforeAppointmentUpdate
		{
			get
			{
				object onClientBeforeAppointmentUpdate = ViewState["OnClientBeforeAppointmentUpdate"];
				if (onClientBeforeAppointmentUpdate == null) { return String.Empty; }
				return (string)onClientBeforeAppointmentUpdate;
			}
			set
			{
				ViewState["OnClientBeforeAppointmentUpdate"] = value == string.Empty ? null : value;
			}
		}
		#endregion ** OnClientBeforeAppointmentUpdate

		#region ** OnClientBeforeViewChange

		/// <summary>
		/// Fires on client side before view change.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientBeforeViewChange", "Fires on client side before view change.")
		]
		public string OnClientBeforeViewChange
		{
			get
			{
				object onClientBeforeViewChange = ViewState["OnClientBeforeViewChange"];
				if (onClientBeforeViewChange == null) { return String.Empty; }
				return (string)onClientBeforeViewChange;
			}
			set
			{
				ViewState["OnClientBeforeViewChange"] = value == string.Empty ? null : value;
			}
		}
		#endregion ** OnClientBeforeViewChange

		#region ** OnClientBeforeDialogOpen

		/// <summary>
		/// Fires on client side before dialog open.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientBeforeDialogOpen", "Fires on client side before dialog open.")
		]
		public string OnClientBeforeDialogOpen
		{
			get
			{
				object onClientBeforeDialogOpen = ViewState["OnClientBeforeDialogOpen"];
				if (onClientBeforeDialogOpen == null) { return String.Empty; }
				return (string)onClientBeforeDialogOpen;
			}
			set
			{
				ViewState["OnClientBeforeDialogOpen"] = value == string.Empty ? null : value;
			}
		}
		#endregion ** OnClientBeforeDialogOpen
		/// <summary>
		/// Fires on the client side after cells selection changed.
		/// </summary>
		[
		Bindable(false),
		ClientSideHandlerArgs("eventArgs"),
		Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor", typeof(UITypeEditor)),
		DefaultValue(""),
		C1.Util.Localization.C1Category("Client Side Events"),
		C1.Util.Localization.C1Description("C1WebSchedule.OnClientCellsSelectionChanged", "Fires on the client side after cells selection changed.")
		]
		public string OnClientCellsSelectionChanged
		{
			get
			{
				object onClientCellsSelectionChanged = ViewState["OnClientCellsSelectionChanged"];
				if (onClientCellsSelectionChanged == null) { return String.Empty; }
				return (string)onClientCellsSelectionChanged;
			}
			set
			{
				ViewState["OnClientCellsSelectionChanged"] = value == string.Empty ? null : value;
			}
		}

		#endregion ** client events

		#region ** state management

		/// <summary>
		/// Create an instance of state bag items (a dictionary)
		/// </summary>
		/// <param name="state">state saved in the viewstate field.</param>
		protected override void LoadViewState(object state)
		{
			if (state != null)
			{
				// Expects the three-slot array written by SaveViewState, with the base control
				// state in slot 0 and the storage state in slot 2. State that is not an object
				// array makes this cast throw.
				object[] baseState = (object[])state;
				int len = baseState.Length;
				if ((len > 0) && (baseState[0] != null))
					base.LoadViewState(baseState[0]);
                // Going through DataStorage creates the storage if needed, before its saved state
                // is loaded into it.
                if ((len > 2) && (baseState[2] != null))
                    ((IStateManager)DataStorage).LoadViewState(baseState[2]);
			}
		}

		/// <summary>
		/// Save ViewState fields in the state bag items (a dictionary).
		/// </summary>
		/// <returns>An object, which is used for the ViewState instead of of normally 
		/// returned Hashtable. This object incorporates all the data originally in the Hashtable.</returns>
		protected override object SaveViewState()
		{
			// Always returns three slots, even when there is little to save. Slot 1 is never
			// written, and slot 2 stays null when the storage was never created.
			object[] rtState = new object[3];
			rtState[0] = base.SaveViewState();

			if (_C1WebScheduleStorage != null)
				rtState[2] = ((IStateManager)_C1WebScheduleStorage).SaveViewState();
			return rtState;
		}

		/// <summary>
		/// Tracking of state changes. All and any state modifications will be stored in the StateBag
		/// </summary>
		protected override void TrackViewState()
		{
			// The base control starts tracking first. The storage then tracks too if it exists;
			// one created later starts tracking inside the DataStorage getter.
			base.TrackViewState();
			if (_C1WebScheduleStorage != null)
				((IStateManager)_C1WebScheduleStorage).TrackViewState();
		}

		#endregion ** state management

		#region ** client-server methods

		/// <summary>
		/// Overridden to register the client script descriptor of the current server control.
		/// </summary>
		protected override List<ScriptDescriptor> GetScriptDescriptors()
		{
			List<System.Web.UI.ScriptDescriptor> descriptors = base.GetScriptDescriptors();
			// Ties the client type C1.Web.UI.Controls.MisaVia.MisaVia to this control's element
			// id.
			descriptors.Add(new ScriptControlDescriptor("C1.Web.UI.Controls.MisaVia.MisaVia", this.ClientID));
			return descriptors;
		}

		/// <summary>
		/// Overridden to register the client script resources for the current server control .
		/// </summary>
		protected override List<ScriptReference> GetScriptReferences()
		{
			List<ScriptReference> references = base.GetScriptReferences();
			// The client script is an embedded resource of the executing assembly.
			ScriptReference reference = new ScriptReference("C1.Web.UI.Controls.MisaVia.Resources.MisaViaClient.js", System.Reflection.Assembly.GetExecutingAssembly().FullName);
			reference.NotifyScriptLoaded = true;
			references.Add(reference);
			return references;
		}
		#endregion ** client-server methods

		#region ** themes

		/// <summary>
		/// Gets C1WebSchedule predefined visual style names.
		/// For design time purpose only.
		/// </summary>
		public override string[] EmbeddedVisualStyles
		{
			get
			{
				// A new array is returned on each call.
				return new string[] {
					"ArcticFox", "Office2007Black",
					"Office2007Blue", "Office2007Silver",
					"Vista"};
			}
		}
		#endregion ** themes

		#region ** override methods

		/// <summary>
		/// Creates child controls for C1WebSchedule.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Nine dialog windows are built with ids derived from this control's ID, for example
			// Schedule1_appointmentdialog. They are added as children before
			// base.CreateChildControls runs, and RenderChildrenControl later writes them out.
			C1Window.C1Window dialogAppointment = CreateWindowObject("appointmentdialog");
			C1Window.C1Window dialogRecurrense = CreateWindowObject("recurrencedialog");
			C1Window.C1Window dialogResource = CreateWindowObject("resourcedialog");
			C1Window.C1Window dialogResourceEdit = CreateWindowObject("resourceeditdialog");

			C1Window.C1Window dialogCategory = CreateWindowObject("categorydialog");
			C1Window.C1Window dialogCategoryEdit = CreateWindowObject("categoryeditdialog");

			C1Window.C1Window dialogContact = CreateWindowObject("contactdialog");
			C1Window.C1Window dialogContactEdit = CreateWindowObject("contacteditdialog");

			C1Window.C1Window dialogReminder = CreateWindowObject("reminderdialog");

			Controls.Add(dialogAppointment);
			Controls.Add(dialogRecurrense);
			Controls.Add(dialogResource);
			Controls.Add(dialogResourceEdit);
			Controls.Add(dialogCategory);
			Controls.Add(dialogCategoryEdit);
			Controls.Add(dialogContact);
			Controls.Add(dialogContactEdit);
			Controls.Add(dialogReminder);
			base.CreateChildControls();
		}

		private C1Window.C1Window CreateWindowObject(string windowID)
		{
			C1Window.C1Window dialogNewAppointment = new C1Window.C1Window("YOUR_CONTAINER_KEY");
			dialogNewAppointment.ID = this.ID + "_" + windowID;
			// Each dialog copies this control's visual style settings, cannot be resized,
			// minimized or maximized, closes on Escape, and is centered on the page.
			dialogNewAppointment.VisualStyle = VisualStyle;
			dialogNewAppointment.AllowResize = false;		
			dialogNewAppointment.StatusVisible = false;
			dialogNewAppointment.UseEmbeddedVisualStyles = UseEmbeddedVisualStyles;
			dialogNewAppointment.VisualStylePath = VisualStylePath;
			dialogNewAppointment.CaptionButtons.MinimizeButton.Visible = false;
			dialogNewAppointment.CaptionButtons.MaximizeButton.Visible = false;
			dialogNewAppointment.OnEscPressedClose = true;
			dialogNewAppointment.StartPosition = C1Window.C1WindowPosition.Page;
			dialogNewAppointment.HorizontalAlign = C1Window.HorizontalPosition.Center;
			dialogNewAppointment.VerticalAlign = C1Window.VerticalPosition.Middle;

			return dialogNewAppointment;
		}

		/// <summary>
		/// Render method.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object to render to.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// When the control is hidden, none of the schedule is written, but script descriptors
			// are still registered at run time and the design-time style is still rendered.
			if (this.Visible == true)
			{
				Licensing.LicCheck.RenderLicenseWebComment(writer, IsDesignMode);

				// If any storage has unsaved changes, they are written to the data file, and a
				// failed save stops rendering with an InvalidOperationException. Otherwise the
				// file is loaded here once if OnInit has not already loaded it.
				if (DataStorage.IsNeedSaveDataToFile())
				{
					if (!this.SaveScheduleDataToLocalFile())
					{
						throw new InvalidOperationException(C1.Util.Localization.C1Localizer.GetString("Schedule data could not be saved to the data file."));
					}
				}
				else
				{
					if (!_isDataFileLoaded)
					{
						LoadScheduleDataFromLocalFile();
						_isDataFileLoaded = true;
					}
				}

				// The renderer built in the constructor is given this writer before it produces
				// the markup.
				renderer.SetWriter(writer);
				renderer.Render();
			}
			if (!IsDesignMode)
				CurrentScriptManager.RegisterScriptDescriptors(this);

			base.ThemeHelper.RenderDesignTimeVisualStyle(writer);
		}

		internal void RenderChildrenControl(HtmlTextWriter writer)
		{
			// Exposes the protected RenderChildren to other types in the assembly, so the child
			// dialogs can be written at the point they choose.
			RenderChildren(writer);
		}

		/// <summary>
		/// Method call on the PreRender stage of the control life cycle.
		/// </summary>
		/// <param name="e">Event parameters.</param>
		protected override void OnPreRender(EventArgs e)
		{
			// License enforcement comes first, using the result computed in the constructor.
			Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, this.Page, this);
			base.OnPreRender(e);

			base.ThemeHelper.RegisterRunTimeVisualStyle();

			// Registering with the script manager here is what lets Render register the script
			// descriptors.
			CurrentScriptManager.RegisterScriptControl<MisaVia>(this);

			if (this.Visible == true)
			{
				string argScript;
				string referenceFunc;

				// Builds a client function named DoClientCallBack followed by the UniqueID that
				// starts an asynchronous callback. Its result and errors go to onCallbackComplete
				// and onCallbackError on the window property named by ID, for example
				// window.Schedule1.onCallbackComplete. On the server the call runs
				// RaiseCallbackEvent and then GetCallbackResult.
				argScript = Page.ClientScript.GetCallbackEventReference(this, "arg", "window." + this.ID + ".onCallbackComplete", null, "window." + this.ID + ".onCallbackError", true);
				referenceFunc = "function DoClientCallBack" + this.UniqueID + "(arg, context) { " + argScript + "} ";
				// Registered under the key ID plus "CallBack", so the block is emitted once per
				// control id.
				ScriptManagerHelper.RegisterClientScriptBlock(this, GetType(), this.ID + "CallBack", referenceFunc, true);
			}
		}

		internal string getScriptInitStartText()
		{
			string res = "";
			// Opens a script tag and a function named __initialize plus ClientID. The generated
			// code looks for the element ClientID_main_div; if it is not there yet, the function
			// re-registers itself for the window load event and returns. Text written between this
			// and getScriptInitEndText forms the function body.
			res += "<script type=\"text/javascript\" language=\"javascript\">";

			res += "function __initialize" + this.ClientID + "() {";
			res += "var aTestElem = get_element_by___id(\"" + this.ClientID + "_main_div\");";

			res += "if(aTestElem == null) {";

			res += "Add__EventListener('load', window, __initialize" + this.ClientID + ");";

			res += "return;";
			res += "}";

			return res;
		}

		internal string getScriptInitEndText()
		{
			string res = "";
			// Closes the function opened by getScriptInitStartText, calls it at once and ends the
			// script tag, so the two methods must be used as a pair.
			res += "}";

			res += "__initialize" + this.ClientID + "();";

			res += "</script>\n";
			return res;
		}

		internal string GetBoldedDatesMSJsonArr()
		{
			DateTime date1;
			// dateFrom is compared with this constant so that subtracting four months cannot fall
			// below DateTime.MinValue. For anchor months at or before it, the range starts at the
			// anchor month itself.
			DateTime TRANSFERING_DATE_RANGE_MONTH = new DateTime(1, 5, 1);

			// The anchor is the selected date, or today when nothing is selected.
			if (SelectedDates.Count > 0)
				date1 = SelectedDate.Value;
			else
			{
				DateTime _now = DateTime.Now;
				date1 = new DateTime(_now.Year, _now.Month, _now.Day);
			}

			// The range runs from four months before the anchor month's first day to five months
			// after it. A March anchor, for example, gives November 1 of the year before up to
			// August 1.
			DateTime dateFrom = new DateTime(date1.Year, date1.Month, 1);
			if (dateFrom > TRANSFERING_DATE_RANGE_MONTH)
				dateFrom = dateFrom.AddMonths(-4);
			DateTime dateTo = new DateTime(date1.Year, date1.Month, 1).AddMonths(5);

			// for C1Calendar transfering purpose we should prepare dates range only for months range
			SelectedDatesCollection sdc = new SelectedDatesCollection(new System.Collections.ArrayList());

			// Every occurrence returned for this range marks the days it spans.
			AppointmentList al = DataStorage.AppointmentStorage.Appointments.GetOccurrences(dateFrom, dateTo);
			for (int i = 0; i < al.Count; i++)
			{
				Appointment app = al[i];

				DateTime endDate = new DateTime(app.End.Year, app.End.Month, app.End.Day);
				// Days are walked from the start date to the end date, but the loop stops at the
				// first day whose midnight is not before End, so an appointment ending exactly at
				// midnight does not mark the next day. Starting at 10:00 on day one and ending at
				// 00:00 on day three marks days one and two.
				for (DateTime d = new DateTime(app.Start.Year, app.Start.Month, app.Start.Day); d <= endDate; d = d.AddDays(1))
				{
					if (d >= app.End)
						break;
					// Each day is added once, in the order it is met; the list is not sorted.
					if (sdc.Contains(d) == false)
						sdc.Add(d);
				}
			}
			// The days become a JSON array of Unix-epoch milliseconds, or "[]" when none were
			// found.
			string jsonArr = "[";

			for (int i = 0; i < sdc.Count; i++)
			{
				if (i > 0)
					jsonArr += ",";
				jsonArr += MisaViaDataToWebHelper.getUnixMillisecondsFromDate(sdc[i]).ToString();
			}

			jsonArr += "]";

			return jsonArr;
		}

		private string GetUnsavedDescription(Hashtable aHashtable, CultureInfo culture, CalendarInfo info)
		{
			// Writes the recurrence as localized text from a table shaped like the one
			// ConvertRecurrencePatern returns. Every key read here must be present with the exact
			// type, because the unboxing casts throw otherwise.
			string res = string.Empty;

			RecurrenceTypeEnum type = (RecurrenceTypeEnum)aHashtable["RecurrenceType"];
			int interval = (int)aHashtable["Interval"];
			int dayOfMonth = (int)aHashtable["DayOfMonth"];
			int monthOfYear = (int)aHashtable["MonthOfYear"];
			bool noEndDate = (bool)aHashtable["NoEndDate"];
			WeekOfMonthEnum instance = (WeekOfMonthEnum)aHashtable["Instance"];
			DateTime patternStartDate = (DateTime)aHashtable["PatternStartDate"];
			DateTime patternEndDate = (DateTime)aHashtable["PatternEndDate"];
			int occurrences = (int)aHashtable["Occurrences"];
			DateTime startTime = (DateTime)aHashtable["StartTime"];
			DateTime endTime = (DateTime)aHashtable["EndTime"];
			TimeSpan duration = (TimeSpan)aHashtable["Duration"];
			WeekDaysEnum dayOfWeekMask = (WeekDaysEnum)aHashtable["DayOfWeekMask"];

			// The weekday list feeds the Weekly and Nth cases. For MonthlyNth and YearlyNth an
			// empty list returns an error text at once, without the ending clause.
			List<DayOfWeek> weekDays = GetDaysOfWeek(info, dayOfWeekMask);

			switch (type)
			{
				case RecurrenceTypeEnum.Daily:
					if (interval == 1)
					{
						res = C1.Util.Localization.C1Localizer.GetString("Occurs every day");
					}
					else
					{
						res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs every {0} days"),
							interval.ToString(culture));
					}
					break;
				case RecurrenceTypeEnum.Workdays:
					{
						res = C1.Util.Localization.C1Localizer.GetString("Occurs every week day");
					}
					break;
				case RecurrenceTypeEnum.Monthly:
					{
						if (interval == 1)
						{
							res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs day {0} of every 1 month"), dayOfMonth.ToString(culture));
						}
						else
						{
							// The arguments are passed in a fixed order, and the localized format
							// decides where each appears, so {1} may be shown before {0}.
							res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs day {1} of every {0} months"), interval.ToString(culture), dayOfMonth.ToString(culture));
						}
					}
					break;
				case RecurrenceTypeEnum.MonthlyNth:
					{
						if (weekDays.Count == 0)
						{
							return C1.Util.Localization.C1Localizer.GetString("incorrect reccurrence pattern");
						}
						if (interval == 1)
						{
							res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs the {0} {1} of every 1 month"), C1.MisaVia.CalendarInfo.GetInstanceName(instance), GetDayOfWeekMaskDescription(false, weekDays, dayOfWeekMask, culture));
						}
						else
						{
							res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs the {1} {2} of every {0} months"), interval.ToString(culture), C1.MisaVia.CalendarInfo.GetInstanceName(instance), GetDayOfWeekMaskDescription(false, weekDays, dayOfWeekMask, culture));
						}
					}
					break;
				case RecurrenceTypeEnum.Weekly:
					if (interval == 1)
					{
						res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs every {0}"), GetDayOfWeekMaskDescription(true, weekDays, dayOfWeekMask, culture));
					}
					else
					{
						res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs every {0} weeks on {1}"), interval.ToString(culture), GetDayOfWeekMaskDescription(true, weekDays, dayOfWeekMask, culture));
					}
					break;
				case RecurrenceTypeEnum.Yearly:
					res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs every {1} {0}"), dayOfMonth.ToString(culture), C1.MisaVia.CalendarInfo.GetGenitiveMonthName(monthOfYear, culture));
					break;
				case RecurrenceTypeEnum.YearlyNth:
					if (weekDays.Count == 0)
					{
						return C1.Util.Localization.C1Localizer.GetString("incorrect reccurrence pattern");
					}
					res = string.Format(C1.Util.Localization.C1Localizer.GetString("Occurs the {0} {1} of {2}"), (C1.MisaVia.CalendarInfo.GetInstanceName(instance)), GetDayOfWeekMaskDescription(false, weekDays, dayOfWeekMask, culture), C1.MisaVia.CalendarInfo.GetGenitiveMonthName(monthOfYear, culture));
					break;
				// An unknown type leaves the text empty, so only the ending clause below is
				// produced.
				default:
					break;
			}

			// Exactly one ending clause is added. With no end date it shows the start date and
			// times; otherwise a positive occurrence count takes precedence, and the pattern end
			// date is shown only when occurrences is zero.
			if (noEndDate)
			{
				res += string.Format(C1.Util.Localization.C1Localizer.GetString(" effective {0} from {1} to {2}."), patternStartDate.ToShortDateString(), startTime.ToShortTimeString(), endTime.ToShortTimeString());
			}
			else if (occurrences > 0)
			{
				res += string.Format(C1.Util.Localization.C1Localizer.GetString(" effective {0} from {1} to {2}, {3} times."),
					patternStartDate.ToShortDateString(), startTime.ToShortTimeString(), endTime.ToShortTimeString(), occurrences.ToString());
			}
			else
			{
				res += string.Format(C1.Util.Localization.C1Localizer.GetString(" effective {0} until {1} from {2} to {3}."),
					patternStartDate.ToShortDateString(), patternEndDate.ToShortDateString(), startTime.ToShortTimeString(), endTime.ToShortTimeString());
			}
			return res;
		}

		private string GetDayOfWeekMaskDescription(bool enumeration, List<DayOfWeek> listDays, WeekDaysEnum dayOfWeekMask, CultureInfo culture)
		{
			string res = "";
			string delimeter = ", ";

			// An empty list yields an empty string in both modes.
			if (listDays.Count == 0)
			{
				return res;
			}
			if (enumeration == false)
			{
				// In the non-enumerating mode, the whole week, work days and weekend each get a
				// single word, and any other mask falls back to listing the days. A list of seven
				// days counts as every day even when the mask was built day by day.
				if (dayOfWeekMask == WeekDaysEnum.EveryDay || listDays.Count == 7)
				{
					res = C1.Util.Localization.C1Localizer.GetString("day");
				}
				else if (dayOfWeekMask == WeekDaysEnum.WorkDays)
				{
					res = C1.Util.Localization.C1Localizer.GetString("week day");
				}
				else if (dayOfWeekMask == WeekDaysEnum.WeekendDays)
				{
					res = C1.Util.Localization.C1Localizer.GetString("weekend");
				}
				else
				{
					enumeration = true;
				}
			}
			if (enumeration)
			{
				// Day names are joined with ", ", and the trailing delimiter is cut off; the list
				// cannot be empty here because of the check above.
				foreach (DayOfWeek day in listDays)
				{
					res += C1.MisaVia.CalendarInfo.GetDayOfWeekName(day, culture) + delimeter;
				}
				res = res.Substring(0, res.Length - delimeter.Length);
			}
			return res;
		}

		private List<DayOfWeek> GetDaysOfWeek(CalendarInfo info, WeekDaysEnum dayOfWeekMask)
		{
			List<DayOfWeek> res = new List<DayOfWeek>();

			// The three named masks are matched by exact equality before individual flags are
			// tested. EveryDay gives Sunday through Saturday, WorkDays copies info.WorkDays, and
			// WeekendDays takes the days not in info.WorkDays.
			if (dayOfWeekMask == WeekDaysEnum.EveryDay)
			{
				for (int i = 0; i < 7; i++)
				{
					res.Add((DayOfWeek)i);
				}
				return res;
			}
			if (dayOfWeekMask == WeekDaysEnum.WorkDays)
			{
				foreach (DayOfWeek day in info.WorkDays)
				{
					res.Add(day);
				}
				return res;
			}
			if (dayOfWeekMask == WeekDaysEnum.WeekendDays)
			{
				for (int i = 0; i < 7; i++)
				{
					if (info.WorkDays.Contains((DayOfWeek)i) == false)
					{
						res.Add((DayOfWeek)i);
					}
				}
				return res;
			}
			// For other masks, each flag is tested in alphabetical order of the English day names.
			// So Monday plus Wednesday yields Monday, Wednesday, but Friday plus Monday yields
			// Friday, Monday, and descriptions list the days in this order.
			if ((dayOfWeekMask & WeekDaysEnum.Friday) != 0)
			{
				res.Add(DayOfWeek.Friday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Monday) != 0)
			{
				res.Add(DayOfWeek.Monday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Saturday) != 0)
			{
				res.Add(DayOfWeek.Saturday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Sunday) != 0)
			{
				res.Add(DayOfWeek.Sunday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Thursday) != 0)
			{
				res.Add(DayOfWeek.Thursday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Tuesday) != 0)
			{
				res.Add(DayOfWeek.Tuesday);
			}
			if ((dayOfWeekMask & WeekDaysEnum.Wednesday) != 0)
			{
				res.Add(DayOfWeek.Wednesday);
			}
			return res;
		}

		private Hashtable ConvertRecurrencePatern(Hashtable aHashtable)
		{
			// Defaults used for any missing key: weekly, interval 1, day and month 1, no end date,
			// first week, zero occurrences, an empty mask, and a default DateTime for the start
			// date and times.
			RecurrenceTypeEnum type = RecurrenceTypeEnum.Weekly;
			int interval = 1;
			int dayOfMonth = 1;
			int monthOfYear = 1;
			bool noEndDate = true;
			WeekOfMonthEnum instance = WeekOfMonthEnum.First;
			DateTime patternStartDate = new DateTime();
			DateTime patternEndDate = patternStartDate.AddMonths(2);
			int occurrences = 0;
			DateTime startTime = patternStartDate;
			DateTime endTime = startTime;
			TimeSpan dur = new TimeSpan();
			WeekDaysEnum dayOfWeekMask = WeekDaysEnum.None;
			Hashtable res = new Hashtable();

			if (aHashtable["RecurrenceType"] != null)
			{
					// Present values are converted through their type converter, or through
					// ToString and Parse. A value that does not parse throws out of this method.
					type = (RecurrenceTypeEnum)(new RecurrenceTypeEnumConverter()).ConvertFrom(aHashtable["RecurrenceType"]);
			}
			res["RecurrenceType"] = type;

			if (aHashtable["Interval"] != null)
			{
					string str_interval = aHashtable["Interval"].ToString();
					interval = int.Parse(str_interval);
			}
			res["Interval"] = interval;

			if (aHashtable["DayOfMonth"] != null)
			{
					string str_dayOfMonth = aHashtable["DayOfMonth"].ToString();
					dayOfMonth = int.Parse(str_dayOfMonth);
			}
			res["DayOfMonth"] = dayOfMonth;

			if (aHashtable["MonthOfYear"] != null)
			{
					string str_month = aHashtable["MonthOfYear"].ToString();
					monthOfYear = int.Parse(str_month);
			}
			res["MonthOfYear"] = monthOfYear;


			if (aHashtable["NoEndDate"] != null)
			{
					string str_noEndDate = aHashtable["NoEndDate"].ToString();
					noEndDate = bool.Parse(str_noEndDate);
			}
			res["NoEndDate"] = noEndDate;

			if (aHashtable["Instance"] != null)
			{
					instance = (WeekOfMonthEnum)(new WeekOfMonthEnumConverter()).ConvertFrom(aHashtable["Instance"]);
			}
			res["Instance"] = instance;

			if (aHashtable["PatternStartDate"] != null)
			{
				string str = aHashtable["PatternStartDate"].ToString();
				patternStartDate = MisaViaDataToWebHelper.GetDateTimeFromWeb(str);
			}
			res["PatternStartDate"] = patternStartDate;

			if (aHashtable["PatternEndDate"] != null)
			{
				string str = aHashtable["PatternEndDate"].ToString();
				patternEndDate = MisaViaDataToWebHelper.GetDateTimeFromWeb(str);
			}
			else
			{
				// Without an end date the pattern ends two months after its start.
				patternEndDate = patternStartDate.AddMonths(2);
			}
			res["PatternEndDate"] = patternEndDate;

			if (aHashtable["Occurrences"] != null)
			{
				string str_occ = aHashtable["Occurrences"].ToString();
				occurrences = int.Parse(str_occ);
			}
			res["Occurrences"] = occurrences;

			if (aHashtable["StartTime"] != null)
			{
				string str = aHashtable["StartTime"].ToString();
				startTime = MisaViaDataToWebHelper.GetDateTimeFromWeb(str);
			}
			res["StartTime"] = startTime;

			// EndTime is derived, not read: it is StartTime plus the parsed Duration, or equal to
			// StartTime when no duration is sent. A 09:00 start with a 90-minute duration ends at
			// 10:30.
			if (aHashtable["Duration"] != null)
			{
				string str = aHashtable["Duration"].ToString();
				dur = MisaViaDataToWebHelper.GetDurationFromWeb(str);
				endTime = startTime + dur;
			}
			res["Duration"] = dur;
			res["EndTime"] = endTime;

			if (aHashtable["DayOfWeekMask"] != null)
			{
				string str = aHashtable["DayOfWeekMask"].ToString();
				dayOfWeekMask = (WeekDaysEnum)(new WeekDaysEnumConverter()).ConvertFrom(str);
			}
			res["DayOfWeekMask"] = dayOfWeekMask;

			// The returned table holds every key GetUnsavedDescription reads, each with the type
			// that method casts it to.
			return res;
		}

		private string callbackArgument;
		private int _UidsCount = 0;

		/// <summary>
		/// Executes the command passed with the last callback and returns its result.
		/// </summary>
		/// <returns>The JSON encoded command result.</returns>
		public string GetCallbackResult()
		{
			// Runs after RaiseCallbackEvent has stored the argument, which is the order in which
			// ICallbackEventHandler members are called. The argument must be JSON with Command and
			// Args entries, and a missing one makes ToString throw.
			Hashtable argsHash = C1.Web.UI.Utils.Json.JsonHelper.StringToObject(callbackArgument);
			string cName = argsHash["Command"].ToString();
			string aArgs = argsHash["Args"].ToString();

			ICommand command;
			// The command name selects the implementation from CommandFactory, which receives the
			// raw Args text and this control.
			command = CommandFactory.CreateCommand(cName, aArgs, this);
			string sResult = command.Execute();

			Hashtable resultHash = new Hashtable();
			resultHash["Command"] = cName;
			// The command output is encoded with UTFSupport before it is wrapped, together with
			// the command name, into the JSON reply.
			resultHash["Result"] = C1.Web.UI.Utils.UTFSupport.EncodeString(sResult);

			return C1.Web.UI.Utils.Json.JsonHelper.ObjectToString(resultHash, this);
		}

		/// <summary>
		/// Raises the callback event.
		/// </summary>
		/// <param name="eventArgument">Event argument.</param>
		public void RaiseCallbackEvent(string eventArgument)
		{
			// Only stores the argument; the work happens in GetCallbackResult.
			callbackArgument = eventArgument;
		}

		#region IC1UrlResolutionService interface
		/// <summary>
		/// Resolves a server-relative URL and returns the client-resolvable version of the URL.
		/// </summary>
		/// <param name="relativeUrl">The relative URL.</param>
		/// <returns>Client-resolvable URL corresponding to the <paramref name="relativeUrl"/> parameter.</returns>
		public string ResolveClientUrlOrResource(string relativeUrl)
		{
			// Delegates to ResolveClientUrl, so "res:" URLs become web resource URLs here too.
			return ResolveClientUrl(relativeUrl);
		}
		#endregion IC1UrlResolutionService interface
		#endregion ** override methods

		#region ** public methods
		internal string GenerateUIDString()
		{
			// Ids run u1, u2, u3 and so on. They are counted per control instance, so they restart
			// with each new instance.
			_UidsCount += 1;
			return "u" + _UidsCount.ToString();
		}

		#endregion ** public methods

		#region ** implementation
		internal DateTime calculateViewStartDate()
		{
			DateTime start;
			// The start is the date part of the selection, or today when nothing is selected.
			if (SelectedDates.Count > 0)
			{
				start = SelectedDate.Value;
				start = new DateTime(start.Year, start.Month, start.Day);
			}
			else
			{
				DateTime _now = DateTime.Now;
				start = new DateTime(_now.Year, _now.Month, _now.Day);
			}

			// The month view starts from the first of the month. Month and week views then step
			// back to CalendarInfo.WeekStart: with Sunday as week start, a Wednesday moves back
			// three days. A day view keeps the day itself.
			if (ViewType == ScheduleViewEnum.MonthView)
				start = new DateTime(start.Year, start.Month, 1);

			if (ViewType == ScheduleViewEnum.MonthView ||
				ViewType == ScheduleViewEnum.WeekViewWorkWeek ||
				ViewType == ScheduleViewEnum.WeekViewWeekHorizontal ||
				ViewType == ScheduleViewEnum.WeekViewWeekVertical)
			{
				for (DayOfWeek ws = CalendarInfo.WeekStart; start.DayOfWeek != ws; start = start.AddDays(-1));
			}
			return start;
		}

		internal DateTime calculateViewEndDate()
		{
			// Recomputes the same anchor as calculateViewStartDate and then extends it for each
			// view type.
			DayOfWeek ws = CalendarInfo.WeekStart;

			DateTime end;
			if (SelectedDates.Count > 0)
			{
				end = SelectedDate.Value;
				end = new DateTime(end.Year, end.Month, end.Day);
			}
			else
			{
				DateTime _now = DateTime.Now;
				end = new DateTime(_now.Year, _now.Month, _now.Day);
			}

			if (ViewType == ScheduleViewEnum.MonthView)
				end = new DateTime(end.Year, end.Month, 1);

			DateTime endDate = end;
			if (ViewType == ScheduleViewEnum.MonthView ||
				ViewType == ScheduleViewEnum.WeekViewWorkWeek ||
				ViewType == ScheduleViewEnum.WeekViewWeekHorizontal ||
				ViewType == ScheduleViewEnum.WeekViewWeekVertical)
			{
				while (endDate.DayOfWeek != ws)
				{
					endDate = endDate.AddDays(-1);
				}
			}

			end = endDate;
			// A day view ends at 23:59:59 of the selected day.
			if (ViewType == ScheduleViewEnum.DayView)
				end = endDate.Add(new TimeSpan(23, 59, 59));

			if (ViewType == ScheduleViewEnum.MonthView)
			{
				// A month view ends at the first week start on or after one month past the rewound
				// start. Week views end seven days after the week start, where the loop already
				// stands on the week start and does not move. The work week ends five days after
				// it, so a Sunday week start gives Friday at midnight.
				end = endDate.AddMonths(1);
				for (; end.DayOfWeek != ws; end = end.AddDays(1)) { }
			}
			else if (ViewType == ScheduleViewEnum.WeekViewWeekHorizontal ||
					ViewType == ScheduleViewEnum.WeekViewWeekVertical)
			{
				end = endDate.AddDays(7);
				for (; end.DayOfWeek != ws; end = end.AddDays(1)) { }
			}
			else if (ViewType == ScheduleViewEnum.WeekViewWorkWeek)
			{
				end = endDate.AddDays(5);
			}

			// Any other view type returns the selected day at midnight.
			return end;
		}
		#endregion ** implementation

		#region ** private methods

		private string GetDesignTimeActiveDocumentPath(IServiceProvider provider)
		{
			// By reflection, looks up a COM type from the stored class id, asks the site for a
			// service of that type, and reads its ActiveDocument and then that document's Path. An
			// empty string is returned when the type, the service or the document is not
			// available.
			BindingFlags flags = BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public;
			Type type = Type.GetTypeFromCLSID(this.designTimeEnvironmentCLSID, false);
			if (type != null)
			{
				object environment = provider.GetService(type);
				if (environment != null)
				{
					object activeDocument = type.InvokeMember("ActiveDocument", flags, null, environment, new object[0]);
					if (activeDocument != null)
					{
						return activeDocument.GetType().InvokeMember("Path", flags, null, activeDocument, new object[0]) as string;
					}
				}
			}
			return String.Empty;
		}
		#endregion ** private methods
	}
	#endregion
}

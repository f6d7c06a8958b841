using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.Reflection;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using C1.Web.UI.Localization;
using ControlResources = C1.Web.UI.Localization.C1Localizer;
using Utils = C1.Web.UI.Utils;
using System.ComponentModel.Design;

namespace C1.Web.UI.Controls.GaldaZo
{
	#region ** C1DateInput

	/// <summary>
	/// Represents a class that extends masked input . Combines calendar and DateTime mask to provide user friendly 
	/// masked input for date and time.
	/// </summary>
	[ToolboxData("<{0}:C1DateInput runat=server  Height=\"22px\" Width=\"155px\"></{0}:C1DateInput>")]
	[System.ComponentModel.LicenseProvider()]
	[ToolboxBitmap(typeof(C1DateInput), "C1DateInput.C1DateInput.bmp")]
	[DefaultEvent("DateChanged")]
	[DefaultProperty("Date")]
	public class C1DateInput : C1MaskedInput, C1.Web.UI.Interfaces.IC1CalendarConsumer
	{

		/// <summary>
		/// Cached result of parseDateFormatIntoDatePattern; refreshed only by
		/// updateDateTextProvider, so it goes stale if the culture or Date changes without that
		/// call.
		/// </summary>
		private string _dateFormatResultPattern = "";

		///<summary>
		///Initialize new instance of the C1DateInput class. 
		///</summary>
		public C1DateInput() : base()
		{
			// Runs at construction so Text and DateFormatResultPattern already reflect the default
			// Date (DateTime.MinValue) and the default "d" format.
			this.updateDateTextProvider(true);
		}

		internal C1DateInput(string key)	: base(key) 
		{
			this.updateDateTextProvider(true);
		}

		#region DateFormat Public Property
		/// <summary>
		/// Gets or sets the format pattern which will be used (If DateFormat is single character.
		/// It will be translated to culture based pattern).
		/// </summary>
		[DefaultValue("d")]
		[C1Description("C1DateInput.DateFormat")]
		[C1Category("Category.Date")]
		[Bindable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Json(true, true, "d")]
		public string DateFormat
		{
			get 
			{
				object o = this.ViewState["DateFormat"]; 
				if (o == null)
				{
					return "d";
				}
				return (string)o;
			}
			set 
			{ 
				this.ViewState["DateFormat"] = value;
				// Any format change re-renders Text, because the resolved pattern depends on
				// DateFormat.
				this.updateDateTextProvider();
			}
		}
		#endregion

		#region DateFormatPattern Public Property
		/// <summary>
		/// Specifies the pattern which is actually used in text representation as date (possible
		/// translation of "d" DateFormat to culture based pattern string).
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DateInput.DateFormatResultPattern")]
		[C1Category("Category.Date")]
		[Bindable(false)]
		[ReadOnly(true)]
		[Json(true, true, "d")]
		public string DateFormatResultPattern
		{
			get {
				return this._dateFormatResultPattern; 
			}
		}
		#endregion

		#region Date Public Property
		/// <summary>
		/// Gets or sets the date for C1DateInput control.
		/// </summary>
		[DefaultValue(typeof(DateTime), null)]
		[C1Description("C1DateInput.Date")]
		[C1Category("Category.Date")]
		[Bindable(true)]
		[Json(true, true, null)]
		public DateTime Date
		{
			get 
			{ 
				object _date = this.ViewState["Date"];
				// A missing ViewState entry reads as DateTime.MinValue, which the rest of the
				// control treats as "no date set".
				DateTime date = (_date != null ? (System.DateTime)_date : DateTime.MinValue);
				return date;
			}
			set 
			{  
				// The old value is read before storing, so an unset Date compares as
				// DateTime.MinValue.
				DateTime dateOld = this.Date;
				this.ViewState["Date"] = value; 
				// Text is re-rendered before DateChanged fires, so handlers already see the new
				// Text.
				this.updateDateTextProvider(); 
				// DateChanged is raised only on a real change; assigning the same value twice
				// fires nothing.
				if (dateOld.CompareTo(value) != 0)
				{
					this.OnDateChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		#region StartYear Public Property
		/// <summary>
		/// Gets or sets the first possible year value for this control. For example you shouldn't be able to 
		/// write 0700 or 0699 - when StartYear is 700. The highest possible year is 9999.
		/// </summary>
		[DefaultValue(1950)]
		[C1Description("C1DateInput.StartYear")]
		[C1Category("Category.Behavior")]
		[Bindable(false)]
		[Json(true, true, 1950)]
		public int StartYear
		{
			get { 
				object o = this.ViewState["StartYear"]; 
				if (o == null)
				{
					return 1950;
				}
				return (int)o; 
			}
			set
			{
				// Out-of-range values (below 0 or above 9990) are dropped silently and the
				// previous StartYear is kept; no exception is thrown.
				if (value < 0 || value > 9990)
					return;
				this.ViewState["StartYear"] = value; 
			}
		}
		#endregion

		#region NullText Public Property
		/// <summary>
		///	Gets or sets the null text.
		/// </summary>
		[DefaultValue("Enter value here")]
		[C1Description("C1DateInput.NullText")]
		[C1Category("Category.Behavior")]
		[Bindable(false)]
		[Json(true, true, "Enter value here")]
		public string NullText
		{
			get { 
				object o = this.ViewState["NullText"]; 
				if (o == null)
				{
					return "Enter value here";
				}
				return (string)o; 
			}
			set { 
				this.ViewState["NullText"] = value;
				this.updateDateTextProvider();
			}
		}
		#endregion

		#region ShowNullText Public Property
		/// <summary>
		///  When this property is set to <b>false</b> , you should enter some enumeration part in order to avoid runtime exception, when setting 
		///  <see cref="ResetOnPrompt"/> property to <b>true</b>.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DateInput.ShowNullText")]
		[C1Category("Category.Behavior")]
		[Bindable(false)]
		[Json(true, true, false)]
		public bool ShowNullText
		{
			get { 
				object o = this.ViewState["ShowNullText"]; 
				if (o == null)
				{
					return false;
				}
				return (bool)o; 
			}
			set { 
				this.ViewState["ShowNullText"] = value; 
				this.updateDateTextProvider();
			}
		}
		#endregion

		#region Text
		/// <summary>
		/// Gets or sets the contents of the edit portion of an <see cref="C1DateInput"/> control. Not a calendar control text.
		/// </summary>
		[Bindable(false)]
		[C1Description("C1DateInput.Text")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { 
				return base.Text;
			}
			set { 
				 // Text is not stored directly; it must parse as a date, and then Text is rebuilt
				 // from Date. Unparseable text is ignored and Text keeps its old value.
				 if (SetDateFromText(value )) { this.updateDateTextProvider();}
			}
		}
		#endregion

		#region WebCalendar
		/// <summary>
		/// Specifies an ID of the associated C1WebCalendar control.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DateInput.WebCalendar")]
		[C1Category("Category.Calendar")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1CalendarIdUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string WebCalendar
		{
			get
			{
				object o = this.ViewState["WebCalendar"];
				if (o == null)
					return string.Empty;
				return (string) o;
			}
			set
			{
				// An empty ID is stored as null so the ViewState entry is cleared and the getter
				// falls back to string.Empty.
				this.ViewState["WebCalendar"] = (value == string.Empty) ? null : value; 
				this.updateDateTextProvider();
			}
		}

		#endregion

		#region ClientObjID

		/// <summary>
		/// LineDataBinder for CalendarAJAXComponent - Calendar ID.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [Json(true, true, "")]
		public string CalendarClientObjID
		{
			get 
			{
				// Yields the calendar's ClientID when it resolves, "" when an ID is set but no
				// such control exists, and "" when no ID is set.
				string id = this.WebCalendar;
				if (!string.IsNullOrEmpty(id))
				{
					Control control = GetWebCalendar();
					if (control != null)
					{
						id = control.ClientID;
					} 
					else
					{
						id = "";
					}
				}
				return id;
			}
		}

		#endregion

		/// <summary>
		/// Search the calendar control linked to picker
		/// </summary>
		/// <returns>Calendar</returns>
		private Control GetWebCalendar()
		{
			string calendarID = this.WebCalendar;
			if (string.IsNullOrEmpty(calendarID))
			{
				return null;
			}

			Control ctrl = null;
			// The naming container is searched first, so a calendar in the same container wins
			// over one with the same ID elsewhere on the page.
			if(this.NamingContainer != null)
			{
				ctrl = this.NamingContainer.FindControl(calendarID);
			}

			if (ctrl == null && this.Page != null)
			{
				ctrl = this.Page.FindControl(calendarID);
			}

			return ctrl;
		}


		#region CalendarPopupPosition Public Property
		/// <summary>
		/// Specifies where the calendar will be popup, at the current editbox position, at the middle.
		/// </summary>
		[DefaultValue(CalendarPopupPositionEnum.Current)]
		[C1Description("C1DateInput.CalendarPopupPosition")]
		[C1Category("Category.Calendar")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Json(true, true, CalendarPopupPositionEnum.Current)]
		public CalendarPopupPositionEnum CalendarPopupPosition
		{
			get
			{
				object o = this.ViewState["CalendarPopupPosition"];
				if (o == null)
				{
					return CalendarPopupPositionEnum.Current;
				}
				return (CalendarPopupPositionEnum)o;
			}
			set
			{
				this.ViewState["CalendarPopupPosition"] = value;
			}
		}
		#endregion

		#region UpDownAlign Public Property

		/// <summary>
		/// Determines the alignment of up-down button for maskededit.
		/// <seealso cref="ButtonsDisplayMode"/>
		/// </summary>
		[DefaultValue(ButtonsDisplayPosition.Right)]
		[C1Description("GaldaZoBase.UpDownAlign")]
		public override ButtonsDisplayPosition UpDownAlign
		{
			get 
			{
				object o = this.ViewState["UpDownAlign"];
				if (o == null)
				{
					return ButtonsDisplayPosition.Right;
				}
				return base.UpDownAlign;
			}
			set 
			{
				base.UpDownAlign = value;
			}

		}
		#endregion

		#region Browsable(false) in designer

		/// <summary>
		/// Override <see cref="C1MaskedInput.Mask"/>. We should prevent manual setting Mask in designer. It should be initizlized from Text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Mask
		{
			get
			{
				return base.Mask;
			}
			set
			{
				base.Mask = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.AllowPromptAsInput"/>. We should hide this property from user. It's always true on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowPromptAsInput
		{
			get
			{
				return base.AllowPromptAsInput;
			}
			set
			{
				base.AllowPromptAsInput = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.HidePromptOnLeave"/>. We should hide this property from user. It's always true on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool HidePromptOnLeave
		{
			get
			{
				return base.HidePromptOnLeave;
			}
			set
			{
				base.HidePromptOnLeave = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.PasswordChar"/>. We should hide *Passwords* feature from user - that doesn't match this subclass functions.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string PasswordChar
		{
			get
			{
				return base.PasswordChar;
			}
			set
			{
				base.PasswordChar = value;
			}
		}


		/// <summary>
		/// Override <see cref="C1MaskedInput.PromptChar"/>. We should hide this property from user. It's always '_' on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override char PromptChar
		{
			get
			{
				return base.PromptChar;
			}
			set
			{
				base.PromptChar = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.ResetOnPrompt"/>. We should hide this property from user. It's always true on our client library - when any more digit is
		/// entered and date it's full - it resets starting from leftmost bit.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool ResetOnPrompt
		{
			get
			{
				return base.ResetOnPrompt;
			}
			set
			{
				base.ResetOnPrompt = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.ResetOnSpace"/>. We should hide this property from user. It's always true on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool ResetOnSpace
		{
			get
			{
				return base.ResetOnSpace;
			}
			set
			{
				base.ResetOnSpace = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.ShowHintForEnumParts"/>. We should hide this property from user. It's always true on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool ShowHintForEnumParts
		{
			get
			{
				return base.ShowHintForEnumParts;
			}
			set
			{
				base.ShowHintForEnumParts = value;
			}
		}

		/// <summary>
		/// Override <see cref="C1MaskedInput.SkipLiterals"/>. We should hide this property from user. It's always true on our client library.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool SkipLiterals
		{
			get
			{
				return base.SkipLiterals;
			}
			set
			{
				base.SkipLiterals = value;
			}
		}
#endregion

		#region Events
		internal static readonly object DateChangedEventKey = new object();

		/// <summary>
		/// Occurs after value in the control changed.
		/// </summary>
		[C1Description("C1DateInput.DateChanged")]
		public event C1DateChangedEventHandler DateChanged
		{
			add
			{
				Events.AddHandler(C1DateInput.DateChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(C1DateInput.DateChangedEventKey, value);
			}
		}

		private void OnDateChanged(EventArgs args)
		{
			C1DateChangedEventHandler eh = (C1DateChangedEventHandler)Events[C1DateInput.DateChangedEventKey];
			if (eh != null)
			{
				eh(this, args);
			}
		}

		#region OnClientDateChanged Public Property
		/// <summary>
		/// Gets or sets declarative client JavaScript code  to the when the value in the 
		/// control is changed.
		/// </summary>
		[DefaultValue("")]
		[Json(true, true, "")]
		[Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
		[C1Description("C1DateInput.OnClientDateChanged")]
		[C1Category("Category.ClientSideEvents")]
		[Bindable(false)]
		public string OnClientDateChanged
		{
			get 
			{
				object o = this.ViewState["OnClientDateChanged"];
				if (o == null)
				{
					return string.Empty;
				}
				return (string)o; 
			}
			set 
			{ 
				this.ViewState["OnClientDateChanged"] = value; 
			
			}
		}
		#endregion

#endregion

#region internal methods
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void SetCalendarAtDesignTime(string calendarID)
		{
			// Special case for creating C1Calendar at DesignTime.
			if (string.IsNullOrEmpty(calendarID))
			{
				return;
			}

			// find calendar on current page, naming container
			if (this.Page == null) return;
			// Every failure in this design-time setup is swallowed; the method then returns with
			// no changes made after the failing step.
			try
			{
				Control calendarCtrl = C1DateInput.InternalResolveControlByID(calendarID, this.Page, this.NamingContainer);
				if (calendarCtrl != null)
				{	// change to unique id ( calendar can be inside the Panel, with prefix)
					// The ClientID is used from here on, because the calendar may sit inside a
					// container that adds a prefix to its ID.
					calendarID = calendarCtrl.ClientID;
					System.IServiceProvider provider = C1.Web.UI.Utils.Common.GetSite(calendarCtrl);
					if (provider != null)
					{
						IDesignerHost designerHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
						// The property changes below are grouped in one designer transaction so
						// they are applied and undone as one edit.
						DesignerTransaction transaction = designerHost.CreateTransaction("EditControl");
						using (transaction)
						{
							System.Windows.Forms.Design.IUIService uis = (System.Windows.Forms.Design.IUIService)provider.GetService(typeof(System.Windows.Forms.Design.IUIService));
							IComponentChangeService changeService = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
							// The calendar is changed only when the designer offers an IUIService;
							// otherwise only the UpdatePanel and button steps run.
							if (uis != null)
							{
								changeService.OnComponentChanging(calendarCtrl, null);
								PropertyDescriptor pd = TypeDescriptor.GetProperties(calendarCtrl)["PopupMode"];
								pd.SetValue(calendarCtrl, true);
								// SelectedDate is copied only when a Date is set, so the
								// calendar's own selection is kept for an empty input.
								if(this.Date != DateTime.MinValue)
								{
									pd = TypeDescriptor.GetProperties(calendarCtrl)["SelectedDate"];
									pd.SetValue(calendarCtrl, this.Date);
								}
								changeService.OnComponentChanged(calendarCtrl, null, null, null);
								transaction.Commit();
								C1DesignerWorker.UpdateDesigner(calendarCtrl, new String[] { "PopupMode", "SelectedDate" });
							}
						}
					}

					// The nearest enclosing UpdatePanel has its ContentTemplate written back, so
					// the calendar edits above persist in the page markup. Only the first match up
					// the parent chain is updated.
					for(Control parent = calendarCtrl.Parent; parent != null ; parent = parent.Parent)
					{
						if(parent.GetType().Name.Contains("UpdatePanel"))
						{
							C1DesignerWorker.GetTemplateContent(parent, "ContentTemplate" );
							PropertyDescriptor pd = TypeDescriptor.GetProperties(parent)["ContentTemplateContainer"];
							Control content = (Control)pd.GetValue(parent);
							string sContent = C1DesignerWorker.GetControlContent(content);
							if(sContent != "")
							{
								C1DesignerWorker.SetTemplateContent( parent, "ContentTemplate", sContent);
								C1DesignerWorker.UpdateDesigner(parent, "ContentTemplate");
							}
							break;
						}
					}
				}
				else
				{
					// Clearing the ID skips the custom button step below when no calendar was
					// found.
					calendarID = "";
				}

				if (!string.IsNullOrEmpty(calendarID))
					if (this.CustomButtonAlign == ButtonsDisplayPosition.None)
					{
					this.CustomButtonAlign = ButtonsDisplayPosition.Right;
					C1DesignerWorker.UpdateDesigner(this, "CustomButtonAlign");
					}
			}
			catch (Exception){}
		}
		internal void updateDateTextProvider()
		{
			this.updateDateTextProvider(false);
		}

		internal void updateDateTextProvider(bool isCalledFromConstructor)
		{
			// Order matters: the pattern must be resolved before it is used to format Date below.
			this._dateFormatResultPattern = parseDateFormatIntoDatePattern(this.DateFormat);
			this.Mask = "";
			// Writes base.Text, not this.Text, because this.Text's setter parses text back into
			// Date and would call this method again.
			base.Text = this.Date.ToString(_dateFormatResultPattern, UsedCulture);
		}

		private bool SetDateFromText(string  value)
		{
			try
			{
				// NullText means "no date"; it is replaced by the text of a default DateTime so it
				// parses to DateTime.MinValue.
				if (value == NullText)
				{
					DateTime _date = new DateTime();
					value = _date.ToString();
				}
				// The culture's general parser is tried first; ParseExact with the resolved
				// pattern is only a fallback for text it rejects.
				this.Date = Convert.ToDateTime(value, this.UsedCulture); 
				return true;
			}
			catch (Exception)
			{
				try
				{
					this.Date = DateTime.ParseExact(value, this.DateFormatResultPattern, UsedCulture); 
					return true;
				}
				catch (Exception)
				{
					// On failure Date keeps its old value and no DateChanged is raised.
					return false;
				}
			}
		}



		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string parseDateFormatIntoDatePattern(string sDateFormat)
		{
			// Turns a DateFormat into a custom pattern: single-character standard formats map to
			// the culture's patterns, and longer patterns have their "z" and "g" runs frozen as
			// quoted literals.
			System.Globalization.DateTimeFormatInfo _dateTimeFormatInfo = UsedCulture.DateTimeFormat;
			string result = sDateFormat;
			// Length 0 or 1 is handled as a standard format; an unknown single character is
			// returned as it is.
			if (sDateFormat.Length <= 1)
			{
				switch (sDateFormat)
				{
					case "": 
					case "d" :
						result = _dateTimeFormatInfo.ShortDatePattern; break;
					case "D" :
						result = _dateTimeFormatInfo.LongDatePattern; break;
					case "f" :
						result = _dateTimeFormatInfo.LongDatePattern + " " + _dateTimeFormatInfo.ShortTimePattern; break;
					case "F" :
						result = _dateTimeFormatInfo.FullDateTimePattern; break;
					case "g" :
						result = _dateTimeFormatInfo.ShortDatePattern + " " + _dateTimeFormatInfo.ShortTimePattern; break;
					case "G" :
						result = _dateTimeFormatInfo.ShortDatePattern + " " + _dateTimeFormatInfo.LongTimePattern; break;
					case "m" :
					case "M" :
						result = _dateTimeFormatInfo.MonthDayPattern; break;
					case "r" :
					case "R" :
						result = _dateTimeFormatInfo.RFC1123Pattern; break;
					case "s" :
						result = _dateTimeFormatInfo.SortableDateTimePattern; break;
					case "t" :
						result = _dateTimeFormatInfo.ShortTimePattern; break;
					case "T" :
						result = _dateTimeFormatInfo.LongTimePattern; break;
					case "u" :
						result = _dateTimeFormatInfo.UniversalSortableDateTimePattern; break;
					case "U" :
						result = _dateTimeFormatInfo.LongDatePattern + " " + _dateTimeFormatInfo.LongTimePattern; break;
					case "y" :
					case "Y" :
						result = _dateTimeFormatInfo.YearMonthPattern; break;
				}
				return result;
			}
			// Splits the pattern into runs of the same character, e.g. "dd/MM/yyyy" gives "dd",
			// "/", "MM", "/", "yyyy". Each run is flushed through HandlePreviewPattern.
			string sResultPtrn = "";
			string curPtrn = "";
			bool bPreviosIsSlash = false;
			bool bPreviosIsQuote = false;
			char prevChar =' '; 
			for( int i = 0; i < result.Length; i++)
			{
				char ch = result[i]; 
				// The character after a backslash is copied as a literal and never starts a run.
				if( bPreviosIsSlash)
				{
					//defending from extra backslashes
					bPreviosIsSlash = false; 
					sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
					sResultPtrn += ch;
					curPtrn = "";
				}
				else if(ch == '\\')
				{
					bPreviosIsSlash = true;	
					//possible, that someone will join few backslashes in a row	
					sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
					sResultPtrn += ch;
					curPtrn = "";
				}
				else if (ch == '\'')
				{
					//defending from having quotes inside quotes(would just hide simbolic block ending quote)
					if (bPreviosIsQuote)
					{
						bPreviosIsQuote = false;
					}
					else
					{
						bPreviosIsQuote = true;
					}
					sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
					sResultPtrn += ch;
					curPtrn = "";
				}
				else if(bPreviosIsQuote)
				{
					//private sequences have :apostrophe, then symbols of any kind except the apostrophe, then apostrophe
					sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
					sResultPtrn += ch;
					curPtrn = "";
				}
				else 
				{
					if(prevChar != ch)
					{
						sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
						curPtrn = "";
						curPtrn += ch;
					}
					else 
					{
						curPtrn += ch;
					}
					// The last run is flushed here because nothing follows it to trigger the
					// flush.
					if (i == result.Length -1)
					{
						sResultPtrn = HandlePreviewPattern(sResultPtrn, curPtrn);
						curPtrn = "";
					}
					prevChar = ch;
					continue;

				}

			}
			return sResultPtrn;
		}

		/// <summary>
		/// Appends a finished run to the result. Runs holding 'z' or 'g' are rendered now from the
		/// current Date and wrapped in quotes, so the pattern holds literal text for them.
		/// </summary>
		private string HandlePreviewPattern(string sResultPtrn2, string curPtrn)
		{
			string sResultPtrn = "";
			if( curPtrn.IndexOf('z') != -1)
			{
				// The "Q" prefix makes even a one-letter run such as "z" a custom format instead
				// of a standard one; "Q" is output as a literal and cut off by Substring(1). For
				// example, "zzz" might become "'+02:00'" depending on the machine's zone.
				sResultPtrn = sResultPtrn2 + "'" + this.Date.ToString("Q" + curPtrn, this.UsedCulture).Substring(1) + "'";
			}
			else if( curPtrn.IndexOf('g') != -1)
			{
				sResultPtrn = sResultPtrn2 + "'" + this.Date.ToString("Q" + curPtrn, this.UsedCulture).Substring(1) + "'"; 
			}
			else
			{
				sResultPtrn = sResultPtrn2 + curPtrn;
			}
			return sResultPtrn;
		}

#endregion
#region internal utils methods
		#region Casting Utils
		/// <summary>
		/// Converting Unix time to NET DateTime object. 
		/// May be unrelevant. Have not used in masked input. May be has some usage here.
		/// </summary>
		/// <param name="ms">Unix Time</param>
		/// <returns></returns>
		internal DateTime getDateFromUnixMilliseconds(double ms)
		{
			// The offset is taken for the local zone at this.Date, not at the converted moment, so
			// the result can be off by an hour across a daylight-saving change.
			TimeSpan lTimeSpan = TimeZone.CurrentTimeZone.GetUtcOffset(this.Date);
			// 1 ms = 10,000 ticks; any fractional part of ms is dropped by the cast before
			// multiplying. For example, 86,400,000 ms gives 1970-01-02 00:00 plus the local
			// offset.
			Int64 l = (Int64)ms * 10000;
			DateTime domDate = new DateTime(1970, 1, 1);
			TimeSpan ts = new TimeSpan(l);
			DateTime d = domDate.Add(ts.Add(lTimeSpan));
			return d;
		}

		/// <summary>
		/// Search a control with a specified id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal static Control InternalResolveControlByID(string id, Page page, Control namingContainer)
		{
			// Lookup order is page, then the naming container, then a full depth-first walk of the
			// page tree; the first match wins.
			Control ctrl = page != null ? page.FindControl(id) : null;
			if (ctrl == null && namingContainer != null)
			{
				ctrl = namingContainer.FindControl(id);
			}
			if (ctrl == null && page != null)
			{
				ControlCollection col = page.Controls;
				ctrl = InternalFindControlByID(col, id);
			}
			return ctrl;
		}

		/// <summary>
		/// Recursion search in tree.
		/// </summary>
		/// <param name="col"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		private static Control InternalFindControlByID(ControlCollection col, string id)
		{
			if (col != null)
			{
				for (int index = 0; index < col.Count; index++)
				{
					Control ctrl = col[index];
					// Matches on the plain ID, not the ClientID, so the first control with that ID
					// in tree order is returned.
					if (ctrl.ID == id)
					{
						return ctrl;
					}
					Control foundCtrl = null;
					if (ctrl is System.Web.UI.UserControl)
					{
						foundCtrl = InternalFindControlByID(((System.Web.UI.UserControl)ctrl).Controls, id);
					}
					else
					{
						foundCtrl = InternalFindControlByID(ctrl.Controls, id);
					}
					if (foundCtrl != null)
					{
						return foundCtrl;
					}
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// We supply our json with localized DateParts and set html for them if this property is asked.
		/// </summary>
		/// <returns></returns>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetTextProviderScript()
		{
			string listenerScript = "";
			listenerScript += "<script language=\"javascript\" type=\"text/javascript\">\n";
			string textProviderID = this.TextProviderID;
			// The generated script refers to a client variable named after the culture's LCID,
			// e.g. "Culture_1033", which must already exist on the page.
			listenerScript += "var " + textProviderID + " = new C1.Web.UI.Controls.GaldaZo._C1DateTextProvider(Culture_" + this.UsedCulture.LCID + ");\r\n";
			listenerScript += "</script>";
			return listenerScript;
		}
#endregion

#region Event Processing
		/// <summary>
		/// Processing events from JavaScript
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="oldValue"></param>
		/// <returns></returns>
		internal override bool OnPropertyChanging(string propName, object oldValue)
		{
			bool flag = base.OnPropertyChanging(propName, oldValue);
			
			return flag;
		}

		internal override void OnPropertyChanged(string propName, object newValue)
		{
			base.OnPropertyChanged(propName, newValue);
			switch(propName)
			{
				case "Culture":
					// A culture change alters the resolved pattern and the rendered Text, so both
					// are rebuilt.
					this.updateDateTextProvider();
					break;
			}
		}

#endregion

	}
    #endregion

    #region ** C1MaskedTextProvider
	/// <summary>
	/// This class used to parse masks and supply C1DateTextProvider_ class with needed information. Parsing only on client supposing
	/// that you are never get get file, that you write by hands in all countries of the world, so you just need to know visual
	/// standarts for rendering all symbols.
	/// </summary>
	public class C1MaskedTextProvider
	{
		/// <summary>
		/// Internal System.Windows.Forms.TextMaskProvider instance.
		/// </summary>
		private System.ComponentModel.MaskedTextProvider MaskedTextProvider_;

		/// <summary>
		/// Flag determining whether some enumeration parts was input in mask.
		/// This flag seems strange to user, so please ignore it, cause it exists to
		/// provide runtime exception on every request to mask parts, which doesn't exist
		/// on client.
		/// </summary>
		internal bool HaveEnumParts;
		/// <summary>
		/// Cunstructor of <see cref="C1MaskedTextProvider"/>.
		/// It defines Mask and Culture to be used.
		/// </summary>
		/// <param name="mask"></param>
		/// <param name="aCultureInfo"></param>
		public C1MaskedTextProvider(string mask, CultureInfo aCultureInfo)
		{
            // An ArgumentException from enumeration parsing, such as a bad numeric range, is
            // passed to the caller. Any other error is shown in a message box and the unparsed
            // mask is used.
            try
            { mask = ParseEnumerationParts(mask); }
            catch (ArgumentException ex) { throw ex; }
            catch (Exception ex)
            { System.Windows.Forms.MessageBox.Show(ex.ToString()); }
			if (aCultureInfo != null)
			{
				// Arguments: prompt allowed as input, '_' as the prompt, no password character,
				// and input not limited to ASCII.
				this.MaskedTextProvider_ = new System.ComponentModel.MaskedTextProvider(mask, aCultureInfo, true ,'_','\0', false);
			}
			else
			{
				this.MaskedTextProvider_ = new System.ComponentModel.MaskedTextProvider(mask);
			}
		}

		/// <summary>
		/// Wrapping for IncludeLiterals
		/// </summary>
		public bool IncludeLiterals
		{
			get 
			{ 
				return this.MaskedTextProvider_.IncludeLiterals; 
			}
			set 
			{ 
				this.MaskedTextProvider_.IncludeLiterals = value; 
			}
		}

		/// <summary>
		/// Wrapping for IncludePrompt
		/// </summary>
		public bool IncludePrompt
		{
			get
			{ 
				return this.MaskedTextProvider_.IncludePrompt;                
			}
			set 
			{ 
				this.MaskedTextProvider_.IncludePrompt = value; 
			}
		}



		/// <summary>
		/// Wrapping for PromptChar
		/// </summary>
		public char PromptChar
		{
			get 
			{ 
				return this.MaskedTextProvider_.PromptChar; 
			}
			set 
			{ 
				this.MaskedTextProvider_.PromptChar = value; 
			}
		}

		/// <summary>
		/// Wrapping for PasswordChar
		/// </summary>
		public char PasswordChar
		{
			get 
			{ 
				return this.MaskedTextProvider_.PasswordChar; 
			}
			set 
			{ 
				this.MaskedTextProvider_.PasswordChar = value; 
			}
		}

		/// <summary>
		/// Wrapping for Mask
		/// </summary>
		public string Mask
		{
			get 
			{ 
				return this.MaskedTextProvider_.Mask; 
			}
		}

		/// <summary>
		/// Handling EnumParts filling with blanks (method been used standardly could skip some simbols due to constructor's mistakes)
		/// </summary>
		/// <param name="sEnumValue">Start enumeration value</param>
		/// <param name="aMaxLen">Maximal length of enumeration</param>
		/// <param name="aEnumType">Enumeration type</param>
		/// <returns></returns>
		private string ApplyFormatToEnumValue(string sEnumValue, int aMaxLen, EnumPartType aEnumType)
		{
			// Builds one placeholder per character of the longest choice: '#' (digit) for numeric
			// ranges, '&' (any character) otherwise. For example, a longest choice of 8 characters
			// gives "&&&&&&&&".
			string result = "";
			for (int i = 0; i < aMaxLen; i++)
			{
				if(aMaxLen > sEnumValue.Length + i)
				{
					if (aEnumType.Equals(EnumPartType.Degit))
					{
						result += "#";
					}
					else
					{
						result += "&";
					}
				}
				else
				{
					if (aEnumType.Equals(EnumPartType.Degit))
					{
						result += "#";
					}
					else
					{
						result += "&";
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Deciding on which value should stand.
		/// Returning like the same mask, but with picked values.
		/// Possible this failes, because of Leading zeroes.
		/// </summary>
		/// <param name="arr"></param>
		/// <param name="aEnumType"></param>
		/// <returns></returns>
		private string GetDefaultValueForEnumArray(string[] arr, EnumPartType aEnumType)
		{
			if (arr == null || arr.Length <= 0)
			{
				return "";
			}
			// The slot width is the length of the longest choice, so every choice fits.
			int iMaxLen = 0;
			for (int i = 0; i < arr.Length; i++)
			{
				int temp = arr[i].Length;
				iMaxLen = (temp > iMaxLen) ? temp : iMaxLen	;
			}
			string sEnumValue = arr[0];
			for( int i = 0; i < arr.Length; i++)
			{
				if (aEnumType == EnumPartType.Degit)
				{
					// Every value of a numeric range must be all digits; signs, spaces and
					// decimals throw.
					bool b =  System.Text.RegularExpressions.Regex.IsMatch(arr[i],(@"\A[0-9]+\z"), System.Text.RegularExpressions.RegexOptions.Multiline);
					if(!b)
					{
						throw new System.ArgumentException(ControlResources.GetString("Numeric range accepts only unsigned integers."));	
					}
				}
				// Only a leading '*' marks the default: "J*anuary" keeps its star, while "*March"
				// becomes "March". The array is changed in place, and when several entries are
				// starred the last one wins.
				if ( arr[i].Length > 0 && arr[i][0] == '*')
				{
					sEnumValue = arr[i].Substring(1);
					arr[i] = sEnumValue;
				}
			}
			return ApplyFormatToEnumValue(sEnumValue, iMaxLen, aEnumType);
		}

		/// <summary>
		/// Parsing Mask for , dividing. Supose to parse next enumeration-types(from most exact one to less exact):
		/// <DD>[01-12] - months ( for now using only 2 digits notation for parsing).
		/// We can add more parsing types by ourselves. Be carefull with them.
		/// Determining what value to set by default. Seting like * used to determine default value in line. like:
		/// n:  "<<J*anuary|February|*March>>/" - "March would be enter by default.
		/// </summary>
		/// <param name="mask"></param>
		/// <returns></returns>
		private string ParseEnumerationParts(string mask)
		{
			string sResultPtrn = "";
			int sLength = 0;
			// Each "<<...>>" block is replaced by placeholders. "<<Jan|Feb|March>>/" becomes
			// "&&&&&/", and "<<1...12>>" becomes "##".
			int prevInd = mask.IndexOf("<<", 0);
			if (prevInd == -1)
			{
				return mask;
			}
			while (prevInd != -1)
			{
				sResultPtrn += mask.Substring(0, prevInd);
				mask = mask.Substring(prevInd);
				prevInd = 0;
				sLength = mask.IndexOf(">>", 0);
				if (sLength != -1)
				{
					// The text between the markers, without "<<" and ">>".
					string item = mask.Substring(2, sLength -2);
					if (item.IndexOf('|') != -1)
					{
						string[] arr = item.Split('|');
						sResultPtrn += GetDefaultValueForEnumArray(arr, EnumPartType.Symbol); 
						HaveEnumParts = true;
					}
					else if (item.IndexOf("...") != -1)
					{
						// A range must be exactly digits "..." digits, each side 1 to 15 digits,
						// so its values stay within 999,999,999,999,999.
						bool b =  System.Text.RegularExpressions.Regex.IsMatch(item,(@"\A[0-9]{1,15}[.]{3}[0-9]{1,15}\z"), System.Text.RegularExpressions.RegexOptions.Multiline);
						if(!b)
						{
							throw new System.ArgumentException(ControlResources.GetString("Numeric range accepts only unsigned integers(numbers between 0 and 999,999,999,999,999 inclusive)."));	
						}
						string[] arrDates = item.Split(new string[]{"..."},StringSplitOptions.RemoveEmptyEntries);
						sResultPtrn += GetDefaultValueForEnumArray(arrDates, EnumPartType.Degit);
						HaveEnumParts = true;
					}
					else
					{
						// A block with neither '|' nor "..." is kept with single angle brackets.
						sResultPtrn += "<" + item + ">";
					}
					mask = mask.Substring(sLength + 2);
				}
				else
				{
					// A "<<" with no closing ">>" copies the rest of the mask unchanged and ends
					// the loop.
					sResultPtrn += mask.Substring(prevInd);
					mask = "";
				}
				prevInd = mask.IndexOf("<<", 0);
			}
			sResultPtrn += mask;
			return sResultPtrn;
		}

		/// <summary>
		/// Seting some mask.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Set(string value)
		{
			if (value == null)
			{
				// Null is treated as empty text instead of being passed on.
				value = string.Empty;
			}
			return this.MaskedTextProvider_.Set(value);
		}

		/// <summary>
		/// Wrapping for ToString function with ignorePasswordChar argument.
		/// </summary>
		/// <param name="ignorePasswordChar"></param>
		/// <returns></returns>
		public string ToString(bool ignorePasswordChar)
		{
			return this.MaskedTextProvider_.ToString(ignorePasswordChar);
		}

		/// <summary>
		/// Wrapping for each time used ToString function with includePrompt, includeLiterals.
		/// </summary>
		/// <param name="includePrompt"></param>
		/// <param name="includeLiterals"></param>
		/// <returns></returns>
		public string ToString(bool includePrompt, bool includeLiterals)
		{
			return this.MaskedTextProvider_.ToString(includePrompt, includeLiterals);
		}

		/// <summary>
		/// Wrapping for each time used ToString function with ignorePassword, includePrompt, includeLiterals, startPos, len.
		/// </summary>
		/// <param name="ignorePassword"></param>
		/// <param name="includePrompt"></param>
		/// <param name="includeLiterals"></param>
		/// <param name="startPos"></param>
		/// <param name="len"></param>
		/// <returns></returns>
		public string ToString(bool ignorePassword, bool includePrompt, bool includeLiterals, int startPos, int len)
		{
			return this.MaskedTextProvider_.ToString(ignorePassword, includePrompt, includeLiterals, startPos, len);
		}

		/// <summary>
		/// We need to know mask that is used to render format of input on client, only here -js DateMaskedInput - 
		/// we reformat it on client and then send back here. else we couldn't get information on it in design-time.
		/// !!!Now when we don't handle some mask discrepancies on client as we previously had done. Possible we could
		/// get some differences in rendering at runtime.
		/// </summary>
		/// <param name="aMask"></param>
		/// <param name="aCultureInfo"></param>
		/// <returns></returns>
		public static string GetResultingMaskForStandardMaskedTextBox(string aMask, CultureInfo aCultureInfo)
		{
			try
			{
				// Builds a provider only to read the mask after enumeration parts are expanded; on
				// any error the input mask is returned unchanged.
				C1MaskedTextProvider temp = new C1MaskedTextProvider(aMask, aCultureInfo);
				aMask = temp.Mask;
			}
            catch (ArgumentException) { return aMask; }
            catch (Exception)
            { }
			return aMask;
		}
	}
		#endregion	
}

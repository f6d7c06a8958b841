/*
 * Provides design-time support for the calendar control in the web forms designer. Initialize must
 * run first: it caches the calendar, gives it the designer's root Page if it has none, turns on
 * template editing and looks up the action UI service. Every later member reads the cached
 * calendar. GetDesignTimeHtml shows a gray notice instead of the control in mobile mode.
 * ActionLists adds a C1CalendarActionList, which shows selected calendar properties on the smart
 * tag and writes each change through the calendar's property descriptor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Globalization;

using C1.Web.Wijmo.Extenders;
using C1.Web.Wijmo.Controls.C1Calendar;
using C1.Web.Wijmo.Controls.Design.UITypeEditors;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1Calendar
{
    [SupportsPreviewControl(true)]
    public class C1CalendarDesigner : C1ControlDesinger
	{
		/// <summary>
		/// Set only in Initialize. GetDesignTimeHtml dereferences it, so a call made before
		/// Initialize fails.
		/// </summary>
		private C1.Web.Wijmo.Controls.C1Calendar.C1Calendar _calendar;

        public C1CalendarDesigner()
			: base()
		{
		}

        public override string GetDesignTimeHtml()
		{
            // In mobile mode the base rendering is skipped, and a fixed gray span is returned as
            // the design view.
            if (this._calendar.WijmoControlMode == Base.WijmoControlMode.Mobile)
                return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>",
                    "Design time is not supported in mobile mode.");

			return base.GetDesignTimeHtml();
		}

        // supports preview.
        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initializes the designer with the C1Calendar control.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            this._calendar = (C1.Web.Wijmo.Controls.C1Calendar.C1Calendar)component;

            // A Page is attached only when the calendar has none and the root designer's component
            // really is a Page. Otherwise Page is left as it is, which may still be null.
            if (this._calendar.Page == null && this.RootDesigner != null)
            {
                System.Web.UI.Page p = this.RootDesigner.Component as System.Web.UI.Page;
                if (p != null)
                {
                    this._calendar.Page = p;
                }
            }

			// Turns on template editing in the design view for this control.
			this.SetViewFlags(System.Web.UI.Design.ViewFlags.TemplateEditing, true);

            // The result is null when the host does not offer a DesignerActionUIService, because
            // of the 'as' cast.
            _designerActionUISvc = this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }
        internal DesignerActionUIService _designerActionUISvc;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection and a new C1CalendarActionList are built on every read. The
                // base lists come first and the calendar list is added after them.
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new C1CalendarActionList(this));
                return actionLists;
            }
        }

        public override bool AllowResize
        {
            get
            {
                // Returning false tells the design surface not to let the user resize the control.
                return false;
            }
        }

        protected override string GetEmptyDesignTimeHtml()
        {
            // The placeholder is shown when the control renders no design-time HTML.
            return CreatePlaceHolderDesignTimeHtml("VelteNor Calendar Control");
        }

        protected override string GetErrorDesignTimeHtml(Exception e)
        {
            // The placeholder shows only the exception's message, not its type or stack trace.
            return CreatePlaceHolderDesignTimeHtml(e.Message);
        }
	}

    #region C1CalendarActionList

    /// <summary>
    /// The smart-tag list for a calendar. Each wrapped property reads straight from the calendar
    /// but writes through TypeDescriptor, so the designer sees the change as a property edit rather
    /// than a silent field assignment.
    /// </summary>
    internal class C1CalendarActionList : DesignerActionListBase
    {
        private C1.Web.Wijmo.Controls.C1Calendar.C1Calendar _calendar;

        public C1CalendarActionList(C1CalendarDesigner designer)
            : base(designer)
        {
            // Through the 'as' cast, this is null if the designer's component is not a C1Calendar,
            // and every property would then throw.
            this._calendar = designer.Component as C1.Web.Wijmo.Controls.C1Calendar.C1Calendar;
        }

        #region wrapped properties

        [DefaultValue(true)]
        public bool ShowOtherMonthDays
        {
            get
            {
                return this._calendar.ShowOtherMonthDays;
            }
            set
            {
                // Looks up the property descriptor by name. The string must match the calendar's
                // property name exactly, or the indexer returns null.
                TypeDescriptor.GetProperties(this._calendar)["ShowOtherMonthDays"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(typeof(CultureInfo), "en-US")]
        public CultureInfo Culture
        {
            get
            {
                return this._calendar.Culture;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["Culture"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(WeekDayFormat.FirstTwoLetters)]
        public WeekDayFormat WeekDayFormat
        {
            get
            {
                return this._calendar.WeekDayFormat;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["WeekDayFormat"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(false)]
        public bool ShowDayPadding
        {
            get
            {
                return this._calendar.ShowDayPadding;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["ShowDayPadding"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(false)]
        public bool AllowPreview
        {
            get
            {
                return this._calendar.AllowPreview;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["AllowPreview"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(true)]
        public bool ShowWeekDays
        {
            get
            {
                return this._calendar.ShowWeekDays;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["ShowWeekDays"].SetValue(this._calendar, value);
            }
        }

        [DefaultValue(true)]
        public bool ShowWeekNumbers
        {
            get
            {
                return this._calendar.ShowWeekNumbers;
            }
            set
            {
                TypeDescriptor.GetProperties(this._calendar)["ShowWeekNumbers"].SetValue(this._calendar, value);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Builds a new collection on each call. It holds four items under "Display" and one under
        /// "Behavior", each with localized text, and then the base items are appended.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

            actionItems.Add(
                new DesignerActionPropertyItem("ShowOtherMonthDays", C1Localizer.GetString("C1Calendar.ShowOtherMonthDays"), "Display"));

            actionItems.Add(
                new DesignerActionPropertyItem("ShowWeekDays", C1Localizer.GetString("C1Calendar.ShowWeekdays"), "Display"));

            actionItems.Add(
                new DesignerActionPropertyItem("ShowWeekNumbers", 
                C1Localizer.GetString("C1Calendar.ShowWeekNumbers"), "Display"));

            actionItems.Add(
                new DesignerActionPropertyItem("WeekDayFormat", C1Localizer.GetString("C1Calendar.WeekdayFormat"), "Display"));

            actionItems.Add(
                new DesignerActionPropertyItem("AllowPreview",
                C1Localizer.GetString("C1Calendar.AllowPreview"), "Behavior"));

            AddBaseSortedActionItems(actionItems);
            return actionItems;
        }

        #endregion
    }
    #endregion
}

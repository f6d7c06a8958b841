/*
 * Gives the calendar control its design-time support. C1CalendarDesigner keeps the calendar from
 * Initialize and lazily builds its smart-tag action lists. It also builds a floating toolbar of
 * four buttons; three open settings or theme forms bound to that calendar, and one runs the
 * localizer. MisaViaBaseActionList changes properties through a fixed sequence: it asks the
 * designer, used as IFloatieService, for permission, sets the value through its property
 * descriptor, then reports the change.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win.MisaVia;
using C1.Win.MisaVia.Design;
using C1.Util.Design.Floaties;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.MisaVia.Design
{
	internal class C1CalendarDesigner : BaseDesigner
	{
		#region Private members

		private C1Calendar _calendar = null;
		private DesignerActionListCollection _actions = null;

		#endregion

		#region ctors

		public override void Initialize(IComponent component)
		{
			// The cast throws if the component is not a C1Calendar; the button handlers later hand
			// this field to their forms.
			_calendar = (C1Calendar)component;
			base.Initialize(component);
		}
		#endregion

		#region Public Properties

		internal C1Calendar Calendar
		{
			get { return _calendar; }
		}
		#endregion

		#region Actions
		protected override void OnContextMenu(int x, int y)
		{
			base.OnContextMenu(x, y);
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built once on first access; later reads return the same collection holding both
				// lists.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new C1CalendarActionList(this, (C1Calendar)Control));
					_actions.Add(new C1.Win.Localization.Design.LocalizeActionList(Control, this));
				}
				return _actions;
			}
		}
		#endregion

		#region Methods

		protected override void CreateMainFloatie()
		{
			_mainFloatie = new MainFloatie(this);
			ToolStripButton bThemes = new ToolStripButton();
			bThemes.Image = Utils.GetImage(this.GetType().Assembly, "Images.png");
			bThemes.Click += OnThemeButtonClick;
			bThemes.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.AppearanceOptions;
			_mainFloatie.Items.Add(bThemes);

			ToolStripButton bSettings = new ToolStripButton();
			bSettings.Image = Utils.GetImage(this.GetType().Assembly, "Props.png");
			bSettings.Click += settingsButton_Click;
			bSettings.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.CalendarProperties;
			_mainFloatie.Items.Add(bSettings);

			ToolStripButton btnCalendarSettings = new ToolStripButton();
			btnCalendarSettings.Image = new Icon(typeof(MisaVia), "misavia.ico").ToBitmap();
			btnCalendarSettings.Click += calendarSettingsButton_Click;
			btnCalendarSettings.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.CalendarParameters;
			_mainFloatie.Items.Add(btnCalendarSettings);

            var localizeButton = new ToolStripButton();
		    localizeButton.Image = Utils.GetImage(GetType().Assembly, "Localize.png");
            localizeButton.ToolTipText = Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
            localizeButton.Click += localize_Click;
            _mainFloatie.Items.Add(localizeButton);
		}

	    void localize_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The flag stays true only while the localizer runs, and the finally block clears
				// it even if Localize throws.
				_mainFloatie.InOwnerDropDown = true;
				C1.Win.Localization.Design.LocalizeActionList.Localize(this);
			}
			finally
			{
				_mainFloatie.InOwnerDropDown = false;
			}
		}

		private void calendarSettingsButton_Click(object sender, System.EventArgs e)
		{
			// Each click creates a new form for the calendar stored in Initialize, anchored to the
			// clicked toolbar item.
			ShowFloatieForm(this._mainFloatie, sender as ToolStripItem, new C1.Win.MisaVia.Design.Forms.ScheduleSettingsForm(_calendar));
		}

		private void settingsButton_Click(object sender, System.EventArgs e)
		{
			ShowFloatieForm(this._mainFloatie, sender as ToolStripItem, new C1.Win.MisaVia.Design.Forms.CalendarSettingsForm(_calendar));
		}

		private void OnThemeButtonClick(object sender, System.EventArgs e)
		{
			ShowFloatieForm(this._mainFloatie, sender as ToolStripItem, new C1.Win.MisaVia.Design.Forms.CalendarThemeForm(_calendar));
		}
		#endregion
	}

	internal class MisaViaBaseActionList : BaseDesignerActionList
	{
		#region Private members
		protected Control _control;
		#endregion

		#region ctors
		public MisaViaBaseActionList(BaseDesigner relatedDesigner, Control schedule)
			: base(relatedDesigner)
		{
			_control = schedule;
		}

		#endregion

		#region Methods

		/// <summary>
		/// The descriptor indexer returns null for an unknown name, so callers must pass an
		/// existing property name.
		/// </summary>
		internal PropertyDescriptor GetProperty(object obj, string propname)
		{
			return TypeDescriptor.GetProperties(obj)[propname];
		}

		/// <summary>
		/// Targets the control passed to the constructor; overridable so derived lists can redirect
		/// it.
		/// </summary>
		internal virtual bool SetProperty(string propname, object val)
		{
			return this.SetProperty(_control, propname, val);
		}

		internal bool SetProperty(object obj, string propname, object val)
		{
			// If the change is refused, nothing is set and false is returned.
			bool result = ((IFloatieService)_bd).OnComponentChanging(this.Component);
			if (result)
			{
				PropertyDescriptor prop = GetProperty(obj, propname);
				// The change notification that follows carries the descriptor only when obj is the
				// component itself; a nested object gets null instead.
				prop.SetValue(obj, val);
				((IFloatieService)_bd).OnComponentChanged(this.Component, obj == this.Component ? prop : null);
			}

			return result;
		}
		#endregion
	}
}

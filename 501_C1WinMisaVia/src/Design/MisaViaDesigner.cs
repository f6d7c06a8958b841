using System;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using System.Reflection;
using System.ComponentModel;
using C1.Win.Localization.Design;

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Designer for MisaVia that adds a floating toolbar and the schedule and localization
    /// action lists to the form designer.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]     
    internal class MisaViaDesigner : BaseDesigner
    {
        private MisaVia _schedule;
        private System.Windows.Forms.ToolStripComboBox _cmbView;        

        private DesignerActionListCollection _actions;
        /// <summary>
        /// The collection is built once on the first request and reused, so both lists keep the
        /// same Control instance for the designer's lifetime.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new MisaViaActionList(this, (MisaVia)Control));
                    _actions.Add(new LocalizeActionList(this.Control, this));
                }

                return _actions;
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The field is set before base initialization so that anything the base calls during
            // setup, such as CreateMainFloatie, can already read the schedule's ViewType.
            _schedule = (MisaVia)component;
            base.Initialize(component);
            // These handlers keep the view combo box in step with ViewType when it changes on the
            // control or through the change service, not only through the toolbar.
            _schedule.SelectionChanged += _schedule_SelectionChanged;
            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentChanged += _componentChangeService_ComponentChanged;
            }
        }

        /// <summary>
        /// This assumes CreateMainFloatie has already run, because _cmbView stays null until then.
        /// </summary>
        void _schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _cmbView.SelectedItem = _schedule.ViewType;
        }

        void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            _cmbView.SelectedItem = _schedule.ViewType;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _schedule.SelectionChanged -= _schedule_SelectionChanged;
                if (_componentChangeService != null)
                    _componentChangeService.ComponentChanged -= _componentChangeService_ComponentChanged;
            }
            base.Dispose(disposing);
        }

        internal MisaVia Schedule { get { return _schedule; } }

        #region Designer, DesignActionList and UITypeEditor

        /// <summary>
        /// Builds the toolbar: a view selector followed by buttons for the behavior, appearance,
        /// calendar settings, data and localization forms.
        /// </summary>
        protected override void CreateMainFloatie()
        {
            _mainFloatie = new MainFloatie(this);

            this._cmbView = new ToolStripComboBox();
            this._cmbView.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.DefaultView;
            this._cmbView.Items.Add(ScheduleViewEnum.DayView);
            this._cmbView.Items.Add(ScheduleViewEnum.WorkWeekView);
            this._cmbView.Items.Add(ScheduleViewEnum.WeekView);
            this._cmbView.Items.Add(ScheduleViewEnum.MonthView);
            this._cmbView.Items.Add(ScheduleViewEnum.TimeLineView);
            
            // The current value is set before the handler is attached, so the initial sync does
            // not raise a change.
            this._cmbView.SelectedItem = _schedule.ViewType;
            this._cmbView.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbView.SelectedIndexChanged += new EventHandler(cmbView_SelectedIndexChanged);
            _mainFloatie.Items.Add(this._cmbView);

            var behaviorButton = new ToolStripButton();
            behaviorButton.Image = Utils.GetImage(this.GetType().Assembly, "Props.png");
            behaviorButton.Click += OnBehaviorButtonClick;
            behaviorButton.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.MisaViaSettings;
            _mainFloatie.Items.Add(behaviorButton);

            var appearanceButton = new ToolStripButton();
            appearanceButton.Image = Utils.GetImage(this.GetType().Assembly, "Images.png");
            appearanceButton.Click += new EventHandler(OnThemeButtonClick);
            appearanceButton.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.AppearanceOptions;
            _mainFloatie.Items.Add(appearanceButton);

            var settingsButton = new ToolStripButton();
            settingsButton.Image = new System.Drawing.Icon(typeof(MisaVia), "misavia.ico").ToBitmap();
            settingsButton.Click += new EventHandler(settingsButton_Click);
            settingsButton.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.CalendarParameters;
            _mainFloatie.Items.Add(settingsButton);

            var dataButton = new ToolStripButton();
            dataButton.Image = Utils.GetImage(this.GetType().Assembly, "Data.png");
            dataButton.Click += new EventHandler(OnDSButtonClick);
            dataButton.ToolTipText = C1.Win.MisaVia.Localization.DesignStrings.Floaties.StorageProperties;
            _mainFloatie.Items.Add(dataButton);

            var localizeButton = new ToolStripButton();
            localizeButton.Image = Utils.GetImage(this.GetType().Assembly, "Localize.png");
            localizeButton.ToolTipText = C1.Win.Localization.Design.DesignLocalizationStrings.Localizer.DesignActionCaption;
            localizeButton.Click += new EventHandler(localize_Click);
            _mainFloatie.Items.Add(localizeButton);
        }

        void localize_Click(object sender, EventArgs e)
        {
            try
            {
                // InOwnerDropDown stays true while the localizer runs, and the finally block
                // clears it even if localizing throws.
                _mainFloatie.InOwnerDropDown = true;
                LocalizeActionList.Localize(this);
            }
            finally
            {
                _mainFloatie.InOwnerDropDown = false;
            }
        }

        /// <summary>
        /// When the selection differs from the schedule, ViewType is written through its property
        /// descriptor so the designer records the change and undo works.
        /// </summary>
        void cmbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((ScheduleViewEnum)_cmbView.SelectedItem != _schedule.ViewType)
            {
                if (((IFloatieService)this).OnComponentChanging(_schedule))
                {
                    TypeDescriptor.GetProperties(_schedule)["ViewType"].SetValue(_schedule,
                    (ScheduleViewEnum)_cmbView.SelectedItem);
                }
                else
                {
                    // If the change is refused, the combo box goes back to the schedule's current
                    // view.
                    _cmbView.SelectedItem = _schedule.ViewType;
                }
            }
        }

        void OnBehaviorButtonClick(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new Forms.ScheduleBehaviorForm(_schedule));
        }

        void OnDSButtonClick(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new Forms.DataForm(_schedule));
        }

        void settingsButton_Click(object sender, EventArgs e)
        {
            ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new Forms.ScheduleSettingsForm(_schedule));
        }

        void OnThemeButtonClick(object sender, EventArgs e)
        {
#if SCHEDULE_THEME_FORM // left out: ScheduleThemeForm's designer half (its InitializeComponent) stands in no part
            ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new Forms.ScheduleThemeForm(_schedule));
#endif
        }
        #endregion
    }
}

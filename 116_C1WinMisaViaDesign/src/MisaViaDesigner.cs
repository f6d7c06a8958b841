/*
 * Designer for MisaVia that keeps a view combo on its floating toolbar in step with the control.
 * Initialize stores the control and subscribes to its SelectionChanged event and to the
 * component-change service, and both handlers copy ViewType into the combo. Changing the combo
 * writes ViewType back through its property descriptor. The other toolbar buttons each open a
 * floatie form built around the same control. The action lists are created once, on first request.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Resources;
using System.Windows.Forms.Design;
using C1.Util.Design.Floaties;
using C1.Win.MisaVia.Design.Forms;
using SmartAssembly.Attributes;
using C1.Win.MisaVia.Localization;
using C1.Win.Localization.Design;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.Design
{
    // Design-time designer for MisaVia; adds a floating toolbar with a default-view picker and
    // buttons that open the settings, appearance, calendar, storage and localization forms.
    [DoNotObfuscateType]
    #region MisaViaDesigner
    internal class MisaViaDesigner : C1.Util.Design.Floaties.BaseDesigner
    {

        /// <summary>
        /// Set in Initialize; every toolbar handler and floatie form works on this instance.
        /// </summary>
        MisaVia _schedule;
        /// <summary>
        /// Created in CreateMainFloatie. The two sync handlers dereference it, so they depend on
        /// that method having run.
        /// </summary>
        ToolStripComboBox _cmbView;

        private DesignerActionListCollection _actions;

        /// <summary>
        /// Gets a collection of designer action lists.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once and cached: one MisaViaActionList for the control and one
                // LocalizeActionList.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new MisaViaActionList(this, (MisaVia)this.Control));
                    _actions.Add(new LocalizeActionList(this.Control, this));
                }
                return _actions;
            }
        }

        public override void Initialize(IComponent component)
        {
            _schedule = (MisaVia)component;
            base.Initialize(component);

            _schedule.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(_schedule_SelectionChanged);
            // The change service may be absent; in that case only selection changes resync the
            // combo.
            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
            }
        }

        void _schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _cmbView.SelectedItem = _schedule.ViewType;
        }

        void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // Fires for any component change in the designer, not only this control's, and simply
            // resyncs the combo.
            _cmbView.SelectedItem = _schedule.ViewType;
        }

        internal MisaVia Schedule
        {
            get
            {
                return _schedule;
            }
        }

        protected override void CreateMainFloatie()
        {
            _mainFloatie = new MainFloatie(this);

            _cmbView = new ToolStripComboBox();
            _cmbView.ToolTipText = Strings.Floaties.DefaultView;
            _cmbView.Items.Add(ScheduleViewEnum.DayView);
            _cmbView.Items.Add(ScheduleViewEnum.WorkWeekView);
            _cmbView.Items.Add(ScheduleViewEnum.WeekView);
            _cmbView.Items.Add(ScheduleViewEnum.MonthView);
            _cmbView.Items.Add(ScheduleViewEnum.TimeLineView);
            // The initial selection is set before the handler is attached, so it does not write
            // back to the control.
            _cmbView.SelectedItem = _schedule.ViewType;
            _cmbView.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbView.SelectedIndexChanged += new EventHandler(cmbView_SelectedIndexChanged);
            _mainFloatie.Items.Add(_cmbView);


			ToolStripButton behavior = new ToolStripButton();
			behavior.Image = Utils.GetImage(this.GetType().Assembly, "Props.png");
			behavior.Click += new EventHandler(OnBehaviorButtonClick);
            behavior.ToolTipText = Strings.Floaties.MisaViaSettings;
			_mainFloatie.Items.Add(behavior);

			ToolStripButton theme = new ToolStripButton();
			theme.Image = Utils.GetImage(this.GetType().Assembly, "Images.png");
			theme.Click += new EventHandler(OnThemeButtonClick); 
            theme.ToolTipText = Strings.Floaties.AppearanceOptions;
            _mainFloatie.Items.Add(theme);

			ToolStripButton smartTagsButton = new ToolStripButton();
            smartTagsButton.Image = (new Icon(typeof (MisaVia), "misavia.ico")).ToBitmap();
			smartTagsButton.Click += new EventHandler(settingsButton_Click);
			smartTagsButton.ToolTipText = Strings.Floaties.CalendarParameters;
			_mainFloatie.Items.Add(smartTagsButton);

			ToolStripButton data = new ToolStripButton();
			data.Image = Utils.GetImage(this.GetType().Assembly, "Data.png");
			data.Click += new EventHandler(OnDSButtonClick);
			data.ToolTipText = Strings.Floaties.StorageProperties;
			_mainFloatie.Items.Add(data);
            ToolStripButton localize = new ToolStripButton();
            localize.Image = Utils.GetImage(GetType().Assembly, "Localize.png");
            localize.ToolTipText = DesignLocalizationStrings.Localizer.DesignActionCaption;
            localize.Click += new EventHandler(localize_Click);
            _mainFloatie.Items.Add(localize);
        }

        void localize_Click(object sender, EventArgs e)
        {
            try
            {
                // InOwnerDropDown is true only while the localizer runs, and it is reset even if
                // the localizer throws.
                _mainFloatie.InOwnerDropDown = true;
                LocalizeActionList.Localize(this as ComponentDesigner);
            }
            finally
            {
                _mainFloatie.InOwnerDropDown = false;
            }
        }

        void cmbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This comparison prevents a loop. When the sync handlers set the combo to ViewType,
            // this finds the two equal and does nothing.
            if ((ScheduleViewEnum)_cmbView.SelectedItem != _schedule.ViewType)
            {
                // If the change is refused, the combo is set back to the current ViewType.
                if (((IFloatieService)this).OnComponentChanging(_schedule))
                {
                    PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(_schedule);
                    // Setting the value through the property descriptor lets the designer see and
                    // record the change.
                    propCollection["ViewType"].SetValue(_schedule, (ScheduleViewEnum)_cmbView.SelectedItem);
                }
                else
                {
                    _cmbView.SelectedItem = _schedule.ViewType;
                }
            }
        }

		/// <summary>
		/// This handler and the three that follow each open a different form on the same control,
		/// placed relative to the clicked toolbar item.
		/// </summary>
		private void OnBehaviorButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ScheduleBehaviorForm(_schedule));
		}

		private void OnDSButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new DataForm(_schedule));
		}

		private void settingsButton_Click(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ScheduleSettingsForm(_schedule));
		}

		private void OnThemeButtonClick(object sender, EventArgs e)
		{
			ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ScheduleThemeForm(_schedule));
		}


	}
	#endregion MisaViaDesigner
}

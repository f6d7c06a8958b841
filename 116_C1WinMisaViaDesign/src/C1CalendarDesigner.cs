/*
 * Designer for C1Calendar. Initialize keeps a typed reference to the calendar. ActionLists builds
 * its action lists once and then reuses them, holding the calendar action list and a localization
 * action list. CreateMainFloatie fills the floating toolbar with four buttons in order:
 * appearance, properties, schedule parameters and localization. The first three open a settings
 * form bound to the calendar next to the clicked button, and the last runs localization while the
 * floatie is flagged as showing an owned drop-down.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using C1.Win.Localization.Design;
using C1.Win.MisaVia.Design.Forms;

namespace C1.Win.MisaVia.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class C1CalendarDesigner : BaseDesigner
    {
        private C1Calendar _calendar;
        private DesignerActionListCollection _actions;

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // The typed reference is what the click handlers pass to the settings forms.
            _calendar = (C1Calendar)component;
            base.Initialize(component);
        }

        internal C1Calendar Calendar
        {
            get { return _calendar; }
        }

        protected override void OnContextMenu(int x, int y)
        {
            base.OnContextMenu(x, y);
        }

        /// <summary>
        /// Gets the DesignerActionListCollection.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Created on first access and cached, so later calls return the same collection
                // and the same action list instances.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new C1CalendarActionList(this, (C1Calendar)Control));
                    _actions.Add(new LocalizeActionList(Control, this));
                }
                return _actions;
            }
        }

        #region ** Smart Tag creation
        protected override void CreateMainFloatie()
        {
            // _mainFloatie comes from the base designer. Buttons are added in the order they
            // should appear.
            _mainFloatie = new MainFloatie(this);

            // appearance
            System.Windows.Forms.ToolStripButton appMan = new ToolStripButton();
            appMan.Image = Utils.GetImage(GetType().Assembly, "Images.png");
            appMan.Click += new EventHandler(OnThemeButtonClick);
            appMan.ToolTipText = Localization.Strings.Floaties.AppearanceOptions;
            _mainFloatie.Items.Add(appMan);

            // properties
            System.Windows.Forms.ToolStripButton propSet = new ToolStripButton();
            propSet.Image = Utils.GetImage(GetType().Assembly, "Props.png");
            propSet.Click += new EventHandler(settingsButton_Click);
            propSet.ToolTipText = Localization.Strings.Floaties.CalendarProperties;
            _mainFloatie.Items.Add(propSet);

            // schedule
            System.Windows.Forms.ToolStripButton schedSet = new ToolStripButton();
            // The schedule button uses an icon resource found next to the MisaVia type, converted
            // to a bitmap for the ToolStrip.
            schedSet.Image = new Icon(typeof(MisaVia), "misavia.ico").ToBitmap();
            schedSet.Click += new EventHandler(calendarSettingsButton_Click);
            schedSet.ToolTipText = Localization.Strings.Floaties.CalendarParameters;
            _mainFloatie.Items.Add(schedSet);

            // localize
            System.Windows.Forms.ToolStripButton localize = new ToolStripButton();
            localize.Image = Utils.GetImage(GetType().Assembly, "Localize.png");
            localize.ToolTipText = DesignLocalizationStrings.Localizer.DesignActionCaption;
            localize.Click += new EventHandler(localize_Click);
            _mainFloatie.Items.Add(localize);
        }

        private void localize_Click(object sender, EventArgs e)
        {
            try
            {
                // InOwnerDropDown stays true only while localization runs. The finally block
                // resets it even if Localize throws.
                this._mainFloatie.InOwnerDropDown = true;
                LocalizeActionList.Localize(this);

            }
            finally
            {
                this._mainFloatie.InOwnerDropDown = false;
            }
        }

        // calendar settings button
        private void calendarSettingsButton_Click(object sender, EventArgs e)
        {
            // Passes the clicked button, or null if the sender is not a ToolStripItem, with a
            // ScheduleSettingsForm bound to the calendar.
            this.ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new ScheduleSettingsForm(_calendar));
        }

        // calendar settings button
        private void settingsButton_Click(object sender, EventArgs e)
        {
            // Opens a CalendarSettingsForm for the calendar from the properties button.
            this.ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new CalendarSettingsForm(_calendar));
        }

        // appearance settings button
        private void OnThemeButtonClick(object sender, EventArgs e)
        {
            // Opens a CalendarThemeForm for the calendar from the appearance button.
            this.ShowFloatieForm(_mainFloatie, sender as ToolStripItem, new CalendarThemeForm(_calendar));
        }
        #endregion

    }
}

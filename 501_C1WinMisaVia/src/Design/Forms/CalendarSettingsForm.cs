/*
 * Edits a C1Calendar's week numbers, calendar dimensions and linked MisaVia control in a floating
 * settings panel. The constructor copies the calendar's current values into a check box, a spin
 * box and a combo box. Only after that does it attach change handlers, which write each edit back
 * through SetValue by property name. The combo box lists a "None" entry first, then every MisaVia
 * found anywhere in the calendar's form. ResetValuesToDefault and RefreshControlsState use the
 * same defaults: 1 dimension, week numbers shown, and "None".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    partial class CalendarSettingsForm : BaseFloatieForm
    {
        #region Private vars

        C1Calendar _calendar;
        #endregion

        #region Constructor
        /// <summary>
        /// This constructor leaves _calendar null and attaches no handlers, so its controls never
        /// write to any component.
        /// </summary>
        internal CalendarSettingsForm ()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            // C1Localizer.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

        internal CalendarSettingsForm(C1Calendar calendar)
        {
            this._calendar = calendar;
            _component = calendar;

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // C1Localizer.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());

            // Initializes data.
            _chkWeekNumbers.Checked = _calendar.ShowWeekNumbers;
            // The designer limits the spin box to 1 through 12, so a CalendarDimensions outside
            // that range makes this assignment throw.
            _udDimensions.Value = _calendar.CalendarDimensions;
            // The handler is attached after the initial value is set, so loading the form does not
            // call SetValue.
            _udDimensions.ValueChanged += new EventHandler(_udDimensions_ValueChanged);

            // Initializes schedule combobox.
            _cmbSchedule.Items.Add(DesignStrings.Misc.None);
            // The form's whole control tree is flattened into one list so that MisaVia controls
            // nested inside containers are found too.
            List<Control> lstControls = new List<Control>();
            foreach (Control cnt in _calendar.FindForm().Controls)
            {
                lstControls.Add(cnt);
                FillControlCollection(cnt, lstControls);
            }
            foreach (Control cnt in lstControls)
                if (cnt is MisaVia)
                    _cmbSchedule.Items.Add(cnt);
            // Index 0 is the "None" entry added above.
            if (_calendar.Schedule == null)
                _cmbSchedule.SelectedIndex = 0;
            else
                _cmbSchedule.SelectedItem = _calendar.Schedule;
            _cmbSchedule.SelectedIndexChanged += new EventHandler(_cmbSchedule_SelectedIndexChanged);

            _chkWeekNumbers.CheckedChanged += new EventHandler(_chkWeekNumbers_CheckedChanged);
        }

        /// <summary>
        /// Depth-first walk that adds each child before its own descendants.
        /// </summary>
        private void FillControlCollection(Control cnt, List<Control> coll)
        {
            if (cnt.Controls != null)
                foreach (Control innerCnt in cnt.Controls)
                {
                    coll.Add(innerCnt);
                    FillControlCollection(innerCnt, coll);
                }
        }

        #endregion

        #region Handlers
        void _cmbSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing "None" clears the link by writing null instead of the placeholder item.
            if (_cmbSchedule.SelectedIndex == 0)
                SetValue("Schedule", null);
            else
                SetValue("Schedule", _cmbSchedule.SelectedItem);
        }

        void _udDimensions_ValueChanged(object sender, EventArgs e)
        {
            SetValue("CalendarDimensions", (int)_udDimensions.Value);
        }

        /// <summary>
        /// Resets all designer properties to their default values.
        /// </summary>
        protected override void ResetValuesToDefault()
        {
            // These assignments raise the change handlers when a value actually changes, so
            // resetting also writes the defaults to the component.
            _udDimensions.Value = 1;
            _chkWeekNumbers.Checked = true;
            _cmbSchedule.SelectedIndex = 0;
        }

        /// <summary>
        /// Refreshes controls state. Returns <c>false</c> if values are not changed; otherwise, returns <c>true</c>.
        /// </summary>
        /// <returns>Result whether controls state was changed.</returns>
        protected override bool RefreshControlsState()
        {
            // True when any control differs from the defaults set in ResetValuesToDefault; for
            // example, 3 dimensions gives true.
            return _udDimensions.Value != 1 || _chkWeekNumbers.Checked == false || _cmbSchedule.SelectedIndex != 0;
        }
        
        private void _chkWeekNumbers_CheckedChanged(object sender, EventArgs e)
        {
            SetValue("ShowWeekNumbers", _chkWeekNumbers.Checked);
        }
        #endregion

        #region Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}
		#endregion
    }
}

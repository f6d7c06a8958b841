/*
 * Design-time panel that maps data source fields onto the appointment storage's mappings, with one
 * combo box and one label per mapping. UpdateControls fills the combos and selects their entries,
 * UpdateLabels colors the required labels and the status text, Validate checks the required
 * choices, and UpdateStorage writes the chosen names back. In every combo, index 0 means no
 * mapping. Combos and labels pair by number: 1 AppointmentProperties, 2 Body, 3 End, 4 Location, 5
 * Start, 6 Subject, 7 OwnerId, 8 OwnerIndex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.MisaVia;

namespace C1.Win.MisaVia.Design.Forms
{	
	internal class AppointmentMappingControl: BaseMappingControl<Appointment, AppointmentMappingCollection>
	{
        private System.ComponentModel.IContainer components = null;

        #region Constructors

        public AppointmentMappingControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // The captions are set after InitializeComponent from localized strings, and each
            // label's number matches the combo it describes.
            _lbl1.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Properties;
            _lbl2.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Body;
            _lbl3.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.End;
            _lbl4.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Location;
            _lbl5.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Start;
            _lbl6.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Subject;
            _lbl7.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.OwnerId;
            _lbl8.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.OwnerIndex;
		}
		#endregion

        public override bool Validate()
        {
            // Only a bound temporary source is checked; with no source, the panel is always valid.
            if (_tmpSource.DataSource != null)
            {				
                // Body, End, Location, Start and Subject are required, so index 0 on any of them
                // fails; combos 1, 7 and 8 may stay unset.
                if (_cmb2.SelectedIndex == 0 || _cmb3.SelectedIndex == 0 || _cmb4.SelectedIndex == 0 || _cmb5.SelectedIndex == 0 || _cmb6.SelectedIndex == 0)
                    return false;
            }
            return true;
        }

		#region Overrides
		/// <summary>
        ///     Set / Get underlying storage.
		/// </summary>
        /// <returns>true on success, otherwise false.</returns>
        public override bool UpdateStorage()
		{
            // If the base update fails, nothing is written and false is returned.
            if (!base.UpdateStorage())
                return false;
            if (_storage.DataSource != null)
            {
                AppointmentMappingCollection map = _storage.Mappings;

                // A selection past index 0 writes its text as the MappingName, and index 0 writes
                // an empty string; for example, choosing the entry "EndTime" at index 2 in the End
                // combo sets End's MappingName to "EndTime".
                SetValue(map.AppointmentProperties, "MappingName", _cmb1.SelectedIndex > 0 ? _cmb1.SelectedItem.ToString() : string.Empty);
                SetValue(map.Body, "MappingName", _cmb2.SelectedIndex > 0 ? _cmb2.SelectedItem.ToString() : string.Empty);
                SetValue(map.End, "MappingName", _cmb3.SelectedIndex > 0 ? _cmb3.SelectedItem.ToString() : string.Empty);
                SetValue(map.Location, "MappingName", _cmb4.SelectedIndex > 0 ? _cmb4.SelectedItem.ToString() : string.Empty);
                SetValue(map.Start, "MappingName", _cmb5.SelectedIndex > 0 ? _cmb5.SelectedItem.ToString() : string.Empty);
                SetValue(map.Subject, "MappingName", _cmb6.SelectedIndex > 0 ? _cmb6.SelectedItem.ToString() : string.Empty);
                SetValue(map.OwnerIdMapping, "MappingName", _cmb7.SelectedIndex > 0 ? _cmb7.SelectedItem.ToString() : string.Empty);
                SetValue(map.OwnerIndexMapping, "MappingName", _cmb8.SelectedIndex > 0 ? _cmb8.SelectedItem.ToString() : string.Empty);
            }
			return true;
		}

        protected override void UpdateControls()
		{
            if (_storage != null && _tmpSource.DataSource != null)
			{
                // Text mappings pass string to FillCombo, End and Start pass DateTime, OwnerId
                // passes Guid and OwnerIndex passes int.
                FillCombo(_cmb1, typeof (string));
                FillCombo(_cmb2, typeof (string));
                FillCombo(_cmb3, typeof (DateTime));
                FillCombo(_cmb4, typeof (string));
                FillCombo(_cmb5, typeof (DateTime));
                FillCombo(_cmb6, typeof (string));
                FillCombo(_cmb7, typeof (Guid));
                FillCombo(_cmb8, typeof (int));

                // Each combo is then given the name of the mapping it stands for.
                UpdateCombo(_cmb1, "AppointmentProperties");
                UpdateCombo(_cmb2, "Body");
                UpdateCombo(_cmb3, "End");
                UpdateCombo(_cmb4, "Location");
                UpdateCombo(_cmb5, "Start");
                UpdateCombo(_cmb6, "Subject");
                UpdateCombo(_cmb7, "OwnerId");
                UpdateCombo(_cmb8, "OwnerIndex");
			}
            else
			{
                // With no storage or no bound source, each combo goes back to index 0, or to -1
                // when it has no items.
                _cmb1.SelectedIndex = _cmb1.Items.Count > 0 ? 0 : -1;
                _cmb2.SelectedIndex = _cmb2.Items.Count > 0 ? 0 : -1;
                _cmb3.SelectedIndex = _cmb3.Items.Count > 0 ? 0 : -1;
                _cmb4.SelectedIndex = _cmb4.Items.Count > 0 ? 0 : -1;
                _cmb5.SelectedIndex = _cmb5.Items.Count > 0 ? 0 : -1;
                _cmb6.SelectedIndex = _cmb6.Items.Count > 0 ? 0 : -1;
                _cmb7.SelectedIndex = _cmb7.Items.Count > 0 ? 0 : -1;
                _cmb8.SelectedIndex = _cmb8.Items.Count > 0 ? 0 : -1;
			}
			// The base update runs last, after this class has set the combos.
			base.UpdateControls();
		}

        /// <summary>
        /// Colors the label red and returns false when its combo is at index 0, and colors it green
        /// and returns true otherwise.
        /// </summary>
        bool _MarkAsRequired(ComboBox cmb, Label lbl)
        {
            if (cmb.SelectedIndex == 0)
            {
                lbl.ForeColor = System.Drawing.Color.Red;
                return false;
            }
            else
            {
                lbl.ForeColor = System.Drawing.Color.Green;
                return true;
            }

        }

        protected override void UpdateLabels()
        {
            if (_storage != null && _tmpSource.DataSource != null)
            {
                _lblStatus.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Bound;

                bool isOk = true;
                // The mark call comes before "&& isOk" so every required label is recolored even
                // after an earlier one fails; with isOk first, short-circuiting would skip the
                // remaining labels.
                isOk = _MarkAsRequired(_cmb2, _lbl2) && isOk;
                isOk = _MarkAsRequired(_cmb3, _lbl3) && isOk;
                isOk = _MarkAsRequired(_cmb4, _lbl4) && isOk;
                isOk = _MarkAsRequired(_cmb5, _lbl5) && isOk;
                isOk = _MarkAsRequired(_cmb6, _lbl6) && isOk;

                _lblStatus.ForeColor = isOk ? Color.Green : Color.Red;
            }
            else
            {
                _lblStatus.Text = C1.Win.MisaVia.Localization.Strings.DesignStrings.Unbound;

                // When unbound, the required labels go back to the normal text color.
                _lbl2.ForeColor = _lbl3.ForeColor = _lbl4.ForeColor = _lbl5.ForeColor = _lbl6.ForeColor = SystemColors.ControlText;
                _lblStatus.ForeColor = SystemColors.HotTrack;
            }
        }

		#endregion
		
		#region Dispose
        protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only when disposing is true; the base cleanup runs in
			// both cases.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
        }
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "AppointmentMappingControl";
            this.ResumeLayout(false);
        }
		#endregion
	}
}

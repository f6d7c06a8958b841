/*
 * Design-time control that maps the fields of an appointment storage to columns of a data source.
 * The constructor sets localized label texts. UpdateControls fills eight combo boxes and selects
 * the current mappings. UpdateLabels colours the labels of the five required fields, and Validate
 * checks those same fields. UpdateStorage writes each selection back into the storage's mapping
 * collection.
 */
using System;
using System.Windows.Forms;

using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Summary description for AppointmentMappingControl.
	/// </summary>
	internal class AppointmentMappingControl : BaseMappingControl<C1.MisaVia.Appointment, C1.MisaVia.AppointmentMappingCollection>
	{
		/// <summary>
		/// Created by InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AppointmentMappingControl()
		{
			InitializeComponent();

			// Labels 1 to 8 pair with combo boxes 1 to 8, in the same field order used below.
			_lbl1.Text = DesignStrings.Misc.Properties;
			_lbl2.Text = DesignStrings.Misc.Body;
			_lbl3.Text = DesignStrings.Misc.End;
			_lbl4.Text = DesignStrings.Misc.Location;
			_lbl5.Text = DesignStrings.Misc.Start;
			_lbl6.Text = DesignStrings.Misc.Subject;
			_lbl7.Text = DesignStrings.Misc.OwnerId;
			_lbl8.Text = DesignStrings.Misc.OwnerIndex;
		}

		public override bool Validate()
		{
			if(_tmpSource.DataSource != null)
			{
				// Only Body, End, Location, Start and Subject (combos 2 to 6) are required.
				// Properties, owner id and owner index may stay at index 0.
				if(_cmb2.SelectedIndex == 0 || _cmb3.SelectedIndex == 0 || _cmb4.SelectedIndex == 0 || _cmb5.SelectedIndex == 0 || _cmb6.SelectedIndex == 0)
				{
					return false;
				}
			}

			return true;
		}

		public override bool UpdateStorage()
		{
			// If the base update fails, the mappings are not written.
			if(!base.UpdateStorage()) return false;

			if(_storage.DataSource != null)
			{
				C1.MisaVia.AppointmentMappingCollection am = _storage.Mappings;

				// Example: _cmb2 at index 3 writes that item's text as the Body mapping name,
				// while index 0 or -1 writes an empty string.
				SetValue(am.AppointmentProperties, "MappingName", (_cmb1.SelectedIndex > 0 ? _cmb1.SelectedItem.ToString() : string.Empty));
				SetValue(am.Body, "MappingName", (_cmb2.SelectedIndex > 0 ? _cmb2.SelectedItem.ToString() : string.Empty));
				SetValue(am.End, "MappingName", (_cmb3.SelectedIndex > 0 ? _cmb3.SelectedItem.ToString() : string.Empty));
				SetValue(am.Location, "MappingName", (_cmb4.SelectedIndex > 0 ? _cmb4.SelectedItem.ToString() : string.Empty));
				SetValue(am.Start, "MappingName", (_cmb5.SelectedIndex > 0 ? _cmb5.SelectedItem.ToString() : string.Empty));
				SetValue(am.Subject, "MappingName", (_cmb6.SelectedIndex > 0 ? _cmb6.SelectedItem.ToString() : string.Empty));
				SetValue(am.OwnerIdMapping, "MappingName", (_cmb7.SelectedIndex > 0 ? _cmb7.SelectedItem.ToString() : string.Empty));
				SetValue(am.OwnerIndexMapping, "MappingName", (_cmb8.SelectedIndex > 0 ? _cmb8.SelectedItem.ToString() : string.Empty));
			}

			return true;
		}

		protected override void UpdateControls()
		{
			if(_storage != null && _tmpSource.DataSource != null)
			{
				// Each combo is filled for the type its field holds: DateTime for End and Start,
				// Guid for OwnerId, int for OwnerIndex, and string for the rest.
				FillCombo(_cmb1, typeof(string));
				FillCombo(_cmb2, typeof(string));
				FillCombo(_cmb3, typeof(DateTime));
				FillCombo(_cmb4, typeof(string));
				FillCombo(_cmb5, typeof(DateTime));
				FillCombo(_cmb6, typeof(string));
				FillCombo(_cmb7, typeof(Guid));
				FillCombo(_cmb8, typeof(int));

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
				// Without both a storage and a source, each combo goes back to its first item, or
				// to -1 when it is empty.
				_cmb1.SelectedIndex = (_cmb1.Items.Count > 0) ? 0 : -1;
				_cmb2.SelectedIndex = (_cmb2.Items.Count > 0) ? 0 : -1;
				_cmb3.SelectedIndex = (_cmb3.Items.Count > 0) ? 0 : -1;
				_cmb4.SelectedIndex = (_cmb4.Items.Count > 0) ? 0 : -1;
				_cmb5.SelectedIndex = (_cmb5.Items.Count > 0) ? 0 : -1;
				_cmb6.SelectedIndex = (_cmb6.Items.Count > 0) ? 0 : -1;
				_cmb7.SelectedIndex = (_cmb7.Items.Count > 0) ? 0 : -1;
				_cmb8.SelectedIndex = (_cmb8.Items.Count > 0) ? 0 : -1;
			}

			// The base update runs after the combo selections have been set.
			base.UpdateControls();
		}

		private bool UpdateLabel(ComboBox cmb, Label lb)
		{
			// Index 0 marks the field as unmapped, so its label turns red and the result is false.
			if(cmb.SelectedIndex == 0)
			{
				lb.ForeColor = System.Drawing.Color.Red;
				return false;
			}
			else
			{
				lb.ForeColor = System.Drawing.Color.Green;
				return true;
			}
		}

		protected override void UpdateLabels()
		{
			if(_storage != null && _tmpSource.DataSource != null)
			{
				_lblStatus.Text = DesignStrings.Misc.Bound;

				bool b = true;

#pragma warning disable 219
				// UpdateLabel comes before && so that every label is coloured. With b on the left,
				// one failure would skip the remaining calls.
				b = UpdateLabel(_cmb2, _lbl2) && b;
				b = UpdateLabel(_cmb3, _lbl3) && b;
				b = UpdateLabel(_cmb4, _lbl4) && b;
				b = UpdateLabel(_cmb5, _lbl5) && b;
				b = UpdateLabel(_cmb6, _lbl6) && b;
#pragma warning restore 219

				_lblStatus.ForeColor = b ? System.Drawing.Color.Green : System.Drawing.Color.Red;
			}
			else
			{
				_lblStatus.Text = DesignStrings.Misc.Unbound;
				// Only the labels of the required fields are reset, matching those coloured in the
				// bound branch.
				_lbl2.ForeColor = _lbl3.ForeColor = _lbl4.ForeColor = _lbl5.ForeColor = _lbl6.ForeColor = System.Drawing.SystemColors.ControlText;
				_lblStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Only runs for an explicit Dispose, not from a finalizer.
				if(components != null) components.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// AppointmentMappingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "AppointmentMappingControl";
			this.ResumeLayout(false);

		}

		#endregion

	}
}

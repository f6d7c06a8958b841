/*
 * Specializes the mapping panel for storages whose mappings are a BaseObjectMappingCollection:
 * rows 1 to 3 map caption, color and text fields, and rows 4 to 8 are hidden. Each override runs
 * alongside the base logic, and the text mapping is required whenever a data source is chosen,
 * which Validate enforces and UpdateLabels shows in red.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.MisaVia.Design.Forms;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Base class for BaseObject mapping controls.
	/// </summary>
	internal class BaseObjectMappingControl<T> : BaseMappingControl<T, BaseObjectMappingCollection<T>> where T : BaseObject, new()
	{
		/// <summary>
		/// This calls this class's own InitializeComponent, which only sets scaling and the name;
		/// the base constructor has already built the shared rows.
		/// </summary>
		public BaseObjectMappingControl()
		{
			InitializeComponent();

            _lbl1.Text = Localization.DesignStrings.Misc.CaptionMapping;
			_lbl2.Text = Localization.DesignStrings.Misc.ColorMapping;
			_lbl3.Text = Localization.DesignStrings.Misc.TextMapping;

            _cmb4.Visible = _lbl4.Visible =
                _cmb5.Visible = _lbl5.Visible =
                _cmb6.Visible = _lbl6.Visible =
                _cmb7.Visible = _lbl7.Visible =
                _cmb8.Visible = _lbl8.Visible = false;
		}

		public override bool Validate()
		{
            // While bound, the text row left at "none" (index 0) makes the selection invalid;
            // unbound, no mapping is required.
            if (_tmpSource.DataSource != null && _cmb3.SelectedIndex == 0)
            {
                return false;
            }
			return true;
		}

		public override bool UpdateStorage()
		{
			// The base writes the data source first; if it fails, these mappings are not touched.
			if (!base.UpdateStorage())
			{
				return false;
			}
			// Reads the storage's DataSource as just written by the base, so the three mappings
			// are updated only in bound mode.
			if (_storage.DataSource != null)
			{
				BaseObjectMappingCollection<T> mappings = _storage.Mappings;

                SetValue(mappings.CaptionMapping, "MappingName", _cmb1.SelectedIndex > 0 ? _cmb1.SelectedItem.ToString() : string.Empty);
                SetValue(mappings.ColorMapping, "MappingName", _cmb2.SelectedIndex > 0 ? _cmb2.SelectedItem.ToString() : string.Empty);
				SetValue(mappings.TextMapping, "MappingName", _cmb3.SelectedIndex > 0 ? _cmb3.SelectedItem.ToString() : string.Empty);
			}
			return true;
		}

		protected override void UpdateControls()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{
				// All three rows, color included, list only string-typed properties.
				FillCombo(_cmb1, typeof(string));
				FillCombo(_cmb2, typeof(string));
				FillCombo(_cmb3, typeof(string));

				UpdateCombo(_cmb1, "MenuCaption");
				UpdateCombo(_cmb2, "Color");
				UpdateCombo(_cmb3, "Text");
			}
            else
            {
                _cmb1.SelectedIndex = _cmb1.Items.Count > 0 ? 0 : -1;
                _cmb2.SelectedIndex = _cmb2.Items.Count > 0 ? 0 : -1;
                _cmb3.SelectedIndex = _cmb3.Items.Count > 0 ? 0 : -1;
            }
			// The base runs last; it refreshes Id and Index and ends with UpdateLabels, so the
			// colors reflect the new selections.
			base.UpdateControls();
		}

		protected override void UpdateLabels()
		{
			// Replaces the base coloring entirely: red marks a missing text mapping, green a
			// complete one.
			if (_storage != null && _tmpSource.DataSource != null)
			{
                _lblStatus.Text = Localization.DesignStrings.Misc.Bound;
                if (_cmb3.SelectedIndex == 0)
				{
					_lbl3.ForeColor = Color.Red;
					_lblStatus.ForeColor = Color.Red;
				}
				else
				{
                    _lblStatus.ForeColor = Color.Green;
					_lbl3.ForeColor = Color.Green;
				}
			}
			else
			{
                _lblStatus.Text = Localization.DesignStrings.Misc.Unbound;
				_lbl3.ForeColor = SystemColors.ControlText;
                _lblStatus.ForeColor = SystemColors.HotTrack;
			}
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // BaseObjectMappingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseObjectMappingControl";
            this.ResumeLayout(false);
        }

		#endregion

	}
}

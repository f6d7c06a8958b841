/*
 * Specialises the mapping control for BaseObject storages, using the first three extra rows for
 * caption, color and text mappings and hiding the other five. Each of the three combos lists
 * string properties of the item type. Text is required: while a data source is picked and the text
 * combo shows None, Validate fails and the text label and status turn red. UpdateStorage writes
 * the base settings first, then the three mapping names only if that succeeded and the storage now
 * has a data source.
 */
#region usings

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.MisaVia.Localization;

using C1.MisaVia;
using C1.Win.Localization;
using C1.Win.MisaVia;

using SmartAssembly.Attributes;

#endregion

namespace C1.Win.MisaVia.Design.Forms
{
	#region BaseObjectMappingControl
	
	class BaseObjectMappingControl<T> : BaseMappingControl<T, BaseObjectMappingCollection<T>>
		where T: BaseObject, new()
	{
		#region Constructor
		public BaseObjectMappingControl()
		{
			InitializeComponent();

			_lbl1.Text = Strings.DesignStrings.CaptionMapping;
			_lbl2.Text = Strings.DesignStrings.ColorMapping;
			_lbl3.Text = Strings.DesignStrings.TextMapping;

			// Rows 4 to 8 are hidden but stay wired to UpdateLabels by the base constructor.
			_lbl4.Visible = _lbl5.Visible = _lbl6.Visible = _lbl7.Visible = _lbl8.Visible = 
				_cmb4.Visible = _cmb5.Visible = _cmb6.Visible = _cmb7.Visible = _cmb8.Visible = false;
		}
		#endregion

		#region Public Methods

		public override bool Validate()
		{
			// A picked source with the text combo on None (index 0) fails validation.
			if (this._tmpSource.DataSource != null && _cmb3.SelectedIndex == 0)
				return false;

			return base.Validate();
		}
		
		public override bool UpdateStorage()
		{
			if (!base.UpdateStorage())
			{
				return false;
			}

			// Checks the storage's own DataSource, which base.UpdateStorage has just written.
			if (_storage.DataSource != null)
			{
				BaseObjectMappingCollection<T> m = _storage.Mappings;

				SetValue(m.CaptionMapping, "MappingName", _cmb1.SelectedIndex > 0 ? _cmb1.SelectedItem.ToString() : string.Empty);
				SetValue(m.ColorMapping, "MappingName", _cmb2.SelectedIndex > 0 ? _cmb2.SelectedItem.ToString() : string.Empty);
				SetValue(m.TextMapping, "MappingName", _cmb3.SelectedIndex > 0 ? _cmb3.SelectedItem.ToString() : string.Empty);
			}
			return true;
		}
		#endregion

		#region Protected Methods
		protected override void UpdateControls()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{
				// All three mappings accept only string properties.
				FillCombo(_cmb1, typeof(string));
				FillCombo(_cmb2, typeof(string));
				FillCombo(_cmb3, typeof(string));

				// The collection looks these mappings up by these exact names.
				UpdateCombo(_cmb1, "MenuCaption");
				UpdateCombo(_cmb2, "Color");
				UpdateCombo(_cmb3, "Text");
			}
			else
			{
				_cmb1.SelectedIndex = _cmb1.Items.Count > 0
					? 0
					: -1;
				_cmb2.SelectedIndex = _cmb2.Items.Count > 0
					? 0
					: -1;
				_cmb3.SelectedIndex = _cmb3.Items.Count > 0
					? 0
					: -1;
			}

			// Runs last; the base call refills Id and Index and then calls this class's
			// UpdateLabels.
			base.UpdateControls();
		}

		protected override void UpdateLabels()
		{
			if (_storage != null && _tmpSource.DataSource != null)
			{	
				_lblStatus.Text = Strings.DesignStrings.Bound;
				// Red marks the missing required text mapping, green a complete one.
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
				_lblStatus.Text = Strings.DesignStrings.Unbound;
				// Unbound resets the text label to the normal control colour.
				_lbl3.ForeColor = SystemColors.ControlText;
				_lblStatus.ForeColor = SystemColors.HotTrack;
			}
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (_components != null))
				_components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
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

		private System.ComponentModel.IContainer _components;
	}
	#endregion
}

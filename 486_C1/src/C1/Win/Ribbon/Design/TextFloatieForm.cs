/*
 * Edits a ribbon item's Text, Description and ToolTip in a floating designer panel.
 * RefreshControlsValues fills the three boxes, and typing in any box sets a pending-change flag.
 * UpdateItem writes all three values back when a box is validated, when Enter is pressed in it, or
 * when the form deactivates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	internal partial class TextFloatieForm : BaseFloatieForm
	{
		#region Class members

		private RibbonItem _item;

		#endregion

		#region Constructing / Destructing

		public TextFloatieForm() :
			base()
		{
			InitializeComponent();

			labFormCaption.Text = DesignStrings.MiscStrings.TextSettings;
			labelText.Text = DesignStrings.MiscStrings.TextColon;
			labelDescription.Text = DesignStrings.MiscStrings.DescriptionColon;
			labelToolTip.Text = DesignStrings.MiscStrings.ToolTipColon;
		}

		public TextFloatieForm(RibbonItem item) :
			this()
		{
			_item = item;
		}

		#endregion // Constructing

		#region Private
		private bool _changed;

		protected override void RefreshControlsValues()
		{
			PropertyDescriptor pdText = _sh.GetDescriptor(_item, "Text");
			// The item may have no Text descriptor; then the box keeps its current text, and
			// UpdateItem likewise skips writing Text.
			if (pdText != null)
				txtItemText.Text = (string)pdText.GetValue(_item);

			txtItemDescription.Text = _item.Description;
			txtItemToolTip.Text = _item.ToolTip;

			// Cleared after the assignments above, whose TextChanged events set it.
			_changed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (_changed)
				UpdateItem();

			base.OnDeactivate(e);
		}

		private void txtItem_Validated(object sender, EventArgs e)
		{
			if (_changed)
				UpdateItem();
		}

		private void txtItem_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (_changed && e.KeyChar == '\r')
			{
				UpdateItem();
				e.Handled = true;
			}
		}

		private void txtItemText_TextChanged(object sender, EventArgs e)
		{
			_changed = true;
		}

		private void UpdateItem()
		{
			// Cleared before writing, so a failed write is not retried until the user types again.
			_changed = false;

			PropertyDescriptor pdDescr = _sh.GetDescriptor(_item, "Description");
			try
			{
				pdDescr.SetValue(_item, txtItemDescription.Text);
			}
			catch (InvalidOperationException ex)
			{
				_sh.RibbonDesigner.ShowError(ex);
				// Returning here leaves Text and ToolTip unwritten when the Description value is
				// rejected.
				return;
			}

			PropertyDescriptor pdText = _sh.GetDescriptor(_item, "Text");
			if (pdText != null)
				pdText.SetValue(_item, txtItemText.Text);

			PropertyDescriptor pdToolTip = _sh.GetDescriptor(_item, "ToolTip");
			pdToolTip.SetValue(_item, txtItemToolTip.Text);
		}
		#endregion // Private
	}
}

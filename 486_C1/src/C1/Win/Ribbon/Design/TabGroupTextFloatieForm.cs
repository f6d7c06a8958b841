/*
 * Edits the Text and ToolTip of a ribbon group, tab or contextual tab group in a floating designer
 * panel. RefreshControlsValues loads both text boxes and any text change marks an edit as pending.
 * The edit is written back through property descriptors when a box is validated, when Enter is
 * pressed in it, or when the form deactivates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	internal partial class TabGroupTextFloatieForm : BaseFloatieForm
	{
		#region Class members

		private Component _item;

		#endregion

		#region Constructing / Destructing

		public TabGroupTextFloatieForm() :
			base()
		{
			InitializeComponent();

			labFormCaption.Text = DesignStrings.MiscStrings.TextSettings;
			label1.Text = DesignStrings.MiscStrings.TextColon;
			label2.Text = DesignStrings.MiscStrings.ToolTipColon;
		}

		public TabGroupTextFloatieForm(Component item) :
			this()
		{
			_item = item;
		}

		#endregion // Constructing

		#region Private
		/// <summary>
		/// True once either box's text has changed since the last load or write, so the three
		/// commit paths write only pending edits.
		/// </summary>
		private bool _changed;

		protected override void RefreshControlsValues()
		{
			// Any other component type leaves both boxes as they were.
			if (_item is RibbonGroup)
			{
				RibbonGroup item = (RibbonGroup)_item;
				txtItemText.Text = item.Text;
				txtItemToolTip.Text = item.ToolTip;
			}
			else if (_item is RibbonTab)
			{
				RibbonTab item = (RibbonTab)_item;
				txtItemText.Text = item.Text;
				txtItemToolTip.Text = item.ToolTip;
			}
			else if (_item is RibbonContextualTabGroup)
			{
				RibbonContextualTabGroup item = (RibbonContextualTabGroup)_item;
				txtItemText.Text = item.Text;
				txtItemToolTip.Text = item.ToolTip;
			}

			// Assigning Text above raised TextChanged and set the flag, so loading alone would
			// otherwise count as an edit.
			_changed = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (_changed)
				UpdateItem();

			base.OnDeactivate(e);
		}

		private void UpdateItem()
		{
			_changed = false;

			PropertyDescriptor pd = _sh.GetDescriptor(_item, "Text");
			pd.SetValue(_item, txtItemText.Text);

			pd = _sh.GetDescriptor(_item, "ToolTip");
			pd.SetValue(_item, txtItemToolTip.Text);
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
				// Marks the Enter character handled so the text box does not process it further.
				e.Handled = true;
			}
		}

		private void txtItemText_TextChanged(object sender, EventArgs e)
		{
			_changed = true;
		}
		#endregion // Private
	}
}

/*
 * Shows a dialog that loads the view's bar height, adaptive-height flag and four display toggles
 * into controls, then writes them back when OK is clicked. The OK button's DialogResult closes the
 * form after btnOK_Click copies the values. Cancel leaves the view unchanged.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Form used for setting Layout properties
	/// </summary>
	public partial class LayoutForm : Form
	{
		RenvaLin _view;

		/// <summary>
		/// Leaves _view unset; only the designer layout is built.
		/// </summary>
		internal LayoutForm()
		{
			InitializeComponent();
		}

		public LayoutForm(RenvaLin view)
		{
			InitializeComponent();

			_view = view;

			this.Font = _view.GetDialogFont();

			Localize();

			// The range is set before Value because NumericUpDown rejects a value outside Minimum
			// and Maximum. The view's BarHeight must therefore be between 6 and 50.
			numBarHeight.Minimum = 6;
			numBarHeight.Maximum = 50;
			numBarHeight.Value = _view.BarHeight;
			// The manual height is locked while the adaptive flag is on.
			// cbBarHeightAdaptive_CheckedChanged keeps this in step afterwards.
			numBarHeight.Enabled = !_view.AdaptiveBarHeight;

			cbBarHeightAdaptive.Checked = _view.AdaptiveBarHeight;
			cbShowStartFinish.Checked = _view.ShowStartFinish;
			cbShowToday.Checked = _view.ShowToday;
			cbShowNonworkingTime.Checked = _view.ShowNonworkingTime;
			cbShowLinks.Checked = _view.ShowLinks;
		}

		private void Localize()
		{
			this.Text = Localization.Strings.GanttView.LayoutFormCaption;
			lblBarHeight.Text = Localization.Strings.FormatBar.BarHeight;
			cbBarHeightAdaptive.Text = Localization.Strings.FormatBar.BarHeightAdaptive;
			cbShowStartFinish.Text = Localization.Strings.GanttView.LayoutFormShowStartFinish;
			cbShowToday.Text = Localization.Strings.GanttView.LayoutFormShowToday;
			cbShowNonworkingTime.Text = Localization.Strings.GanttView.LayoutFormShowNonworkingTime;
			cbShowLinks.Text = Localization.Strings.GanttView.LayoutFormShowLinks;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			_view.ShowStartFinish = cbShowStartFinish.Checked;
			_view.ShowToday = cbShowToday.Checked;
			_view.ShowNonworkingTime = cbShowNonworkingTime.Checked;
			// The numeric value is written even when adaptive height is on, so the last manual
			// height is kept.
			_view.BarHeight = (int)numBarHeight.Value;
			_view.AdaptiveBarHeight = cbBarHeightAdaptive.Checked;
			_view.ShowLinks = cbShowLinks.Checked;
		}

		private void cbBarHeightAdaptive_CheckedChanged(object sender, EventArgs e)
		{
			numBarHeight.Enabled = !cbBarHeightAdaptive.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

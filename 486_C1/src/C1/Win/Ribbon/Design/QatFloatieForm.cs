/*
 * Shows a floating designer panel with two check boxes that mirror a quick access toolbar's
 * BelowRibbon and Enabled values. RefreshControlsValues copies both values into the boxes, and
 * each box's CheckedChanged handler writes its new state back to the toolbar through a property
 * descriptor.
 */
using System;
using System.ComponentModel;

using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	internal partial class QatFloatieForm : BaseFloatieForm
	{
		#region Class members

		private RibbonQat _qat;

		#endregion

		#region Constructing / Destructing

		public QatFloatieForm() :
			base()
		{
			InitializeComponent();

			labFormCaption.Text = DesignStrings.MiscStrings.Miscellaneous;
			groupBox1.Text = DesignStrings.MiscStrings.Properties;
			chkShowBelowRibbon.Text = DesignStrings.MiscStrings.ShowBelowRibbon;
		}

		public QatFloatieForm(RibbonQat qat) :
			this()
		{
			_qat = qat;
		}

		#endregion // Constructing

		#region Private
		/// <summary>
		/// Set while RefreshControlsValues assigns Checked, so the CheckedChanged handlers can tell
		/// a load from a user click and skip writing the value back.
		/// </summary>
		private bool _internalChange;

		protected override void RefreshControlsValues()
		{
			_internalChange = true;

			chkShowBelowRibbon.Checked = _qat.BelowRibbon;
			chkEnabled.Checked = _qat.Enabled;

			_internalChange = false;
		}

		private void chkRoundButton_CheckedChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				// A rejected value raises InvalidOperationException, which is reported through the
				// designer instead of escaping the event handler.
				PropertyDescriptor pd = _sh.GetDescriptor(_qat, "BelowRibbon");
				try
				{
					pd.SetValue(_qat, chkShowBelowRibbon.Checked);
				}
				catch (InvalidOperationException ex)
				{
					_sh.RibbonDesigner.ShowError(ex);
				}
			}
		}

		private void chkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				PropertyDescriptor pd = _sh.GetDescriptor(_qat, "Enabled");
				try
				{
					pd.SetValue(_qat, chkEnabled.Checked);
				}
				catch (InvalidOperationException ex)
				{
					_sh.RibbonDesigner.ShowError(ex);
				}
			}
		}
		#endregion // Private
	}
}

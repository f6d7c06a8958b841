/*
 * Builds the floating design-time toolbar for a ribbon control host item. Copy and paste are both
 * switched off, and AddClipboardCommands is called with true. Beyond those commands the toolbar
 * holds two buttons: one opens a text settings form and the other a miscellaneous settings form,
 * both for the same item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;
using C1.Win;
using C1.Framework;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon.Design
{
	internal class ControlHostFloatieOwner : ItemFloatieOwner
	{
		RibbonControlHost _controlHost;

		internal ControlHostFloatieOwner(RibbonControlHost controlHost)
			: base(controlHost)
		{
			_controlHost = controlHost;
		}

		protected override bool CanCopyElement()
		{
			return false;
		}

		protected override bool CanPasteElement()
		{
			return false;
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			AddClipboardCommands(true);

			ToolStripButton _textButton = new ToolStripButton();
			_textButton.Image = ImageUtil.FloatieText;
			_textButton.Click += new EventHandler(OnTextButtonClick);
			_textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(_textButton);

			ToolStripButton _miscButton = new ToolStripButton();
			_miscButton.Image = ImageUtil.FloatieMisc;
			_miscButton.Click += new EventHandler(OnMiscButtonClick);
			_miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(_miscButton);
		}

		/// <summary>
		/// Each button click builds a new form for the item and passes it, together with the
		/// clicked button, to ShowFloatieForm.
		/// </summary>
		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TextFloatieForm(_item));
		}

		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_item));
		}
	}
}

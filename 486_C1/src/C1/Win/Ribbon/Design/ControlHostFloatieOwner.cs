/*
 * Supplies the design-time floatie for a ribbon control host item, built on ItemFloatieOwner. Its
 * popup holds the clipboard commands plus two buttons that open the text and misc settings forms
 * for the item. Copy and paste are refused for this element type.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using Control = System.Windows.Forms.Control;
using WinForms = System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
    internal class ControlHostFloatieOwner : ItemFloatieOwner
    {
        /// <summary>
        /// Same control host object that the constructor also passes to the base owner.
        /// </summary>
        private RibbonControlHost _controlHost;
        
        internal ControlHostFloatieOwner(RibbonControlHost controlHost)
            : base(controlHost)
        {
            _controlHost = controlHost;
        }

        /// <summary>
        /// Copy and paste are refused for control hosts; deletion is left to the base owner.
        /// </summary>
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
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;

            // Clipboard commands are added first, so they come before the text and misc buttons on
            // the strip.
            AddClipboardCommands(true);

            var _textsButton = new ToolStripButton();
            _textsButton.Image = ImageUtil.FloatieText;
            _textsButton.Click += OnTextButtonClick;
            _textsButton.ToolTipText = Localization.DesignStrings.MiscStrings.TextSettings;
            _floatie.Items.Add(_textsButton);

            var _miscsButton = new ToolStripButton();
            _miscsButton.Image = ImageUtil.FloatieMisc;
            _miscsButton.Click += OnMiscButtonClick;
            _miscsButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(_miscsButton);
        }

        /// <summary>
        /// Opens the text settings form for the item, anchored to the clicked button.
        /// </summary>
        private void OnTextButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TextFloatieForm(_item));
        }

        /// <summary>
        /// Opens the misc settings form for the same item, anchored the same way.
        /// </summary>
        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_item));
        }
    }
}

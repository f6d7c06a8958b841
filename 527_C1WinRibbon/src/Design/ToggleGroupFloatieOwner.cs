/*
 * Runs the design-time floatie for a ribbon toggle group. The popup is shown below the group's
 * glyph when that glyph is over this group and the group is selected. It offers clipboard
 * commands, an Add Toggle Button command and a misc settings form. InitFloatie must run before a
 * toggle button is added, because it fills the Items descriptor used for change notifications.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Drawing.Design;
using System.CodeDom;

using C1.Util.Design;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Design.Floaties;
using C1.Framework;
using C1.Win.Ribbon.Localization;

using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Ribbon.Design
{
    internal class ToggleGroupFloatieOwner : ItemFloatieOwner
    {
        #region ** Fields

        private RibbonToggleGroup _toggleGroup;
        /// <summary>
        /// The descriptor for the toggle group's Items property. It stays null until InitFloatie
        /// runs.
        /// </summary>
        private PropertyDescriptor _pd;
        #endregion

        #region ** constructor & initializer

        internal ToggleGroupFloatieOwner(RibbonToggleGroup toggleGroup)
            : base(toggleGroup)
        {
            _toggleGroup = toggleGroup;
            // Hit testing on the group's element is switched off when the owner is created. Cursor
            // detection goes through the toggle group glyph instead.
            _toggleGroup.XRibbonElement.HitTestable = false;
        }

        #endregion

        #region ** internals

        internal override bool IsCursorInsideElement()
        {
            ToggleGroupGlyph glyph = _sh.ToggleGroupGlyph;
            // The null check on the glyph comes first. A disposed group, or a glyph currently
            // showing another group, makes the result false.
            return glyph != null && !_toggleGroup.IsDisposed && glyph.Current == _toggleGroup &&
                _sh.IsSelected(_toggleGroup) && _sh.IsCursorInGlyph(glyph);
        }

        internal override Point GetFloatiePosition()
        {
            Rectangle r = _sh.GetToggleGroupGlyphRect(_toggleGroup, false);
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            AddClipboardCommands(false);
            // A separator is appended after the clipboard commands, with the add command below it.
            _actionsButton.DropDown.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonToggleButton;
            tsmi.Click += new EventHandler(addToggleButtonMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(tsmi);

            ToolStripButton button = new ToolStripButton();
            button.Image = ImageUtil.FloatieMisc;
            button.Click += new EventHandler(OnMiscButtonClick);
            button.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(button);
        }

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            // The base setup runs first so that the service holder is in place when the descriptor
            // is fetched.
            _pd = _sh.GetDescriptor(_toggleGroup, "Items");
        }
        #endregion

        #region ** event handlers

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToggleButton);

            RibbonToggleButton item = new RibbonToggleButton();
            // The new button is initialized against the Items collection before it is added to it.
            // If the change is refused, it is disposed and the transaction cancelled, leaving
            // Items unchanged.
            item.InitializeNew(_toggleGroup.Items);
            if (!_sh.Changing(_toggleGroup, _pd))
            {
                item.Dispose();
                tr.Cancel();
                return;
            }
            // New toggle buttons are appended at the end of the group's items.
            _toggleGroup.Items.Add(item);
            _sh.Changed(_toggleGroup, _pd);

            tr.Commit();
            _sh.ResetGlyphs();
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_toggleGroup));
        }
        #endregion // event handlers
    }
}

/*
 * Supplies the design-time floatie for a ribbon toggle group. The group's own element is made
 * non-hit-testable, and the cursor test relies on the shared toggle-group glyph instead. The popup
 * sits under that glyph. The floatie offers clipboard commands, an Add Toggle Button action and a
 * misc-settings button. InitFloatie caches the group's Items descriptor, which adding a toggle
 * button later passes to the change notifications.
 */
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using MiscStrings = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings;

namespace C1.Win.Ribbon.Design
{
    internal class ToggleGroupFloatieOwner : ItemFloatieOwner
    {
        RibbonToggleGroup _toggleGroup;
        PropertyDescriptor _pd;

        internal ToggleGroupFloatieOwner(RibbonToggleGroup toggleGroup) : base(toggleGroup)
        {
            _toggleGroup = toggleGroup;
            _toggleGroup.XRibbonElement.HitTestable = false;
        }

        internal override bool IsCursorInsideElement()
        {
            // Five conditions must all hold: the glyph exists, the group is not disposed, the
            // glyph currently shows this group, the group is selected, and the cursor is inside
            // the glyph.
            ToggleGroupGlyph tgg = _sh.ToggleGroupGlyph;
            return tgg != null && !_toggleGroup.IsDisposed && 
                tgg.Current == _toggleGroup && _sh.IsSelected(_toggleGroup) && _sh.IsCursorInGlyph(tgg);
        }

        internal override Point GetFloatiePosition()
        {
            // The popup anchors at the bottom-left of the glyph's rectangle, converted to screen
            // coordinates.
            var rc = _sh.GetToggleGroupGlyphRect(_toggleGroup, false);
            return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
            AddClipboardCommands(false);
            // Unlike the tab-group floatie, the separator and the add command are appended after
            // the clipboard commands.
            _actionsButton.DropDown.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem m = new ToolStripMenuItem();
            m.Image = ImageUtil.RibbonToggleButton;
            m.Click += addToggleButtonMenuItem_Click;
            m.Text = MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(m);
            var tsb = new ToolStripButton();
            tsb.Image = ImageUtil.FloatieMisc;
            tsb.Click += OnMiscButtonClick;
            tsb.ToolTipText = MiscStrings.MiscSettings;
            _floatie.Items.Add(tsb);
        }

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            // Stays null until this method runs, so the add handler depends on InitFloatie having
            // been called first.
            _pd = _sh.GetDescriptor(_toggleGroup, "Items");
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            var dt = _sh.DesignerHost.CreateTransaction(MiscStrings.AddToggleButton);
            RibbonToggleButton tb = new RibbonToggleButton();
            // The button is initialized against the group's Items before the change check. If the
            // change is refused, the button is disposed and the transaction cancelled.
            tb.InitializeNew(_toggleGroup.Items);
            if (!_sh.Changing(_toggleGroup, _pd))
            {
                tb.Dispose();
                dt.Cancel();
                return;
            }
            // The new toggle button is appended at the end of the group's items.
            _toggleGroup.Items.Add(tb);
            _sh.Changed(_toggleGroup, _pd);
            dt.Commit();
            _sh.ResetGlyphs();
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_toggleGroup));
        }
    }
}

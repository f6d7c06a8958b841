/*
 * Runs the design-time floatie for a ribbon toolbar. The popup is shown below the toolbar's glyph
 * when that glyph is over this toolbar and the toolbar is selected. Its actions dropdown lists
 * clipboard commands, then a separator, then one add command per item kind, and a misc settings
 * button. Every add command goes through AddItem, which wraps the insert in a designer transaction
 * with changing and changed notifications on the toolbar's Items property. InitFloatie must run
 * before any add, because it fills that descriptor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Drawing.Design;
using System.Reflection;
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
    internal class ToolBarFloatieOwner : ItemFloatieOwner
    {
        #region ** Fields

        private RibbonToolBar _toolBar;
        /// <summary>
        /// The descriptor for the toolbar's Items property, filled by InitFloatie and used by
        /// AddItem for change notifications.
        /// </summary>
        private PropertyDescriptor _pd;
        #endregion

        #region ** constructor & initializer

        internal ToolBarFloatieOwner(RibbonToolBar toolBar)
            : base(toolBar)
        {
            _toolBar = toolBar;
            // Hit testing on the toolbar's element is turned off when the owner is created.
            // IsCursorInsideElement relies on the toolbar glyph instead.
            _toolBar.XRibbonElement.HitTestable = false;
        }

        #endregion

        #region ** internals

        internal override bool IsCursorInsideElement()
        {
            ToolBarGlyph glyph = _sh.ToolBarGlyph;
            // The result is false when there is no toolbar glyph, the toolbar is disposed, or the
            // glyph currently belongs to another toolbar.
            return glyph != null && !_toolBar.IsDisposed && glyph.Current == _toolBar &&
                _sh.IsSelected(_toolBar) && _sh.IsCursorInGlyph(glyph);
        }

        internal override Point GetFloatiePosition()
        {
            // The popup's top-left corner is the bottom-left of the toolbar glyph rectangle,
            // converted from ribbon client coordinates to screen coordinates.
            Rectangle r = _sh.GetToolBarGlyphRect(_toolBar, false);
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            AddClipboardCommands(false);
            // The separator goes below the clipboard commands. Every add command is then appended,
            // so the order of the blocks below is the order shown in the dropdown.
            _actionsButton.DropDown.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonButton;
            tsmi.Click += new EventHandler(addButtonMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonCheckBox;
            tsmi.Click += new EventHandler(addCheckBoxMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonColorPicker;
            tsmi.Click += new EventHandler(addColorPickerMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonComboBox;
            tsmi.Click += new EventHandler(addComboBoxMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonDatePicker;
            tsmi.Click += new EventHandler(addDatePickerMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            // The font combo box entry reuses the combo box image, so only its text sets it apart
            // from the entry above.
            tsmi.Image = ImageUtil.RibbonComboBox;
            tsmi.Click += new EventHandler(addFontComboBoxMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonGallery;
            tsmi.Click += new EventHandler(addGalleryMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonLabel;
            tsmi.Click += new EventHandler(addLabelMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonMenu;
            tsmi.Click += new EventHandler(addMenuMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonNumericBox;
            tsmi.Click += new EventHandler(addNumericBoxMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonProgressBar;
            tsmi.Click += new EventHandler(addProgressBarMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            // The separator entry adds a ribbon separator item to the toolbar. It is not a menu
            // separator.
            tsmi.Image = ImageUtil.RibbonSeparator;
            tsmi.Click += new EventHandler(addSeparatorMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonSplitButton;
            tsmi.Click += new EventHandler(addSplitButtonMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonTextBox;
            tsmi.Click += new EventHandler(addTextBoxMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonTimePicker;
            tsmi.Click += new EventHandler(addTimePickerMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonToggleButton;
            tsmi.Click += new EventHandler(addToggleButtonMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            tsmi.Image = ImageUtil.RibbonTrackBar;
            tsmi.Click += new EventHandler(addTrackBarMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(tsmi);

            tsmi = new ToolStripMenuItem();
            // Control host is the only entry that asks for input first, through a dialog, before
            // creating an item.
            tsmi.Image = ImageUtil.RibbonControlHost;
            tsmi.Click += new EventHandler(addControlHostMenuItem_Click);
            tsmi.Text = DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(tsmi);

            // The misc settings button goes on the floatie itself, not into the actions dropdown.
            ToolStripButton button = new ToolStripButton();
            button.Image = ImageUtil.FloatieMisc;
            button.Click += new EventHandler(OnMiscButtonClick);
            button.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(button);
        }

        internal override void InitFloatie(ServiceHolder sh)
        {
            // The base setup must come first so that the service holder is available for the
            // descriptor lookup.
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_toolBar, "Items");
        }
        #endregion

        #region ** event handlers
        /// <summary>
        /// This is the shared path for every add command. The description names the transaction,
        /// and the new item is appended to the end of the toolbar's Items.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(description);

            // The item is initialized against the toolbar's Items collection before it is added.
            item.InitializeNew(_toolBar.Items);
            // If the change is refused, the unused item is disposed and the transaction cancelled,
            // so Items stays as it was.
            if (!_sh.Changing(_toolBar, _pd))
            {
                item.Dispose();
                tr.Cancel();
                return;
            }
            _toolBar.Items.Add(item);
            _sh.Changed(_toolBar, _pd);

            // The glyphs are rebuilt only after a commit; the refused path returns before this
            // point.
            tr.Commit();
            _sh.ResetGlyphs();
        }

        private void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
        }

        private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
        }

        private void addColorPickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
        }

        private void addComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
        }

        private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
        }

        private void addGalleryMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
        }

        private void addLabelMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
        }

        private void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
        }

        private void addProgressBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
        }

        private void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
        }

        private void addTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
        }

        private void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
        }

        private void addTrackBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
        }

        private void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is created with the designer host so it can offer the control types to
            // host.
            ControlHostForm frm = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            // An item is built only when the dialog returns OK. It is made by invoking the chosen
            // parameterless constructor and cast to a ribbon item.
            if (frm.ShowDialog() == DialogResult.OK)
                item = (RibbonItem)frm.ConstructorInfo.Invoke(new object[0]);
            // The dialog is disposed whether or not an item was created.
            frm.Dispose();
            // When the dialog is cancelled, nothing is added and no transaction is opened.
            if (item != null)
                AddItem(item, DesignStrings.MiscStrings.AddControlHost);
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Opens the misc settings form for this toolbar, anchored to the clicked toolbar item.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_toolBar));
        }
        #endregion // event handlers
    }
}

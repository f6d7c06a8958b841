/*
 * Provides the design-time popup floatie for a ribbon bottom toolbar. The floatie has an actions
 * drop-down with eighteen "add" entries and a separate misc-settings button. Every add handler
 * builds a new ribbon item and passes it to AddItem. AddItem wraps the insertion in a designer
 * transaction and raises change notifications against the toolbar's Items property descriptor.
 * That descriptor is fetched in InitFloatie, so InitFloatie must run before any add entry is
 * clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// Floatie owner bound to a single RibbonBottomToolBar. It uses the shared service holder `_sh`
    /// and the popup `_floatie` for glyph geometry, selection, designer transactions and change
    /// notifications.
    /// </summary>
    class BottomToolBarFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The toolbar this owner edits. It is set once in the constructor and never reassigned.
        /// </summary>
        RibbonBottomToolBar _bottomToolBar;

        internal BottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
        {
            _bottomToolBar = bottomToolBar;
            // Hit testing is switched off on the toolbar's element as soon as the owner is built,
            // before any floatie exists.
            _bottomToolBar.XRibbonElement.HitTestable = false;
        }

        /// <summary>
        /// Exposes the same XRibbonElement whose HitTestable flag the constructor cleared.
        /// </summary>
        internal override Framework.Element Element
        {
            get { return _bottomToolBar.XRibbonElement; }
        }

        /// <summary>
        /// The bottom toolbar cannot be copied through this floatie; paste and delete below are
        /// refused the same way.
        /// </summary>
        protected override bool CanCopyElement()
        {
            return false;
        }

        protected override bool CanPasteElement()
        {
            return false;
        }

        protected override bool CanDeleteElement()
        {
            return false;
        }

        /// <summary>
        /// Returns true only when five conditions all hold: a bottom-toolbar glyph exists, this
        /// toolbar is not disposed, the glyph is currently showing this toolbar, the toolbar is
        /// selected, and the cursor lies inside the glyph. The &amp;&amp; chain short-circuits, so
        /// a null glyph returns false before Current is read.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            BottomToolBarGlyph glyph = _sh.BottomToolBarGlyph;
            return glyph != null && !_bottomToolBar.IsDisposed &&
                (glyph.Current == _bottomToolBar && _sh.IsSelected(_bottomToolBar)) && _sh.IsCursorInGlyph(glyph);
        }

        /// <summary>
        /// Anchors the floatie at the bottom-left corner of the toolbar's glyph rectangle. For
        /// example, X=10, Y=200, Height=24 gives view point (10, 224), which is then converted to
        /// screen coordinates.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            Rectangle r = _sh.GetBottomToolBarGlyphRect(_bottomToolBar, false);
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        /// <summary>
        /// Builds the popup, hooks help-visibility changes, and lets CreateActionsButton create
        /// `_actionsButton` before the menu items are added to its drop-down. The order of the Add
        /// calls below is the order the entries appear in the menu.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
            CreateActionsButton();

            // Each entry follows the same pattern: an image, a click handler, and localized text.
            // The same text is later reused as the undo transaction description.
            ToolStripMenuItem mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonButton;
            mi.Click += addButtonMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonCheckBox;
            mi.Click += addCheckBoxMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonColorPicker;
            mi.Click += addColorPickerMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonComboBox;
            mi.Click += addComboBoxMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonDatePicker;
            mi.Click += addDatePickerMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            // The font combo box entry reuses the ordinary combo box image.
            mi.Image = ImageUtil.RibbonComboBox;
            mi.Click += addFontComboBoxMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonGallery;
            mi.Click += addGalleryMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonLabel;
            mi.Click += addLabelMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonMenu;
            mi.Click += addMenuMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonNumericBox;
            mi.Click += addNumericBoxMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonProgressBar;
            mi.Click += addProgressBarMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonSeparator;
            mi.Click += addSeparatorMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonSplitButton;
            mi.Click += addSplitButtonMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonTextBox;
            mi.Click += addTextBoxMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonTimePicker;
            mi.Click += addTimePickerMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonToggleButton;
            mi.Click += addToggleButtonMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonTrackBar;
            mi.Click += addTrackBarMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(mi);

            mi = new ToolStripMenuItem();
            mi.Image = ImageUtil.RibbonControlHost;
            mi.Click += addControlHostMenuItem_Click;
            mi.Text = Localization.DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(mi);

            // The misc-settings button goes straight onto the floatie strip, after the actions
            // button, not into the drop-down.
            ToolStripButton ctm = new ToolStripButton();
            ctm.Image = ImageUtil.FloatieMisc;
            ctm.Click += OnMiscButtonClick;
            ctm.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(ctm);
        }

        /// <summary>
        /// Descriptor of the toolbar's Items property, used for change notifications. It stays null
        /// until InitFloatie runs.
        /// </summary>
        PropertyDescriptor _pd;

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            // Read through `_sh` right after the base initialization, so the base call must come
            // first.
            _pd = _sh.GetDescriptor(_bottomToolBar, "Items");
        }

        /// <summary>
        /// Inserts `item` into the toolbar as one undoable designer transaction named by
        /// `description`. The item is initialized against the Items collection before it is added.
        /// Changing is raised before the collection is touched, so listeners see the prior state.
        /// </summary>
        void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
            item.InitializeNew(_bottomToolBar.Items);
            // If the change is refused, the unused item is disposed and the transaction cancelled.
            // Nothing is added and nothing is committed.
            if (!_sh.Changing(_bottomToolBar, _pd))
            {
                item.Dispose();
                t.Cancel();
                return;
            }
            _bottomToolBar.Items.Add(item);
            // Changed is raised only after the item is in the collection, pairing with the earlier
            // Changing call.
            _sh.Changed(_bottomToolBar, _pd);
            t.Commit();
            // Glyphs are rebuilt after the commit so the new item gets its own design-time glyph.
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each simple add handler creates a fresh instance per click. Clicking twice adds two
        /// separate items, each in its own transaction.
        /// </summary>
        private void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonButton(), Localization.DesignStrings.MiscStrings.AddButton);
        }

        private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonCheckBox(), Localization.DesignStrings.MiscStrings.AddCheckBox);
        }

        private void addColorPickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonColorPicker(), Localization.DesignStrings.MiscStrings.AddColorPicker);
        }

        private void addComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonComboBox(), Localization.DesignStrings.MiscStrings.AddComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonDatePicker(), Localization.DesignStrings.MiscStrings.AddDatePicker);
        }

        private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonFontComboBox(), Localization.DesignStrings.MiscStrings.AddFontComboBox);
        }

        private void addGalleryMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonGallery(), Localization.DesignStrings.MiscStrings.AddGallery);
        }

        private void addLabelMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonLabel(), Localization.DesignStrings.MiscStrings.AddLabel);
        }

        private void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonMenu(), Localization.DesignStrings.MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonNumericBox(), Localization.DesignStrings.MiscStrings.AddNumericBox);
        }

        private void addProgressBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonProgressBar(), Localization.DesignStrings.MiscStrings.AddProgressBar);
        }

        private void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSeparator(), Localization.DesignStrings.MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSplitButton(), Localization.DesignStrings.MiscStrings.AddSplitButton);
        }

        private void addTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTextBox(), Localization.DesignStrings.MiscStrings.AddTextBox);
        }

        private void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTimePicker(), Localization.DesignStrings.MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonToggleButton(), Localization.DesignStrings.MiscStrings.AddToggleButton);
        }

        private void addTrackBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTrackBar(), Localization.DesignStrings.MiscStrings.AddTrackBar);
        }

        /// <summary>
        /// The control-host entry first asks the user, through ControlHostForm, which control type
        /// to host.
        /// </summary>
        private void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            ControlHostForm f = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (f.ShowDialog() == DialogResult.OK)
                item = (RibbonItem)f.ConstructorInfo.Invoke(null);
            // The dialog is disposed whether it was accepted or cancelled.
            f.Dispose();
            // On cancel the item stays null, so no transaction is opened and nothing is added.
            if (item != null)
                AddItem(item, Localization.DesignStrings.MiscStrings.AddControlHost);
        }

        /// <summary>
        /// Opens the misc-settings form for this toolbar, positioned relative to the clicked
        /// button. `sender as ToolStripItem` yields null if the sender is not a ToolStripItem.
        /// </summary>
        void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_bottomToolBar));
        }
    }
}

/*
 * Provides the design-time popup for one pane (left or right) of a C1StatusBar, whose actions
 * drop-down adds new ribbon items to that pane. CreateFloatie builds the menu, and every menu
 * click constructs an item and passes it to AddItem. AddItem wraps the insertion in a designer
 * transaction with change notifications, using the property descriptor that InitFloatie looks up.
 * InitFloatie must therefore run before any item is added, because _pd stays null until then.
 * IsCursorInsideElement and GetFloatiePosition tie the popup to the pane glyph tracked by the
 * shared service holder _sh.
 */
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization.DesignStrings;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
    internal class StatusBarPaneFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// Status bar that owns the pane; its left or right pane collection receives every added
        /// item.
        /// </summary>
        private C1StatusBar _statusBar;
        /// <summary>
        /// Descriptor of LeftPaneItems or RightPaneItems on the status bar, assigned in InitFloatie
        /// and passed to Changing/Changed so the edit is reported against that collection.
        /// </summary>
        private PropertyDescriptor _pd;
        /// <summary>
        /// Chooses the side throughout this class: the element returned, the glyph match, the glyph
        /// rectangle, the target collection and the descriptor name.
        /// </summary>
        private bool _isRightPane;

        internal StatusBarPaneFloatieOwner(C1StatusBar statusBar, bool isRightPane)
        {
            _statusBar = statusBar;
            _isRightPane = isRightPane;
        }

        /// <summary>
        /// Returns the pane area element of the underlying XStatusBar that matches the side flag.
        /// </summary>
        internal override C1.Framework.Element Element
        {
            get
            {
                var xstatusBar = _statusBar.XStatusBar;
                if (_isRightPane)
                {
                    return xstatusBar.RightPaneArea;
                } else
                {
                    return xstatusBar.LeftPaneArea;
                }
            }
        }

        /// <summary>
        /// Copy, paste and delete are all refused for a pane, so the floatie offers only the add
        /// commands.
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
        /// True only when every condition holds: a pane glyph exists, the status bar is not
        /// disposed, the glyph is current and on this owner's side, the cursor is inside it, and
        /// the status bar is selected. For example, with the cursor over the right pane glyph, the
        /// left-pane owner gets false because CurrentIsRightPane does not match.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            bool cursor = false;
            StatusBarPaneGlyph glyph = _sh.StatusBarPaneGlyph;
            // The conditions short-circuit in order, so the glyph is never queried when it is null
            // or when the status bar has been disposed.
            if (glyph != null &&
                !((Control)_statusBar).IsDisposed &&
                glyph.CurrentExist &&
                glyph.CurrentIsRightPane == _isRightPane &&
                _sh.IsCursorInGlyph(glyph))
            {
                // Linear scan of the current selection that stops at the first component identical
                // to the status bar.
                foreach (var item in _sh.SelectionService.GetSelectedComponents())
                {
                    if ((IComponent)item == _statusBar)
                    {
                        cursor = true;
                        break;
                    }
                }
            }
            return cursor;
        }

        internal override Point GetFloatiePosition()
        {
            var rc = _sh.GetStatusBarPaneGlyphRect(_isRightPane, false);
            // Anchors the popup at the glyph's bottom-left corner, converted from view coordinates
            // to screen coordinates. For example, a glyph rectangle at (10, 200) that is 20 high
            // yields view point (10, 220) before conversion.
            return ((Control)_sh.XView).PointToScreen(new Point(rc.X, rc.Y + rc.Height));
        }

        internal override void CreateFloatie()
        {
            // Help visibility is hooked before any items are built, so the handler is in place for
            // the whole life of the popup.
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // Must precede the menu items below, because each one is added to _actionsButton's
            // drop-down.
            CreateActionsButton();

            // add button
            ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
            addButtonMenuItem.Image = ImageUtil.RibbonButton;
            addButtonMenuItem.Click += new EventHandler(addButtonMenuItem_Click);
            addButtonMenuItem.Text = MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(addButtonMenuItem);

            // add color picker
            var addColorPickerMenuItem = new ToolStripMenuItem();
            addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
            addColorPickerMenuItem.Click += new EventHandler(addColorPickerMenuItem_Click);
            addColorPickerMenuItem.Text = MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

            // add combo box
            var addComboBoxMenuItem = new ToolStripMenuItem();
            addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            addComboBoxMenuItem.Click += new EventHandler(addComboBoxMenuItem_Click);
            addComboBoxMenuItem.Text = MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

            // add date picker
            var addDatePickerMenuItem = new ToolStripMenuItem();
            addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
            addDatePickerMenuItem.Click += new EventHandler(addDatePickerMenuItem_Click);
            addDatePickerMenuItem.Text = MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

            // add font combobox
            var addFontComboBoxMenuItem = new ToolStripMenuItem();
            // The font combo box entry reuses the combo box icon and differs only in its text and
            // handler.
            addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            addFontComboBoxMenuItem.Click += new EventHandler(addFontComboBoxMenuItem_Click);
            addFontComboBoxMenuItem.Text = MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

            // add galllery
            var addGalleryMenuItem = new ToolStripMenuItem();
            addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
            addGalleryMenuItem.Click += new EventHandler(addGalleryMenuItem_Click);
            addGalleryMenuItem.Text = MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(addGalleryMenuItem);

            // add label
            var addLabelMenuItem = new ToolStripMenuItem();
            addLabelMenuItem.Image = ImageUtil.RibbonLabel;
            addLabelMenuItem.Click += new EventHandler(addLabelMenuItem_Click);
            addLabelMenuItem.Text = MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(addLabelMenuItem);

            // add menu
            var addMenuMenuItem = new ToolStripMenuItem();
            addMenuMenuItem.Image = ImageUtil.RibbonMenu;
            addMenuMenuItem.Click += new EventHandler(addMenuMenuItem_Click);
            addMenuMenuItem.Text = MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(addMenuMenuItem);

            // add numeric box
            var addNumericBoxMenuItem = new ToolStripMenuItem();
            addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
            addNumericBoxMenuItem.Click += new EventHandler(addNumericBoxMenuItem_Click);
            addNumericBoxMenuItem.Text = MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

            // add progress bar
            var addProgressBarMenuItem = new ToolStripMenuItem();
            addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
            addProgressBarMenuItem.Click += new EventHandler(addProgressBarMenuItem_Click);
            addProgressBarMenuItem.Text = MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

            // add separator
            var addSeparatorMenuItem = new ToolStripMenuItem();
            addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
            addSeparatorMenuItem.Click += new EventHandler(addSeparatorMenuItem_Click);
            addSeparatorMenuItem.Text = MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

            // add split button
            var addSplitButtonMenuItem = new ToolStripMenuItem();
            addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
            addSplitButtonMenuItem.Click += new EventHandler(addSplitButtonMenuItem_Click);
            addSplitButtonMenuItem.Text = MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

            // add text box
            var addTextBoxMenuItem = new ToolStripMenuItem();
            addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
            addTextBoxMenuItem.Click += new EventHandler(addTextBoxMenuItem_Click);
            addTextBoxMenuItem.Text = MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

            // add time picker
            var addTimePickerMenuItem = new ToolStripMenuItem();
            addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
            addTimePickerMenuItem.Click += new EventHandler(addTimePickerMenuItem_Click);
            addTimePickerMenuItem.Text = MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

            // add toggle button
            var addToggleButtonMenuItem = new ToolStripMenuItem();
            addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
            addToggleButtonMenuItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
            addToggleButtonMenuItem.Text = MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

            // add track bar
            var addTrackBarMenuItem = new ToolStripMenuItem();
            addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
            addTrackBarMenuItem.Click += new EventHandler(addTrackBarMenuItem_Click);
            addTrackBarMenuItem.Text = MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(addTrackBarMenuItem);

            // add control host
            var addControlHostMenuItem = new ToolStripMenuItem();
            // Unlike the other entries, this one shows a type-selection dialog before any item is
            // created.
            addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
            addControlHostMenuItem.Click += new EventHandler(addControlHostMenuItem_Click);
            addControlHostMenuItem.Text = MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(addControlHostMenuItem);
        }

        /// <summary>
        /// The base call runs first because it sets up _sh, which the descriptor lookup needs. The
        /// property name is chosen by the side flag: LeftPaneItems when the flag is false.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_statusBar, !_isRightPane ? "LeftPaneItems" : "RightPaneItems");
        }

        /// <summary>
        /// Inserts a freshly constructed item into this pane as a single undoable designer
        /// transaction named by description, then refreshes the glyphs.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            // The transaction is opened first so that both the cancel path and the commit path
            // close it.
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
            var itemCollection = _isRightPane ? _statusBar.RightPaneItems : _statusBar.LeftPaneItems;
            // The item is initialized against its target collection before it is added.
            item.InitializeNew(itemCollection);
            // If the change is refused, the unused item is disposed and the transaction cancelled,
            // leaving the collection and glyphs untouched.
            if (!_sh.Changing(_statusBar, _pd))
            {
                item.Dispose();
                transaction.Cancel();
                return;
            }
            // The Add sits between Changing and Changed so the notifications bracket exactly this
            // mutation.
            itemCollection.Add(item);
            _sh.Changed(_statusBar, _pd);
            transaction.Commit();
            // Glyphs are rebuilt after commit so the design surface shows the new item.
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each handler passes a new instance together with its menu text, so the transaction
        /// description matches the label the user clicked.
        /// </summary>
        private void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonButton(), MiscStrings.AddButton);
        }

        private void addColorPickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
        }

        private void addComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
        }

        private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
        }

        private void addGalleryMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonGallery(), MiscStrings.AddGallery);
        }

        private void addLabelMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonLabel(), MiscStrings.AddLabel);
        }

        private void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonMenu(), MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
        }

        private void addProgressBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonProgressBar(), MiscStrings.AddProgressBar);
        }

        private void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
        }

        private void addTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTextBox(), MiscStrings.AddTextBox);
        }

        private void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
        }

        private void addTrackBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTrackBar(), MiscStrings.AddTrackBar);
        }

        /// <summary>
        /// Lets the user choose a control-host type in a dialog and creates an instance only when
        /// the dialog returns OK.
        /// </summary>
        private void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            var form = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Invokes the chosen parameterless constructor (empty argument array) and casts
                // the result to RibbonItem.
                item = (RibbonItem)form.ConstructorInfo.Invoke(new object[] {});
            }
            // The form is disposed whether or not an item was created.
            form.Dispose();

            // A cancelled dialog leaves item null, so nothing is added and no transaction is
            // opened.
            if (item != null)
            {
                AddItem(item, MiscStrings.AddControlHost);
            }
        }
    }
}

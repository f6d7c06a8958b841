/*
 * Provides the design-time popup floatie for a ribbon configuration toolbar, whose actions
 * drop-down adds new ribbon items to the toolbar's Items collection. The constructor turns off hit
 * testing on the toolbar's element. InitFloatie caches the Items property descriptor, which
 * AddItem passes to the change notifications, so InitFloatie has to run before any add action is
 * clicked. CreateFloatie builds the popup: one menu entry per item type, each wired to a handler
 * that constructs the item and hands it to AddItem, plus a button that opens the misc settings
 * form. Copy, paste and delete are all refused for this element.
 */
using System;


using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel.Design;
using Drawing = System.Drawing;

using Element = C1.Framework.Element;

using C1.Util.Design.Floaties;
using C1.Win.Ribbon;


namespace C1.Win.Ribbon.Design
{
    internal class ConfigToolBarFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The toolbar this floatie edits, assigned once in the constructor and used by every
        /// action.
        /// </summary>
        RibbonConfigToolBar _configToolBar;
        /// <summary>
        /// Descriptor of the toolbar's Items property, looked up in InitFloatie; it stays null
        /// until then and is what AddItem reports to Changing and Changed.
        /// </summary>
        PropertyDescriptor _pd;

        internal ConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
        {
            _configToolBar = configToolBar;
            ((C1.Framework.Element)_configToolBar.XRibbonElement).HitTestable = false;
        }

        /// <summary>
        /// Hands the toolbar's framework element to the base owner as the element this floatie
        /// belongs to.
        /// </summary>
        internal override Element Element
        {
            get
            {
                return _configToolBar.XRibbonElement;
            }
        }

        /// <summary>
        /// Copying, pasting and deleting the toolbar itself are all refused by returning false from
        /// these three overrides.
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
        /// True only when all five conditions hold, in this order: a config toolbar glyph exists,
        /// the toolbar is not disposed, the glyph currently targets this toolbar, the toolbar is
        /// selected, and the cursor is inside the glyph. The null test comes first so glyph.Current
        /// is never read on a null glyph.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            var glyph = _sh.ConfigToolBarGlyph;
            return glyph != null && !_configToolBar.IsDisposed && glyph.Current == _configToolBar && _sh.IsSelected(_configToolBar) &&  _sh.IsCursorInGlyph(glyph);
        }

        /// <summary>
        /// Places the floatie at the bottom-left corner of the toolbar's glyph. For example, a
        /// glyph rectangle at X=10, Y=5 with Height=20 gives the view point (10, 25), which
        /// PointToScreen then converts to screen coordinates.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            Rectangle configToolBarGlyphRect = _sh.GetConfigToolBarGlyphRect(_configToolBar, false);
            return _sh.XView.PointToScreen(new Point(configToolBarGlyphRect.X, configToolBarGlyphRect.Y + configToolBarGlyphRect.Height));
        }

        /// <summary>
        /// CreateActionsButton must run before the menu entries below, because each entry is
        /// appended to _actionsButton.DropDown.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
            this.CreateActionsButton();

            // Every block below follows the same pattern: image, click handler, localized text,
            // then appended to the drop-down. The order of the Add calls is the order of the menu.
            ToolStripMenuItem _addButtonMenuItem = new ToolStripMenuItem();
            _addButtonMenuItem.Image = ImageUtil.RibbonButton;
            _addButtonMenuItem.Click += addButtonMenuItem_Click;
            _addButtonMenuItem.Text = Localization.DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(_addButtonMenuItem);

            ToolStripMenuItem _addCheckBoxMenuItem = new ToolStripMenuItem();
            _addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
            _addCheckBoxMenuItem.Click += addCheckBoxMenuItem_Click;
            _addCheckBoxMenuItem.Text = Localization.DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(_addCheckBoxMenuItem);

            ToolStripMenuItem _addColorPickerMenuItem = new ToolStripMenuItem();
            _addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
            _addColorPickerMenuItem.Click += addColorPickerMenuItem_Click;
            _addColorPickerMenuItem.Text = Localization.DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(_addColorPickerMenuItem);

            ToolStripMenuItem _addComboBoxMenuItem = new ToolStripMenuItem();
            _addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            _addComboBoxMenuItem.Click += addComboBoxMenuItem_Click;
            _addComboBoxMenuItem.Text = Localization.DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(_addComboBoxMenuItem);

            ToolStripMenuItem _addDatePickerMenuItem = new ToolStripMenuItem();
            _addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
            _addDatePickerMenuItem.Click += addDatePickerMenuItem_Click;
            _addDatePickerMenuItem.Text = Localization.DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(_addDatePickerMenuItem);

            // The font combo box entry reuses the plain combo box image; only its text and handler
            // differ.
            ToolStripMenuItem _addFontComboBoxMenuItem = new ToolStripMenuItem();
            _addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
            _addFontComboBoxMenuItem.Click += addFontComboBoxMenuItem_Click;
            _addFontComboBoxMenuItem.Text = Localization.DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(_addFontComboBoxMenuItem);

            ToolStripMenuItem _addGalleryMenuItem = new ToolStripMenuItem();
            _addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
            _addGalleryMenuItem.Click += addGalleryMenuItem_Click;
            _addGalleryMenuItem.Text = Localization.DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(_addGalleryMenuItem);

            ToolStripMenuItem _addLabelMenuItem = new ToolStripMenuItem();
            _addLabelMenuItem.Image = ImageUtil.RibbonLabel;
            _addLabelMenuItem.Click += addLabelMenuItem_Click;
            _addLabelMenuItem.Text = Localization.DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(_addLabelMenuItem);

            ToolStripMenuItem _addMenuMenuItem = new ToolStripMenuItem();
            _addMenuMenuItem.Image = ImageUtil.RibbonMenu;
            _addMenuMenuItem.Click += addMenuMenuItem_Click;
            _addMenuMenuItem.Text = Localization.DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(_addMenuMenuItem);

            ToolStripMenuItem _addNumericBoxMenuItem = new ToolStripMenuItem();
            _addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
            _addNumericBoxMenuItem.Click += addNumericBoxMenuItem_Click;
            _addNumericBoxMenuItem.Text = Localization.DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(_addNumericBoxMenuItem);

            ToolStripMenuItem _addProgressBarMenuItem = new ToolStripMenuItem();
            _addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
            _addProgressBarMenuItem.Click += addProgressBarMenuItem_Click;
            _addProgressBarMenuItem.Text = Localization.DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(_addProgressBarMenuItem);

            ToolStripMenuItem _addSeparatorMenuItem = new ToolStripMenuItem();
            _addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
            _addSeparatorMenuItem.Click += addSeparatorMenuItem_Click;
            _addSeparatorMenuItem.Text = Localization.DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(_addSeparatorMenuItem);

            ToolStripMenuItem _addSplitButtonMenuItem = new ToolStripMenuItem();
            _addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
            _addSplitButtonMenuItem.Click += addSplitButtonMenuItem_Click;
            _addSplitButtonMenuItem.Text = Localization.DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(_addSplitButtonMenuItem);

            ToolStripMenuItem _addTextBoxMenuItem = new ToolStripMenuItem();
            _addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
            _addTextBoxMenuItem.Click += addTextBoxMenuItem_Click;
            _addTextBoxMenuItem.Text = Localization.DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(_addTextBoxMenuItem);

            ToolStripMenuItem _addTimePickerMenuItem = new ToolStripMenuItem();
            _addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
            _addTimePickerMenuItem.Click += addTimePickerMenuItem_Click;
            _addTimePickerMenuItem.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(_addTimePickerMenuItem);

            ToolStripMenuItem _addToggleButtonMenuItem = new ToolStripMenuItem();
            _addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
            _addToggleButtonMenuItem.Click += addToggleButtonMenuItem_Click;
            _addToggleButtonMenuItem.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(_addToggleButtonMenuItem);

            ToolStripMenuItem _addTrackBarMenuItem = new ToolStripMenuItem();
            _addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
            _addTrackBarMenuItem.Click += addTrackBarMenuItem_Click;
            _addTrackBarMenuItem.Text = Localization.DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(_addTrackBarMenuItem);

            // Unlike the other entries, the control host handler first asks the user for a control
            // type in a dialog.
            ToolStripMenuItem _addControlHostMenuItem = new ToolStripMenuItem();
            _addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
            _addControlHostMenuItem.Click += addControlHostMenuItem_Click;
            _addControlHostMenuItem.Text = Localization.DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(_addControlHostMenuItem);

            // The misc button is added to the floatie strip itself rather than to the actions
            // drop-down.
            ToolStripButton _miscsButton = new ToolStripButton();
            _miscsButton.Image = ImageUtil.FloatieMisc;
            _miscsButton.Click += OnMiscButtonClick;

            _miscsButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(_miscsButton);
        }

        /// <summary>
        /// The base call runs first, and _sh is then used to find the toolbar's Items descriptor
        /// for later change notifications.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_configToolBar, "Items");
        }

        /// <summary>
        /// Adds one new item to the toolbar as a single undoable designer step. A transaction named
        /// by description is opened, and the item is initialized against the existing Items
        /// collection. Changing is then asked for permission. If it refuses, the item is disposed,
        /// the transaction is cancelled, and the collection is left untouched. Otherwise the item
        /// is appended, Changed is raised, the transaction is committed, and the glyphs are reset.
        /// </summary>
        void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
            // The item is initialized before Changing is called, so a refusal still needs the
            // Dispose below to release the initialized item.
            item.InitializeNew(_configToolBar.Items);

            if (!_sh.Changing(_configToolBar, _pd))
            {
                item.Dispose();
                t.Cancel();
                return;
            }

            // Append is wrapped by Changing and Changed so the designer records the Items change
            // inside the open transaction.
            _configToolBar.Items.Add(item);
            _sh.Changed(_configToolBar, _pd);

            t.Commit();
            // Glyphs are reset only after the commit, and only on the success path.
            _sh.ResetGlyphs();
        }

        #region Action menu items click

        /// <summary>
        /// Each handler below builds a fresh item of one type. It uses the same localized string as
        /// the menu text and as the transaction description, so the name of the undo step matches
        /// the menu entry.
        /// </summary>
        void addButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonButton(), Localization.DesignStrings.MiscStrings.AddButton);
        }

        void addCheckBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonCheckBox(), Localization.DesignStrings.MiscStrings.AddCheckBox);
        }

        void addColorPickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonColorPicker(), Localization.DesignStrings.MiscStrings.AddColorPicker);
        }

        void addComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonComboBox(), Localization.DesignStrings.MiscStrings.AddComboBox);
        }

        void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonDatePicker(), Localization.DesignStrings.MiscStrings.AddDatePicker);
        }

        void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonFontComboBox(), Localization.DesignStrings.MiscStrings.AddFontComboBox);
        }

        void addGalleryMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonGallery(), Localization.DesignStrings.MiscStrings.AddGallery);
        }

        void addLabelMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonLabel(), Localization.DesignStrings.MiscStrings.AddLabel);
        }

        void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonMenu(), Localization.DesignStrings.MiscStrings.AddMenu);
        }

        void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonNumericBox(), Localization.DesignStrings.MiscStrings.AddNumericBox);
        }

        void addProgressBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonProgressBar(), Localization.DesignStrings.MiscStrings.AddProgressBar);
        }

        void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSeparator(), Localization.DesignStrings.MiscStrings.AddSeparator);
        }

        void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSplitButton(), Localization.DesignStrings.MiscStrings.AddSplitButton);
        }

        void addTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTextBox(), Localization.DesignStrings.MiscStrings.AddTextBox);
        }

        void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTimePicker(), Localization.DesignStrings.MiscStrings.AddTimePicker);
        }

        void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonToggleButton(), Localization.DesignStrings.MiscStrings.AddToggleButton);
        }

        void addTrackBarMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTrackBar(), Localization.DesignStrings.MiscStrings.AddTrackBar);
        }

        /// <summary>
        /// Shows the control host dialog modally. Only on OK is the chosen type's parameterless
        /// constructor invoked and the result cast to RibbonItem. The form is disposed once the
        /// dialog closes, whether or not an item was built. A cancelled dialog leaves item null, so
        /// nothing is added and no transaction is opened.
        /// </summary>
        void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            ControlHostForm form = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (form.ShowDialog() == DialogResult.OK)
            {
                item = (RibbonItem)form.ConstructorInfo.Invoke(new object[] { });
            }
            form.Dispose();
            if (item != null)
            {
                AddItem(item, Localization.DesignStrings.MiscStrings.AddControlHost);
            }
        }
        #endregion

        #region Miscs menu items click
        /// <summary>
        /// Opens the misc settings form for the toolbar, anchored to the clicked strip item; the
        /// sender is passed as a ToolStripItem, or null if it is some other type.
        /// </summary>
        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_configToolBar));
        }
        #endregion

    }
}

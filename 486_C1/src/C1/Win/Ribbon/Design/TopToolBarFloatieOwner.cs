/*
 * Provides the design-time popup toolbar (floatie) for a ribbon top toolbar. CreateFloatie builds
 * an actions drop-down with one menu entry per ribbon item type and adds a button that opens a
 * misc-settings form. Each menu click builds a new item and sends it through AddItem, which wraps
 * the insertion in a designer transaction and change notifications against the toolbar's "Items"
 * property descriptor. That descriptor is stored in _pd by InitFloatie, so clicks only work once
 * InitFloatie has run. The toolbar itself cannot be copied, pasted or deleted, and the floatie's
 * placement and hover test both come from the top toolbar glyph.
 */
using System;
using C1.Util.Design.Floaties;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Framework.Design;

namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// Floatie owner bound to a single RibbonTopToolBar instance, given in the constructor and
    /// never replaced.
    /// </summary>
    internal class TopToolBarFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The toolbar that receives new items and whose glyph is used for hit testing and
        /// positioning.
        /// </summary>
        private RibbonTopToolBar _topToolBar;
        /// <summary>
        /// Descriptor of the toolbar's "Items" property, passed to _sh.Changing and _sh.Changed so
        /// the designer records each insertion as a change to that property.
        /// </summary>
        private PropertyDescriptor _pd;

        /// <summary>
        /// Marks the toolbar's element as not hit-testable as soon as the owner is created.
        /// </summary>
        internal TopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
        {
            _topToolBar = topToolBar;
            _topToolBar.XRibbonElement.HitTestable = false;
        }

        /// <summary>
        /// The element this floatie is attached to is the toolbar's own XRibbonElement, the same
        /// one the constructor changed.
        /// </summary>
        internal override Element Element
        {
            get
            {
                return _topToolBar.XRibbonElement;
            }
        }

        /// <summary>
        /// All three edit checks return false, so the toolbar cannot be copied, pasted or deleted
        /// through the floatie.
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
        /// True only when all five checks pass. The order matters: the null test guards the
        /// glyph.Current read, and the checks stop at the first false, so the cursor test runs only
        /// for a live, selected toolbar that the glyph currently shows.
        /// </summary>
        internal override bool IsCursorInsideElement()
        {
            TopToolBarGlyph glyph = _sh.TopToolBarGlyph;
            return
                glyph != null &&
                !_topToolBar.IsDisposed &&
                ReferenceEquals(glyph.Current, _topToolBar) &&
                _sh.IsSelected(_topToolBar) &&
                _sh.IsCursorInGlyph(glyph);
        }

        /// <summary>
        /// Anchors the floatie at the bottom-left corner of the toolbar glyph, converted from view
        /// to screen coordinates. For example, a glyph rect with X=10, Y=5, Height=20 gives view
        /// point (10, 25) before PointToScreen.
        /// </summary>
        internal override Point GetFloatiePosition()
        {
            Rectangle r = _sh.GetTopToolBarGlyphRect(_topToolBar, false);
            return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
        }

        /// <summary>
        /// Builds the popup, hooks its help-visibility event, then fills the actions drop-down with
        /// 18 "add" entries before adding the misc button. Entries appear in the drop-down in the
        /// order they are added below.
        /// </summary>
        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // Create actions button
            CreateActionsButton();

            // Add Actions
            ToolStripMenuItem item;

            // Every entry follows the same pattern: an image, a click handler that calls AddItem
            // with a new item of one type, and localized text that also serves as the undo
            // description.
            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonButton;
            item.Click += new EventHandler(addButtonMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonCheckBox;
            item.Click += new EventHandler(addCheckBoxMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonColorPicker;
            item.Click += new EventHandler(addColorPickerMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonComboBox;
            item.Click += new EventHandler(addComboBoxMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonDatePicker;
            item.Click += new EventHandler(addDatePickerMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(item);

            // The font combo box entry reuses the combo box image; only its handler and text
            // differ.
            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonComboBox;
            item.Click += new EventHandler(addFontComboBoxMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonGallery;
            item.Click += new EventHandler(addGalleryMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonLabel;
            item.Click += new EventHandler(addLabelMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonMenu;
            item.Click += new EventHandler(addMenuMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonNumericBox;
            item.Click += new EventHandler(addNumericBoxMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonProgressBar;
            item.Click += new EventHandler(addProgressBarMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonSeparator;
            item.Click += new EventHandler(addSeparatorMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonSplitButton;
            item.Click += new EventHandler(addSplitButtonMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTextBox;
            item.Click += new EventHandler(addTextBoxMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTimePicker;
            item.Click += new EventHandler(addTimePickerMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonToggleButton;
            item.Click += new EventHandler(addToggleButtonMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonTrackBar;
            item.Click += new EventHandler(addTrackBarMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(item);

            // Unlike the others, this entry's handler opens a dialog first and may add nothing.
            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonControlHost;
            item.Click += new EventHandler(addControlHostMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(item);

            // Misc Properties
            ToolStripButton tsbMisc = new ToolStripButton();
            // The misc button goes straight onto the floatie's items, after the actions button,
            // not into the drop-down.
            tsbMisc.Image = ImageUtil.FloatieMisc;
            tsbMisc.Click += OnMiscButtonClick;
            tsbMisc.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(tsbMisc);
        }

        /// <summary>
        /// Runs the base setup before reading _sh, then caches the "Items" descriptor used by every
        /// AddItem call.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_topToolBar, "Items");
        }

        /// <summary>
        /// Inserts a new item as one undoable designer transaction named by description. Steps:
        /// open the transaction, initialize the item against the toolbar's Items, ask the designer
        /// for permission, then add, notify, commit and refresh glyphs.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            // The transaction is opened first so the initialization, the collection change and
            // both notifications are grouped into a single undo step.
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
            // The item is initialized with the target collection before it is added to it.
            item.InitializeNew(_topToolBar.Items);
            // When Changing returns false the change is refused. The new item is disposed and the
            // transaction cancelled, so the toolbar is left untouched.
            if (!_sh.Changing(_topToolBar, _pd))
            {
                item.Dispose();
                t.Cancel();
                return;
            }
            // Add comes after Changing and before Changed so the designer sees both the state
            // before and the state after the change.
            _topToolBar.Items.Add(item);
            _sh.Changed(_topToolBar, _pd);
            t.Commit();
            // Glyphs are rebuilt only after the commit, so they reflect the toolbar that now holds
            // the new item.
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each simple handler creates a fresh item of one type and reuses the menu text as the
        /// transaction description, so the undo entry matches the menu label.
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
        /// Lets the user pick a hosted control type in a dialog, then adds the matching item. If
        /// the dialog is not confirmed, item stays null and nothing is added.
        /// </summary>
        private void addControlHostMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog gets the designer host so it can look up types in the design environment.
            ControlHostForm frm = new ControlHostForm(_sh.DesignerHost, true);
            RibbonItem item = null;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Invokes the constructor the dialog chose with an empty argument array, so it
                // must be parameterless. The result is cast to RibbonItem, which throws if the
                // constructed object is not one.
                item = (RibbonItem)frm.ConstructorInfo.Invoke(new object[0]);
            }
            // The form is disposed before AddItem runs, whatever the dialog result was.
            frm.Dispose();
            if (item != null)
            {
                AddItem(item, Localization.DesignStrings.MiscStrings.AddControlHost);
            }
        }

        /// <summary>
        /// Opens a MiscsFloatieForm for this toolbar, anchored to the clicked tool strip item. The
        /// sender is passed with "as", so a sender that is not a ToolStripItem arrives as null.
        /// </summary>
        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_topToolBar));
        }
    }
}

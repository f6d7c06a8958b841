/*
 * Supplies the design-time floatie for the Quick Access Toolbar. Copy, paste and delete are turned
 * off. Instead the floatie offers an actions drop-down, where each entry creates a new item of one
 * kind and hands it to AddItem, plus a button that opens the QAT settings form. AddItem
 * initializes the item against the QAT's item collection, appends it inside a designer transaction
 * named after the chosen entry, commits and resets glyphs. The floatie counts as under the cursor
 * only while the QAT glyph is current for this QAT, the QAT is selected and the cursor is on that
 * glyph. It is placed just below the glyph.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Util.Design.Floaties;

using POINT = System.Drawing.Point;
using RECT = System.Drawing.Rectangle;

namespace C1.Win.Ribbon.Design
{
    internal class QatFloatieOwner : BaseFloatieOwner
    {
        /// <summary>
        /// The toolbar this floatie edits; new items are appended to its Items collection.
        /// </summary>
        private RibbonQat _qat;

        internal QatFloatieOwner(RibbonQat qat)
        {
            _qat = qat;
            // The QAT element is made not hit-testable; cursor checks for this floatie go through
            // the QAT glyph instead.
            _qat.XRibbonElement.HitTestable = false;
        }

        internal override C1.Framework.Element Element
        {
            get { return _qat.XRibbonElement; }
        }

        /// <summary>
        /// Copy, paste and delete are all disabled for the QAT itself.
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

        internal override bool IsCursorInsideElement()
        {
            // The glyph is null when none exists, and a disposed QAT never counts as hovered even
            // while its glyph is current.
            QatGlyph g = _sh.QatGlyph;
            return g != null &&
                !_qat.IsDisposed &&
                g.Current == _qat &&
                _sh.IsSelected(_qat) &&
                _sh.IsCursorInGlyph(g);
        }

        internal override POINT GetFloatiePosition()
        {
            // Anchors the floatie at the bottom-left corner of the glyph rectangle, converted from
            // client to screen coordinates. For example, X=4, Y=0, Height=26 give client point (4,
            // 26).
            RECT rc = _sh.GetQatGlyphRect(_qat, false);
            return _sh.XView.PointToScreen(
                new POINT(rc.X, rc.Y + rc.Height));
        }

        internal override void CreateFloatie()
        {
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // Called before the entries below are added to _actionsButton's drop-down.
            CreateActionsButton();

            // Entries appear in the drop-down in the order they are added here. Each pairs an
            // image, a localized text and a handler that adds one kind of item.
            ToolStripMenuItem ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonButton;
            ti.Click += new EventHandler(addButtonMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonCheckBox;
            ti.Click += new EventHandler(addCheckBoxMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonColorPicker;
            ti.Click += new EventHandler(addColorPickerMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonComboBox;
            ti.Click += new EventHandler(addComboBoxMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonDatePicker;
            ti.Click += new EventHandler(addDatePickerMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            // The font combo box entry reuses the combo box image.
            ti.Image = ImageUtil.RibbonComboBox;
            ti.Click += new EventHandler(addFontComboBoxMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonGallery;
            ti.Click += new EventHandler(addGalleryMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonMenu;
            ti.Click += new EventHandler(addMenuMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonNumericBox;
            ti.Click += new EventHandler(addNumericBoxMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonSeparator;
            ti.Click += new EventHandler(addSeparatorMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonSplitButton;
            ti.Click += new EventHandler(addSplitButtonMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonTimePicker;
            ti.Click += new EventHandler(addTimePickerMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(ti);

            ti = new ToolStripMenuItem();
            ti.Image = ImageUtil.RibbonToggleButton;
            ti.Click += new EventHandler(addToggleButtonMenuItem_Click);
            ti.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(ti);

            // Apart from the actions drop-down, this is the only button on the floatie; it opens
            // the QAT settings form.
            ToolStripButton smallImageButton = new ToolStripButton();
            smallImageButton.Image = ImageUtil.FloatieMisc;
            smallImageButton.Click += new EventHandler(OnMiscButtonClick);
            smallImageButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(smallImageButton);
        }

        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
        }

        /// <summary>
        /// The new item is initialized against the QAT collection before it is added. The whole
        /// addition is one transaction named by description, so each menu choice is a single undo
        /// step.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction t = _sh.DesignerHost.CreateTransaction(description);
            item.InitializeNew(_qat.Items);
            // Items always go at the end of the QAT; no position is chosen here.
            _qat.Items.Add(item);
            t.Commit();
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each handler below creates a fresh item of one type and passes the matching localized
        /// text as the transaction name.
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

        private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonFontComboBox(), Localization.DesignStrings.MiscStrings.AddFontComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonDatePicker(), Localization.DesignStrings.MiscStrings.AddDatePicker);
        }

        private void addGalleryMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonGallery(), Localization.DesignStrings.MiscStrings.AddGallery);
        }

        private void addMenuMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonMenu(), Localization.DesignStrings.MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonNumericBox(), Localization.DesignStrings.MiscStrings.AddNumericBox);
        }

        private void addSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSeparator(), Localization.DesignStrings.MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonSplitButton(), Localization.DesignStrings.MiscStrings.AddSplitButton);
        }

        private void addTimePickerMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonTimePicker(), Localization.DesignStrings.MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
        {
            AddItem(new RibbonToggleButton(), Localization.DesignStrings.MiscStrings.AddToggleButton);
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // The form edits the QAT itself and is shown anchored to the clicked toolbar item.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new QatFloatieForm(_qat));
        }
    }
}

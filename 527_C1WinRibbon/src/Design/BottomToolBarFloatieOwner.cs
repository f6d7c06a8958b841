/*
 * Drives the design-time floating toolbar ("floatie") for a selected ribbon bottom toolbar, and
 * lets the designer append new ribbon items to that toolbar's Items collection. The constructor
 * stores the toolbar and turns off hit testing on its ribbon element. InitFloatie runs the base
 * setup and caches the Items property descriptor. CreateFloatie builds a popup with an actions
 * drop-down, holding one menu entry per item kind, and a Misc button. Each menu click constructs
 * an item and passes it to AddItem, which wraps the insertion in a designer transaction and
 * cancels it if the change is refused.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;

using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Owner bound to one RibbonBottomToolBar. Copy, paste and delete are refused for its element,
	/// because each capability check returns false.
	/// </summary>
	internal class BottomToolBarFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The toolbar being edited. Every add, position and cursor check in this class is made
		/// against it.
		/// </summary>
		private RibbonBottomToolBar _bottomToolBar;
		/// <summary>
		/// Descriptor of the toolbar's Items property. InitFloatie sets it, and AddItem passes it
		/// to Changing and Changed. It stays null until InitFloatie has run.
		/// </summary>
		private PropertyDescriptor _pd;

		internal BottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
		{
			_bottomToolBar = bottomToolBar;
            // Makes the toolbar's ribbon element non-hit-testable as soon as an owner is attached
            // to it.
            _bottomToolBar.XRibbonElement.HitTestable = false;
		}


		#region implementation of abstract methods

		/// <summary>
		/// The element this owner reports is the toolbar's own ribbon element, the same one made
		/// non-hit-testable in the constructor.
		/// </summary>
		override internal C1.Framework.Element Element
		{
			get { return _bottomToolBar.XRibbonElement; }
		}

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
		/// True only when all five tests hold. The shared bottom-toolbar glyph must exist, the
		/// toolbar must not be disposed, the glyph must currently track this toolbar, the toolbar
		/// must be selected, and the cursor must be inside the glyph. The &amp;&amp; chain stops at
		/// the first false test, so a null glyph never reaches glyph.Current.
		/// </summary>
		override internal bool IsCursorInsideElement()
		{
            BottomToolBarGlyph glyph = _sh.BottomToolBarGlyph;
			return (glyph != null && !_bottomToolBar.IsDisposed &&
				glyph.Current == _bottomToolBar && _sh.IsSelected(_bottomToolBar) && _sh.IsCursorInGlyph(glyph));
		}

		/// <summary>
		/// Anchors the floatie at the bottom-left corner of the toolbar's glyph rectangle,
		/// converted from view to screen coordinates. For example, a glyph at X 10, Y 200 with
		/// height 24 gives the view point (10, 224) before PointToScreen.
		/// </summary>
		override internal System.Drawing.Point GetFloatiePosition()
		{
			Rectangle rc = _sh.GetBottomToolBarGlyphRect(_bottomToolBar, false);
			return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		// Support for CreateFloatie.

        internal override void CreateFloatie()
        {
            // The popup is created and its help-visibility handler hooked first, because the Misc
            // button at the end of this method is added to _floatie.Items.
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
            // Create the action buttons.
            CreateActionsButton();
            // Create the action buttons menu items.
            ToolStripMenuItem buttonMenuItem = new ToolStripMenuItem();
            // Each entry below repeats the same four steps: image, click handler, localized text,
            // then append to the actions drop-down created by CreateActionsButton just above. The
            // drop-down shows entries in the order of these blocks, so reorder the blocks to
            // reorder the menu.
            buttonMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonButton;
            buttonMenuItem.Click += new System.EventHandler(this.addButtonMenuItem_Click);
            buttonMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddButton;
            _actionsButton.DropDown.Items.Add(buttonMenuItem);
            ToolStripMenuItem checkBoxMenuItem = new ToolStripMenuItem();
            checkBoxMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonCheckBox;
            checkBoxMenuItem.Click += new System.EventHandler(this.addCheckBoxMenuItem_Click);
            checkBoxMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddCheckBox;
            _actionsButton.DropDown.Items.Add(checkBoxMenuItem);
            ToolStripMenuItem colorPickerMenuItem = new ToolStripMenuItem();
            colorPickerMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonColorPicker;
            colorPickerMenuItem.Click += new System.EventHandler(this.addColorPickerMenuItem_Click);
            colorPickerMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker;
            _actionsButton.DropDown.Items.Add(colorPickerMenuItem);
            ToolStripMenuItem comboBoxMenuItem = new ToolStripMenuItem();
            comboBoxMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonComboBox;
            comboBoxMenuItem.Click += new System.EventHandler(this.addComboBoxMenuItem_Click);
            comboBoxMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox;
            _actionsButton.DropDown.Items.Add(comboBoxMenuItem);
            ToolStripMenuItem datePickerMenuItem = new ToolStripMenuItem();
            datePickerMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonDatePicker;
            datePickerMenuItem.Click += new System.EventHandler(this.addDatePickerMenuItem_Click);
            datePickerMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker;
            _actionsButton.DropDown.Items.Add(datePickerMenuItem);
            ToolStripMenuItem fontComboBoxMenuItem = new ToolStripMenuItem();
            // The font combo box entry reuses the combo box image; only its handler and text
            // differ.
            fontComboBoxMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonComboBox;
            fontComboBoxMenuItem.Click += new System.EventHandler(this.addFontComboBoxMenuItem_Click);
            fontComboBoxMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox;
            _actionsButton.DropDown.Items.Add(fontComboBoxMenuItem);
            ToolStripMenuItem galleryMenuItem = new ToolStripMenuItem();
            galleryMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonGallery;
            galleryMenuItem.Click += new System.EventHandler(this.addGalleryMenuItem_Click);
            galleryMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGallery;
            _actionsButton.DropDown.Items.Add(galleryMenuItem);
            ToolStripMenuItem labelMenuItem = new ToolStripMenuItem();
            labelMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonLabel;
            labelMenuItem.Click += new System.EventHandler(this.addLabelMenuItem_Click);
            labelMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddLabel;
            _actionsButton.DropDown.Items.Add(labelMenuItem);
            ToolStripMenuItem menuMenuItem = new ToolStripMenuItem();
            menuMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonMenu;
            menuMenuItem.Click += new System.EventHandler(this.addMenuMenuItem_Click);
            menuMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddMenu;
            _actionsButton.DropDown.Items.Add(menuMenuItem);
            ToolStripMenuItem numericBoxMenuItem = new ToolStripMenuItem();
            numericBoxMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonNumericBox;
            numericBoxMenuItem.Click += new System.EventHandler(this.addNumericBoxMenuItem_Click);
            numericBoxMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox;
            _actionsButton.DropDown.Items.Add(numericBoxMenuItem);
            ToolStripMenuItem progressBarMenuItem = new ToolStripMenuItem();
            progressBarMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonProgressBar;
            progressBarMenuItem.Click += new System.EventHandler(this.addProgressBarMenuItem_Click);
            progressBarMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar;
            _actionsButton.DropDown.Items.Add(progressBarMenuItem);
            ToolStripMenuItem separatorMenuItem = new ToolStripMenuItem();
            separatorMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonSeparator;
            separatorMenuItem.Click += new System.EventHandler(this.addSeparatorMenuItem_Click);
            separatorMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator;
            _actionsButton.DropDown.Items.Add(separatorMenuItem);
            ToolStripMenuItem splitButtonMenuItem = new ToolStripMenuItem();
            splitButtonMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonSplitButton;
            splitButtonMenuItem.Click += new System.EventHandler(this.addSplitButtonMenuItem_Click);
            splitButtonMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton;
            _actionsButton.DropDown.Items.Add(splitButtonMenuItem);
            ToolStripMenuItem textBoxMenuItem = new ToolStripMenuItem();
            textBoxMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonTextBox;
            textBoxMenuItem.Click += new System.EventHandler(this.addTextBoxMenuItem_Click);
            textBoxMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox;
            _actionsButton.DropDown.Items.Add(textBoxMenuItem);
            ToolStripMenuItem timePickerMenuItem = new ToolStripMenuItem();
            timePickerMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonTimePicker;
            timePickerMenuItem.Click += new System.EventHandler(this.addTimePickerMenuItem_Click);
            timePickerMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(timePickerMenuItem);
            ToolStripMenuItem toggleButtonMenuItem = new ToolStripMenuItem();
            toggleButtonMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonToggleButton;
            toggleButtonMenuItem.Click += new System.EventHandler(this.addToggleButtonMenuItem_Click);
            toggleButtonMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(toggleButtonMenuItem);
            ToolStripMenuItem trackBarMenuItem = new ToolStripMenuItem();
            trackBarMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonTrackBar;
            trackBarMenuItem.Click += new System.EventHandler(this.addTrackBarMenuItem_Click);
            trackBarMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar;
            _actionsButton.DropDown.Items.Add(trackBarMenuItem);
            ToolStripMenuItem controlHostMenuItem = new ToolStripMenuItem();
            // Unlike the other entries, the control host handler opens a dialog first and may add
            // nothing.
            controlHostMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonControlHost;
            controlHostMenuItem.Click += new System.EventHandler(this.addControlHostMenuItem_Click);
            controlHostMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(controlHostMenuItem);
            // Create the Misc button.
            ToolStripButton miscButton = new ToolStripButton();
            // The Misc button goes on the floatie's top-level items, not into the actions
            // drop-down.
            miscButton.Image = C1.Win.Ribbon.Design.ImageUtil.FloatieMisc;
            miscButton.Click += new System.EventHandler(this.OnMiscButtonClick);
            miscButton.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(miscButton);
        }

        #endregion


        /// <summary>
        /// Base initialization comes first, then the Items descriptor is looked up through _sh.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_bottomToolBar, "Items");
        }

        /// <summary>
        /// Adds one new item to the toolbar as a single designer transaction, using the localized
        /// description as its name. The transaction is opened before anything else. If Changing
        /// returns false, the item is disposed and the transaction cancelled, so the collection is
        /// left unchanged. Otherwise the item is appended, Changed is raised with the same
        /// descriptor, the transaction is committed, and glyphs are reset last.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(description);

            // InitializeNew receives the target collection while the new item is not yet in it.
            item.InitializeNew(_bottomToolBar.Items);
            if (!_sh.Changing(_bottomToolBar, _pd))
            {
                // The refused item was never added to the collection, so it is disposed here
                // rather than left behind.
                item.Dispose();
                tran.Cancel();
                return;
            }

            // Add and Changed happen between Changing and Commit, so both belong to the open
            // transaction.
            _bottomToolBar.Items.Add(item);
            _sh.Changed(_bottomToolBar, _pd);
            tran.Commit();
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// Each add handler ignores sender and arguments. It creates a fresh item of one kind and
        /// passes the matching menu text, which becomes the transaction description.
        /// </summary>
        private void addButtonMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddButton);
        }

        private void addCheckBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonCheckBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddCheckBox);
        }

        private void addColorPickerMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonColorPicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddColorPicker);
        }

        private void addComboBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonComboBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddComboBox);
        }

        private void addDatePickerMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonDatePicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddDatePicker);
        }

        private void addFontComboBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            // A font combo box is created here, though its menu entry shares the combo box image.
            AddItem(new RibbonFontComboBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddFontComboBox);
        }

        private void addGalleryMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonGallery(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddGallery);
        }

        private void addLabelMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonLabel(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddLabel);
        }

        private void addMenuMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonMenu(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddMenu);
        }

        private void addNumericBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonNumericBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddNumericBox);
        }

        private void addProgressBarMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonProgressBar(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddProgressBar);
        }

        private void addSeparatorMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonSeparator(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSeparator);
        }

        private void addSplitButtonMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonSplitButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddSplitButton);
        }

        private void addTextBoxMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonTextBox(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTextBox);
        }

        private void addTimePickerMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonTimePicker(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTimePicker);
        }

        private void addToggleButtonMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonToggleButton(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddToggleButton);
        }

        private void addTrackBarMenuItem_Click(object sender, System.EventArgs e)
        {
            AddItem(new RibbonTrackBar(), C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddTrackBar);
        }

        private void addControlHostMenuItem_Click(object sender, System.EventArgs e)
        {
            // Shows the control host dialog. Only an OK result builds an item; any other result
            // leaves item null, and nothing is added.
            using (ControlHostForm controlHostForm = new ControlHostForm(_sh.DesignerHost, true))
            {
                RibbonItem item = null;
                if (controlHostForm.ShowDialog() == DialogResult.OK)
                {
                    // Invoking with an empty argument array calls the selected parameterless
                    // constructor. The cast throws if the constructed object is not a RibbonItem.
                    item = (RibbonItem)controlHostForm.ConstructorInfo.Invoke(new object[] { });
                }
                controlHostForm.Dispose();
                // AddItem runs only for a constructed item, and it runs after the dialog form has
                // been disposed.
                if (item != null)
                {
                    AddItem(item, C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost);
                }
            }
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Opens a MiscsFloatieForm for this toolbar, anchored to the clicked item. The sender
            // is cast with "as", so a sender that is not a ToolStripItem is passed on as null.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_bottomToolBar));
        }
    }
}

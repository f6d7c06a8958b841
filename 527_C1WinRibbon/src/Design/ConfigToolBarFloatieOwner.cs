/*
 * Provides the design-time floatie for a selected ribbon configuration toolbar, through which new
 * ribbon items are appended to its Items collection. Construction stores the toolbar and disables
 * hit testing on its ribbon element. InitFloatie completes the base setup and caches the Items
 * property descriptor. CreateFloatie assembles the popup: an actions drop-down with one entry per
 * item kind, plus a Misc settings button. Every entry's click handler builds an item and hands it
 * to AddItem, which performs the insertion inside a designer transaction that is cancelled when
 * the change is refused.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;

using C1.Util.Design.Floaties;

using System.ComponentModel.Design;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Owner attached to one RibbonConfigToolBar. Its element cannot be copied, pasted or deleted,
	/// because each capability override returns false.
	/// </summary>
	internal class ConfigToolBarFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The configuration toolbar this owner edits, positions against and tests the cursor
		/// against.
		/// </summary>
		private RibbonConfigToolBar _configToolBar;
		/// <summary>
		/// Items property descriptor, null until InitFloatie assigns it. AddItem hands it to both
		/// Changing and Changed.
		/// </summary>
		private PropertyDescriptor _pd;

		#region ctor

		internal ConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
		{
			_configToolBar = configToolBar;
            // Hit testing on the toolbar's ribbon element is switched off as soon as this owner is
            // constructed.
            _configToolBar.XRibbonElement.HitTestable = false;
		}

		#endregion


		#region implementation of abstract methods

		/// <summary>
		/// Reports the toolbar's ribbon element, whose hit testing the constructor disabled, as
		/// this owner's element.
		/// </summary>
		override internal C1.Framework.Element Element
		{
			get { return _configToolBar.XRibbonElement; }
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
		/// Returns true only when the configuration-toolbar glyph exists, the toolbar is not
		/// disposed, the glyph's Current is this toolbar, the toolbar is selected, and the cursor
		/// is inside the glyph. Short-circuit evaluation means a null glyph ends the check before
		/// Current is read.
		/// </summary>
		override internal bool IsCursorInsideElement()
		{
			ConfigToolBarGlyph glyph = _sh.ConfigToolBarGlyph;
			return (glyph != null && !_configToolBar.IsDisposed &&
				glyph.Current == _configToolBar && _sh.IsSelected(_configToolBar) && _sh.IsCursorInGlyph(glyph));
		}

		/// <summary>
		/// Places the floatie just under the glyph, at its left edge. For example, a rectangle at
		/// (40, 8) with height 20 yields the view point (40, 28), which PointToScreen then turns
		/// into screen coordinates.
		/// </summary>
		override internal System.Drawing.Point GetFloatiePosition()
		{
			Rectangle rc = _sh.GetConfigToolBarGlyphRect(_configToolBar, false);
			return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		// Support for CreateFloatie.
        internal override void CreateFloatie()
        {
            // _floatie must exist and have its help handler attached before the Misc button is
            // appended to its Items below.
            _floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
            // Create the action buttons.
            CreateActionsButton();
            // Create the action buttons menu items.
            ToolStripMenuItem buttonMenuItem = new ToolStripMenuItem();
            // Every menu entry is built the same way: image, click handler, localized text, then
            // added to the drop-down that CreateActionsButton just made. The order of these blocks
            // is the order shown in the menu.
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
            // The font combo box entry shares the combo box image, so only its text tells the two
            // apart.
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
            // This entry's handler goes through a dialog and adds an item only if the dialog is
            // confirmed.
            controlHostMenuItem.Image = C1.Win.Ribbon.Design.ImageUtil.RibbonControlHost;
            controlHostMenuItem.Click += new System.EventHandler(this.addControlHostMenuItem_Click);
            controlHostMenuItem.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost;
            _actionsButton.DropDown.Items.Add(controlHostMenuItem);
            // Create the Misc button.
            ToolStripButton miscButton = new ToolStripButton();
            // Added to the floatie's own items rather than the actions drop-down, with a localized
            // tooltip in place of text.
            miscButton.Image = C1.Win.Ribbon.Design.ImageUtil.FloatieMisc;
            miscButton.Click += new System.EventHandler(this.OnMiscButtonClick);
            miscButton.ToolTipText = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.MiscSettings;
            _floatie.Items.Add(miscButton);
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Calls the base setup, then resolves the Items descriptor through _sh for later change
        /// notifications.
        /// </summary>
        internal override void InitFloatie(ServiceHolder sh)
        {
            base.InitFloatie(sh);
            _pd = _sh.GetDescriptor(_configToolBar, "Items");
        }

        #endregion


        #region event firing

        /// <summary>
        /// Inserts one item as a single designer transaction named by the description. The steps
        /// run in this order: open the transaction, initialize the item against the collection,
        /// then ask Changing for permission. A refusal disposes the item and cancels the
        /// transaction without touching the collection. Acceptance appends the item, raises
        /// Changed, commits, and finally resets the glyphs.
        /// </summary>
        private void AddItem(RibbonItem item, string description)
        {
            DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(description);

            // The item is initialized with the Items collection before it has been added to that
            // collection.
            item.InitializeNew(_configToolBar.Items);
            if (!_sh.Changing(_configToolBar, _pd))
            {
                // The item never reached the collection, so it is disposed here when the change is
                // refused.
                item.Dispose();
                tran.Cancel();
                return;
            }

            // The append and the Changed notification both fall inside the still-open transaction,
            // ahead of Commit.
            _configToolBar.Items.Add(item);
            _sh.Changed(_configToolBar, _pd);
            tran.Commit();
            _sh.ResetGlyphs();
        }

        /// <summary>
        /// The handlers in this region share one shape: a new item of a single kind plus its menu
        /// text, which doubles as the transaction description. Sender and event arguments are not
        /// used.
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
            // Creates a font combo box, although its menu entry uses the plain combo box image.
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
            // Opens the control host dialog. An item exists only when ShowDialog returns OK;
            // otherwise item stays null and the method adds nothing.
            using (ControlHostForm controlHostForm = new ControlHostForm(_sh.DesignerHost, true))
            {
                RibbonItem item = null;
                if (controlHostForm.ShowDialog() == DialogResult.OK)
                {
                    // The selected constructor is invoked with no arguments, and the cast to
                    // RibbonItem throws for any other resulting type.
                    item = (RibbonItem)controlHostForm.ConstructorInfo.Invoke(new object[] { });
                }
                controlHostForm.Dispose();
                // The null check skips AddItem for a cancelled dialog, and the add happens after
                // the form is disposed.
                if (item != null)
                {
                    AddItem(item, C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.AddControlHost);
                }
            }
        }

        private void OnMiscButtonClick(object sender, EventArgs e)
        {
            // Shows MiscsFloatieForm for this configuration toolbar, anchored to the clicked
            // button. The sender is converted with "as", so a non-ToolStripItem sender is passed
            // on as null.
            _sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_configToolBar));
        }

        #endregion

    }
}

/*
 * Design-time popup toolbars for two ribbon elements: a configuration toolbar and a control host.
 * ToolBarConfigFloatie fills its actions drop-down with one entry per ribbon item kind. Each
 * entry's handler builds a new item and passes it to AddItem, which adds it to the toolbar's Items
 * collection inside a designer transaction framed by change notifications. Attach resolves the
 * Items property descriptor, so Attach must run before any add handler fires. ControlHostFloatie
 * adds text and misc settings buttons after its menu, and both open forms through the designer
 * client against the hosted item.
 */
namespace C1.Win.Ribbon
{
	#region ToolBarConfigFloatie - RibbonConfigToolBar popup
	/// <summary>
	/// Popup shown for a RibbonConfigToolBar at design time. Its actions menu only adds items to
	/// the toolbar, because cut, paste and delete are all turned off.
	/// </summary>
	internal class ToolBarConfigFloatie : RibbonFloatieBase
	{
		/// <summary>
		/// Toolbar this floatie edits; set once in the constructor and used for placement,
		/// visibility checks and as the target of every add.
		/// </summary>
		private RibbonConfigToolBar toolBar;
		/// <summary>
		/// Descriptor of the toolbar's "Items" property, looked up in Attach and handed to
		/// TryNotifyChanging and NotifyChanged around each insertion; it stays null until Attach
		/// has run.
		/// </summary>
		private System.ComponentModel.PropertyDescriptor itemsProperty;
		
		/// <summary>
		/// Also switches off hit testing on the toolbar's ribbon element.
		/// </summary>
		internal ToolBarConfigFloatie(RibbonConfigToolBar configToolBar): base()
		{
			toolBar = configToolBar;
			((C1.Framework.Element)(toolBar.XRibbonElement)).HitTestable = false;
		}
		
		/// <summary>
		/// Exposes the configuration toolbar's own element as the ribbon element this floatie
		/// belongs to.
		/// </summary>
		internal override C1.Framework.Element RibbonElement
		{
			get
			{
				return toolBar.XRibbonElement;
			}
		}
		
		/// <summary>
		/// Cut, paste and delete are all refused, so this floatie can't remove the toolbar or put
		/// clipboard content into it.
		/// </summary>
		protected override bool CanCut()
		{
			return false;
		}
		
		protected override bool CanPaste()
		{
			return false;
		}
		
		protected override bool CanDelete()
		{
			return false;
		}
		
		/// <summary>
		/// Shown only while every condition holds: a context glyph exists, the toolbar is alive,
		/// that glyph is displaying this very toolbar, the designer still holds the toolbar as an
		/// original item, and the cursor is over the glyph.
		/// </summary>
		internal override bool CanShowFloatie()
		{
			RibbonConfigToolBarGlyph glyph = this.designer.ContextGlyph;
			// The null test on glyph comes first so the short-circuit keeps the later glyph member
			// accesses from running on null.
			return glyph != null && !toolBar.IsDisposed && glyph.DisplayedConfigToolBar == toolBar && this.designer.ContainsOriginalItem(toolBar) && this.designer.IsCursorOverGlyph(glyph);
		}
		
		/// <summary>
		/// Anchors the popup just under the toolbar's handle, at its left edge, in screen
		/// coordinates.
		/// </summary>
		internal override System.Drawing.Point GetFloatieLocation()
		{
			// Example: handle bounds X=10, Y=20, Height=16 give the client point (10, 36). That
			// point is then converted through the design surface control.
			System.Drawing.Rectangle bounds = this.designer.GetConfigToolBarHandleBounds(toolBar, false);
			return ((System.Windows.Forms.Control)(this.designer.DesignSurface)).PointToScreen(new System.Drawing.Point(bounds.X, bounds.Y + bounds.Height));
		}
		
		/// <summary>
		/// Builds the popup: the actions drop-down receives nineteen "add" entries in fixed order,
		/// and a separate misc settings button goes on the popup strip itself.
		/// </summary>
		internal override void CreateFloatie()
		{
			floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			floatie.HelpVisibleChanged += OnHelpVisibleChanged;
			CreateActionsButton();
			// Every entry follows the same pattern: image, click handler, localized text, then
			// append to the actions drop-down. The same text string later names the designer
			// transaction.
			System.Windows.Forms.ToolStripMenuItem buttonItem = new System.Windows.Forms.ToolStripMenuItem();
			buttonItem.Image = ImageUtil.RibbonButton;
			buttonItem.Click += AddButtonClick;
			buttonItem.Text = Localization.DesignStrings.MiscStrings.AddButton;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(buttonItem);
			System.Windows.Forms.ToolStripMenuItem checkBoxItem = new System.Windows.Forms.ToolStripMenuItem();
			checkBoxItem.Image = ImageUtil.RibbonCheckBox;
			checkBoxItem.Click += AddCheckBoxClick;
			checkBoxItem.Text = Localization.DesignStrings.MiscStrings.AddCheckBox;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(checkBoxItem);
			System.Windows.Forms.ToolStripMenuItem radioButtonItem = new System.Windows.Forms.ToolStripMenuItem();
			radioButtonItem.Image = ImageUtil.RibbonRadioButton;
			radioButtonItem.Click += AddRadioButtonClick;
			radioButtonItem.Text = Localization.DesignStrings.MiscStrings.AddRadioButton;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(radioButtonItem);
			System.Windows.Forms.ToolStripMenuItem colorPickerItem = new System.Windows.Forms.ToolStripMenuItem();
			colorPickerItem.Image = ImageUtil.RibbonColorPicker;
			colorPickerItem.Click += AddColorPickerClick;
			colorPickerItem.Text = Localization.DesignStrings.MiscStrings.AddColorPicker;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(colorPickerItem);
			System.Windows.Forms.ToolStripMenuItem comboBoxItem = new System.Windows.Forms.ToolStripMenuItem();
			comboBoxItem.Image = ImageUtil.RibbonComboBox;
			comboBoxItem.Click += AddComboBoxClick;
			comboBoxItem.Text = Localization.DesignStrings.MiscStrings.AddComboBox;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(comboBoxItem);
			System.Windows.Forms.ToolStripMenuItem datePickerItem = new System.Windows.Forms.ToolStripMenuItem();
			datePickerItem.Image = ImageUtil.RibbonDatePicker;
			datePickerItem.Click += AddDatePickerClick;
			datePickerItem.Text = Localization.DesignStrings.MiscStrings.AddDatePicker;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(datePickerItem);
			// The font combo box entry reuses the plain combo box image.
			System.Windows.Forms.ToolStripMenuItem fontComboBoxItem = new System.Windows.Forms.ToolStripMenuItem();
			fontComboBoxItem.Image = ImageUtil.RibbonComboBox;
			fontComboBoxItem.Click += AddFontComboBoxClick;
			fontComboBoxItem.Text = Localization.DesignStrings.MiscStrings.AddFontComboBox;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(fontComboBoxItem);
			System.Windows.Forms.ToolStripMenuItem galleryItem = new System.Windows.Forms.ToolStripMenuItem();
			galleryItem.Image = ImageUtil.RibbonGallery;
			galleryItem.Click += AddGalleryClick;
			galleryItem.Text = Localization.DesignStrings.MiscStrings.AddGallery;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(galleryItem);
			System.Windows.Forms.ToolStripMenuItem labelItem = new System.Windows.Forms.ToolStripMenuItem();
			labelItem.Image = ImageUtil.RibbonLabel;
			labelItem.Click += AddLabelClick;
			labelItem.Text = Localization.DesignStrings.MiscStrings.AddLabel;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(labelItem);
			System.Windows.Forms.ToolStripMenuItem menuItem = new System.Windows.Forms.ToolStripMenuItem();
			menuItem.Image = ImageUtil.RibbonMenu;
			menuItem.Click += AddMenuClick;
			menuItem.Text = Localization.DesignStrings.MiscStrings.AddMenu;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(menuItem);
			System.Windows.Forms.ToolStripMenuItem numericBoxItem = new System.Windows.Forms.ToolStripMenuItem();
			numericBoxItem.Image = ImageUtil.RibbonNumericBox;
			numericBoxItem.Click += AddNumericBoxClick;
			numericBoxItem.Text = Localization.DesignStrings.MiscStrings.AddNumericBox;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(numericBoxItem);
			System.Windows.Forms.ToolStripMenuItem progressBarItem = new System.Windows.Forms.ToolStripMenuItem();
			progressBarItem.Image = ImageUtil.RibbonProgressBar;
			progressBarItem.Click += AddProgressBarClick;
			progressBarItem.Text = Localization.DesignStrings.MiscStrings.AddProgressBar;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(progressBarItem);
			System.Windows.Forms.ToolStripMenuItem separatorItem = new System.Windows.Forms.ToolStripMenuItem();
			separatorItem.Image = ImageUtil.RibbonSeparator;
			separatorItem.Click += AddSeparatorClick;
			separatorItem.Text = Localization.DesignStrings.MiscStrings.AddSeparator;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(separatorItem);
			System.Windows.Forms.ToolStripMenuItem splitButtonItem = new System.Windows.Forms.ToolStripMenuItem();
			splitButtonItem.Image = ImageUtil.RibbonSplitButton;
			splitButtonItem.Click += AddSplitButtonClick;
			splitButtonItem.Text = Localization.DesignStrings.MiscStrings.AddSplitButton;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(splitButtonItem);
			System.Windows.Forms.ToolStripMenuItem textBoxItem = new System.Windows.Forms.ToolStripMenuItem();
			textBoxItem.Image = ImageUtil.RibbonTextBox;
			textBoxItem.Click += AddTextBoxClick;
			textBoxItem.Text = Localization.DesignStrings.MiscStrings.AddTextBox;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(textBoxItem);
			System.Windows.Forms.ToolStripMenuItem timePickerItem = new System.Windows.Forms.ToolStripMenuItem();
			timePickerItem.Image = ImageUtil.RibbonTimePicker;
			timePickerItem.Click += AddTimePickerClick;
			timePickerItem.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(timePickerItem);
			System.Windows.Forms.ToolStripMenuItem toggleButtonItem = new System.Windows.Forms.ToolStripMenuItem();
			toggleButtonItem.Image = ImageUtil.RibbonToggleButton;
			toggleButtonItem.Click += AddToggleButtonClick;
			toggleButtonItem.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(toggleButtonItem);
			System.Windows.Forms.ToolStripMenuItem trackBarItem = new System.Windows.Forms.ToolStripMenuItem();
			trackBarItem.Image = ImageUtil.RibbonTrackBar;
			trackBarItem.Click += AddTrackBarClick;
			trackBarItem.Text = Localization.DesignStrings.MiscStrings.AddTrackBar;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(trackBarItem);
			// Unlike the other entries, this one opens a picker dialog before anything is created.
			System.Windows.Forms.ToolStripMenuItem controlHostItem = new System.Windows.Forms.ToolStripMenuItem();
			controlHostItem.Image = ImageUtil.RibbonControlHost;
			controlHostItem.Click += AddControlHostClick;
			controlHostItem.Text = Localization.DesignStrings.MiscStrings.AddControlHost;
			((System.Windows.Forms.ToolStrip)(actionsButton.DropDown)).Items.Add(controlHostItem);
			// Added to the floatie's own items, not to the actions drop-down, so it appears as a
			// separate button.
			System.Windows.Forms.ToolStripButton miscButton = new System.Windows.Forms.ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += MiscSettingsClick;
			miscButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
			floatie.Items.Add(miscButton);
		}
		
		/// <summary>
		/// The base attach runs first, then the Items descriptor is resolved for AddItem's change
		/// notifications.
		/// </summary>
		internal override void Attach(RibbonDesignSupport designSupport)
		{
			base.Attach(designSupport);
			itemsProperty = this.designer.FindProperty(toolBar, "Items");
		}
		
		/// <summary>
		/// Inserts a new item as one designer transaction named by description. The order is:
		/// initialize against the collection, ask permission, add, announce the change, commit. If
		/// permission is refused, the item is disposed and the transaction cancelled, so the
		/// toolbar is left unchanged.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
			System.ComponentModel.Design.DesignerTransaction transaction = this.designer.DesignerHost.CreateTransaction(description);
			// The item is initialized against the target collection before it is inserted and
			// before the change is announced.
			item.InitializeNew(toolBar.Items);
			// The changing notification must come before Items.Add, and NotifyChanged after it, so
			// the designer sees the collection state on each side of the edit.
			if (!this.designer.TryNotifyChanging(toolBar, itemsProperty))
			{
				item.Dispose();
				transaction.Cancel();
				return;
			}
			toolBar.Items.Add(item);
			this.designer.NotifyChanged(toolBar, itemsProperty);
			transaction.Commit();
			// Selection is cleared only on success, after the transaction commits.
			this.designer.ClearSelection();
		}
		
		/// <summary>
		/// Each add handler creates a fresh instance and reuses its menu entry's text as the
		/// transaction description.
		/// </summary>
		private void AddButtonClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonButton(), Localization.DesignStrings.MiscStrings.AddButton);
		}
		
		private void AddCheckBoxClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonCheckBox(), Localization.DesignStrings.MiscStrings.AddCheckBox);
		}
		
		private void AddRadioButtonClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonRadioButton(), Localization.DesignStrings.MiscStrings.AddRadioButton);
		}
		
		private void AddColorPickerClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonColorPicker(), Localization.DesignStrings.MiscStrings.AddColorPicker);
		}
		
		private void AddComboBoxClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonComboBox(), Localization.DesignStrings.MiscStrings.AddComboBox);
		}
		
		private void AddDatePickerClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonDatePicker(), Localization.DesignStrings.MiscStrings.AddDatePicker);
		}
		
		private void AddFontComboBoxClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), Localization.DesignStrings.MiscStrings.AddFontComboBox);
		}
		
		private void AddGalleryClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonGallery(), Localization.DesignStrings.MiscStrings.AddGallery);
		}
		
		private void AddLabelClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonLabel(), Localization.DesignStrings.MiscStrings.AddLabel);
		}
		
		private void AddMenuClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonMenu(), Localization.DesignStrings.MiscStrings.AddMenu);
		}
		
		private void AddNumericBoxClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonNumericBox(), Localization.DesignStrings.MiscStrings.AddNumericBox);
		}
		
		private void AddProgressBarClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonProgressBar(), Localization.DesignStrings.MiscStrings.AddProgressBar);
		}
		
		private void AddSeparatorClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonSeparator(), Localization.DesignStrings.MiscStrings.AddSeparator);
		}
		
		private void AddSplitButtonClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonSplitButton(), Localization.DesignStrings.MiscStrings.AddSplitButton);
		}
		
		private void AddTextBoxClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonTextBox(), Localization.DesignStrings.MiscStrings.AddTextBox);
		}
		
		private void AddTimePickerClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonTimePicker(), Localization.DesignStrings.MiscStrings.AddTimePicker);
		}
		
		private void AddToggleButtonClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonToggleButton(), Localization.DesignStrings.MiscStrings.AddToggleButton);
		}
		
		private void AddTrackBarClick(object sender, System.EventArgs e)
		{
			AddItem(new RibbonTrackBar(), Localization.DesignStrings.MiscStrings.AddTrackBar);
		}
		
		/// <summary>
		/// Lets the user pick a control host type; on OK, that type's parameterless constructor is
		/// invoked through the dialog's ConstructorInfo and the result is cast to RibbonItem. The
		/// dialog is disposed either way, and nothing is added when the dialog is not confirmed.
		/// </summary>
		private void AddControlHostClick(object sender, System.EventArgs e)
		{
			ControlHostPickerDialog dialog = new ControlHostPickerDialog(this.designer.DesignerHost, true);
			RibbonItem item = null;
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				item = (RibbonItem) dialog.ConstructorInfo.Invoke(new object[0]);
			}
			dialog.Dispose();
			if (item != null)
			{
				AddItem(item, Localization.DesignStrings.MiscStrings.AddControlHost);
			}
		}
		
		/// <summary>
		/// Opens the settings form beside the clicked strip item for the whole toolbar; if sender
		/// is not a ToolStripItem, the 'as' cast passes null.
		/// </summary>
		private void MiscSettingsClick(object sender, System.EventArgs e)
		{
			this.designer.DesignerClient.ShowFloatieForm(floatie, sender as System.Windows.Forms.ToolStripItem, new FloatieTarget(toolBar));
		}
	}
	#endregion ToolBarConfigFloatie
	
	#region ControlHostFloatie - RibbonControlHost popup
	/// <summary>
	/// Design-time popup for a RibbonControlHost, built on the item designer for that host. Cut and
	/// paste are refused here, and delete is left to the base class.
	/// </summary>
	internal class ControlHostFloatie : RibbonItemDesigner
	{
		/// <summary>
		/// Host passed to the constructor; the handlers below work on the base Item rather than
		/// this field.
		/// </summary>
		private RibbonControlHost controlHost;
		
		internal ControlHostFloatie(RibbonControlHost host): base(host)
		{
			controlHost = host;
		}
		
		protected override bool CanCut()
		{
			return false;
		}
		
		protected override bool CanPaste()
		{
			return false;
		}
		
		/// <summary>
		/// Builds the popup with the base menu first via BuildMenu(true). The text settings button
		/// and then the misc settings button are appended after that menu.
		/// </summary>
		internal override void CreateFloatie()
		{
			floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			floatie.HelpVisibleChanged += OnHelpVisibleChanged;
			BuildMenu(true);
			System.Windows.Forms.ToolStripButton textButton = new System.Windows.Forms.ToolStripButton();
			textButton.Image = ImageUtil.FloatieText;
			textButton.Click += TextSettingsClick;
			textButton.ToolTipText = Localization.DesignStrings.MiscStrings.TextSettings;
			floatie.Items.Add(textButton);
			System.Windows.Forms.ToolStripButton miscButton = new System.Windows.Forms.ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += MiscSettingsClick;
			miscButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
			floatie.Items.Add(miscButton);
		}
		
		/// <summary>
		/// Opens the text settings form for the hosted item next to the clicked button.
		/// </summary>
		private void TextSettingsClick(object sender, System.EventArgs e)
		{
			this.designer.DesignerClient.ShowFloatieForm(floatie, sender as System.Windows.Forms.ToolStripItem, new TextFloatieForm2(Item));
		}
		
		/// <summary>
		/// Opens the general settings form for the hosted item, mirroring the toolbar floatie's
		/// misc handler but targeting Item.
		/// </summary>
		private void MiscSettingsClick(object sender, System.EventArgs e)
		{
			this.designer.DesignerClient.ShowFloatieForm(floatie, sender as System.Windows.Forms.ToolStripItem, new FloatieTarget(Item));
		}
	}
	#endregion ControlHostFloatie
}

/*
 * Design-time helper for a ribbon toolbar: it shows a floating panel whose actions menu adds new
 * ribbon items of many kinds to the toolbar's Items collection. The constructor stores the
 * toolbar, and Attach resolves the Items property descriptor, which AddItem needs for its change
 * notifications. So Attach must run before any menu entry is clicked. CanShowFloatie and
 * GetFloatieLocation decide whether the panel shows and where, and CreateFloatie builds its menu.
 * Each menu click creates a fresh item and hands it to AddItem, which adds it inside one designer
 * transaction and rolls back if the change is refused.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using C1.Win.Localization;

#pragma warning disable 109
/// <summary>
/// Provides a design-time floatie that adds items to <see cref="C1.Win.Ribbon.RibbonToolBar"/> controls.
/// </summary>
internal class RibbonToolBarAddItemFloatie : RibbonItemDesigner
{
	/// <summary>
	/// The toolbar this floatie edits, kept as its concrete type so its Items and XRibbonElement
	/// can be reached directly.
	/// </summary>
	private RibbonToolBar toolBar;
	/// <summary>
	/// Descriptor of the toolbar's Items property, used in the changing and changed notifications.
	/// It stays null until Attach runs.
	/// </summary>
	private PropertyDescriptor itemsProperty;

	#region Constructors
	
	/// <summary>
	/// Initializes a new instance of the <see cref="T:RibbonToolBarAddItemFloatie"/> class.
	/// </summary>
	/// <param name="control">The toolbar for which to provide design-time support.</param>
	///<exclude/>
	internal RibbonToolBarAddItemFloatie(RibbonToolBar control)
		:
		base(control)
	{
		// The toolbar is stored here as well as being passed to the base constructor.
		this.toolBar = control;

		// Hit testing on the toolbar's underlying element is switched off when the floatie is
		// constructed; nothing in this class switches it back on.
		this.toolBar.XRibbonElement.HitTestable = false;
	}

	#endregion

	#region Methods
	/// <inheritdoc/>
	internal override bool CanShowFloatie()
	{
		// GroupGlyph can be null, so it is checked first in the expression below before any of its
		// members are read.
		ToolBarGlyph glyph = this.designer.GroupGlyph;
		// All five conditions must hold: a glyph exists, the toolbar is not disposed, the glyph
		// currently points at this same toolbar, the toolbar is one of the designer's original
		// items, and the cursor is over the glyph. The casts to object force a plain reference
		// comparison, so any == overload on the toolbar type is bypassed.
		return glyph != null && !this.toolBar.IsDisposed && (object)glyph.CurrentToolBar == (object)this.toolBar && this.designer.ContainsOriginalItem(this.toolBar) && this.designer.IsCursorOverGlyph(glyph);
	}

	/// <inheritdoc/>
	internal override Point GetFloatieLocation()
	{
           // The toolbar's handle bounds are taken in design-surface coordinates, which is why
           // PointToScreen is applied next.
           Rectangle rectangle1 = this.designer.GetToolBarHandleBounds(this.toolBar, false);
           // The floatie is anchored just below the handle's left edge. For bounds X=10, Y=20,
           // Height=15 the surface point is (10, 35), then converted to screen coordinates.
           return this.designer.DesignSurface.PointToScreen(new Point(rectangle1.X, rectangle1.Y + rectangle1.Height));
	}

	/// <inheritdoc/>
	internal override void CreateFloatie()
	{
		// The popup is created first, because the handler subscription and every later Items.Add
		// call go through this.floatie or its actions button.
		this.floatie = new PopupFloatie(this);
		this.floatie.HelpVisibleChanged += new EventHandler(OnHelpVisibleChanged);
		// The base menu is built before the add-item entries, so those entries come after the base
		// entries in actionsButton's drop-down, set apart by the separator added next.
		BuildMenu(false);
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) new ToolStripSeparator());
		// Each block below follows one pattern: an icon, a click handler that creates one item
		// type, and a localized caption. The same caption later becomes the transaction
		// description in that handler.
		ToolStripMenuItem toolStripMenuItem1 = new ToolStripMenuItem();
		toolStripMenuItem1.Image = ImageUtil.RibbonButton;
		toolStripMenuItem1.Click += new EventHandler(this.AddButtonClick);
		toolStripMenuItem1.Text = DesignStrings.MiscStrings.AddButton;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem1);
		ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem();
		toolStripMenuItem2.Image = ImageUtil.RibbonCheckBox;
		toolStripMenuItem2.Click += new EventHandler(this.AddCheckBoxClick);
		toolStripMenuItem2.Text = DesignStrings.MiscStrings.AddCheckBox;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem2);
		ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem();
		toolStripMenuItem3.Image = ImageUtil.RibbonRadioButton;
		toolStripMenuItem3.Click += new EventHandler(this.AddRadioButtonClick);
		toolStripMenuItem3.Text = DesignStrings.MiscStrings.AddRadioButton;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem3);
		ToolStripMenuItem toolStripMenuItem4 = new ToolStripMenuItem();
		toolStripMenuItem4.Image = ImageUtil.RibbonColorPicker;
		toolStripMenuItem4.Click += new EventHandler(this.AddColorPickerClick);
		toolStripMenuItem4.Text = DesignStrings.MiscStrings.AddColorPicker;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem4);
		ToolStripMenuItem toolStripMenuItem5 = new ToolStripMenuItem();
		toolStripMenuItem5.Image = ImageUtil.RibbonComboBox;
		toolStripMenuItem5.Click += new EventHandler(this.AddComboBoxClick);
		toolStripMenuItem5.Text = DesignStrings.MiscStrings.AddComboBox;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem5);
		ToolStripMenuItem toolStripMenuItem6 = new ToolStripMenuItem();
		toolStripMenuItem6.Image = ImageUtil.RibbonDatePicker;
		toolStripMenuItem6.Click += new EventHandler(this.AddDatePickerClick);
		toolStripMenuItem6.Text = DesignStrings.MiscStrings.AddDatePicker;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem6);
		ToolStripMenuItem toolStripMenuItem7 = new ToolStripMenuItem();
		// The font combo box entry reuses the ordinary combo box icon.
		toolStripMenuItem7.Image = ImageUtil.RibbonComboBox;
		toolStripMenuItem7.Click += new EventHandler(this.AddFontComboBoxClick);
		toolStripMenuItem7.Text = DesignStrings.MiscStrings.AddFontComboBox;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem7);
		ToolStripMenuItem toolStripMenuItem8 = new ToolStripMenuItem();
		toolStripMenuItem8.Image = ImageUtil.RibbonGallery;
		toolStripMenuItem8.Click += new EventHandler(this.AddGalleryClick);
		toolStripMenuItem8.Text = DesignStrings.MiscStrings.AddGallery;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem8);
		ToolStripMenuItem toolStripMenuItem9 = new ToolStripMenuItem();
		toolStripMenuItem9.Image = ImageUtil.RibbonLabel;
		toolStripMenuItem9.Click += new EventHandler(this.AddLabelClick);
		toolStripMenuItem9.Text = DesignStrings.MiscStrings.AddLabel;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem9);
		ToolStripMenuItem toolStripMenuItem10 = new ToolStripMenuItem();
		toolStripMenuItem10.Image = ImageUtil.RibbonMenu;
		toolStripMenuItem10.Click += new EventHandler(this.AddMenuClick);
		toolStripMenuItem10.Text = DesignStrings.MiscStrings.AddMenu;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem10);
		ToolStripMenuItem toolStripMenuItem11 = new ToolStripMenuItem();
		toolStripMenuItem11.Image = ImageUtil.RibbonNumericBox;
		toolStripMenuItem11.Click += new EventHandler(this.AddNumericBoxClick);
		toolStripMenuItem11.Text = DesignStrings.MiscStrings.AddNumericBox;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem11);
		ToolStripMenuItem toolStripMenuItem12 = new ToolStripMenuItem();
		toolStripMenuItem12.Image = ImageUtil.RibbonProgressBar;
		toolStripMenuItem12.Click += new EventHandler(this.AddProgressBarClick);
		toolStripMenuItem12.Text = DesignStrings.MiscStrings.AddProgressBar;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem)toolStripMenuItem12);
		ToolStripMenuItem toolStripMenuItem13 = new ToolStripMenuItem();
		toolStripMenuItem13.Image = ImageUtil.RibbonSeparator;
		toolStripMenuItem13.Click += new EventHandler(this.AddSeparatorClick);
		toolStripMenuItem13.Text = DesignStrings.MiscStrings.AddSeparator;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem13);
		ToolStripMenuItem toolStripMenuItem14 = new ToolStripMenuItem();
		toolStripMenuItem14.Image = ImageUtil.RibbonSplitButton;
		toolStripMenuItem14.Click += new EventHandler(this.AddSplitButtonClick);
		toolStripMenuItem14.Text = DesignStrings.MiscStrings.AddSplitButton;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem14);
		ToolStripMenuItem toolStripMenuItem15 = new ToolStripMenuItem();
		toolStripMenuItem15.Image = ImageUtil.RibbonTextBox;
		toolStripMenuItem15.Click += new EventHandler(this.AddTextBoxClick);
		toolStripMenuItem15.Text = DesignStrings.MiscStrings.AddTextBox;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem15);
		ToolStripMenuItem toolStripMenuItem16 = new ToolStripMenuItem();
		toolStripMenuItem16.Image = ImageUtil.RibbonTimePicker;
		toolStripMenuItem16.Click += new EventHandler(this.AddTimePickerClick);
		toolStripMenuItem16.Text = DesignStrings.MiscStrings.AddTimePicker;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem16);
		ToolStripMenuItem toolStripMenuItem17 = new ToolStripMenuItem();
		toolStripMenuItem17.Image = ImageUtil.RibbonToggleButton;
		toolStripMenuItem17.Click += new EventHandler(this.AddToggleButtonClick);
		toolStripMenuItem17.Text = DesignStrings.MiscStrings.AddToggleButton;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem17);
		ToolStripMenuItem toolStripMenuItem18 = new ToolStripMenuItem();
		toolStripMenuItem18.Image = ImageUtil.RibbonTrackBar;
		toolStripMenuItem18.Click += new EventHandler(this.AddTrackBarClick);
		toolStripMenuItem18.Text = DesignStrings.MiscStrings.AddTrackBar;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem18);
		ToolStripMenuItem toolStripMenuItem19 = new ToolStripMenuItem();
		toolStripMenuItem19.Image = ImageUtil.RibbonControlHost;
		// Unlike the other entries, this handler opens a picker dialog before anything is added.
		toolStripMenuItem19.Click += new EventHandler(this.AddControlHostClick);
		toolStripMenuItem19.Text = DesignStrings.MiscStrings.AddControlHost;
		((ToolStripDropDownItem)this.actionsButton).DropDown.Items.Add((ToolStripItem) toolStripMenuItem19);
		// The misc settings command is placed on the floatie bar itself, not in the actions
		// drop-down.
		ToolStripButton toolStripButton = new ToolStripButton();
		toolStripButton.Image = ImageUtil.FloatieMisc;
		toolStripButton.Click += new EventHandler(this.MiscSettingsClick);
		toolStripButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
		this.floatie.Items.Add((ToolStripItem) toolStripButton);
	}

	/// <inheritdoc />
	internal override void Attach(RibbonDesignSupport a)
	{
		// The base attach runs first; FindProperty is then called through designer to resolve
		// Items for this toolbar.
		base.Attach(a);
		// The result is cached for AddItem.
		this.itemsProperty = this.designer.FindProperty(this.toolBar, "Items");
	}

	/// <summary>
	/// Initializes, adds item to ribbon toolbar Items and commits the designer transaction.
	/// </summary>
	/// <param name="item"><see cref="RibbonItem"/> to initialize and add to ribbon toolbar Items.</param>
	/// <param name="description">Description of the item to add used in designer transaction.</param>
	private void AddItem(RibbonItem item, string description)
	{
		// Every add is wrapped in a transaction, so a committed add can be undone as one step
		// under the given description.
		DesignerTransaction designerTransaction = this.designer.DesignerHost.CreateTransaction(description);
		// The item is initialized against the target collection before it is added, and before the
		// change notification below.
		item.InitializeNew(this.toolBar.Items);
		// If the designer refuses the change to Items, the new item is disposed and the
		// transaction is cancelled, so the toolbar stays unchanged.
		if (!this.designer.TryNotifyChanging(this.toolBar, this.itemsProperty))
		{
			item.Dispose();
			designerTransaction.Cancel();
		}
		else
		{
			// Order matters here: add the item, raise the changed notification for Items, commit,
			// then clear the designer's selection.
			this.toolBar.Items.Add(item);
			this.designer.NotifyChanged(this.toolBar, this.itemsProperty);
			designerTransaction.Commit();
			this.designer.ClearSelection();
		}
	}

	/// <summary>
	/// Each add handler below creates a fresh, uninitialized item of one type. It passes the same
	/// localized caption that labels its menu entry, which becomes the transaction description.
	/// </summary>
	private void AddButtonClick(object sender, EventArgs e)
	{
		AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
	}

	private void AddCheckBoxClick(object sender, EventArgs e)
	{
		AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
	}

	private void AddRadioButtonClick(object sender, EventArgs e)
	{
		AddItem(new RibbonRadioButton(), DesignStrings.MiscStrings.AddRadioButton);
	}

	private void AddColorPickerClick(object sender, EventArgs e)
	{
		AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
	}

	private void AddComboBoxClick(object sender, EventArgs e)
	{
		AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
	}

	private void AddDatePickerClick(object sender, EventArgs e)
	{
		AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
	}

	private void AddFontComboBoxClick(object sender, EventArgs e)
	{
		AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
	}

	private void AddGalleryClick(object sender, EventArgs e)
	{
		AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
	}

	private void AddLabelClick(object sender, EventArgs e)
	{
		AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
	}

	private void AddMenuClick(object sender, EventArgs e)
	{
		AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
	}

	private void AddNumericBoxClick(object sender, EventArgs e)
	{
		AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
	}

	private void AddProgressBarClick(object sender, EventArgs e)
	{
		AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
	}

	private void AddSeparatorClick(object sender, EventArgs e)
	{
		AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
	}

	private void AddSplitButtonClick(object sender, EventArgs e)
	{
		AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
	}

	private void AddTextBoxClick(object sender, EventArgs e)
	{
		AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
	}

	private void AddTimePickerClick(object sender, EventArgs e)
	{
		AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
	}

	private void AddToggleButtonClick(object sender, EventArgs e)
	{
		AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
	}

	private void AddTrackBarClick(object sender, EventArgs e)
	{
		AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
	}

	private void AddControlHostClick(object sender, EventArgs e)
	{
		// The dialog is built on the designer host; the second argument is passed as true.
		var fm = new ControlHostPickerDialog(designer.DesignerHost, true);
		// The item stays null unless the user confirms the dialog with OK.
		RibbonItem i = null;
		if (fm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			// The constructor chosen in the dialog is invoked with no arguments, and the result is
			// cast to RibbonItem. A type that is not a RibbonItem makes this cast throw.
			i = (RibbonItem)fm.ConstructorInfo.Invoke(new object[0]);
		}
		// The dialog is disposed before AddItem runs, whether or not an item was created.
		fm.Dispose();
		// Cancelling the dialog adds nothing and opens no transaction.
		if (i != null)
			AddItem(i, DesignStrings.MiscStrings.AddControlHost);
	}

	private void MiscSettingsClick(object sender, EventArgs e)
       {
           // The settings form is shown for this floatie and anchored to the clicked bar item,
           // with the toolbar wrapped as the component being edited. If the sender is not a
           // ToolStripItem, null is passed as the anchor.
           this.designer.DesignerClient.ShowFloatieForm(this.floatie, sender as ToolStripItem, new FloatieTarget((Component) this.toolBar));
	}
	#endregion  //Methods
}

/*
 * Provides the design-time popup floatie for a RibbonBottomToolBar, through which items of many
 * types are added to that toolbar's Items collection. CreateFloatie builds the popup: an actions
 * drop-down with one menu entry per item type, plus a button that opens a settings form. Each
 * entry's click handler builds a new item and passes it to AddItem, which wraps the add in a
 * designer transaction and brackets it with change notifications on the Items property. Attach
 * looks up that property, so it must run before any item is added; the designer, floatie and
 * actionsButton fields are inherited and shared with the base class.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

/// <summary>
/// Floatie bound to a single bottom toolbar, which is fixed for the object's life.
/// </summary>
class RibbonBottomToolBarFloatie : RibbonFloatieBase
{
	private RibbonBottomToolBar _owner;
	/// <summary>
	/// Descriptor of the owner's Items property; stays null until Attach runs, and AddItem passes
	/// it to both change notifications.
	/// </summary>
	private System.ComponentModel.PropertyDescriptor _itemsProp;

	/// <summary>
	/// Besides storing the owner, turns off hit testing on the owner's ribbon element.
	/// </summary>
	internal RibbonBottomToolBarFloatie(RibbonBottomToolBar owner)
	{
		_owner = owner;
		((C1.Framework.Element)_owner.XRibbonElement).HitTestable = false;
	}

	/// <summary>
	/// Exposes the owner's ribbon element, cast to the framework element type the base class
	/// expects.
	/// </summary>
	internal override C1.Framework.Element RibbonElement
	{
		get
		{
			return (C1.Framework.Element)_owner.XRibbonElement;
		}
	}

	/// <summary>
	/// Cut, paste and delete are all disabled for this floatie by returning false from each check.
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
	/// All five conditions must hold: a top bar glyph exists, the owner is not disposed, the glyph
	/// is showing this owner, the designer holds the owner as an original item, and the cursor is
	/// over the glyph. The null test comes first, so the later checks never touch a null glyph.
	/// </summary>
	internal override bool CanShowFloatie()
	{
		RibbonBottomToolBarGlyph glyph = designer.TopBarGlyph;
		return glyph != null && _owner.IsDisposed == false && glyph.DisplayedBottomToolBar == _owner &&
			designer.ContainsOriginalItem(_owner) && designer.IsCursorOverGlyph(glyph);
	}

	/// <summary>
	/// Places the floatie just below the toolbar handle. If the handle bounds are at (10, 20) with
	/// height 16, the point is (10, 36) in design-surface coordinates, which is then converted to
	/// screen coordinates.
	/// </summary>
	internal override System.Drawing.Point GetFloatieLocation()
	{
		Rectangle r = designer.GetBottomToolBarHandleBounds(_owner, false);
		return designer.DesignSurface.PointToScreen(new Point(r.X, r.Y + r.Height));
	}

	/// <summary>
	/// Builds the popup and fills the actions drop-down in the order the entries are added here;
	/// the settings button goes on the floatie bar itself, not in the drop-down.
	/// </summary>
	internal override void CreateFloatie()
	{
		floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
		floatie.HelpVisibleChanged += new EventHandler(OnHelpVisibleChanged);

		// Runs before the entries are added, since every entry goes into actionsButton.DropDown.
		CreateActionsButton();

		ToolStripMenuItem mic = new ToolStripMenuItem();
		mic.Image = ImageUtil.RibbonButton;
		mic.Click += new EventHandler(mic_Click);
		mic.Text = DesignStrings.MiscStrings.AddButton;
		actionsButton.DropDown.Items.Add(mic);

		ToolStripMenuItem mic1 = new ToolStripMenuItem();
		mic1.Image = ImageUtil.RibbonCheckBox;
		mic1.Click += new EventHandler(mic1_Click);
		mic1.Text = DesignStrings.MiscStrings.AddCheckBox;
		actionsButton.DropDown.Items.Add(mic1);

		ToolStripMenuItem mic2 = new ToolStripMenuItem();
		mic2.Image = ImageUtil.RibbonRadioButton;
		mic2.Click += new EventHandler(mic2_Click);
		mic2.Text = DesignStrings.MiscStrings.AddRadioButton;
		actionsButton.DropDown.Items.Add(mic2);

		ToolStripMenuItem mic3 = new ToolStripMenuItem();
		mic3.Image = ImageUtil.RibbonColorPicker;
		mic3.Click += new EventHandler(mic3_Click);
		mic3.Text = DesignStrings.MiscStrings.AddColorPicker;
		actionsButton.DropDown.Items.Add(mic3);

		ToolStripMenuItem mic4 = new ToolStripMenuItem();
		mic4.Image = ImageUtil.RibbonComboBox;
		mic4.Click += new EventHandler(mic4_Click);
		mic4.Text = DesignStrings.MiscStrings.AddComboBox;
		actionsButton.DropDown.Items.Add(mic4);

		ToolStripMenuItem mic5 = new ToolStripMenuItem();
		mic5.Image = ImageUtil.RibbonDatePicker;
		mic5.Click += new EventHandler(mic5_Click);
		mic5.Text = DesignStrings.MiscStrings.AddDatePicker;
		actionsButton.DropDown.Items.Add(mic5);

		ToolStripMenuItem mic6 = new ToolStripMenuItem();
		// The font combo box entry reuses the combo box image.
		mic6.Image = ImageUtil.RibbonComboBox;
		mic6.Click += new EventHandler(mic6_Click);
		mic6.Text = DesignStrings.MiscStrings.AddFontComboBox;
		actionsButton.DropDown.Items.Add(mic6);

		ToolStripMenuItem mic7 = new ToolStripMenuItem();
		mic7.Image = ImageUtil.RibbonGallery;
		mic7.Click += new EventHandler(mic7_Click);
		mic7.Text = DesignStrings.MiscStrings.AddGallery;
		actionsButton.DropDown.Items.Add(mic7);

		ToolStripMenuItem mic8 = new ToolStripMenuItem();
		mic8.Image = ImageUtil.RibbonLabel;
		mic8.Click += new EventHandler(mic8_Click);
		mic8.Text = DesignStrings.MiscStrings.AddLabel;
		actionsButton.DropDown.Items.Add(mic8);

		ToolStripMenuItem mic9 = new ToolStripMenuItem();
		mic9.Image = ImageUtil.RibbonMenu;
		mic9.Click += new EventHandler(mic9_Click);
		mic9.Text = DesignStrings.MiscStrings.AddMenu;
		actionsButton.DropDown.Items.Add(mic9);

		ToolStripMenuItem mia0 = new ToolStripMenuItem();
		mia0.Image = ImageUtil.RibbonNumericBox;
		mia0.Click += new EventHandler(mia0_Click);
		mia0.Text = DesignStrings.MiscStrings.AddNumericBox;
		actionsButton.DropDown.Items.Add(mia0);

		ToolStripMenuItem mia1 = new ToolStripMenuItem();
		mia1.Image = ImageUtil.RibbonProgressBar;
		mia1.Click += new EventHandler(mia1_Click);
		mia1.Text = DesignStrings.MiscStrings.AddProgressBar;
		actionsButton.DropDown.Items.Add(mia1);

		ToolStripMenuItem mia2 = new ToolStripMenuItem();
		mia2.Image = ImageUtil.RibbonSeparator;
		mia2.Click += new EventHandler(mia2_Click);
		mia2.Text = DesignStrings.MiscStrings.AddSeparator;
		actionsButton.DropDown.Items.Add(mia2);

		ToolStripMenuItem mia3 = new ToolStripMenuItem();
		mia3.Image = ImageUtil.RibbonSplitButton;
		mia3.Click += new EventHandler(mia3_Click);
		mia3.Text = DesignStrings.MiscStrings.AddSplitButton;
		actionsButton.DropDown.Items.Add(mia3);

		ToolStripMenuItem mia4 = new ToolStripMenuItem();
		mia4.Image = ImageUtil.RibbonTextBox;
		mia4.Click += new EventHandler(mia4_Click);
		mia4.Text = DesignStrings.MiscStrings.AddTextBox;
		actionsButton.DropDown.Items.Add(mia4);

		ToolStripMenuItem mia5 = new ToolStripMenuItem();
		mia5.Image = ImageUtil.RibbonTimePicker;
		mia5.Click += new EventHandler(mia5_Click);
		mia5.Text = DesignStrings.MiscStrings.AddTimePicker;
		actionsButton.DropDown.Items.Add(mia5);

		ToolStripMenuItem mia6 = new ToolStripMenuItem();
		mia6.Image = ImageUtil.RibbonToggleButton;
		mia6.Click += new EventHandler(mia6_Click);
		mia6.Text = DesignStrings.MiscStrings.AddToggleButton;
		actionsButton.DropDown.Items.Add(mia6);

		ToolStripMenuItem mia7 = new ToolStripMenuItem();
		mia7.Image = ImageUtil.RibbonTrackBar;
		mia7.Click += new EventHandler(mia7_Click);
		mia7.Text = DesignStrings.MiscStrings.AddTrackBar;
		actionsButton.DropDown.Items.Add(mia7);

		// Unlike the other entries, the control host handler opens a dialog before any item is
		// created.
		ToolStripMenuItem mia8 = new ToolStripMenuItem();
		mia8.Image = ImageUtil.RibbonControlHost;
		mia8.Click += new EventHandler(mia8_Click);
		mia8.Text = DesignStrings.MiscStrings.AddControlHost;
		actionsButton.DropDown.Items.Add(mia8);

		// Settings button, shown with a tooltip and no text.
		ToolStripButton miss = new ToolStripButton();
		miss.Image = ImageUtil.FloatieMisc;
		miss.Click += new EventHandler(miss_Click);
		miss.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
		floatie.Items.Add(miss);
	}

	/// <summary>
	/// After the base attach, caches the owner's Items descriptor for AddItem.
	/// </summary>
	internal override void Attach(RibbonDesignSupport support)
	{
		base.Attach(support);
		_itemsProp = designer.FindProperty(_owner, "Items");
	}

	/// <summary>
	/// Adds one new item as an undoable step named by descr. If the designer refuses the change,
	/// the item is disposed and the transaction cancelled, so neither the collection nor the
	/// transaction is changed; otherwise the selection is cleared after the commit.
	/// </summary>
	private void AddItem(RibbonItem item, string descr)
	{
		System.ComponentModel.Design.DesignerTransaction trans = designer.DesignerHost.CreateTransaction(descr);

		// Initialization runs against the owner's collection before the change check, so a refused
		// item has already been initialized by the time it is disposed.
		item.InitializeNew(_owner.Items);
		if (!designer.TryNotifyChanging(_owner, _itemsProp))
		{
			item.Dispose();
			trans.Cancel();
			return;
		}
		// The add sits between the changing and changed notifications, so the designer sees the
		// Items state both before and after the item appears.
		_owner.Items.Add(item);
		designer.NotifyChanged(_owner, _itemsProp);
		trans.Commit();
		designer.ClearSelection();
	}

	/// <summary>
	/// Every handler from here through mia7_Click creates a new item of one type and passes it to
	/// AddItem, using that type's menu text as the transaction description.
	/// </summary>
	private void mic_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
	}
	private void mic1_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
	}
	private void mic2_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonRadioButton(), DesignStrings.MiscStrings.AddRadioButton);
	}
	private void mic3_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
	}
	private void mic4_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
	}
	private void mic5_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
	}
	private void mic6_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
	}
	private void mic7_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
	}
	private void mic8_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
	}
	private void mic9_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
	}
	private void mia0_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
	}
	private void mia1_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
	}
	private void mia2_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
	}
	private void mia3_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
	}
	private void mia4_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
	}
	private void mia5_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
	}
	private void mia6_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
	}
	private void mia7_Click(object sender, EventArgs e)
	{
		AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
	}
	/// <summary>
	/// Lets the user choose a hosted control type in a dialog; no item is added unless the dialog
	/// returns OK.
	/// </summary>
	private void mia8_Click(object sender, EventArgs e)
	{
		C1.Win.Ribbon.Design.ControlHostForm frm = new C1.Win.Ribbon.Design.ControlHostForm(designer.DesignerHost, true);
		RibbonItem item = null;

		if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			item = (RibbonItem)frm.ConstructorInfo.Invoke(new object[0]);

		// The form is disposed on every path, before any item is added.
		frm.Dispose();
		if (item != null)
			AddItem(item, DesignStrings.MiscStrings.AddControlHost);
	}

	/// <summary>
	/// Opens the settings form for the owner, anchored to the clicked button; sender is passed as a
	/// ToolStripItem, or null if it is some other type.
	/// </summary>
	private void miss_Click(object sender, EventArgs e)
	{
		designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, 
			new FloatieTarget(_owner));
	}
}

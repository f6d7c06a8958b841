/*
 * Supplies the design-time floatie for a ribbon top toolbar. It is a popup placed under the
 * toolbar's glyph, with an actions drop-down that adds new ribbon items to the toolbar's Items
 * collection and a button that opens a misc settings form. CreateFloatie builds the popup and its
 * menu. InitFloatie receives the ServiceHolder and caches the Items property descriptor that
 * AddItem later uses for change notifications. Each add command constructs one item and passes it
 * to AddItem, which wraps the insertion in a designer transaction and then resets the glyphs.
 * Copy, paste and delete are all refused for the toolbar itself.
 */
using System;
using System.Windows.Forms;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Floatie owner bound to one RibbonTopToolBar for its whole lifetime, using the base class's
	/// service holder (_sh), popup (_floatie) and actions button (_actionsButton).
	/// </summary>
	internal class TopToolBarFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The toolbar whose Items collection receives every added item; set once in the
		/// constructor.
		/// </summary>
		RibbonTopToolBar _topToolBar;
		/// <summary>
		/// Descriptor of the toolbar's "Items" property, null until InitFloatie runs; AddItem
		/// passes it to Changing and Changed, so adding before initialization would send a null
		/// descriptor.
		/// </summary>
		PropertyDescriptor _pd;

		/// <summary>
		/// The toolbar's element is marked not hit-testable as soon as this owner is created.
		/// </summary>
		internal TopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
		{
			_topToolBar = topToolBar;
			_topToolBar.XRibbonElement.HitTestable = false;
		}

		/// <summary>
		/// Exposes the toolbar's ribbon element as the element this floatie belongs to.
		/// </summary>
		internal override C1.Framework.Element Element
		{
			get { return _topToolBar.XRibbonElement; }
		}

		/// <summary>
		/// The toolbar element can't be copied, pasted or deleted through the floatie; all three
		/// checks return false unconditionally.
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
		/// True only when a toolbar glyph exists, the toolbar is not disposed, the glyph currently
		/// tracks this toolbar, the toolbar is selected and the cursor is inside the glyph. The
		/// null test comes first, so glyph.Current is never read on a null glyph.
		/// </summary>
		internal override bool IsCursorInsideElement()
		{
			TopToolBarGlyph glyph = _sh.TopToolBarGlyph;
			return glyph != null && !_topToolBar.IsDisposed &&
				glyph.Current == _topToolBar && _sh.IsSelected(_topToolBar) && _sh.IsCursorInGlyph(glyph);
		}

		/// <summary>
		/// Places the floatie at the bottom-left corner of the glyph rectangle, converted from view
		/// to screen coordinates; a rect at (10, 5) with height 20 gives view point (10, 25) before
		/// conversion.
		/// </summary>
		internal override Point GetFloatiePosition()
		{
			Rectangle rect = _sh.GetTopToolBarGlyphRect(_topToolBar, false);
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
		}

		internal override void CreateFloatie()
		{
			// CreateActionsButton must run before any menu entries are added, because every entry
			// below goes into _actionsButton.DropDown.
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);
			CreateActionsButton();

			// Each add entry follows the same pattern: an image, a click handler that creates one
			// item type, and the localized text that also serves as the transaction description.
			ToolStripMenuItem addButtonMenuItem = new ToolStripMenuItem();
			addButtonMenuItem.Image = ImageUtil.RibbonButton;
			addButtonMenuItem.Click += new EventHandler(addButtonMenuItem_Click);
			addButtonMenuItem.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(addButtonMenuItem);

			ToolStripMenuItem addCheckBoxMenuItem = new ToolStripMenuItem();
			addCheckBoxMenuItem.Image = ImageUtil.RibbonCheckBox;
			addCheckBoxMenuItem.Click += new EventHandler(addCheckBoxMenuItem_Click);
			addCheckBoxMenuItem.Text = DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(addCheckBoxMenuItem);

			ToolStripMenuItem addColorPickerMenuItem = new ToolStripMenuItem();
			addColorPickerMenuItem.Image = ImageUtil.RibbonColorPicker;
			addColorPickerMenuItem.Click += new EventHandler(addColorPickerMenuItem_Click);
			addColorPickerMenuItem.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(addColorPickerMenuItem);

			ToolStripMenuItem addComboBoxMenuItem = new ToolStripMenuItem();
			addComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addComboBoxMenuItem.Click += new EventHandler(addComboBoxMenuItem_Click);
			addComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(addComboBoxMenuItem);

			ToolStripMenuItem addDatePickerMenuItem = new ToolStripMenuItem();
			addDatePickerMenuItem.Image = ImageUtil.RibbonDatePicker;
			addDatePickerMenuItem.Click += new EventHandler(addDatePickerMenuItem_Click);
			addDatePickerMenuItem.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(addDatePickerMenuItem);

			// The font combo box entry reuses the plain combo box image.
			ToolStripMenuItem addFontComboBoxMenuItem = new ToolStripMenuItem();
			addFontComboBoxMenuItem.Image = ImageUtil.RibbonComboBox;
			addFontComboBoxMenuItem.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			addFontComboBoxMenuItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(addFontComboBoxMenuItem);

			ToolStripMenuItem addGalleryMenuItem = new ToolStripMenuItem();
			addGalleryMenuItem.Image = ImageUtil.RibbonGallery;
			addGalleryMenuItem.Click += new EventHandler(addGalleryMenuItem_Click);
			addGalleryMenuItem.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(addGalleryMenuItem);

			ToolStripMenuItem addLabelMenuItem = new ToolStripMenuItem();
			addLabelMenuItem.Image = ImageUtil.RibbonLabel;
			addLabelMenuItem.Click += new EventHandler(addLabelMenuItem_Click);
			addLabelMenuItem.Text = DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(addLabelMenuItem);

			ToolStripMenuItem addMenuMenuItem = new ToolStripMenuItem();
			addMenuMenuItem.Image = ImageUtil.RibbonMenu;
			addMenuMenuItem.Click += new EventHandler(addMenuMenuItem_Click);
			addMenuMenuItem.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(addMenuMenuItem);

			ToolStripMenuItem addNumericBoxMenuItem = new ToolStripMenuItem();
			addNumericBoxMenuItem.Image = ImageUtil.RibbonNumericBox;
			addNumericBoxMenuItem.Click += new EventHandler(addNumericBoxMenuItem_Click);
			addNumericBoxMenuItem.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(addNumericBoxMenuItem);

			ToolStripMenuItem addProgressBarMenuItem = new ToolStripMenuItem();
			addProgressBarMenuItem.Image = ImageUtil.RibbonProgressBar;
			addProgressBarMenuItem.Click += new EventHandler(addProgressBarMenuItem_Click);
			addProgressBarMenuItem.Text = DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(addProgressBarMenuItem);

			ToolStripMenuItem addSeparatorMenuItem = new ToolStripMenuItem();
			addSeparatorMenuItem.Image = ImageUtil.RibbonSeparator;
			addSeparatorMenuItem.Click += new EventHandler(addSeparatorMenuItem_Click);
			addSeparatorMenuItem.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(addSeparatorMenuItem);

			ToolStripMenuItem addSplitButtonMenuItem = new ToolStripMenuItem();
			addSplitButtonMenuItem.Image = ImageUtil.RibbonSplitButton;
			addSplitButtonMenuItem.Click += new EventHandler(addSplitButtonMenuItem_Click);
			addSplitButtonMenuItem.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(addSplitButtonMenuItem);

			ToolStripMenuItem addTextBoxMenuItem = new ToolStripMenuItem();
			addTextBoxMenuItem.Image = ImageUtil.RibbonTextBox;
			addTextBoxMenuItem.Click += new EventHandler(addTextBoxMenuItem_Click);
			addTextBoxMenuItem.Text = DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(addTextBoxMenuItem);

			ToolStripMenuItem addTimePickerMenuItem = new ToolStripMenuItem();
			addTimePickerMenuItem.Image = ImageUtil.RibbonTimePicker;
			addTimePickerMenuItem.Click += new EventHandler(addTimePickerMenuItem_Click);
			addTimePickerMenuItem.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(addTimePickerMenuItem);

			ToolStripMenuItem addToggleButtonMenuItem = new ToolStripMenuItem();
			addToggleButtonMenuItem.Image = ImageUtil.RibbonToggleButton;
			addToggleButtonMenuItem.Click += new EventHandler(addToggleButtonMenuItem_Click);
			addToggleButtonMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(addToggleButtonMenuItem);

			ToolStripMenuItem addTrackBarMenuItem = new ToolStripMenuItem();
			addTrackBarMenuItem.Image = ImageUtil.RibbonTrackBar;
			addTrackBarMenuItem.Click += new EventHandler(addTrackBarMenuItem_Click);
			addTrackBarMenuItem.Text = DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(addTrackBarMenuItem);

			// Unlike the other entries, the control host entry asks the user in a dialog which
			// control type to host before any item is created.
			ToolStripMenuItem addControlHostMenuItem = new ToolStripMenuItem();
			addControlHostMenuItem.Image = ImageUtil.RibbonControlHost;
			addControlHostMenuItem.Click += new EventHandler(addControlHostMenuItem_Click);
			addControlHostMenuItem.Text = DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(addControlHostMenuItem);

			// The misc settings button goes on the floatie's own strip rather than into the
			// actions drop-down.
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(OnMiscButtonClick);
			miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);

			// Looked up here because the service holder becomes available only through
			// InitFloatie.
			_pd = _sh.GetDescriptor(_topToolBar, "Items");
		}

		/// <summary>
		/// Adds one new item to the toolbar as a single undoable designer transaction. The
		/// transaction is opened before the item is initialized against the collection. If the
		/// change service refuses the change, the item is disposed and the transaction canceled, so
		/// the toolbar is left untouched. Otherwise the item is added, the change is reported, the
		/// transaction committed, and the glyphs are reset.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
			DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
			// The item is initialized against the toolbar's collection before the change check and
			// before it is added to that collection.
			item.InitializeNew(_topToolBar.Items);
			if (!_sh.Changing(_topToolBar, _pd))
			{
				item.Dispose();
				transaction.Cancel();
				return;
			}
			_topToolBar.Items.Add(item);
			_sh.Changed(_topToolBar, _pd);
			transaction.Commit();
			_sh.ResetGlyphs();
		}

		/// <summary>
		/// Each handler creates a fresh item on every click, so repeated clicks add separate items.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
		}

		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			// The second constructor argument is passed as true; the dialog supplies the
			// constructor of the chosen type.
			ControlHostForm dlg = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			// The item is built only on OK, using the selected parameterless constructor. On any
			// other result item stays null and nothing is added.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				item = (RibbonItem)dlg.ConstructorInfo.Invoke(new object[] { });
			}
			// The dialog is disposed whatever the result, before AddItem opens its transaction.
			dlg.Dispose();
			if (item != null)
			{
				AddItem(item, DesignStrings.MiscStrings.AddControlHost);
			}
		}

		/// <summary>
		/// Opens a MiscsFloatieForm for this toolbar through the ribbon designer, passing the popup
		/// and the clicked button (null if the sender is not a ToolStripItem).
		/// </summary>
		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, 
				new MiscsFloatieForm(_topToolBar));
		}
	}
}

/*
 * Provides a design-time floating popup for a ribbon toolbar, with a drop-down of item kinds to
 * add to the toolbar's Items collection and a button that opens a settings editor. CanActivate
 * decides whether the popup may appear, and GetDropDownLocation places the drop-down under the
 * toolbar's action-list glyph. BuildDropDownItems connects each menu entry to a handler. Each
 * handler builds one new ribbon item and passes it to AddItem, which makes the change inside a
 * designer transaction with change notifications. AddItem relies on the Items descriptor that
 * Initialize caches.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;
using MiscStrings = C1.Win.C1Ribbon.Localization.Strings.MiscStrings;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonToolBarItemsPopup : FloatieDesigner
	{
		private RibbonToolBar _rtb;
		/// <summary>
		/// Descriptor of the toolbar's Items property, cached by Initialize and passed to the
		/// changing and changed notifications so the designer knows which member was edited.
		/// </summary>
		private PropertyDescriptor _items;

		internal RibbonToolBarItemsPopup(RibbonToolBar obj)
			: base(obj)
		{
			_rtb = obj;
			// The toolbar's ribbon element is marked as not hit-testable from the moment this
			// popup is constructed.
			_rtb.XRibbonElement.HitTestable = false;
		}

		/// <summary>
		/// Returns false when no action-list glyph exists. Otherwise it is true only when the glyph
		/// belongs to this toolbar, the toolbar is not generating items, the toolbar sits in a C1
		/// container, and the glyph is visible.
		/// </summary>
		internal override bool CanActivate()
		{
			GlyphBehavior actionList = DesignerHelper.GetActionList();
			if (actionList == null)
				return false;
			return
				actionList.Control == _rtb &&
				!_rtb._isGeneratingItems &&
				DesignerHelper.IsC1Container(_rtb) &&
				DesignerHelper.GetVisible(actionList);
		}

		internal override Point GetDropDownLocation()
		{
			// The glyph bounds come in context-control coordinates. The bottom-left corner is
			// converted to screen coordinates, so a glyph at (100, 20) with height 16 gives the
			// client point (100, 36).
			Rectangle r = DesignerHelper.GetActionListGlyphBounds(_rtb, false);
			Control parent = DesignerHelper.GetContextControl();
			return parent.PointToScreen(new Point(r.X, r.Y + r.Height));
		}

		internal override void BuildDropDownItems()
		{
			// The popup is created and its help-visibility event hooked before CreateToolStrip
			// runs; the entries below are then appended to _dropDownButton's drop-down, starting
			// with a separator.
			_popup = new PopupFloatie(this);
			_popup.HelpVisibleChanged += new EventHandler(popup_HelpVisibleChanged);
			CreateToolStrip(false);

			//add toolstrip items.
			_dropDownButton.DropDown.Items.Add(new ToolStripSeparator());
			//buttons
			ToolStripMenuItem button = new ToolStripMenuItem();
			button.Image = ButtonImages.GetButton();
			button.Click += new EventHandler(OnAddItemButton);
			button.Text = MiscStrings.AddButton;
			_dropDownButton.DropDown.Items.Add(button);

			ToolStripMenuItem checkbox = new ToolStripMenuItem();
			checkbox.Image = ButtonImages.GetCheckBox();
			checkbox.Click += new EventHandler(OnAddItemCheckBox);
			checkbox.Text = MiscStrings.AddCheckBox;
			_dropDownButton.DropDown.Items.Add(checkbox);

			ToolStripMenuItem colorPicker = new ToolStripMenuItem();
			colorPicker.Image = ButtonImages.GetColorPicker();
			colorPicker.Click += new EventHandler(OnAddColorPicker);
			colorPicker.Text = MiscStrings.AddColorPicker;
			_dropDownButton.DropDown.Items.Add(colorPicker);

			ToolStripMenuItem comboBox = new ToolStripMenuItem();
			comboBox.Image = ButtonImages.GetComboBox();
			comboBox.Click += new EventHandler(OnAddItemComboBox);
			comboBox.Text = MiscStrings.AddComboBox;
			_dropDownButton.DropDown.Items.Add(comboBox);

			ToolStripMenuItem datePicker = new ToolStripMenuItem();
			datePicker.Image = ButtonImages.GetDatePicker();
			datePicker.Click += new EventHandler(OnAddItemDatePicker);
			datePicker.Text = MiscStrings.AddDatePicker;
			_dropDownButton.DropDown.Items.Add(datePicker);
			//fontcomboxx
			ToolStripMenuItem fontComboBox = new ToolStripMenuItem();
			// The font combo box entry reuses the plain combo box image.
			fontComboBox.Image = ButtonImages.GetComboBox();
			fontComboBox.Click += new EventHandler(OnAddFontComboBox);
			fontComboBox.Text = MiscStrings.AddFontComboBox;
			_dropDownButton.DropDown.Items.Add(fontComboBox);
			//gallery
			ToolStripMenuItem gallery = new ToolStripMenuItem();
			gallery.Image = ButtonImages.GetGallery();
			gallery.Click += new EventHandler(OnAddItemGallery);
			gallery.Text = MiscStrings.AddGallery;
			_dropDownButton.DropDown.Items.Add(gallery);
			//label
			ToolStripMenuItem label = new ToolStripMenuItem();
			label.Image = ButtonImages.GetLabel();
			label.Click += new EventHandler(OnAddItemLabel);
			label.Text = MiscStrings.AddLabel;
			_dropDownButton.DropDown.Items.Add(label);
			//menu
			ToolStripMenuItem menu = new ToolStripMenuItem();
			menu.Image = ButtonImages.GetMenu();
			menu.Click += new EventHandler(OnAddItemMenu);
			menu.Text = MiscStrings.AddMenu;
			_dropDownButton.DropDown.Items.Add(menu);
			//numericbox
			ToolStripMenuItem numericBox = new ToolStripMenuItem();
			numericBox.Image = ButtonImages.GetNumericBox();
			numericBox.Click += new EventHandler(OnAddItemNumericBox);
			numericBox.Text = MiscStrings.AddNumericBox;
			_dropDownButton.DropDown.Items.Add(numericBox);
			//progresbar
			ToolStripMenuItem progressBar = new ToolStripMenuItem();
			progressBar.Image = ButtonImages.GetProgressBar();
			progressBar.Click += new EventHandler(OnAddProgressBar);
			progressBar.Text = MiscStrings.AddProgressBar;
			_dropDownButton.DropDown.Items.Add(progressBar);
			//separator.
			ToolStripMenuItem separator = new ToolStripMenuItem();
			separator.Image = ButtonImages.GetSeparator();
			separator.Click += new EventHandler(OnAddSeparator);
			separator.Text = MiscStrings.AddSeparator;
			_dropDownButton.DropDown.Items.Add(separator);
			//split button.
			ToolStripMenuItem splitButton = new ToolStripMenuItem();
			splitButton.Image = ButtonImages.GetSplitButton();
			splitButton.Click += new EventHandler(OnAddSplitButton);
			splitButton.Text = MiscStrings.AddSplitButton;
			_dropDownButton.DropDown.Items.Add(splitButton);
			//textbox
			ToolStripMenuItem textbox = new ToolStripMenuItem();
			textbox.Image = ButtonImages.GetTextBox();
			textbox.Click += new EventHandler(OnAddTextBox);
			textbox.Text = MiscStrings.AddTextBox;
			_dropDownButton.DropDown.Items.Add(textbox);
			//timepicker
			ToolStripMenuItem timepicker = new ToolStripMenuItem();
			timepicker.Image = ButtonImages.GetTimePicker();
			timepicker.Click += new EventHandler(OnAddItemTimePicker);
			timepicker.Text = MiscStrings.AddTimePicker;
			_dropDownButton.DropDown.Items.Add(timepicker);
			//togglebutton
			ToolStripMenuItem toggleButton = new ToolStripMenuItem();
			toggleButton.Image = ButtonImages.GetToggleButton();
			toggleButton.Click += new EventHandler(OnAddItemToggleButton);
			toggleButton.Text = MiscStrings.AddToggleButton;
			_dropDownButton.DropDown.Items.Add(toggleButton);
			//trackbar
			ToolStripMenuItem trackBar = new ToolStripMenuItem();
			trackBar.Image = ButtonImages.GetTrackBar();
			trackBar.Click += new EventHandler(OnAddItemTrackBar);
			trackBar.Text = MiscStrings.AddTrackBar;
			_dropDownButton.DropDown.Items.Add(trackBar);
			//hostControl
			ToolStripMenuItem host = new ToolStripMenuItem();
			host.Image = ButtonImages.GetControlHost();
			host.Click += new EventHandler(OnAddHostButton);
			host.Text = MiscStrings.AddControlHost;
			_dropDownButton.DropDown.Items.Add(host);
			//properties button.
			ToolStripButton btnProperties = new ToolStripButton();
			btnProperties.Image = ButtonImages.GetProperties();
			btnProperties.Click += new EventHandler(OnPropertyButtonClick);
			btnProperties.ToolTipText = MiscStrings.MiscSettings;
			_popup.Items.Add(btnProperties);
		}

		internal override void Initialize(ComponentDesignContext context)
		{
			base.Initialize(context);
			// Cached here because AddItem passes it to every change notification.
			_items = DesignerHelper.Property(_rtb, "Items");
		}

		/// <summary>
		/// Adds one item as a single undoable designer step, named by the text argument, which is
		/// the same localized string the menu entry shows.
		/// </summary>
		private void AddItem(RibbonItem item, string text)
		{
			DesignerTransaction tx = DesignerHelper.GetService().CreateTransaction(text);
			// The item is initialized against the existing Items collection before the change
			// notification, so a refused change still has an initialized item to dispose.
			item.InitializeNew(_rtb.Items);
			// If the change is refused, the new item is disposed and the transaction cancelled, so
			// Items is left exactly as it was.
			if (!DesignerHelper.OnComponentChanging(_rtb, _items))
			{
				item.Dispose();
				tx.Cancel();
				return;
			}

			// The add happens between the changing and changed notifications, and the transaction
			// is committed only after both.
			_rtb.Items.Add(item);
			DesignerHelper.OnComponentChanged(_rtb, _items);
			tx.Commit();
			// Sync runs only on the success path, after the commit.
			DesignerHelper.Sync();
		}

		#region handlers
		/// <summary>
		/// Every handler from here to the trackbar creates a fresh item of one kind and reuses that
		/// kind's menu label as the transaction description.
		/// </summary>
		void OnAddItemButton(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), MiscStrings.AddButton);
		}

		void OnAddItemCheckBox(object sender, EventArgs e)
		{
			AddItem(new RibbonCheckBox(), MiscStrings.AddCheckBox);
		}

		void OnAddColorPicker(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
		}

		void OnAddItemComboBox(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
		}

		void OnAddItemDatePicker(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
		}

		void OnAddFontComboBox(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
		}

		void OnAddItemGallery(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), MiscStrings.AddGallery);
		}

		void OnAddItemLabel(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), MiscStrings.AddLabel);
		}

		void OnAddItemMenu(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), MiscStrings.AddMenu);
		}

		void OnAddItemNumericBox(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
		}

		void OnAddProgressBar(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), MiscStrings.AddProgressBar);
		}

		void OnAddSeparator(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
		}

		void OnAddSplitButton(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
		}

		void OnAddTextBox(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), MiscStrings.AddTextBox);
		}

		void OnAddItemTimePicker(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
		}

		void OnAddItemToggleButton(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
		}

		void OnAddItemTrackBar(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), MiscStrings.AddTrackBar);
		}

		void OnAddHostButton(object sender, EventArgs e)
		{
				// The dialog is opened with the designer service; the second argument is true
				// here.
				ControlHostDialog frm = new ControlHostDialog(DesignerHelper.GetService(), true);
				RibbonItem control = null;
				// The control factory runs only when the dialog returns OK. It is invoked with no
				// arguments, and its result is cast to RibbonItem.
				if (frm.ShowDialog() == DialogResult.OK)
					control = (RibbonItem)frm.ControlFactory().Invoke(new object[0]);

				// The dialog is disposed whether it was accepted or not; when no control was
				// produced, nothing is added.
				frm.Dispose();
				if (control != null)
					AddItem(control, MiscStrings.AddControlHost); 
		}

		void OnPropertyButtonClick(object sender, EventArgs e)
		{
			// Shows a MiscFloatieEditor for this toolbar through the popup manager, anchored to
			// the clicked item; the cast yields null if sender is not a ToolStripItem.
			DesignerHelper.GetPopupManager().Show(_popup, sender as ToolStripItem, new MiscFloatieEditor(_rtb));
		}
		#endregion
	}
}

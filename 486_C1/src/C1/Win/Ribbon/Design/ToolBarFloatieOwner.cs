/*
 * Builds and runs the design-time popup floatie for a ribbon toolbar. The popup holds an actions
 * dropdown, with clipboard commands and one add entry per ribbon item kind, plus a button that
 * opens a settings form. CreateFloatie builds the popup. InitFloatie stores the descriptor of the
 * toolbar's Items property, which every later add relies on. Each add click creates a new item and
 * passes it to AddItem, which wraps the insertion in a designer transaction with change
 * notifications and then resets the glyphs. IsCursorInsideElement and GetFloatiePosition tie the
 * floatie to the toolbar glyph's state and rectangle.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon.Localization.DesignStrings;

namespace C1.Win.Ribbon.Design
{
	internal class ToolBarFloatieOwner : ItemFloatieOwner
	{
		/// <summary>
		/// The toolbar being edited; the same object is also handed to the base owner.
		/// </summary>
		RibbonToolBar _toolBar;
		/// <summary>
		/// Descriptor of the toolbar's Items property, assigned in InitFloatie. It is passed to
		/// Changing and Changed so the designer records each addition.
		/// </summary>
		PropertyDescriptor _pd;

		internal ToolBarFloatieOwner(RibbonToolBar toolBar)
			: base(toolBar)
		{
			_toolBar = toolBar;
			// Hit testing on the toolbar's element is switched off as soon as an owner is created
			// for it.
			_toolBar.XRibbonElement.HitTestable = false;
		}

		internal override bool IsCursorInsideElement()
		{
			ToolBarGlyph glyph = _sh.ToolBarGlyph;
			// True only when all of these hold: the shared toolbar glyph exists, the toolbar is
			// not disposed, the glyph currently tracks this toolbar, the toolbar is selected, and
			// the cursor lies in the glyph. Short-circuit evaluation keeps a null glyph from being
			// dereferenced.
			return glyph != null && !_toolBar.IsDisposed && glyph.Current == _toolBar && _sh.IsSelected(_toolBar) && _sh.IsCursorInGlyph(glyph);
		}

		internal override Point GetFloatiePosition()
		{
			// The floatie is anchored at the bottom-left corner of the toolbar glyph's rectangle,
			// converted from view to screen coordinates. For example, a rectangle at (10, 20) with
			// height 16 gives the view point (10, 36).
			Rectangle rc = _sh.GetToolBarGlyphRect(_toolBar, false);
			return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			// Clipboard commands come first, followed by a separator that sets them apart from the
			// add entries below.
			AddClipboardCommands(false);
			_actionsButton.DropDown.Items.Add(new ToolStripSeparator());

			// Each add entry pairs an image, a click handler and a localized caption. The same
			// caption is reused as the transaction description in AddItem.
			ToolStripMenuItem miAdd = new ToolStripMenuItem();
			miAdd.Image = ImageUtil.RibbonButton;
			miAdd.Click += new EventHandler(addButtonMenuItem_Click);
			miAdd.Text = MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(miAdd);

			ToolStripMenuItem miAdd2 = new ToolStripMenuItem();
			miAdd2.Image = ImageUtil.RibbonCheckBox;
			miAdd2.Click += new EventHandler(addCheckBoxMenuItem_Click);
			miAdd2.Text = MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(miAdd2);

			ToolStripMenuItem miAdd3 = new ToolStripMenuItem();
			miAdd3.Image = ImageUtil.RibbonColorPicker;
			miAdd3.Click += new EventHandler(addColorPickerMenuItem_Click);
			miAdd3.Text = MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(miAdd3);

			ToolStripMenuItem miAdd4 = new ToolStripMenuItem();
			miAdd4.Image = ImageUtil.RibbonComboBox;
			miAdd4.Click += new EventHandler(addComboBoxMenuItem_Click);
			miAdd4.Text = MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(miAdd4);

			ToolStripMenuItem miAdd5 = new ToolStripMenuItem();
			miAdd5.Image = ImageUtil.RibbonDatePicker;
			miAdd5.Click += new EventHandler(addDatePickerMenuItem_Click);
			miAdd5.Text = MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(miAdd5);

			ToolStripMenuItem miAdd6 = new ToolStripMenuItem();
			// The font combo box entry shows the same image as the plain combo box entry.
			miAdd6.Image = ImageUtil.RibbonComboBox;
			miAdd6.Click += new EventHandler(addFontComboBoxMenuItem_Click);
			miAdd6.Text = MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(miAdd6);

			ToolStripMenuItem miAdd7 = new ToolStripMenuItem();
			miAdd7.Image = ImageUtil.RibbonGallery;
			miAdd7.Click += new EventHandler(addGalleryMenuItem_Click);
			miAdd7.Text = MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(miAdd7);

			ToolStripMenuItem miAdd8 = new ToolStripMenuItem();
			miAdd8.Image = ImageUtil.RibbonLabel;
			miAdd8.Click += new EventHandler(addLabelMenuItem_Click);
			miAdd8.Text = MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(miAdd8);

			ToolStripMenuItem miAdd9 = new ToolStripMenuItem();
			miAdd9.Image = ImageUtil.RibbonMenu;
			miAdd9.Click += new EventHandler(addMenuMenuItem_Click);
			miAdd9.Text = MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(miAdd9);

			ToolStripMenuItem miAdd10 = new ToolStripMenuItem();
			miAdd10.Image = ImageUtil.RibbonNumericBox;
			miAdd10.Click += new EventHandler(addNumericBoxMenuItem_Click);
			miAdd10.Text = MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(miAdd10);

			ToolStripMenuItem miAdd11 = new ToolStripMenuItem();
			miAdd11.Image = ImageUtil.RibbonProgressBar;
			miAdd11.Click += new EventHandler(addProgressBarMenuItem_Click);
			miAdd11.Text = MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(miAdd11);

			ToolStripMenuItem miAdd12 = new ToolStripMenuItem();
			miAdd12.Image = ImageUtil.RibbonSeparator;
			miAdd12.Click += new EventHandler(addSeparatorMenuItem_Click);
			miAdd12.Text = MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(miAdd12);

			ToolStripMenuItem miAdd13 = new ToolStripMenuItem();
			miAdd13.Image = ImageUtil.RibbonSplitButton;
			miAdd13.Click += new EventHandler(addSplitButtonMenuItem_Click);
			miAdd13.Text = MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(miAdd13);

			ToolStripMenuItem miAdd14 = new ToolStripMenuItem();
			miAdd14.Image = ImageUtil.RibbonTextBox;
			miAdd14.Click += new EventHandler(addTextBoxMenuItem_Click);
			miAdd14.Text = MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(miAdd14);

			ToolStripMenuItem miAdd15 = new ToolStripMenuItem();
			miAdd15.Image = ImageUtil.RibbonTimePicker;
			miAdd15.Click += new EventHandler(addTimePickerMenuItem_Click);
			miAdd15.Text = MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(miAdd15);

			ToolStripMenuItem miAdd16 = new ToolStripMenuItem();
			miAdd16.Image = ImageUtil.RibbonToggleButton;
			miAdd16.Click += new EventHandler(addToggleButtonMenuItem_Click);
			miAdd16.Text = MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(miAdd16);

			ToolStripMenuItem miAdd17 = new ToolStripMenuItem();
			miAdd17.Image = ImageUtil.RibbonTrackBar;
			miAdd17.Click += new EventHandler(addTrackBarMenuItem_Click);
			miAdd17.Text = MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(miAdd17);

			// Unlike the other entries, the control host entry asks for a type in a dialog before
			// anything is added.
			ToolStripMenuItem miAdd18 = new ToolStripMenuItem();
			miAdd18.Image = ImageUtil.RibbonControlHost;
			miAdd18.Click += new EventHandler(addControlHostMenuItem_Click);
			miAdd18.Text = MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(miAdd18);

			// The settings button goes straight onto the floatie strip rather than into the
			// actions dropdown.
			ToolStripButton tsbMisc = new ToolStripButton();
			tsbMisc.Image = ImageUtil.FloatieMisc;
			tsbMisc.Click += new EventHandler(OnMiscButtonClick);
			tsbMisc.ToolTipText = MiscStrings.MiscSettings;
			_floatie.Items.Add(tsbMisc);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			// Runs after the base initialization, which the later _sh calls depend on.
			_pd = _sh.GetDescriptor(_toolBar, "Items");
		}

		/// <summary>
		/// Adds one new item to the toolbar as a single designer transaction. The steps run in this
		/// order: open the transaction, initialize the item, ask permission to change, insert,
		/// notify, commit, and refresh the glyphs.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
			// The transaction is opened first so that the change notifications and the insertion
			// form one unit.
			DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(description);
			// The item is initialized against the current Items collection while it is not yet a
			// member of it.
			item.InitializeNew(_toolBar.Items);
			// If the change is refused, the new item is disposed and the transaction cancelled, so
			// the toolbar is left as it was.
			if (!_sh.Changing(_toolBar, _pd))
			{
				item.Dispose();
				dt.Cancel();
				return;
			}

			_toolBar.Items.Add(item);

			// The change notice follows the insertion and precedes the commit. The glyphs are
			// reset last so that they reflect the new item.
			_sh.Changed(_toolBar, _pd);
			dt.Commit();
			_sh.ResetGlyphs();
		}

		/// <summary>
		/// Each handler below creates a fresh item of one kind and passes the caption of its own
		/// menu entry.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonCheckBox(), MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonColorPicker(), MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonComboBox(), MiscStrings.AddComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonDatePicker(), MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonGallery(), MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonLabel(), MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonMenu(), MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonNumericBox(), MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonProgressBar(), MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSeparator(), MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonSplitButton(), MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTextBox(), MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTimePicker(), MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonToggleButton(), MiscStrings.AddToggleButton);
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonTrackBar(), MiscStrings.AddTrackBar);
		}

		private void addControlHostMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog picks the type to host.
			ControlHostForm form = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			// Only an OK result invokes the chosen constructor, with no arguments, and casts the
			// result to RibbonItem. On cancel the item stays null and nothing is added.
			if (form.ShowDialog() == DialogResult.OK) item = (RibbonItem)form.ConstructorInfo.Invoke(null);
			// The form is disposed whatever the dialog result was.
			form.Dispose();
			if (item != null)
			{
				AddItem(item, MiscStrings.AddControlHost);
			}
		}

		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			// A new settings form for this toolbar is created on every click. The ribbon designer
			// shows it relative to the clicked strip item.
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(_toolBar));
		}
	}
}

/*
 * Builds and drives the design-time popup toolbar for a ribbon's quick access toolbar (RibbonQat).
 * CreateFloatie fills an Actions dropdown with one menu item per item type and adds a Misc button.
 * Each menu click creates a fresh item and sends it through AddItem, which initializes it, inserts
 * it inside a designer transaction and then resets the glyphs. The Misc button opens a
 * QatFloatieForm for the same toolbar. Placement and cursor checks go through the inherited _sh
 * service holder and its QAT glyph, and copy, paste and delete are all switched off for the
 * toolbar itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

using C1.Util.Design.Floaties;
using C1.Util.Design.Glyphs.Ribbon;

namespace C1.Win.Ribbon.Design
{
	internal class QatFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The toolbar being edited; the placement checks and every add action work against this
		/// one instance.
		/// </summary>
		private RibbonQat _qat;

		internal QatFloatieOwner(RibbonQat qat) : base()
		{
			_qat = qat;
			// The toolbar's element is made non-hit-testable as soon as an owner is created, and
			// nothing in this class turns it back on.
			_qat.XRibbonElement.HitTestable = false;
		}

		/// <summary>
		/// Same element whose hit testing the constructor turned off.
		/// </summary>
		internal override C1.Framework.Element Element
		{
			get { return _qat.XRibbonElement; }
		}

		#region copy/paste/delete

		/// <summary>
		/// Copy, paste and delete all answer false unconditionally for the toolbar.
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

		#endregion

		#region placement/visibility

		/// <summary>
		/// Returns true only when a QAT glyph exists, the toolbar is not disposed, the glyph
		/// currently points at this toolbar, the toolbar is selected, and the cursor lies within
		/// the glyph.
		/// </summary>
		internal override bool IsCursorInsideElement()
		{
			QatGlyph glyph = _sh.QatGlyph;
			if (glyph == null) return false;
			// Any failed check returns false before the cursor test is reached, so a stale glyph
			// left on another toolbar never counts.
			if (_qat.IsDisposed || glyph.Current != _qat || !_sh.IsSelected(_qat)) return false;
			return _sh.IsCursorInGlyph(glyph);
		}

		/// <summary>
		/// Anchors the popup at the bottom-left corner of the QAT glyph rectangle. For example, a
		/// rect of (10, 4, 200, 22) gives the view point (10, 26), which is then converted to
		/// screen coordinates.
		/// </summary>
		internal override Point GetFloatiePosition()
		{
			Rectangle rect = _sh.GetQatGlyphRect(_qat, false);
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
		}

		#endregion

		/// <summary>
		/// The popup ends up with the Actions dropdown holding thirteen item types, followed by the
		/// Misc button. The menu order here differs from the order of the handlers below.
		/// </summary>
		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

			//^ add 'Actions' button
			CreateActionsButton();

			// Each entry pairs an image, a click handler and a localized caption. The handler
			// reuses that same caption as its transaction description.
			ToolStripMenuItem item = new ToolStripMenuItem();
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

            // The font combo box entry reuses the combo box image.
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
            item.Image = ImageUtil.RibbonTimePicker;
            item.Click += new EventHandler(addTimePickerMenuItem_Click);
            item.Text = Localization.DesignStrings.MiscStrings.AddTimePicker;
            _actionsButton.DropDown.Items.Add(item);

            item = new ToolStripMenuItem();
            item.Image = ImageUtil.RibbonToggleButton;
			item.Click += new EventHandler(addToggleButtonMenuItem_Click);
			item.Text = Localization.DesignStrings.MiscStrings.AddToggleButton;
            _actionsButton.DropDown.Items.Add(item);

            //^ add 'Misc' button
			ToolStripButton miscButton = new ToolStripButton();
			// The Misc button goes straight onto the floatie rather than into the Actions
			// dropdown, so it sits after it.
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += new EventHandler(OnMiscButtonClick);
			miscButton.ToolTipText = Localization.DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);
        }

		/// <summary>
		/// Adds nothing beyond the base initialization.
		/// </summary>
		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
		}

		#region Actions

		/// <summary>
		/// Opens a transaction named by description. It then gives the new item the target
		/// collection through InitializeNew before adding it to that collection, and commits.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
            DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(description);
			item.InitializeNew(_qat.Items);
			_qat.Items.Add(item);
			transaction.Commit();
			// Glyphs are reset after the commit so the designer's adorners reflect the toolbar's
			// new item list.
			_sh.ResetGlyphs();
		}

		#region add item

		/// <summary>
		/// Every add handler follows this pattern: it creates a new instance and passes the menu
		/// caption as the transaction description.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonButton(), Localization.DesignStrings.MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonCheckBox(), Localization.DesignStrings.MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonColorPicker(), Localization.DesignStrings.MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonComboBox(), Localization.DesignStrings.MiscStrings.AddComboBox);
		}

		private void addFontComboBoxMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonFontComboBox(), Localization.DesignStrings.MiscStrings.AddFontComboBox);
		}

        private void addDatePickerMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonDatePicker(), Localization.DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addGalleryMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonGallery(), Localization.DesignStrings.MiscStrings.AddGallery);
		}

		private void addMenuMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonMenu(), Localization.DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonNumericBox(), Localization.DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addSeparatorMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonSeparator(), Localization.DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonSplitButton(), Localization.DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTimePickerMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonTimePicker(), Localization.DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, System.EventArgs e)
		{
			AddItem(new RibbonToggleButton(), Localization.DesignStrings.MiscStrings.AddToggleButton);
		}

		#endregion

		#endregion

		#region miscitems -> open popup

		/// <summary>
		/// Shows a QatFloatieForm for this toolbar, anchored to the clicked item. If sender is not
		/// a ToolStripItem, the cast passes null.
		/// </summary>
		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new QatFloatieForm(_qat));
		}

		#endregion
	}
}

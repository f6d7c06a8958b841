/*
 * Provides the design-time floatie for one pane of a C1StatusBar; the _isRightPane flag picks the
 * pane area element, the glyph rectangle, the property name and the target item collection. Copy,
 * paste and delete are turned off for panes. The floatie is a single actions drop-down with one
 * entry per item type. Each entry's handler constructs a new item and passes it to AddItem, which
 * inserts it inside a designer transaction with change notifications. InitFloatie resolves the
 * property descriptor that AddItem relies on, so it must run before any item is added.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util;
using C1.Framework;
using C1.Win.Ribbon.Localization;
using C1.Util.Design.Floaties;

namespace C1.Win.Ribbon.Design
{
	internal class StatusBarPaneFloatieOwner : BaseFloatieOwner
	{
		private C1StatusBar _statusBar;
		/// <summary>
		/// Descriptor of the pane's items property. It is set in InitFloatie and used by AddItem
		/// for the Changing and Changed calls.
		/// </summary>
		private PropertyDescriptor _pd;
        /// <summary>
        /// Fixed at construction; it decides left versus right everywhere in this class.
        /// </summary>
        private bool _isRightPane;

		internal StatusBarPaneFloatieOwner(C1StatusBar statusBar, bool isRightPane)
		{
			_statusBar = statusBar;
            _isRightPane = isRightPane;
		}

		/// <summary>
		/// The pane area is read from the status bar's XStatusBar on every get, not cached.
		/// </summary>
		internal override C1.Framework.Element Element
		{
            get
            {
                XStatusBar xsb = _statusBar.XStatusBar;
                if (_isRightPane)
                {
                    return xsb.RightPaneArea;
                }
                else
                {
                    return xsb.LeftPaneArea;
                }
            }
        }
        /// <summary>
        /// All three checks return false, so a pane offers no copy, paste or delete.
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
        /// True only when a pane glyph exists, the status bar is not disposed, the glyph's current
        /// pane is on this owner's side, the cursor is within the glyph, and the status bar is
        /// among the selected components. With the cursor over the right pane's glyph, the
        /// left-pane owner therefore gets false.
        /// </summary>
        internal override bool IsCursorInsideElement()
		{
			bool ret = false;
			StatusBarPaneGlyph g = _sh.StatusBarPaneGlyph;
			// The && chain short-circuits, so g is null-checked before any member of it is read,
			// and the disposed status bar is rejected before the cursor test.
			if(g != null && !_statusBar.IsDisposed && g.CurrentExist && g.CurrentIsRightPane == _isRightPane && _sh.IsCursorInGlyph(g))
			{
				// A linear scan of the selection that stops at the first match.
				ICollection coll = _sh.SelectionService.GetSelectedComponents();
				foreach(IComponent comp in coll)
				{
					if(comp == _statusBar)
					{
						ret = true;
						break;
					}
				}
			}
			return ret;
		}
		
		internal override Point GetFloatiePosition()
		{
			// Places the floatie at the glyph's bottom-left corner. A rectangle at (10, 40) with
			// height 20 gives the client point (10, 60) before it is mapped to screen coordinates.
			Rectangle rect = _sh.GetStatusBarPaneGlyphRect(_isRightPane, false);
			return _sh.XView.PointToScreen(new Point(rect.X, rect.Y + rect.Height));
		}

		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
			// The menu entries below are added to _actionsButton's drop-down, so this call has to
			// come first.
			CreateActionsButton();
			
			// buttons
			ToolStripMenuItem rbi = new ToolStripMenuItem();
			rbi.Image = ImageUtil.RibbonButton;
			rbi.Click += addButtonMenuItem_Click;
			rbi.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(rbi);
			ToolStripMenuItem cp = new ToolStripMenuItem();
			cp.Image = ImageUtil.RibbonColorPicker;
			cp.Click += addColorPickerMenuItem_Click;
			cp.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(cp);
			ToolStripMenuItem combo = new ToolStripMenuItem();
			combo.Image = ImageUtil.RibbonComboBox;
			combo.Click += addComboBoxMenuItem_Click;
			combo.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(combo);
			ToolStripMenuItem datePicker = new ToolStripMenuItem();
			datePicker.Image = ImageUtil.RibbonDatePicker;
			datePicker.Click += addDatePickerMenuItem_Click;
			datePicker.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(datePicker);
			ToolStripMenuItem fontCombo = new ToolStripMenuItem();
			// The font combo entry reuses the combo box image.
			fontCombo.Image = ImageUtil.RibbonComboBox;
			fontCombo.Click += addFontComboBoxMenuItem_Click;
			fontCombo.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(fontCombo);
			ToolStripMenuItem rg = new ToolStripMenuItem();
			rg.Image = ImageUtil.RibbonGallery;
			rg.Click += addGalleryMenuItem_Click;
			rg.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(rg);
			ToolStripMenuItem rl = new ToolStripMenuItem();
			rl.Image = ImageUtil.RibbonLabel;
			rl.Click += addLabelMenuItem_Click;
			rl.Text = DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(rl);
			ToolStripMenuItem rm = new ToolStripMenuItem();
			rm.Image = ImageUtil.RibbonMenu;
			rm.Click += addMenuMenuItem_Click;
			rm.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(rm);
			ToolStripMenuItem numericBox = new ToolStripMenuItem();
			numericBox.Image = ImageUtil.RibbonNumericBox;
			numericBox.Click += addNumericBoxMenuItem_Click;
			numericBox.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(numericBox);
			ToolStripMenuItem progressBar = new ToolStripMenuItem();
			progressBar.Image = ImageUtil.RibbonProgressBar;
			progressBar.Click += addProgressBarMenuItem_Click;
			progressBar.Text = DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(progressBar);
			ToolStripMenuItem rs = new ToolStripMenuItem();
			rs.Image = ImageUtil.RibbonSeparator;
			rs.Click += addSeparatorMenuItem_Click;
			rs.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(rs);
			ToolStripMenuItem splitButton = new ToolStripMenuItem();
			splitButton.Image = ImageUtil.RibbonSplitButton;
			splitButton.Click += addSplitButtonMenuItem_Click;
			splitButton.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(splitButton);
			ToolStripMenuItem rtb = new ToolStripMenuItem();
			rtb.Image = ImageUtil.RibbonTextBox;
			rtb.Click += addTextBoxMenuItem_Click;
			rtb.Text = DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(rtb);
			ToolStripMenuItem timePicker = new ToolStripMenuItem();
			timePicker.Image = ImageUtil.RibbonTimePicker;
			timePicker.Click += addTimePickerMenuItem_Click;
			timePicker.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(timePicker);
			ToolStripMenuItem rtgb = new ToolStripMenuItem();
			rtgb.Image = ImageUtil.RibbonToggleButton;
			rtgb.Click += addToggleButtonMenuItem_Click;
			rtgb.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(rtgb);
			ToolStripMenuItem trackBar = new ToolStripMenuItem();
			trackBar.Image = ImageUtil.RibbonTrackBar;
			trackBar.Click += addTrackBarMenuItem_Click;
			trackBar.Text = DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(trackBar);
			// Unlike the other entries, this one first asks the user, through a dialog, which type
			// to create.
			ToolStripMenuItem controlHost = new ToolStripMenuItem();
			controlHost.Image = ImageUtil.RibbonControlHost;
			controlHost.Click += addControlHostMenuItem_Click;
			controlHost.Text = DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(controlHost);
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
            // The name must match the status bar's items property for the chosen side; the
            // descriptor is looked up by this string.
            string pdName = _isRightPane ? "RightPaneItems" : "LeftPaneItems";
            _pd = _sh.GetDescriptor(_statusBar, pdName);
		}

		/// <summary>
		/// Adds a new item to this pane's collection as one designer transaction.
		/// </summary>
		private void AddItem(RibbonItem item, string description)
		{
			DesignerTransaction tr = _sh.DesignerHost.CreateTransaction(description);
			RibbonItemCollection coll = _isRightPane ? _statusBar.RightPaneItems : _statusBar.LeftPaneItems;
			// The item is initialized against the target collection before it is added to it, and
			// before the change is allowed.
			item.InitializeNew(coll);
			// If Changing returns false, the new item is disposed and the transaction cancelled,
			// so nothing is added and nothing is left behind.
			if(!_sh.Changing(_statusBar, _pd))
			{
				item.Dispose();
				tr.Cancel();
				return;
			}
			// The add sits between Changing and Changed and is committed only after Changed is
			// raised.
			coll.Add(item);
			_sh.Changed(_statusBar, _pd);
			tr.Commit();
			// Glyphs are rebuilt after the commit so the designer includes the new item.
			_sh.ResetGlyphs();
			return;
		}

		/// <summary>
		/// Each handler creates a fresh item instance and uses its menu text as the transaction
		/// description.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AddItem(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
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
			ControlHostForm chf = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem ri = null;
			if(chf.ShowDialog() == DialogResult.OK)
			{
				// Calls the parameterless constructor the dialog chose. If the created object is
				// not a RibbonItem, the cast throws InvalidCastException.
				ri = (RibbonItem)chf.ConstructorInfo.Invoke(new object[0]);
			}
			// The dialog is disposed whether or not OK was chosen, and before the item is added.
			chf.Dispose();
			// When the dialog is cancelled, ri stays null and nothing is added.
			if(ri != null)
			{
				AddItem(ri, DesignStrings.MiscStrings.AddControlHost);
			}
		}
	}
}

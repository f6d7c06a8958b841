/*
 * Serves as the drop-down window of a combo box: an XView scroll view hosts a vertical ColumnPanel
 * of item elements. A ComboBoxItemFactory fills that panel each time the form opens, and the form
 * is then sized against the owner's width and the screen height. Keyboard navigation finds the
 * element marked hot, moves the hot state with synthetic mouse enter and leave calls, and writes
 * the new index back to the combo box's SelectedIndex. The combo box and the factory come either
 * from the one-argument constructor or from OnOwnerControlChanged, and Populate needs the factory
 * to exist.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.ComponentModel;
	using C1.Framework;
	using C1.Util.Localization;

	internal class C1ComboBoxItemsForm : DropDownForm
	{
		private C1ComboBox _comboBox;
		private readonly XView _scrollableControl;
		private Element _containerElement;
		/// <summary>
		/// Stays null until an owner combo box is known; Populate dereferences it.
		/// </summary>
		private ComboBoxItemFactory itemFactory;
		/// <summary>
		/// Leaves _comboBox and itemFactory unset until OnOwnerControlChanged supplies a
		/// C1ComboBox.
		/// </summary>
		public C1ComboBoxItemsForm()
		{
			InitializeComponent();

			_scrollableControl = new XView();
			_containerElement = new ColumnPanel(new Style());

			_scrollableControl.Element = _containerElement;
			_scrollableControl.ScrollBars = ScrollBars.Vertical;
			_scrollableControl.Dock = DockStyle.Fill;
			_scrollableControl.BorderStyle = BorderStyle.None;
			_scrollableControl.AutoSizeElement = AutoSizeElement.Width;
			this.BorderStyle = BorderStyle.None;

			_panelPane.Controls.Add(_scrollableControl);
		}
		internal bool HasItems
		{
			get { return _containerElement.Children.Count > 0; }
		}
		/// <summary>
		/// Returns null when index is not below the child count.
		/// </summary>
		internal string GetHtmlItemText(int index)
		{
			string text = null;
			if (_containerElement.Children.Count > index)
			{
				text = (_containerElement.Children[index] as ComboHtmlItem).Text;
			}
			return text;
		}
		internal System.Drawing.Image GetHtmlItemImage(int index)
		{
			System.Drawing.Image image = null;
			if (_containerElement.Children.Count > index)
			{
				image = (_containerElement.Children[index] as ComboHtmlItem).Image;
			}
			return image;
		}
		/// <summary>
		/// A null owner is ignored and any owner that is not a C1ComboBox throws, so the factory is
		/// rebuilt only for a real combo box, bound to the existing container element.
		/// </summary>
		internal override void OnOwnerControlChanged()
		{
			if (this.OwnerControl == null)
				return;
			if (!(this.OwnerControl is C1ComboBox))
				throw new ArgumentException();
			this._comboBox = (C1ComboBox)this.OwnerControl;
			this.itemFactory = new ComboBoxItemFactory(this._comboBox, this._containerElement);
		}
		public C1ComboBoxItemsForm(C1ComboBox comboBox)
		{
			InitializeComponent();

			_comboBox = comboBox;
			_scrollableControl = new XView();
			_containerElement = new ColumnPanel(new Style());

			_scrollableControl.Element = _containerElement;
			_scrollableControl.ScrollBars = ScrollBars.Vertical;
			_scrollableControl.Dock = DockStyle.Fill;
			_scrollableControl.BorderStyle = BorderStyle.None;
			_scrollableControl.AutoSizeElement = AutoSizeElement.Width;
			this.BorderStyle = BorderStyle.None;

			_panelPane.Controls.Add(_scrollableControl);

			itemFactory = new ComboBoxItemFactory(comboBox, _containerElement);
		}

		/// <summary>
		/// The pane fills the layout panel, so the layout panel's color shows only in the pane's
		/// margin. An empty color removes that margin, and any other color keeps a 1-pixel ring.
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return _layoutPanel.BackColor;
			}
			set
			{
				_layoutPanel.BackColor = value;
				if (value == Color.Empty)
				{
					_panelPane.Margin = new Padding(0);
				}
				else
				{
					_panelPane.Margin = new Padding(1);
				}
			}
		}
		public override bool ShouldApplyTheme
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Populate runs before the base open so items and form size are in place first.
		/// </summary>
		protected override void OnOpen(EventArgs e)
		{
			Populate();
			base.OnOpen(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			_panelPane.BackColor = this.BackColor;
		}

		/// <summary>
		/// Highlighting the current selection is deferred to the timer's first tick, with the 10 ms
		/// interval set in InitializeComponent.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				this.PrepareFormDisplay();
				this.timer1.Start();
			}
			base.OnVisibleChanged(e);
		}
		/// <summary>
		/// Base processing still runs first, but for Tab and Shift+Tab its result is replaced.
		/// Focus goes back to the combo box and the key is resent so focus moves on from it.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			bool handled = base.ProcessCmdKey(ref msg, keyData);
			if (keyData == Keys.Tab)
			{
				_comboBox.Focus();
				SendKeys.Send("{TAB}");
				return true;
			}
			if (keyData == (Keys.Shift | Keys.Tab))
			{
				_comboBox.Focus();
				SendKeys.Send("+{TAB}");
				return true;
			}
			return handled;
		}

		/// <summary>
		/// Down moves the highlight down and Up moves it up; in DropDownList style Right and Left
		/// do the same. Keys pressed with Alt skip this movement. In DropDownList style a key
		/// matched by GetItemByKeyCode also jumps to that item.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (ShouldDisplayDropDown(e.KeyCode, _comboBox.DropDownStyle, object.Equals(_comboBox.RightToLeft, RightToLeft.Yes)) && !e.Alt)
			{
				MoveDown();
			}
			if (ShouldRemoveDropDown(e.KeyCode, _comboBox.DropDownStyle, _comboBox.RightToLeft == RightToLeft.Yes) && !e.Alt)
			{
				MoveUp();
			}
			if (this._comboBox.DropDownStyle == DropDownStyle.DropDownList)
			{
				object value = this._comboBox.GetItemByKeyCode(e.KeyCode);
				if (value != null)
				{
					this._comboBox.SelectedItem = value;
					SelectItemIndex(this._comboBox.SelectedIndex, true);
				}
			}
		}

		private bool ShouldDisplayDropDown(Keys key, DropDownStyle state, bool isRtl)
		{
			if (key == Keys.Down)
			{
				return true;
			}

			if (state == DropDownStyle.DropDownList && key == Keys.Right)
			{
				return true;
			}

			return false;
		}

		private bool ShouldRemoveDropDown(Keys key, DropDownStyle state, bool isRtl)
		{
			if (key == Keys.Up)
			{
				return true;
			}

			if (state == DropDownStyle.DropDownList && key == Keys.Left)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Does nothing when no element is hot.
		/// </summary>
		private void ExecuteCurrentItem()
		{
			var item = FindHotItem();
			if (item >= 0)
			{
				_containerElement.Children[item].OnClick(new EventArgs());
			}
		}

		/// <summary>
		/// With item 2 of 5 hot, item 2 is unhighlighted, item 3 highlighted and SelectedIndex set
		/// to 3. With nothing hot, newIndex is 0, so the first item is selected and the -1
		/// unhighlight is a no-op. From the last item, newIndex equals the count and is rejected.
		/// </summary>
		private void MoveDown()
		{
			var item = FindHotItem();
			var newIndex = item + 1;

			if (CheckIndex(newIndex))
			{
				SelectItemIndex(item, false);
				SelectItemIndex(newIndex, true);
				_comboBox.SelectedIndex = newIndex;
			}
		}

		/// <summary>
		/// From index 0, or with nothing hot (newIndex -2), nothing moves.
		/// </summary>
		private void MoveUp()
		{
			var item = FindHotItem();
			var newIndex = item - 1;

			if (CheckIndex(newIndex))
			{
				SelectItemIndex(item, false);
				SelectItemIndex(newIndex, true);
				_comboBox.SelectedIndex = newIndex;
			}
		}

		/// <summary>
		/// Returns the first hot child's index, or -1 when none is hot.
		/// </summary>
		private int FindHotItem()
		{
			if (_containerElement.HasChildren)
			{
				for (Int32 i = 0; i < _containerElement.Children.Count; i++)
				{
					if (_containerElement.Children[i].IsHot)
					{
						return i;
					}
				}
			}
			return -1;
		}

		private bool CheckIndex(int itemIndex)
		{
			if (itemIndex < 0)
			{
				return false;
			}

			if (!_containerElement.HasChildren)
			{
				return false;
			}

			if (itemIndex >= _containerElement.Children.Count)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Highlighting is driven through mouse enter and leave on the element, and only a
		/// highlighted item is scrolled into view. Out-of-range indexes, including -1, are ignored.
		/// </summary>
		private void SelectItemIndex(int itemIndex, bool select)
		{
			if (CheckIndex(itemIndex))
			{
				if (!select)
				{
					_containerElement.Children[itemIndex].OnMouseLeave(new EventArgs());
					return;
				}
				_containerElement.Children[itemIndex].OnMouseEnter(new EventArgs());
				_scrollableControl.ScrollIntoView(_containerElement.Children[itemIndex]);
			}
		}

		/// <summary>
		/// Assigning BorderColor also resets the pane margin.
		/// </summary>
		private void PrepareFormDisplay()
		{
			this.RightToLeft = _comboBox.RightToLeft;
			this.BackColor = _comboBox.Style.DropDownBackColor;
			this.BorderColor = _comboBox.Style.DropDownBorderColor;
		}

		private void Populate()
		{
			Size sizeItems = itemFactory.Populate();

			this.RightToLeft = this._scrollableControl.RightToLeft = _comboBox.RightToLeft;
			this.Size = AdjustSize(_comboBox.Size.Width, sizeItems);
		}

		/// <summary>
		/// Example: items 150x400, combo width 200, no minimum or maximum, working area 1040, combo
		/// height 20. Width becomes max(200,150)=200, height 400+2=402, the screen limit
		/// (1040-20)/2=510, so the result is 200x402. Because the combo width is applied last, the
		/// result is never narrower than the combo, even past MaximumSize.
		/// </summary>
		private Size AdjustSize(int currentSize, Size formSize)
		{
			var width = formSize.Width;

			if (this.MinimumSize.Width > 0)
			{
				width = Math.Max(width, this.MinimumSize.Width);
			}

			if (this.MaximumSize.Width > 0)
			{
				width = Math.Min(width, this.MaximumSize.Width);
			}

			width = Math.Max(currentSize, width);

			var height = formSize.Height + _panelPane.Margin.Vertical;

			// Caps the list at half of the working-area height left after subtracting the combo's
			// own height.
			var screenHeight = (Screen.FromHandle(_comboBox.Handle).WorkingArea.Height - _comboBox.Height) / 2;

			height = Math.Min(height, screenHeight);

			if (this.MaximumSize.Height > 0)
			{
				height = Math.Min(height, this.MaximumSize.Height);
			}

			return new Size(width, height);
		}

		/// <summary>
		/// Stopping after one tick makes the highlight run once per showing.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			this.SelectItemIndex(_comboBox.SelectedIndex, true);
			this.timer1.Stop();
		}

		#region Components
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel _layoutPanel;
		private System.Windows.Forms.Panel _panelPane;
		private System.Windows.Forms.Timer timer1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this._layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panelPane = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this._layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _layoutPanel
            // 
            this._layoutPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._layoutPanel.ColumnCount = 1;
            this._layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Controls.Add(this._panelPane, 0, 0);
            this._layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._layoutPanel.Location = new System.Drawing.Point(0, 0);
            this._layoutPanel.Name = "_layoutPanel";
            this._layoutPanel.RowCount = 1;
            this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Size = new System.Drawing.Size(189, 233);
            this._layoutPanel.TabIndex = 0;
            // 
            // _panelPane
            // 
            this._panelPane.BackColor = System.Drawing.SystemColors.Control;
            this._panelPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelPane.Location = new System.Drawing.Point(1, 1);
            this._panelPane.Margin = new System.Windows.Forms.Padding(1);
            this._panelPane.Name = "_panelPane";
            this._panelPane.Size = new System.Drawing.Size(187, 231);
            this._panelPane.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // C1ComboBoxItemsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(189, 233);
            this.Controls.Add(this._layoutPanel);
            this.Name = "C1ComboBoxItemsForm";
            this.Text = "ComboBoxItemsForm";
            this._layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		#endregion
	}
}

/*
 * Builds a clickable button out of framework elements: an InputButtonElement holding an image cell
 * and a text cell, each with one content element. When a theme is applied while the host popup is
 * a menu, ApplyTheme rebuilds the tree into a DockPanel with image, arrow and text cells and sets
 * MenuItemMode, which changes how image settings, hot tracking and keys behave. Image and toggle
 * setters store their value and call ReapplyTheme, which reaches ApplyTheme; ApplyTheme resolves
 * the displayed image from an ImageList entry or the plain Image. Outside menu mode, Space presses
 * the button on key-down and clicks it on key-up, while Return clicks at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo.Enums;

namespace C1.Win.GaldaZo
{
	#region XInputButton

	internal class XInputButton : XInputElement, IImageHolder
	{
		private InputButtonElement m_buttonElement;
		private RowPanel m_imageCell;
		private ButtonImageElement m_imageElement;
		private TextElement m_textElement;
		private RowPanel m_textCell;
		private DockPanel m_innerPanel;
		private RowPanel m_arrowCell;
		private System.Drawing.Image m_image;
		/// <summary>
		/// Starts as InputUtil.NotSetSize, the same value the IImageHolder view reports in menu
		/// mode.
		/// </summary>
		private Size m_imageSize = InputUtil.NotSetSize;
		private InputImageAlignment m_imageAlign = InputImageAlignment.MiddleCenter;
		private InputImageScaling m_imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// An index of -1 and an empty key mean no ImageList entry, so GetInnerImage falls back to
		/// m_image; the two setters below keep index and key from both being set.
		/// </summary>
		private int m_imageIndex = -1;
		private string m_imageKey = string.Empty;

		internal XInputButton(IDropDownItem dropDownItem) : base(dropDownItem)
		{
		}

		///<summary>
		///</summary>
		protected override void Initialize()
		{
			// The XInputElement constructor calls this before XInputButton's constructor body
			// runs; C# field initializers above have already run by then.
			base.Initialize();

			this.AutoEllipsis = true;

			this.m_buttonElement = new InputButtonElement(this);

			this.m_imageCell = new RowPanel();
			this.m_imageElement = new ButtonImageElement(this);
			this.m_textCell = new RowPanel();
			this.m_textElement = new InputTextElement(this);
			// Text starts empty, so WantsMnemonic has a string to test before any caption is
			// assigned.
			this.m_textElement.Text = string.Empty;

			// Default layout: InputBaseButtonElement stacks horizontally, so the image sits left
			// of the text.
			this.m_buttonElement.Children.Add(this.m_imageCell);
			this.m_buttonElement.Children.Add(this.m_textCell);

			this.m_imageCell.Children.Add(this.m_imageElement);
			this.m_textCell.Children.Add(this.m_textElement);

			// The button element is this element's only child and is also what ContentElement
			// returns.
			this.Children.Add(this.m_buttonElement);
		}

		#region MenuItem Methods

		/// <summary>
		/// Called from ApplyTheme the first time a menu-hosted theme is applied, and again when the
		/// theme's direction differs from the last one applied. It moves the image and text cells
		/// out of the button element into a reused DockPanel, between them adding a fresh, empty
		/// arrow cell that ApplyTheme later sizes.
		/// </summary>
		private void SetMenuItemsLayout(bool rightToLeft)
		{
			if (this.m_innerPanel != null)
				this.m_innerPanel.Children.Clear();
			else
				this.m_innerPanel = new DockPanel();

			// Each call makes a new arrow cell; the previous one left with the cleared children.
			this.m_arrowCell = new RowPanel();

			// Removes the image and text cells from the button element so they can be docked
			// inside the inner panel.
			this.m_buttonElement.Children.Clear();
			this.m_buttonElement.Children.Add(this.m_innerPanel);

			// Note: text cell must be docked last!

			if (!rightToLeft)
			{
				this.m_innerPanel.AddChild(this.m_imageCell, DockStyle.Left);
				this.m_innerPanel.AddChild(this.m_arrowCell, DockStyle.Right);
				this.m_innerPanel.AddChild(this.m_textCell, DockStyle.Fill);
			}
			else
			{
				// Right-to-left mirrors the left-to-right layout: the image goes right and the
				// arrow area goes left.
				this.m_innerPanel.AddChild(this.m_imageCell, DockStyle.Right);
				this.m_innerPanel.AddChild(this.m_arrowCell, DockStyle.Left);
				this.m_innerPanel.AddChild(this.m_textCell, DockStyle.Fill);
			}

			// Menu items do not keep a held-down look or take focus; clicks come from mouse-up and
			// keys instead.
			this.m_buttonElement.IsPressed = false;
			this.Focusable = false;
		}
		#endregion

		//---------------------------------------------------------------------------------
		// IImageHolder Interface
		#region IImageHolder Members

		Size IImageHolder.ImageSize
		{
			// In menu mode the button's own size, alignment and scaling are ignored in favour of
			// fixed defaults; ApplyTheme separately scales the image to 16x16.
			get { return this.MenuItemMode ? InputUtil.NotSetSize : this.ImageSize; }
		}

		InputImageAlignment IImageHolder.ImageAlign
		{
			get { return this.MenuItemMode ? InputImageAlignment.MiddleCenter : this.ImageAlign; }
		}

		InputImageScaling IImageHolder.ImageScaling
		{
			get { return this.MenuItemMode ? InputImageScaling.Scale : this.ImageScaling; }
		}
		#endregion

		//---------------------------------------------------------------------------------
		// Properties and Methods

		#region Properties Button

		internal InputButtonElement ButtonElement
		{
			get { return this.m_buttonElement; }
		}

		internal RowPanel ImageCell
		{
			get { return this.m_imageCell; }
		}

		internal string Text
		{
			get { return this.m_textElement.Text; }
			set { this.m_textElement.Text = value; }
		}

		internal System.Drawing.Image InnerImage
		{
			get { return this.m_imageElement.Image; }
			set { this.m_imageElement.Image = value; }
		}
		

		#endregion

		#region Image

		internal System.Drawing.Image Image
		{
			get { return this.m_image; }
			set
			{
				// Only a different reference triggers a re-theme; assigning the same image object
				// again does nothing.
				if (this.m_image != value)
				{
					this.m_image = value;
					this.ReapplyTheme();
				}
			}
		}

		internal int ImageIndex
		{
			get { return this.m_imageIndex; }
			set
			{
				if (value != this.m_imageIndex)
				{
					// A non-negative index clears the key; a negative one leaves any key in place.
					// For example, key "a" followed by ImageIndex = 2 leaves index 2 and an empty
					// key.
					if (value >= 0)
						this.m_imageKey = String.Empty;

					this.m_imageIndex = value;
					this.ReapplyTheme();
				}
			}
		}

		internal string ImageKey
		{
			get { return this.m_imageKey; }
			set
			{
				if (value != this.m_imageKey)
				{
					// The value must not be null, because its Length is read; a non-empty key
					// resets the index to -1 so the key wins.
					if (value.Length > 0)
						this.m_imageIndex = -1;

					this.m_imageKey = value;
					this.ReapplyTheme();
				}
			}
		}

		internal Size ImageSize
		{
			get { return this.m_imageSize; }
			set
			{
				// Compared by width and height, so assigning an equal size does not re-theme.
				if (this.m_imageSize.Width != value.Width || this.m_imageSize.Height != value.Height)
				{
					this.m_imageSize = value;
					this.ReapplyTheme();
				}
			}
		}

		internal InputImageAlignment ImageAlign
		{
			get { return this.m_imageAlign; }
			set
			{
				if (this.m_imageAlign != value)
				{
					this.m_imageAlign = value;
					this.ReapplyTheme();
				}
			}
		}

		internal InputImageScaling ImageScaling
		{
			get { return this.m_imageScaling; }
			set
			{
				if (this.m_imageScaling != value)
				{
					this.m_imageScaling = value;
					this.ReapplyTheme();
				}
			}
		}

		#endregion

		#region Properties - ToggleButton

		internal bool CheckOnClick
		{
			get { return this.m_buttonElement.CheckOnClick; }
			set
			{
				// InputButtonElement's own setter adjusts the pressed look; the re-theme here lets
				// ApplyTheme pick the toggle cell styles in menu mode.
				if (this.m_buttonElement.CheckOnClick != value)
				{
					this.m_buttonElement.CheckOnClick = value;
					this.ReapplyTheme();
				}
			}
		}

		internal bool Checked
		{
			get { return this.m_buttonElement.Checked; }
			set
			{
				if (this.m_buttonElement.Checked != value)
				{
					this.m_buttonElement.Checked = value;
					this.ReapplyTheme();
				}
			}
		}
		#endregion

		#region Sizes (Width / Height)

		internal override int ElementHeight
		{
			get
			{
				// -1 means the height is automatic, matching the base-class default; the setter
				// writes Height even when AutoHeight is on.
				if (this.m_buttonElement.AutoHeight == false)
					return this.m_buttonElement.Height;
				else
					return -1;
			}
			set { this.m_buttonElement.Height = value; }
		}

		internal override int ElementWidth
		{
			get
			{
				if (this.m_buttonElement.AutoWidth == false)
					return this.m_buttonElement.Width;
				else
					return -1;
			}
			set { this.m_buttonElement.Width = value; }
		}
		#endregion

		#region Styling

		internal override C1.Framework.Element ContentElement
		{
			get { return this.m_buttonElement; }
		}

		/// <summary>
		/// Resolves the image first, because the menu branch chooses the toggle cell style by
		/// whether an image exists. The menu branch styles the dock layout and image bar, the other
		/// branch the plain button cells, and both end by theming the image element.
		/// </summary>
		internal override void ApplyTheme(InputTheme theme)
		{
			// An ImageList entry from the owner's DropDownImageList, found by key or index, takes
			// precedence over the Image property.
			this.InnerImage = this.GetInnerImage(this.Image, this.ImageIndex, this.ImageKey);

            CustomStyle cs = this.InputComponent.Style;

            // outer
            this.Style = cs.CustomizeStyle(theme[CoreStyles.OuterElement]);

            if (this.IsHostedInMenu)
			{
				// The layout is rebuilt only on the first menu-hosted apply or when the direction
				// changes; storing both values afterwards makes later calls skip the rebuild.
				if (this.MenuItemMode == false || this.RightToLeft != theme.RightToLeft)
				{
					this.SetMenuItemsLayout(theme.RightToLeft);
					this.MenuItemMode = true;
					this.RightToLeft = theme.RightToLeft;
				}

				// item elements

				this.m_buttonElement.Style = theme[MenuStyles.ItemInner];
				this.m_innerPanel.Style = theme[CoreStyles.OuterElement];

				// arrowSellaRex ends up as the image cell's style; toggle items swap in a style
				// chosen by whether an image is shown.
				Style arrowSellaRex = theme[MenuStyles.ItemImageCell];

				if (this.CheckOnClick)
				{
                    if (this.InnerImage != null)
						arrowSellaRex = theme[MenuStyles.ToggleButtonImageCell];
					else
						arrowSellaRex = theme[MenuStyles.ToggleButtonNoImageCell];
				}

				// A width above -1 gives a fixed image bar. For example, a width of 24 makes the
				// image cell 24x16, removes back images, and applies the bar colour and separator
				// only when those colours are not Color.Empty.
				if (theme.SubmenuImageBarWidth > -1)
				{
					Size arrowCellSize = new Size(theme.SubmenuImageBarWidth, 16);
					this.m_imageCell.Size = arrowCellSize;

					arrowSellaRex.BackImage = null;
					arrowSellaRex.Disabled.BackImage = null;
					if (theme.SubmenuImageBarBackColor != Color.Empty)
						arrowSellaRex.BackColor = theme.SubmenuImageBarBackColor;

					if (theme.SubmenuImageBarSeparatorColor != Color.Empty)
					{
						arrowSellaRex.BorderEdges.Right = theme.SubmenuImageBarSeparatorColor;
						// The separator is a one-pixel right border in the separator colour.
						arrowSellaRex.Border = new C1.Framework.Thickness(0, 0, 1, 0);

						// The disabled style gets the same border, so the separator keeps its look
						// when the item is disabled.
						arrowSellaRex.Disabled.Border = arrowSellaRex.Border;
						arrowSellaRex.Disabled.BorderEdges = arrowSellaRex.BorderEdges;
					}
				}
				else
				{
					// Without a fixed bar width, the image cell takes the size of the style's back
					// image, if any.
					if (arrowSellaRex.BackImage != null)
						this.m_imageCell.Size = arrowSellaRex.BackImage.Size;
				}

				this.m_imageCell.Style = arrowSellaRex;
				this.m_textCell.Style = theme[MenuStyles.ItemTextCell];
				this.m_textElement.Style = cs.CustomizeStyle(theme[CoreStyles.InnerText]);

				// The arrow cell's width comes from the ItemArrowCell style's horizontal padding;
				// its height is 24.
				this.m_arrowCell.Size = new Size(theme[MenuStyles.ItemArrowCell].Padding.Width, 24);


				// Scaling comes after the toggle style choice, which only tested whether an image
				// was present.
				this.InnerImage = InputUtil.ScaleImageTo16x16(this.InnerImage);
			}
			else
			{
				// Clears padding on the outer style assigned above, including its hot, pressed and
				// disabled variants.
				this.UpdatePadding();

                this.m_buttonElement.Style = theme[CoreStyles.ButtonInner];
                this.m_imageCell.Style = theme[CoreStyles.ButtonImageCell];
                this.m_textCell.Style = theme[CoreStyles.ButtonTextCell];
                this.m_textElement.Style = cs.CustomizeTextStyle(theme, this, false);
			}

			// Runs last in both branches, so the image element sees the final InnerImage.
			this.m_imageElement.ApplyTheme(theme);
		}

		#endregion

		#region Events
		internal override void OnHotChanged()
		{
			// In menu mode the whole item tracks the button element's hot state; otherwise hot
			// changes are left to the button element.
			if (this.MenuItemMode)
				this.IsHot = this.m_buttonElement.IsHot;
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			// Hot and pressed changes go down to the cells and the text only when the flag really
			// changed, compared against oldFlags.
			if (this.IsHot != (((oldFlags & ElementFlags.Hot) == ElementFlags.Hot)))
			{
				this.m_imageCell.SetFlags(ElementFlags.Hot, this.IsHot);
				this.m_textCell.SetFlags(ElementFlags.Hot, this.IsHot);
				this.m_textElement.SetFlags(ElementFlags.Hot, this.IsHot);
			}

			if (this.IsPressed != (((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed)))
			{
				this.m_imageCell.SetFlags(ElementFlags.Pressed, this.IsPressed);
				this.m_textCell.SetFlags(ElementFlags.Pressed, this.IsPressed);
				this.m_textElement.SetFlags(ElementFlags.Pressed, this.IsPressed);
			}
		}


		internal override void OnBeforePressed()
		{
			base.OnBeforePressed();

			// Pushes the element's check state into the drop-down item before it reacts to the
			// press.
			IDropDownItem inputComponent = (IDropDownItem) this.InputComponent;
			if (inputComponent.Checked != this.Checked)
				inputComponent.Checked = this.Checked;
		}

		internal override void OnClick()
		{
			IDropDownItem ingredient = this.InputComponent as IDropDownItem;
			// With a split button present, its form's DialogResult is set from the item before the
			// click is raised, so handlers already see it.
			if (ingredient.SplitButton !=null)
			{
				Form form = ingredient.SplitButton.Control.FindForm();
				if ((form !=null))
				{
					form.DialogResult = this.InputComponent.DialogResult;
				}
			}
			
			
			ingredient.RaiseClick(true);

			// Base OnClick tells a visible host popup that this item was clicked, after the item's
			// Click has been raised.
			base.OnClick();
		}

		public override void OnGotFocus(EventArgs e)
		{
			// Outside menu mode, keyboard focus gives the button its hot look.
			if (this.MenuItemMode == false)
				this.m_buttonElement.IsHot = true;

			base.OnGotFocus(e);
			this.InputComponent.RaiseGotFocus();
		}

		public override void OnLostFocus(EventArgs e)
		{
			if (this.MenuItemMode == false)
			{
				this.m_buttonElement.IsHot = false;

				// A CheckOnClick button keeps its pressed look, because that look shows the
				// checked state.
				if (this.CheckOnClick == false)
					this.m_buttonElement.IsPressed = false;
			}

			base.OnLostFocus(e);
			this.InputComponent.RaiseLostFocus();
		}


		#region KeyEvents

		public override bool IsInputKey(Keys keyData)
		{
			// Return is always claimed, so OnKeyDown receives it.
			if (keyData == Keys.Return)
				return true;

			if (keyData == Keys.Escape || keyData == (Keys.Escape | Keys.Shift))
			{
				// Escape, plain or with Shift, is claimed only while a non-menu button is held
				// down, so OnKeyUp can cancel the press.
				if (this.MenuItemMode == false && this.m_buttonElement.IsPressed)
					return true;
			}

			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e)
		{
			// The item's own KeyDown handlers run first; once they set Handled, no click happens.
			this.InputComponent.RaiseKeyDown(e);

			if (e.Handled == false)
			{
				if (e.KeyData == Keys.Return)
				{
					this.m_buttonElement.PerformClick();
					e.Handled = true;
					return;
				}

                if (e.KeyCode == Keys.Space)
                {
                    if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
                    {
                        // In menu mode Space clicks at once; otherwise it only presses, and
                        // OnKeyUp completes the click.
                        if (this.MenuItemMode == true)
                            this.m_buttonElement.PerformClick();
                        else
                            this.m_buttonElement.IsPressed = true;

                        e.Handled = true;
                    }
                }
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.InputComponent.RaiseKeyUp(e);

			// Only completes or cancels a press that Space started outside menu mode.
			if (e.Handled == false && this.MenuItemMode == false && this.m_buttonElement.IsPressed)
			{
                if (e.Modifiers == Keys.None || e.Modifiers == Keys.Shift)
                {
                    if (e.KeyCode == Keys.Space)
                    {
                        this.m_buttonElement.PerformClick();
                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        this.m_buttonElement.IsPressed = false;
                        e.Handled = true;
                    }
                }
				
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			this.InputComponent.RaiseKeyPress(e);
		}
		#endregion


		#endregion

		internal override bool WantsMnemonic(char charCode)
		{
			// Control.IsMnemonic checks whether the character follows an ampersand in Text; hidden
			// or disabled buttons never take mnemonics.
			return this.IsVisible && this.IsEnabled && Control.IsMnemonic(charCode, this.Text);
		}

		internal override bool ProcessMnemonic(char charCode)
		{
			// FocusIfAvailable does not move focus; it only reports whether the element already
			// has it. The click then runs and the mnemonic counts as handled.
			this.FocusIfAvailable(true);
			this.m_buttonElement.PerformClick();

			return true;
		}
	}
	#endregion
}

/*
 * Builds a menu item element in which a dock panel inside base.Flag1 holds an image cell on the
 * left, an arrow cell on the right and a text cell filling the rest. The image properties (source
 * image, index, key, size, alignment, scaling) store their value and call ApplyDropDownTheme when
 * it changes. ApplyTheme then resolves the shown image with GetDropDownImage and styles every
 * cell, taking one branch for custom popups and another otherwise. base.Flag16 acts as a mode
 * switch: once OnDroppedDownChanged sets it, both cells stay visible and the IImageLayout members
 * return fixed defaults. Key, focus and mnemonic input goes to the item's events first; Return,
 * Space, F4, Alt+Down and mnemonics then activate base.Flag1.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo.Enums;
namespace C1.Win.GaldaZo
{
	internal class DropDownItemElement2 : DropDownItemController, IImageLayout
	{
		protected C1.Framework.DockPanel DockContainer;

		protected C1.Framework.RowPanel ImageCell;

		protected DropDownImageElement ImageView;

		protected C1.Framework.RowPanel TextCell;

		protected C1.Framework.TextElement TextLabel;

		protected C1.Framework.RowPanel ArrowCell;

		protected C1.Framework.RowPanel ArrowImage;


		internal DropDownItemElement2(IDropDownItem item) : base(item)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			((DropDownItemElementBase)this).Flag2 = true;
			// Runs after the base initialization, so overrides of InitializeLayout can rely on
			// base.Flag1 existing.
			InitializeLayout();
		}

		/// <summary>
		/// The image and text cells start hidden, and the Text and Flag1 setters show them only
		/// when there is content. The Fill cell is added after both side cells, the same order
		/// OnDroppedDownChanged uses when it rebuilds the layout.
		/// </summary>
		protected virtual void InitializeLayout()
		{
			this.DockContainer = new DockPanel();
			this.ImageCell = new RowPanel();
			this.ImageView = new DropDownImageElement(this);
			this.TextCell = new RowPanel();
			this.TextLabel = new TruncatingTextElement(this);
			this.TextLabel.Text = string.Empty;
			this.ArrowCell = new RowPanel();
			this.ArrowImage = new RowPanel();
			this.Children.Add(base.Flag1);
			base.Flag1.Children.Add(this.DockContainer);
			this.DockContainer.AddChild(this.ImageCell, DockStyle.Left);
			this.DockContainer.AddChild(this.ArrowCell, DockStyle.Right);
			this.DockContainer.AddChild(this.TextCell, DockStyle.Fill);
			this.ImageCell.Children.Add(this.ImageView);
			this.TextCell.Children.Add(this.TextLabel);
			this.ArrowCell.Children.Add(this.ArrowImage);
			this.ImageCell.Visible = false;
			this.TextCell.Visible = false;
		}

		/// <summary>
		/// Rebuilds the layout only on the first call, or when rightToLeft differs from the stored
		/// value. For example, calls with false, false, then true rebuild on the first and third
		/// calls only. The docking order is the same for either value, and afterwards both cells
		/// stay visible whatever their content.
		/// </summary>
		protected override void OnDroppedDownChanged(bool rightToLeft)
		{
			if (!base.Flag16 || base.RightToLeft != rightToLeft)
			{
				this.TextCell.Visible = true;
				this.ImageCell.Visible = true;
				this.DockContainer.Children.Clear();
				this.DockContainer.AddChild(this.ImageCell, DockStyle.Left);
				this.DockContainer.AddChild(this.ArrowCell, DockStyle.Right);
				this.DockContainer.AddChild(this.TextCell, DockStyle.Fill);
				base.Flag16 = true;
				base.RightToLeft = rightToLeft;
			}
		}

		/// <summary>
		/// Returns the configured Flag8 size until base.Flag16 is set, then NotSetSize; the
		/// alignment and scaling members below follow the same rule.
		/// </summary>
		System.Drawing.Size IImageLayout.Flag1024
		{
			get
			{
				if (!base.Flag16)
				{
					return Flag8;
				}
				return InputUtil.NotSetSize;
			}
		}

		InputImageAlignment IImageLayout.Flag2048
		{
			get
			{
				if (!base.Flag16)
				{
					return Flag16;
				}
				return InputImageAlignment.MiddleCenter;
			}
		}

		InputImageScaling IImageLayout.Flag4096
		{
			get
			{
				if (!base.Flag16)
				{
					return Flag32;
				}
				return InputImageScaling.Scale;
			}
		}

		internal string Text
		{
			get
			{
				return this.TextLabel.Text;
			}
			// In the base.Flag16 mode the text cell's visibility is left unchanged; otherwise a
			// null or empty value hides it. SetDirty runs even when the text is the same.
			set
			{
				this.TextLabel.Text = value;
				if (!base.Flag16)
				{
					this.TextCell.Visible = (value != null && value.Length > 0);
				}
				base.SetDirty();
			}
		}

		/// <summary>
		/// Holds the image that is actually shown. ApplyTheme writes it, and the reference check
		/// keeps an unchanged image from marking the element dirty.
		/// </summary>
		internal System.Drawing.Image Flag1
		{
			get
			{
				return this.ImageView.Image;
			}
			set
			{
				if (this.ImageView.Image != value)
				{
					this.ImageView.Image = value;
					if (!base.Flag16)
					{
						this.ImageCell.Visible = (value != null);
					}
					base.SetDirty();
				}
			}
		}

		private System.Drawing.Image sourceImage;

		/// <summary>
		/// ApplyTheme passes this value as the first argument of GetDropDownImage when it resolves
		/// Flag1.
		/// </summary>
		internal System.Drawing.Image Image
		{
			get
			{
				return this.sourceImage;
			}
			set
			{
				if (this.sourceImage != value)
				{
					this.sourceImage = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		private int imageIndex = -1;

		internal int Flag2
		{
			get
			{
				return this.imageIndex;
			}
			// Index and key exclude each other: a non-negative index clears the key, while a
			// negative one leaves it. For example, with key "a", setting 3 gives index 3 and an
			// empty key.
			set
			{
				if (value != this.imageIndex)
				{
					if (value >= 0)
					{
						this.imageKey = string.Empty;
					}
					this.imageIndex = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		private string imageKey = string.Empty;

		internal string Flag4
		{
			get
			{
				return this.imageKey;
			}
			// Expects a non-null string, because Length is read before the value is stored. A
			// non-empty key resets the index to -1, and an empty key leaves the index as it is.
			set
			{
				if (value != this.imageKey)
				{
					if (value.Length > 0)
					{
						this.imageIndex = -1;
					}
					this.imageKey = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		private System.Drawing.Size imageSize = InputUtil.NotSetSize;

		internal System.Drawing.Size Flag8
		{
			get
			{
				return this.imageSize;
			}
			set
			{
				// Compares width and height separately, so the theme is reapplied only when one of
				// them changes.
				if (this.imageSize.Width != value.Width || this.imageSize.Height != value.Height)
				{
					this.imageSize = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;

		internal InputImageAlignment Flag16
		{
			get
			{
				return this.imageAlignment;
			}
			set
			{
				if (this.imageAlignment != value)
				{
					this.imageAlignment = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		private InputImageScaling imageScaling = InputImageScaling.Scale;

		internal InputImageScaling Flag32
		{
			get
			{
				return this.imageScaling;
			}
			set
			{
				if (this.imageScaling != value)
				{
					this.imageScaling = value;
					((DropDownItemElementBase)this).ApplyDropDownTheme();
				}
			}
		}

		internal DropDownItem Flag64
		{
			get
			{
				return (DropDownItem)this.DropDownItem;
			}
		}

		/// <summary>
		/// True once the base.Flag16 layout mode is active.
		/// </summary>
		internal override bool StickPopupToSideBorder
		{
			get
			{
				return base.Flag16;
			}
		}

		internal override DropDownButtonElement CreateDropDownButton()
		{
			return new DropDownItemActivator(this);
		}

		internal override DropDownScrollPanel CreateDropDownPane()
		{
			return new DropDownPanel2(this);
		}

		internal override DropDownForm2 CreateDropDownPopup()
		{
			return new MenuPopupForm(this);
		}

		/// <summary>
		/// The displayed image is recomputed from the source, index and key on every call, so the
		/// 16x16 scaling in the custom branch does not build up over repeated calls.
		/// </summary>
		internal override void ApplyTheme(SplitButtonTheme theme)
		{
			this.Flag1 = GetDropDownImage(this.Image, this.Flag2, this.Flag4);
			ItemAppearance appearance = this.DropDownItem.Style;
			base.Style = appearance.ApplyToStyle(theme[CoreStyles.OuterElement]);
			base.Style.Margins = theme.BorderThickness;
			if (this.IsCustomPopup)
			{
				// Switches to the always-visible layout. On later calls this does nothing unless
				// HasNoImageVariants has changed.
				this.OnDroppedDownChanged(theme.HasNoImageVariants);
				base.Flag1.Style = theme[MenuStyles.ItemInner];
				this.DockContainer.Style = theme[CoreStyles.OuterElement];
				Style imageSellaRex = theme[MenuStyles.ItemImageCell];
				// A non-negative ImageOffset gives a fixed image column of that width and 24 high.
				// Colors are applied only for theme values that are not Color.Empty.
				if (theme.ImageOffset > -1)
				{
					System.Drawing.Size imageCellSize = new System.Drawing.Size(theme.ImageOffset, 24);
					this.ImageCell.Size = imageCellSize;
					imageSellaRex.BackImage = null;
					if (theme.OuterBorderColor != System.Drawing.Color.Empty)
					{
						imageSellaRex.BackColor = theme.OuterBorderColor;
						imageSellaRex.Pressed.BackColor = imageSellaRex.BackColor;
						imageSellaRex.Disabled.BackColor = System.Drawing.Color.Transparent;
						imageSellaRex.Hot.BackColor = System.Drawing.Color.Transparent;
					}
					// Draws a one-pixel right border in the highlight color and copies it to the
					// pressed and disabled states.
					if (theme.HighlightColor != System.Drawing.Color.Empty)
					{
						imageSellaRex.BorderEdges.Right = theme.HighlightColor;
						imageSellaRex.Border = new Thickness(0, 0, 1, 0);
						imageSellaRex.Pressed.Border = imageSellaRex.Border;
						imageSellaRex.Pressed.BorderEdges = imageSellaRex.BorderEdges;
						imageSellaRex.Disabled.Border = imageSellaRex.Border;
						imageSellaRex.Disabled.BorderEdges = imageSellaRex.BorderEdges;
					}
				}
				else
				{
					if (imageSellaRex.BackImage != null)
					{
						this.ImageCell.Size = imageSellaRex.BackImage.Size;
					}
					// The cast requires the theme's ImageBarSeparator brush to be a SolidBrush.
					imageSellaRex.BorderEdges.Right = ((System.Drawing.SolidBrush)theme.GetBrush(InputThemeBrush.ImageBarSeparator)).Color;
					imageSellaRex.Border = new Thickness(0, 0, 1, 0);
					imageSellaRex.Pressed.Border = imageSellaRex.Border;
					imageSellaRex.Pressed.BorderEdges = imageSellaRex.BorderEdges;
					imageSellaRex.Disabled.Border = imageSellaRex.Border;
					imageSellaRex.Disabled.BorderEdges = imageSellaRex.BorderEdges;
					imageSellaRex.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
					imageSellaRex.Pressed.BackBrush = imageSellaRex.BackBrush;
					imageSellaRex.Disabled.BackBrush = imageSellaRex.BackBrush;
				}
				this.ImageCell.Style = imageSellaRex;
				this.TextCell.Style = theme[MenuStyles.ItemTextCell];
				this.TextLabel.Style = appearance.ApplyToStyle(theme[CoreStyles.InnerText]);
				this.ArrowCell.Style = theme[MenuStyles.ItemArrowCell];
				Style arrowStyle = theme[MenuStyles.ArrowElement];
				this.ArrowImage.Style = arrowStyle;
				// The ArrowElement style must carry a BackImage, because its size is read
				// directly.
				this.ArrowImage.Size = arrowStyle.BackImage.Size;
				this.Flag1 = InputUtil.ScaleImageTo16x16(this.Flag1);
			}
			else
			{
				base.ClearStylePadding();
				Style arrowStyle = theme[MenuStyles.DropDownElement];
				base.Flag1.Style = arrowStyle;
				this.DockContainer.Style = theme[MenuStyles.DockPanel];
				this.ImageCell.Style = theme[MenuStyles.ImageCell];
				this.TextCell.Style = theme[MenuStyles.TextCell];
				this.TextLabel.Style = appearance.GetStyle(theme, this, false);
				this.ArrowCell.Style = theme[DropDownStyles.DropDownCell];
				// In the non-custom layout the arrow column is fixed at 16 wide.
				this.ArrowCell.Width = 16;
				arrowStyle = theme[MenuStyles.DropDownArrow];
				this.ArrowImage.Style = arrowStyle;
				this.ArrowImage.Size = arrowStyle.BackImage.Size;
			}
			// Runs in both branches, after the cell styles are set.
			this.ImageView.ApplyImageStyle(theme);
		}

		/// <summary>
		/// Only in the base.Flag16 mode: copies base.Flag1's hot state onto this element and the
		/// text label.
		/// </summary>
		internal override void OnHotStateChanged()
		{
			if (base.Flag16)
			{
				base.IsHot = base.Flag1.IsHot;
				this.TextLabel.IsHot = base.Flag1.IsHot;
			}
		}

		protected override void OnStateChanged(Element.ElementFlags flags)
		{
			// Because == binds tighter than ^, this tests IsHot against whether flags contains
			// Hot. For example, IsHot true with no Hot flag passes and makes the image cell hot.
			// Nothing happens while the split button is initializing.
			if (base.Flag16 && !this.DropDownItem.SplitButton.Initializing && (base.IsHot ^ (flags & Element.ElementFlags.Hot) == Element.ElementFlags.Hot))
			{
				this.ImageCell.SetFlags(Element.ElementFlags.Hot, base.IsHot, false);
			}
		}

		/// <summary>
		/// The item's GotFocus event is raised only when there is no popup form or it is not
		/// IsVisited; OnLostFocus applies the same test.
		/// </summary>
		public override void OnGotFocus(System.EventArgs e)
		{
			this.SetHotState(true);
			base.OnGotFocus(e);
			if (base.Flag2 == null || !base.Flag2.IsVisited)
			{
				this.DropDownItem.RaiseGotFocus();
			}
		}

		public override void OnLostFocus(System.EventArgs e)
		{
			this.SetHotState(false);
			if (base.Flag2 == null || !base.Flag2.IsVisited)
			{
				this.DropDownItem.RaiseLostFocus();
			}
		}

		/// <summary>
		/// Claims Return as an input key as well as the base keys, so it reaches OnKeyDown.
		/// </summary>
		public override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Return || base.IsInputKey(keyData);
		}

		/// <summary>
		/// Handlers on the item run first; if they set Handled, the built-in activation keys are
		/// skipped.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			this.DropDownItem.RaiseKeyDown(e);
			if (!e.Handled)
			{
				this.ProcessKeyDown(e);
			}
		}

		public override void OnKeyUp(KeyEventArgs e)
		{
			this.DropDownItem.RaiseKeyUp(e);
			if (!e.Handled)
			{
				this.ProcessKeyUp(e);
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e)
		{
			this.DropDownItem.RaiseKeyPress(e);
		}

		/// <summary>
		/// Direct casts: these throw InvalidCastException if the pane or popup is of another type;
		/// the create methods above produce these types.
		/// </summary>
		internal DropDownPanel2 Flag128
		{
			get
			{
				return (DropDownPanel2)this.DropDownPane;
			}
		}

		internal MenuPopupForm Flag256
		{
			get
			{
				return (MenuPopupForm)base.Flag2;
			}
		}

		protected virtual void SetHotState(bool hot)
		{
			base.Flag1.IsHot = hot;
		}

		/// <summary>
		/// KeyData is matched exactly, so Return, Space or F4 with a modifier does not activate.
		/// Down counts only when Alt is its only modifier.
		/// </summary>
		protected virtual void ProcessKeyDown(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return || e.KeyData == Keys.Space || e.KeyData == Keys.F4 || (e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt))
			{
				base.Flag1.TriggerActivate();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Does nothing here; subclasses may override it.
		/// </summary>
		protected virtual void ProcessKeyUp(KeyEventArgs e)
		{
		}

		/// <summary>
		/// Control.IsMnemonic matches charCode against the character marked by &amp; in Text,
		/// ignoring case; for example, 'o' matches "&amp;Open". The item must also be visible and
		/// enabled.
		/// </summary>
		internal override bool TryHandleMnemonic(char charCode)
		{
			return base.IsVisible && this.IsEnabled && System.Windows.Forms.Control.IsMnemonic(charCode, this.Text);
		}

		/// <summary>
		/// Does not check the character again; it always activates and reports the mnemonic as
		/// handled.
		/// </summary>
		internal override bool ProcessMnemonic(char charCode)
		{
			base.Flag1.TriggerActivate();
			return true;
		}
	}
}

/*
 * Builds and styles an element that works either as a standalone drop-down button or, when
 * IsInMenu is true, as an entry inside a menu. Its tree is the activator element holding a dock
 * panel with an image cell docked left, an arrow cell docked right and a text cell filling the
 * rest. ApplyStyle and ApplyCoreStyle assign static styles for the chosen layout, while
 * UpdateStyle fills in state-dependent brushes, colors and glyphs by dynamic style name. Key
 * events go to the owner component first, and unhandled activation keys or mnemonics press the
 * activator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
	internal class MenuItemElement : MenuElementBase, IImageLayout {
		private const Element.ElementFlags HotFlag = (Element.ElementFlags)512;
		private const Element.ElementFlags ArrowCellFlag = (Element.ElementFlags)4;

		protected DockPanel dockPanel;
		protected RowPanel imageRow;
		protected MenuDropDownButton imageElement;
		protected RowPanel textRow;
		protected TextElement textElement;
		protected RowPanel arrowRow;
		protected RowPanel arrowElement;

		private int depth;
		private Image backgroundImage;
		private Size imageSize = InputUtil.NotSetSize;
		private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;
		private InputImageScaling imageScaling = InputImageScaling.Scale;
		/// <summary>
		/// -1 and an empty key both mean no image is selected from a list; the setters keep at most
		/// one of the two selecting an image.
		/// </summary>
		private int imageIndex = -1;
		private string imageKey = string.Empty;

		internal MenuItemElement(InputMenu menu) : base(menu) {
		}

		/// <summary>
		/// The setters and style methods use the cells built here, so the tree is created during
		/// initialization.
		/// </summary>
		protected override void Initialize() {
			base.Initialize();
			this.SetCanFocus(true);
			this.BuildElements();
		}

		/// <summary>
		/// Image and text cells start hidden; the text and image setters or EnsureCellsVisible show
		/// them.
		/// </summary>
		protected virtual void BuildElements() {
			dockPanel = new DockPanel();
			imageRow = new RowPanel();
			imageElement = new MenuDropDownButton(this, false);
			textRow = new RowPanel();
			textElement = new MenuTextElement(this);
			textElement.Text = string.Empty;
			arrowRow = new RowPanel();
			arrowElement = new RowPanel();
			this.Children.Add(this.ActivatorElement());
			this.ActivatorElement().Children.Add(dockPanel);
			dockPanel.AddChild(imageRow, DockStyle.Left);
			dockPanel.AddChild(arrowRow, DockStyle.Right);
			dockPanel.AddChild(textRow, DockStyle.Fill);
			imageRow.Children.Add(imageElement);
			textRow.Children.Add(textElement);
			arrowRow.Children.Add(arrowElement);
			imageRow.Visible = false;
			textRow.Visible = false;
		}

		/// <summary>
		/// Applies only to items inside a menu, and marks the cells as initialized.
		/// </summary>
		protected override void EnsureCellsVisible() {
			if (IsInMenu()) {
				textRow.Visible = true;
				imageRow.Visible = true;
				this.SetCellsInitialized(true);
			}
		}

		/// <summary>
		/// Inside a menu the stored image settings are ignored and fixed defaults are reported;
		/// menu layout instead scales the item image to 16x16 in ApplyStyle and ApplyCoreStyle.
		/// </summary>
		Size IImageLayout.ImageSize {
			get {
				if (!IsInMenu()) {
					return this.ImageSize();
				}
				return InputUtil.NotSetSize;
			}
		}

		InputImageAlignment IImageLayout.ImageAlign {
			get {
				if (!IsInMenu()) {
					return this.ImageAlignment();
				}
				return InputImageAlignment.MiddleCenter;
			}
		}

		InputImageScaling IImageLayout.ImageScaling {
			get {
				if (!IsInMenu()) {
					return this.ImageScaling();
				}
				return InputImageScaling.Scale;
			}
		}

		internal int Depth() {
			return this.depth;
		}

		internal void SetDepth(int value) {
			this.depth = value;
		}

		internal string ItemText() {
			return textElement.Text;
		}

		/// <summary>
		/// Outside a menu an empty string hides the text cell; inside, visibility stays as
		/// EnsureCellsVisible left it. Layout is marked dirty on every call, even when the text is
		/// unchanged.
		/// </summary>
		internal void SetItemText(string value) {
			textElement.Text = value;
			if (!IsInMenu()) {
				textRow.Visible = value.Length > 0;
			}
			base.SetDirty();
		}

		internal Image ItemImage() {
			return imageElement.Image;
		}

		/// <summary>
		/// Compares references, so reassigning the same Image does nothing. Outside a menu the
		/// image cell shows only for a non-null image.
		/// </summary>
		internal void SetItemImage(Image value) {
			if (imageElement.Image != value) {
				imageElement.Image = value;
				if (!IsInMenu()) {
					imageRow.Visible = value != null;
				}
				base.SetDirty();
			}
		}

		internal Image BackgroundImage() {
			return backgroundImage;
		}

		internal void SetBackgroundImage(Image value) {
			if (backgroundImage != value) {
				backgroundImage = value;
				OnImageChanged();
			}
		}

		internal int ImageIndex() {
			return imageIndex;
		}

		/// <summary>
		/// A non-negative index clears the key. Example: key "open" and then SetImageIndex(2)
		/// leaves the key empty and the index 2, while SetImageIndex(-1) keeps any key.
		/// </summary>
		internal void SetImageIndex(int value) {
			if (value != imageIndex) {
				if (value >= 0) {
					imageKey = string.Empty;
				}
				imageIndex = value;
				OnImageChanged();
			}
		}

		internal string ImageKey() {
			return imageKey;
		}

		/// <summary>
		/// A non-empty key resets the index to -1; an empty key leaves the index as it is.
		/// </summary>
		internal void SetImageKey(string value) {
			if (value != imageKey) {
				if (value.Length > 0) {
					imageIndex = -1;
				}
				imageKey = value;
				OnImageChanged();
			}
		}

		internal Size ImageSize() {
			return this.imageSize;
		}

		/// <summary>
		/// Width and height are compared so only a real change raises OnImageChanged.
		/// </summary>
		internal void SetImageSize(Size value) {
			if (this.imageSize.Width != value.Width || this.imageSize.Height != value.Height) {
				this.imageSize = value;
				OnImageChanged();
			}
		}

		internal InputImageAlignment ImageAlignment() {
			return this.imageAlignment;
		}

		internal void SetImageAlignment(InputImageAlignment value) {
			if (this.imageAlignment != value) {
				this.imageAlignment = value;
				OnImageChanged();
			}
		}

		internal InputImageScaling ImageScaling() {
			return imageScaling;
		}

		internal void SetImageScaling(InputImageScaling value) {
			if (imageScaling != value) {
				imageScaling = value;
				OnImageChanged();
			}
		}

		internal InputMenu OwnerMenu() {
			return (InputMenu)OwnerComponent();
		}

		internal override bool IsNestedItem() {
			return IsInMenu();
		}

		internal override HotPressElementAdapter CreateActivator() {
			return new MenuItemActivator(this);
		}

		internal override MenuItemLayoutBehavior CreateBehavior() {
			return new MenuItemBehavior(this);
		}

		internal override MenuItemPainter CreateDropDown() {
			return new MenuDropDownBehavior(this);
		}

		/// <summary>
		/// Returns true for the dynamic style names it fills and false for any other, leaving those
		/// untouched. For borders, backgrounds and text, dropped-down wins over hot, hot over
		/// enabled and enabled over disabled; for the two arrow glyphs a disabled item ignores hot.
		/// Example: a disabled item under the mouse gets ButtonHotText but DisabledDropDownArrow.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te) {
			InputStyle style = ((InputPanelStyles)ds.Owner).ActiveInputStyle();
			StyleColorSet colors = style.ColorSet;
			this.ActivatorElement();
			switch (ds.Name) {
			case "MenuDockPanel":
				ds.Border = new Thickness(1, 1, 1, 1);
				if (this.IsDroppedDown()) {
					ds.BorderBrush = colors.GetBrush(StyleColor.ButtonPressedBorder);
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
				} else if (base.IsHot) {
					ds.BorderBrush = colors.GetBrush(StyleColor.ButtonHotBorder);
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
				} else if (this.IsEnabled) {
					ds.BorderBrush = colors.GetBrush(StyleColor.ButtonBorder);
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Button);
				} else {
					ds.BorderBrush = colors.GetBrush(StyleColor.ButtonDisabledBorder);
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ButtonDisabled);
				}
				return true;
			// Only dropped-down and hot states set a back brush; otherwise the brush already in ds
			// stays.
			case "MenuItem":
				if (this.IsDroppedDown()) {
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.MenuPressed);
				} else if (base.IsHot) {
					ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
				}
				return true;
			case "NormalText":
				if (this.IsDroppedDown()) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.ButtonPressedText]);
				} else if (base.IsHot) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.ButtonHotText]);
				} else if (this.IsEnabled) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.ButtonText]);
				} else {
					// Disabled text colors are used as given rather than passed through
					// ResolveForeColor.
					ds.ForeColor = colors[StyleColor.ButtonDisabledText];
				}
				return true;
			case "MenuText":
				if (this.IsDroppedDown()) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.MenuPressedText]);
				} else if (base.IsHot) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.MenuHotText]);
				} else if (this.IsEnabled) {
					ds.ForeColor = OwnerComponent().Style.ResolveForeColor(colors[StyleColor.MenuText]);
				} else {
					ds.ForeColor = colors[StyleColor.MenuDisabledText];
				}
				return true;
			case "DropDownArrow": {
					StyleColor arrowColor;
					if (this.IsDroppedDown()) {
						arrowColor = StyleColor.PressedDropDownArrow;
					} else if (!this.IsEnabled) {
						arrowColor = StyleColor.DisabledDropDownArrow;
					} else if (base.IsHot) {
						arrowColor = StyleColor.HotDropDownArrow;
					} else {
						arrowColor = StyleColor.DropDownArrow;
					}
					// The drop-down arrow glyph is always requested unmirrored, while the submenu
					// arrow below passes ds.RightToLeft.
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, colors[arrowColor], false);
					return true;
				}
			case "SubmenuArrowElement": {
					StyleColor arrowColor;
					if (this.IsDroppedDown()) {
						arrowColor = StyleColor.PressedSubmenuArrow;
					} else if (!this.IsEnabled) {
						arrowColor = StyleColor.DisabledSubmenuArrow;
					} else if (base.IsHot) {
						arrowColor = StyleColor.HotSubmenuArrow;
					} else {
						arrowColor = StyleColor.SubmenuArrow;
					}
					ds.BackImage = style.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, colors[arrowColor], ds.RightToLeft);
					return true;
				}
			default:
				return false;
			}
		}

		/// <summary>
		/// Classic-flag setup is skipped while disposing, but ResetStyles runs in both cases. The
		/// item image is resolved from background image, index and key before layout, so the menu
		/// branch scales the resolved image to 16x16. Menu layout sizes the image cell to 16x16
		/// from styles.ToSize plus its style's inflation; standalone layout sizes the arrow to the
		/// scaled small down-arrow glyph plus inflation.
		/// </summary>
		internal override void ApplyStyle(InputPanelStyles styles) {
			if (!IsDisposing()) {
				this.SetClassicStyle(true);
				arrowRow.SetFlags(ArrowCellFlag, true);
			}
			ResetStyles();
			InputStyle style = styles.ActiveInputStyle();
			this.SetItemImage(this.ResolveImage(this.BackgroundImage(), this.ImageIndex(), this.ImageKey()));
			var componentStyle = OwnerComponent().Style;
			if (UsesMenuLayout()) {
				this.EnsureCellsVisible();
				this.SetItemImage(InputUtil.ScaleImageTo16x16(this.ItemImage()));
				base.Style = styles.GetStyle(XCoreStyles.SpreadContents);
				this.ActivatorElement().Style = styles.GetStyle(XMenuStyles.MenuItem);
				dockPanel.Style = styles.GetStyle(XCoreStyles.SpreadContents);
				imageRow.Style = styles.GetStyle(XMenuStyles.MenuImageCell);
				imageRow.Size = imageRow.Style.Inflate(styles.ToSize(16, 16));
				textRow.Style = styles.GetStyle(XMenuStyles.MenuLabelCell);
				arrowRow.Style = styles.GetStyle(XMenuStyles.SubmenuArrowCell);
				arrowElement.Style = styles.GetStyle(XMenuStyles.SubmenuArrowElement);
				arrowElement.Size = styles.ScaleSize(style.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
				textElement.Style = componentStyle.ApplyFontOverrides(styles.GetStyle(XCoreStyles.MenuText), false);
			} else {
				base.Style = componentStyle.ApplyLayout(this, styles.GetStyle(XCoreStyles.SpreadContents));
				this.ActivatorElement().Style = styles.GetStyle(XCoreStyles.SpreadContents);
				dockPanel.Style = styles.GetStyle(XElementStyles.MenuDockPanel);
				imageRow.Style = styles.GetStyle(XElementStyles.MenuImageCell);
				textRow.Style = styles.GetStyle(XElementStyles.MenuTextCell);
				arrowRow.Style = styles.GetStyle(XElementStyles.MenuDropDownCell);
				arrowElement.Style = styles.GetStyle(XCoreStyles.DropDownArrow);
				arrowElement.Size = arrowElement.Style.Inflate(styles.ScaleSize(style.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
				textElement.Style = componentStyle.ApplyFontOverrides(styles.GetStyle(XCoreStyles.NormalText), false);
			}
			imageElement.ApplyStyle(styles);
		}

		/// <summary>
		/// Theme counterpart of ApplyStyle, resolving the image first in the same way. In menu
		/// layout the image cell gets a fixed, unscaled 25x24 and the image is scaled to 16x16 at
		/// the end; standalone layout calls ResetLayout and sets the arrow cell to 16 scaled by the
		/// theme. Both branches size the arrow element from its style's BackImage, which therefore
		/// must be set.
		/// </summary>
		internal override void ApplyCoreStyle(InputPanelTheme.ThemeStyleSet theme) {
			this.SetClassicStyle(false);
			ResetStyles();
			this.SetItemImage(this.ResolveImage(this.BackgroundImage(), this.ImageIndex(), this.ImageKey()));
			var componentStyle = OwnerComponent().Style;
			base.Style = componentStyle.ApplyToAllStates(theme.GetCoreStyle(CoreStyles.OuterElement));
			Style style;
			if (UsesMenuLayout()) {
				this.EnsureCellsVisible();
				this.ActivatorElement().Style = theme.GetMenuStyle(MenuStyles.ItemInner);
				dockPanel.Style = theme.GetCoreStyle(CoreStyles.OuterElement);
				imageRow.Style = theme.GetMenuStyle(MenuStyles.ItemImageCell);
				imageRow.Size = new Size(25, 24);
				textRow.Style = theme.GetMenuStyle(MenuStyles.ItemTextCell);
				textElement.Style = componentStyle.ApplyToAllStates(theme.GetCoreStyle(CoreStyles.InnerText));
				arrowRow.Style = theme.GetMenuStyle(MenuStyles.ItemArrowCell);
				style = theme.GetMenuStyle(MenuStyles.ArrowElement);
				arrowElement.Style = style;
				arrowElement.Size = theme.ScaleSize(style.BackImage.Size);
				this.SetItemImage(InputUtil.ScaleImageTo16x16(this.ItemImage()));
			} else {
				ResetLayout();
				style = theme.GetMenuStyle(MenuStyles.DropDownElement);
				this.ActivatorElement().Style = style;
				dockPanel.Style = theme.GetMenuStyle(MenuStyles.DockPanel);
				imageRow.Style = theme.GetMenuStyle(MenuStyles.ImageCell);
				textRow.Style = theme.GetMenuStyle(MenuStyles.TextCell);
				textElement.Style = componentStyle.CreateTextStyle(theme, this, false);
				arrowRow.Style = theme.GetComboBoxStyle(ComboBoxStyles.DropDownCell);
				arrowRow.Width = theme.ScaleInteger(16);
				style = theme.GetMenuStyle(MenuStyles.DropDownArrow);
				arrowElement.Style = style;
				arrowElement.Size = theme.ScaleSize(style.BackImage.Size);
			}
			imageElement.ApplyCoreStyle(theme);
		}

		/// <summary>
		/// Inside a menu the item's hot state is copied from its activator element.
		/// </summary>
		internal override void RefreshBackground() {
			if (!IsDisposing() && IsInMenu()) {
				base.IsHot = this.ActivatorElement().IsHot;
			}
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags) {
			// Passes the hot state to the image cell only when it flipped, inside a menu and
			// outside component initialization.
			if (!IsDisposing() && IsInMenu() && !OwnerComponent().Initializing && base.IsHot ^ ((oldFlags & HotFlag) == HotFlag)) {
				imageRow.SetFlags(HotFlag, base.IsHot, false);
			}
		}

		internal override void DrawFocus(Graphics g, GaldaZoPanel panel) {
			// Example: dock panel at (0,0,100,24) with a 16-wide arrow cell gives (0,0,84,24),
			// then (2,2,80,20) after the inset; right-to-left shifts the box past the arrow,
			// giving (18,2,80,20).
			if (!IsInMenu()) {
				Rectangle bounds = panel.GetBounds(dockPanel);
				bounds.Width -= arrowRow.Width;
				if (IsRightToLeft()) {
					bounds.Offset(arrowRow.Width, 0);
				}
				bounds.Inflate(-2, -2);
				ControlPaint.DrawFocusRectangle(g, bounds, Color.Black, Color.White);
			}
		}

		public override void OnGotFocus(EventArgs e) {
			this.SetHot(true);
			base.OnGotFocus(e);
			GaldaZoPanel panel = base.HostControl as GaldaZoPanel;
			// Component GotFocus is raised only when no drop-down is open and the panel has no
			// pending focus, so focus changes while the drop-down is open are not reported.
			if (this.DropDown() == null || !this.DropDown().IsOpen()) {
				if (panel == null || !panel.PendingFocus) {
					OwnerComponent().RaiseGotFocus();
				}
			}
		}

		public override void OnLostFocus(EventArgs e) {
			this.SetHot(false);
			if (this.DropDown() == null || !this.DropDown().IsOpen()) {
				OwnerComponent().RaiseLostFocus();
			}
		}

		public override bool IsInputKey(Keys keyData) {
			// Return is claimed as input so it reaches OnKeyDown and can activate the item.
			if (keyData == Keys.Return) {
				return true;
			}
			return base.IsInputKey(keyData);
		}

		public override void OnKeyDown(KeyEventArgs e) {
			// Component handlers run first; setting Handled there stops activation.
			OwnerComponent().RaiseKeyDown(e);
			if (!e.Handled) {
				this.HandleKeyActivation(e);
			}
		}

		public override void OnKeyUp(KeyEventArgs e) {
			OwnerComponent().RaiseKeyUp(e);
			if (!e.Handled) {
				this.OnKeyNotHandled(e);
			}
		}

		public override void OnKeyPress(KeyPressEventArgs e) {
			OwnerComponent().RaiseKeyPress(e);
		}

		internal override void RefreshState() {
			base.RefreshState();
			base.Invalidate();
		}

		internal override void RefreshAppearance() {
			base.RefreshAppearance();
			base.Invalidate();
		}

		internal MenuItemBehavior Behavior() {
			// Casts, so any other layout behavior type throws.
			return (MenuItemBehavior)this.LayoutBehavior();
		}

		internal MenuDropDownBehavior DropDownBehavior() {
			return (MenuDropDownBehavior)this.DropDown();
		}

		protected virtual void SetHot(bool value) {
			if (!IsInMenu()) {
				this.ActivatorElement().IsHot = value;
			}
		}

		protected virtual void HandleKeyActivation(KeyEventArgs e) {
			// KeyData must match exactly, so Shift+Space or Ctrl+Enter do not activate; Down
			// counts only with Alt as the sole modifier.
			if (e.KeyData == Keys.Return || e.KeyData == Keys.Space || e.KeyData == Keys.F4 || e.KeyCode == Keys.Down && e.Modifiers == Keys.Alt) {
				this.ActivatorElement().Press();
				e.Handled = true;
			}
		}

		protected virtual void OnKeyNotHandled(KeyEventArgs e) {
		}

		internal override bool IsMnemonicMatch(char charCode) {
			// Needs a visible, enabled item whose text marks the character with an ampersand, e.g.
			// "&Open" matches 'o'.
			return base.IsVisible && this.IsEnabled && System.Windows.Forms.Control.IsMnemonic(charCode, this.ItemText());
		}

		internal override bool ProcessMnemonic(char charCode) {
			this.ActivatorElement().Press();
			return true;
		}
	}
}

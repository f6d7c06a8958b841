/*
 * Shows one entry of a split-button drop-down as a tree of elements: an item stack holding an
 * image cell and a text cell. When the item sits in a popup pane, ApplyThemeStyle rebuilds that
 * tree as a dock layout with an extra arrow cell. Each setter for image, image index, image key,
 * size, alignment, scaling, toggle and check state calls ApplyTheme only when the value really
 * changes. Keyboard handling here, and mouse handling in MenuItemStack, end in itemStack.Activate.
 * That calls back into OnClick, which sets the owning form's DialogResult and then raises the
 * item's Click.
 */
namespace C1.Win.GaldaZo {  using System;using System.IO;using System.Text;using System.Data;using System.Drawing;using System.Windows.Forms;using System.ComponentModel;using System.ComponentModel.Design;using System.Collections;using System.Runtime.InteropServices;using System.Globalization;using System.Threading;using System.Drawing.Imaging;using System.Diagnostics;using System.Drawing.Design;using System.Resources;using C1.Win.GaldaZo.Enums;using C1.Framework;

    internal class DropDownMenuItem : DropDownElement2, IDropDownItemLayout {
        private MenuItemStack itemStack;

        private RowPanel imageCell;

        private ImageStyleElement imageElement;

        private TextElement textElement;

        private RowPanel textCell;

        private DockPanel dockPanel;

        private RowPanel arrowCell;

        private Image image;

        private Size imageSize = InputUtil.NotSetSize;

        private InputImageAlignment imageAlignment = InputImageAlignment.MiddleCenter;

        private InputImageScaling imageScaling = InputImageScaling.Scale;

        private int imageIndex = -1;

        private string imageKey = string.Empty;

        /// <summary>
        /// All child elements are created in InitializeElement, not here.
        /// </summary>
        internal DropDownMenuItem(IDropDownItem menu) : base(menu) {}

        protected override void InitializeElement() {
            base.InitializeElement();
            // IsMeasureValid is read by MenuItemTextElement.RenderContent; while it is true and
            // the item is not in a popup pane, text that does not fit is cut down to an ellipsis.
            this.IsMeasureValid = true;
            // Builds the default tree: item stack, then image cell and text cell in that order,
            // each holding its element. BuildItemLayout later replaces the stack's direct children
            // but reuses these same cells.
            this.itemStack = new MenuItemStack(this);
            this.imageCell = new RowPanel();
            this.imageElement = new ImageStyleElement(this);
            this.textCell = new RowPanel();
            this.textElement = new MenuItemTextElement(this);
            this.textElement.Text = string.Empty;
            this.itemStack.Children.Add(this.imageCell);
            this.itemStack.Children.Add(this.textCell);
            this.imageCell.Children.Add(this.imageElement);
            this.textCell.Children.Add(this.textElement);
            this.Children.Add(this.itemStack);
        }

        /// <summary>
        /// Moves the existing image and text cells into a dock panel: image docked left, a fresh
        /// arrow cell docked right, text filling the rest. The fill cell is added last so it takes
        /// only the space the two docked cells leave. A dock panel from an earlier call is cleared
        /// and reused.
        /// </summary>
        private void BuildItemLayout() {
            if (this.dockPanel != null) {
                this.dockPanel.Children.Clear();
            }
            else {
                this.dockPanel = new DockPanel();
            }
            this.arrowCell = new RowPanel();
            this.itemStack.Children.Clear();
            this.itemStack.Children.Add(this.dockPanel);
            this.dockPanel.AddChild(this.imageCell, System.Windows.Forms.DockStyle.Left);
            this.dockPanel.AddChild(this.arrowCell, System.Windows.Forms.DockStyle.Right);
            this.dockPanel.AddChild(this.textCell, System.Windows.Forms.DockStyle.Fill);
            // The rebuilt layout starts unpressed, and the item stops taking focus from here on.
            this.itemStack.IsPressed = false;
            base.Focusable = false;
        }

        /// <summary>
        /// Reports the item's own image size only until IsHotStyled is set; after that it reports
        /// InputUtil.NotSetSize. y and z below follow the same rule with their own defaults.
        /// </summary>
        Size IDropDownItemLayout.x {
            get {
                if (!this.IsHotStyled) 
                {
                    return this.IsReadOnly;
                }
                return InputUtil.NotSetSize;
            }
        }

        InputImageAlignment IDropDownItemLayout.y {
            get {
                if (!this.IsHotStyled) 
                {
                    return this.IsMultiLine;
                }
                return InputImageAlignment.MiddleCenter;
            }
        }

        InputImageScaling IDropDownItemLayout.z {
            get {
                if (!this.IsHotStyled) 
                {
                    return this.IsSearchable;
                }
                return InputImageScaling.Scale;
            }

        }

        /// <summary>
        /// Exposes the item stack, the element that receives mouse input and activation.
        /// </summary>
        internal MenuItemStack IsMouseCaptured {
            get {
                return this.itemStack;
            }
        }

        internal RowPanel IsDisposing {
            get {
                return this.imageCell;
            }

        }

        internal string Text {
            get {
                return this.textElement.Text;
            }
            set {
                this.textElement.Text = value;
            }
        }

        /// <summary>
        /// The image actually shown by the image element. It is recomputed from Image,
        /// IsRecentlyClosed and IsPopupVisible on every ApplyThemeStyle, so values set here
        /// directly are overwritten on the next theme pass.
        /// </summary>
        internal Image IsCloseDelayed {
            get {
                return this.imageElement.Image;
            }
            set {
                this.imageElement.Image = value;
            }
        }

        /// <summary>
        /// Source image. A change re-runs ApplyTheme, which recomputes the displayed image.
        /// </summary>
        internal Image Image {
            get {
                return this.image;
            }
            set {
                if (this.image != value) {
                    this.image = value;
                    this.ApplyTheme();
                }
            }

        }

        /// <summary>
        /// Image index. A non-negative index clears the image key, so index and key are never both
        /// in effect. A negative value leaves the key alone.
        /// </summary>
        internal int IsRecentlyClosed {
            get {
                return this.imageIndex;
            }
            set {
                if (value != this.imageIndex) {
                    if (value >= 0) {
                        this.imageKey = string.Empty;
                    }
                    this.imageIndex = value;
                    this.ApplyTheme();
                }
            }

        }

        /// <summary>
        /// Image key. A non-empty key resets the index to -1. A null value differs from the empty
        /// default and then reaches value.Length, which throws, so pass string.Empty to clear it.
        /// </summary>
        internal string IsPopupVisible {
            get {
                return this.imageKey;
            }
            set {
                if (value != this.imageKey) {
                    if (value.Length > 0) {
                        this.imageIndex = -1;
                    }
                    this.imageKey = value;
                    this.ApplyTheme();
                }
            }

        }

        /// <summary>
        /// Compares width and height one by one, so assigning an equal size does not trigger
        /// ApplyTheme.
        /// </summary>
        internal Size IsReadOnly {
            get {
                return this.imageSize;
            }
            set {
                if (this.imageSize.Width != value.Width || this.imageSize.Height != value.Height) {
                    this.imageSize = value;
                    this.ApplyTheme();
                }
            }

        }

        internal InputImageAlignment IsMultiLine {
            get {
                return this.imageAlignment;
            }
            set {
                if (this.imageAlignment != value) {
                    this.imageAlignment = value;
                    this.ApplyTheme();
                }
            }

        }

        internal InputImageScaling IsSearchable {
            get {
                return this.imageScaling;
            }
            set {
                if (this.imageScaling != value) {
                    this.imageScaling = value;
                    this.ApplyTheme();
                }
            }

        }

        /// <summary>
        /// Toggle mode is stored on the item stack; there it also drives the pressed state from the
        /// check state.
        /// </summary>
        internal bool IsSorted {
            get {
                return this.itemStack.IsToggle;
            }
            set {
                if (this.itemStack.IsToggle != value) {
                    this.itemStack.IsToggle = value;
                    this.ApplyTheme();
                }
            }

        }

        internal bool Checked {
            get {
                return this.itemStack.IsChecked;
            }
            set {
                if (this.itemStack.IsChecked != value) {
                    this.itemStack.IsChecked = value;
                    this.ApplyTheme();
                }
            }

        }

        /// <summary>
        /// Returns -1 while the item stack sizes its own height; otherwise returns the fixed
        /// height.
        /// </summary>
        internal override int ExplicitHeight {
            get {
                if (!this.itemStack.AutoHeight) {
                    return this.itemStack.Height;
                }
                return -1;
            }

            set {
                this.itemStack.Height = value;
            }

        }

        /// <summary>
        /// Returns -1 while the item stack sizes its own width; otherwise returns the fixed width.
        /// </summary>
        internal override int ExplicitWidth {
            get {
                if (!this.itemStack.AutoWidth) {
                    return this.itemStack.Width;
                }
                return -1;
            }

            set {
                this.itemStack.Width = value;
            }

        }

        internal override Element RootElement {
            get {
                return this.itemStack;
            }
        }

        internal override void ApplyThemeStyle(SplitButtonTheme theme) {
            // The displayed image is worked out first, because the toggle image-cell style chosen
            // below depends on whether an image exists.
            this.IsCloseDelayed = this.GetDropDownImage(this.Image, this.IsRecentlyClosed, this.IsPopupVisible);
            StyleOverride itemStyle = this.DropDownItem.Style;
            base.Style = itemStyle.ApplyToStyle(theme[CoreStyles.OuterElement]);
            base.Style.Margins = theme.BorderThickness;
            // Popup-pane branch. The dock layout is built on the first pass, or again whenever
            // RightToLeft no longer matches theme.HasNoImage. It then sets IsHotStyled, which
            // switches the focus, key and mouse handlers to their popup behaviour.
            if (this.IsPopupPane) {
                if ((this.IsHotStyled == false) || (base.RightToLeft != theme.HasNoImage)) {
                    this.BuildItemLayout();
                    this.IsHotStyled = true;
                    base.RightToLeft = theme.HasNoImage;
                }
                this.itemStack.Style = theme[MenuStyles.ItemInner];
                this.dockPanel.Style = theme[CoreStyles.OuterElement];
                Style imageBorder = theme[MenuStyles.ItemImageCell];
                // An enabled toggle item gets a separate image-cell style, with one variant for an
                // item with an image and one for an item without.
                if ((this.IsSorted) && (base.Enabled)) {
                    if (this.IsCloseDelayed != null) {
                        imageBorder = theme[MenuStyles.ToggleButtonImageCell];
                    }
                    else {
                        imageBorder = theme[MenuStyles.ToggleButtonNoImageCell];
                    }
                }
                // When the theme gives BorderWidth (any value above -1), the image column gets
                // that fixed width and a height of 16. Its colours come from BackColorLight and
                // BorderColor, and each is applied only if not empty. The changes are made on the
                // style object that the theme indexer returned.
                if (theme.BorderWidth > -1) {
                    System.Drawing.Size imageCellSize = new Size(theme.BorderWidth,16);
                    this.imageCell.Size = imageCellSize;
                    imageBorder.BackImage = null;
                    if (theme.BackColorLight != Color.Empty) {
                        imageBorder.BackColor = theme.BackColorLight;
                        imageBorder.Pressed.BackColor = imageBorder.BackColor;
                        imageBorder.Disabled.BackColor = Color.Transparent;
                        imageBorder.Hot.BackColor = Color.Transparent;
                    }
                    if (theme.BorderColor != Color.Empty) {
                        imageBorder.BorderEdges.Right = theme.BorderColor;
                        imageBorder.Border = new C1.Framework.Thickness(0, 0, 1, 0);
                        imageBorder.Pressed.Border = imageBorder.Border;
                        imageBorder.Pressed.BorderEdges = imageBorder.BorderEdges;
                        imageBorder.Disabled.Border = imageBorder.Border;
                        imageBorder.Disabled.BorderEdges = imageBorder.BorderEdges;
                    }
                }
                else {
                    if (imageBorder.BackImage != null) {
                        this.imageCell.Size = imageBorder.BackImage.Size;
                    }
                    imageBorder.BorderEdges.Right = ((SolidBrush)(theme.GetBrush(InputThemeBrush.ImageBarSeparator))).Color;
                    imageBorder.Border = new C1.Framework.Thickness(0, 0, 1, 0);
                    imageBorder.Pressed.Border = imageBorder.Border;
                    imageBorder.Pressed.BorderEdges = imageBorder.BorderEdges;
                    imageBorder.Disabled.Border = imageBorder.Border;
                    imageBorder.Disabled.BorderEdges = imageBorder.BorderEdges;
                    imageBorder.BackBrush = theme.GetBrush(InputThemeBrush.ImageBarBackground);
                    imageBorder.Pressed.BackBrush = imageBorder.BackBrush;
                    imageBorder.Disabled.BackBrush = imageBorder.BackBrush;
                }
                this.imageCell.Style = imageBorder;
                this.textCell.Style = theme[MenuStyles.ItemTextCell];
                this.textElement.Style = itemStyle.ApplyToStyle(theme[CoreStyles.InnerText]);
                // The arrow column is as wide as the ItemArrowCell style's horizontal padding,
                // with a height of 24.
                this.arrowCell.Size = new Size(theme[MenuStyles.ItemArrowCell].Padding.Width, 24);
                this.IsCloseDelayed = InputUtil.ScaleImageTo16x16(this.IsCloseDelayed);
            }
            else {
                this.ResetStylePadding();
                this.itemStack.Style = theme[CoreStyles.ButtonInner];
                this.imageCell.Style = theme[CoreStyles.ButtonImageCell];
                this.textCell.Style = theme[CoreStyles.ButtonTextCell];
                this.textElement.Style = itemStyle.CreateTextStyle(theme, this, false);
            }
            this.imageElement.ApplyImageStyle(theme);
        }

        /// <summary>
        /// Once IsHotStyled is set, the item takes its hot state from the item stack, which gets it
        /// from the mouse.
        /// </summary>
        internal override void OnHotChanged() {
            if (this.IsHotStyled) {
                base.IsHot = this.itemStack.IsHot;
            }
        }

        /// <summary>
        /// The hot or pressed branch flag is pushed down to the image cell, text cell and text
        /// element whenever the current state differs from the matching bit in flags. This keeps
        /// all three drawn in the same state as the item.
        /// </summary>
        protected override void OnStateChanged(Element.ElementFlags flags) {
            if (base.IsHot ^ (((flags & Element.ElementFlags.HotBranch) == Element.ElementFlags.HotBranch))) {
                this.imageCell.SetFlags(Element.ElementFlags.HotBranch, base.IsHot, false);
                this.textCell.SetFlags(Element.ElementFlags.HotBranch, base.IsHot, false);
                this.textElement.SetFlags(Element.ElementFlags.HotBranch, base.IsHot, false);
            }
            if (base.IsPressed ^ (((flags & Element.ElementFlags.PressedBranch) == Element.ElementFlags.PressedBranch))) {
                this.imageCell.SetFlags(Element.ElementFlags.PressedBranch, base.IsPressed, false);
                this.textCell.SetFlags(Element.ElementFlags.PressedBranch, base.IsPressed, false);
                this.textElement.SetFlags(Element.ElementFlags.PressedBranch, base.IsPressed, false);
            }
        }

        /// <summary>
        /// Copies the element's check state back to the drop-down item after a refresh, so a toggle
        /// flipped by the user is reflected there.
        /// </summary>
        internal override void OnRefresh() {
            base.OnRefresh();
            IDropDownItem dd = this.DropDownItem;
            if (dd.Checked != this.Checked) {
                dd.Checked = this.Checked;
            }
        }

        /// <summary>
        /// DialogResult is set on the host form before Click is raised. A dialog that shows this
        /// menu therefore already holds the item's result when handlers run.
        /// </summary>
        internal override void OnClick() {
            IDropDownItem dd = this.DropDownItem;
            if (dd.SplitButton != null) {
                Form form = dd.SplitButton.Control.FindForm();
                if (form != null) {
                    form.DialogResult = this.DropDownItem.DialogResult;
                }
            }
            dd.RaiseClick(true);
            base.OnClick();
        }

        /// <summary>
        /// Before IsHotStyled is set, keyboard focus is what highlights the item.
        /// </summary>
        public override void OnGotFocus(EventArgs e) {
            if (!this.IsHotStyled) {
                this.itemStack.IsHot = true;
            }
            base.OnGotFocus(e);
            this.DropDownItem.RaiseGotFocus();
        }

        public override void OnLostFocus(EventArgs e) {
            if (!this.IsHotStyled) {
                this.itemStack.IsHot = false;
                // Losing focus cancels a press that is still pending, except on a toggle item,
                // whose pressed state shows its check state.
                if (!this.IsSorted) {
                    this.itemStack.IsPressed = false;
                }
            }
            base.OnLostFocus(e);
            this.DropDownItem.RaiseLostFocus();
        }

        public override bool IsInputKey(Keys keyData) {
            switch (keyData) {
                case Keys.Return: 
                    return true;
                case Keys.Escape: 
                // This label is 1|2|8|16 | Shift, which is Keys.Escape | Keys.Shift. Escape and
                // Shift+Escape are claimed only while a non-popup item is held pressed, so OnKeyUp
                // can cancel the press.
                case (((Keys.LButton | Keys.RButton) | Keys.Back) | Keys.ShiftKey) | Keys.Shift: 
                    if (!this.IsHotStyled && this.itemStack.IsPressed) {
                        return true;
                    }
                    break;
            } // switch
            return base.IsInputKey(keyData);
        }

        public override void OnKeyDown(KeyEventArgs e) {
            // The item's own KeyDown handlers run first; setting Handled skips the default
            // handling below.
            this.DropDownItem.RaiseKeyDown(e);
            if (!e.Handled) {
                if (e.KeyData == Keys.Return) {
                    this.itemStack.Activate();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Space) {
                    // Space with no modifier or with Shift only. In a popup pane it activates at
                    // once; otherwise it presses the item and OnKeyUp completes the press.
                    if ((int)e.Modifiers == 0 || (e.Modifiers == Keys.Shift)) {
                        if (this.IsHotStyled) {
                            this.itemStack.Activate();
                        }
                        else {
                            this.itemStack.IsPressed = true;
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        public override void OnKeyUp(KeyEventArgs e) {
            this.DropDownItem.RaiseKeyUp(e);
            if (!e.Handled) {
                // Completes a keyboard press started in OnKeyDown: releasing Space activates the
                // item, and Escape releases it without activating.
                if (!this.IsHotStyled && this.itemStack.IsPressed) {
                    if ((int)e.Modifiers == 0 || (e.Modifiers == Keys.Shift)) {
                        if (e.KeyCode == Keys.Space) {
                            this.itemStack.Activate();
                            e.Handled = true;
                        }
                        else if (e.KeyCode == Keys.Escape) {
                            this.itemStack.IsPressed = false;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        public override void OnKeyPress(KeyPressEventArgs e) {
            this.DropDownItem.RaiseKeyPress(e);
        }

        internal override bool HandleKeyChar(char charCode) {
            // Matches only when the item is visible and enabled and charCode is the mnemonic
            // marked with '&' in Text.
            return (base.IsVisible && this.IsEnabled && System.Windows.Forms.Control.IsMnemonic(charCode, this.Text));
        }

        /// <summary>
        /// Moves focus to the item and activates it; it always reports the mnemonic as handled.
        /// </summary>
        internal override bool ProcessMnemonic(char charCode) {
            this.HasFocus(true);
            this.itemStack.Activate();
            return true;
        }
    }
}

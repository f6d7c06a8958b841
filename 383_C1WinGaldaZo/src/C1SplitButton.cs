/*
 * Implements a split button: the main part behaves as an ordinary button, and a drop-down part at
 * one side opens a popup menu built from the drop-down items. Mouse movement sets hover flags by
 * testing against _dropDownButtonBounds, which OnLayout computes. A press on the drop-down part
 * goes through ClickDropDown to the DroppedDown setter, which creates the popup form on first use,
 * links the pane elements to it and opens it. The popup reports opening and closing back through
 * the IDropDownController members, which raise DropDownOpened and DropDownClosed and record the
 * close-up time. Appearance comes from an InputTheme that is built on demand, discarded when the
 * visual style, right-to-left setting or item style changes, and partly overwritten from a theme
 * proxy in OnThemeChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.GaldaZo;
using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Represents a composite button control supporting drop-down item list.
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [LicenseProvider]
    [C1Description("C1SplitButton", "Represents a composite button control supporting drop-down item list.")]
    [ToolboxBitmap(typeof(C1Button), "C1SplitButton.png")]
    [Designer(typeof(C1SplitButtonDesigner))]
    [DefaultProperty("Items")]
    public partial class C1SplitButton : C1Button, IDropDownController, INode, ISplitButton, IC1ThemeControlEx2
    {
        /// <summary>
        /// Backing store for IDropDownController.ClosingUp; this class only stores the value, and
        /// the popup side sets and reads it through the interface.
        /// </summary>
        private bool _closingUp;
        /// <summary>
        /// Backing store for IDropDownController.StayHotOnCloseUp; it is kept here for the popup
        /// side and is not read anywhere else in this class.
        /// </summary>
        private bool _stayHotOnCloseUp;
        /// <summary>
        /// Hover and press flags passed to the drop-down painting: _buttonHot is set while the
        /// mouse is anywhere over the control, _dropDownHot only while it is inside
        /// _dropDownButtonBounds, and _pressed from mouse down until mouse up or close-up.
        /// </summary>
        private bool _buttonHot, _dropDownHot, _pressed;
        /// <summary>
        /// UTC tick count at the last close-up; ClickDropDown compares against it to ignore a
        /// reopen request that arrives too soon after the popup closed.
        /// </summary>
        private long _closeUpTick;

        /// <summary>
        /// Created on the first read of Items, not in the constructor.
        /// </summary>
        private DropDownItemCollection _items;
        private Image _dropDownImage;
        /// <summary>
        /// Client-coordinate area of the drop-down part; OnLayout recomputes it, and it stays empty
        /// until a layout runs while a visual style renderer exists.
        /// </summary>
        private Rectangle _dropDownButtonBounds;
        /// <summary>
        /// Image list tracked by DetachImageList, which unsubscribes its RecreateHandle and
        /// Disposed handlers and clears this field.
        /// </summary>
        private ImageList _imageList;

        /// <summary>
        /// Created by the DroppedDown setter on the first open and released by DestroyPopupForm; it
        /// is null before the first open and after disposal.
        /// </summary>
        private BasePopupForm _popupForm;
        /// <summary>
        /// Holds the elements shown in the popup; created in Initialize and disposed together with
        /// the control.
        /// </summary>
        private XInputDropDownPane _dropDownPane;

        /// <summary>
        /// Cached theme, paired with _themeStyle, the visual style it was built for; the Theme
        /// getter rebuilds it when the two no longer match.
        /// </summary>
        private InputTheme _theme;
        private VisualStyle _themeStyle;

        private ImageList _dropDownImageList;

        /// <summary>
        /// Initializes a new instance of the C1SplitButton class.
        /// </summary>
        public C1SplitButton()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            // The pane must exist before ItemStyle is assigned, because item style changes reset
            // Theme, and the Theme setter calls ReapplyTheme, which applies the theme to this
            // pane.
            _dropDownPane = CreateDropDownPane();

            this.DoubleBuffered = true;

            this.ItemStyle = new DropDownItemStyle();
            // Any item style change discards the cached theme, so the next read rebuilds it with
            // the new item style and the pane is re-themed at once.
            this.ItemStyle.PropertyChanged += new PropertyChangedEventHandler(ItemStyle_PropertyChanged);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // IsDisposed is checked before the base Dispose runs, which sets it, so a second call
            // does not release the pane again.
            if (disposing && !this.IsDisposed)
            {
                // The popup is torn down before the pane whose elements it hosts, and the pane
                // field is then nulled.
                DestroyPopupForm();
                _dropDownPane.Dispose();
                _dropDownPane = null;

                // Only a theme that was actually built is disposed; if Theme was never read there
                // is nothing to release.
                if (_theme != null)
                    _theme.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void DestroyPopupForm()
        {
            if (_popupForm != null)
            {
                // The view element is detached from the popup before the form is disposed, and the
                // field is cleared so the next DroppedDown = true builds a fresh popup.
                _popupForm.XView.Element = null;
                _popupForm.Dispose();
                _popupForm = null;
            }
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Assigned once in Initialize through the private setter, so the PropertyChanged
        /// subscription made there stays attached to the one instance the designer serializes by
        /// content.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1SplitButton.ItemStyle", "The style of DropDownItem components on this button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DropDownItemStyle ItemStyle { get; private set; }

        /// <summary>
        /// Indicates whether the <see cref="ItemStyle"/> property should be persisted.
        /// </summary>
        protected bool ShouldSerializeItemStyle()
        {
            // The item style is persisted only when it reports values worth serializing.
            return ItemStyle.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="ItemStyle"/> property to its default value.
        /// </summary>
        protected void ResetItemStyle()
        {
            ItemStyle.Reset();
        }

        private void ItemStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Theme = null;
        }

        /// <summary>
        /// Gets the collection of drop down items on this button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SplitButton.Items", "Gets the collection of drop down items on this button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(DropDownItemsEditor), typeof(UITypeEditor))]
        public DropDownItemCollection Items
        {
            get
            {
                // Created on first access with this button as owner, so any reader, including
                // designer serialization, always gets a collection and never null.
                if (_items == null)
                {
                    _items = new DropDownItemCollection(this);
                }
                return _items;
            }
        }

        /// <summary>
        /// Gets or sets an image to display inside the dropdown button.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DropDownImage
        {
            get { return _dropDownImage; }
            set { _dropDownImage = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ImageList"/> that contains the <see cref="ImageIndex"/> of drop down items on the button.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1SplitButton.DropDownImageList", "The ImageList to get the images to display in the drop down items.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(null)]
        public ImageList DropDownImageList
        {
            get { return _dropDownImageList; }
            set
            {
                // Assigning the list that is already set does nothing; a different list, including
                // null, re-applies the theme to the drop-down pane.
                if (_dropDownImageList != value)
                {
                    _dropDownImageList = value;
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index in the image list at where to get the image associated with the item or button.
        /// </summary>
        [RelatedImageList("ImageList")]
        public new int ImageIndex
        {
            // Hides the base member only to attach the RelatedImageList attribute; the value
            // itself is still stored by the base class, and ImageKey below does the same.
            get { return base.ImageIndex; }
            set { base.ImageIndex = value; }
        }

        /// <summary>
        /// Gets or sets the key of the image in the associated image list of the item or button.
        /// </summary>
        [RelatedImageList("ImageList")]
        public new string ImageKey
        {
            get { return base.ImageKey; }
            set { base.ImageKey = value; }
        }

        /// <summary>
        /// Get or sets the default item, which should be raised with the <see cref="OnClick"/> method in addition to the OnDropDownItemClicked method.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DropDownItem DefaultItem { get; set; }

        /// <summary>
        /// Occurs when a <see cref="DropDownItem">DropDownItem</see> is clicked.
        /// </summary>
        [C1Description("C1SplitButton.DropDownItemClicked", "Occurs when a DropDownItem is clicked.")]
        [C1Category("Behavior")]
        public event DropDownItemClickedEventHandler DropDownItemClicked;

        /// <summary>
        /// Raises an <see cref="DropDownItemClicked">DropDownItemClicked</see> event.
        /// </summary>
        /// <param name="e">A <see cref="DropDownItemClickedEventArgs">DropDownItemClickedEventArgs</see> that contains the event data.</param>
        protected virtual void OnDropDownItemClicked(DropDownItemClickedEventArgs e)
        {
            // Raised from OnClick for DefaultItem, and from RaiseDropDownItemClicked, which lets
            // other types in the assembly report an item picked in the popup.
            if (DropDownItemClicked != null)
                DropDownItemClicked(this, e);
        }

        /// <summary>
        /// Internal entry point that routes through the protected virtual method, so overrides of
        /// OnDropDownItemClicked also see items picked in the popup.
        /// </summary>
        internal void RaiseDropDownItemClicked(DropDownItemClickedEventArgs args)
        {
            OnDropDownItemClicked(args);
        }

        /// <summary>
        /// Occurs when the dropdown has been closed.
        /// </summary>
        [C1Description("C1SplitButton.DropDownClosed", "Occurs when the dropdown has been closed.")]
        [C1Category("DropDown")]
        public event DropDownClosedEventHandler DropDownClosed;

        /// <summary>
        /// Raises the <see cref="DropDownClosed"/> event.
        /// </summary>
        /// <param name="e"><see cref="DropDownClosedEventArgs"/> containing event data.</param>
        protected virtual void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            // After the handlers run, stops listening to the hosting DropDownForm's visibility,
            // undoing the subscription made in OnDropDownOpened.
            if (DropDownClosed != null)
                DropDownClosed(this, e);

            DropDownForm df = this.FindForm() as DropDownForm;
            if (df != null)
                df.VisibleChanged -= new EventHandler(Parent_VisibleChanged);
        }

        /// <summary>
        /// Occurs after the dropdown is opened.
        /// </summary>
        [C1Description("C1SplitButton.DropDownOpened", "Occurs after the dropdown is opened.")]
        [C1Category("DropDown")]
        public event EventHandler DropDownOpened;

        /// <summary>
        /// Raises the <see cref="DropDownOpened"/> event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> containing event data.</param>
        protected virtual void OnDropDownOpened(EventArgs e)
        {
            // After the handlers run, and when this button sits on a DropDownForm, subscribes to
            // that form's VisibleChanged, so the popup follows the host form until
            // OnDropDownClosed removes the handler.
            if (DropDownOpened != null)
                DropDownOpened(this, e);

            DropDownForm df = this.FindForm() as DropDownForm;
            if (df != null)
                df.VisibleChanged += new EventHandler(Parent_VisibleChanged);
        }

        private void Parent_VisibleChanged(object sender, EventArgs e)
        {
            // Any visibility change of the host form, showing as well as hiding, closes an open
            // popup; a popup already in its close-up is skipped so closing does not start twice.
            if (_popupForm != null && !_popupForm.ClosingUp)
                _popupForm.ClosePopup();
        }

        #endregion object model

        #region Events/Overrides

        protected override void InitLayout()
        {
            base.InitLayout();
            // Forces a layout as soon as the control is sited, so _dropDownButtonBounds is
            // computed before the first paint and the first hit test.
            this.PerformLayout();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The drop-down bounds depend on the client size, so the control lays out again each
            // time it becomes visible.
            if (this.Visible) this.PerformLayout();
        }

        /// <summary>
        /// Determines the preferred size. For Windows Classic Themes or buttons of FlatStyle: Standard it delegates the task to the base.
        /// </summary>
        /// <param name="proposedSize">The size that is the upper limit.</param>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // The height always comes from the base; only the width can grow past the base value.
            Size basePSize = base.GetPreferredSize(proposedSize);

            // Starts from a fixed 10 plus the drop-down part width, so this estimate depends on
            // OnLayout having run; with empty bounds the drop-down part contributes nothing.
            int width = 10 + _dropDownButtonBounds.Width;
            int imageWidth = (this.Image != null) ? this.Image.Width : 0;
            // Empty text counts as zero width instead of being measured with the control font.
            int textWidth = (this.Text == "") ? 0 : TextRenderer.MeasureText(this.Text, this.Font).Width;
            // Stacked or overlaid layouts need only the wider of image and text, while
            // side-by-side layouts need both; for example, a 16-wide drop-down part, a 16-wide
            // image and 40-wide text give 10+16+16+40 = 82 for ImageBeforeText and 10+16+40 = 66
            // for ImageAboveText.
            switch (this.TextImageRelation)
            {
                case TextImageRelation.ImageAboveText:
                case TextImageRelation.TextAboveImage:
                case TextImageRelation.Overlay:
                    width += Math.Max(imageWidth, textWidth);
                    break;
                default:
                    width += imageWidth + textWidth;
                    break;
            }
            // Never shrinks below the base preferred width; with a base width of 75 and the 82
            // above, the result is 82.
            return new Size(Math.Max(basePSize.Width, width), basePSize.Height);
        }

        /// <summary>
        /// Gets the size to use when the height and width of the C1SplitButton are not set explicitly in code or in the Windows Form Designer.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                // Default size of 115 by 23 when the size is not set explicitly.
                return new System.Drawing.Size(115, 23);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Set before the base handler runs, so any repaint it triggers already shows the
            // pressed state.
            _pressed = true;
            base.OnMouseDown(mevent);
            // The popup is toggled on mouse down rather than on click, and only when the pointer
            // is over the drop-down part.
            if (_dropDownHot)
            {
                ClickDropDown();
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Clears the press and repaints the whole control, since either part may have been
            // drawn pressed.
            _pressed = false;
            this.Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            // A click landing on the drop-down part is swallowed entirely: no Click event and no
            // DefaultItem report, since mouse down has already toggled the popup.
            if (!_dropDownHot)
            {
                base.OnClick(e);

                // After the normal Click, DefaultItem, when set, is reported through
                // DropDownItemClicked just as if it had been picked from the list.
                if (this.DefaultItem != null)
                    this.OnDropDownItemClicked(new DropDownItemClickedEventArgs(this.DefaultItem));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving clears both hover flags but leaves _pressed as it is; mouse up or close-up
            // clears it.
            _dropDownHot = false;
            _buttonHot = false;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _buttonHot = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            bool oldDropDownHot = _dropDownHot;
            // Recomputed on every move, but only the drop-down area is invalidated, and only when
            // the pointer crosses its edge, so moving within one part causes no repaint.
            _dropDownHot = _dropDownButtonBounds.Contains(mevent.Location);
            if (oldDropDownHot != _dropDownHot)
            {
                this.Invalidate(_dropDownButtonBounds);
            }

            base.OnMouseMove(mevent);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Without a visual style renderer the bounds keep their previous value.
            if (this.VisualStyleRenderer != null)
            {
                if (this.RightToLeft != RightToLeft.Yes)
                {
                    // Left-to-right places the drop-down part at the right edge, inset by 2 on
                    // every side; with a 115 by 23 client area and a drop-down width w, the
                    // rectangle starts at x = 113 - w, y = 2, with height 19.
                    _dropDownButtonBounds = new Rectangle(this.ClientRectangle.Right - VisualStyleRenderer.DropDownButtonWidth - 2, 2, VisualStyleRenderer.DropDownButtonWidth, this.ClientRectangle.Height - 4);
                }
                else
                {
                    // Right-to-left mirrors the part to the left edge, starting at x = 2 with the
                    // same width and height.
                    _dropDownButtonBounds = new Rectangle(this.ClientRectangle.Left + 2, 2, VisualStyleRenderer.DropDownButtonWidth, this.ClientRectangle.Height - 4);
                }
            }

            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // FlatStyle.System is skipped here because WndProc paints the drop-down part for that
            // style.
            if (this.FlatStyle != FlatStyle.System)
            {
                // The drop-down part is drawn hot and pressed for as long as the popup is visible,
                // and the button part is drawn hot while the control has focus.
                VisualStyleRenderer.DrawDropDownPortion(e.Graphics, Theme[DropDownArrowState.Normal], _dropDownButtonBounds, _buttonHot || this.Focused, _dropDownHot || this.DroppedDown, _pressed || this.DroppedDown, this.Enabled, this.RightToLeft == RightToLeft.Yes);
            }
        }

        protected override void OnVisualStyleChanged(EventArgs e)
        {
            base.OnVisualStyleChanged(e);
            // A visual style change discards the cached theme so the next read builds one for the
            // new style.
            Theme = null;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // Laying out again moves the drop-down part to the other side, and the theme is
            // rebuilt because InputTheme.GetTheme takes the right-to-left flag.
            PerformLayout();
            Theme = null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only unmodified keys and Alt combinations are examined; any other modifier passes
            // straight to the base.
            if (e.Modifiers == Keys.None)
            {
                switch (e.KeyCode)
                {
                    // Return and Escape close the popup but leave Handled unset, so the base
                    // handler and subscribers still receive the key.
                    case Keys.Return:
                    case Keys.Escape:
                        this.DroppedDown = false;
                        break;
                    case Keys.F4:
                        // F4 toggles the popup and is marked handled.
                        this.DroppedDown = !this.DroppedDown;
                        e.Handled = true;
                        break;
                }
            }
            else if (e.Modifiers == Keys.Alt)
            {
                // Alt+Up closes only while the popup is open and Alt+Down opens only while it is
                // closed; other Alt keys pass through unhandled.
                if (this.DroppedDown)
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        this.DroppedDown = false;
                        e.Handled = true;
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.Down)
                    {
                        this.DroppedDown = true;
                        e.Handled = true;
                    }
                }
            }

            // The base handler always runs, even for keys marked handled above.
            base.OnKeyDown(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (_popupForm != null)
            {
                // An existing popup follows the control font.
                _popupForm.Font = this.Font;
            }
        }

        private void AdjustClientRect(ref Win32.RECT rcClient)
        {
            // Narrows the passed rectangle in place by a fixed 24 on its right edge.
            rcClient.right -= 24;
        }

        private void PaintDropDownPart(Message m)
        {
            // Draws straight onto the window handle, because OnPaint skips FlatStyle.System;
            // unlike OnPaint it passes the raw hover and press flags without adding focus or the
            // dropped-down state.
            using (Graphics graphics = Graphics.FromHwnd(m.HWnd))
            {
                VisualStyleRenderer.DrawDropDownPortion(graphics, Theme[DropDownArrowState.Normal], _dropDownButtonBounds, _buttonHot, _dropDownHot, _pressed, this.Enabled, this.RightToLeft == RightToLeft.Yes);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base handles the message first, so the drop-down part is drawn over whatever the
            // base painted.
            base.WndProc(ref m);

            int msg = m.Msg;
            // Exactly two message codes lead to PaintDropDownPart, and only when FlatStyle is
            // System; every other message just returns after base handling.
            if (msg != 10)
            {
                if ((msg == 15) && (this.FlatStyle == FlatStyle.System))
                {
                    this.PaintDropDownPart(m);
                }
                return;
            }
            if (this.FlatStyle == FlatStyle.System)
            {
                this.PaintDropDownPart(m);
            }
        }

        /// <summary>
        /// Processes control-specific accelerator keys to alter the input.
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
        public override bool PreProcessMessage(ref Message m)
        {
            // One specific key-down message with no modifier keys toggles the popup and is
            // consumed here by returning true, so it is not processed further; anything else goes
            // to the base.
            if ((m.Msg == 0x100) && (ModifierKeys == Keys.None) && ((int)m.WParam == 0x73))
            {
                DroppedDown = !DroppedDown;
                return true;
            }
            return base.PreProcessMessage(ref m);
        }

        #endregion Events

        #region DropdDown support

        internal XInputDropDownPane CreateDropDownPane()
        {
            // The pane is a menu pane bound to this button.
            return new XInputMenuPane(this);
        }

        internal BasePopupForm CreatePopupForm()
        {
            return new MenuPopupForm(this);
        }

        internal virtual bool DropDownIsEmpty
        {
            // True when the pane holds no elements; the DroppedDown setter then opens nothing.
            get { return (_dropDownPane.GetElements().Count == 0); }
        }

        internal bool InDesignMode
        {
            get { return this.DesignMode; }
        }

        internal override bool HoldPressed
        {
            // Reports the button as held pressed for as long as the popup is visible.
            get { return DroppedDown; }
        }

        /// <summary>
        /// Determines if the drop down portion of the current control is visible.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown
        {
            // Open means the popup exists and is visible; a popup that was created but is hidden
            // counts as closed.
            get { return (_popupForm != null && _popupForm.Visible); }
            set
            {
                // Assigning the current state does nothing, so repeated sets have no effect.
                if ((value != DroppedDown))
                {
                    // Opening needs the control to be enabled and visible; assigning true
                    // otherwise falls through to the closing branch.
                    if (value && this.Enabled && this.Visible)
                    {
                        // The popup is created on the first open; if creation yields null, or the
                        // cached popup is already disposed, the setter returns silently and
                        // DroppedDown stays false.
                        if (_popupForm == null)
                        {
                            _popupForm = CreatePopupForm();
                            if (_popupForm == null)
                                return;
                        }
                        if (_popupForm.IsDisposed)
                            return;
                        // Runs before the emptiness check, so elements added by an override of
                        // OnDroppingDown are counted.
                        this.OnDroppingDown();
                        // With an empty pane no popup opens and DroppedDown stays false.
                        if (!this.DropDownIsEmpty)
                        {
                            // Each element is given the popup as its host, and the theme is
                            // applied, before the popup is shown.
                            HookupPaneElements();
                            _popupForm.ApplyTheme();
                            // The hosting DropDownForm's _freeze flag is set only for the duration
                            // of OpenPopup and cleared right after it returns.
                            DropDownForm df = this.FindForm() as DropDownForm;
                            if (df != null)
                                df._freeze = true;
                            _popupForm.OpenPopup();
                            if (df != null)
                                df._freeze = false;

                        }
                    }
                    else
                    {
                        // A popup already in its close-up is not asked to close again.
                        if (_popupForm != null && !_popupForm.ClosingUp)
                            _popupForm.ClosePopup();
                    }
                }
            }
        }

        private void HookupPaneElements()
        {
            // Every element is cast to XInputElement, so the pane is expected to hold only
            // elements of that type.
            ElementList items = _dropDownPane.GetElements();
            for (int i = 0; i < items.Count; i++)
                ((XInputElement)items[i]).HostPopupForm = _popupForm;

        }
        private void UnhookPaneElements()
        {
            // Counterpart of HookupPaneElements: clears each element's host popup link.
            ElementList items = _dropDownPane.GetElements();
            for (int i = 0; i < items.Count; i++)
                ((XInputElement)items[i]).HostPopupForm = null;
        }

        /// <summary>
        /// Hook that runs just before the popup opens; empty in this class.
        /// </summary>
        internal virtual void OnDroppingDown()
        {
        }

        internal virtual void OnDroppedDown()
        {
            // Called through IDropDownController once the popup has opened; the shared drop-down
            // tick is updated before DropDownOpened is raised.
            MenuPopupForm.UpdateDropDownTick();

            OnDropDownOpened(new EventArgs());
        }

        internal virtual void OnCloseUp()
        {
            MenuPopupForm.UpdateDropDownTick();
            // The close time is recorded before DropDownClosed is raised, so ClickDropDown already
            // sees it; _pressed is cleared afterwards, so the drop-down part stops drawing
            // pressed.
            this._closeUpTick = DateTime.UtcNow.Ticks;
            OnDropDownClosed(new DropDownClosedEventArgs(true));

            _pressed = false;
        }

        internal virtual void ClickDropDown()
        {
            // Toggles: an open popup closes at once, while a closed one opens only if enough time
            // has passed since the last close-up.
            if (this.DroppedDown)
                this.DroppedDown = false;
            else
            {
                // DateTime ticks are 100 ns, so 1,000,000 ticks is 100 ms; after a close-up at
                // tick T, a press at T + 500,000 (50 ms) is ignored and a press at T + 2,000,000
                // (200 ms) opens the popup.
                if (DateTime.UtcNow.Ticks - this._closeUpTick > 1000000)
                    this.DroppedDown = true;
            }
        }

        internal void ReapplyTheme()
        {
            // UpdatingSuppressed is always false, so this always pushes the current Theme to the
            // pane, building the theme first if none is cached.
            if (!UpdatingSuppressed)
                _dropDownPane.ApplyTheme(Theme);
        }

        internal bool UpdatingSuppressed
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IDropDownController Members

        bool IDropDownController.Initializing
        {
            get
            {
                // This control never reports itself as initializing to the drop-down machinery.
                return false;
            }
        }

        bool IDropDownController.IsEnabled
        {
            get
            {
                return this.Enabled;
            }
        }

        Font IDropDownController.Font
        {
            get
            {
                return this.Font;
            }
        }

        XInputDropDownPane INode.DropDownPane
        {
            get { return _dropDownPane; }
        }

        bool IDropDownController.StayHotOnCloseUp
        {
            get { return _stayHotOnCloseUp; }
            set { _stayHotOnCloseUp = value; }
        }

        bool IDropDownController.ClosingUp
        {
            get { return _closingUp; }
            set { _closingUp = value; }
        }

        void IDropDownController.OnDroppedDown()
        {
            this.OnDroppedDown();
        }

        void IDropDownController.OnCloseUp()
        {
            this.OnCloseUp();
        }

        Control IDropDownController.HostControl
        {
            get { return this; }
        }

        ISplitButton IDropDownController.SplitButton
        {
            get { return this; }
        }

        bool IDropDownController.StickPopupToSideBorder
        {
            // The popup is never asked to stick to a side border.
            get { return false; }
        }

        #endregion

        #region INode Members

        void INode.Refresh()
        {
            // A refresh request from the node side re-applies the theme to the pane.
            this.ReapplyTheme();
        }

        ElementList INode.GetElements()
        {
            // The node's elements are the pane's elements; no copy is made here.
            return _dropDownPane.GetElements();
        }

        #endregion

        #region ISplitButton Members

        Control ISplitButton.Control
        {
            get { return this; }
        }

        bool ISplitButton.DesignMode
        {
            get { return this.DesignMode; }
        }

        bool ISplitButton.UpdatingSuppressed
        {
            // Always false, matching the internal UpdatingSuppressed property.
            get { return false; }
        }

        private InputTheme Theme
        {
            get
            {
                // Rebuilt when none is cached or when the visual style base style has changed
                // since the build; the new theme takes that style, the right-to-left flag and
                // ItemStyle, and the style is remembered for the next comparison.
                if (_theme == null || _themeStyle != this.VisualStyleBaseStyle)
                {
                    _theme = InputTheme.GetTheme(this.VisualStyleBaseStyle, this.RightToLeft == RightToLeft.Yes, this.ItemStyle);

                    this._themeStyle = this.VisualStyleBaseStyle;
                }

                return _theme;
            }
            set
            {
                // Assigning the same instance does nothing; otherwise the old theme is disposed,
                // the new one stored and pushed to the pane, and assigning null makes
                // ReapplyTheme's read of Theme build a fresh theme at once.
                if (_theme != value)
                {
                    if (_theme != null)
                        _theme.Dispose();

                    _theme = value;
                    ReapplyTheme();
                }
            }
        }
        /// <summary>
        /// Exposes the same lazily built theme, so readers through the interface also trigger a
        /// rebuild when needed.
        /// </summary>
        InputTheme ISplitButton.Theme
        {
            get { return Theme; }
        }

        bool ISplitButton.RightToLeft
        {
            // Collapses the RightToLeft enum to a flag: true only for Yes, so both No and Inherit
            // read as false.
            get { return this.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        private void ImageListRecreateHandle(object sender, EventArgs e)
        {
            // A recreated image list handle re-applies the theme to the pane.
            this.ReapplyTheme();
        }

        private void DetachImageList(object sender, EventArgs e)
        {
            // Unsubscribes both handlers and forgets the list; does nothing when no list is
            // tracked, so a repeated call is harmless.
            if (_imageList != null)
            {
                _imageList.RecreateHandle -= new EventHandler(this.ImageListRecreateHandle);
                _imageList.Disposed -= new EventHandler(this.DetachImageList);
                _imageList = null;
            }
        }

        #endregion
        #region IC1ThemeControlEx Members

        /// <summary>
        /// Gets the root path for control theming.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get
            {
                // Root under which the theme values for this control are looked up.
                return "GaldaZo\\C1SplitButton\\";
            }
        }

        private void ApplyContainerStyle(C1ThemeProxy themeProxy, Style style, string path)
        {
            // Works on a clone, so any setting the theme does not supply keeps its current value;
            // only background, gradient and padding are then copied back, leaving border and fore
            // color untouched.
            Style tmpStyle = style.Clone();
            C1FrameworkHelper.ApplyStyle(themeProxy, tmpStyle, path);

            style.BackBrush = tmpStyle.BackBrush;
            style.BackColor = tmpStyle.BackColor;
            style.BackColor2 = tmpStyle.BackColor2;
            style.BackImage = tmpStyle.BackImage;
            style.BackImageAlignment = tmpStyle.BackImageAlignment;
            style.BackImageScaling = tmpStyle.BackImageScaling;
            style.GammaCorrection = tmpStyle.GammaCorrection;
            style.GradientBlend = tmpStyle.GradientBlend;
            style.GradientCenter = tmpStyle.GradientCenter;
            style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
            style.GradientMode = tmpStyle.GradientMode;
            style.Padding = tmpStyle.Padding;
        }

        private void ApplyItemStyle(C1ThemeProxy themeProxy, Style style, Style styleText, string path, Font itemFont)
        {
            // Starts from an empty Style rather than a clone, so any state the theme does not
            // describe is reset to Style defaults instead of keeping old values.
            Style tmpStyle = new Style();
            C1FrameworkHelper.ApplyStyle(themeProxy, tmpStyle, path);

            style.BackBrush = tmpStyle.BackBrush;
            style.BackColor = tmpStyle.BackColor;
            style.BackColor2 = tmpStyle.BackColor2;
            style.BackImage = tmpStyle.BackImage;
            style.BackImageAlignment = tmpStyle.BackImageAlignment;
            style.BackImageScaling = tmpStyle.BackImageScaling;
            style.Border = tmpStyle.Border;
            style.BorderBrush = tmpStyle.BorderBrush;
            style.BorderColor = tmpStyle.BorderColor;
            style.BorderEdges = tmpStyle.BorderEdges;
            style.Corners = tmpStyle.Corners;

            // The item font is applied to the text style only when the theme supplied one; the
            // fore color goes to both the text style and the item style.
            if (itemFont != null)
                styleText.Font = itemFont;
            styleText.ForeColor = tmpStyle.ForeColor;

            style.ForeColor = tmpStyle.ForeColor;
            style.GammaCorrection = tmpStyle.GammaCorrection;
            style.GradientBlend = tmpStyle.GradientBlend;
            style.GradientCenter = tmpStyle.GradientCenter;
            style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
            style.GradientMode = tmpStyle.GradientMode;
            style.Padding = tmpStyle.Padding;
        }

        private void ApplyArrowStyle(C1ThemeProxy themeProxy, Style style, string path)
        {
            // Like ApplyItemStyle it starts empty, but it copies no back image or padding;
            // OnThemeChanged sets the arrow back image later from a tinted arrow image.
            Style tmpStyle = new Style();
            C1FrameworkHelper.ApplyStyle(themeProxy, tmpStyle, path);

            style.BackBrush = tmpStyle.BackBrush;
            style.BackColor = tmpStyle.BackColor;
            style.BackColor2 = tmpStyle.BackColor2;
            style.Border = tmpStyle.Border;
            style.BorderBrush = tmpStyle.BorderBrush;
            style.BorderColor = tmpStyle.BorderColor;
            style.BorderEdges = tmpStyle.BorderEdges;
            style.Corners = tmpStyle.Corners;

            style.ForeColor = tmpStyle.ForeColor;
            style.GammaCorrection = tmpStyle.GammaCorrection;
            style.GradientBlend = tmpStyle.GradientBlend;
            style.GradientCenter = tmpStyle.GradientCenter;
            style.GradientInterpolationColors = tmpStyle.GradientInterpolationColors;
            style.GradientMode = tmpStyle.GradientMode;
        }

        /// <summary>
        /// This method is called upon an end-of-initialization request <see cref="C1.Win.C1Themes.C1ThemeController"/>.
        /// </summary>
        /// <param name="themeProxy">A <see cref="C1ThemeController"/> proxy if the control's theme is controlled by the controller.</param>
        internal override void OnThemeChanged(C1ThemeProxy themeProxy)
        {
            // A null proxy takes the else branch and falls back to the built-in theme.
            if (themeProxy != null)
            {
                Font itemFont = null;
                // Each submenu value is read only when the proxy has it; an absent value leaves
                // the theme's current setting unchanged.
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\Item\\Font"))
                    itemFont = themeProxy.GetFont(this.RootPath + "SubMenu\\Item\\Font");

                if (themeProxy.HasValue(this.RootPath + "SubMenu\\PopupBackColor"))
                    Theme.PopupBackColor = themeProxy.GetColor(this.RootPath + "SubMenu\\PopupBackColor");
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\BorderColor"))
                    Theme.SubmenuBorderColor = themeProxy.GetColor(this.RootPath + "SubMenu\\BorderColor");
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\Width"))
                    Theme.SubmenuImageBarWidth = themeProxy.GetInt(this.RootPath + "SubMenu\\ImageBar\\Width");
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\BackColor"))
                    Theme.SubmenuImageBarBackColor = themeProxy.GetColor(this.RootPath + "SubMenu\\ImageBar\\BackColor");
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\ImageBar\\SeparatorColor"))
                    Theme.SubmenuImageBarSeparatorColor = themeProxy.GetColor(this.RootPath + "SubMenu\\ImageBar\\SeparatorColor");
                if (themeProxy.HasValue(this.RootPath + "SubMenu\\Padding"))
                    Theme.SubmenuPadding = themeProxy.GetThickness(this.RootPath + "SubMenu\\Padding");

                // The hot, pressed and disabled states of the item and text styles are cloned from
                // their default when missing, so each becomes its own object that can receive
                // values from the proxy below.
                if (Theme[MenuStyles.ItemInner].Hot == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[MenuStyles.ItemInner].Hot = Theme[MenuStyles.ItemInner].Clone();
                }

                if (Theme[MenuStyles.ItemInner].Pressed == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[MenuStyles.ItemInner].Pressed = Theme[MenuStyles.ItemInner].Clone();
                }

                if (Theme[MenuStyles.ItemInner].Disabled == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[MenuStyles.ItemInner].Disabled = Theme[MenuStyles.ItemInner].Clone();
                }

                if (Theme[CoreStyles.InnerText].Hot == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[CoreStyles.InnerText].Hot = Theme[CoreStyles.InnerText].Clone();
                }

                if (Theme[CoreStyles.InnerText].Pressed == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[CoreStyles.InnerText].Pressed = Theme[CoreStyles.InnerText].Clone();
                }

                if (Theme[CoreStyles.InnerText].Disabled == null)
                {
                    // set all inheriting submenu styles to a new object so that they do not inherit the styles from the C1Button taking part to 
                    // themes for C1Button.
                    Theme[CoreStyles.InnerText].Disabled = Theme[CoreStyles.InnerText].Clone();
                }

                // The popup background is cleared before the item and arrow styles are applied.
                Theme.MenuPopupBackground = null;

                // The Default, Hot, HotPressed and Disabled paths map onto the default, Hot,
                // Pressed and Disabled states, and the same item font goes to all four.
                this.ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner], Theme[CoreStyles.InnerText], this.RootPath + "SubMenu\\Item\\Default", itemFont);
                this.ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Hot, Theme[CoreStyles.InnerText].Hot, this.RootPath + "SubMenu\\Item\\Hot", itemFont);
                this.ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Pressed, Theme[CoreStyles.InnerText].Pressed, this.RootPath + "SubMenu\\Item\\HotPressed", itemFont);
                this.ApplyItemStyle(themeProxy, Theme[MenuStyles.ItemInner].Disabled, Theme[CoreStyles.InnerText].Disabled, this.RootPath + "SubMenu\\Item\\Disabled", itemFont);

                // The up and down arrows read the same scroll-arrow paths, so they always share
                // colors and borders.
                Style style = Theme[MenuStyles.ArrowUp];
                this.ApplyArrowStyle(themeProxy, style, this.RootPath + "SubMenu\\ScrollArrow\\Default");
                this.ApplyArrowStyle(themeProxy, style.Hot, this.RootPath + "SubMenu\\ScrollArrow\\Hot");
                this.ApplyArrowStyle(themeProxy, style.Pressed, this.RootPath + "SubMenu\\ScrollArrow\\HotPressed");
                this.ApplyArrowStyle(themeProxy, style.Disabled, this.RootPath + "SubMenu\\ScrollArrow\\Disabled");
                // When a state has a real fore color, neither transparent nor empty, its back
                // image becomes the arrow image tinted with that color; otherwise the back image
                // keeps whatever it already held.
                if (style.ForeColor != Color.Transparent && style.ForeColor != Color.Empty)
                    style.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowUp, style.ForeColor);
                if (style.Hot.ForeColor != Color.Transparent && style.Hot.ForeColor != Color.Empty)
                    style.Hot.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowUp, style.Hot.ForeColor);
                if (style.Pressed.ForeColor != Color.Transparent && style.Pressed.ForeColor != Color.Empty)
                    style.Pressed.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowUp, style.Pressed.ForeColor);
                if (style.Disabled.ForeColor != Color.Transparent && style.Disabled.ForeColor != Color.Empty)
                    style.Disabled.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowUp, style.Disabled.ForeColor);

                // Same sequence for the down arrow, tinting Theme.ArrowDown instead.
                style = Theme[MenuStyles.ArrowDown];
                this.ApplyArrowStyle(themeProxy, style, this.RootPath + "SubMenu\\ScrollArrow\\Default");
                this.ApplyArrowStyle(themeProxy, style.Hot, this.RootPath + "SubMenu\\ScrollArrow\\Hot");
                this.ApplyArrowStyle(themeProxy, style.Pressed, this.RootPath + "SubMenu\\ScrollArrow\\HotPressed");
                this.ApplyArrowStyle(themeProxy, style.Disabled, this.RootPath + "SubMenu\\ScrollArrow\\Disabled");
                if (style.ForeColor != Color.Transparent && style.ForeColor != Color.Empty)
                    style.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowDown, style.ForeColor);
                if (style.Hot.ForeColor != Color.Transparent && style.Hot.ForeColor != Color.Empty)
                    style.Hot.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowDown, style.Hot.ForeColor);
                if (style.Pressed.ForeColor != Color.Transparent && style.Pressed.ForeColor != Color.Empty)
                    style.Pressed.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowDown, style.Pressed.ForeColor);
                if (style.Disabled.ForeColor != Color.Transparent && style.Disabled.ForeColor != Color.Empty)
                    style.Disabled.BackImage = Theme.ImageWorker.GetColoredImage(Theme.ArrowDown, style.Disabled.ForeColor);

                // The modified theme is pushed to the pane once all submenu styles have been set.
                this.ReapplyTheme();
            }
            else
                // take the old theme loader
                this.Theme = null;
        }

        #endregion
    }
}

/*
 * Button element that opens a drop-down list of items and shows the selected item's text. The
 * nested DropDownList is a drop-down form hosting an XView over a ColumnPanel of
 * DropDownListItemElement buttons. Clicking an item sets the list's SelectedItem, which raises
 * SelectedItemChanged; the owner handles that by copying the text and index and closing the form.
 * The owner implements IDropDownOwner so the drop-down framework can query placement and call back
 * on open and close. Selection is kept both in _selectedIndex on the button and in _selectedItem
 * on the list, and the SelectedIndex setters keep the two in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// A button with drop down capability.
    /// </summary>
    public class SplitButtonElement : ButtonElement, IDropDownOwner
    {
        private DropDownList _ddl;
        private bool _isDroppedDown;
        /// <summary>
        /// Tick count of the last close of the list. The constructor overwrites the initial value,
        /// and OpenDropDown compares against it.
        /// </summary>
        private long _lastEffectiveClose = long.MaxValue;
        /// <summary>
        /// 1,500,000 ticks of 100 ns, i.e. 150 ms. A click arriving within this window after a
        /// close does not reopen the list.
        /// </summary>
        private const long _skipHot = 15 * 100000;
        /// <summary>
        /// Snapshot of DropDown.Visible taken on mouse enter, used to decide whether an
        /// owner-opened list should be opened again.
        /// </summary>
        internal bool dropDownVisible;
        private Size _dropDownSize = new Size(11, 11);
        /// <summary>
        /// -1 means no selection.
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary>
        /// A button with drop down capability.
        /// </summary>
        public SplitButtonElement()
        {
            HitTestable = true;
            Style = new Style { HorizontalAlignment = Alignment.Spread };
            Style.Hot = new Style();
            // The DropDown setter wires SelectedItemChanged only when the list reports this button
            // as its owner.
            DropDown = new DropDownList(this);
            // SetIcon inserts the chevron at child index 1.
            SetIcon(C1IconTemplate.ChevronDown.CreateIcon(_dropDownSize));
            _lastEffectiveClose = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// SelectedIndex is assigned while IsDroppedDown is still true, so its setter does not
        /// write the index back into the list, and no round trip occurs. The form is closed only
        /// after SelectedItemChanged has been raised.
        /// </summary>
        private void DropDown_SelectedItemChanged(object sender, EventArgs e)
        {
            Text = DropDown.SelectedItem?.Text;
            SelectedIndex = DropDown.SelectedIndex;
            OnSelectedItemChanged();
            if (IsDroppedDown)
            {
                DropDown.CloseForm();
            }
        }

        DropDownAlignment IDropDownOwner.DropDownAlign => DropDownAlignment.Left;

        int IDropDownOwner.GapHeight => 0;

        System.Windows.Forms.Control IDropDownOwner.HostControl => HostControl;

        bool IDropDownOwner.IsRightToLeft => RightToLeft;

        bool IDropDownOwner.IsClosing { get; set; }

        IDropDownForm IDropDownOwner.DropDownForm => DropDown;

        bool IDropDownOwner.StickDropDownToSideBorder => false;

        void IDropDownOwner.CloseForm()
        {
            // Text and index are synced before IsDroppedDown turns false; the index setter
            // therefore skips pushing the value back into the list. Clearing IsDroppedDown also
            // stamps the close time.
            Text = DropDown.SelectedItem?.Text;
            SelectedIndex = DropDown.SelectedIndex;
            IsDroppedDown = false;
            DropDown.Visible = false;
        }

        System.Windows.Forms.Control IDropDownOwner.GetFocusableControl()
        {
            return DropDown.Control;
        }

        void IDropDownOwner.HandleDropDownClosed()
        {
            // Clearing the flag records the close time that OpenDropDown uses to ignore an
            // immediate reopen.
            IsDroppedDown = false;
        }

        void IDropDownOwner.HandleDropDownOpened()
        {
            // Marks the list as opened by the owner, which switches OpenDropDown to the
            // dropDownVisible test.
            DropDown.OpenedByOwner = true;
        }

        void IDropDownOwner.OnPostChanges(Element e)
        {
            // Only the index is synced here; Text is left unchanged.
            SelectedIndex = DropDown.SelectedIndex;
        }

        /// <summary>
        /// Occurs after the <see cref="DropDown"/> object's current selection changed.
        /// </summary>
        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// Raises the <see cref="SelectedItemChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs after the <see cref="DropDown"/> object's current index changed.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raises the <see cref="SelectedIndexChanged"/> event.
        /// </summary>
        protected virtual void OnSelectedIndexChanged()
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down portion of a control is displayed.
        /// </summary>
        public bool IsDroppedDown
        {
            get { return _isDroppedDown; }
            set
            {
                // Repeated assignments are ignored, so only a true-to-false transition updates
                // _lastEffectiveClose.
                if (_isDroppedDown == value)
                {
                    return;
                }
                _isDroppedDown = value;
                if (!value)
                {
                    _lastEffectiveClose = DateTime.UtcNow.Ticks;
                }
            }
        }

        /// <summary>
        /// The icon for drop-down.
        /// </summary>
        public IconElement Icon { get; protected set; }

        /// <summary>
        /// Set the icon for drop-down.
        /// </summary>
        /// <param name="icon">C1Icon</param>
        public virtual void SetIcon(C1Icon icon)
        {
            // Any previous icon element is removed first, so at most one icon element set by this
            // method is in Children.
            if (Icon != null)
            {
                Children.Remove(Icon);
            }
            if (icon != null)
            {
                Icon = IconElement.CreateElement(icon);
                Icon.Visible = true;
                // Insert(1, ...) is valid only when Children already holds at least one element.
                // GetTextElement(true) is called just before the insert.
                GetTextElement(true);
                Children.Insert(1, Icon);
            }
        }

        /// <summary>
        /// Gets/sets a <see cref="DropDownList"/> which is contained by <see cref="SplitButtonElement"/>.
        /// </summary>
        public DropDownList DropDown
        {
            get { return _ddl; }
            set
            {
                // Assignments of the same list, of null, or of a list owned by another element are
                // ignored. An open old list is closed and unsubscribed before the new one is
                // hooked up.
                if (!ReferenceEquals(this._ddl, value))
                {
                    if (value != null && ReferenceEquals(value.DropDownOwner, this))
                    {
                        if (this._ddl != null)
                        {
                            if (IsDroppedDown)
                            {
                                this._ddl.CloseForm();
                                IsDroppedDown = false;
                            }
                            this._ddl.SelectedItemChanged -= DropDown_SelectedItemChanged;
                        }

                        this._ddl = value;
                        this._ddl.SelectedItemChanged += DropDown_SelectedItemChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index specifying the currently selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // A change raises SelectedIndexChanged every time, but it is pushed into the list
                // only while the list is closed. For example, setting 2 on a closed button selects
                // the third list item.
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                if (!IsDroppedDown)
                {
                    DropDown.SelectedIndex = value;
                }
                OnSelectedIndexChanged();
            }
        }

        /// <summary>
        /// Adds an Item object to the Items collection.
        /// </summary>
        /// <param name="items">Specifies an <see cref="IEnumerable{T}"/> of <see cref="SplitButtonElementDropDownListItem"/> to add to the list.</param>
        public void AddItems(IEnumerable<SplitButtonElementDropDownListItem> items)
        {
            DropDown.AddItems(items);
        }

        /// <summary>
        /// Adds an Item object to the Items collection.
        /// </summary>
        /// <param name="items">Specifies an <see cref="IEnumerable{T}"/> of <see cref="string"/> to add to the list.</param>
        public void AddItems(IEnumerable<string> items)
        {
            DropDown.AddItems(items);
        }

        /// <summary>
        /// Gets a collection containing all of the items in the drop-down list.
        /// </summary>
        public ElementList Items
        {
            get
            {
                return DropDown.Items;
            }
        }

        /// <summary>
        /// Set the item as selected with specific value.
        /// </summary>
        /// <param name="value">The value to be set to item.</param>
        public void SetSelectedItembyValue(string value)
        {
            DropDown.SetSelectedItem(value);
        }

        /// <summary>
        /// The selected item.
        /// </summary>
        public SplitButtonElementDropDownListItem SelectedItem
        {
            get { return DropDown.SelectedItem?.Item; }
            set
            {
                // The comparison is by reference, since the item type defines no equality.
                if (value == SelectedItem)
                {
                    return;
                }
                // Headers and values absent from the list are routed to SetSelectedItem(null).
                // That selects only a non-header item whose Value is null; if no such item exists,
                // the current selection stays.
                if (DropDown.ItemsContains(value.Value))
                {
                    DropDown.SetSelectedItem(value.Value);
                }
                else
                {
                    DropDown.SetSelectedItem(null);
                }
            }
        }

        internal bool HasItemValue(string value)
        {
            return DropDown.ItemsContains(value);
        }

        ///<inheritdoc />
        public override void OnMouseUp(MouseEventArgs e)
        {
            // The drop-down is opened or toggled before the base button handles the mouse up.
            OpenDropDown();
            base.OnMouseUp(e);
        }

        private void OpenDropDown()
        {
            if (DropDown == null)
            {
                return;
            }
            // && binds tighter than ||. The list opens either when it was not opened by the owner
            // and more than 150 ms have passed since the last close, or when it was opened by the
            // owner but was not visible at mouse enter. Otherwise the click is treated as closing
            // it: the owner flag is reset and the button is marked as not dropped down.
            if (!DropDown.OpenedByOwner && Math.Abs(DateTime.UtcNow.Ticks - _lastEffectiveClose) > _skipHot || DropDown.OpenedByOwner && !dropDownVisible)
            {
                IsDroppedDown = true;
                DropDown.OpenForm();
                dropDownVisible = true;
            }
            else
            {

                DropDown.OpenedByOwner = false;
                IsDroppedDown = false;
            }
        }

        ///<inheritdoc />
        public override void OnMouseEnter(EventArgs e)
        {
            // The visibility is captured before the click, because the list's visibility may
            // change between mouse enter and mouse up.
            dropDownVisible = DropDown.Visible;
            base.OnMouseEnter(e);
        }

        /// <inheritdoc />
        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            // Maps the element's bool to the WinForms RightToLeft enum for the form.
            DropDown.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
        }

        /// <inheritdoc />
        public override void OnKeyDown(KeyEventArgs e)
        {
            // Space opens or toggles the list and is marked handled; all other keys go to the base
            // handler.
            if (e.KeyCode == Keys.Space /*space*/)
            {
                OpenDropDown();
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Represent the item in the <see cref="DropDownList"/>.
        /// </summary>
        public class SplitButtonElementDropDownListItem
        {
            /// <summary>
            /// The item value.
            /// </summary>
            public string Value { get; set; }
            /// <summary>
            /// Display Text.
            /// </summary>
            public string DisplayText { get; set; }
            /// <summary>
            /// Whether the item is a header.
            /// </summary>
            public bool IsHeader { get; set; }
        }

        /// <summary>
        /// Represent the drop-down list in the <see cref="SplitButtonElement"/>.
        /// </summary>
        public class DropDownList : DropDownFormBase
        {
            private readonly ColumnPanel _cp;
            private readonly XView _v;
            private DropDownListItemElement _selectedItem;

            /// <summary>
            /// Ctor of <see cref="DropDownList"/>.
            /// </summary>
            /// <param name="owner"></param>
            public DropDownList(SplitButtonElement owner) : base(owner)
            {
                // The form has no border, padding or sizing mode, and the view has no scroll bars,
                // so the form's size follows the column panel as laid out in UpdateLayout.
                AutoSize = true;
                Margin = System.Windows.Forms.Padding.Empty;
                Padding = System.Windows.Forms.Padding.Empty;
                _cp = new ColumnPanel { Style = new Style { HorizontalAlignment = Alignment.Spread } };
                _v = new XView
                {
                    AutoSizeElement = AutoSizeElement.None,
                    BorderStyle = System.Windows.Forms.BorderStyle.None,
                    ScrollBars = System.Windows.Forms.ScrollBars.None,
                    Element = _cp,
                    HandleElementFocus = true,
                };
                Control = _v;
                Focusable = true;
                FormSizingMode = FormSizingMode.None;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                AlwaysPostChanges = false;
                PlainBorders = true;
            }

            /// <summary>
            /// Create the item list for drop-down list.
            /// </summary>
            /// <param name="items"></param>
            public void AddItems(IEnumerable<SplitButtonElementDropDownListItem> items)
            {
                // Existing items are cleared first, so each call replaces the whole list. Each new
                // item is hooked to OnItemClick, and the layout is recomputed once at the end.
                ClearItems();
                foreach (SplitButtonElementDropDownListItem item in items)
                {
                    var itemElement = new DropDownListItemElement(this)
                    {
                        Item = item,
                        HitTestable = true,
                        Focusable = true,
                        ShowFocusRectangle = false
                    };
                    itemElement.Click += OnItemClick;
                    _cp.Children.Add(itemElement);
                }
                UpdateLayout();
            }

            /// <summary>
            /// Create the item list for drop-down list.
            /// </summary>
            /// <param name="items"></param>
            public void AddItems(IEnumerable<string> items)
            {
                ClearItems();
                foreach (var item in items)
                {
                    // Each string becomes an item whose display text and value are the same string
                    // and which is never a header.
                    var itemElement = new DropDownListItemElement(this)
                    {
                        Item = new SplitButtonElementDropDownListItem()
                        {
                            DisplayText = item,
                            Value = item,
                            IsHeader = false
                        },
                        HitTestable = true,
                        Focusable = true,
                        ShowFocusRectangle = false
                    };
                    itemElement.Click += OnItemClick;
                    _cp.Children.Add(itemElement);
                }
                UpdateLayout();
            }

            /// <summary>
            /// The items in the drop-down list.
            /// </summary>
            public ElementList Items
            {
                get { return _cp.Children; }
            }

            /// <summary>
            /// Clear all items.
            /// </summary>
            public void ClearItems()
            {
                // Click handlers are detached before clearing so removed elements no longer reach
                // OnItemClick. _selectedItem is not reset here.
                foreach (var item in _cp.Children)
                {
                    ((ButtonElement)item).Click -= OnItemClick;
                }
                _cp.Children.Clear();
            }

            /// <summary>
            /// Set the item as selected.
            /// </summary>
            /// <param name="value">The item value to be selected.</param>
            public void SetSelectedItem(string value)
            {
                foreach (DropDownListItemElement item in _cp.Children)
                {
                    // Matching uses ordinal string equality and takes the first non-header match.
                    // When nothing matches, the selection is left unchanged.
                    if (item.Item.Value == value && !item.Item.IsHeader)
                    {
                        SelectedItem = item;
                        return;
                    }
                }
            }

            /// <summary>
            /// To indicate if this DDL contains specified item .
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool ItemsContains(string value)
            {
                foreach (DropDownListItemElement item in _cp.Children)
                {
                    // Uses the same matching rule as SetSelectedItem, so the owner's SelectedItem
                    // setter can check before selecting.
                    if (item.Item.Value == value && !item.Item.IsHeader)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The selected item object in the drop-down list.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public DropDownListItemElement SelectedItem
            {
                get
                {
                    return _selectedItem;
                }
                set
                {
                    // Re-selecting the same element raises no event; null is accepted and clears
                    // the selection.
                    if (ReferenceEquals(_selectedItem, value))
                    {
                        return;
                    }
                    _selectedItem = value;
                    OnSelectedItemChanged();
                }
            }

            /// <summary>
            /// Specifying the selected item index in the drop-down list.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public int SelectedIndex
            {
                get
                {
                    if (_selectedItem == null)
                    {
                        return -1;
                    }
                    // IndexOf returns -1 when the stored element is no longer among the children,
                    // for example after ClearItems.
                    return _cp.Children.IndexOf(_selectedItem);
                }

                set
                {
                    // An out-of-range index clears the selection. For example, with three items, 5
                    // or -1 both give null.
                    if (value < 0 || value >= _cp.Children.Count)
                    {
                        SelectedItem = null;
                        return;
                    }
                    // A child that is not a DropDownListItemElement yields null through the as
                    // cast and so also clears the selection.
                    var item = _cp.Children[value] as DropDownListItemElement;
                    SelectedItem = item;
                }
            }

            /// <summary>
            /// Set by HandleDropDownOpened and cleared by an item click or by OpenDropDown's
            /// closing branch.
            /// </summary>
            bool _openedByOwner;
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            internal bool OpenedByOwner
            {
                get { return _openedByOwner; }
                set { _openedByOwner = value; }
            }

            /// <summary>
            /// Occurs after the DropDown object's current selection changed.
            /// </summary>
            public event EventHandler SelectedItemChanged;

            /// <summary>
            /// Raises the <see cref="SelectedItemChanged"/> event.
            /// </summary>
            protected void OnSelectedItemChanged()
            {
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Update the layout on the element.
            /// </summary>
            protected void UpdateLayout()
            {
                // The panel is laid out with the view's graphics and the view is sized to it. Any
                // Region is then disposed and cleared so the form's shape is not kept from an
                // earlier size.
                using (Graphics g = _v.CreateGraphics())
                    _cp.Layout(g);
                _v.Width = _cp.Width;
                _v.Height = _cp.Height;
                Region?.Dispose();
                Region = null;
            }

            /// <inheritdoc/>
            protected override Rectangle GetOwnerBounds()
            {
                System.Windows.Forms.Control ownerControl = DropDownOwner.HostControl;
                var owner = ownerControl as IView;
                var info = DropDownOwner as SplitButtonElement;
                // When the button is dirty, the host's root element is laid out again so the
                // bounds read below are current.
                if (info.IsDirty)
                {
                    using (Graphics g = ownerControl.CreateGraphics())
                    {
                        var cp = owner.Element;

                        cp?.Layout(g);
                    }
                }
                var ownerBounds = owner.GetBounds(info);
                if (info.Style != null)
                {
                    // The button's margins, adjusted for right-to-left, are removed so the list
                    // aligns with the visible button.
                    ownerBounds = info.Style.MarginsRtl.Deflate(ownerBounds);
                }
                return ownerBounds;
            }

            private void OnItemClick(object sender, EventArgs e)
            {
                // Selecting the item triggers the owner's handler, which syncs the text and index
                // and closes the form; the form is then hidden here as well.
                OpenedByOwner = false;
                SelectedItem = (DropDownListItemElement)sender;
                Visible = false;
            }

            /// <inheritdoc />
            protected override void OnRightToLeftChanged(EventArgs e)
            {
                base.OnRightToLeftChanged(e);
                // Maps the form's RightToLeft enum back to the panel's bool.
                _cp.RightToLeft = RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            }

            /// <inheritdoc />
            public override void ApplyStyle(Win.Themes.BaseStyle style, int dpi)
            {
            }

            /// <inheritdoc />
            protected override Size GetContentSize()
            {
                // This is the size set on the view by UpdateLayout.
                return _v.Size;
            }

            /// <inheritdoc />
            protected override void OnOwnerDropDownOpened()
            {
                // The layout is refreshed before the base opening logic so the form opens at the
                // current content size.
                UpdateLayout();
                base.OnOwnerDropDownOpened();
            }

            /// <summary>
            /// Represent the item in the DropDownList.
            /// </summary>
            public class DropDownListItemElement : ButtonElement
            {
                private SplitButtonElementDropDownListItem _value;
                private readonly Element _checkmark;
                private readonly DropDownList _ddl;

                /// <summary>
                /// Default ctor.
                /// </summary>
                /// <param name="owner"></param>
                public DropDownListItemElement(DropDownList owner)
                {
                    _ddl = owner;
                    Style = new Style { Hot = new Style() };
                    // The child element uses a style named "Image", centered and clipped.
                    _checkmark = new Element()
                    {
                        Style = new Style(this)
                        {
                            Name = "Image",
                            BackImageAlignment = ImageAlignment.CenterCenter,
                            BackImageScaling = ImageScaling.Clip,
                            HorizontalAlignment = Alignment.Center,
                            VerticalAlignment = Alignment.Center
                        },
                    };
                    Children.Add(_checkmark);
                }

                /// <summary>
                /// Item value.
                /// </summary>
                public SplitButtonElementDropDownListItem Item
                {
                    get { return _value; }
                    set
                    {
                        // A change to null is stored but leaves Text, Enabled and Visible as they
                        // were. Headers are disabled, and a header with empty text is hidden;
                        // non-headers are always visible.
                        if (_value != value)
                        {
                            _value = value;
                            if (_value == null)
                            {
                                return;
                            }
                            Text = _value.DisplayText;
                            Enabled = !_value.IsHeader;
                            Visible = !_value.IsHeader || !string.IsNullOrEmpty(Text);
                        }
                    }
                }

                /// <summary>
                /// ToString
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    // Returns the display text, so a list shows items by their text.
                    return Text;
                }
            }
        }
    }
}

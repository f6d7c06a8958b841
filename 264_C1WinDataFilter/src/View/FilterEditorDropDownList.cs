/*
 * A text element that opens a ToolStripDropDown list of items beneath itself on mouse up, and
 * shows the chosen item's display text. The DropDownList hosts a ColumnPanel of item button
 * elements inside an XView. Clicking an item sets the selection, raises SelectedItemChanged and
 * closes the popup, and the owning element then copies the display text and re-raises the event.
 * While the popup is open the selection is cleared, and it is restored on close if nothing was
 * picked. Item glyphs are requested up a chain: from the item element, through the list and its
 * owner, to the enclosing FilterEditorNodeView.
 */
using C1.Win.DataFilter.Styles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    class DropDownListElement : C1.Framework.TextElement
    {
        internal DropDownList DropDown { get; }

        public bool ShowText { get; set; } = true;

        public DropDownListElement()
        {
            HitTestable = true;
            Style = new C1.Framework.Style();
            Style.Hot = new C1.Framework.Style();

            // The list keeps this element as its owner for glyph requests. Its SelectedItemChanged
            // event drives this element's Text and its own event.
            DropDown = new DropDownList(this);
            DropDown.SelectedItemChanged += DropDownList_SelectionChanged;
        }

        /// <summary>
        /// Raised only through the list's SelectedItem setter, such as by item clicks. Selection
        /// made with SetSelectedItem bypasses this handler.
        /// </summary>
        private void DropDownList_SelectionChanged(object sender, EventArgs e)
        {
            Text = DropDown.SelectedItem.DisplayText;
            OnSelectedItemChanged();
        }

        public event EventHandler SelectedItemChanged;
        protected void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requires the element to sit under a FilterEditorNodeView, and glyphs are always
        /// requested at GlyphSize.Small.
        /// </summary>
        public System.Drawing.Image GetImage(Glyphs glyph, System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color innerColor)
        {
            var owner = GetParentOfType(typeof(FilterEditorNodeView)) as FilterEditorNodeView;
            return owner.GetImage(glyph, backColor, borderColor, innerColor, GlyphSize.Small);
        }

        public bool ShowIcons
        {
            get => DropDown.ShowIcons;
            set
            {
                DropDown.ShowIcons = value;
            }
        }

        /// <summary>
        /// The setter forwards only a different item. The list then raises its change event, which
        /// updates Text through the handler.
        /// </summary>
        public DropDownListItem SelectedItem
        {
            get => DropDown.SelectedItem;
            set
            {
                if (DropDown.SelectedItem != value)
                {
                    DropDown.SelectedItem = value;
                }
            }
        }

        /// <summary>
        /// Replaces the whole item list but leaves the current selection untouched.
        /// </summary>
        public void AddItems(IEnumerable<DropDownListItem> items)
        {
            DropDown.AddItems(items);
        }

        /// <summary>
        /// Selects by Value without raising SelectedItemChanged and syncs Text directly. If no item
        /// has that Value, the earlier selection stays and its text is shown. With no selection at
        /// all, Text becomes empty.
        /// </summary>
        internal virtual void SetSelectedItem(string value)
        {
            DropDown.SetSelectedItem(value);
            if (SelectedItem != null)
            {
                Text = SelectedItem.DisplayText;
            }
            else
            {
                Text = string.Empty;
            }
        }

        internal bool ItemsContains(string operation)
        {
            return DropDown.ItemsContains(operation);
        }

        /// <summary>
        /// After the theme style is applied, both the normal and hot styles are forced to padding
        /// 4, near alignment and a 1-pixel border, so the theme cannot change these.
        /// </summary>
        internal virtual void ApplyStyle(BaseDropDownListStyle style)
        {
            style.ApplyToStyle(Style);
            Style.Padding = new C1.Framework.Thickness(4, 4);
            Style.HorizontalAlignment = C1.Framework.Alignment.Near;
            Style.VerticalAlignment = C1.Framework.Alignment.Near;
            Style.Border = new C1.Framework.Thickness(1);
            style.Hot.ApplyToStyle(Style.Hot);
            Style.Hot.Padding = new C1.Framework.Thickness(4, 4);
            Style.Hot.HorizontalAlignment = C1.Framework.Alignment.Near;
            Style.Hot.VerticalAlignment = C1.Framework.Alignment.Near;
            Style.Hot.Border = new C1.Framework.Thickness(1);

            DropDown.ApplyStyle(style);
        }

        /// <summary>
        /// When ShowText is false the element's value is null, while Text still follows the
        /// selection.
        /// </summary>
        public override object GetValue()
        {
            if(ShowText)
            {
                return base.GetValue();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Every mouse up opens the popup beneath the element, anchored at its left edge
        /// (below-right) or, in right-to-left layout, at its right edge (below-left). For example,
        /// bounds (0, 0, 120, 24) give an anchor of (0, 24), or (120, 24) in right-to-left.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var rtl = RightToLeft;
            var xview = (C1.Framework.XView)HostControl;
            var r = xview.GetBounds(this);
            r.Y += r.Height;
            var dir = rtl ?
                        System.Windows.Forms.ToolStripDropDownDirection.BelowLeft :
                        System.Windows.Forms.ToolStripDropDownDirection.BelowRight;

            var point = r.Location;
            if (rtl)
            {
                point.X = r.Right;
            }
            DropDown.Show(xview, point, dir);
        }

        /// <summary>
        /// The element's bool flag is mirrored to the popup's RightToLeft enum, and the popup
        /// passes it on to its list panel.
        /// </summary>
        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            DropDown.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
        }
    }

    /// <summary>
    /// Value is the key matched by SetSelectedItem and ItemsContains. ImageKey must name a Glyphs
    /// member for an icon to appear.
    /// </summary>
    class DropDownListItem
    {
        public string Value { get; set; }
        public string DisplayText { get; set; }
        public string ImageKey { get; set; }
    }

    class DropDownList : ToolStripDropDown
    {
        private bool _showIcons;
        private readonly C1.Framework.ColumnPanel _list;
        private readonly C1.Framework.XView _xview;
        private readonly DropDownListElement _owner;
        private DropDownListItem _selectedItem;
        /// <summary>
        /// The selection as it was when opening began, put back if the popup closes without a pick.
        /// </summary>
        private DropDownListItem _itemBeforeOpen;

        /// <summary>
        /// The popup holds a single ToolStripControlHost wrapping an XView whose root element is
        /// the column panel of items. Empty margins and padding keep extra space out of the popup.
        /// </summary>
        public DropDownList(DropDownListElement owner)
        {
            _owner = owner;
            AutoClose = true;
            AutoSize = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;

            _list = new C1.Framework.ColumnPanel()
            {
                Style = new C1.Framework.Style()
            };
            _xview = new C1.Framework.XView()
            {
                AutoSizeElement = C1.Framework.AutoSizeElement.None,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                ScrollBars = ScrollBars.None,
                Element = _list
            };
            var host = new System.Windows.Forms.ToolStripControlHost(_xview)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                AutoToolTip = false
            };

            Items.Clear();
            Items.Add(host);
        }

        /// <summary>
        /// Handlers are removed from the old elements before clearing, so those elements no longer
        /// reach Item_Click. Each new element gets an icon width of 16 or 0 according to ShowIcons,
        /// and the view is then resized.
        /// </summary>
        public void AddItems(IEnumerable<DropDownListItem> items)
        {
            foreach(C1.Framework.ButtonElement btn in _list.Children)
            {
                btn.Click -= Item_Click;
            }
            _list.Children.Clear();

            foreach (var item in items)
            {
                var ele = new DropDownListItemElement(this)
                {
                    Item = item,
                    HitTestable = true,
                    Focusable = true,
                    ShowFocusRectangle = false 
                };
                ele.SetIconsWidth(ShowIcons ? 16 : 0);
                ele.Click += Item_Click;
                _list.Children.Add(ele);
            }

            UpdateLayout();
        }

        public System.Drawing.Image GetImage(Glyphs glyph, System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color innerColor)
        {
            return _owner.GetImage(glyph, backColor, borderColor, innerColor);
        }

        /// <summary>
        /// Every item present now gets its normal and hot styles replaced outright: near alignment,
        /// padding (6, 4) and 3-pixel child spacing, then the theme's item colours. Items added
        /// later by AddItems do not get these styles until this runs again.
        /// </summary>
        public void ApplyStyle(BaseDropDownListStyle style)
        {
            _list.Style.Border = new C1.Framework.Thickness(1);
            _list.Style.BorderColor = style.DropDownBorderColor;
            _list.Style.BackColor = style.DropDownBackColor;
            _list.Style.HorizontalAlignment = C1.Framework.Alignment.Stretch;

            foreach (C1.Framework.Element item in _list.Children)
            {
                item.Style = new C1.Framework.Style()
                {
                    VerticalAlignment = C1.Framework.Alignment.Near,
                    Padding = new C1.Framework.Thickness(6, 4),
                    ChildSpacing = new System.Drawing.Size(3, 0)
                };
                item.Style.Hot = new C1.Framework.Style()
                {
                    VerticalAlignment = C1.Framework.Alignment.Near,
                    Padding = new C1.Framework.Thickness(6, 4),
                    ChildSpacing = new System.Drawing.Size(3, 0)
                };
                style.Items.ApplyToStyle(item.Style);
                style.Items.Hot.ApplyToStyle(item.Style.Hot);
            }

            UpdateLayout();
        }

        /// <summary>
        /// Takes the first item whose Value equals value, using string equality. No event is
        /// raised, and if nothing matches the selection is left unchanged.
        /// </summary>
        public void SetSelectedItem(string value)
        {
            foreach (DropDownListItemElement item in _list.Children)
            {
                if (item.Item.Value == value)
                {
                    _selectedItem = item.Item;
                    break;
                }
            }
        }

        public bool ItemsContains(string operation)
        {
            foreach (DropDownListItemElement item in _list.Children)
            {
                if (item.Item.Value == operation)
                {
                    return true;
                }
            }

            return false;
        }

        public DropDownListItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnSelectedItemChanged();
                }
            }
        }

        /// <summary>
        /// Applies the new icon width (18 or 0) to existing items but does not re-run the layout.
        /// </summary>
        public bool ShowIcons
        {
            get { return _showIcons; }
            set
            {
                _showIcons = value;
                foreach (DropDownListItemElement item in _list.Children)
                {
                    item.SetIconsWidth(ShowIcons ? 18 : 0);
                }
            }
        }

        public event EventHandler SelectedItemChanged;
        protected void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lays out the panel with the view's Graphics, then sizes the view to the panel so that
        /// every item fits.
        /// </summary>
        private void UpdateLayout()
        {
            using (var graphics = _xview.CreateGraphics())
            {
                _list.Layout(graphics);
            }

            _xview.Width = _list.Width;
            _xview.Height = _list.Height;
        }

        /// <summary>
        /// OnOpening cleared _selectedItem, so any clicked item differs from null.
        /// SelectedItemChanged therefore fires even when the same item is picked again.
        /// </summary>
        private void Item_Click(object sender, EventArgs e)
        {
            SelectedItem = (sender as DropDownListItemElement).Item;
            Close();
        }

        /// <summary>
        /// The selection is parked and cleared so OnClosed can tell whether a pick happened. With
        /// no items the opening is cancelled, and the parked selection is restored whenever the
        /// opening ends up cancelled.
        /// </summary>
        protected override void OnOpening(CancelEventArgs e)
        {
            _itemBeforeOpen = _selectedItem;
            _selectedItem = null;

            if (!_list.HasChildren)
            {
                e.Cancel = true;
            }

            base.OnOpening(e);
            if (e.Cancel)
            {
                _selectedItem = _itemBeforeOpen;
            }
        }

        /// <summary>
        /// Closing without a click leaves _selectedItem null, so the earlier item is put back
        /// silently.
        /// </summary>
        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            if (_selectedItem == null)
            {
                _selectedItem = _itemBeforeOpen;
            }
            base.OnClosed(e);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            _list.RightToLeft = RightToLeft == RightToLeft.Yes;
        }

        /// <summary>
        /// One row of the list: a button with a leading image child sized by SetIconsWidth, and the
        /// item's display text as its Text.
        /// </summary>
        class DropDownListItemElement : C1.Framework.ButtonElement
        {
            private readonly C1.Framework.Element _image;
            private readonly DropDownList _owner;

            public DropDownListItemElement(DropDownList owner)
            {
                _owner = owner;
                Style = new C1.Framework.Style()
                { 
                    Hot = new C1.Framework.Style()
                };

                _image = new C1.Framework.Element()
                {
                    Style = new C1.Framework.Style(this)
                    {
                        Name = "Image",
                        BackImageAlignment = C1.Framework.ImageAlignment.Center,
                        BackImageScaling = C1.Framework.ImageScaling.None,
                        HorizontalAlignment = C1.Framework.Alignment.Near,
                        VerticalAlignment = C1.Framework.Alignment.Near
                    }
                };

                Children.Add(_image);
            }

            private DropDownListItem _item;
            /// <summary>
            /// Text is only updated for a non-null item, so assigning null keeps the old caption.
            /// </summary>
            public DropDownListItem Item
            {
                get { return _item; }
                set
                {
                    if (_item != value)
                    {
                        _item = value;
                        if (_item != null)
                        {
                            Text = _item.DisplayText;
                        }
                    }
                }
            }

            /// <summary>
            /// The height is always 16 before DPI scaling, and a width of 0 collapses the icon
            /// space.
            /// </summary>
            public void SetIconsWidth(int width)
            {
                _image.Size = HDPIService.ScaleSize(
                    new System.Drawing.Size(width, 16));
            }

            /// <summary>
            /// Chooses glyph colours for the "Image" child. Pressed and hot states both use the hot
            /// back and fore colours, and other states use the normal ones. The fore colour serves
            /// as both border and inner colour. A missing or unknown ImageKey leaves BackImage
            /// unchanged. True is returned for "Image" either way, so the base styling is skipped
            /// for it.
            /// </summary>
            protected override bool UpdateStyle(C1.Framework.DynamicStyle ds, C1.Framework.Element targetElement)
            {
                if (ds.Name == "Image")
                {
                    if (_item != null && Enum.TryParse(_item.ImageKey, out Glyphs image))
                    {
                        if(IsPressed)
                        {
                            ds.BackImage = _owner.GetImage(image,
                                  Style.Hot.BackColor, Style.Hot.ForeColor, Style.Hot.ForeColor);
                        }
                        else if (IsHot)
                        {
                            ds.BackImage = _owner.GetImage(image, 
                                Style.Hot.BackColor, Style.Hot.ForeColor, Style.Hot.ForeColor);
                        }
                        else
                        {
                            ds.BackImage = _owner.GetImage(image, 
                                Style.BackColor, Style.ForeColor, Style.ForeColor);
                        }
                    }
                    return true;
                }

                return base.UpdateStyle(ds, targetElement);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;
using C1.DataFilter;
using C1.Win.Calendar;

/// <summary>
/// Text element that opens a list of LocalizedItem choices on mouse up. The popup's AutoClose
/// handles closing.
/// </summary>
class OperationSelector : TextElement
{
    private readonly DropDownListPopup _popupCtrl;
    private bool _showValue;

    public OperationSelector()
    {
        _showValue = true;
        HitTestable = true;

        Style = new Style();
        Style.Hot = new Style();

        _popupCtrl = new DropDownListPopup(this);

        _popupCtrl.ItemChanged += new EventHandler(Popup_ItemChanged);
    }

    void Popup_ItemChanged(object sender, EventArgs e)
    {
        // Runs when the popup's selection changes, either from an item click or through
        // SelectedItem, so Text always follows the selection before ItemChanged is raised.
        Text = _popupCtrl.SelectedItem.Text;
        
        RaiseItemChanged();
    }

    public event EventHandler ItemChanged;

    protected void RaiseItemChanged()
    {
        if (ItemChanged != null)
            ItemChanged (this, EventArgs.Empty);
    }

    internal DropDownListPopup Popup
    {
        get { return _popupCtrl; }
    }

    public bool ShowValue
    {
        get
        {
            return _showValue;
        }
        set
        {
            _showValue = value;
        }
    }

    public System.Drawing.Image GetImage(Glyphs glyph, System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color innerColor)
    {
        // Requires a FilterNodePresenter ancestor; glyphs are always small.
        return ((FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter))).GetImage(glyph, backColor, borderColor, innerColor, GlyphSize.Small);
    }

    public bool ShowImages
    {
        get
        {
            return _popupCtrl.ShowImages;
        }
        set
        {
            _popupCtrl.ShowImages = value;
        }
    }

    public LocalizedItem SelectedItem
    {
        get
        {
            return _popupCtrl.SelectedItem;
        }
        set
        {
            if (_popupCtrl.SelectedItem != value)
            {
                _popupCtrl.SelectedItem = value;
            }
        }
    }

    public void SetItems(IEnumerable<LocalizedItem> data)
    {
        _popupCtrl.LoadItems(data);
    }

    internal virtual void SelectByValue(string value)
    {
        // This bypasses ItemChanged. An unmatched value keeps the previous selection, so the text
        // is cleared only when nothing is selected at all.
        _popupCtrl.SelectByValue(value);
        if (SelectedItem != null)
        {
            Text = SelectedItem.Text;
        }
        else
        {
            Text = string.Empty;
        }
    }

    internal bool ContainsValue(string value)
    {
        return _popupCtrl.ContainsValue(value);
    }

    internal virtual void ApplyDropDownStyle(BaseDropDownListStyle style)
    {
        style.ApplyToStyle(Style);

        // The hot style gets the same padding, alignment, border, corners and margins as the
        // normal style, so hovering does not change the element's size or shape.
        Style.Padding = new Thickness(4, 4);
        Style.HorizontalAlignment = Alignment.Center;
        Style.VerticalAlignment = Alignment.Center;
        Style.Border = new Thickness(1);

        style.Hot.ApplyToStyle(Style.Hot);
        Style.Hot.Padding = new Thickness(4, 4);
        Style.Hot.HorizontalAlignment = Alignment.Center;
        Style.Hot.VerticalAlignment = Alignment.Center;
        Style.Hot.Border = new Thickness(1);

        Style.Hot.Corners = Style.Corners;
        Style.Hot.Margins = Style.Margins;

        _popupCtrl.ApplyListStyle(style);
    }

    public override object GetValue()
    {
        if (ShowValue)
        {
            return base.GetValue();
        }
        
        return null;
    }
    #region toggle popup

    public override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        bool isRtl = RightToLeft;
        var view = (XView)HostControl;
        var rc = view.GetBounds(this);
        // Same placement rule as the date picker: below the element, anchored at the right edge in
        // right-to-left mode.
        rc.Y += rc.Height;
        var dir = isRtl ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.BelowRight;
        var location = rc.Location;
        if (isRtl)
            location.X = rc.Right;

        _popupCtrl.Show(view, location, dir);
    }

    protected override void OnRightToLeftChanged()
    {
        base.OnRightToLeftChanged();

        // Mirrors the direction to the popup, whose own handler passes it on to the item panel.
        _popupCtrl.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
    }
    #endregion
}

/// <summary>
/// Value is the key matched by SelectByValue and ContainsValue, Text is shown, and ImageName must
/// be a Glyphs member name for an image to appear.
/// </summary>
internal class LocalizedItem
{
    private string _val;
    private string _text;
    private string _img1;

    public string Value
    {
        get
        {
            return _val;
        }
        set
        {
            _val = value;
        }
    }

    public string Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
        }
    }

    public string ImageName
    {
        get
        {
            return _img1;
        }
        set
        {
            _img1 = value;
        }
    }
}

class DropDownListPopup : ToolStripDropDown
{
    private bool _showImage;
    private readonly ColumnPanel _panel;
    private readonly XView _xview;
    private readonly OperationSelector _parentTextBox;
    private LocalizedItem _selectedItem;
    private LocalizedItem _itemBeforeOpen;

    /// <summary>
    /// The popup contains one ToolStripControlHost holding an XView that shows the item panel. Its
    /// size is set by Refresh, not by the host's autosizing.
    /// </summary>
    public DropDownListPopup(OperationSelector parentTextBox)
    {
        _parentTextBox = parentTextBox;

        AutoClose = true;
        AutoSize = true;
        Margin = Padding.Empty;
        Padding = Padding.Empty;

        _panel = new ColumnPanel
        {
            Style = new Style()
        };

        _xview = new C1.Win.DataFilter.ScreenDpiView
        {
            AutoSizeElement = AutoSizeElement.Both
        };
        _xview.BorderStyle = System.Windows.Forms.BorderStyle.None;
        _xview.ScrollBars = System.Windows.Forms.ScrollBars.None;
        _xview.Element = _panel;
        var host = new ToolStripControlHost(_xview)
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
    /// Items get list styling only when ApplyListStyle runs after this call, since that method
    /// styles existing children only.
    /// </summary>
    public void LoadItems(IEnumerable<LocalizedItem> data)
    {
        // remove existing ctrls
        foreach (var ctrl in (ArrayList)_panel.Children)
        {
            ((ButtonElement)ctrl).Click -= OnCancelClick;
        }

        _panel.Children.Clear();

        foreach (var di in data)
        {
            var mi = new ItemElement(this)
            {
                Item = di,
                HitTestable = true,
                Focusable = true,
                ShowFocusRectangle = false,
            };

            // A width of 0 collapses the image column.
            int size = _showImage ? 16 : 0;
            mi.SetImageWidth(size); 

            mi.Click += OnCancelClick;
            _panel.Children.Add(mi);
        }

        Refresh();
    }

    public System.Drawing.Image GetImage(Glyphs glyph, System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color innerColor)
    {
        return _parentTextBox.GetImage(glyph, backColor, borderColor, innerColor);
    }


    internal void ApplyListStyle(BaseDropDownListStyle style)
    {
        DropShadowEnabled = style.DropDownShadow;

        _panel.Style.Border = new Thickness(1);
        _panel.Style.Corners = style.DropDownCorners;
        _panel.Style.BorderColor = style.DropDownBorderColor;
        _panel.Style.BackColor = style.DropDownBackColor;
        _panel.Style.HorizontalAlignment = Alignment.Spread;

        // Each item gets fresh styles. Hot copies margins, padding and corners so hovering keeps
        // item geometry.
        foreach (Element el in _panel.Children)
        {
            el.Style = new Style
            {
                VerticalAlignment = Alignment.Center,
                ChildSpacing = new System.Drawing.Size(3, 0),
            };
            
            el.Style.Hot = new Style
            {
                VerticalAlignment = Alignment.Center,
                ChildSpacing = new System.Drawing.Size(3, 0),
            };

            style.Items.ApplyToStyle(el.Style);
            style.Items.Hot.ApplyToStyle(el.Style.Hot);

            el.Style.Hot.Margins = el.Style.Margins;
            el.Style.Hot.Padding = el.Style.Padding;
            el.Style.Hot.Corners = el.Style.Corners;
        }

        Refresh();
    } 

    /// <summary>
    /// Uses case-sensitive string equality and stops at the first match, so duplicate values
    /// resolve to the earliest item. A miss keeps the current selection, and ItemChanged is not
    /// raised.
    /// </summary>
    internal void SelectByValue(string value)
    {
        foreach (ItemElement mi in _panel.Children)
        {
            if (mi.Item.Value == value)
            {
                _selectedItem = mi.Item;
                return;
            }
        }            
    }

    internal bool ContainsValue(string value)
    {
        foreach (ItemElement mi in _panel.Children)
        {
            if (mi.Item.Value == value)
            {
                return true;
            }
        }

        return false;
    }

    public LocalizedItem SelectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            if (_selectedItem != value)
            {
                _selectedItem = value;
                RaiseSelectedItemChanged();
            }
        }
    }

    public bool ShowImages
    {
        get
        {
            return _showImage;
        }
        set
        {
            _showImage = value;

            foreach (ItemElement mi in _panel.Children)
            {
                // Existing items get 18 (16 + 2) logical pixels. No Refresh follows, so the popup
                // is resized only by the next LoadItems or ApplyListStyle.
                int size = _showImage ? 16 + 2 : 0;
                mi.SetImageWidth(size);
            }
        }
    }

    public event EventHandler ItemChanged;

    protected void RaiseSelectedItemChanged()
    {
        if (ItemChanged != null)
            ItemChanged(this, EventArgs.Empty);
    }


    #region
    /// <summary>
    /// Lays out the panel and sizes the XView to fit it. With non-empty corners the popup is
    /// clipped to the rounded border path; otherwise it stays rectangular. The old Region is
    /// disposed before being replaced.
    /// </summary>
    private void Refresh()
    {
        using (Graphics g = _xview.CreateGraphics())
        {
            _panel.Layout(g);
        }

        _xview.Width = _panel.Width;
        _xview.Height = _panel.Height;

        if (Region != null)
            Region.Dispose();
        Region = null;
        var cr = this._panel.Style.Corners;
        if (!cr.IsEmpty)
        {
            var rc = _xview.ClientRectangle;
            if (!rc.IsEmpty)
            {
                using (GraphicsPath borderPath = DrawUtil.CreatePath(cr, false, rc))
                {
                    Region = new Region(borderPath);
                }
            } 
        }
    }

    private void OnCancelClick(object sender, EventArgs e)
    {
        SelectedItem = ((ItemElement)sender).Item;
        Close();
    }

    protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
    {
        // Clearing the selection on each open lets a click on the already selected item still
        // raise ItemChanged. With no items, opening is cancelled.
        _itemBeforeOpen = _selectedItem;
        _selectedItem = null;
        if (!_panel.HasChildren)
        {
            e.Cancel = true;
        }
        base.OnOpening(e);
        if (e.Cancel)
        {
            _selectedItem = _itemBeforeOpen;
        }
    }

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
        _panel.RightToLeft = this.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? true : false;
    }
    #endregion

    private class ItemElement : ButtonElement
    {
        private LocalizedItem _item;

        private readonly Element _img1;
        private readonly DropDownListPopup _parentCtrl;

        public ItemElement(DropDownListPopup parentCtrl)
        {
            _parentCtrl = parentCtrl;

            Style = new Style
            {
                Hot = new Style()
            };

            _img1 = new Element
            {
                Style = new Style(this)
                {
                    Name = "Image",
                    BackImageAlignment = ImageAlignment.CenterCenter,
                    BackImageScaling = C1.Framework.ImageScaling.Scale,
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center
                }
            };

            Children.Add(_img1);
        }

        public LocalizedItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                if (_item != value)
                {
                    _item = value;
                    if (_item != null)
                    {
                        Text = _item.Text;
                    } 
                }
            }
        }

        public void SetImageWidth(int size)
        {
            // Height is fixed at 16; both dimensions are DPI-scaled.
            _img1.Size = DpiScaling.ScaleSize(new System.Drawing.Size(size, 16));
        }


        protected override bool UpdateStyle(DynamicStyle style, Element currentElement)
        {
            if (style.Name == "Image")
            {
                Glyphs glyph;

                // If ImageName is null or does not parse as a Glyphs value, no image is set, but
                // the style is still reported as handled. Pressed and hot share the hot colors,
                // and the border and inner colors both take ForeColor.
                if (_item != null && Enum.TryParse(_item.ImageName, out glyph))
                {
                    if (IsPressed)
                        style.BackImage = _parentCtrl.GetImage(glyph, Style.Hot.BackColor, Style.Hot.ForeColor, Style.Hot.ForeColor);
                    else if (IsHot)
                        style.BackImage = _parentCtrl.GetImage(glyph, Style.Hot.BackColor, Style.Hot.ForeColor, Style.Hot.ForeColor);
                    else
                        style.BackImage = _parentCtrl.GetImage(glyph, Style.BackColor, Style.ForeColor, Style.ForeColor);
                }

                return true;
            }
            return base.UpdateStyle(style, currentElement);
        }
    }
}

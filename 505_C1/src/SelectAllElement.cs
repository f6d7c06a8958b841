/*
 * Checklist row bound to one ChecklistItem: a left-docked text shows the item's display value and
 * a right-docked text shows its filter summary. The row follows the item's DisplayValue and
 * Selected changes through PropertyChanged, and writes its own check changes back with
 * SetSelected. In a non-interactive list, checked rows ignore clicks. The tooltip comes from a
 * BeforeTooltipShow event raised on the enclosing FilterEditorContainer.
 */
using System.Windows.Forms;
using C1.Framework;
using System.ComponentModel;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;

internal class SelectAllElement : SelectAllControl
{
    private TextElement _span, _filtersum;
    private ItemList _p;
    private C1.DataFilter.ChecklistItem _item;
    private C1.Win.DataFilter.ChecklistFilter _parentFilter;

    public SelectAllElement(ItemList p) :base()
    {
        _p = p;

        DockPanel d = new DockPanel();
        _span = new TextElement();
        _span.Style = new Style();
        d.AddChild(_span, DockStyle.Left);

        _filtersum = new TextElement();
        _filtersum.Style = new Style();
        d.AddChild(_filtersum, DockStyle.Right);

        Children.Add(d);

        HitTestable = true;

        Focusable = true;
    }

    public SelectAllElement(ItemList p, C1.Win.DataFilter.ChecklistFilter f, C1.DataFilter.ChecklistItem item)
        :this(p)
    {
        _parentFilter = f;
        Item = item;
    }

    /// <summary>
    /// Text of the left label; ItemList searches against it.
    /// </summary>
    public string _displayValue
    {
        get { return _span.Text; }
    }

    public C1.DataFilter.ChecklistItem Item
    {
        get
        {
            return _item;
        }
        // Unsubscribes from the previous item before switching, so a replaced item no longer
        // updates this row; a null item leaves the label, check state and summary as they were.
        set
        {
            if (_item != null)
            {
                _item.PropertyChanged -= new PropertyChangedEventHandler(_item_PropertyChanged);
            }

            _item = value;

            if (_item != null)
            {
                _span.Text = Item.DisplayValue;
                this.Checked = Item.Selected;
                UpdateSummary();

                _item.PropertyChanged += new PropertyChangedEventHandler(_item_PropertyChanged);
            }
        }
    }

    /// <summary>
    /// The summary text comes from the parent filter's FilterSummary, keyed by the item's Tag; this
    /// needs the constructor that supplies the filter.
    /// </summary>
    public void UpdateSummary()
    {
        if (Item != null)
        {
            _filtersum.Text = _parentFilter.FilterSummary.GetText(Item.Tag);
        }
    }

    private void _item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "DisplayValue")
        {
            _span.Text = Item.DisplayValue;
        }
        else if (e.PropertyName == "Selected")
        {
            this.Checked = Item.Selected;
        }
    }

    /// <summary>
    /// True only when the row has an owning list and that list is not interactive.
    /// </summary>
    public override bool IsFixed
    {
        get
        {
            return _p != null && !_p.IsInteractive;
        }
    }

    public override void ApplyStyle(BaseTheme theme)
    {
        // A theme that is not a DataFilterTheme reaches the base as null.
        DataFilterTheme dftheme = theme as DataFilterTheme;
        base.ApplyStyle(dftheme);

        // Widens the horizontal margin by 2 beyond the theme's value; the summary is spaced 10
        // pixels from the label.
        Style.Margins = new Thickness(Style.Margins.Width + 2, Style.Margins.Height);

        _span.Style.Margins = new Thickness(2, 0, 0, 0);
        _span.Style.FontPadding = true;

        _filtersum.Style.Margins = new Thickness(10, 0, 0, 0);
        _filtersum.Style.FontPadding = true;
    }

    protected override void OnClick()
    {
        // In a fixed list, clicking a checked row does not toggle it; unchecked rows can still be
        // clicked.
        if (!this.Checked || !IsFixed) 
        {
            base.OnClick();
        }
    }

    protected override void OnCheckedChanged()
    {
        // Pushes the new check state to the item before the base handling runs.
        if (Item != null)
        {
            Item.SetSelected(Checked, true);
        }
        base.OnCheckedChanged();
    }

    public override string ToolTipText
    {
        get
        {
            // Requires FilterEditorContainer and FilterColumn2 ancestors. A handler can cancel,
            // which gives no tooltip, or set ebs.ToolTip to supply the text.
            if (Item != null)
            {
                FilterEditorContainer tp = ((FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer)));

                C1.DataFilter.BeforeTooltipShowEventArgs ebs = new C1.DataFilter.BeforeTooltipShowEventArgs(((FilterColumn2)GetParentOfType(typeof(FilterColumn2))).Filter, Item.Value);
                tp.RaiseBeforeTooltipShow(ebs);
                if (ebs.Cancel)
                {
                    return string.Empty;
                }
                else
                {
                    return ebs.ToolTip;
                }
            }
            else
            {
                return string.Empty;
            }
        } 
    }
}

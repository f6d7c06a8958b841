/*
 * Shows one ChecklistItem as a check box with its display text docked left and a summary text
 * docked right. State flows both ways: the item's PropertyChanged updates Checked and text, and
 * checking the element writes the selection back to the item. It acts as a radio item when the
 * owning list is not multiselect, and its tooltip is asked for from the DataFilterView through its
 * BeforeTooltipShow handler.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    // used in CheckListElement, class that renders a single check list item with a name and summary
    internal class CheckListItemElement : CheckBoxElement
    {
        // has two TextElements: for name and summary, name is stretched
        public CheckListItemElement(CheckListElement owner)
        {
            // Name and summary sit on one dock panel, the name docked left and the summary docked
            // right.
            _owner = owner;
            DockPanel panel = new DockPanel();
            _text = new C1.Framework.TextElement();
            _text.Style = new C1.Framework.Style();
            panel.AddChild(_text, DockStyle.Left);

            _summary = new C1.Framework.TextElement();
            _summary.Style = new C1.Framework.Style();
            panel.AddChild(_summary, DockStyle.Right);

            Children.Add(panel);

            this.Style = new C1.Framework.Style();
            this.HitTestable = true;
            this.Focusable = true;
        }

        public CheckListItemElement(CheckListElement owner, ChecklistFilter filter, ChecklistItem item) : this(owner)
        {
            // _filter is set before Item because the Item setter calls UpdateSummary, which reads
            // it.
            _filter = filter;
            Item = item;
        }

        public string ItemText
        {
            get
            {
                return _text.Text;
            }
        }

        public ChecklistItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                // Unsubscribing from the previous item stops it from updating this element; a null
                // item leaves the current text and check state unchanged.
                if (_item != null)
                {
                    _item.PropertyChanged -= Item_PropertyChanged;
                }
                _item = value;
                if (_item != null)
                {
                    _text.Text = Item.DisplayValue;
                    base.Checked = Item.Selected;
                    UpdateSummary();
                    _item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        public void UpdateSummary()
        {
            if (Item != null)
            {
                // The summary is the filter's FilterSummary text for the item's SummaryValue.
                _summary.Text = _filter.FilterSummary.GetText(Item.SummaryValue);
            }
        }

        // update on item change
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // update checked and text state
            switch (e.PropertyName)
            {
                // Selected maps to Checked and DisplayValue to Text; other property changes are
                // ignored.
                case nameof(_item.Selected): base.Checked = Item.Selected; break;
                case nameof(_item.DisplayValue): base.Text = Item.DisplayValue; break;
            }
        }

        public override bool IsRadio
        {
            get
            {
                // Radio behaviour needs an owner that is not multiselect; without an owner the
                // element is a plain check box.
                return _owner != null ? !_owner.IsMultiselected : false;
            }
        }

        // update style and text props
        public override void ApplyStyle(BaseTheme baseTheme)
        {
            var newTheme = baseTheme as DataFilterTheme;
            // The base theme is cast with as, so a theme that is not a DataFilterTheme is passed
            // on as null.
            base.ApplyStyle(newTheme);
            // margin and padding for following
            Style.Margins = new C1.Framework.Thickness(Style.Margins.Width + 2, Style.Margins.Height);

            // The horizontal margin is the theme's value plus 2, and the name and summary get
            // fixed left margins of 2 and 10.
            _text.Style.Margins = new C1.Framework.Thickness(2, 0, 0, 0);
            _text.Style.FontPadding = true;

            // summary
            _summary.Style.Margins = new C1.Framework.Thickness(10, 0, 0, 0);
            _summary.Style.FontPadding = true;
        }

        protected override void OnClick()
        {
            // In radio mode a click on the already checked item is ignored, so the single
            // selection cannot be cleared that way.
            if (!Checked || !IsRadio)
            {
                base.OnClick();
            }
        }

        // update filter on checked chould
        protected override void OnCheckedChanged()
        {
            if (Item != null)
            {
                // Pushes the new check state into the item before the base class raises
                // CheckedChanged.
                Item.SetSelected(Checked, true);
            }
            base.OnCheckedChanged();
        }

        // fields
        private C1.Framework.TextElement _summary;
        private C1.Framework.TextElement _text;

        private CheckListElement _owner;
        private ChecklistItem _item;
        private ChecklistFilter _filter;

        public override string ToolTipText
        {
            get
            {
                // The view's BeforeTooltipShow gets the accordion's filter and the item's value; a
                // handler can cancel, giving an empty tooltip, or supply the text.
                if (Item != null)
                {
                    var view = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                    var e = new BeforeTooltipShowEventArgs(((AccordionElement)GetParentOfType(typeof(AccordionElement))).Filter, Item.Value);
                    view.RaiseBeforeTooltipShow(e);
                    if (e.Cancel)
                    {
                        return string.Empty;
                    }
                    else
                        return e.ToolTip;
                }
                else
                    return string.Empty;
            }
        }
    }
}

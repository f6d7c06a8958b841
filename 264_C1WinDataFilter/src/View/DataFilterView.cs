/*
 * Top-level view of the filter panel: a header text above an AccordionPanel that holds one
 * accordion element per filter. The presenter given to SetPresenter drives it by index (add,
 * remove, move, reset). It also supplies the theme and glyph images that child elements fetch by
 * walking up to this view. The view works out the keyboard order across filter headers and their
 * focusable contents. In Grow mode it widens the hosting control to fit the content during layout.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    internal class DataFilterView : ColumnPanel, IDataFilterView
    {
        private AutoWidthMode _autoWidthMode;
        readonly TextElement _header;
        DataFilterPresenter _presenter;
        readonly AccordionPanel _panel;
        /// <summary>
        /// Remembered so that filters added later get the same clear-button visibility.
        /// </summary>
        private bool _showClearFilterButton;

        public DataFilterView()
        {
            _header = new TextElement();
            _header.Style = new Style();
            Children.Add(_header);
            _panel = new AccordionPanel();
            Children.Add(_panel);
            Style = new Style() { HorizontalAlignment = Alignment.Stretch};
        }


        public void SetAutoWidthMode(AutoWidthMode autoWidthMode)
        {
            _autoWidthMode = autoWidthMode;
            SetDirty();
        }

        public bool ShowHeader
        {
            get { return _header.Visible; }
            set { _header.Visible = value; }
        }

        public void SetClearFilterButtonsVisible(bool visible)
        {
            _panel.SetClearFilterButtonsVisible(visible);
            _showClearFilterButton = visible;
        }

        public void SetPresenter(DataFilterPresenter presenter)
        {
            _presenter = presenter;
        }

        /// <summary>
        /// The switch on the filter's runtime type picks the matching element. Expanded state,
        /// theme and clear-button visibility are applied before the accordion is inserted at the
        /// given position.
        /// </summary>
        public void AddFilter(Filter filter, int position)
        {
            AccordionElement accordion = new AccordionElement(filter);
            switch (filter)
            {
                case BoolFilter boolFilter: accordion.FilterElement = new BoolFilterElement(boolFilter); break;
                case RangeFilter rangeFilter: accordion.FilterElement = new RangeFilterElement(rangeFilter); break;
                case DateRangeFilter dateRangeFilter: accordion.FilterElement = new DateRangeFilterElement(dateRangeFilter); break;
                case ChecklistFilter checklistFilter: accordion.FilterElement = new CheckListFilterElement(checklistFilter); break;
                case CustomFilter customFilter: accordion.FilterElement = new CustomFilterElement(customFilter); break;
                case CalendarFilter calendarFilter: accordion.FilterElement = new CalendarFilterElement(calendarFilter); break;
            }    
            accordion.UpdateExpandedState();
            // Needs the presenter to be set already, because Theme is read from it.
            accordion.ApplyStyle(this.Theme.GetThemeProvider(), true);
            accordion.Header.ShowClearFilterButton = _showClearFilterButton;
            _panel.Insert(accordion, position);
        }

        public void RemoveFilter(int index)
        {
            _panel.Remove(index);
        }

        /// <summary>
        /// newIndex counts positions after the element is taken out; out-of-range or unchanged
        /// targets are ignored by AccordionPanel.MoveTo.
        /// </summary>
        public void MoveFilter(int oldIndex, int newIndex)
        {
            var accordion = (AccordionElement)_panel.Children[oldIndex];
            _panel.MoveTo(accordion, newIndex);
        }

        public void ResetFilters()
        {
            _panel.Clear();
        }

        public void SetHeaderText(string text)
        {
            _header.Text = text;
        }

        public void ApplyStyle(BaseThemeProvider provider, bool themeApplied)
        {
            DataFilterTheme theme = (DataFilterTheme)provider.CurrentTheme;
            theme.Common.ApplyToStyle(Style);
            theme.Header.ApplyToStyle(_header.Style);
            _panel.ApplyStyle(provider, themeApplied);
            Invalidate();
        }

        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;

        /// <summary>
        /// Read through the presenter; child elements reach it through GetParentOfType.
        /// </summary>
        public DataFilterTheme Theme => _presenter.Theme;
        public int FiltersCount => _panel.Children.Count;

        /// <summary>
        /// Small is the default glyph size, used by the clear button and the check boxes, which
        /// pass no size.
        /// </summary>
        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize = GlyphSize.Small)
        {
            return _presenter.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
        }

        public void RaiseBeforeTooltipShow(BeforeTooltipShowEventArgs e)
        {
            BeforeTooltipShow?.Invoke(this, e);
        }

        // to jump to next/prev filter
        public Element GetNextFilterHeader(Element focusable)
        {
            if (focusable != null)
            {
                if (focusable.GetParentOfType(typeof(AccordionElement)) is AccordionElement accordion)
                {
                    // find index of filter corresponding to focusable argument
                    var fromIndex = _panel.Children.IndexOf(accordion);
                    var toIndex = fromIndex + 1;
                    // find next visible filter index
                    for (; toIndex < _panel.Children.Count && !_panel.GetHeader(toIndex).Visible; toIndex++) ;
                    // toIndex will be less than Children.Count if visible filter was found.
                    if (toIndex < _panel.Children.Count)
                        fromIndex = toIndex;
                    return _panel.GetHeader(fromIndex);
                }
            }
            return _panel.Children.Cast<AccordionElement>().FirstOrDefault(x => x.Header.Visible)?.Header;
        }

        public Element GetPrevFilterHeader(Element focusable)
        {
            if (focusable != null)
            {
                if (focusable.GetParentOfType(typeof(AccordionElement)) is AccordionElement accordion)
                {
                    var fromIndex = _panel.Children.IndexOf(accordion);
                    // Steps back only when focus is on the header itself; from inside a filter's
                    // content it returns that filter's own header, so the caption is reached
                    // first.
                    if (focusable == accordion.Header)
                    {
                        var toIndex = fromIndex - 1;
                        for (; toIndex >= 0 && !_panel.GetHeader(toIndex).Visible; toIndex--) ;
                        if (toIndex >= 0)
                            fromIndex = toIndex;
                    }
                    return _panel.GetHeader(fromIndex);
                }
            }
            // Without a starting filter, the last visible header is returned, or null when none is
            // visible.
            return _panel.Children.Cast<AccordionElement>().LastOrDefault(x => x.Header.Visible)?.Header;
        }

        /// <summary>
        /// The order follows the panel: each visible header, then the focusable parts of its filter
        /// element when that element is visible and is an IFocusContainer.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var list = new List<Element>();
            foreach (AccordionElement accordion in this._panel.Children)
            {
                if (accordion.Header.Visible) list.Add(accordion.Header);
                if (accordion.FilterElement.Visible && accordion.FilterElement is IFocusContainer focusContainer)
                {
                    var subList = focusContainer.GetFocusableElements();
                    list.AddRange(subList);
                }
            }
            return list;
        }

        public override void Layout(Graphics g)
        {
            // Nothing is laid out while the view is not dirty.
            if (IsDirty)
            {
                var hostControl = this.HostControl?.Parent;
                // Grow applies only when the host control has a parent and that parent is not
                // docked to fill.
                if (_autoWidthMode == AutoWidthMode.Grow && hostControl != null && hostControl.Dock != DockStyle.Fill)
                {
                    // adjust control size to fit the view
                    base.Layout(g);
                    // The width the parent takes outside the host's client area, added back when
                    // sizing the parent.
                    var contentPaddingWidth = hostControl.Width - HostControl.ClientRectangle.Width;
                    // expand filter view to get content width.
                    base.Width = -1;
                    base.Layout(g);
                    // Example: content 300 wide with 20 of padding needs 320. A parent 250 wide
                    // grows to 320, while a parent 400 wide keeps its size and the view is
                    // stretched to 380.
                    var necessaryControlWidth = base.Width + contentPaddingWidth;
                    if (hostControl.Width < necessaryControlWidth)
                    {
                        hostControl.Width = necessaryControlWidth;
                    }
                    else
                    {
                        base.Width = hostControl.Width - contentPaddingWidth;
                    }
                    // re-layout for new size
                    base.Layout(g);
                    return;
                }
                base.Layout(g);
            }
        }

    }
}

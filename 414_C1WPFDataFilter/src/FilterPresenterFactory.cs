/*
 * Builds the WPF control that displays a given filter. CreateFilterPresenter tests the filter's
 * runtime type in a fixed order, creates the matching presenter and binds its dependency
 * properties to the filter, so the control follows the filter's header text, items, tooltip and
 * other values. A conditional filter's presenter is handed this factory, through which it can
 * request per-expression item presenters from CreateConditionalFilterItemPresenter. That method
 * picks a text, numeric or date item presenter by the filter's type. Neither method keeps state
 * between calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// The factory holds no fields, so one instance can serve any number of presenters. Each
    /// ConditionalFilterPresenter it creates keeps a reference back to it.
    /// </summary>
    internal class FilterPresenterFactory : IFilterPresenterFactory<Control, ConditionalFilterItemPresenter>
    {
        /// <summary>
        /// Returns the presenter for the first type test that matches, or null. A null item fails
        /// every test. args is never read. Each branch binds the presenter's Filter property with
        /// an empty path, which points at the filter object itself, then binds the display
        /// properties by name from the filter.
        /// </summary>
        public Control CreateFilterPresenter(Filter item, params object[] args)
        {
            if (item is ChecklistFilter)
            {
                ChecklistFilter filter = item as ChecklistFilter;
                CheckListFilterPresenter cilp = new CheckListFilterPresenter();
                BindingEx.SetBinding(cilp, CheckListFilterPresenter.FilterProperty, filter, "", BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, CheckListFilterPresenter.HeaderContentProperty, filter, nameof(ChecklistFilter.ActualHeaderText), BindingMode.Default, null, true);
                // The check list uses the filter's Items collection directly as its ItemsSource.
                BindingEx.SetBinding(cilp, ItemsControl.ItemsSourceProperty, filter, nameof(ChecklistFilter.Items), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter, nameof(ChecklistFilter.ToolTip), BindingMode.Default, null, true);
                return cilp;
            }
            if (item is ThreeStateFilter)
            {
                ThreeStateFilter filter = item as ThreeStateFilter;
                ThreeStateFilterPresenter cilp = new ThreeStateFilterPresenter();
                BindingEx.SetBinding(cilp, ThreeStateFilterPresenter.FilterProperty, filter, "", BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, ThreeStateFilterPresenter.HeaderContentProperty, filter, nameof(ThreeStateFilter.ActualHeaderText), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter, nameof(ThreeStateFilter.ToolTip), BindingMode.Default, null, true);
                return cilp;
            }
            // The date range test runs before the general range test. If a DateRangeFilter is also
            // a RangeFilter, it therefore gets the date presenter rather than the numeric one.
            // Both presenters are bound through RangeFilterPresenter's properties.
            if (item is DateRangeFilter)
            {
                DateRangeFilter filter = item as DateRangeFilter;
                DateRangeFilterPresenter cilp = new DateRangeFilterPresenter();
                BindingEx.SetBinding(cilp, RangeFilterPresenter.FilterProperty, filter, "", BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, RangeFilterPresenter.HeaderContentProperty, filter, nameof(DateRangeFilter.ActualHeaderText), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter, nameof(DateRangeFilter.ToolTip), BindingMode.Default, null, true);
                return cilp;
            }
            // Any other RangeFilter reaches this branch and gets the numeric presenter.
            if (item is RangeFilter)
            {
                RangeFilter filter = item as RangeFilter;
                NumericRangeFilterPresenter cilp = new NumericRangeFilterPresenter();
                BindingEx.SetBinding(cilp, RangeFilterPresenter.FilterProperty, filter, "", BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, RangeFilterPresenter.HeaderContentProperty, filter, nameof(RangeFilter.ActualHeaderText), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter, nameof(RangeFilter.ToolTip), BindingMode.Default, null, true);
                return cilp;
            }
            if (item is CustomFilter)
            {
                CustomFilter filter = item as CustomFilter;
                CustomFilterPresenter cilp = new CustomFilterPresenter();
                BindingEx.SetBinding(cilp, CustomFilterPresenter.FilterProperty, filter, "", BindingMode.Default, null, true);
                // The custom filter supplies its own control and template, which become the
                // presenter's content. Unlike the other branches, no header text is bound.
                BindingEx.SetBinding(cilp, ContentControl.ContentProperty, filter, nameof(CustomFilter.Control), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, ContentControl.ContentTemplateProperty, filter, nameof(CustomFilter.Template), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter, nameof(CustomFilter.ToolTip), BindingMode.Default, null, true);

                // Content is read straight after its binding is set. Only a FrameworkElement
                // present at that moment gets its DataContext bound to the filter; null or
                // non-element content is left as is.
                FrameworkElement content = cilp.Content as FrameworkElement;
                if (content != null)
                {
                    BindingEx.SetBinding(content, FrameworkElement.DataContextProperty, filter, "", BindingMode.Default, null, true);
                }
                return cilp;
            }

            var filter1 = item as ConditionalFilter;
            if (filter1 != null)
            {
                // The factory passes itself in so the presenter can reach
                // CreateConditionalFilterItemPresenter.
                var cilp = new ConditionalFilterPresenter { FilterPresenterFactory = this };
                BindingEx.SetBinding(cilp, ConditionalFilterPresenter.FilterProperty, filter1, "", BindingMode.Default, null, true);
                // Each entry of CombinationExpressions becomes an item of the presenter.
                BindingEx.SetBinding(cilp, ItemsControl.ItemsSourceProperty, filter1, nameof(ConditionalFilter.CombinationExpressions), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter1, nameof(Filter.ToolTip), BindingMode.Default, null, true);

                return cilp;
            }
            var filter2 = item as FullTextFilter;
            if (filter2 != null)
            {
                FullTextFilterPresenter cilp = new FullTextFilterPresenter();
                BindingEx.SetBinding(cilp, FullTextFilterPresenter.FilterProperty, filter2, "", BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FullTextFilterPresenter.HeaderContentProperty, filter2, nameof(FullTextFilter.ActualHeaderText), BindingMode.Default, null, true);
                // Besides the header and tooltip, the full-text presenter mirrors the filter's
                // MatchCase, MatchWholeWord and Text values.
                BindingEx.SetBinding(cilp, FullTextFilterPresenter.MatchCaseProperty, filter2, nameof(FullTextFilter.MatchCase), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FullTextFilterPresenter.MatchWholeWordProperty, filter2, nameof(FullTextFilter.MatchWholeWord), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FullTextFilterPresenter.TextProperty, filter2, nameof(FullTextFilter.Text), BindingMode.Default, null, true);
                BindingEx.SetBinding(cilp, FrameworkElement.ToolTipProperty, filter2, nameof(FullTextFilter.ToolTip), BindingMode.Default, null, true);

                return cilp;
            }

            // Filters of no handled type, and a null item, yield no presenter, so callers must
            // handle a null result.
            return null;
        }

        /// <summary>
        /// Builds the editor row for one expression of a conditional filter. args[0] must hold that
        /// expression, so an empty args array throws IndexOutOfRangeException.
        /// </summary>
        public ConditionalFilterItemPresenter CreateConditionalFilterItemPresenter(ConditionalFilter filter,
            params object[] args)
        {
            object expression = args[0];
            ConditionalFilterItemPresenter cifip = null;

            // The type tests run in the order text, numeric, date. Any other filter type leaves
            // cifip null, and the binding call and Filter assignment below then act on null.
            if (filter is TextFilter)
            {
                cifip = new TextFilterPresenter();
            }
            else if (filter is NumericFilter)
            {
                cifip = new NumericFilterPresenter();
            }
            else if (filter is DateFilter)
            {
                cifip = new DateFilterPresenter();
            }
            // The row's Expression property binds to the expression object itself. Filter, by
            // contrast, is assigned directly rather than bound, so it always refers to the owning
            // filter passed in.
            BindingEx.SetBinding(cifip, ConditionalFilterItemPresenter.ExpressionProperty, expression, "", BindingMode.Default, null, true);
            cifip.Filter = filter;
            return cifip;
        }
    }
}

/*
 * Builds the WPF control that shows and edits a data filter, choosing the control by the filter's
 * runtime type. CreateFilterPresenter handles top-level filters. It tests the filter against each
 * known type in turn, creates the matching presenter, and binds its filter, header, tooltip and
 * type-specific properties to that filter. For a conditional filter it hands the presenter this
 * same factory. CreateConditionalFilterItemPresenter builds the presenter for one expression of a
 * conditional filter, binding its Expression to an object passed as the first argument. Both
 * methods return null when no type matches.
 */
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Implements the factory contract with Control as both presenter types; it holds no fields, so
    /// one instance can serve any number of calls.
    /// </summary>
    internal class FilterPresenterFactory : IFilterPresenterFactory<Control, Control>
    {        
        /// <summary>
        /// Tests item against the filter types in the order written and returns on the first match,
        /// so a filter that passes two tests gets the earlier presenter. A null item fails every is
        /// test and yields null. args is not read here.
        /// </summary>
        public Control CreateFilterPresenter(Filter item, params object[] args)
        {
            if (item is ChecklistFilter)
            {
                var filter = item as ChecklistFilter;
                
                var presenter = new CheckListFilterPresenter();
                
                // The first call binds the presenter's Filter to the filter object itself; the
                // later calls also pass a property name of that filter, such as ActualHeaderText,
                // as the path.
                presenter.SetBinding(CheckListFilterPresenter.FilterProperty, filter);
                presenter.SetBinding(CheckListFilterPresenter.HeaderContentProperty, filter, "ActualHeaderText");
                // Only the checklist presenter gets an ItemsSource, taken from the filter's Items.
                presenter.SetBinding(CheckListFilterPresenter.ItemsSourceProperty, filter, "Items");
                presenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return presenter;
            }
            else if (item is ThreeStateFilter)
            {
                var filter = item as ThreeStateFilter;

                // Same pattern as the checklist branch, minus the items binding.
                var ts_presenter = new ThreeStateFilterPresenter();

                ts_presenter.SetBinding(ThreeStateFilterPresenter.FilterProperty, filter);
                ts_presenter.SetBinding(ThreeStateFilterPresenter.HeaderContentProperty, filter, "ActualHeaderText");
                ts_presenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return ts_presenter;
            }
            else if (item is DateRangeFilter || item is DateTimeRangeFilter)
            {
                var filter = item as DateTimeRangeFilter;

                var dateTimePresenter = new DateTimeRangeFilterPresenter();

                dateTimePresenter.SetBinding(DateTimeRangeFilterPresenter.FilterProperty, filter);
                dateTimePresenter.SetBinding(DateTimeRangeFilterPresenter.HeaderContentProperty, filter, "ActualHeaderText");
                dateTimePresenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return dateTimePresenter;
            }
            else if (item is DateTimeOffsetRangeFilter dtoFilter)
            {
                // The remaining date and time range branches use pattern variables, so they need
                // no separate cast; each pairs one range filter type with its own presenter.
                var dateTimePresenter = new DateTimeOffsetRangeFilterPresenter();

                dateTimePresenter.SetBinding(DateTimeOffsetRangeFilterPresenter.FilterProperty, dtoFilter);
                dateTimePresenter.SetBinding(DateTimeOffsetRangeFilterPresenter.HeaderContentProperty, dtoFilter, "ActualHeaderText");
                dateTimePresenter.SetBinding(FrameworkElement.ToolTipProperty, dtoFilter, "ToolTip");

                return dateTimePresenter;
            }
            else if (item is DateOnlyRangeFilter dFilter)
            {
                var dateTimePresenter = new DateOnlyRangeFilterPresenter();

                dateTimePresenter.SetBinding(DateOnlyRangeFilterPresenter.FilterProperty, dFilter);
                dateTimePresenter.SetBinding(DateOnlyRangeFilterPresenter.HeaderContentProperty, dFilter, "ActualHeaderText");
                dateTimePresenter.SetBinding(FrameworkElement.ToolTipProperty, dFilter, "ToolTip");

                return dateTimePresenter;
            }
            else if (item is TimeOnlyRangeFilter tFilter)
            {
                var timeOnlyRangePresenter = new TimeOnlyRangeFilterPresenter();

                timeOnlyRangePresenter.SetBinding(TimeOnlyRangeFilterPresenter.FilterProperty, tFilter);
                timeOnlyRangePresenter.SetBinding(TimeOnlyRangeFilterPresenter.HeaderContentProperty, tFilter, "ActualHeaderText");
                timeOnlyRangePresenter.SetBinding(FrameworkElement.ToolTipProperty, tFilter, "ToolTip");

                return timeOnlyRangePresenter;
            }
            else if (item is TimeSpanRangeFilter tsFilter)
            {
                var timeSpanRangePresenter = new TimeSpanRangeFilterPresenter();

                timeSpanRangePresenter.SetBinding(TimeSpanRangeFilterPresenter.FilterProperty, tsFilter);
                timeSpanRangePresenter.SetBinding(TimeSpanRangeFilterPresenter.HeaderContentProperty, tsFilter, "ActualHeaderText");
                timeSpanRangePresenter.SetBinding(FrameworkElement.ToolTipProperty, tsFilter, "ToolTip");

                return timeSpanRangePresenter;
            }
            else if (item is RangeFilter)
            {
                var filter = item as RangeFilter;

                var nrPresenter = new NumericRangeFilterPresenter();

                nrPresenter.SetBinding(NumericRangeFilterPresenter.FilterProperty, filter);
                nrPresenter.SetBinding(NumericRangeFilterPresenter.HeaderContentProperty, filter, "ActualHeaderText");
                nrPresenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return nrPresenter;
            }
            else if (item is CustomFilter)
            {
                var filter = item as CustomFilter;

                // A custom filter supplies its own UI: the presenter's Content and ContentTemplate
                // come from the filter's Control and Template, and it has no header binding.
                var presenter = new CustomFilterPresenter();
                presenter.SetBinding(CustomFilterPresenter.FilterProperty, filter);
                presenter.SetBinding(CustomFilterPresenter.ContentProperty, filter, "Control");
                presenter.SetBinding(CustomFilterPresenter.ContentTemplateProperty, filter, "Template");
                presenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                // Content is read right after it is bound; if it is not a FrameworkElement,
                // including when it is null, the DataContext step is skipped.
                var ctrl = presenter.Content as FrameworkElement;
                if (ctrl != null)
                {
                    // set datacontext here so at design time (in most cases) the children controls can catch DataContext when they are set to the presenter.
                    ctrl.SetBinding(FrameworkElement.DataContextProperty, filter);
                }

                return presenter;
            }
            else if (item is ConditionalFilter)
            {
                var filter = item as ConditionalFilter;

                // The conditional presenter receives this same factory instance and gets its items
                // from the filter's CombinationExpressions; like the custom branch, it binds no
                // header.
                var conditionalPresenter = new ConditionalFilterPresenter() { FilterPresenterFactory = this };
                conditionalPresenter.SetBinding(ConditionalFilterPresenter.FilterProperty, filter);
                conditionalPresenter.SetBinding(ConditionalFilterPresenter.ItemsSourceProperty, filter, "CombinationExpressions");
                conditionalPresenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return conditionalPresenter;
            }
            else if (item is FullTextFilter)
            {
                var filter = item as FullTextFilter;
                var presenter = new FullTextFilterPresenter();

                presenter.SetBinding(FullTextFilterPresenter.FilterProperty, filter);
                presenter.SetBinding(FullTextFilterPresenter.HeaderContentProperty, filter, "ActualHeaderText");
                // Full text is the only branch that binds option values: MatchCase, MatchWholeWord
                // and Text are bound to the filter properties of the same names.
                presenter.SetBinding(FullTextFilterPresenter.MatchCaseProperty, filter, "MatchCase");
                presenter.SetBinding(FullTextFilterPresenter.MatchWholeWordProperty, filter, "MatchWholeWord");
                presenter.SetBinding(FullTextFilterPresenter.TextProperty, filter, "Text");
                presenter.SetBinding(FrameworkElement.ToolTipProperty, filter, "ToolTip");

                return presenter;
            }
            // Reached for a null item or for any filter type not tested above, so the caller gets
            // no presenter.
            return null;
        }

        /// <summary>
        /// Builds the editor for one expression of a conditional filter. args must hold at least
        /// one element, and an empty args throws IndexOutOfRangeException on the first line. The
        /// filter's type selects the presenter, and the filter is set as its Filter before the
        /// Expression binding is attached.
        /// </summary>
        public Control CreateConditionalFilterItemPresenter(ConditionalFilter filter, params object[] args)
        {
            var binding = args[0]; //binding for presenter item
            // Stays null when the filter matches none of the types below, and that null is
            // returned.
            Control presenter = null;
            if (filter is TextFilter textFilter)
            {
                presenter = new TextFilterPresenter() { Filter = textFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<TextFilter>.ExpressionProperty, binding);
            }
            else if (filter is NumericFilter numericFilter)
            {
                presenter = new NumericFilterPresenter() { Filter = numericFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<NumericFilter>.ExpressionProperty, binding);
            }
            else if (filter is DateTimeFilter datetimeFilter)
            {
                presenter = new DateTimeFilterPresenter() { Filter = datetimeFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<DateTimeFilter>.ExpressionProperty, binding);
            }
            else if (filter is DateFilter dateFilter)
            {
                // A DateFilter reuses DateTimeFilterPresenter and binds through the DateTimeFilter
                // expression property, because this method has no separate date presenter.
                presenter = new DateTimeFilterPresenter() { Filter = dateFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<DateTimeFilter>.ExpressionProperty, binding);
            }
            else if (filter is DateTimeOffsetFilter dtoFilter)
            {
                presenter = new DateTimeOffsetFilterPresenter() { Filter = dtoFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<DateTimeOffsetFilter>.ExpressionProperty, binding);
            }
            else if (filter is DateOnlyFilter donlyFilter)
            {
                presenter = new DateOnlyFilterPresenter() { Filter = donlyFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<DateOnlyFilter>.ExpressionProperty, binding);
            }
            else if (filter is TimeOnlyFilter toFilter)
            {
                presenter = new TimeOnlyFilterPresenter() { Filter = toFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<TimeOnlyFilter>.ExpressionProperty, binding);
            }
            else if (filter is TimeSpanFilter tsFilter)
            {
                presenter = new TimeSpanFilterPresenter() { Filter = tsFilter };
                presenter.SetBinding(ConditionalFilterItemPresenter<TimeSpanFilter>.ExpressionProperty, binding);
            }
            // Tests run in order and at most one branch assigns presenter, so the first matching
            // filter type decides the result.
            return presenter;
        }
    }
}

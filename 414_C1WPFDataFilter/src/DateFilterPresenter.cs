/*
 * Shows one date condition of a date filter, using a C1DatePicker template part to display and
 * edit the value of the operation expression that Filter finds or creates for Expression.
 * InitializeValueInput loads the stored value into the picker, copies the filter's Format into it
 * and subscribes to the picker's and the filter's change events; DetachEvents runs the base
 * detaching first and then removes both handlers. Picking a date stores it and refreshes the
 * buttons, while clearing the date empties the expression. In both cases the filter is applied
 * again, with delay when the filter's Delay is positive.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DateTimeEditors;

namespace C1.WPF.DataFilter
{
  public class DateFilterPresenter : ConditionalFilterItemPresenter
  {
    static DateFilterPresenter()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DateFilterPresenter), new FrameworkPropertyMetadata(typeof(DateFilterPresenter)));
    }

    protected override void InitializeValueInput()
    {
      // The direct cast requires Filter to be a DateFilter and throws for any other filter type,
      // whereas DetachEvents uses an 'as' cast and skips a non-date filter.
      var dateFilter = (DateFilter)Filter;
      var elementValue = ElementValue as C1DatePicker;
      if (elementValue != null)
      {
        elementValue.SelectedDate = GetInitialValue();
        elementValue.CustomFormat = dateFilter.Format;
        // The handler is attached after SelectedDate is seeded, so loading the stored value does
        // not call SetValue or apply the filter.
        elementValue.SelectedDateChanged += DatePickerOnSelectedDateChanged;
      }

      // This subscription is made even when the template has no date picker, so DetachEvents
      // removes it without checking for the picker.
      dateFilter.PropertyChanged += DateFilterOnPropertyChanged;
    }

    protected override void DetachEvents()
    {
      base.DetachEvents();
      var elementValue = ElementValue as C1DatePicker;
      if (elementValue != null)
      {
        elementValue.SelectedDateChanged -= DatePickerOnSelectedDateChanged;
      }

      var dateFilter = Filter as DateFilter;
      if (dateFilter != null)
        dateFilter.PropertyChanged -= DateFilterOnPropertyChanged;
    }

    /// <summary>
    /// Only a Format change is mirrored, so the picker keeps showing dates the way the filter
    /// formats them.
    /// </summary>
    private void DateFilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if(e.PropertyName == "Format")
      {
        var elementValue = ElementValue as C1DatePicker;
        if (elementValue != null)
        {
          var dateFilter = Filter as DateFilter;
          elementValue.CustomFormat = dateFilter.Format;
        }
      }
    }

    private void DatePickerOnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
      var picker = ElementValue as C1DatePicker;
      if (picker != null)
        SetValue(picker.SelectedDate);
    }

    protected override void SetDefaultValue(OperationExpression op)
    {
      (ElementValue as C1DatePicker).SelectedDate = (DateTime?)op.Value;
    }

    /// <summary>
    /// A stored DateTime is returned unchanged, and a string is parsed with DateTime.TryParse using
    /// the current culture. Any other type, or a string that does not parse, returns null and
    /// leaves the picker empty.
    /// </summary>
    private DateTime? GetInitialValue()
    {
      DateTime? result = null;
      var op = Filter.FindOrCreateOperationExpression(Expression);
      if (op.Value != null)
      {
        DateTime date;
        if (op.Value is DateTime)
        {
          date = (DateTime)op.Value;
          result = date;
        }
        else if (op.Value is string && DateTime.TryParse(((string)op.Value), out date))
          result = date;
      }
      return result;
    }

    /// <summary>
    /// A null date calls ClearExpressions instead of storing null, which makes IsExpressionHasValue
    /// false and disables the condition and destroy buttons.
    /// </summary>
    private async System.Threading.Tasks.Task SetValue(DateTime? date)
    {
      if (!date.HasValue)
        Expression.ClearExpressions();
      else
      {
        Filter.FindOrCreateOperationExpression(Expression).Value = date;
        InvalidateView();
      }

      await ApplyFilterWithDelay();
    }
  }
}

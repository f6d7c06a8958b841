/*
 * Shows one numeric condition of a numeric filter, using a C1NumericBox template part to display
 * and edit the value of the operation expression that Filter finds or creates for Expression.
 * Filter's Format, Increment, Maximum and Minimum are copied into the box when the input is
 * initialized, and NumericFilterOnPropertyChanged keeps them in step afterwards. Double.NaN stands
 * for no value in both directions: GetInitialValue returns it when nothing usable is stored, and
 * SetValue clears the expression when it receives it. Each value change stores the value,
 * refreshes the buttons and applies the filter again; DetachEvents removes both handlers after the
 * base detaching.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.DataFilter
{
  public class NumericFilterPresenter : ConditionalFilterItemPresenter
  {
    static NumericFilterPresenter()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericFilterPresenter), new FrameworkPropertyMetadata(typeof(NumericFilterPresenter)));
    }
    
    protected override void InitializeValueInput()
    {
      var numericFilter = Filter as NumericFilter;
      numericFilter.PropertyChanged += NumericFilterOnPropertyChanged;
      var elementValue = ElementValue as C1NumericBox;
      if (elementValue != null)
      {
        elementValue.Format = numericFilter.Format;
        elementValue.Increment = numericFilter.Increment;
        elementValue.Maximum = numericFilter.Maximum;
        elementValue.Minimum = numericFilter.Minimum;
        elementValue.Value = GetInitialValue();
        // The handler is attached after Value is seeded, so showing the stored value does not call
        // SetValue or apply the filter.
        elementValue.ValueChanged += NumericBoxOnValueChanged;
      }
    }

    protected override void DetachEvents()
    {
      base.DetachEvents();
      var filter = Filter as NumericFilter;
      if(filter != null)
        filter.PropertyChanged -= NumericFilterOnPropertyChanged;
      var elementValue = ElementValue as C1NumericBox;
      if (elementValue != null)
      {
        elementValue.ValueChanged -= NumericBoxOnValueChanged;
      }
    }

    private void NumericBoxOnValueChanged(object sender, PropertyChangedEventArgs<double> e)
    {
      var numericBox = ElementValue as C1NumericBox;
      if (numericBox != null)
        SetValue(numericBox.Value);
    }

    /// <summary>
    /// ApplyFilterOperation assigns Filter.DefaultValue to op.Value before calling this, so that
    /// default must be a boxed double; null or any other type fails the unboxing cast.
    /// </summary>
    protected override void SetDefaultValue(OperationExpression op)
    {
      (ElementValue as C1NumericBox).Value = (double)op.Value;
    }

    /// <summary>
    /// When the box is emptied it reports NaN, and the expression is cleared instead of filtering
    /// on NaN.
    /// </summary>
    private async System.Threading.Tasks.Task SetValue(double value)
    {
      if (Double.IsNaN(value))
        Expression.ClearExpressions();
      else 
      {
        Filter.FindOrCreateOperationExpression(Expression).Value = value;
        InvalidateView();
      }

      await ApplyFilterWithDelay();
    }

    /// <summary>
    /// Only the four mirrored property names are handled, and every other property change is
    /// ignored. Nothing is done if the template has no numeric box.
    /// </summary>
    private void NumericFilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var numericFilter = Filter as NumericFilter;
      var elementValue = ElementValue as C1NumericBox;
      if (elementValue != null)
      {
        switch (e.PropertyName)
        {
          case "Format":
            elementValue.Format = numericFilter.Format;
            break;
          case "Increment":
            elementValue.Increment = numericFilter.Increment;
            break;
          case "Maximum":
            elementValue.Maximum = numericFilter.Maximum;
            break;
          case "Minimum":
            elementValue.Minimum = numericFilter.Minimum;
            break;
        }
      }
    }

    /// <summary>
    /// For example, a stored string "12.5" is parsed with the current culture and gives 12.5, while
    /// a stored boxed int 3 is neither a double nor a string and gives NaN, which leaves the box
    /// empty.
    /// </summary>
    private double GetInitialValue()
    {
      var op = Filter.FindOrCreateOperationExpression(Expression);
      double result = Double.NaN;
      if (op.Value != null)
      {
        double value;
        if (op.Value is double)
        {
          value = (double)op.Value;
          result = value;
        }
        else if (op.Value is string && Double.TryParse(((string)op.Value), out value))
          result = value;
      }
      return result;
    }
  }
}

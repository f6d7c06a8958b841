/*
 * Shows one text condition using a C1TextBoxBase template part bound to the value of the operation
 * expression that Filter finds or creates for Expression. Every text change stores the new text,
 * refreshes the buttons and applies the filter again; DetachEvents removes that handler after the
 * base detaching.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using C1.WPF.Input;

namespace C1.WPF.DataFilter
{
  public class TextFilterPresenter : ConditionalFilterItemPresenter
  {
    static TextFilterPresenter()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(TextFilterPresenter), new FrameworkPropertyMetadata(typeof(TextFilterPresenter)));
    }

    protected override void InitializeValueInput()
    {
      var textBoxBase = ElementValue as C1TextBoxBase;
      if (textBoxBase != null)
      {
        var op = Filter.FindOrCreateOperationExpression(Expression);
        // A stored value that is not a string appears as null, which shows as empty text.
        textBoxBase.Text = op.Value as string;
        textBoxBase.TextChanged += TextValueOnTextChanged;
      }
    }

    private void TextValueOnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBoxBase = ElementValue as C1TextBoxBase;
      // This runs on every edit. Unlike the date and numeric presenters, empty text is stored as a
      // value rather than clearing the expression.
      SetValue(textBoxBase.Text);
    }

    /// <summary>
    /// The cast requires the filter's DefaultValue to be a string or null.
    /// </summary>
    protected override void SetDefaultValue(OperationExpression op)
    {
      (ElementValue as C1TextBoxBase).Text = (string)op.Value;
    }

    protected override void DetachEvents()
    {
      base.DetachEvents();
      var textBoxBase = ElementValue as C1TextBoxBase;
      if (textBoxBase != null)
      {
        textBoxBase.TextChanged -= TextValueOnTextChanged;
      }
    }

    private async System.Threading.Tasks.Task SetValue(string text)
    {
      Filter.FindOrCreateOperationExpression(Expression).Value = text;
      InvalidateView();
      await ApplyFilterWithDelay();
    }
  }
}

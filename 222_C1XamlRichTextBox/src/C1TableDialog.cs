using System;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Automation.Peers;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml;
using Windows.Foundation.Collections;

#if WPF || MR
using Point = System.Windows.Point;
using Thickness = System.Windows.Thickness;
#endif

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Represents a dialog used to add a table to the RichTextBox control.
  /// </summary>
  [TemplatePart(Name = "InsertButton", Type = typeof(Button))]
  [TemplatePart(Name = "ColumnsNumber", Type = typeof(C1NumericBox))]
  [TemplatePart(Name = "RowsNumber", Type = typeof(C1NumericBox))]
  public class C1TableDialog: Control
  {
    /// <summary>
    /// Occurs after inserting table.
    /// </summary>
    public event EventHandler Completed;

    /// <summary>
    /// Gets number of table columns.
    /// </summary>
    public int ColumnsNumber { get; private set; }

    /// <summary>
    /// Gets number of table rows.
    /// </summary>
    public int RowsNumber { get; private set; }

    /// <summary>
    /// Template part name. Default tag: "ColumnsNumber"
    /// </summary>
    internal const string ColumnsNumberElementName = "ColumnsNumber";

    /// <summary>
    /// Template part name. Default tag: "RowsNumber"
    /// </summary>
    internal const string RowsNumberElementName = "RowsNumber";

    /// <summary>
    /// Template part name. Default tag: "InsertButton"
    /// </summary>
    internal const string InsertButtonElementName = "InsertButton";

    internal bool _isLoaded;

    internal C1NumericBox _elementColumnsNumber;
    internal C1NumericBox _elementRowsNumber;
    internal Button _elementInsertButton;

    /// <summary>
    /// C1TableDialog constructor.
    /// </summary>
    public C1TableDialog()
    {
#if WPF || MR
#else
      this.DefaultStyleKey = typeof(C1TableDialog);
#endif
    }

    /// <summary>
    /// Called when the System.Windows.Controls.Control.Template property changes.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string errors = string.Empty;
      base.OnApplyTemplate();
      this._isLoaded = true;
      this._elementColumnsNumber = GetTemplateChild<C1NumericBox>(ColumnsNumberElementName, true, ref errors);
      this._elementRowsNumber = GetTemplateChild<C1NumericBox>(RowsNumberElementName, true, ref errors);
      this._elementInsertButton = GetTemplateChild<Button>(InsertButtonElementName, true, ref errors);
      if (this._elementInsertButton != null)
        InitializeInsertButtonPart();

      if (!string.IsNullOrEmpty(errors))
      {
        this._isLoaded = false;
        if (Template == null)
          return;
        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1TableDialog.\nDetails: {0}", errors));
      }
      else // Everything is fine. 
        OnAfterApplyTemplate();
    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
    {
      DependencyObject templateChild = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
      return templateChild as T;
    }

    private void InitializeInsertButtonPart()
    {
      _elementInsertButton.Click += OnInsertButtonClick;
    }

    private void OnInsertButtonClick(object sender, RoutedEventArgs e)
    {
      if (_elementColumnsNumber != null)
        ColumnsNumber = (int)_elementColumnsNumber.Value;
      if (_elementRowsNumber != null)
        RowsNumber = (int)_elementRowsNumber.Value;

      if (Completed != null)
        Completed(this, EventArgs.Empty);
    }

    private void OnAfterApplyTemplate()
    {
      if (_elementColumnsNumber != null)
        _elementColumnsNumber.Focus();
    }
  }
}

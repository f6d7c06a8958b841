/*
 * Edits a C1ZoomUnit property value that arrives in the DataContext as a PropertyValue, offering a
 * unit type choice and a numeric text field. Values are read from the PropertyValue into the _type
 * and _value fields by UpdateControl, which then raises change notifications for the bound
 * properties. Setting Type or Value goes the other way: UpdateValue builds a new C1ZoomUnit and
 * assigns it to the PropertyValue. The numeric text is formatted and parsed with the invariant
 * culture.
 */
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Xaml;

namespace C1.Design
{
	/// <summary>
	/// Interaction logic for ZoomEditorControl.xaml
	/// </summary>
	public partial class ZoomEditorControl : UserControl, INotifyPropertyChanged
	{
    private C1ZoomUnitType _type;
    private string _value = "1";

    public ZoomEditorControl()
		{
			this.InitializeComponent();
		}

    #region Properties
    public IEnumerable<C1ZoomUnitType> Types
    {
      get
      {
        yield return C1ZoomUnitType.Fill;
        yield return C1ZoomUnitType.OneItem;
        yield return C1ZoomUnitType.Value;
      }
    }

    public C1ZoomUnitType Type
    {
      get { return _type; }
      set
      {
        _type = value;
        RaisePropertyChanged("IsValueEnabled");
        UpdateValue();
      }
    }

    public string Value
    {
      get
      {
        // Only the Value unit type carries a number, so the text field shows empty for Fill and
        // OneItem.
        if (_type != C1ZoomUnitType.Value)
        {
          return "";
        }
        return _value;
      }
      set
      {
        _value = value;
        UpdateValue();
      }
    }

    public bool IsValueEnabled
    {
      get { return _type == C1ZoomUnitType.Value; }
    }
    #endregion Properties

    #region Methods
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      PropertyValue pv = this.DataContext as PropertyValue;
      if (pv != null)
      {
        pv.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
      }
      UpdateControl();
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      UpdateControl();
    }

    private void UpdateControl()
    {
      PropertyValue pv = this.DataContext as PropertyValue;
      if (pv != null)
      {
        C1ZoomUnit zu = (C1ZoomUnit)pv.Value;
        // Assigns the fields directly rather than through the setters, so refreshing the display
        // does not write a value back to the PropertyValue.
        _type = zu.Type;
        // Invariant formatting keeps the text parseable by UpdateValue, so 1.5 shows as "1.5"
        // under any culture.
        _value = zu.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        RaisePropertyChanged("Type");
        RaisePropertyChanged("Value");
        RaisePropertyChanged("IsValueEnabled");
      }
    }

    private void UpdateValue()
    {
      PropertyValue pv = this.DataContext as PropertyValue;
      if (pv != null)
      {
        if (_type == C1ZoomUnitType.Value)
        {
          double val;
          // Text that does not parse, such as "abc", leaves the property value unchanged.
          if (double.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
          {
            pv.Value = new C1ZoomUnit(val);
            return;
          }
        }
        else if (_type == C1ZoomUnitType.Fill)
        {
          pv.Value = C1ZoomUnit.Fill;
          return;
        }
        else
        {
          pv.Value = C1ZoomUnit.OneItem;
        }
      }
    }
    #endregion Methods

    #region INotifyPropertyChanged
    /// <summary>
    /// Starts with an empty handler so RaisePropertyChanged can invoke the event without a null
    /// check.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = new PropertyChangedEventHandler(delegate { });

    private void RaisePropertyChanged(string propertyName)
    {
      PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}

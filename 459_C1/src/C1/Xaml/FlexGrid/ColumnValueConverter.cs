using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Collections.Specialized;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
  /// <summary>
  /// Implements a value converter for list editing in the <see cref="BrateTra"/>.
  /// </summary>
  public class ColumnValueConverter : IEditValueConverter
  {
    Dictionary<object, string> _dct;
    ICollection _values;
    bool _exclusive;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnValueConverter"/> class.
    /// </summary>
    public ColumnValueConverter()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnValueConverter"/> class.
    /// </summary>
    public ColumnValueConverter(IDictionary dictionary)
    {
      SetSource(dictionary);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnValueConverter"/> class.
    /// </summary>
    public ColumnValueConverter(ICollection values, bool exclusive)
    {
      SetSource(values, exclusive);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnValueConverter"/> class.
    /// </summary>
    public ColumnValueConverter(IEnumerable values, string valuePath, string displayMemberPath)
    {
      SetSource(values, valuePath, displayMemberPath);
    }

    /// <summary>
    /// Sets the source values of this <see cref="ColumnValueConverter"/> as
    /// a dictionary.
    /// </summary>
    /// <param name="dictionary">Dictionary with value/text pairs.</param>
    public void SetSource(IDictionary dictionary)
    {
      // Dictionary mode replaces list mode; Values and Lookup check _dct first, so _values is
      // dropped here.
      _values = null;
      _dct = new Dictionary<object, string>();
      _exclusive = true;
      if (dictionary != null)
      {
        foreach (var key in dictionary.Keys)
        {
          _dct[key] = dictionary[key].ToString();
        }
      }
    }

    /// <summary>
    /// Sets the source value of this <see cref="ColumnValueConverter"/>.
    /// </summary>
    /// <param name="values">List of possible values.</param>
    /// <param name="exclusive">Determines whether the list is for exclusive
    /// selection or just as a drop down with suggested values.</param>
    public void SetSource(ICollection values, bool exclusive)
    {
      if (_ncc != null)
      {
        _ncc.CollectionChanged -= ncc_CollectionChanged;
        _ncc = null;
      }
      _dct = null;
      _values = values;
      _exclusive = exclusive;
    }

    /// <summary>
    /// Sets the source values of this <see cref="ColumnValueConverter"/>.
    /// </summary>
    /// <param name="values">List of possible values.</param>
    /// <param name="valuePath">Path to the values member.</param>
    /// <param name="displayMemberPath">Path to the display member.</param>
    public void SetSource(IEnumerable values, string valuePath, string displayMemberPath)
    {
      // Detaches from the previous source so its changes no longer rebuild this converter's
      // dictionary.
      if (_ncc != null)
      {
        _ncc.CollectionChanged -= ncc_CollectionChanged;
      }

      _ncc = values as INotifyCollectionChanged;
      _valuePath = valuePath;
      _displayPath = displayMemberPath;

      if (_ncc != null)
      {
        _ncc.CollectionChanged += ncc_CollectionChanged;
      }

      // Runs the rebuild once right away so the dictionary is filled even when the source never
      // raises CollectionChanged.
      ncc_CollectionChanged(values, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      PropertyInfo pinf1 = null;
      PropertyInfo pinf2 = null;
      var dct = new Dictionary<object, string>();

      IEnumerable ie = sender as IEnumerable;
      if (ie != null)
      {
        foreach (object item in ie)
        {
          // get propertyinfo once
          if (pinf1 == null || pinf2 == null)
          {
            var type = item.GetType();
            pinf1 = type.GetRuntimeProperty(_valuePath);
            pinf2 = type.GetRuntimeProperty(_displayPath);
          }

          // fill dictionary with value/display pairs
          if (pinf1 != null && pinf2 != null)
          {
            var value = pinf1.GetValue(item, null);
            var disp = pinf2.GetValue(item, null);
            // Duplicate values overwrite, so the last item's display text wins; a null display
            // member throws here.
            dct[value] = disp.ToString();
          }
        }
      }

      // Every change, whatever its action, rebuilds the whole map; this also clears _values and
      // makes the list exclusive.
      SetSource(dct);
    }

    string _valuePath;
    string _displayPath;
    INotifyCollectionChanged _ncc;

    /// <summary>
    /// Gets the converter's list of possible values.
    /// </summary>
    public ICollection Values
    {
      // Dictionary mode exposes display texts, not stored keys.
      get { return _dct == null ? _values : _dct.Values; }
    }

    /// <summary>
    /// Gets a value indicating whether the picklist allows custom values.
    /// </summary>
    public bool Exclusive
    {
      get { return _exclusive; }
    }

    #region IValueConverter Members

    /// <summary>
    /// Converts the data value for display in the edit control.
    /// </summary>
    /// <param name="value">The data value.</param>
    /// <param name="targetType">The target .NET type.</param>
    /// <param name="parameter">The converter parameter (<see cref="Column"/>).</param>
    /// <param name="language">The language to use for conversion.</param>
    /// <returns>The value.</returns>
    public object Convert(object value, Type targetType, object parameter, string language)
    {
      if (targetType == typeof(string) || targetType == typeof(object))
      {
        // Dictionary text wins over the column format, but only when the target accepts a string.
        if (_dct != null && value != null && _dct.ContainsKey(value))
        {
          return _dct[value];
        }
      }

      if (parameter is Column column && !string.IsNullOrEmpty(column.Format))
      {
        var p = value as IFormattable;
        if (p != null)
        {
          var ci = Util.Util.GetEquivalentCulture(language);
          return p.ToString(column.Format, ci);
        }
      }

      // IFormattable values are left as-is so the binding can format them; others become their
      // ToString text.
      if (targetType == typeof(string) && value != null && !(value is IFormattable))
      {
        value = value.ToString();
      }

      return value;
    }

    /// <summary>
    /// Converts the data value from the edit control back to a value for storage.
    /// </summary>
    /// <param name="value">The current value in the edit control.</param>
    /// <param name="targetType">The .NET data type.</param>
    /// <param name="parameter">The converter parameter (<see cref="Column"/>).</param>
    /// <param name="language">The language to use for conversion.</param>
    /// <returns>The converted value to store in the data store.</returns>
    /// <exception cref="T:System.Exception">The value is not in the converter's dictionary or value list.</exception>
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
      var culture = Util.Util.GetEquivalentCulture(language);

      // backcast dictionary value
      value = Lookup(value);

      // backcast column display format
      Column column = parameter as Column;
      if (column != null && targetType == typeof(object)) 
      {
        targetType = column.DataType;
      }
      // A formatted date is parsed with the exact column format first, e.g. "dd/MM" so "05/03"
      // reads day 5; on failure the general type change below is tried.
      if (value is string && column != null && !string.IsNullOrEmpty(column.Format))
      {
        if (targetType == typeof(DateTime) || targetType == typeof(DateTime?))
        {
          DateTime result;
          var styles = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeLocal;
          if (DateTime.TryParseExact((string)value, column.Format, culture, styles, out result))
          {
            return result;
          }
        }
      }

      // maintain correct type
      if (column != null && column.Grid != null)
      {
        if (column.TryChangeType(ref value))
        {
          return value;
        }
      }
      return value;
    }

    // look up value in dictionary
    object Lookup(object value)
    {
      // look up value in dictionary
      if (_dct != null && value != null)
      {
        var strValue = value.ToString();

        // look for exact match
        foreach (var kp in _dct.Keys)
        {
          // Display texts are matched before keys, so typing a shown text maps back to its stored
          // key.
          if (string.Equals(strValue, _dct[kp], StringComparison.OrdinalIgnoreCase))
          {
            return kp;
          }
        }

        // look for string match (enums...)
        foreach (var kp in _dct.Keys)
        {
          // Second pass accepts the key's own text, e.g. an enum name typed instead of its display
          // string.
          if (string.Equals(strValue, kp.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            return kp;
          }
        }

        throw new Exception("Value not found in converter dictionary.");
      }

      // look up value in list
      else if (_values != null && _exclusive && value != null)
      {
        var strValue = value.ToString();
        foreach (object item in _values)
        {
          if (item != null && string.Equals(strValue, item.ToString(), StringComparison.OrdinalIgnoreCase))
          {
            return item.ToString(); // chars come back as objects, not as strings...
          }
        }
        throw new Exception("Value not found in converter value list.");
      }

      return value; // couldn't find it
    }

    #endregion
  }
}

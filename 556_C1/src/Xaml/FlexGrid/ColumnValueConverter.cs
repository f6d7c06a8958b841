using System;
using System.Collections.Generic;
using System.Collections;
using Windows.UI.Xaml.Data;
using System.Linq;
using C1.Util;
using System.Reflection;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Represents a class that converts data object values to other values.
    /// </summary>
    /// <remarks>
    /// Use this class to replace cell content as it is displayed, while
    /// keeping the underlying data unchanged.
    /// </remarks>
    /// <remarks>
    /// For example, suppose you have a column that stores a numeric code
    /// as an integer value.  You would like to see that code mapped to a friendly description 
    /// whenever the data appears in the grid, but the code should remain unchanged for other purposes 
    /// (sorting, grouping, export, etc).
    /// </remarks>
    /// <remarks>
    /// To use <see cref="ColumnValueConverter"/>, create a dictionary with the mappings between the
    /// static code values and the friendly descriptions associated with them (Dictionary&lt;int, string&gt;, key = int, value = string),
    /// then pass the dictionary to the static <see cref="SetSource(IDictionary)"/> method and 
    /// assign it to the column's <see cref="Column.EditValueConverter"/> property.
    /// </remarks>
    public class ColumnValueConverter : IEditValueConverter, IValueConverter
    {
        // ** fields
        private Dictionary<Object, String> _dct;    // model values->texts
        /// <summary>
        /// Holds the fixed value list set by SetSource(ICollection, bool); the dictionary overloads
        /// set it back to null, so only one of _values and _dct drives Lookup at a time.
        /// </summary>
        private ICollection _values;                   // values from enumeration
        private bool _exclusive;                    // exclusive source
        INotifyCollectionChanged _ncc;              // collection change handler
        string _valuePath;                          // value path for values from collection
        string _displayPath;                        // display path for values from collection

        /// <summary>
        /// Initializes a new instance of a <see cref="ColumnValueConverter"/>.
        /// </summary>
        public ColumnValueConverter()
        {
        }

        /// <overloads>
        /// Initializes a new instance of a <see cref="ColumnValueConverter"/>.
        /// </overloads>
        /// <param name="dictionary">Dictionary with key/values pairs to use as source.</param>
        public ColumnValueConverter(IDictionary dictionary)
        {
            // A null dictionary still leaves an empty map, so every later ConvertBack of a
            // non-null value throws because nothing can match.
            SetSource(dictionary);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="ColumnValueConverter"/>.
        /// </summary>
        /// <param name="values">Values to take as source.</param>
        /// <param name="exclusive">Whether the edits are only allowed with the values in the converter.</param>
        public ColumnValueConverter(ICollection values, bool exclusive)
        {
            SetSource(values, exclusive);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="ColumnValueConverter"/>.
        /// </summary>
        /// <param name="values">Values to take as source.</param>
        /// <param name="valuePath">Path of values.</param>
        /// <param name="displayMemberPath">Display path.</param>
        public ColumnValueConverter(IEnumerable values, string valuePath, string displayMemberPath)
        {
            SetSource(values, valuePath, displayMemberPath);
        }

        // ** static

        /// <summary>
        /// Configures the converter to work between the values and texts in the 
        /// given dictionary.
        /// </summary>
        /// <remarks>
        /// Use this values to select the texts that will be displayed for particular values.
        /// For example, a dictionary might be used to map a gender field from the values "M" and "F"
        /// to the texts "Male" and "Female", respectively.
        /// </remarks>
        /// <param name="dictionary">Dictionary with key/values pairs to use as source.</param>
        public void SetSource(IDictionary dictionary)
        {
            // The dictionary form clears the value list and is always exclusive, so no text
            // outside the map can be stored.
            _values = null;
            _dct = new Dictionary<Object, String>();
            _exclusive = true;

            // initialize values
            if (dictionary != null)
            {
                foreach (var key in dictionary.Keys)
                {
                    // Texts are fixed with ToString at this moment; later changes to the source
                    // dictionary are not seen. A null value here throws.
                    _dct[key] = dictionary[key].ToString();
                }
            }
        }
        /// <summary>
        /// Configures the converter to work with a fixed set of values.
        /// </summary>
        /// <remarks>
        /// Use this method to restrict the value for a column to one of a 
        /// limited set of acceptable alternatives.  For example, a 
        /// column might allow values "Red", "Green", and "Blue" but no others.
        /// </remarks>
        /// <param name="values">Values to take as source.</param>
        /// <param name="exclusive">Whether the edits are only allowed with the values in the converter.</param>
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
        /// Configures the converter to take its values from an enumeration using the given 
        /// value and display paths.
        /// </summary>
        /// <remarks>
        /// Use this method to specify the values as well as the member used to retrieve the text that represents them.
        /// For example, if the "values" parameter represents a list of Country objects, 
        /// you would "valuePath" to the "Code" property to store a code for each country 
        /// in your grid, while displaying a friendlier "Name" for the user of your application.
        /// </remarks>
        /// <example>
        /// <code source="..\C1.UWP.FlexGrid.Sample\Samples\ComboBox.xaml.cs" region="ConverterCombo" lang="CS" />
        /// <code source="..\C1.UWP.FlexGrid.Sample\Samples\ComboBox.xaml.cs" region="ConverterCombo" lang="VB" />
        /// </example>
        /// <param name="values">Values to take as source.</param>
        /// <param name="valuePath">Path of values.</param>
        /// <param name="displayMemberPath">Display path.</param>

        public void SetSource(IEnumerable values, string valuePath, string displayMemberPath)
        {
            // remove old events
            if (_ncc != null)
            {
                // Unhooks the previous collection before switching, so an old source can no longer
                // rebuild this converter's map.
                _ncc.CollectionChanged -= ncc_CollectionChanged;
            }

            // add new ones
            _ncc = values as INotifyCollectionChanged;
            _valuePath = valuePath;
            _displayPath = displayMemberPath;
            if (_ncc != null)
            {
                // An observable source rebuilds the whole map on every change, whatever the change
                // action was.
                _ncc.CollectionChanged += ncc_CollectionChanged;
            }

            // update source
            ncc_CollectionChanged(values, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        // ** implementation

        void ncc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var pi1 = (PropertyInfo)null; // property info for values
            var pi2 = (PropertyInfo)null; // ditto for texts
            var dct = new Dictionary<object, string>();
            var coll = sender as IEnumerable;
            if (coll != null)
            {
                foreach (object o in coll)
                {
                    // initialize property info if necessary
                    if (pi1 == null || pi2 == null)
                    {
                        // Properties are resolved from the first item's runtime type and reused
                        // for later items, so the list is assumed to hold items of one type. If
                        // either path is missing they are looked up again for each item.
                        var type = o.GetType();
                        pi1 = type.GetRuntimeProperty(_valuePath);
                        pi2 = type.GetRuntimeProperty(_displayPath);
                    }
                    if (pi1 != null && pi2 != null)
                    {
                        var key = pi1.GetValue(o, null) as object;
                        var val = pi2.GetValue(o, null) as object;
                        // A later item with the same key overwrites an earlier one, and a null
                        // display value throws here.
                        dct[key] = val.ToString();
                    }
                }
            }
            // Passes through the dictionary overload, which also forces Exclusive to true for
            // collection sources.
            SetSource(dct);
        }
        /// <summary>
        /// Gets a collection containing the values supported by this converter.
        /// </summary>
        public ICollection Values
        {
            // With a map this returns the display texts, not the stored keys.
            get { return _dct != null ? _dct.Values : _values; }
        }
        /// <summary>
        /// Gets a value that determines whether value edits are restricted to values 
        /// supported by this converter.
        /// </summary>
        public bool Exclusive
        {
            get { return _exclusive; }
        }

        // ** IValueConverter

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">A parameter to use in the converter.</param>
        /// <param name="language">The language of the conversion.</param>
        /// <returns>A converted value. </returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // lookup value
            if ((targetType == typeof(string) || targetType == typeof(object)) && _dct != null)
            {
                // ignore nulls (remarkable pain in the neck, in some occasions)
                if (value != null && _dct.ContainsKey(value))
                {
                    // Only string or object targets get the mapped text; other target types fall
                    // through to formatting.
                    return _dct[value];
                }
            }

            // format if possible
            var col = parameter as Column;
            if (col != null && !string.IsNullOrEmpty(col.Format))
            {
                var f = value as IFormattable;
                if (f != null)
                {
                    var culture = Util.Util.GetEquivalentCulture(language);
                    // The column format is applied only to IFormattable values; for example a
                    // decimal 3.5 with format "C" gives a currency text in the binding language's
                    // culture.
                    return f.ToString(col.Format, culture);
                }
            }

            // handle IFormattable's
            if (targetType == typeof(string) && value != null && !(value is IFormattable))
            {
                // Other objects become text, while IFormattable values are returned unchanged and
                // left to the binding.
                value = value.ToString();
            }

            // return value as is
            return value;
        }
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="language">The language of the conversion.</param>
        /// <returns>A converted value. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            var culture = Util.Util.GetEquivalentCulture(language);
            // Lookup runs first and throws on an unmapped value in exclusive mode, so invalid
            // edits fail before any type change.
            value = Lookup(value);

            // get target type
            var cp = parameter as Column;
            if (cp != null && targetType == typeof(object))
                targetType = cp.DataType;

            // if the value is a string, try parsing with the specified format
            if (value is string && cp != null && !string.IsNullOrEmpty(cp.Format))
            {
                // try to convert with specific culture
                if (targetType == typeof(DateTime) ||
                    targetType == typeof(DateTime?))
                {
                    // Exact parsing uses the same column format as display, so a date shown as
                    // "dd/MM/yyyy" is read back with that pattern.
                    const DateTimeStyles styles = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeLocal;
                    var dt = default(DateTime);
                    if (DateTime.TryParseExact((String)value, cp.Format, culture, styles, out dt))
                    {
                        return dt;
                    }
                }
            }
            // if possible, use Column.TryChangeType to get a compatible value
            if (cp != null && cp.Grid != null)
            {
                // Only columns attached to a grid get their type change here; otherwise the
                // looked-up value is returned as is.
                cp.TryChangeType(ref value);
                return value;
            }

            return value;
        }
        // returns the model value the given view value
        object Lookup(object value)
        {
            // value is mapped to one of the display values
            // (maintain speed/compatibility of DataMap, DataMapEdit, etc);
            if (_dct != null && value != null)
            {
                var s0 = value.ToString();
                foreach (var key in _dct.Keys)
                {
                    // Display texts are checked first and compared without case, so "male" maps
                    // back to the key of "Male".
                    if (string.Equals(s0, _dct[key], StringComparison.OrdinalIgnoreCase))
                        return key;
                }

                // check ex the value as model too
                foreach (var key in _dct.Keys)
                {
                    // A typed model value such as "M" is accepted too, matched through its
                    // ToString text.
                    if (string.Equals(s0, key.ToString(), StringComparison.OrdinalIgnoreCase))
                        return key;
                }

                // no match is found, we've got a mismatch
                throw new Exception("Value not found in converter dictionary.");
            }

            // check ICollection
            if (_values != null && _exclusive && value != null)
            {
                // Only exclusive value lists are checked; a non-exclusive list accepts any value
                // unchanged.
                var s0 = value.ToString();
                foreach (var v in _values)
                {
                    if (v != null && string.Equals(s0, v.ToString(), StringComparison.OrdinalIgnoreCase))
                        return v.ToString();
                }
                throw new Exception("Value not found in converter value list.");
            }

            // no conversion necessary
            return value;
        }
    }
}

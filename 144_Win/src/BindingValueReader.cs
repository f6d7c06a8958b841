using System;
using System.Dynamic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using DorviRo;
using System.Reflection;
using System.Linq.Expressions;
using System.Linq;
using System.Windows.Forms;

//--------------------------------------------------------------------
#region ** BindingValueReader

// converts the values of a named property of a data source to double
internal class BindingValueReader
{
    #region ** fields

    /// <summary>
    /// These four fields are static, so every reader shares the last-used accessor, its value type
    /// and the accessor cache, whatever field name each reader was built for.
    /// </summary>
    static PropertyAccessor _lastProp;
    static PropertyInfo _lastPI;
    static Type _lastType;
    static Dictionary<PropertyInfo, PropertyAccessor> _cachedProps;
    bool _typed;
    string _name;
    Dictionary<Type, Delegate> _dynamicPropNametoDelegate = new Dictionary<Type, Delegate>();
    #endregion

    #region ** ctor
    public BindingValueReader(int max, string name)
    {
        _name = name;
        // Compiled getters are built only when the source holds 2000 or more items; smaller
        // sources read each value through reflection.
        _typed = (max >= 2000);
    }
    #endregion

    #region ** object model

    class PropertyAccessor
    {
        public PropertyInfo Property;
        public Func<object, double> ValueGetter;
        public Func<object, object> ObjectGetter;
        public PropertyAccessor(PropertyInfo propinfo)
        {
            Property = propinfo;
        }
    }

    // returns a struct containing needed information about a certain precomputed property
    PropertyAccessor CreatePropValue(Type ownerType)
    {
        PropertyInfo _di = ownerType.GetProperty(_name);

        if (_di == null)
            return null;

        if (_di == _lastPI)
        {
            return _lastProp;
        }

        PropertyAccessor prop = null;

        // On a cache hit the current last accessor is filed first, then replaced by the cached
        // one.
        if (_cachedProps != null && _cachedProps.ContainsKey(_di))
        {
            if (!_cachedProps.ContainsKey(_lastPI))
                _cachedProps.Add(_lastPI, _lastProp);
            _lastProp = _cachedProps[_di];
            _lastPI = _di;
            _lastType = _di.PropertyType;
            return _lastProp;
        }

        prop = new PropertyAccessor(_di);

        Type _propType = prop.Property.PropertyType;

        if (_typed)
        {
            // Nullable properties get no compiled getter; callers then fall back to reflection or
            // leave the value null.
            if (_propType != typeof(string) && _propType.IsGenericType && _propType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                prop.ObjectGetter = null;
                prop.ValueGetter = null;
            }
            else
            {
                MethodInfo _mi = prop.Property.GetGetMethod();

                var exprObject = Expression.Parameter(typeof(object), "o");
                var exprCall = Expression.Call(Expression.Convert(exprObject, _mi.DeclaringType), _mi);

                // DateTime and string have no numeric conversion inside the expression tree, so
                // they come back boxed and the caller converts them.
                if (_propType == typeof(DateTime) || _propType == typeof(string))
                {
                    // pass a boxed object back
                    var expr = Expression.Lambda<Func<object, object>>(Expression.Convert(exprCall, typeof(object)), exprObject);

                    prop.ObjectGetter = expr.Compile();
                    prop.ValueGetter = null;
                }
                else
                {
                    // Numeric property types are converted inside the compiled lambda, so an int 7
                    // reads as 7.0.
                    var expr = Expression.Lambda<Func<object, double>>(Expression.Convert(exprCall, typeof(double)), exprObject);

                    prop.ObjectGetter = null;
                    prop.ValueGetter = expr.Compile();
                }
            }
        }

        // Before the new accessor becomes the last one, the previous one is filed in the shared
        // cache, so alternating between item types keeps both.
        if (_lastProp != null)
        {
            if (_cachedProps == null)
            {
                _cachedProps = new Dictionary<PropertyInfo, PropertyAccessor>();
                _cachedProps.Add(_lastPI, _lastProp);
            }
            else if (!_cachedProps.ContainsKey(_lastPI))
            {
                _cachedProps.Add(_lastPI, _lastProp);
            }
        }

        _lastProp = prop;
        _lastType = _propType;
        _lastPI = _di;

        return prop;
    }
    #endregion

    #region ** Methods

    /// <summary>
    /// Returns the value type most recently recorded by any reader, since the field is static.
    /// </summary>
    public Type GetValueType()
    {
        return _lastType;
    }

    /// <summary>
    /// Reads the named member of a dynamic object as a double. Expando objects are read through their dictionary;
    /// for other dynamic objects a compiled member binder is cached per type.
    /// </summary>
    double GetDoubleFromDynamicObject(object item, IDynamicMetaObjectProvider idyn)
    {
        if (item is ExpandoObject)
        {
            var dict = (IDictionary<string, object>)item;
            object data = double.NaN;
            // On a missing key TryGetValue sets data to null, and _lastType keeps its earlier
            // value.
            if (dict.TryGetValue(this._name, out data))
            {
                _lastType = data?.GetType();
            }

            return DataUtils.ToDouble(data);
        }

        // The member name is fixed for this reader, so the runtime type alone is enough as the
        // cache key.
        var type = item.GetType();
        Delegate funcBuilder;

        // try find the lambda expression in _dynamicPropNametoDelegate List
        // if the expression is not found, then create a lambda expression, build it and store inside the list.
        if (!_dynamicPropNametoDelegate.TryGetValue(type, out funcBuilder))
        {
            // idyn.GetMetaObject requires an expression as param. So, lets create a lambda expression
            var valParam = System.Linq.Expressions.Expression.Parameter(typeof(object));
            var dynMeta = idyn.GetMetaObject(valParam);

            var csbinder = Microsoft.CSharp.RuntimeBinder.Binder.GetMember(
                   Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.None,
                   this._name,
                   item.GetType(),
                   new[] { Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null) });

            // The bound expression reads the member from the parameter; the compiled delegate is
            // reused for every later item of the same type.
            funcBuilder = System.Linq.Expressions.Expression.Lambda(dynMeta.BindGetMember((GetMemberBinder)csbinder).Expression, valParam).Compile();

            _dynamicPropNametoDelegate[type] = funcBuilder;
        }

        var retVal = funcBuilder.DynamicInvoke(item);

        _lastType = retVal?.GetType();
        return DataUtils.ToDouble(retVal);
    }

    public double ReadValue(object item)
    {
        var dyn = item as IDynamicMetaObjectProvider;

        if (dyn != null)
        {
            return GetDoubleFromDynamicObject(item, dyn);
        }

        // item must not be null.
        Type _tp = item.GetType();
        object o = null;
        var pi = CreatePropValue(_tp);

        if (_typed)
        {
            if (pi != null)
            {
                if (pi.ValueGetter != null)
                {
                    return pi.ValueGetter(item);
                }

                if (pi.ObjectGetter != null)
                {
                    o = pi.ObjectGetter(item);
                }
                else
                {
                    o = pi.Property.GetValue(item, null);
                }
            }
        }
        else if (pi != null)
        {
            o = pi.Property.GetValue(item, null);
        }

        return DataUtils.ToDouble(o);
    }

    public double[] ReadValues(object coll, int max)
    {
        double[] arr = null;
        IEnumerable csrc = null;

        // DataTable and DataSet implement IListSource but not IEnumerable, so this block is the
        // only place that handles them.
        if (coll is IListSource)
        {
            if (coll is DataTable)
            {
                arr = GetDataTablePropertyAsDoubleArray(coll as DataTable, _name);
            }
            else if (coll is DataSet)
            {
                arr = GetDataSetPropertyAsDoubleArray(coll as DataSet);
            }
            else
            {
                var list = (coll as IListSource).GetList();

                if (list is DataViewManager)
                {
                    arr = GetDataViewManagerAsDoubleArray(list as DataViewManager);
                }
                else if (list is DataView)
                {
                    arr = GetDataSetPropertyAsDoubleArray(list as DataView);
                }
            }
        }

        // Only reached when the IListSource path produced no array.
        if (arr == null && coll is IEnumerable)
        {
            if (coll is BindingSource)
            {
                // A BindingSource over a DataTable exposes a DataView as its List, which the
                // DataView branch below reads.
                csrc = (coll as BindingSource).List;
            }
            else
                csrc = coll as IEnumerable;
        }

        if (csrc != null)
        {
            if (csrc is DataViewManager)
            {
                arr = GetDataViewManagerAsDoubleArray(csrc as DataViewManager);
            }
            else if (csrc is DataView)
            {
                arr = GetDataSetPropertyAsDoubleArray(csrc as DataView);
            }
            else
            {
                arr = GetEnumerablePropAsDoubleArray(csrc, max);
            }
        }

        return arr;
    }

    #endregion

    /// <summary>
    /// For the given IEnumerable and maximun count create and retrieve the values as array of double.
    /// </summary>
    /// <param name="coll">an IEnumerable object</param>
    /// <param name="max">the maximum number of item to retrieve</param>
    /// <returns>the values as an array of double or null</returns>
    double[] GetEnumerablePropAsDoubleArray(IEnumerable coll, int max)
    {
        double[] arr = (coll == null || max <= 0) ? null : new double[max];

        if (arr == null)
        {
            return null;
        }

        int i = -1;
        PropertyAccessor pi = null;
        object val = null;

        // first let's find out that type of value for this property
        foreach (var obj in coll)
        {
            Type r = obj.GetType();

            // The scan stops at the first item whose field is non-null, and that value's type
            // picks the conversion branch below. pi ends as the accessor for the type of the last
            // item examined.
            pi = this.CreatePropValue(r);
            if (pi != null)
            {
                val = pi.Property.GetValue(obj, null);
                if (val == null)
                    continue;

                break;
            }

            var dyn = obj as IDynamicMetaObjectProvider;

            if (dyn != null)
            {
                val = GetDoubleFromDynamicObject(obj, dyn);
                if (val == null)
                    continue;

                break;
            }

            val = DataUtils.GetValue(obj, _name);
            if (val != null)
                break;
        }

        // Also reached for an empty collection.
        if (val == null)
            return null;

        // No property accessor: each item is read dynamically or by name, and _lastType follows
        // each item.
        if (pi == null)
        {
            foreach (var item in coll)
            {
                double dVal = double.NaN;
                var dyn = item as IDynamicMetaObjectProvider;

                if (dyn != null)
                {
                    dVal = GetDoubleFromDynamicObject(item, dyn);
                }
                else
                {
                    val = DataUtils.GetValue(item, _name);
                    _lastType = val?.GetType();
                    dVal = DataUtils.ToDouble(val);
                }

                // The collection must not yield more than max items, or ++i runs past the end of
                // the array.
                arr[++i] = dVal;
            }

            return CheckValidValues(arr);
        }
        else if (pi.ValueGetter != null)
        {
            // The compiled getter casts each item to the property's declaring type, so every item
            // must be of that type or derive from it.
            foreach (var item in coll)
            {
                arr[++i] = pi.ValueGetter(item);
            }
        }
        else if (pi.ObjectGetter != null)
        {
            if (val is DateTime)
            {
                // DateTime maps to an OLE Automation date, with whole days in the integer part and
                // the time of day in the fraction, so noon adds 0.5. A null value gives NaN.
                foreach (var item in coll)
                {
                    var o = pi.ObjectGetter(item);
                    if (o != null)
                    {
                        var dVal = ((DateTime)o).ToOADate();
                        arr[++i] = dVal;
                    }
                    else
                        arr[++i] = double.NaN;
                }
            }
            else if (val is string)
            {
                foreach (var item in coll)
                {
                    double d = double.NaN;
                    var o = pi.ObjectGetter(item);
                    if (o != null && !double.TryParse((string)o, out d))
                    {
                        d = double.NaN;
                    }

                    arr[++i] = d;
                }
            }
            else
                return null;
        }
        else
        {
            // With no compiled getter (small source or nullable property) each item is read by
            // reflection, and items beyond the array length are dropped.
            foreach (var item in coll)
            {
                val = pi.Property.GetValue(item, null);

                if (i < arr.Length - 1)
                {
                    arr[++i] = DataUtils.ToDouble(val);
                }
            }
        }

        // An array that holds only invalid values is reported as no data.
        return CheckValidValues(arr);
    }

    /// <summary>
    /// Checks the values from the given array. If atleast one value is valid, then it returns the array; otherwise, returns null.
    /// </summary>
    /// <param name="valArr">a double array to check</param>
    /// <returns>the given array or null depending on the validity of the items inside the array</returns>
    double[] CheckValidValues(double[] valArr)
    {
        var foundValid = false;
        foreach (var val in valArr)
        {
            if (DataUtils.IsValid(val))
            {
                foundValid = true;
                break;
            }
        }

        // The same instance is returned, not a copy; an empty array yields null.
        return foundValid
            ? valArr
            : null;
    }

    /// <summary>
    /// Get the property of the given DataTable as an array of double. The DataColumn of the given
    /// DataTable must have the same name of the property. This column values are used to populate 
    /// the returned array.
    /// </summary>
    /// <param name="datTab">a DataTable holding the values</param>
    /// <param name="propName">the column name from which the values are used</param>
    /// <returns>an array of double representing the values of the given DataTable property</returns>
    double[] GetDataTablePropertyAsDoubleArray(DataTable datTab, string propName)
    {
        // A missing column also gives null and leaves _lastType unchanged.
        if (datTab == null || datTab.Rows.Count <= 0)
        {
            return null;
        }

        var maxCount = datTab.Rows.Count;
        double[] arr = null;
        var ind = datTab.Columns.IndexOf(propName);

        if (ind >= 0)
        {
            var t = _lastType = datTab.Columns[ind].DataType;
            arr = new double[maxCount];
            int count = 0;

            if (t == typeof(double))
            {
                foreach (DataRow row in datTab.Rows)
                {
                    double d = double.NaN;
                    // ItemArray builds a new object array on every access. A DBNull cell fails the
                    // cast and becomes NaN.
                    try { d = (double)row.ItemArray[ind]; }
                    catch { d = double.NaN; }
                    arr[count++] = d;
                }
            }
            else if (t == typeof(DateTime))
            {
                foreach (DataRow row in datTab.Rows)
                {
                    double d = double.NaN;
                    try { d = ((DateTime)row.ItemArray[ind]).ToOADate(); }
                    catch { d = double.NaN; }
                    arr[count++] = d;
                }
            }
            else if (t == typeof(string))
            {
                foreach (DataRow row in datTab.Rows)
                {
                    double d = double.NaN;
                    // Non-string cells such as DBNull stay NaN. Strings are parsed with the
                    // current culture, so "12.5" gives 12.5 where the decimal separator is a dot.
                    try { if (row.ItemArray[ind] is string && !double.TryParse((string)row.ItemArray[ind], out d)) { d = double.NaN; } }
                    catch { d = double.NaN; }
                    arr[count++] = d;
                }
            }
            else
            {
                foreach (DataRow row in datTab.Rows)
                {
                    arr[count++] = DataUtils.ToDouble(row.ItemArray[ind]);
                }
            }
        }

        return arr;
    }

    /// <summary>
    /// Get the property of the DataTable content of the given DataSet as an array of double. 
    /// The value path may contain the DataSet name and the DataTable name before the Column name.
    /// If the DataTable is not specified, then the only DataTable is used or, with several tables,
    /// the first DataTable that has a column of that name. If no table matches, null is returned.
    /// </summary>
    /// <remarks>
    /// With the root at DataSet, the path can be: DataSet.Table.Column, Table.Column, or just single Column
    /// </remarks>
    /// <param name="datSet">a DataSet holding the values</param>
    /// <returns>an array of double representing the values of the given DataSet property</returns>
    double[] GetDataSetPropertyAsDoubleArray(DataSet datSet)
    {
        double[] arr = null;
        // Names are matched ignoring case. For example, "Sales.Amount" reads column Amount of
        // table Sales; a path with more than three parts finds no table and gives null.
        var pathParts = _name.Split('.');
        DataTable dTable = null;
        const bool ignoreCase = true;

        switch (pathParts.Length)
        {
            // DataSet.DT.PropName
            case 3:
                // With a three-part path the first part must match the DataSet name.
                if (string.Compare(pathParts[0], datSet.DataSetName, ignoreCase) == 0)
                {
                    foreach (DataTable dt in datSet.Tables)
                    {
                        if (string.Compare(dt.TableName, pathParts[1], ignoreCase) == 0)
                        {
                            dTable = dt;
                            break;
                        }
                    }
                }
                break;

            // DT.PropName
            case 2:
                foreach (DataTable dt in datSet.Tables)
                {
                    if (string.Compare(dt.TableName, pathParts[0], ignoreCase) == 0)
                    {
                        dTable = dt;
                        break;
                    }
                }
                break;

            // PropName
            case 1:
                if (datSet.Tables.Count == 1)
                {
                    // only table and here use the ColumnName of the single table
                    dTable = datSet.Tables[0];
                }
                else
                {
                    // search through the tables for the column matching the ColumnName
                    foreach (DataTable dt in datSet.Tables)
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            if (string.Compare(dc.ColumnName, pathParts[0], ignoreCase) == 0)
                            {
                                dTable = dt;
                                break;
                            }
                        }

                        // The inner break only leaves the column loop; this check stops the table
                        // loop at the first table with a matching column.
                        if (dTable != null)
                        {
                            break;
                        }
                    }
                }
                break;
        }

        if (dTable != null)
        {
            arr = GetDataTablePropertyAsDoubleArray(dTable, pathParts[pathParts.Length - 1]);
        }

        return arr;
    }

    /// <summary>
    /// Returns an array of double based on the given DataView as source.
    /// </summary>
    /// <param name="dv">the DataView from which an array of double is created</param>
    /// <returns>an array of double created based on the given DataView</returns>
    double[] GetDataSetPropertyAsDoubleArray(DataView dv)
    {
        // Every row of the underlying table is read, so the view's filter and sort order do not
        // apply. The whole name is used as the column name, without the DataSet path parsing.
        return GetDataTablePropertyAsDoubleArray(dv.Table, _name);
    }

    /// <summary>
    /// Returns an array of double based on the given DataViewManager as source.
    /// </summary>
    /// <param name="dvm">the DataViewManager from which an array of double is created</param>
    /// <returns>an array of double created based on the given DataViewManager</returns>
    double[] GetDataViewManagerAsDoubleArray(DataViewManager dvm)
    {
        return GetDataSetPropertyAsDoubleArray(dvm.DataSet);
    }
}

#endregion

/*
 * Adapters that implement IC1DataSource, IC1ComplexBoundControl and IC1DataView over any object by
 * looking up public methods and properties of the same names through reflection, so callers need
 * no compile-time reference to the wrapped type. Each adapter resolves its MethodInfo and
 * PropertyInfo objects once in its private constructor and invokes them on each interface call.
 * The static factories return null unless every required method was found. The interface methods
 * still check for null and then do nothing or return 0 or -1. An exception thrown by a wrapped
 * member reaches the caller wrapped in TargetInvocationException, as MethodInfo.Invoke does.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Data
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1DataSource : IC1DataSource
    {
        /// <summary>
        /// Object returned by the wrapped object's GetDataSource method; every call targets it.
        /// </summary>
        object _obj;
        MethodInfo _method_SetBoundControl;
        MethodInfo _method_GetVirtualSegmentSize;
        MethodInfo _method_SetVisibleRowCount;
        MethodInfo _method_BoundControlScrolled;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static LateBindingIC1DataSource GetDataSource(object obj)
        {
            // Looks for a public parameterless GetDataSource on the given object and wraps what it
            // returns. An object without that method, or one that returns null, yields null.
            MethodInfo m = obj.GetType().GetMethod("GetDataSource", new Type[0]);
            if (m == null) return null;
            object ds = m.Invoke(obj, null);
            if (ds == null) return null;

            LateBindingIC1DataSource g = new LateBindingIC1DataSource(ds);
            // All four members must exist; otherwise no adapter is returned.
            if (g._method_BoundControlScrolled == null
                || g._method_GetVirtualSegmentSize == null
                || g._method_SetBoundControl == null
                || g._method_SetVisibleRowCount == null)
                return null;
            return g;
        }

        private LateBindingIC1DataSource(object objDS)
        {
            _obj = objDS;

            // Looked up by name alone, so any parameter list matches, but more than one public
            // overload named SetBoundControl makes GetMethod throw AmbiguousMatchException.
            _method_SetBoundControl = _obj.GetType().GetMethod("SetBoundControl");
            _method_GetVirtualSegmentSize = _obj.GetType().GetMethod("GetVirtualSegmentSize", new Type[0]);
            // Matches only a method taking (int, string).
            _method_SetVisibleRowCount = _obj.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
            _method_BoundControlScrolled = _obj.GetType().GetMethod("BoundControlScrolled", new Type[0]);
        }

        void IC1DataSource.SetBoundControl(object boundControl, string name)
        {
            if (_method_SetBoundControl == null) return;
            _method_SetBoundControl.Invoke(_obj, new object[] { boundControl, name });

        }

        int IC1DataSource.GetVirtualSegmentSize()
        {
            if (_method_GetVirtualSegmentSize == null) return 0;
            // The unboxing cast requires the method to return exactly int.
            return (int)_method_GetVirtualSegmentSize.Invoke(_obj, null);
        }

        void IC1DataSource.SetVisibleRowCount(int value, string name)
        {
            if (_method_SetVisibleRowCount == null) return;
            _method_SetVisibleRowCount.Invoke(_obj, new object[] { value, name });

        }

        void IC1DataSource.BoundControlScrolled()
        {
            if (_method_BoundControlScrolled == null) return;
            _method_BoundControlScrolled.Invoke(_obj, null);

        }
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
    {
        object _obj;
        MethodInfo _method_GetFirstVisibleRow;
        MethodInfo _method_GetVisibleRowCount;
        MethodInfo _method_ScrollToRow;
        PropertyInfo _prop_Row;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
        {
            // Wraps the given object itself rather than something it returns. Row is optional and
            // is not checked here.
            LateBindingIC1ComplexBoundControl g = new LateBindingIC1ComplexBoundControl(obj);
            if (g._method_GetFirstVisibleRow == null
                || g._method_GetVisibleRowCount == null
                || g._method_ScrollToRow == null)
                return null;
            return g;
        }

        private LateBindingIC1ComplexBoundControl(object objDS)
        {
            _obj = objDS;

            _method_GetFirstVisibleRow = _obj.GetType().GetMethod("GetFirstVisibleRow", new Type[0]);
            _method_GetVisibleRowCount = _obj.GetType().GetMethod("GetVisibleRowCount", new Type[0]);
            _method_ScrollToRow = _obj.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) });
            
            // CanAccessRow reports whether this optional property was found.
            _prop_Row = _obj.GetType().GetProperty("Row");
        }

        bool IC1ComplexBoundControl.CanAccessRow()
        {
            return _prop_Row != null;
        }

        /// <summary>
        /// Without a Row property, reads give -1 and writes are ignored. The property getter must
        /// return an int for the unboxing cast.
        /// </summary>
        int IC1ComplexBoundControl.Row
        {
            get
            {
                if (_prop_Row != null)
                    return (int)_prop_Row.GetValue(_obj, null);
                return -1;
            }
            set
            {
                if (_prop_Row != null)
                    _prop_Row.SetValue(_obj, value, null);
            }
        }

        int IC1ComplexBoundControl.GetFirstVisibleRow()
        {
            if (_method_GetFirstVisibleRow == null) return -1;
            return (int)_method_GetFirstVisibleRow.Invoke(_obj, null);
        }

        int IC1ComplexBoundControl.GetVisibleRowCount()
        {
            if (_method_GetVisibleRowCount == null) return 0;
            return (int)_method_GetVisibleRowCount.Invoke(_obj, null);
        }

        void IC1ComplexBoundControl.ScrollToRow(int firstVisibleRow, int rowCount)
        {
            if (_method_ScrollToRow == null) return;
            // Arguments are passed in interface order: first visible row, then row count.
            _method_ScrollToRow.Invoke(_obj, new object[] { firstVisibleRow, rowCount });
        }


    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LateBindingIC1DataView : IC1DataView
    {
        object _obj;
        MethodInfo _method_SetRowFilter;
        MethodInfo _method_SetSort;
        MethodInfo _method_Refresh;

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static LateBindingIC1DataView GetDataView(object obj)
        {
            // Same pattern as GetDataSource, using a parameterless GetDataView; all three view
            // methods must exist.
            MethodInfo m = obj.GetType().GetMethod("GetDataView", new Type[0]);
            if (m == null) return null;
            object ds = m.Invoke(obj, null);
            if (ds == null) return null;

            LateBindingIC1DataView g = new LateBindingIC1DataView(ds);
            if (g._method_Refresh == null
                || g._method_SetRowFilter == null
                || g._method_SetSort == null)
                return null;
            return g;
        }

        private LateBindingIC1DataView(object objDV)
        {
            _obj = objDV;

            // Each of these methods must take a single string.
            _method_SetRowFilter = _obj.GetType().GetMethod("SetRowFilter", new Type[] { typeof(string) });
            _method_SetSort = _obj.GetType().GetMethod("SetSort", new Type[] { typeof(string) });
            _method_Refresh = _obj.GetType().GetMethod("Refresh", new Type[0]);
        }

        void IC1DataView.SetRowFilter(string value)
        {

            if (_method_SetRowFilter == null) return;
            _method_SetRowFilter.Invoke(_obj, new object[] { value });
        }

        void IC1DataView.SetSort(string value)
        {
            if (_method_SetSort == null) return;
            _method_SetSort.Invoke(_obj, new object[] { value });
        }

        void IC1DataView.Refresh()
        {
            if (_method_Refresh == null) return;
            _method_Refresh.Invoke(_obj, null);
        }
    }


}

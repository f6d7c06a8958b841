/*
 * Wraps an object that exposes a GetDataView method so it can be used as an IC1DataView without a
 * compile-time reference to its type. The SetRowFilter, SetSort and Refresh methods are looked up
 * once by reflection, and each interface call invokes them on the wrapped view. GetDataView is the
 * only way to create an instance, and it returns null unless all three methods exist.
 */
using System;
using System.Reflection;

namespace C1.TalleRen
{
    internal class LateBindingIC1DataView : IC1DataView
    {
        private object _obj;
        private MethodInfo _setRowFilter;
        private MethodInfo _setSort;
        private MethodInfo _refresh;

        private LateBindingIC1DataView(object obj)
        {
            _obj = obj;
            _setRowFilter = _obj.GetType().GetMethod("SetRowFilter", new Type[] { typeof(String) });
            _setSort = _obj.GetType().GetMethod("SetSort", new Type[] { typeof(String) });
            _refresh = _obj.GetType().GetMethod("Refresh", new Type[] { });
        }

        public static LateBindingIC1DataView GetDataView(object obj)
        {
            // The method is found by name only, and Invoke passes no arguments.
            var m = obj.GetType().GetMethod("GetDataView");
            if (m == null)
                return null;
            var view = m.Invoke(obj, null);
            if (view == null)
                return null;
            LateBindingIC1DataView r = new LateBindingIC1DataView(view);
            if (r._setRowFilter == null || r._setSort == null || r._refresh == null)
                return null;
            return r;
        }

        #region IC1DataView Members

        string IC1DataView.RowFilter
        {
            set
            {
                if (_setRowFilter == null || _refresh == null)
                    return;
                // Each setter applies its value and then calls Refresh so the view picks up the
                // change.
                _setRowFilter.Invoke(_obj, new object[] { value });
                _refresh.Invoke(_obj, null);
            }
        }

        string IC1DataView.Sort
        {
            set
            {
                if (_setSort == null || _refresh == null)
                    return;
                _setSort.Invoke(_obj, new object[] { value });
                _refresh.Invoke(_obj, null);
            }
        }

        void IC1DataView.Refresh()
        {
            if (_refresh != null)
                _refresh.Invoke(_obj, null);
        }

        #endregion
    }
}

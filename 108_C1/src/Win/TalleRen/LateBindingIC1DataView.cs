/*
 * Wraps any object that exposes a parameterless GetDataView method and calls the returned view's
 * SetRowFilter(string), SetSort(string) and Refresh() through reflection, so no compile-time
 * reference to the view's type is needed. Instances come only from GetDataView, which returns null
 * unless every one of the three methods resolves. Setting RowFilter or Sort invokes the matching
 * method and then Refresh, so the new filter or order takes effect at once.
 */
using System;
using System.Reflection;
using System.Data;

namespace C1.Win.TalleRen
{
	// Wrapper of C1.Win.DataView that does not reference C1.Win.DataView 
	internal class LateBindingIC1DataView : IC1DataView
	{
		private object _obj;
		private MethodInfo _setRowFilter;
		private MethodInfo _setSort;
		private MethodInfo _refresh;

		public static LateBindingIC1DataView GetDataView(object obj)
		{
			MethodInfo methodGetDataView = obj.GetType().GetMethod("GetDataView");
			if (methodGetDataView == null)
				return null;
			object dataView = methodGetDataView.Invoke(obj, null);
			if (dataView == null)
				return null;
			LateBindingIC1DataView lateBindingIC1DataView = new LateBindingIC1DataView(dataView);
			// Rejecting a view that lacks any one of the three methods means callers never hold a
			// partly bound wrapper; the null checks in the members below repeat this rule.
			if (lateBindingIC1DataView._setRowFilter == null ||
				lateBindingIC1DataView._setSort == null ||
				lateBindingIC1DataView._refresh == null)
				return null;
			return lateBindingIC1DataView;
		}

		private LateBindingIC1DataView(object obj)
		{
			_obj = obj;
			// Each lookup asks for an exact parameter list, so an overload with a different
			// signature is not picked up.
			_setRowFilter = _obj.GetType().GetMethod("SetRowFilter", new Type[] { typeof(string) });
			_setSort = _obj.GetType().GetMethod("SetSort", new Type[] { typeof(string) });
			_refresh = _obj.GetType().GetMethod("Refresh", new Type[] { });
		}

		string IC1DataView.RowFilter
		{
			set
			{
				if (_setRowFilter == null || _refresh == null)
					return;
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
	}
}

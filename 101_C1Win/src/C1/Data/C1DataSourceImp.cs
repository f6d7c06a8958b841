/*
 * Wraps a WinForms CurrencyManager behind internal pass-through members, and adapts arbitrary
 * objects to the IC1DataSource, IC1ComplexBoundControl and IC1DataView interfaces by finding
 * public methods through reflection by name and parameter types. Each late-binding wrapper looks
 * up its MethodInfo fields once, in its private constructor. Its static factory returns null
 * unless every lookup succeeded. Interface calls then pass their arguments to MethodInfo.Invoke on
 * the wrapped object. GetDataSource and GetDataView first call a parameterless method on the given
 * object to obtain the object they wrap.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace C1.Data 
{
	/// <summary>
	/// Provides direct access to a <see cref="CurrencyManager"/>.
	/// </summary>
	internal class BindingManagerAdapter 
	{

		// ** fields
		private CurrencyManager manager = null;

		// ** constructors

		internal BindingManagerAdapter(CurrencyManager currencyManager)
		{
			// Every member dereferences this manager, so a null manager makes each later call
			// throw NullReferenceException.
			manager = currencyManager;
		}

		// ** methods

		internal bool IsSameManager(CurrencyManager currencyManager)
		{
			// CurrencyManager does not overload ==, so this is a reference comparison: it is true
			// only for the same instance.
			return manager == currencyManager;
		}

		internal void AddItem()
		{
			manager.AddNew();
		}

		internal void CancelEdit()
		{
			manager.CancelCurrentEdit();
		}

		internal void CommitEdit()
		{
			manager.EndCurrentEdit();
		}

		internal PropertyDescriptorCollection GetItemProperties2()
		{
			return manager.GetItemProperties();
		}

		internal void RefreshList()
		{
			manager.Refresh();
		}

		internal void RemoveItemAt(int index)
		{
			manager.RemoveAt(index);
		}

		internal void ResumeBinding2()
		{
			manager.ResumeBinding();
		}

		internal void SuspendBinding2()
		{
			manager.SuspendBinding();
		}

		// ** properties

		internal BindingsCollection Bindings
		{
			get
			{
				return manager.Bindings;
			}
		}

		internal int Count
		{
			get
			{
				return manager.Count;
			}
		}

		internal object Current
		{
			get
			{
				return manager.Current;
			}
		}
	
		internal IList List
		{
			get
			{
				return manager.List;
			}
		}

		internal int Position
		{
			get
			{
				return manager.Position;
			}
			set
			{
				// The manager is assigned only when the value differs, so setting the position it
				// already has makes no call to its setter.
				if (manager.Position != value)
				{
					manager.Position = value;
				}
			}
		}

		// ** events

		internal void AddPositionChanged(EventHandler value)
		{
			// Handlers go straight onto the manager's event, so removal must pass the same
			// delegate that was added.
			manager.PositionChanged += value;
		}

		internal void RemovePositionChanged(EventHandler value)
		{
			manager.PositionChanged -= value;
		}

		internal void AddItemChanged(ItemChangedEventHandler value)
		{
			manager.ItemChanged += value;
		}

		internal void RemoveItemChanged(ItemChangedEventHandler value)
		{
			manager.ItemChanged -= value;
		}
	}

	/// <summary>
	/// This type supports the Visual Studio 2005 infrastructure and is not intended to be used
	/// directly from your code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LateBindingIC1DataSource : IC1DataSource
	{
		/// <summary>
		/// The object that every cached MethodInfo is invoked on.
		/// </summary>
		private object _obj;
		private MethodInfo _setBoundControl;
		private MethodInfo _getVirtualSegmentSize;
		private MethodInfo _setVisibleRowCount;
		private MethodInfo _boundControlScrolled;

		public static LateBindingIC1DataSource GetDataSource(object obj)
		{
			// The empty Type array matches only a public parameterless GetDataSource; overloads
			// with parameters are ignored, and a missing method gives null.
			MethodInfo mi = obj.GetType().GetMethod("GetDataSource", new Type[]{});
			if( mi == null )
				return null;
			object ds = mi.Invoke(obj, null);
			if( ds == null )
				return null;
			LateBindingIC1DataSource lateBindDS = new LateBindingIC1DataSource(ds);
			// A target missing any one of the four methods is rejected as a whole rather than
			// partly wrapped.
			if( lateBindDS._setBoundControl == null || lateBindDS._getVirtualSegmentSize == null || lateBindDS._setVisibleRowCount == null || lateBindDS._boundControlScrolled == null )
				return null;
			return lateBindDS;
		}

		private LateBindingIC1DataSource(object obj)
		{
			_obj = obj;
			// This lookup uses the name alone, so several public SetBoundControl overloads make
			// GetMethod throw AmbiguousMatchException.
			_setBoundControl = _obj.GetType().GetMethod("SetBoundControl");
			_getVirtualSegmentSize = _obj.GetType().GetMethod("GetVirtualSegmentSize", new Type[]{});
			// Parameter types must match exactly: (int, string), in that order.
			_setVisibleRowCount = _obj.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof (int), typeof (string) });
			_boundControlScrolled = _obj.GetType().GetMethod("BoundControlScrolled", new Type[]{});
		}

		void IC1DataSource.SetBoundControl(object gridView, string columnName)
		{
			if( _setBoundControl == null )
				return;
			// Arguments are packed in the target's parameter order: grid view first, then column
			// name.
			object[] p = new object[2];		
			p[0] = gridView;
			p[1] = columnName;
			_setBoundControl.Invoke(_obj, p);
		}

		int IC1DataSource.GetVirtualSegmentSize()
		{
			if( _getVirtualSegmentSize == null )
				return 0;
			// The boxed result is unboxed straight to int, so a target returning another type
			// throws InvalidCastException, and a null result throws NullReferenceException.
			return (int) _getVirtualSegmentSize.Invoke(_obj, null);
		}

		void IC1DataSource.SetVisibleRowCount(int count, string columnName)
		{
			if( _setVisibleRowCount == null )
				return;
			object[] p = new object[2];
			p[0] = count;		
			p[1] = columnName;
			_setVisibleRowCount.Invoke(_obj, p);
		}

		void IC1DataSource.BoundControlScrolled()
		{
			if( _boundControlScrolled == null )
				return;
			_boundControlScrolled.Invoke(_obj, null);
		}
	}

	/// <summary>
	/// This type supports the Visual Studio 2005 infrastructure and is not intended to be used
	/// directly from your code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LateBindingIC1ComplexBoundControl : IC1ComplexBoundControl
	{
		private object _obj;
		private MethodInfo _getFirstVisibleRow;
		private MethodInfo _getVisibleRowCount;
		private MethodInfo _scrollToRow;

		/// <summary>
		/// This factory wraps obj itself, unlike the data source and view factories, which first
		/// call a getter on it.
		/// </summary>
		public static LateBindingIC1ComplexBoundControl NewLateBindingIC1ComplexBoundControl(object obj)
		{
			LateBindingIC1ComplexBoundControl complexBound = new LateBindingIC1ComplexBoundControl(obj);
			if( complexBound._getFirstVisibleRow == null || complexBound._getVisibleRowCount == null || complexBound._scrollToRow == null )
				return null;
			return complexBound;
		}

		private LateBindingIC1ComplexBoundControl(object obj)
		{
			_obj = obj;
			_getFirstVisibleRow = _obj.GetType().GetMethod("GetFirstVisibleRow", new Type[]{});
			_getVisibleRowCount = _obj.GetType().GetMethod("GetVisibleRowCount", new Type[]{});
			_scrollToRow = _obj.GetType().GetMethod("ScrollToRow", new Type[] {typeof (int), typeof (int)});
		}

		int IC1ComplexBoundControl.GetFirstVisibleRow()
		{
			if( _getFirstVisibleRow == null )
				return -1;
			return (int) _getFirstVisibleRow.Invoke(_obj, null);
		}

		int IC1ComplexBoundControl.GetVisibleRowCount()
		{
			if( _getVisibleRowCount == null )
				return 0;
			return (int) _getVisibleRowCount.Invoke(_obj, null);
		}

		void IC1ComplexBoundControl.ScrollToRow(int rowIndex, int columnIndex)
		{
			if( _scrollToRow == null )
				return;
			object[] p = new object[2];
			p[0] = rowIndex;
			p[1] = columnIndex;
			_scrollToRow.Invoke(_obj, p);
		}
	}

	/// <summary>
	/// This type supports the Visual Studio 2005 infrastructure and is not intended to be used
	/// directly from your code.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LateBindingIC1DataView : IC1DataView 
	{
		private object _obj;
		private MethodInfo _setRowFilter;
		private MethodInfo _setSort;
		private MethodInfo _refresh;

		public static LateBindingIC1DataView GetDataView(object obj)
		{
			// This follows GetDataSource: it calls the parameterless GetDataView and wraps the
			// result only if all three methods are found.
			MethodInfo mi = obj.GetType().GetMethod("GetDataView", new Type[]{});
			if( mi == null )
				return null;
			object ds = mi.Invoke(obj, null);
			if( ds == null )
				return null;
			LateBindingIC1DataView lateBindDS = new LateBindingIC1DataView(ds);
			if( lateBindDS._setRowFilter == null || lateBindDS._setSort == null || lateBindDS._refresh == null)
				return null;
			return lateBindDS;
		}

		private LateBindingIC1DataView(object obj)
		{
			_obj = obj;
			// Only single-string overloads match, so SetRowFilter(string) and SetSort(string) must
			// exist exactly as named.
			_setRowFilter = _obj.GetType().GetMethod("SetRowFilter", new Type[] { typeof (string) });
			_setSort = _obj.GetType().GetMethod("SetSort", new Type[] { typeof (string) });
			_refresh = _obj.GetType().GetMethod("Refresh", new Type[]{});
        }

		void IC1DataView.SetRowFilter(string filter)
		{
			if( _setRowFilter == null )
				return;
			object[] paras = new object[1];
			paras[0] = filter;
			_setRowFilter.Invoke(_obj, paras);
		}

		void IC1DataView.SetSort(string sortDescription)
		{
			if( _setSort == null )
				return;
			object[] paras = new object[1];
			paras[0] = sortDescription;
			_setSort.Invoke(_obj, paras);
		}

		void IC1DataView.Refresh()
		{
			if( _refresh == null )
				return;
			_refresh.Invoke(_obj, null);
		}
	}
}

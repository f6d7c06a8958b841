/*
 * Wraps a WinForms CurrencyManager so the data engine reaches it through one internal type. Every
 * member forwards directly to the wrapped instance and nothing is cached, so count, position and
 * current item reflect the underlying manager at the moment of the call. Event subscription goes
 * through explicit add/remove method pairs, and a handler can only be removed by passing the same
 * delegate that was added.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data
{
	/// <summary>
	/// DataEngine CurrencyManager wrapper to .NET CurrencyManager.
	/// </summary>
	internal class C1CurrencyManager
	{

		#region Private Fields

		/// <summary>
		/// The wrapped manager, set once by the constructor; no member checks it for null.
		/// </summary>
		private CurrencyManager _delegate;

		#endregion

		#region Constructors

		internal C1CurrencyManager(CurrencyManager currencyManager)
		{
			_delegate = currencyManager;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Reference comparison: it answers whether this wrapper wraps exactly that manager
		/// instance, not whether two managers are bound to the same list.
		/// </summary>
		internal bool SameObject(CurrencyManager otherCurrencyManager)
		{
			return _delegate == otherCurrencyManager;
		}

		#endregion

		#region Public Methods (.NET CurrencyManager wrapper)

		internal void AddNew()
		{
			_delegate.AddNew();
		}

		internal void CancelCurrentEdit()
		{
			_delegate.CancelCurrentEdit();
		}

		internal void EndCurrentEdit()
		{
			_delegate.EndCurrentEdit();
		}

		internal PropertyDescriptorCollection GetItemProperties()
		{
			return _delegate.GetItemProperties();
		}

		internal void Refresh()
		{
			_delegate.Refresh();
		}

		internal void RemoveAt( int index )
		{
			_delegate.RemoveAt( index );
		}

		internal void ResumeBinding()
		{
			_delegate.ResumeBinding();
		}

		internal void SuspendBinding()
		{
			_delegate.SuspendBinding();
		}

		internal BindingsCollection Bindings
		{
			get { return _delegate.Bindings; }
		}

		internal int Count
		{
			get { return _delegate.Count; }
		}

		internal object Current
		{
			get { return _delegate.Current; }
		}

		internal System.Collections.IList List
		{
			get { return (System.Collections.IList)_delegate.List; }
		}

		internal int Position
		{
			get { return _delegate.Position; }
			// Assigns only when the value differs, so setting the same position again leaves the
			// wrapped manager untouched.
			set { if ( _delegate.Position != value ) _delegate.Position = value;  }
		}

		internal void AddHandlerPositionChanged( EventHandler handler )
		{
			_delegate.PositionChanged += handler;
		}

		internal void RemoveHandlerPositionChanged( EventHandler handler )
		{
			_delegate.PositionChanged -= handler;
		}

		internal void AddHandlerItemChanged( ItemChangedEventHandler handler )
		{
			_delegate.ItemChanged += handler;
		}

		internal void RemoveHandlerItemChanged( ItemChangedEventHandler handler )
		{
			_delegate.ItemChanged -= handler;
		}

		#endregion

	}
}

/*
 * Wraps a WinForms CurrencyManager and passes each call straight to it. The calls cover editing
 * (add new, cancel, end), refresh, removal by index, suspending and resuming binding, and reading
 * its bindings, count, current item, list and position.
 */
using System;
using System.ComponentModel;

namespace C1.Data
{
	internal class CurrencyManagerWrapper
	{
		/// <summary>
		/// Set once by the constructor, and every member calls through it.
		/// </summary>
		private System.Windows.Forms.CurrencyManager _manager = null;

		internal CurrencyManagerWrapper(System.Windows.Forms.CurrencyManager currencyManager)
		{
			_manager = currencyManager;
		}
		/// <summary>
		/// Compares references, so this tells whether the wrapper holds that exact manager
		/// instance.
		/// </summary>
		internal bool IsSameManager(System.Windows.Forms.CurrencyManager manager)
		{
			return _manager == manager;
		}

		internal void AddNewItem()
		{
			_manager.AddNew();
		}
		internal void CancelItemEdit()
		{
			_manager.CancelCurrentEdit();
		}
		internal void EndItemEdit()
		{
			_manager.EndCurrentEdit();
		}
		internal PropertyDescriptorCollection GetItemDescriptors()
		{
			return _manager.GetItemProperties(); 
		}
		internal void RefreshData()
		{
			_manager.Refresh();
		}
		internal void RemoveItemAt(int i)
		{
			_manager.RemoveAt(i);
		}
		internal void ResumeBindingUpdates()
		{
			_manager.ResumeBinding();
		}
		internal void SuspendBindingUpdates()
		{
			_manager.SuspendBinding();
		}
		internal System.Windows.Forms.BindingsCollection Bindings
		{
			get { return _manager.Bindings; }
		}
		internal int Count
		{
			get { return _manager.Count; }
		}
		internal object Current
		{
			get { return _manager.Current; }
		}
		internal System.Collections.IList List
		{
			get { return _manager.List; }
		}
		internal int Position
		{
			get { return _manager.Position; }
			// Reads the current position first and assigns only when the new value differs.
			set
			{
				if(this._manager.Position != value) 
				{
					this._manager.Position = value;
				}
			}
		}
		/// <summary>
		/// The handler is attached to the underlying manager itself, so detaching needs the
		/// matching Remove method with the same delegate.
		/// </summary>
		internal void AddPositionChangedHandler(EventHandler e)
		{
			_manager.PositionChanged += e; 
		}
		internal void RemovePositionChangedHandler(EventHandler e)
		{
			_manager.PositionChanged -= e;
		}
		internal void AddItemChangedHandler(System.Windows.Forms.ItemChangedEventHandler e)
		{
			_manager.ItemChanged +=e;
		}
		internal void RemoveItemChangedHandler(System.Windows.Forms.ItemChangedEventHandler e)
		{
			_manager.ItemChanged -= e;
		}
	}
}

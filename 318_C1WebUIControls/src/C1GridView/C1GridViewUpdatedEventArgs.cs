using System;
using System.Collections.Specialized;
using C1.Util.Licensing;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Provides data for the <see cref="C1GridView.RowUpdated"/> event.
	/// </summary>
	public class C1GridViewUpdatedEventArgs : EventArgs
	{
		private int _affectedRows;
		private Exception _exception;
		private bool _exceptionHandled;

		private IOrderedDictionary _keys;
		private IOrderedDictionary _newVals;
		private IOrderedDictionary _oldVals;
		private bool _keepInEditMode;

		/// <summary>
		/// Constructor of C1GridViewUpdatedEventArgs.
		/// </summary>
		/// <param name="affectedRows">Number of rows affected by update process.</param>
		/// <param name="e">Exception on update process.</param>
		public C1GridViewUpdatedEventArgs(int affectedRows, Exception e)
		{
			// The public constructor leaves the three dictionaries null until first read.
			// ExceptionHandled and KeepInEditMode start false.
			_affectedRows = affectedRows;
			_exception = e;
		}

		/// <summary>
		/// Constructor of C1GridViewUpdatedEventArgs.
		/// </summary>
		/// <param name="affectedRows">Number of rows affected by update process.</param>
		/// <param name="e">Exception on update process.</param>
		/// <param name="keys">Primary key values dictionary .</param>
		/// <param name="newValues">New values dictionary.</param>
		/// <param name="oldValues">Old values dictionary.</param>
		internal C1GridViewUpdatedEventArgs(int affectedRows, Exception e, IOrderedDictionary keys, IOrderedDictionary newValues, IOrderedDictionary oldValues)
			: this(affectedRows, e)
		{
			// The dictionaries are kept by reference. A handler that edits Keys, NewValues or
			// OldValues changes the caller's instances.
			_keys = keys;
			_newVals = newValues;
			_oldVals = oldValues;
		}

		/// <summary>
		/// Gets a value that indicates the number of rows affected by the update operation.
		/// </summary>
		public int AffectedRows
		{
			get { return _affectedRows; }
		}

		/// <summary>
		/// Gets a value that indicates the exception that was thrown from the update operation, if any.
		/// </summary>
		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the <see cref="Exception"/> object was handled in the event handler.
		/// </summary>
		public bool ExceptionHandled
		{
			get { return _exceptionHandled; }
			set { _exceptionHandled = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the grid remains in an editable state after all pending updates have been committed.
		/// </summary>
		public bool KeepInEditMode
		{
			get { return _keepInEditMode; }
			set { _keepInEditMode = value; }
		}

		/// <summary>
		/// Gets the primary key values associated with the row being updated.
		/// </summary>
		public IOrderedDictionary Keys
		{
			get
			{
				// Created on first read so a handler can read or fill the dictionary even when
				// none was passed in. The new instance is kept, so later reads return the same
				// entries.
				if (_keys == null)
				{
					_keys = new OrderedDictionary();
				}
				return _keys;
			}
		}

		/// <summary>
		/// Gets a collection of updated values contained in the row being updated.
		/// </summary>
		public IOrderedDictionary NewValues
		{
			get
			{
				if (_newVals == null)
				{
					_newVals = new OrderedDictionary();
				}
				return _newVals;
			}
		}

		/// <summary>
		/// Gets the initial values of the row being updated.
		/// </summary>
		public IOrderedDictionary OldValues
		{
			get
			{
				if (_oldVals == null)
				{
					_oldVals = new OrderedDictionary();
				}
				return _oldVals;
			}
		}
	}
}

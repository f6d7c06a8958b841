using System;
using System.Collections.Specialized;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowDeleted"/> event.
	/// </summary>
	public class C1GridViewDeletedEventArgs : EventArgs
	{
		private Exception _exception;
		private bool _exceptionHandled;
		private IOrderedDictionary _keys;
		private IOrderedDictionary _vals;
		/// <summary>
		/// -1 when the count is not known.
		/// </summary>
		int _affectedRows = -1;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewDeletedEventArgs"/>
		/// </summary>
		/// <param name="affectedRows">The number of rows affected by the delete operation.</param>
		/// <param name="e">The exception raised during the delete operation, if any.</param>
		public C1GridViewDeletedEventArgs(int affectedRows, Exception e)
		{
			_affectedRows = affectedRows;
			_exception = e;
		}

		/// <summary>
		/// Keys and values may be null here; the getters then return new empty dictionaries.
		/// </summary>
		internal C1GridViewDeletedEventArgs(int affectedRows, Exception e, IOrderedDictionary keys, IOrderedDictionary values) 
			: this(affectedRows, e)
		{
			_keys = keys;
			_vals = values;
		}

		/// <summary>
		/// The number of rows affected by the delete operation.
		/// </summary>
		public int AffectedRows
		{
			get { return _affectedRows; }
		}

		/// <summary>
		/// The <see cref="Exception"/> object, if an exception was raised during the delete operation.
		/// </summary>
		public Exception Exception
		{
			get { return _exception; }
		}

		/// <summary>
		/// Indicates if the <see cref="Exception"/> was handled in the event handler.
		/// </summary>
		public bool ExceptionHandled
		{
			get { return _exceptionHandled; }
			// A handler sets this to true to mark the exception as dealt with.
			set { _exceptionHandled = value; }
		}

		/// <summary>
		/// Dictionary that contains primary keys of the deleted row as key-value pairs.
		/// </summary>
		public IOrderedDictionary Keys
		{
			get
			{
				if (_keys == null)
				{
					_keys = new OrderedDictionary();
				}
				return _keys;
			}
		}

		/// <summary>
		/// Dictionary that contains values of the deleted row as key-value pairs.
		/// </summary>
		public IOrderedDictionary Values
		{
			get 
			{
				if (_vals == null)
				{
					_vals = new OrderedDictionary();
				}
				return _vals;
			}
		}
	}
}

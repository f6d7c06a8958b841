using System;
using System.ComponentModel;
using System.Collections.Specialized;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowUpdating"/> event.
	/// </summary>
	public class C1GridViewUpdateEventArgs : CancelEventArgs
	{
		IOrderedDictionary	_keys;
		IOrderedDictionary	_newVals;
		IOrderedDictionary	_oldVals;
		int _rowIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewUpdateEventArgs"/>.
		/// </summary>
		/// <param name="rowIndex">Index of the row being updated.</param>
		public C1GridViewUpdateEventArgs(int rowIndex):base(false)
		{
			_rowIndex = rowIndex;
		}

		/// <summary>
		/// Dictionary that contains primary keys as key-value pairs.
		/// </summary>
		public IOrderedDictionary Keys 
		{
			get
			{
				// Never returns null; the dictionary is created on first read.
				if (_keys == null)
				{
					_keys = new OrderedDictionary();	
				}
				return _keys;
			}
		}

		/// <summary>
		/// Dictionary that contains row values as new-value pairs.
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
		/// Dictionary that contains row values as old-value pairs.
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

		/// <summary>
		/// Index of the row being updated.
		/// </summary>
		public int RowIndex	
		{ 
			get { return _rowIndex; }
		}
	}
}

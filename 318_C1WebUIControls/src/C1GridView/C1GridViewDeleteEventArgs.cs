using System.ComponentModel;
using System.Collections.Specialized;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.RowDeleting"/> event.
	/// </summary>
	public class C1GridViewDeleteEventArgs : CancelEventArgs
	{
		IOrderedDictionary _keys;
		IOrderedDictionary _vals;
		int _rowIndex;

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewDeleteEventArgs"/>
		/// </summary>
		/// <param name="rowIndex">Index of the row being deleted.</param>
		public C1GridViewDeleteEventArgs(int rowIndex):base(false)
		{
			_rowIndex = rowIndex;
		}

		/// <summary>
		/// Dictionary that contains primary keys of the row being deleted as key-value pairs.
		/// </summary>
		public IOrderedDictionary Keys 
		{
			get
			{
				// Created on first read, so Keys is never null.
				if (_keys == null)
				{
					_keys = new OrderedDictionary();
				}
				return _keys;
			}
		}

		/// <summary>
		/// Index of the row being deleted.
		/// </summary>
		public int RowIndex	
		{ 
			get { return _rowIndex; }
		}

		/// <summary>
		/// Dictionary that contains row values of the row being deleted as key-value pairs.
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

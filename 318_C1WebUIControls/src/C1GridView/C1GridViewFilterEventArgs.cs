using System.ComponentModel;
using System.Collections.Specialized;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of <see cref="C1GridView.Filtering"/> event.
	/// </summary>
	public class C1GridViewFilterEventArgs : CancelEventArgs
	{
		IOrderedDictionary _values;

		/// <summary>
		/// Dictionary that contains filter expression of column to be filtered as key-value pairs with a key being a column
		/// and a value being a filter expression.
		/// </summary>
		public IOrderedDictionary Values 
		{
			get 
			{
                // Created on first read, so Values is never null.
                if (_values == null)
				{
					_values = new OrderedDictionary();
				}
				return _values;
			}
		}
	}
}

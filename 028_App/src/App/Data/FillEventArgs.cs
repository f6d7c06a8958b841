using System;
using System.ComponentModel;
using System.Data;
using C1.Data.InternalImpl;

namespace C1.Data
{
	/// <summary>
	/// Provides data for the BeforeFill and AfterFill events.
	/// </summary>
	public class FillEventArgs :  EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FillEventArgs(C1DataSet dataSet, FilterConditions filter, string[] tableViewNames)
		{
			// All three values are stored as given; TableViewNames may be null if the caller
			// passes null.
			_dataSet = dataSet;
			_filter = filter;
			_tableViewNames = tableViewNames;
		}
		
		C1DataSet _dataSet;

		/// <summary>
		/// The C1DataSet involved in the operation.
		/// </summary>
		public C1DataSet DataSet 
		{
			get 
			{
				return _dataSet;
			}
		}

		FilterConditions _filter;
		/// <summary>
		/// The row filter and ordering used to populate the C1DataSet.
		/// </summary>
		public FilterConditions Filter 
		{
			get 
			{ 
				return _filter;
			}
		}

		string[] _tableViewNames;
		/// <summary>
		/// The information about table views to constrain the range 
		/// of reading data into the <see cref="C1DataSet"/>.
		/// </summary>
		public string[] TableViewNames 
		{
			get 
			{ 
				return _tableViewNames;
			}
		}
	}

}

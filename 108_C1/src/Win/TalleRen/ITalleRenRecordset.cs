using System;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Interface to be implemented by custom recordsets used as report data sources.
	/// </summary>
	public interface ITalleRenRecordset
	{
		/// <summary>
		/// Gets the names of the fields in the recordset.
		/// </summary>
		string[] GetFieldNames();
		/// <summary>
		/// Gets the types of the fields in the recordset.
		/// </summary>
		Type[] GetFieldTypes();
		/// <summary>
		/// Gets the value of a field in the current record.
		/// </summary>
		/// <param name="fieldIndex">The index of the field.</param>
		object GetFieldValue(int fieldIndex);
		/// <summary>
		/// Gets whether the cursor is before the first record.
		/// </summary>
		bool BOF();
		/// <summary>
		/// Gets whether the cursor is after the last record.
		/// </summary>
		bool EOF();
		/// <summary>
		/// Moves the cursor to the first record.
		/// </summary>
		void MoveFirst();
		/// <summary>
		/// Moves the cursor to the last record.
		/// </summary>
		void MoveLast();
		/// <summary>
		/// Moves the cursor to the previous record.
		/// </summary>
		void MovePrevious();
		/// <summary>
		/// Moves the cursor to the next record.
		/// </summary>
		void MoveNext();
		/// <summary>
		/// Gets a bookmark for the current record.
		/// </summary>
		int GetBookmark();
		/// <summary>
		/// Moves the cursor to a bookmarked record.
		/// </summary>
		/// <param name="bkmk">The bookmark.</param>
		void SetBookmark(int bkmk);
		/// <summary>
		/// Applies a filter to the recordset.
		/// </summary>
		/// <param name="filter">The filter expression.</param>
		void ApplyFilter(string filter);
		/// <summary>
		/// Applies a sort to the recordset.
		/// </summary>
		/// <param name="sort">The sort expression.</param>
		void ApplySort(string sort);
	}
}

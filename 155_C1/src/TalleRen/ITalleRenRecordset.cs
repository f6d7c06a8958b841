/*
 * Cursor-style recordset: field names and types come as arrays and values by integer index, with
 * BOF and EOF tests, Move methods, int bookmarks, and string filter and sort.
 */
using System;

namespace C1.TalleRen
{
	public interface ITalleRenRecordset
	{
		string[] GetFieldNames();
		Type[] GetFieldTypes();
		object GetFieldValue(int fieldIndex);
		bool BOF();
		bool EOF();
		void MoveFirst();
		void MoveLast();
		void MovePrevious();
		void MoveNext();
		int GetBookmark();
		void SetBookmark(int bkmk);
		void ApplyFilter(string filter);
		void ApplySort(string sort);
	}
}

/*
 * Cursor-style handler over bound data that is also an IScriptContext and IDisposable; record and
 * group enumeration each have Begin and End calls, a First call and a bool-returning MoveNext.
 */
using System;
using System.ComponentModel;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.DataBinding
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDataHandler : IScriptContext, IDisposable
	{

		void BeginDataEnumeration();
		void EndDataEnumeration();
		void First();
		bool MoveNext();
		void BeginGroupEnumeration();
		void EndGroupEnumeration();
		void GroupFirst();
		bool GroupMoveNext();
		
		object GetValue(string fieldName);
		IDataHandler CreateGroupDataHandler(C1DataBinding owner);

		void GetFields(FieldCollection fields);

		/// <summary>
		/// GetPosition returns, and SetPosition takes, the same DataHandlerPosition type.
		/// </summary>
		DataHandlerPosition GetPosition();
		void SetPosition(DataHandlerPosition position);

		bool IsOnLastRecord();

		C1DataBinding Owner { get; }

		bool DataEnumerationStarted { get; }

		int RowNumber {
			get;
		}
	}
}

/*
 * Carries one data item with a pending flag, a message and an error that the constructor leaves
 * null.
 */
using System;

namespace C1.Data
{
	internal class PendingRow
	{
		internal DataItem dataItem;
		internal bool isPending;
		internal string message = "";
		internal Exception error;

		internal PendingRow(DataItem rowToMove, bool movePrevArea, string exceptionMessageEx)
		{
			this.dataItem = rowToMove;
			this.isPending = movePrevArea;
			this.message = exceptionMessageEx;
		}
	}
}

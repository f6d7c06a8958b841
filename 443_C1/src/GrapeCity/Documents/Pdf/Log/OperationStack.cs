/*
 * A list used as a last-in, first-out stack of operations.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class OperationStack : List<OperationBase>
	{
		public void Push(OperationBase op)
		{
			Add(op);
		}

		public OperationBase Pop()
		{
			// Pop on an empty stack throws, as index -1 is out of range.
			var result = this[Count - 1];
			RemoveAt(Count - 1);
			return result;
		}
	}
}

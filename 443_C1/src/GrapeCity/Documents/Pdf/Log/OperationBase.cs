/*
 * Base for operations recorded while parsing, each giving a Description and comparable through
 * IsSame.
 */
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Log
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class OperationBase
	{
		#region Fields

		internal bool Logged;

		#endregion Fields

		#region Methods

		public virtual bool IsSame(OperationBase other)
		{
			return other != null && GetType() == other.GetType();
		}

		/// <summary>
		/// Null-tolerant comparison: two nulls match, a single null does not, otherwise the first
		/// operand's override decides.
		/// </summary>
		public static bool IsSame(OperationBase v1, OperationBase v2)
		{
			if (v1 == null)
				return v2 == null;
			if (v2 == null)
				return false;

			return v1.IsSame(v2);
		}

		#endregion Methods

		#region Properties

		public abstract string Description { get; }

		#endregion Properties
	}
}

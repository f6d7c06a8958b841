using System;
using System.Collections;

namespace C1.TalleRen
{
	/// <summary>
	/// Represents a collection of report parameters.
	/// </summary>
	public class ReportParameterCollection : ICollection, IEnumerable
	{
		ArrayList _parms;

		/// <summary>
		/// Wraps the given list without copying it, so later changes to the list show through.
		/// </summary>
		internal ReportParameterCollection(ArrayList parms)
		{
			_parms = parms;
		}

		/// <summary>
		/// Gets a parameter by name (case-insensitive), or null if not found.
		/// </summary>
		public ReportParameter this[string parameterName]
		{
			get
			{
				foreach (ReportParameter parm in _parms)
				{
					// Names match case-insensitively, and the first match wins when names repeat.
					if (String.Compare(parameterName, parm.Name, true) == 0)
						return parm;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a parameter by index.
		/// </summary>
		public ReportParameter this[int index]
		{
			get
			{
				// An entry that is not a ReportParameter yields null, and an out-of-range index
				// throws.
				return _parms[index] as ReportParameter;
			}
		}

		/// <summary>
		/// The number of parameters in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _parms.Count;
			}
		}

		void ICollection.CopyTo(Array array, int arrayIndex)
		{
			_parms.CopyTo(array, arrayIndex);
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return _parms.IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return _parms.SyncRoot;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _parms.GetEnumerator();
		}
	}
}

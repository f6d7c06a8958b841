using System.Collections;
using System.Globalization;

#region CDS
#if ADONET
using System.Data.SqlClient;
#endif
#if CLIENTONLY
using System.Data.Common;
#endif


namespace C1.Data
{
	internal class RelationCollection2 : CollectionBase
	{

		internal RelationBase this[int index]
		{
			get { return (RelationBase)List[index]; }
		}

		internal int IndexOfName(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				if (string.Compare(this[i].Name(), name, true, CultureInfo.InvariantCulture) == 0) return i;
			}
			return -1;
		}

		internal void Add(RelationBase relation)
		{
			List.Add(relation);
		}
	}
}
#endregion

/*
 * Keeps relations in insertion order and finds one by name, ignoring case under the invariant
 * culture; the first match wins, and -1 means none matched.
 */
using System.Collections;

namespace C1.Data
{
	internal class RelationCollection: CollectionBase
	{
		[System.Runtime.CompilerServices.SpecialName]
		internal RelationBase GetRelation(int index)
		{
			return (RelationBase) List[index];
		}

		internal int IndexOfRelation(string name)
		{
			for (int iIndex = 0; iIndex < Count; iIndex++)
			{
				if (string.Compare(GetRelation(iIndex).Name(), name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return iIndex;
				}
			}

			return -1;
		}

		internal void AddRelation(RelationBase relation)
		{
			List.Add(relation);
		}
	}
}

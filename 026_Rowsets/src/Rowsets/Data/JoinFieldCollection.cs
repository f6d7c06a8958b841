/*
 * Typed list of JoinField objects on top of CollectionBase; the indexer casts stored items back.
 */
using System.Collections;

namespace C1.Data
{
	internal class JoinFieldCollection : CollectionBase
	{
		internal JoinFieldCollection()
		{
		}

		internal JoinField this[int index]
		{
			get
			{
				return (JoinField) List[index];
			}
		}

		internal void Add(JoinField field)
		{
			List.Add(field);
		}
	}
}

using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.Map
{
	/// <summary>
	/// Contains a collection of <see cref="MapSlice"/> that specifies virtualization levels.
	/// </summary>
	public class MapSlicesCollection : MapCollectionBase<MapSlice>
	{
		internal override MapSlice CreateNew()
		{
			// A MapSlice has no parameterless constructor, so the collection cannot create empty
			// slices. Slices must be built with explicit values and then added.
			throw new NotSupportedException();
		}
	}
}

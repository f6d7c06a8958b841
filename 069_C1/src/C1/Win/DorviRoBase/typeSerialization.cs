/*
 * Lists the ways a type may be written during serialization.
 */
namespace C1.Win.DorviRoBase
{
	public enum TypeSerialization
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		FullName = 1,
		AssemblyQualifiedName = 2,
		Custom = 3
	}
}

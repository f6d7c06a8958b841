using System.ComponentModel;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Values are sequential, not bit flags, so members must not be combined with bitwise OR.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Flex_TreeStyleFlags : byte
	{
		/// <summary>
		/// No symbols, even when tree grid property is true.
		/// </summary>
		None = 0,

		/// <summary>
		/// Draw lines connecting rows with the same parent.
		/// </summary>
		Lines = 1,

		/// <summary>
		/// Draw plus/minus symbols next to parent nodes.
		/// </summary>
		Symbols = 2,

		/// <summary>
		/// Draw a bordered grayed-out area on the left
		/// corresponding to the parent node rows.
		/// </summary>
		ButtonBar = 3,

		/// <summary>
		/// Indicate leaf nodes with round symbols
		/// instead of rectangular plus/minus.
		/// </summary>
		Leaf = 4,

		/// <summary>
		/// Draw lines, symbols and button area
		/// (ButtonBar or node panel).
		/// </summary>
		Complete = 5,

		/// <summary>
		/// Draw lines and symbols only.
		/// </summary>
		Simple = 6,

		/// <summary>
		/// CompleteLeaf and SimpleLeaf carry no summary; their values follow Simple in sequence.
		/// </summary>
		CompleteLeaf = 7,

		SimpleLeaf = 8
	}
}

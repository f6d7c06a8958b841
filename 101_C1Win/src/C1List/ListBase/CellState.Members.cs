// Written from its caller (101's CellState.Clone, which copies through the copy constructor): CellState's
// constructors. A copy takes every field of the cell it is made from.
namespace C1.Win.C1List.ListBase
{
	internal partial class CellState
	{
		internal CellState()
		{
		}

		internal CellState(CellState other)
		{
			tag = other.tag;
			flagged = other.flagged;
			pinned = other.pinned;
			size = other.size;
			location = other.location;
			index = other.index;
		}
	}
}

// The Gantt view's visual styles, written from their callers (RenvaLin.VisualStyle, its style registry, the
// designer's action list): the same values as the grid's own VisualStyle, plus Windows7.
namespace C1.Win.RenvaLin
{
	public enum VisualStyle
	{
		Custom = 0,
		System = 1,
		Office2007Blue = 2,
		Office2007Silver = 3,
		Office2007Black = 4,
		Office2010Blue = 5,
		Office2010Silver = 6,
		Office2010Black = 7,
		Windows7 = 8,
	}
}

namespace C1.Win.RenvaLin
{
	/// <summary>The kinds of grouping the group dialog (244's GroupForm) offers, written from that caller.</summary>
	public enum GroupType
	{
		None,
		TaskMode,
		TaskComplete,
		ConstraintType,
		Duration,
		Milestones,
		Resource,
		Status,
		CustomField,
	}
}

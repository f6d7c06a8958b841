/*
 * Fifteen task properties numbered in declaration order, None as 0 through Notes as 14, so
 * inserting a member renumbers every later one.
 */
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum Gantt_TaskProperty
	{
		None,
		Name,
		Mode,
		Calendar,
		Duration,
		DurationUnits,
		Start,
		Finish,
		PercentComplete,
		Deadline,
		ConstraintType,
		ConstraintDate,
		Predecessors,
		ResourceNames,
		Notes,
	}
}

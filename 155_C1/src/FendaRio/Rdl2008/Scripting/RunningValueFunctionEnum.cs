/*
 * Twelve running-value functions, Sum 0 to Last 11, hidden from editor member lists.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RunningValueFunctionEnum
	{
		Sum,
		Avg,
		Max,
		Min,
		Count,
		CountDistinct,
		StDev,
		StDevP,
		Var,
		VarP,
		First,
		Last
	}
}

/*
 * Auto is zero; Expression is 1 and Constant is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum EvaluationMode
	{
		Auto,
		Expression,
		Constant
	}
}

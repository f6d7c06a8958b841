/*
 * Named item; Calculate takes an IScriptContext, returns a bool, and outputs an object value.
 */
namespace C1.FendaRio.Rdl2008.Scripting
{
	internal interface IValueReportItem
	{
		string Name { get; }
		bool Calculate(IScriptContext context, out object value);
	}
}

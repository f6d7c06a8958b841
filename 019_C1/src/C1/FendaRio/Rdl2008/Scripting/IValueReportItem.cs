/*
 * Named report item whose value is computed against an IScriptContext and handed back through an
 * out parameter alongside a bool.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008.Scripting
{
	internal interface IValueReportItem
	{
		#region Properties
		string Name { get; }
		#endregion Properties

		#region Methods
		bool Calculate(IScriptContext context, out object value);
		#endregion Methods
	}
}

/*
 * Pairs a Style with the script context it is read in, held in two public fields.
 */
using C1.FenleVel;
using C1.FenleVel.Scripting;

internal class StyleContext
{
	public Style Style;

	public IScriptContext ScriptContext;

	public StyleContext(Style style, IScriptContext scriptContext)
	{
		Style = style;
		ScriptContext = scriptContext;
	}
}

/*
 * Parameterless delegate whose result comes back as a plain object.
 */
namespace C1.FendaRio.Rdl2008.Scripting
{
	internal delegate object GetPropertyValue();
}

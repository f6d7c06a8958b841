/*
 * Parameterless delegate that yields a value boxed as object when called.
 */
namespace C1.FendaRio.Rdl2008.Scripting
{
    internal delegate object GetPropertyValue();
}

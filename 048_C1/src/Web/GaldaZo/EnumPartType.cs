/*
 * Two part kinds, Symbol and Degit, numbered from 1, so the default value 0 matches neither.
 */
namespace C1.Web.GaldaZo
{
    internal enum EnumPartType
    {
        Symbol = 1,
        Degit = 2
    }
}

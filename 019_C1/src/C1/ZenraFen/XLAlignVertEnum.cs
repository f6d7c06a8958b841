/*
 * Vertical alignment values 0 to 3, plus Undefined at -1.
 */
namespace C1.ZenraFen
{
    internal enum XLAlignVertEnum
    {
        Undefined = -1,
        Top = 0,
        Center = 1,
        Bottom = 2,
        Justify = 3,
    }
}

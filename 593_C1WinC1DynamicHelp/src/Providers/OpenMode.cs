/*
 * Access modes in which ReadWrite is Read plus Write (1 | 2 = 3) and Create is 4.
 */
namespace C1.Win.C1DynamicHelp.Providers
{
    internal enum OpenMode
    {
        Read = 1,
        Write = 2,
        ReadWrite = 3,
        Create = 4
    }
}

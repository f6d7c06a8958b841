/*
 * Declares an internal int-backed enum of four members valued 1 to 4; its default value, 0, has no
 * name.
 */
using System.Runtime.InteropServices.ComTypes;
namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// Storage element kinds.
    /// </summary>
    internal enum BindingOption : int
    {
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4
    }
}

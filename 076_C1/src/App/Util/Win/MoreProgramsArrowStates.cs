/*
 * MoreProgramsArrow states numbered from one, Normal at 1 through Pressed at 3.
 */
namespace App.Util.Win
{
    using System.Security;

    internal enum MoreProgramsArrowStates
    {
        Normal = 1,
        Hot,
        Pressed
    }
}

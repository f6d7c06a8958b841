/*
 * Rebar parts numbered 1 to 5, Gripper first and ChevronVert last.
 */
namespace App.Util.Win
{
    internal enum RebarParts
    {
        Gripper = 1,
        GripperVert,
        Band,
        Chevron,
        ChevronVert
    }
}

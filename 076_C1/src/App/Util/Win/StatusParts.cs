/*
 * Status parts numbered from one, Pane at 1 through Gripper at 3.
 */
namespace App.Util.Win
{
    internal enum StatusParts
    {
        Pane = 1,
        GripperPane,
        Gripper
    }
}

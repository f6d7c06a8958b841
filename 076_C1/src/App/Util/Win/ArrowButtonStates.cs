/*
 * Arrow button states numbered 1 to 16 in four groups of four, one group per direction, with Up
 * first and Right last; for example LeftHot is 10.
 */
namespace App.Util.Win
{
    internal enum ArrowButtonStates
    {
        UpNormal = 1,
        UpHot,
        UpPressed,
        UpDisabled,
        DownNormal,
        DownHot,
        DownPressed,
        DownDisabled,
        LeftNormal,
        LeftHot,
        LeftPressed,
        LeftDisabled,
        RightNormal,
        RightHot,
        RightPressed,
        RightDisabled
    }
}

/*
 * Window part numbers from 1 to 37, set only by declaration order after Caption = 1, so inserting
 * or moving a member shifts every later value.
 */
namespace App.Util.Win
{
    internal enum WindowParts
    {
        Caption = 1,
        SmallCaption,
        MinCaption,
        SmallMinCaption,
        MaxCaption,
        SmallMaxCaption,
        FrameLeft,
        FrameRight,
        FrameBottom,
        SmallFrameLeft,
        SmallFrameRight,
        SmallFrameBottom,
        /// <summary>
        /// The button members start here at 13, so SysButton through MdiHelpButton take 13 to 24.
        /// </summary>
        SysButton,
        MdiSysButton,
        MinButton,
        MdiMinButton,
        MaxButton,
        CloseButton,
        SmallCloseButton,
        MdiCloseButton,
        RestoreButton,
        MdiRestoreButton,
        HelpButton,
        MdiHelpButton,
        HorzScroll,
        HorzThumb,
        VertScroll,
        VertThumb,
        Dialog,
        /// <summary>
        /// The sizing templates take the last values, 30 to 37.
        /// </summary>
        CaptionSizingTemplate,
        SmallCaptionSizingTemplate,
        FrameLeftSizingTemplate,
        SmallFrameLeftSizingTemplate,
        FrameRightSizingTemplate,
        SmallFrameRightSizingTemplate,
        FrameBottomSizingTemplate,
        SmallFrameBottomSizingTemplate
    }
}

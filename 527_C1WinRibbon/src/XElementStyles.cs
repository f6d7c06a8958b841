/*
 * Style keys for track bar, progress bar and button elements, including split buttons in large,
 * vertical, medium, small and toolbar sizes.
 */
namespace C1.Win.Ribbon
{
    internal enum XElementStyles
    {
        TrackBarOuter,
        TrackBarInner,
        TrackBarButton,
        TrackBarSlider,
        TrackBarThumb,
        ProgressBarOuter,
        ProgressBarInner,
        ProgressBarProgress,
        LargeButton,
        MediumButton,
        SmallButton,
        VerticalButton,
        MoreButton,
        Text2ArrowCell,
        CheckBoxImage,
        LargeSplit,
        LargeSplitButton,
        LargeSplitDropDown,
        /// <summary>
        /// Unlike the other split sizes, vertical has no container key, only its button and
        /// drop-down parts.
        /// </summary>
        VerticalSplitButton,
        VerticalSplitDropDown,
        MediumSplit,
        MediumSplitButton,
        MediumSplitDropDown,
        SmallSplit,
        SmallSplitButton,
        SmallSplitDropDown,
        ToolBarSplit,
        ToolBarButton,
        ToolBarSplitButton,
        ToolBarSplitDropDown,
  }
}

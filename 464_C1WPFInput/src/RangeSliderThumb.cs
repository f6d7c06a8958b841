// Written from its caller (171's C1StopsSlider): the thumb the stops slider puts on its track for each stop and
// drags; its look is the slider's StopStyle or SelectedStopStyle.
using System.Windows.Controls.Primitives;

namespace C1.WPF.Input
{
    /// <summary>A draggable stop on a <see cref="C1StopsSlider"/>'s track.</summary>
    public class RangeSliderThumb : Thumb
    {
    }
}

// Written from its caller: C1SpectrumPad.OnApplyTemplate calls InitializePadCanvasPart once the PadCanvas part is found,
// and no file of the part declares it. It hooks the pad's own handlers (OnPadCanvasSizeChanged, OnPadCanvasDragDelta,
// OnPadCanvasTapped, OnPadKeyDown) to the canvas, through C1.UWP's tap and drag helpers.
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Extended
{
    public partial class C1SpectrumPad
    {
        private void InitializePadCanvasPart()
        {
            // A transparent background lets the whole canvas take pointer input, not only its children.
            _elementPadCanvas.Background = new SolidColorBrush(Colors.Transparent);
            _elementPadCanvas.SizeChanged += OnPadCanvasSizeChanged;
            var tap = new C1TapHelper(_elementPadCanvas, false);
            tap.Tapped += OnPadCanvasTapped;
            var drag = new C1DragHelper(_elementPadCanvas, C1DragHelperMode.TranslateXY, 1, true, false, false, false);
            drag.DragDelta += OnPadCanvasDragDelta;
            KeyDown += OnPadKeyDown;
        }
    }
}

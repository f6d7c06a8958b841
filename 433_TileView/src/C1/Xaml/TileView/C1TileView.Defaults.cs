// The half of C1TileView that the designer generated (its SetCustomDefaultValues) stands in no part; written from its
// caller, the constructor: each tile view gets its own easing function, the one its metadata names, since a XAML
// object held as a shared metadata default would belong to every tile view at once.
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.TileView
{
    public partial class C1TileView
    {
        private void SetCustomDefaultValues()
        {
            AnimationEasingFunction = new QuadraticEase();
        }
    }
}

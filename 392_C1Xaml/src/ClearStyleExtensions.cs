// Written from its callers (the tile view's scroll bar binds these): no part holds it; C1.UWP's XAML type info names
// it as a class of attached properties of this assembly.
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Attached brushes that a control's template reads for its pointer-over and pressed looks.
    /// </summary>
    public static class ClearStyleExtensions
    {
        /// <summary>Identifies the MouseOverBrush attached property.</summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.RegisterAttached("MouseOverBrush", typeof(Brush), typeof(ClearStyleExtensions), null);

        /// <summary>Identifies the PressedBrush attached property.</summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.RegisterAttached("PressedBrush", typeof(Brush), typeof(ClearStyleExtensions), null);

        /// <summary>Gets the brush shown while the pointer is over the element.</summary>
        public static Brush GetMouseOverBrush(DependencyObject obj) { return (Brush)obj.GetValue(MouseOverBrushProperty); }

        /// <summary>Sets the brush shown while the pointer is over the element.</summary>
        public static void SetMouseOverBrush(DependencyObject obj, Brush value) { obj.SetValue(MouseOverBrushProperty, value); }

        /// <summary>Gets the brush shown while the element is pressed.</summary>
        public static Brush GetPressedBrush(DependencyObject obj) { return (Brush)obj.GetValue(PressedBrushProperty); }

        /// <summary>Sets the brush shown while the element is pressed.</summary>
        public static void SetPressedBrush(DependencyObject obj, Brush value) { obj.SetValue(PressedBrushProperty, value); }
    }
}

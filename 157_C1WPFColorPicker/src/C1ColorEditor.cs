// Written from its caller (C1GradientBrushEditor's "ColorEditor" template part, which pushes the selected stop's colour
// in and recolours the stop on ColorChanged) and C1AdvancedColorPickerPart: no part declares it. The colour it edits;
// its template's elements edit Color through bindings.
using System.Windows;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// Edits one colour.
    /// </summary>
    public class C1ColorEditor : C1View
    {
        static C1ColorEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorEditor), new FrameworkPropertyMetadata(typeof(C1ColorEditor)));
        }

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(C1ColorEditor),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((C1ColorEditor)d).ColorChanged?.Invoke(d, new PropertyChangedEventArgs<Color> { OldValue = (Color)e.OldValue, NewValue = (Color)e.NewValue })));

        /// <summary>
        /// Identifies the <see cref="ShowAlphaChannel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty =
            DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1ColorEditor), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the colour being edited.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the alpha channel can be edited.
        /// </summary>
        public bool ShowAlphaChannel
        {
            get { return (bool)GetValue(ShowAlphaChannelProperty); }
            set { SetValue(ShowAlphaChannelProperty, value); }
        }

        /// <summary>
        /// Occurs when <see cref="Color"/> changes, by an edit or set in code.
        /// </summary>
        public event System.EventHandler<PropertyChangedEventArgs<Color>> ColorChanged;
    }
}

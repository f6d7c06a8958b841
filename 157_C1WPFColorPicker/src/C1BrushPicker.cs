// Written for the build from its one caller (the property grid's BrushEditor, 619's BaseEditor.cs): the brush picker of
// C1.WPF.ColorPicker stands in no part. It holds the chosen brush and reports each change; it has no template of its
// own (none stands in any part).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.ColorPicker
{
    public class C1BrushPicker : Control
    {
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register(nameof(SelectedBrush), typeof(Brush), typeof(C1BrushPicker),
                new PropertyMetadata(null, (d, e) => ((C1BrushPicker)d).SelectedBrushChanged?.Invoke(d,
                    new PropertyChangedEventArgs<Brush> { OldValue = (Brush)e.OldValue, NewValue = (Brush)e.NewValue })));

        public Brush SelectedBrush
        {
            get { return (Brush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        public event EventHandler<PropertyChangedEventArgs<Brush>> SelectedBrushChanged;
    }
}

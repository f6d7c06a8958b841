// Written from its caller (C1ColorPicker's "Advanced" template part: it binds SelectedColor two-way and ShowAlphaChannel,
// closes the drop-down on ColorPicked, and forwards its keys): 528_C1XamlExtended's part is WinRT XAML, over its
// spectrum pad and hex box, which no WPF part holds. The WPF form edits the colour in its "ColorEditor" template part
// (C1ColorEditor); Enter picks the edited colour.
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// The part of a <see cref="C1ColorPicker"/> that edits any colour.
    /// </summary>
    [TemplatePart(Name = "ColorEditor", Type = typeof(C1ColorEditor))]
    public class C1AdvancedColorPickerPart : C1View
    {
        C1ColorEditor _elementColorEditor;

        static C1AdvancedColorPickerPart()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1AdvancedColorPickerPart), new FrameworkPropertyMetadata(typeof(C1AdvancedColorPickerPart)));
        }

        /// <summary>
        /// Identifies the <see cref="SelectedColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(C1AdvancedColorPickerPart),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Identifies the <see cref="ShowAlphaChannel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowAlphaChannelProperty =
            DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1AdvancedColorPickerPart), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets the colour the part shows and edits.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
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
        /// Occurs when the user picks the edited colour.
        /// </summary>
        public event EventHandler ColorPicked;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _elementColorEditor = GetTemplateChild("ColorEditor") as C1ColorEditor;
            if (_elementColorEditor != null)
            {
                _elementColorEditor.SetBinding(C1ColorEditor.ColorProperty, new Binding("SelectedColor") { Source = this, Mode = BindingMode.TwoWay });
                _elementColorEditor.SetBinding(C1ColorEditor.ShowAlphaChannelProperty, new Binding("ShowAlphaChannel") { Source = this });
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
            {
                ColorPicked?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
            }
        }
    }
}

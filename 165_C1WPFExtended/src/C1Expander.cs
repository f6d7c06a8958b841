// Written for the build from its one caller (C1PropertyGrid's category containers): the expander of C1.WPF.Extended,
// which stands in no part (C1.WPF.Accordion's, 337_C1WPFAccordion, is built on C1.WPF.Core). It is WPF's expander
// with the brushes the grid binds: its header's background and foreground, the brush under the mouse and the
// background when expanded, which a template reads.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Extended
{
    public class C1Expander : Expander
    {
        public static readonly DependencyProperty HeaderBackgroundProperty = Register(nameof(HeaderBackground));
        public static readonly DependencyProperty HeaderForegroundProperty = Register(nameof(HeaderForeground));
        public static readonly DependencyProperty MouseOverBrushProperty = Register(nameof(MouseOverBrush));
        public static readonly DependencyProperty ExpandedBackgroundProperty = Register(nameof(ExpandedBackground));

        private static DependencyProperty Register(string name)
        {
            return DependencyProperty.Register(name, typeof(Brush), typeof(C1Expander), new PropertyMetadata(null));
        }

        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush ExpandedBackground
        {
            get { return (Brush)GetValue(ExpandedBackgroundProperty); }
            set { SetValue(ExpandedBackgroundProperty, value); }
        }
    }
}

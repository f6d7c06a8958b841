// Written from its caller (184's tab item presenter, whose template turns the tab header by two of these): a content
// control that lays its content out through the transform it is given, so that a turned header takes the room it
// needs.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>Shows its content under <see cref="Transform"/>, applied at layout time.</summary>
    public class C1LayoutTransformer : ContentControl
    {
        public static readonly DependencyProperty TransformProperty = DependencyProperty.Register(
            nameof(Transform), typeof(Transform), typeof(C1LayoutTransformer),
            new PropertyMetadata(null, (d, e) => ((C1LayoutTransformer)d).LayoutTransform = (Transform)e.NewValue ?? Transform.Identity));

        /// <summary>The transform the content is laid out under.</summary>
        public Transform Transform
        {
            get { return (Transform)GetValue(TransformProperty); }
            set { SetValue(TransformProperty, value); }
        }
    }
}

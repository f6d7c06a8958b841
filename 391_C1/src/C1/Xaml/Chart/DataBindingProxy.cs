/*
 * Evaluates a XAML binding on demand by attaching it to a dependency property, reading the result
 * and clearing it again.
 */
using Windows.UI.Xaml;

namespace C1.Xaml.Chart
{
    class DataBindingProxy : FrameworkElement
    {
        public static readonly DependencyProperty ObjectProperty = DependencyProperty.Register("Object", typeof(object), typeof(DataBindingProxy), null);

        public object Object
        {
            get
            {
                return GetValue(ObjectProperty);
            }
            set
            {
                SetValue(ObjectProperty, value);
            }
        }

        public object GetValue(Windows.UI.Xaml.Data.BindingBase bnd)
        {
            // The binding resolves against this element's DataContext, which the caller sets
            // first.
            this.SetBinding(ObjectProperty, bnd);
            object o = this.Object;
            this.ClearValue(ObjectProperty);
            return o;
        }
    }
}

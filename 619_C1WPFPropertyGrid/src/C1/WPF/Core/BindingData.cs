/*
 * Exposes an arbitrary object through the Data dependency property, so a WPF binding can target
 * it. Each time Data changes, the OnBindingDataChanged callback receives the new value.
 */
using System;
using System.Windows;

namespace C1.WPF.Core
{
    internal class BindingData : FrameworkElement
    {
        internal System.Action<object> OnBindingDataChanged;

        internal static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingData), new PropertyMetadata(null, (s, e) =>
            {
                // The sender is the instance whose Data changed, and the callback runs only if one
                // is assigned.
                var _this = s as BindingData;
                if (_this.OnBindingDataChanged != null)
                {
                    _this.OnBindingDataChanged(_this.Data);
                }
            }));

        internal object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}

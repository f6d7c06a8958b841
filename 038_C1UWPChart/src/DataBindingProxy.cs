/*
 * Reads a binding's value once by binding it to the Object property, reading that property and
 * then clearing it.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using C1.UWP.Core;
using C1.UWP.Localization;

namespace C1.UWP.Chart
{
    internal class DataBindingProxy : FrameworkElement
    {
        public static readonly DependencyProperty ObjectProperty =
            DependencyPropertyEx.Register<DataBindingProxy, Object>(p => p.Object);

        public Object Object
        {
            get { return (Object)GetValue(ObjectProperty); }
            set { SetValue(ObjectProperty, value); }
        }

        /// <summary>
        /// Clearing the property right after the read leaves the proxy with no active binding
        /// between calls.
        /// </summary>
        public object GetValue(BindingBase bnd)
        {
            SetBinding(ObjectProperty, bnd);
            Object result = Object;
            ClearValue(ObjectProperty);
            return result;
        }
    }
}

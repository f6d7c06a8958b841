using C1.Core;
using C1.UWP.Core;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Navigation;

namespace C1.UWP.Input
{
    partial class C1DropDown
    {
        /// <summary>
        /// Occurs when the value of <see cref="IsDropDownOpen"/> property has been changed.
        /// </summary>
        public event EventHandler<DropDownOpenChangedEventArgs> DropDownOpenChanged;

        /// <summary>
        /// Occurs when the value of <see cref="IsDropDownOpen"/> property changes.
        /// </summary>
        public event EventHandler<DropDownOpenChangingEventArgs> DropDownOpenChanging;

        #region Event Invocators
        /// <summary>
        /// Raises the <see cref="DropDownOpenChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DropDownOpenChangedEventArgs"/> object that contains event data.
        /// </param>
        protected internal virtual void OnDropDownOpenChanged(DropDownOpenChangedEventArgs e)
        {
            if (DropDownOpenChanged != null)
            {
                DropDownOpenChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="DropDownOpenChanging"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DropDownOpenChangingEventArgs"/> object that contains event data.
        /// </param>
        protected internal virtual void OnDropDownOpenChanging(DropDownOpenChangingEventArgs e)
        {
            if (DropDownOpenChanging != null)
            {
                DropDownOpenChanging(this, e);
            }
        }
        # endregion
    }
}

/*
 * Declares the delegate signature for property-box-changed events, taking a sender and
 * PropertyBoxChangedEventArgs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using C1.WPF.Accordion;
using C1.WPF.PropertyGrid.Themes;
using C1.WPF.PropertyGrid.Localization;

namespace C1.WPF.PropertyGrid
{
    public delegate void PropertyBoxChangedEventHandler(object sender, PropertyBoxChangedEventArgs e);
}

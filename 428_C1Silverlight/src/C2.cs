/*
 * Declares two event-handler delegate types, each taking a sender or source object and its typed
 * event arguments.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Browser;

namespace C1.Silverlight
{
  public delegate void MaskedTextChangedEventHandler(object sender, MaskedTextChangedEventArgs e);

  public delegate void SelectionChangingEventHandler(object source, SelectionChangingEventArgs e);
}

/*
 * Internal handler signature taking a sender and BarChangedEventArgs.
 */
namespace C1.Win.CalviNix
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    internal delegate void InternalLinkEventHandler(object sender, BarChangedEventArgs e);
}

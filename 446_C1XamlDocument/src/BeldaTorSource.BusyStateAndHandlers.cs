/*
 * Declares the busy states that BeldaTorSource can report, and the delegate signatures for its
 * long-operation, security-error and pages-loaded events.
 */
using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;

using Windows.UI.Xaml.Media;

namespace C1.Xaml.Document
{
    public enum BeldaTorSourceBusyState
    {
        Ready,
        Generating,
        Exporting,
        Printing,
        /// <summary>
        /// Idle is an alias with Ready's value 0, so a check against Idle also matches Ready.
        /// </summary>
        Idle = Ready,
    }
    public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
    public delegate void SecurityErrorEventHandler(object sender, SecurityErrorEventArgs e);
    public delegate void PagesLoadedEventHandler(object sender, PagesLoadedEventArgs e);
}

/*
 * Declares the handler signature for pointer value change events, taking
 * PointerValueChangedEventArgs.
 */
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
    internal delegate void PointerValueChangedEventHandler(object sender, PointerValueChangedEventArgs e);
}

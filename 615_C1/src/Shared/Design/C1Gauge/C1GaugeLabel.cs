/*
 * Declares the handler signature for label formatting events, taking FormatLabelEventArgs.
 */
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
    internal delegate void FormatLabelEventHandler(object sender, FormatLabelEventArgs e);
}

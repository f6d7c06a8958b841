using System.Web.UI;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
}

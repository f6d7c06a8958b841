using System.Drawing;
using System.Windows.Forms;
using System.Design;
using C1.Util.Licensing;
using C1.Win.DorviRoBase;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using PointF = System.Drawing.PointF;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
}

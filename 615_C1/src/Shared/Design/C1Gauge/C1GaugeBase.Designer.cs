using System.Web.UI.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using C1.Shared.Design.C1Gauge;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
    internal enum GaugeTemplateType
    {
        Undefined,
        Container,
        RadialGauge,
        LinearGauge
    }

    internal enum HotSpotListType
    {
        Spots,
        BackSpots,
        ForeSpots,
        None
    }
}

namespace C1.Web.UI.Design
{
    internal interface IPropertyPanel
    {
        void Initialize(PropertyBuilderDialog owner);
        void Apply();
    }

    public enum ItemType
    {
        C1TreeViewNode,
        C1TreeView
    }
}

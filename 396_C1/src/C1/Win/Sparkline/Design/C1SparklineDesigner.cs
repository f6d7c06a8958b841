using System.Windows.Forms.Design;

namespace C1.Win.Sparkline.Design
{
    /// <summary>
    /// The designer that C1Sparkline names in its Designer attribute. It stood in no part; written
    /// from that caller: a control designer for the sparkline on the design surface.
    /// </summary>
    internal class C1SparklineDesigner : ControlDesigner
    {
    }
}

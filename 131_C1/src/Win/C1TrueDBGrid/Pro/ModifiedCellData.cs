using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Timers;
using System.Windows.Forms;



#if GRIDPRO
namespace C1.Win.C1TrueDBGrid.Pro
#else
namespace C1.Win.C1TrueDBGrid
#endif
{

    internal class ModifiedCellData
    {
        internal string text = null;
        internal string value = null;
        internal C1DataColumn dc;

        internal ModifiedCellData(C1DataColumn data, string txt, string val)
        {
            dc = data;
            text = txt;
            value = val;
        }
    }
}

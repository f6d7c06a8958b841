using System.Windows.Forms;
using C1.Win.CalviNix.Docking;

namespace C1.Win.CalviNix
{
}

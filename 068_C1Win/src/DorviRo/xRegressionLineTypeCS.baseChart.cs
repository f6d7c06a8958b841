using System.Windows.Forms;

namespace C1.Win.DorviRo
{
}

using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Dock host contract. Style returns a bool, and Alignment2 returns the host's CalviNixDock.
    /// </summary>
    interface IDockHost
    {
		// Properties
        [SpecialName]
        bool Style();
        [SpecialName]
        CalviNixDock Alignment2();
    }
}

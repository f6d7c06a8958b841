/*
 * Three implicitly numbered states, LIC_OK = 0, LIC_DAYS0 = 1 and LIC_BADSIG = 2, so the type's
 * default value is LIC_OK.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
    enum LicStatusTypeStatus
    {
		// Fields
        LIC_OK,
        LIC_DAYS0,
		LIC_BADSIG,
    }
}

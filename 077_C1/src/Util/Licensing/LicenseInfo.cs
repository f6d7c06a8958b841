/*
 * Two string constants name the product class and the product; because they are const, their
 * values are compiled into each assembly that reads them.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	static class LicenseInfo
	{
		// Fields
        public const string ProductClassName = "C1.Win.CalviNix";
        public const string ProductName = "Menus and Toolbars for .NET";
	}
}

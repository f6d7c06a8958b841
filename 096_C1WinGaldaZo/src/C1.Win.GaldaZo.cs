using System.Drawing.Design;
using WinForms = System.Windows.Forms;
using Layout.APCore;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.CalviNix;
using Microsoft.Win32;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Lets the designer edit MaskInfoInheritFlags values, labelled by
	/// GaldaZoStrings.flagsMaskInfoInherit.
	/// </summary>
	internal class MaskInfoInheritConverter : FlagsConverter
	{
		public MaskInfoInheritConverter()
			: base(typeof(MaskInfoInheritFlags), GaldaZoStrings.flagsMaskInfoInherit)
		{
		}
	}
}

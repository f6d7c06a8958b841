using System;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	internal class RegexMaskInput
	{
		IGaldaZoControl _icontrol;

		/// <summary>
		/// Creates a new RegexMaskInput object.  
		/// </summary>
		/// <param name="control"></param>
		internal RegexMaskInput(Control control)
		{
			// The control must implement IGaldaZoControl; otherwise the constructor throws
			// ArgumentException naming "control".
			if (!(control is IGaldaZoControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			this._icontrol = (IGaldaZoControl)control;
		}
	} 
}

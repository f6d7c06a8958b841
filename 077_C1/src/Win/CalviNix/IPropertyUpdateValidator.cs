using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Lets a component decide whether a property update should go through; the answer comes back
	/// as a bool.
	/// </summary>
	internal interface IPropertyUpdateValidator
	{
		// Methods 

		bool CanUpdate(object component, object value);
	}
}

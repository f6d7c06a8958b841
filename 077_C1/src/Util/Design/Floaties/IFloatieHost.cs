/*
 * Specifies what a floatie host must supply: its Control and owner Form, a designer event service,
 * its location and opacity, enabled and active checks, and Show and Hide calls.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Design.Floaties
{
    interface IFloatieHost
    {
		// Properties
        Control Control { get; }


		// Methods 
        [SpecialName]
		bool IsEnabled();
        [SpecialName]
        Form GetOwnerForm();
        [SpecialName]
        IDesignerEventService GetDesignerEventService();
        [SpecialName]
        bool IsActive();
        [SpecialName]
        Point GetLocation();
		double Opacity { get; }
		void Show();
		void Hide();
    }
}

/*
 * Lets a floatie reach its owner both as a Windows Forms Control and as an IComponent, each
 * through a getter-style method.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Design.Floaties
{
    interface IFloatieOwner
    {
		// Properties
        [SpecialName]
        Control GetOwnerControl();
        [SpecialName]
        IComponent GetOwnerComponent();
    }
}

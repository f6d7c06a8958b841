/*
 * Design-time support for the check box control, using the generic control designer's behaviour
 * with nothing changed or added.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1CheckBoxDesigner : GenericControlDesigner
	{
	}
}

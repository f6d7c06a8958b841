/*
 * Designer for the list box that reuses the split button designer as is: the Edit Items verb,
 * tracking of nested items and cascading delete.
 */
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1ListBoxDesigner : C1SplitButtonDesigner
	{
		public C1ListBoxDesigner()
		{
		}
	}
}

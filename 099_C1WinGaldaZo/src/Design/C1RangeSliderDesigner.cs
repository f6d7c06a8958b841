/*
 * Designer for the range slider that adds nothing to the generic control designer; its
 * new-component setup only forwards to the base.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class C1RangeSliderDesigner : GenericControlDesigner
	{
		public C1RangeSliderDesigner()
		{
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
		}
	}
}

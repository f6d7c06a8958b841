/*
 * Hosts the Windows Forms ShortcutKeysEditor in a UITypeEditorControl for picking shortcut keys.
 */
using System.Windows.Forms.Design;
using C1.Util.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscateType]
	internal class ShortcutPicker : UITypeEditorControl
	{
		public ShortcutPicker()
			: base(new ShortcutKeysEditor(), true)
		{

		}
	}
}

#region Using

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using SmartAssembly.Attributes;

#endregion

namespace C1.Win.FenleVel.Design
{
	#region PreviewPaneFormBase

	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal abstract class PreviewPaneFormBase : DropDownFormBase
	{
		/// <summary>
		/// Gives derived pane forms typed access; the cast throws if the hosted control is not a
		/// FenleVelPane.
		/// </summary>
		public new FenleVelPane Control
		{
			get { return (FenleVelPane)base.Control; }
		}
	}

	#endregion
}

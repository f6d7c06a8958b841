using System.Windows.Forms;
using System.Reflection;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal abstract class PreviewPaneFormBase : DropDownFormBase
	{
		/// <summary>
		/// The cast throws if the edited control is not a FenleVelPane.
		/// </summary>
		public FenleVelPane Control
		{
			get
			{
				return (FenleVelPane) base.Control;
			}
		}
	}
}

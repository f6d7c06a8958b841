using System.ComponentModel.Design;

namespace C1.Win.LandeRoChecker.Design
{
	/// <summary>
	/// The designer of LandeRoChecker (its DesignerAttribute); written for 122_C1 from that caller:
	/// the component's design-time behaviour is a plain component's.
	/// </summary>
	internal class LandeRoCheckerDesigner : ComponentDesigner
	{
	}
}

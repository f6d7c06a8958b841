/*
 * Four tool-strip item kinds, numbered 0 to 3 in declaration order.
 */
namespace C1.Win.Design.Protocol.Notifications.Common
{
	public enum FloatieToolStripItemType
	{
		ToolStripButton,
		ToolStripDropDownButton,
		ToolStripMenuItem,
		ToolStripSeparator
	}
}

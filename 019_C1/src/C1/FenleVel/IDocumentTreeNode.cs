/*
 * A navigable document tree node with a parent, siblings, and child lookup by name or id.
 */
namespace C1.FenleVel
{
	internal interface IDocumentTreeNode
	{
		IDocumentTreeNode Parent { get; }
		IDocumentTreeNode Next { get; }
		IDocumentTreeNode Prev { get; }

		IDocumentTreeNode GetChildByName(string childName);
		IDocumentTreeNode GetChildById(int childId);
	}
}

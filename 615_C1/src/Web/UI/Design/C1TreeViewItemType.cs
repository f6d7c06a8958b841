// The item kinds of the tree view's editor form stand in no part (the other editor forms nest theirs); written here
// from the form's callers: the kinds it registers in FillAvailableControlItems and reads back from C1ItemInfo.ItemType.
namespace C1.Web.UI.Design
{
	internal enum ItemType
	{
		None = 0,
		C1TreeView,
		C1TreeViewNode
	}
}

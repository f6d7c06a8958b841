/*
 * Lists every node of the view model depth first, root first, following all joins whatever their
 * semantics.
 */
using System.Collections.ObjectModel;
using C1.C1DataExtender;

internal class AllViewNodes2 : ViewNodeCollectionBase
{
  internal AllViewNodes2(C1ViewModel viewModel)
    : base(viewModel)
  {
  }

  /// <summary>
  /// Fills whatever collection it is given, adding each node before its join children; a null node,
  /// including a missing root, adds nothing.
  /// </summary>
  internal static void CollectNodes(ViewNode node, Collection<ViewNode> collection)
  {
    if (node == (ViewNode) null)
      return;
    collection.Add(node);
    foreach (ViewJoin viewJoin in node.Joins)
      AllViewNodes2.CollectNodes(viewJoin.ChildNode, collection);
  }

  protected override void Build()
  {
    AllViewNodes2.CollectNodes(this.GetViewModel().RootNode, this.GetNodes());
  }
}

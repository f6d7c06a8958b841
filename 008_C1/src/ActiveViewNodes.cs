/*
 * Lists the view model's nodes reachable from the root through Main joins, depth first. Nothing is
 * listed while the model is inconsistent.
 */
using C1.C1DataExtender;

internal class ActiveViewNodes : ViewNodeCollectionBase
{
  internal ActiveViewNodes(C1ViewModel viewModel)
    : base(viewModel)
  {
  }

  protected override void Build()
  {
    if (!this.GetViewModel().IsConsistent)
      return;
    this.AddNode(this.GetViewModel().RootNode);
  }

  private void AddNode(ViewNode node)
  {
    // A node that is not Main itself is skipped with its whole subtree, even when a Main join
    // leads to it.
    if (node == (ViewNode) null || node.NodeSemantics != JoinSemanticsEnum.Main)
      return;
    this.GetNodes().Add(node);
    foreach (ViewJoin viewJoin in node.Joins)
    {
      if (viewJoin.JoinSemantics == JoinSemanticsEnum.Main)
        this.AddNode(viewJoin.ChildNode);
    }
  }
}

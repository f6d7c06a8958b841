/*
 * Flattens the view model's join tree into the base collection's node list, starting from the
 * root, which itself is never added. CollectJoinedNodes recurses depth-first through each join's
 * child node. A child is kept only when its own subtree contributes nothing and its join type is
 * 0. Otherwise only its descendants appear. Results from sibling joins are concatenated in join
 * order.
 */
using System.Collections.Generic;
namespace C1.C1DataExtender
{
    internal class ViewNodeFlattener : ViewNodeCollectionBase
    {
        internal ViewNodeFlattener(C1ViewModel viewModel)
            : base(viewModel)
        {
            return;
        }

        protected override void Build()
        {
            List<ViewNode> nodes = this.CollectJoinedNodes(this.GetViewModel().RootNode);
            if (nodes.Count > 0)
            {
                // Trims spare capacity before copying. An empty result leaves the node list
                // untouched.
                nodes.Capacity = nodes.Count;
                foreach (ViewNode node in nodes)
                {
                    this.GetNodes().Add(node);
                }
            }
            return;
        }

        private List<ViewNode> CollectJoinedNodes(ViewNode parent)
        {
            List<List<ViewNode>> groups = new List<List<ViewNode>>();
            foreach (ViewJoin join in parent.Joins)
            {
                List<ViewNode> childNodes = this.CollectJoinedNodes(join.ChildNode);
                // Example: root→A (type 0)→B (type 1): B's subtree is empty and its join type is
                // not 0, so B is dropped. A then has nothing below it and is added, giving [A]. If
                // B's join were type 0, the result would be [B] and A would not appear.
                if (childNodes.Count == 0 && join.JoinType == 0)
                {
                    childNodes.Add(join.ChildNode);
                }
                if (childNodes.Count > 0)
                {
                    groups.Add(childNodes);
                }
            }
            List<ViewNode> result = new List<ViewNode>();
            // Groups are appended in join order, so sibling subtrees stay contiguous.
            foreach (List<ViewNode> group in groups)
            {
                result.AddRange(group);
            }
            return result;
        }
    }
}

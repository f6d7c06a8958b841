/*
 * Records the chain of nodes from a starting node up to, but not including, the root. A callback
 * can then be run over that chain in either direction.
 */
using System.Collections;

namespace C1.Util
{
	public class C1TreeNodePath
	{
        private ArrayList _nodesToRoot = new ArrayList();

        public C1TreeNodePath(ITreeNode tn)
        {
            // Get nodes to root
            while (tn != null && !tn.IsRoot)
            {
                _nodesToRoot.Add(tn);
                tn = tn.Parent;
            }
        }

        public void TraversePathDown(NodeProc proc, object param)
        {
            // Walks from the node just below the root down to the starting node.
            for (int i = _nodesToRoot.Count-1; i >= 0; i--)
                proc((C1TreeNode)_nodesToRoot[i], param);
        }

        public void TraversePathUp(NodeProc proc, object param)
        {
            for (int i = 0; i < _nodesToRoot.Count; i++)
                proc((C1TreeNode)_nodesToRoot[i], param);
        }
	}
}

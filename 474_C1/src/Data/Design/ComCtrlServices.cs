using System;
using System.Globalization;
using System.Collections;
using System.Drawing;
#pragma warning disable 1591
using System.Windows.Forms;

namespace C1.Data.Design
{
    /// <summary>
    /// Helper methods for tree view and list view controls
    /// </summary>
    public class ComCtrlServices
    {
        /// <summary>
	    /// Searches for the tree nodes on the basis of HashCode
	    /// </summary>
	    /// <param name="parent"></param>
	    /// <param name="code"></param>
	    /// <returns></returns>
	    public static TreeNode FindTreeNodeByHashCode(TreeNode parent, int code)
	    {
		    if (parent.GetHashCode() == code)
			    return parent;

		    for(int i = 0; i < parent.Nodes.Count; i++)  
		    {
			    TreeNode retVal = FindTreeNodeByHashCode(parent.Nodes[i], code);
			    if (retVal != null)
				    return retVal;
		    } 
		    return null;
	    }

        /// <summary>
	    /// Searches for the tree nodes on the basis of Tags
	    /// </summary>
	    /// <param name="parent"></param>
	    /// <param name="obj"></param>
	    /// <returns></returns>
	    public static TreeNode FindTreeNodeByTag(TreeNode parent, object obj)
	    {
		    if (parent.Tag == obj)
			    return parent;
		    return FindTreeNodeByTag(parent.Nodes, obj);
	    }

        /// <summary>
	    /// Searches for the tree nodes on the basis of Tag
	    /// </summary>
	    /// <param name="nodes"></param>
	    /// <param name="obj"></param>
	    /// <returns></returns>
	    public static TreeNode FindTreeNodeByTag(TreeNodeCollection nodes, object obj)
	    {
		    for(int i = 0; i < nodes.Count; i++)  
		    {
			    TreeNode retVal = FindTreeNodeByTag(nodes[i], obj);
			    if (retVal != null)
				    return retVal;
		    } 
		    return null;
	    }

        /// <summary>
	    /// Searches for the tree nodes on the basis of HashCode
	    /// </summary>
	    /// <param name="tree"></param>
	    /// <param name="code"></param>
	    /// <returns></returns>
	    public static TreeNode FindTreeNodeByHashCode(TreeView tree, int code)
	    {
		    for(int i = 0; i < tree.Nodes.Count; i++)  
		    {
			    TreeNode retVal = FindTreeNodeByHashCode(tree.Nodes[i], code);
			    if (retVal != null)
				    return retVal;
		    } 
		    return null;
	    }

	    /// <summary>
	    /// Searches for the tree nodes on the basis of Tag
	    /// </summary>
	    /// <param name="tree"></param>
	    /// <param name="obj"></param>
	    /// <returns></returns>
	    public static TreeNode FindTreeNodeByTag(TreeView tree, object obj)
	    {
		    for(int i = 0; i < tree.Nodes.Count; i++)  
		    {
			    TreeNode retVal = FindTreeNodeByTag(tree.Nodes[i], obj);
			    if (retVal != null)
				    return retVal;
		    } 
		    return null;
	    }

        /// <summary>
        /// Searches for the tree nodes on the basis of ImageIndex
        /// </summary>
        /// <param name="node"></param>
        /// <param name="index"></param>
        /// <param name="skipFound"></param>
        /// <returns></returns>
        public static TreeNode FindTreeNodeByImageIndex(TreeNode node, int index, bool skipFound)
	    {
        
		    // With skipFound, a match already in foundNodes is passed over so the search continues
		    // into its children and later siblings.
		    if (node.ImageIndex  == index) 
		    {
				if (skipFound) 
				{
					if (foundNodes.IndexOf(node) == -1)
						return node;
				}
				else
				{
					return node;
				}
		    }

		    // Depth-first preorder: a node is tested before its children, and children in
		    // collection order.
		    for(int i = 0; i < node.Nodes.Count; i++)  
		    {
			    TreeNode retVal = FindTreeNodeByImageIndex(node.Nodes[i], index, skipFound);
			    
				if (retVal != null) 
				{
					if (foundNodes.IndexOf(retVal) == -1) 
					{
						// Only the outermost call on the path records the hit, but each level adds
						// it if missing, so a node is recorded once.
						if (skipFound) foundNodes.Add(retVal);
					}

					return retVal;
				}
		    } 

		    return null;
	    }

        /// <summary>
        /// Searches for the tree nodes on the basis of ImageIndex
        /// </summary>
        /// <param name="view"></param>
        /// <param name="index"></param>
        /// <param name="skipFound"></param>
        /// <returns></returns>
        public static TreeNode FindTreeNodeByImageIndex(TreeView view, int index, bool skipFound)
	    {
			for(int i = 0; i < view.Nodes.Count; i++) 
			{
				TreeNode node = FindTreeNodeByImageIndex(view.Nodes[i], index, skipFound);
			
				if (node != null) 
				{
					if (foundNodes.IndexOf(node) == -1) 
					{
						// Recording the hit here is what lets GetNextNode return the following
						// match instead of this one again.
						if (skipFound) foundNodes.Add(node);
					}

					return node;
				}
			}

			return null;
	    }

        /// <summary>
	    /// Determines whether one node is parent of another
	    /// </summary>
	    /// <param name="node1"></param>
	    /// <param name="node2"></param>
	    /// <returns></returns>
	    public static bool IsParentOf(TreeNode node1, TreeNode node2) 
	    {
		    TreeNode parent = node2.Parent;
		    while (parent != null) 
		    {
			    if (parent == node1) return true;
			    parent = parent.Parent;
		    }

		    return false;
	    }

        /// <summary>
        /// Gets the first node
        /// </summary>
        /// <param name="view"></param>
        /// <param name="imageIndex"></param>
        /// <returns></returns>
        public static TreeNode GetFirstNode(TreeView view, int imageIndex)
	    {
		    // Resets the shared walk state; GetFirstNode and GetNextNode share static fields, so
		    // two walks cannot interleave and the class is not reentrant.
		    gskip = true;
		    foundNodes.Clear();
		    return FindTreeNodeByImageIndex(view, imageIndex, gskip);
	    }

        /// <summary>
        /// Gets the next node
        /// </summary>
        /// <param name="view"></param>
        /// <param name="imageIndex"></param>
        /// <returns></returns>
        public static TreeNode GetNextNode(TreeView view, int imageIndex)
	    {
		    // gskip is only set by GetFirstNode and never cleared, so after one first call this
		    // check never throws again.
		    if (!gskip)
			    throw new Exception("Call GetFirstNode first");

		    return FindTreeNodeByImageIndex(view, imageIndex, gskip);
	    }

        /// <summary>
	    /// Determines whether the brunching exists for a specific imageindex
	    /// </summary>
	    /// <param name="view"></param>
	    /// <param name="imageIndex"></param>
	    /// <param name="newParent"></param>
	    /// <returns></returns>
	    public static bool BrunchingExists(TreeView view, int imageIndex, TreeNode newParent)
	    {
		    // Iteration ends when FindTreeNodeByImageIndex returns null, that is, once every node
		    // with this image index is in foundNodes.
		    for (TreeNode node = GetFirstNode(view, imageIndex); node != null; node = GetNextNode(view, imageIndex)) 
		    {
			    bool isParent = IsParentOf(node, newParent);
				// A matching node that is neither newParent nor one of its ancestors counts as a
				// separate branch.
				if (!isParent && node != newParent)
					return true;
		    }
		    return false;
	    }

        /// <summary>
	    /// Merges the child nodes of the selected node in tree view
	    /// </summary>
	    /// <param name="dest"></param>
	    /// <param name="src"></param>
	    public static void MergeChildNodes(TreeNode dest, TreeNode src)
	    {
		    for (int i = 0; i < src.Nodes.Count; i++) 
		    {
			    // Children are matched by reference-equal Tag anywhere under dest, not only among
			    // its direct children.
			    TreeNode node = FindTreeNodeByTag(dest.Nodes, src.Nodes[i].Tag);
				if (node == null)
				{
					node = new TreeNode(src.Nodes[i].Text, src.Nodes[i].ImageIndex, src.Nodes[i].SelectedImageIndex);
					node.Tag = src.Nodes[i].Tag;
					dest.Nodes.Add(node);
				}
			    // Recursing into an existing match merges whole subtrees; for a new copy it clones
			    // the source subtree level by level.
			    MergeChildNodes(node, src.Nodes[i]);
		    }
		
	    }

        /// <summary>
	    /// Removes the selected nodes and its parents
	    /// </summary>
	    /// <param name="node"></param>
	    public static void RemoveTreeNodeAndParents(TreeNode node)
	    {
		    // Climbs while each parent has this chain as its only child, then removes the topmost
		    // such node, so no empty parents remain.
		    TreeNode child = node, parent = node.Parent;
		    while (parent != null) 
		    {
			    if (parent.Nodes.Count != 1) break;
			    child = parent;
			    parent = child.Parent;
		    }

		    child.Remove();
	    }

        /// <summary>
	    /// Moves the selected items from one tree view to another
	    /// </summary>
	    /// <param name="tv2"></param>
	    /// <param name="tv1"></param>
	    /// <param name="removeParentsIfNoChildren"></param>
	    public static void MoveSelectedItems(TreeView tv2, TreeView tv1, bool removeParentsIfNoChildren)
	    {
		    if (tv1.SelectedNode != null) 
		    {
			    TreeNodeCollection nodes = null;
			    TreeNode selnode = tv1.SelectedNode;

			    // A node with the same tag path already in tv2 gets only the children merged in;
			    // the selected node itself is dropped.
			    if (FindMatchingNode(tv2, selnode) != null) 
			    {
				    TreeNode xnode = FindMatchingNode(tv2, selnode);
				    MergeChildNodes(xnode, selnode);
				    if (removeParentsIfNoChildren) 
				    {
					    RemoveTreeNodeAndParents(selnode);
				    } 
				    else 
				    {
					    selnode.Remove();
				    }
				    return;
			    }
			    if (selnode.Parent == null) 
			    {
				    nodes = tv2.Nodes;
			    } 
			    else 
			    {
				    TreeNode parent1 = FindMatchingNode(tv2, selnode.Parent);
					if (parent1 == null) 
					{
						// create a clone path of the selected node
						ArrayList list1 = new ArrayList(), list2 = new ArrayList(), list3 = new ArrayList();

						TreeNode parent11 = selnode.Parent;
						TreeNode parent2 = FindMatchingNode(tv2, parent11);
						// Collects unmatched ancestors from nearest upward, inserting at index 0
						// so the lists run root to leaf.
						while (parent2 == null) 
						{
							list1.Insert(0, parent11.Tag);
							list2.Insert(0, parent11.Text);
							list3.Insert(0, parent11.ImageIndex);
					
							if (parent11.Parent != null) 
							{
								parent11 = parent11.Parent;
								parent2 = FindMatchingNode(tv2, parent11);
							} 
							else 
							{
								// Reached the source root with no match, so the cloned path starts
								// at tv2's top level.
								parent2 = null;
								break;
							}
						}

						if (parent2 != null) 
						{
							nodes = parent2.Nodes;
						} 
						else 
						{
							nodes = tv2.Nodes;
						}

						for (int i = 0; i < list1.Count; i++) 
						{
							TreeNode xnode = new TreeNode(list2[i].ToString());
							xnode.Tag = list1[i];
							// ImageIndex was boxed as an int; the invariant-culture round trip
							// restores it without regional formatting.
							xnode.ImageIndex = Int32.Parse(list3[i].ToString(), CultureInfo.InvariantCulture);
							xnode.SelectedImageIndex = xnode.ImageIndex;

							nodes.Add(xnode);
							// Each cloned ancestor becomes the parent of the next, so nodes ends
							// as the deepest clone's children.
							nodes = xnode.Nodes;
						}
					} 
					else
						nodes = parent1.Nodes;
			    }

			    // Removal must precede Add, since a TreeNode cannot belong to two collections at
			    // once.
			    if (selnode != null && nodes != null) 
			    {
				    if (removeParentsIfNoChildren) 
				    {
					    // If the removed chain included ancestors, the node keeps its own subtree
					    // and is re-added alone to the destination.
					    RemoveTreeNodeAndParents(selnode);
				    } 
				    else 
				    {
					    selnode.Remove();
				    }

				    nodes.Add(selnode);
			    }
		    }
	    }

        /// <summary>
        /// Finds the node whose tag path matches the given node
        /// </summary>
        /// <param name="nodecol"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        internal static TreeNode FindMatchingNode(TreeNodeCollection nodecol, TreeNode node) 
	    {
		    // Children are searched before n, so the deepest match in each branch wins.
		    foreach (TreeNode n in nodecol) {
			    if (n.Nodes != null) 
			    {
				    TreeNode n1 = FindMatchingNode(n.Nodes, node);
				    if (n1 != null) return n1;
			    }

			    TreeNode tempA = n, tempB = node;
			    while (tempA != null && tempB != null) 
			    {
				    // Tags are compared by reference, so equal but distinct objects do not match.
				    if (tempA.Tag != tempB.Tag) break;

				    tempA = tempA.Parent;
				    tempB = tempB.Parent;

				    // True only when both chains reach the root together, so the tag paths must
				    // have the same length.
				    if (tempB == tempA && tempA == null)
					    return n;
			    }
		    }
		    return null;
	    }

        /// <summary>
        /// Finds the node of the treeview whose tag path matches the given node
        /// </summary>
        /// <param name="view"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        internal static TreeNode FindMatchingNode(TreeView view, TreeNode node) 
	    {
		    return FindMatchingNode(view.Nodes, node);
	    }


        /// <summary>
	    /// Searches for the ListViewItems on the basis of Tag
	    /// </summary>
	    /// <param name="list"></param>
	    /// <param name="tag"></param>
	    /// <returns></returns>
	    public static ListViewItem FindListViewItemByTag(ListView list, object tag) 
	    {
		    for (int i = 0; i < list.Items.Count; i++) 
		    {
			    // Reference comparison; a null tag matches the first item whose Tag is null.
			    if (list.Items[i].Tag == tag)
				    return list.Items[i];
		    }
		    return null;
	    }

	    /// <summary>
	    /// Searches for the listview items based on Text
	    /// </summary>
	    /// <param name="list"></param>
	    /// <param name="text"></param>
	    /// <returns></returns>
	    public static ListViewItem FindListViewItemByText(ListView list, string text) 
	    {
		    for (int i = 0; i < list.Items.Count; i++) 
		    {
			    // String equality is ordinal and case-sensitive; the first match wins.
			    if (list.Items[i].Text == text)
				    return list.Items[i];
		    }
		    return null;
	    }

	    /// <summary>
	    /// Moves selected items from one list to another
	    /// </summary>
	    /// <param name="src"></param>
	    /// <param name="dest"></param>
	    public static void MoveSelectedItems(ListView src, ListView dest) 
	    {
		    // Always takes index 0 because removing the item shrinks SelectedItems; indexing
		    // forward would skip items.
		    while (src.SelectedItems.Count > 0) 
		    {
			    ListViewItem item = src.SelectedItems[0];
				// Deselecting before the move keeps the item from arriving selected in dest.
				item.Selected = false;
			    src.Items.Remove(item);
			    dest.Items.Add(item);
		    }
	    }

	    /// <summary>
	    /// Moves all the ListViewitems from one to antoher
	    /// </summary>
	    /// <param name="src"></param>
	    /// <param name="dest"></param>
	    public static void MoveAllItems(ListView src, ListView dest) 
	    {
		    while (src.Items.Count > 0) 
		    {
			    ListViewItem item = src.Items[0];
				item.Selected = false;
			    src.Items.Remove(item);
			    dest.Items.Add(item);
		    }
	    }

        /// <summary>
	    /// Determines whether mouse is over the given control or not
	    /// </summary>
	    /// <param name="ctrl"></param>
	    /// <returns></returns>
	    public static bool IsMouseWithinControl(Control ctrl) 
	    {
		    Point mpos = new Point (Control.MousePosition.X, Control.MousePosition.Y);
		    Point tl = ctrl.PointToScreen(new Point(0, 0));
		    Point br = ctrl.PointToScreen(new Point(ctrl.Width, ctrl.Height));

		    // Strict comparisons exclude the edge pixels; a 100-wide control at x 0 reports true
		    // only for x 1 to 99.
		    if (mpos.X > tl.X && mpos.X < br.X && mpos.Y > tl.Y && mpos.Y < br.Y) 
		    {
			    return true;
		    }

		    return false;
	    } 
		
		#region private members
		/// <summary>
		/// Shared static state for GetFirstNode and GetNextNode walks across all trees.
		/// </summary>
		private static bool gskip = false;
		private static ArrayList foundNodes = new ArrayList();
		#endregion 

    }
}

using System.Windows.Forms;
using antlr.collections;
/// <summary>
/// Tree node for one AST node. Its children are created only when the node is first expanded.
/// </summary>
internal class AstTreeNode : TreeNode
{
    #region Field List
    AST _ast;

    /// <summary>
    /// Used to determine if the child nodes have been loaded.
    /// </summary>
    internal bool loaded;
    #endregion
    #region Constructor(s) Public
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="ast">The ast that this node represents.</param>
    public AstTreeNode(AST ast)
    {
        this._ast = ast;
        Text = ast.ToString();

        // Add dummy tree node so that this node can be expandable.
        Nodes.Add("Loading.....");
    }
    #endregion

    #region Method(s) Public
    /// <summary>
    /// Gets the Ast represented in this treenode.
    /// </summary>
    public AST GetAst()
    {
        return this._ast;
    }

    /// <summary>
    /// Sets the Ast represented in this treenode.
    /// </summary>
    public void SetAst(AST value)
    {
        this._ast = value;
    }
    #endregion
    #region Method(s) Static Internal
    /// <summary>
    /// Expand node to allow user to see more levels.
    /// </summary>
    /// <param name="sender">object</param>
    /// <param name="e">TreeViewCancelEventArgs</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods",
        Justification = "_astInTreeNode should not be null")]
    internal static void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
        // The cast throws unless every node in the tree is an AstTreeNode, so attach this handler
        // only to such trees.
        AstTreeNode node = (AstTreeNode)e.Node;

        AST _astInTreeNode = node.GetAst();
        // The loaded flag makes the children get built only once; later expands keep the existing
        // nodes.
        if (!node.loaded)
        {
            // Removes the placeholder. For a leaf AST the node is left with no children.
            node.Nodes.Clear();

            // Add all child nodes of the expanded node.
            for (AST child = _astInTreeNode.getFirstChild(); child != null;
                child = child.getNextSibling())
            {
                // Each new child carries its own placeholder, so it shows as expandable until it
                // is expanded.
                node.Nodes.Add(new AstTreeNode(child));
            }

            // Mark the child nodes as loaded.
            node.loaded = true;
        }
    }
    #endregion
}

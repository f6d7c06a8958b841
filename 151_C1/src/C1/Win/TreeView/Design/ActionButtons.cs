/*
 * Renders a row of three 16-pixel image buttons (remove, move up, move down) inside a tree node
 * and restructures the tree around that node when one is clicked. The handlers treat the tree as a
 * chain in which each node's first child is the next link, and they swap neighbours by detaching
 * and re-adding nodes. Layout hides the buttons whose handlers would index a missing parent or
 * child.
 */
using C1.Framework;
using C1.Win.TreeView.Localization.Strings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TreeView.Design
{
    class ActionButtons : CustomContentPresenter
    {
        ButtonElement _btnRemove;
        ButtonElement _btnMoveUp;
        ButtonElement _btnMoveDown;

        public ActionButtons()
            : base()
        {

            RowPanel rp = new RowPanel();
            rp.Style = new Style();
            rp.Style.VerticalAlignment = Alignment.FarCenter;

            // Button images are read from the resources of DisplayFieldNameForm, not from this
            // class.
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager(typeof(DisplayFieldNameForm));

            _btnRemove = new ButtonElement();
            _btnRemove.Width = 16;
            _btnRemove.Height = 16;
            _btnRemove.Click += new EventHandler(btnRemove_Click);
            _btnRemove.Image = (Image)resources.GetObject("delete.Image");
            rp.Children.Add(_btnRemove);

            _btnMoveUp = new ButtonElement();
            _btnMoveUp.Width = 16;
            _btnMoveUp.Height = 16;
            _btnMoveUp.Click += new EventHandler(btnUp_Click);
            _btnMoveUp.Image = (Image)resources.GetObject("up.Image");
            rp.Children.Add(_btnMoveUp);

            _btnMoveDown = new ButtonElement();
            _btnMoveDown.Width = 16;
            _btnMoveDown.Height = 16;
            _btnMoveDown.Click += new EventHandler(btnDown_Click);
            _btnMoveDown.Image = (Image)resources.GetObject("down.Image");
            rp.Children.Add(_btnMoveDown);

            this.Child = rp;
            this.ShowFocusRectangle = false;
        }

        /// <summary>
        /// Swaps this node with its first child. For a chain A &gt; B &gt; C, B takes A's place in
        /// A's collection, A goes under B, and C goes under A, giving B &gt; A &gt; C.
        /// </summary>
        void btnDown_Click(object sender, EventArgs e)
        {
            C1TreeNodeCollection parent = this.Node.ParentCollection;

            C1TreeNode childFieldNode = Node;
            C1TreeNode parentFieldNode = Node.Nodes[0];
            // Reads a grandchild, so this needs two levels below Node; Layout shows the button
            // only in that case.
            C1TreeNode fNode = parentFieldNode.Nodes[0];

            childFieldNode.Nodes.Remove(parentFieldNode);
            parent.Add(parentFieldNode);

            parentFieldNode.Nodes.Remove(fNode);
            childFieldNode.Nodes.Add(fNode);

            parent.Remove(childFieldNode);
            parentFieldNode.Nodes.Add(childFieldNode);
        }

        /// <summary>
        /// Swaps this node with its parent. For a chain G &gt; N &gt; F, N takes G's place, G goes
        /// under N, and F goes under G, giving N &gt; G &gt; F.
        /// </summary>
        void btnUp_Click(object sender, EventArgs e)
        {
            // Dereferences the parent node's collection, which exists only when Node.Level is not
            // 0; Layout hides the button at level 0.
            C1TreeNodeCollection parent = this.Node.ParentCollection.Parent.ParentCollection;

            C1TreeNode grandParentFieldNode = this.Node.ParentCollection.Parent;
            C1TreeNode parentFieldNode = this.Node;
            C1TreeNode fNode = parentFieldNode.Nodes[0];

            grandParentFieldNode.Nodes.Remove(parentFieldNode);
            parent.Add(parentFieldNode);

            parent.Remove(grandParentFieldNode);
            parentFieldNode.Nodes.Add(grandParentFieldNode);

            parentFieldNode.Nodes.Remove(fNode);
            grandParentFieldNode.Nodes.Add(fNode);
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                DesignStrings.RemoveFieldDialogText,
                DesignStrings.RemoveFieldDialogCaption,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                C1TreeNodeCollection parent = this.Node.ParentCollection;
                parent.Remove(this.Node);

                // After removal, a new entry is added to the same collection. It takes the parent
                // node's value at index 0, or an empty string at the top level.
                if (parent.Parent != null)
                {
                    parent.Add(parent.Parent.GetValue(0));
                }
                else
                {
                    parent.Add(string.Empty);
                }
            }
        }

        public override string ToolTipText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The presenter shows only buttons, so format, style and value are ignored.
        /// </summary>
        public override void SetFormat(string format)
        {

        }

        public override void SetStyle(TreeNodeSellaRexs styles)
        {

        }

        public override void SetValue(object value)
        {
            // nothing
        }

        public override void Layout(Graphics g)
        {
            // Nodes without children show no buttons at all.
            this.Child.Visible =
                this.Node != null &&
                this.Node.HasChildren;

            _btnMoveUp.Visible =
                this.Node != null &&
                this.Node.Level != 0;

            _btnMoveDown.Visible =
                this.Node != null &&
                this.Node.HasChildren &&
                this.Node.Nodes[0].HasChildren;

            base.Layout(g);
        }
    }
}

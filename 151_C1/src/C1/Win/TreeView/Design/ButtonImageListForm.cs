/*
 * Design-time editor for a tree's button images, built on the shared image list form. Initialize
 * fills a preview tree with expanded and collapsed parents in default, selected and disabled
 * states, and a chooser tree with one row per button state, drawn from the owner's
 * ButtonImageList. When the dialog closes with OK, ClosedForm tells the component change service
 * about the edit and copies the edited DisplayImageList into the owner's ButtonImageList.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.TreeView.Design
{
    /// <summary>
    /// Editor form for the ButtonImageList property.
    /// </summary>
    public class ButtonImageListForm : ImageListForm
    {
        public ButtonImageListForm(C1TreeView tv, IComponentChangeService cs) : base(tv, cs)
        {
        }

        /// <summary>
        /// Sets the size spinner's lower bound to 9 and starts it at the owner's current image
        /// width; only Width is read, so a non-square size shows its width.
        /// </summary>
        protected override void InitilizeNumeric()
        {
            this.ImageSize.Minimum = 9;
            this.ImageSize.Value = OwnerTree.ButtonImageList.ImageSize.Width;
        }

        protected override void ClosedForm(IComponentChangeService cs)
        {
            // Any result other than OK leaves the owner's ButtonImageList untouched.
            if (DialogResult == DialogResult.OK)
            {
                // set properties for C1TreeView
                PropertyDescriptor member = TypeDescriptor.GetProperties(OwnerTree)["ButtonImageList"];
                // invokes designers' logic
                cs.OnComponentChanging(OwnerTree, member);
                // Both notifications are raised before the copy below, passing the owner's list as
                // the old value and the edited list as the new value.
                cs.OnComponentChanged(OwnerTree, member, OwnerTree.ButtonImageList, DisplayImageList);

                // The size change, the clear and the re-adds run between BeginUpdate and EndUpdate
                // as one batch. ImageSize is set first because changing an ImageList's ImageSize
                // discards its images, so setting it after the adds would lose them.
                OwnerTree.BeginUpdate();
                OwnerTree.ButtonImageList.ImageSize = DisplayImageList.ImageSize;
                OwnerTree.ButtonImageList.Images.Clear();
                // Copies image by image under the same keys, so images keep their names in the
                // owner's list.
                foreach (string key in DisplayImageList.Images.Keys)
                {
                    OwnerTree.ButtonImageList.Images.Add(key, DisplayImageList.Images[key]);
                }
                OwnerTree.EndUpdate();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // initialize treeview options
            DisplayTree.HeaderCheckBox.Visible = false;
            // Turns the preview into a read-only display: no check boxes, no editing, single
            // selection, with selection following the mouse pointer.
            DisplayTree.CheckBoxes = false;
            DisplayTree.SelectionMode = C1TreeViewSelectionMode.Single;
            DisplayTree.AllowEditing = false;
            DisplayTree.IsFocusSynchronizedWithSelection = false;
            DisplayTree.SelectionModifier = Controls.SelectionModifier.MouseOver;
            DisplayTree.Columns[0].HeaderText = "ButtonImageList images";

            // initialize demonstration treeview rows
            C1TreeNode node;
            C1TreeNode child;

            // Six parents, each with one child, pair an expanded and a collapsed node for each of
            // the default, selected and disabled states, so every button glyph appears in the
            // preview.
            node = new C1TreeNode("Default state - Expanded");
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Default state");
            node.Nodes.Add(child);
            node.Expand(false);

            node = new C1TreeNode("Default state - Collapsed");
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Default state");
            node.Nodes.Add(child);
            node.Collapse(false);

            node = new C1TreeNode("Selected state - Expanded");
            // The selected and disabled flags are set when the nodes are built; the handler below
            // then holds them fixed.
            node.Selected = true;
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Selected state");
            child.Selected = true;
            node.Nodes.Add(child);
            node.Expand(false);

            node = new C1TreeNode("Selected state - Collapsed");
            node.Selected = true;
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Selected state");
            child.Selected = true;
            node.Nodes.Add(child);
            node.Collapse(false);

            node = new C1TreeNode("Disabled state - Expanded");
            node.Enabled = false;
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Disabled state");
            child.Enabled = false;
            node.Nodes.Add(child);
            node.Expand(false);

            node = new C1TreeNode("Disabled state - Collapsed");
            node.Enabled = false;
            DisplayTree.Nodes.Add(node);
            child = new C1TreeNode("Disabled state");
            child.Enabled = false;
            node.Nodes.Add(child);
            node.Collapse(false);

            // Cancels every selection change, so hovering or clicking cannot alter the preset
            // states in the preview.
            DisplayTree.SelectionChanging += delegate(object s, C1TreeViewCancelEventArgs e)
            {
                e.Cancel = true;
            };

            // initialize image choose mechanism
            ChooseTree.Columns[0].CustomContentPresenter = new ChooseButtonImageNodeView();
            // The custom presenter draws each row with an image from ButtonImageList, and this
            // mode lets several sibling rows be selected at once.
            ChooseTree.SelectionMode = C1TreeViewSelectionMode.MultiSelectSiblings;
            // Eight rows, one for each mix of collapsed or expanded with normal, hot, pressed or
            // disabled, shown in this order.
            ChooseTree.Nodes.Add("CollapsedNormal");
            ChooseTree.Nodes.Add("CollapsedHot");
            ChooseTree.Nodes.Add("CollapsedPressed");
            ChooseTree.Nodes.Add("CollapsedDisabled");
            ChooseTree.Nodes.Add("ExpandedNormal");
            ChooseTree.Nodes.Add("ExpandedHot");
            ChooseTree.Nodes.Add("ExpandedPressed");
            ChooseTree.Nodes.Add("ExpandedDisabled");
        }

        /// <summary>
        /// Reuses the base chooser's presentation and changes only where its images come from.
        /// </summary>
        private class ChooseButtonImageNodeView : ChooseImageNodeView
        {
            public ChooseButtonImageNodeView()
            {
            }

            protected override ImageList ImageList
            {
                // Returns the owning tree's button image list in place of the base view's image
                // list.
                get { return this.Owner.ButtonImageList; }
            }
        }
    }
}

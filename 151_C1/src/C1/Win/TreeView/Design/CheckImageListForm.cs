/*
 * A design-time dialog for editing a tree's check-box image list, built on the base image-list
 * editor form. It points that form's display and choose lists at the CheckImageList of the display
 * and choose trees. It fills the display tree with nine sample nodes: default, selected and
 * disabled states, each checked, unchecked and indeterminate. It fills the choose tree with one
 * node per CheckBoxState name. When the dialog closes with OK, it reports the change to the change
 * service and copies the edited list into the owner tree.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.TreeView.Design
{
	public class CheckImageListForm : C1.Win.TreeView.Design.ImageListForm
	{
		public CheckImageListForm(C1TreeView tv, System.ComponentModel.Design.IComponentChangeService cs) : base(tv, cs)
		{
		}

		protected override void InitilizeNumeric()
		{
			// The size spinner starts at the owner tree's current check image width and cannot go
			// below 13.
			this.ImageSize.Minimum = 13;
			this.ImageSize.Value = this.OwnerTree.CheckImageList.ImageSize.Width;
		}

		override protected ImageList DisplayImageList
		{
			get
			{
				return this.DisplayTree.CheckImageList;
			}
		}

		override protected ImageList ChooseImageList
		{
			get
			{
				return this.ChooseTree.CheckImageList;
			}
		}

		override protected void ClosedForm(IComponentChangeService cs)
		{
			if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
			{

                // Changes performed in control are to be recorded in designer.
                System.ComponentModel.PropertyDescriptor p = System.ComponentModel.TypeDescriptor.GetProperties(this.OwnerTree)["CheckImageList"];
                // Changing is raised before Changed, with the owner's current list as the old
                // value and the edited display list as the new one.
                cs.OnComponentChanging(this.OwnerTree, p);
                cs.OnComponentChanged(this.OwnerTree, p, this.OwnerTree.CheckImageList, this.DisplayImageList);

				this.OwnerTree.BeginUpdate();
				// The size is copied before any image is added, so every added image takes the new
				// size.
				this.OwnerTree.CheckImageList.ImageSize = this.DisplayImageList.ImageSize;
				this.OwnerTree.CheckImageList.Images.Clear();
				// Images are copied by key after clearing, so the owner's list ends with exactly
				// the display list's keys and images.
				foreach (string s in this.DisplayImageList.Images.Keys)
				{
					this.OwnerTree.CheckImageList.Images.Add(s, this.DisplayImageList.Images[s]);
				}
				this.OwnerTree.EndUpdate();
			}
		}

		override protected void Initialize()
		{
			base.Initialize ();

			// The display tree shows check boxes and a header check box and cannot be edited, so
			// it serves only as a preview.
			this.DisplayTree.HeaderCheckBox.Visible = true;
			this.DisplayTree.CheckBoxes = true;
			this.DisplayTree.SelectionMode = C1TreeViewSelectionMode.Multiple;
			this.DisplayTree.AllowEditing = false;
			this.DisplayTree.IsFocusSynchronizedWithSelection = false;
			this.DisplayTree.SelectionModifier = SelectionModifier.Ctrl;
			this.DisplayTree.Columns[0].HeaderText = "CheckImageList images";
			C1TreeNode node = new C1TreeNode("Default state - Checked");
			node.Checked = true;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Default state - Unchecked");
			node.Checked = false;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Default state - Indeterminate");
			node.CheckState = CheckState.Indeterminate;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Selected state - Checked");
			node.Checked = true;
			node.Selected = true;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Selected state - Unchecked");
			node.Checked = false;
			node.Selected = true;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Selected state - Indeterminate");
			node.CheckState = CheckState.Indeterminate;
			node.Selected = true;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Disabled state - Checked");
			node.Checked = true;
			node.Enabled = false;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Disabled state - Unchecked");
			node.Checked = false;
			node.Enabled = false;
			this.DisplayTree.Nodes.Add(node);
			node = new C1TreeNode("Disabled state - Indeterminate");
			node.CheckState = CheckState.Indeterminate;
			node.Enabled = false;
			this.DisplayTree.Nodes.Add(node);
			// Every selection change is cancelled, so the Selected flags set on the sample nodes
			// stay fixed whatever the user clicks.
			this.DisplayTree.SelectionChanging += delegate(object s, C1TreeViewCancelEventArgs e)
				{
					e.Cancel = true;
				};
			// Choose-tree nodes are drawn by ChooseCheckImageNodeView, which reads from
			// CheckImageList rather than the base list.
			this.ChooseTree.Columns[0].CustomContentPresenter = new ChooseCheckImageNodeView();
			this.ChooseTree.SelectionMode = C1TreeViewSelectionMode.ExtendedSelect;
			foreach (string s in System.Enum.GetNames(typeof(System.Windows.Forms.VisualStyles.CheckBoxState)))
			{
				this.ChooseTree.Nodes.Add(s);
			}
		}

		class ChooseCheckImageNodeView : ImageListForm.ChooseImageNodeView
		{
			public ChooseCheckImageNodeView() : base()
			{
			}

			/// <summary>
			/// Replaces the base view's image source with the CheckImageList of its Owner tree.
			/// </summary>
			override protected ImageList ImageList
			{
				get
				{
					return this.Owner.CheckImageList;
				}
			}
		}
	}
}

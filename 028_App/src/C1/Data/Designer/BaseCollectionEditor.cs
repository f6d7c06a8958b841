using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Data.Designer
{
	/// <summary>
	/// Base designer editor; subclasses supply add, remove and swap, and this class drives the
	/// dialog or the embedded control.
	/// </summary>
	public abstract class BaseCollectionEditor : CollectionEditor
	{
		#region Internal Members
		private	Type				_itemType;
		internal	BaseCollectionEditorForm	editorForm;
		internal	BaseCollectionEditorCtrl	editorControl;
		internal	object				collection;
		internal	bool				enableRename = true;
		internal	bool				simpleMode = false;
		internal	double				splitterPosition = 0.5;
		/// <summary>
		/// collectionName is shown in the status panel and the dialog title.
		/// </summary>
		internal	string				collectionName = Consts.Items;
		#endregion
		
		#region Constructor, Destructor
		protected BaseCollectionEditor(Type type) : base(type)
		{
			this._itemType = type;
			this.enableRename = true;
		}
		#endregion

		#region Overridables
		/// <summary>
		/// Returns new item to be added to collection.
		/// </summary>
		/// <returns></returns>
		public abstract object AddItem();

		/// <summary>
		/// Removes specified including item from collection.
		/// </summary>
		/// <param name="obj">Item to be removed.</param>
		/// <returns>True if item was removed, otherwise false.</returns>
		public abstract bool RemoveItem(object obj);

		/// <summary>
		/// Performs custom swap of two items
		/// </summary>
		/// <param name="index1">Index of first item.</param>
		/// <param name="index2">Index of last item.</param>
		public abstract void DoSwap(int index1, int index2);

		#region OnCustomAction
		/// <summary>
		/// Called when a custom toolbar action has been fired.
		/// </summary>
		/// <param name="btn">Current toolbar button</param>
		public virtual bool OnCustomAction(ToolBarButton btn)
		{
			return false;
		}
		#endregion

		#region BeforeEdit
		/// <summary>
		/// Called before collection editing process started.
		/// </summary>
		public virtual void BeforeEdit()
		{}
		#endregion

		#region AfterEdit
		/// <summary>
		/// Called after collection editing process ended.
		/// </summary>
		public virtual void AfterEdit()
		{}
		#endregion

		#region RenameItem
		public virtual bool RenameItem(object obj, string newName)
		{
			return false;
		}
		#endregion

		#region CopyItemsToClipboard
		public virtual void CopyItemsToClipboard(ArrayList items)
		{}
		#endregion

		#region CanPaste
		public virtual bool CanPaste()
		{
			return false;
		}
		#endregion

		#region CanCopy
		public virtual bool CanCopy(object obj)
		{
			return false;
		}
		#endregion

		#region CanRemove
		public virtual bool CanRemove(object obj)
		{
			return true;
		}
		#endregion

		#region CanShowDependencies
		public virtual bool CanShowDependencies()
		{
			return false;
		}
		#endregion

		#region ShowDependencies
		public virtual void ShowDependencies(object o)
		{
		Gui.MainForm.SchemaDesigner.ShowDependencies(o);
		}
		#endregion
		
		#region PasteFromClipboard
		public virtual void PasteFromClipboard()
		{}
		#endregion
		
		#region GetItemText
		public virtual string GetItemText(object obj)
		{
			return obj.ToString();
		}
		#endregion
		#endregion

		#region CoreProcessing

		/// <summary>
		/// Items are changed in place, so the same collection object is returned whatever the
		/// dialog result.
		/// </summary>
		internal object EditCollection(object context, object val)
		{
			this.collection = val;
			
			editorForm = new BaseCollectionEditorForm();
			editorControl = editorForm.editorControl;

			editorControl.PropertyGrid.ToolbarVisible = !this.simpleMode;
			editorControl.CollectionEditor = this;
            editorControl.Collection = val;
			editorControl.ItemsStatusPanel.Text = this.collectionName;
			// Title reads as "instance(type) - name"; context must be non-null.
			editorForm.Text = context.ToString() + "(" + context.GetType().ToString()  + ") - " + this.collectionName;
			editorControl.SplitterPosition = this.splitterPosition;
			editorControl.AddButton.ImageIndex = this.NewObjectId;

			BeforeEdit();
			editorForm.ShowDialog();
			AfterEdit();

			return val;
		}

		//
		// Manual editor called
		// Looks just like EditValue's implementation.
		//
		/// <summary>
		/// You may call this function for manualy call items editor.
		/// </summary>
		/// <param name="instance"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public object ManualEdit(object instance, object value)
		{
			return EditCollection(instance, value);
		}
		#endregion

		#region Common Interfaces
		/// <summary>
		/// Called by UITypeEditor when "..." button is clicked.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return EditCollection(context.Instance, value);			
		}

		/// <summary>
		/// Call this fucntion to init and open in-designer collection editor.
		/// </summary>
		/// <param name="editorControl">Control to be used as editor host.</param>
		/// <param name="instance">Object to be edited.</param>
		/// <param name="propName">Property name string.</param>
		/// <param name="value">Collection instance.</param>
		public void ModelessEdit(BaseCollectionEditorCtrl editorControl, object instance, string propName, object value)
		{
			// Modeless mode has no form, and AfterEdit is not called here, so the host decides
			// when editing ends.
			this.collection = value;

			this.editorForm = null;
			this.editorControl = editorControl;

			this.editorControl.PropertyGrid.ToolbarVisible = !this.simpleMode;

			this.editorControl.CollectionEditor = this;
     		this.editorControl.Collection = value;

			this.editorControl.ModelessEditing = true;

			this.editorControl.ItemsStatusPanel.Text = collectionName;
			this.editorControl.SplitterPosition = this.splitterPosition;
			this.editorControl.AddButton.ImageIndex = this.NewObjectId;

			BeforeEdit();
		}
		#endregion

		#region Properties
		
		/// <summary>
		/// Returns an index of image to be used in editor for some item.
		/// Usualy it means a reference onto an item from another collection.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual int GetObjectId(object obj)
		{
			return -1;
		}

		/// <summary>
		/// Gets new object id.
		/// </summary>
		public virtual int NewObjectId
		{
			get
			{
				return -1;
			}
		}
		
		/// <summary>
		/// Specifies whether editor must support possibility to rename items or not.
		/// </summary>
		public bool EnableRename
		{
			get { return this.enableRename; }
		}

		/// <summary>
		/// Tells the editor to show only listview with columns and hide toolbar.
		/// </summary>
		public bool SimpleMode
		{
			get { return this.simpleMode; }
		}
		#endregion

		#region Helper utils
		public void Swap(int index1, int index2)
		{
			// Redraws are held during DoSwap, then the moved item is selected in its new place.
			editorControl.LockUpdate();
			
			DoSwap(index1, index2);

			editorControl.UnlockUpdate();

			editorControl.ItemTree.SelectedNode = editorControl.ItemTree.Nodes[index2];
		}

		public virtual bool CanSort
		{
			get { return false; }
		}

		public virtual void Sort()
		{
		}

		internal void RemoveNode(object obj)
		{
			// Nodes are matched by the Tag reference, not by text; only the first match is
			// removed.
			for(int i=0;i<this.editorControl.ItemTree.Nodes.Count;i++)
			{
				if (this.editorControl.ItemTree.Nodes[i].Tag == obj)
				{
					this.editorControl.ItemTree.Nodes[i].Remove();
					return;
				}
			}
		}

		/// <summary>
		/// Updates the node whose Tag is obj, or adds one; only a new node becomes selected.
		/// </summary>
		internal void UpsertNode(object obj)
		{
			TreeNode node = null;
			for(int i=0;i<this.editorControl.ItemTree.Nodes.Count;i++)
			{
				if (this.editorControl.ItemTree.Nodes[i].Tag == obj)
				{
					node = this.editorControl.ItemTree.Nodes[i];

					node.Text = (string)GetItemText(obj);
					node.ImageIndex = (int)this.GetObjectId(obj);

					node.SelectedImageIndex = node.ImageIndex;

					break;
				}
			}

			if (node == null)
			{
				node = this.editorControl.ItemTree.Nodes.Add(GetItemText(obj));

				node.ImageIndex = (int)this.GetObjectId(obj);
				node.SelectedImageIndex = node.ImageIndex;
				node.Tag = obj;

				this.editorControl.ItemTree.SelectedNode = node;
			}

			this.editorControl.ItemTree.Focus();
		}
		#endregion
	}
}

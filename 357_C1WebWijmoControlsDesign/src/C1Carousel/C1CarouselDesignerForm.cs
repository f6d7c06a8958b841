/*
 * Provides a tree-based editor dialog for a carousel's items, built on a shared item-editor base
 * form. FillAvailableControlItems declares two kinds of nodes: a hidden kind for the carousel root
 * and the default kind for carousel items. LoadControl rebuilds the tree with one root node and
 * one child per item. SyncUI decides which commands are enabled. CreateNodeInfo, Insert and Delete
 * create new items and apply them to the carousel's Items collection. Label edits are written back
 * to the carousel's ID or an item's Caption, and the preview renders the live control into a small
 * XHTML page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;
using System.Drawing; 
using System.Web.UI;
using System.IO;

using C1.Web.Wijmo.Controls.C1Carousel;
using C1.Web.Wijmo.Controls.Base;
using C1.Web.Wijmo.Controls.Design.Localization;

namespace C1.Web.Wijmo.Controls.Design.C1Carousel
{
    /// <summary>
    /// Edits the carousel passed to the constructor in place. Every change made here goes straight
    /// to that control's Items, so the caller has to undo them if the dialog is cancelled.
    /// </summary>
    public class C1CarouselDesignerForm : C1BaseItemEditorForm
	{
		#region Private Fields

        /// <summary>
        /// C1Carousel object which will be edited.
        /// </summary>
		private C1.Web.Wijmo.Controls.C1Carousel.C1Carousel _Carousel;

        /// <summary>
        /// Type of item that can be added to the treeview and edited by the carousel designer.
        /// </summary>
		private enum ItemType
		{
			None,
			/// <summary>
			/// The enum values are matched against C1ItemInfo.ItemType with a cast, so their order
			/// and names tie them to the entries made in FillAvailableControlItems.
			/// </summary>
			CarouselItem,
			Carousel,
		}		
        
        /// <summary>
        /// New line character.
        /// </summary>
		private const string NEW_LINE = "\r\n";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

		#endregion

		#region Methods

		#region Ctor

		public C1CarouselDesignerForm(C1.Web.Wijmo.Controls.C1Carousel.C1Carousel carousel)
            : base(carousel)
		{
			// An exception during setup is shown in a message box and not thrown, so the
			// constructor always returns a form, even if setup did not finish.
			try
			{
				_Carousel = carousel;
				
				InitializeComponent();
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}			
		} 

		#endregion

		#region Load Methods

        protected override void LoadControl(System.Windows.Forms.TreeView mainTreeView)
        {
            // BeginUpdate and EndUpdate stop the tree from redrawing while all of its nodes are
            // rebuilt.
            mainTreeView.BeginUpdate();
            mainTreeView.Nodes.Clear();
            TreeNode nodeParent = new TreeNode();
            C1ItemInfo itemInfo = GetItemInfo(this.GetItemType(_Carousel));
            // The root shows the carousel's ID, or the Carousel info's default text "CarouselItem"
            // when the ID is null.
            string strNodeText = (_Carousel.ID == null ? itemInfo.DefaultNodeText : _Carousel.ID.ToString());
            C1NodeInfo nodeInfoEditChoice = new C1NodeInfo(_Carousel, itemInfo, strNodeText);
            SetNodeAttributes(nodeParent, nodeInfoEditChoice);

            foreach (C1CarouselItem item in _Carousel.Items)
            {
                TreeNode node = new TreeNode();
                // An item's caption is used when it is not null or empty; otherwise the node falls
                // back to the item's ImageUrl.
                strNodeText = String.IsNullOrEmpty(item.Caption) ? item.ImageUrl : item.Caption;
                itemInfo = GetItemInfo(this.GetItemType(item));
                nodeInfoEditChoice = new C1NodeInfo(item, itemInfo, strNodeText);
                SetNodeAttributes(node, nodeInfoEditChoice);
                nodeParent.Nodes.Add(node);
            }

            mainTreeView.Nodes.Add(nodeParent);
            mainTreeView.SelectedNode = mainTreeView.Nodes[0];
            mainTreeView.ExpandAll();
            mainTreeView.EndUpdate();
        }

        /// <summary>
        /// Gets the item which has specified type.
        /// </summary>
        /// <param name="itemType">Value of ItemType type that specified type of item.</param>
        /// <returns>C1ItemInfo type value which includes information about item.</returns>
        private C1ItemInfo GetItemInfo(ItemType itemType)
        {
            // Returns the first entry whose ItemType matches, or null when no entry matches.
            foreach (C1ItemInfo itemInfo in ItemsInfo)
            {
                if ((ItemType)itemInfo.ItemType == itemType)
                {
                    return itemInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets item type by the given object.
        /// </summary>
        /// <param name="obj">Object type value that defined by the carousel designer.</param>
        /// <returns>Value of ItemType type that specified type of item.</returns>
        private ItemType GetItemType(object obj)
        {
            // Any object that is not a carousel gets the item type, including objects of unrelated
            // types.
            ItemType itemType = ItemType.CarouselItem;

            if (obj is C1CarouselItem) { itemType = ItemType.CarouselItem; }
            else if (obj is C1.Web.Wijmo.Controls.C1Carousel.C1Carousel) { itemType = ItemType.Carousel; }

            return itemType;
        }

		#endregion	

		#region FillAvailableControlItems

		/// <summary>
		/// fill AvailableControlItems.
		/// </summary>
		protected override List<C1ItemInfo> FillAvailableControlItems()
		{
			#region items can be added

			List<C1ItemInfo> itemsInfo = new List<C1ItemInfo>();

			C1ItemInfo itemInfo;

			itemInfo = new C1ItemInfo();

            // This is the only kind that is visible and marked as default, so it is what gets
            // added under the root.
            itemInfo.ItemType = ItemType.CarouselItem;
            itemInfo.EnableChildItems = false;
            itemInfo.ContextMenuStripText = "Carousel";
            itemInfo.NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.RootItemIco;
            itemInfo.DefaultNodeText = "CarouselItem";
            itemInfo.Visible = true;
            itemInfo.Default = true;

			itemsInfo.Add(itemInfo);

			itemInfo = new C1ItemInfo();

            // This kind describes the root node. Being hidden keeps it out of the list of kinds
            // the user can add.
            itemInfo.ItemType = ItemType.Carousel;
            itemInfo.EnableChildItems = false;
            itemInfo.ContextMenuStripText = "Carousel";
            itemInfo.NodeImage = C1.Web.Wijmo.Controls.Design.Properties.Resources.GroupIco;
            itemInfo.DefaultNodeText = "CarouselItem";
            itemInfo.Visible = false;
            itemInfo.Default = false;

			itemsInfo.Add(itemInfo);

			return itemsInfo;

			#endregion
		}	 

		#endregion

		#region Sync_UI

		protected override void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
		{
            // Adding is allowed only while the carousel root is selected. Delete and rename are
            // always on, and every other command is always off.
            this.AllowAdd = (ItemType)itemInfo.ItemType == ItemType.Carousel;
			this.AllowInsert = false;
			this.AllowChangeType = false;
			this.AllowCopy = false;
			this.AllowPaste = false;
			this.AllowCut = false;
			this.AllowDelete = true;
			this.AllowRename = true;
			this.AllowMoveUp = false;
			this.AllowMoveDown = false;
			this.AllowMoveLeft = false;
			this.AllowMoveRight = false;
            this.AllowSaveXML = false;

			base.SyncUI(itemInfo, parentItemInfo, previousItemInfo);
        }

        #endregion

        #region CreateItem

        protected override C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
		{
            C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem item = new C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem();
            // The text returned by GetNextItemTextId for the default text and the sibling nodes
            // becomes both the new item's Caption and its node text.
            string sTemp = GetNextItemTextId(itemInfo.DefaultNodeText, nodesList);
            item.Caption = sTemp;

			C1NodeInfo nodeInfoEditChoice = new C1NodeInfo(item, itemInfo, sTemp);			
			nodeInfoEditChoice.NodeText = sTemp;

			return nodeInfoEditChoice;

        }		

		#endregion

		#region Insert

		protected override void Insert(object tp, object destinationItem, int destinationIndex)
		{
			try
			{
                ((C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)destinationItem).Items.Insert(destinationIndex, (C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem)tp);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message + "," + e.StackTrace);
			}
        }

        protected override void Delete(object item)
        {
            try
            {
                // The item is always removed from the edited carousel's Items, no matter which
                // node it hangs under.
                _Carousel.Items.Remove((C1CarouselItem)item);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "," + e.StackTrace);
            }
		}

		#endregion	

		#region ShowPreviewHtml

		internal override void ShowPreviewHtml(C1WebBrowser previewer)
		{
			try
			{
                // Renders the live control into a string and wraps it in a minimal XHTML page with
                // an empty head for the preview browser.
                string htmlCode = "";
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                HtmlTextWriter schemaTextWriter = new HtmlTextWriter(new StringWriter(sb));
                _Carousel.RenderControl(schemaTextWriter);
                htmlCode = sb.ToString();

				string content = "";

                content += "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n";
                content += "<html  xmlns=\"http://www.w3.org/1999/xhtml\">\r\n";
                content += "<head>\r\n";
                content += "</head>\r\n";
                content += "<body>\r\n";
                content += htmlCode + NEW_LINE;
                content += "</body>\r\n";
                content += "</html>\r\n";

				previewer.DocumentWrite(content, _Carousel);
			}
			catch (Exception e)
			{
				// The message reports whether the previewer's Document is null, along with the
				// exception's message and stack trace.
				System.Windows.Forms.MessageBox.Show("previewer.Document=" + (previewer.Document == null).ToString() + "?" + e.Message + ",,,," + e.StackTrace);
			}
		}

		#endregion

        protected override void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
            // CancelEdit is a property and cannot be passed by ref, so it is copied into a local
            // and written back after the call.
            bool cancel = e.CancelEdit;
            FinishLabelEdit(e.Node, e.Label, ref cancel);
            e.CancelEdit = cancel;
        }

        /// <summary>
        /// Writes a label edit to the element's ID for the carousel or Caption for an item, then
        /// updates the property grid and the node text. When text is null (no label was entered),
        /// the current value is kept. An item with an empty caption gets a generated name from its
        /// sibling nodes instead, or from its own child nodes when it has no parent. For example,
        /// cancelling the edit on an item with an empty caption writes a GetNextItemTextId result
        /// into its Caption.
        /// </summary>
        private void FinishLabelEdit(TreeNode node, string text, ref Boolean cancelEdit)
        {
            string sNodeText = "";
            string _shell = "ID";
            object obj = ((C1NodeInfo)node.Tag).Element;
            C1ItemInfo itemInfo = ((C1NodeInfo)node.Tag).ItemInfo;

            //edit text mode
            if (text != null)
            {
                sNodeText = text;
            }
            else if (obj is C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)
            {
                // A carousel with a null ID gets an empty string, and that empty string is then
                // written to the ID.
                sNodeText = (((C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)obj).ID == null ? "" : ((C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)obj).ID.ToString());
            }
            else if (obj is C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem)
            {
                if (!string.IsNullOrEmpty(((C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem)obj).Caption))
                {
                    sNodeText = ((C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem)obj).Caption;
                }
                if (String.IsNullOrEmpty(sNodeText))
                {
                    if (node.Parent == null)
                    {
                        sNodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Nodes);
                    }
                    else
                    {
                        sNodeText = GetNextItemTextId(itemInfo.DefaultNodeText, node.Parent.Nodes);
                    }
                }
            }

            if (obj is C1.Web.Wijmo.Controls.C1Carousel.C1Carousel)
            {
                _shell = "ID";
            }
            else if (obj is C1.Web.Wijmo.Controls.C1Carousel.C1CarouselItem)
            {
                _shell = "Caption";
            }
            // Goes through the property descriptor so the property grid and design host see the
            // change, and RefreshPropertyGrid then updates the grid.
            TypeDescriptor.GetProperties(obj)[_shell].SetValue(obj, sNodeText);
            RefreshPropertyGrid();

            node.Text = sNodeText;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit dispose and only if one was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CarouselDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 516);
            this.Name = "CarouselDesignerForm";
            this.Text = C1Localizer.GetString("C1Carousel.DesignerForm.Title");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion
    }
}

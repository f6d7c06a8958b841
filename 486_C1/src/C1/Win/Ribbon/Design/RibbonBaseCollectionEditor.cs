/*
 * Serves as the shared base for the ribbon's designer collection editors. When an edit is
 * committed, SetItems first takes items dropped from a ribbon item collection off the Quick Access
 * Toolbar. It then raises the collection's HoldQatItems flag while SetItemsInner writes the list,
 * and raises component-change notifications on each ancestor ribbon item that exposes the owning
 * collection. The dialog reuses a process-wide last size and switches to the system dialog font.
 * Its embedded PropertyGrid gets a context menu for reset, sort order and the description panel. A
 * removed item has its design-surface collections cleared before the base destroys it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonBaseCollectionEditor
	internal class RibbonBaseCollectionEditor : CollectionEditor
	{
		private static readonly string CategorizedMenuItemText = Localization.DesignStrings.MiscStrings.AmpCategorized;
		private static readonly string AlphabeticMenuItemText = Localization.DesignStrings.MiscStrings.AmpAlphabetic;
		private static readonly string ResetValueMenuItemText = Localization.DesignStrings.MiscStrings.AmpReset;
		private static readonly string DescriptionMenuItemText = Localization.DesignStrings.MiscStrings.AmpDescription;
		/// <summary>
		/// Shared by every editor instance in the process. Cf_SizeChanged updates it, so each new
		/// dialog opens at the last size used, starting at 534 by 382.
		/// </summary>
		private static Size _lastFormSize = new Size(534, 382);

		/// <summary>
		/// UpdateControls and CreateMenuStrip set these whenever a dialog is built, so each new
		/// dialog replaces the previous references; the menu handlers read them.
		/// </summary>
		internal ToolStripMenuItem _resetMenuItem;
		internal ToolStripMenuItem _categorizedMenuItem;
		internal ToolStripMenuItem _alphabeticMenuItem;
		internal ToolStripMenuItem _descriptionMenuItem;
		internal PropertyGrid _pg;

		public RibbonBaseCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Only a RibbonItemCollectionBase whose HoldQatItems is false takes the Qat path. Any
		/// other value, or a re-entrant call while the hold is set, goes straight to the base
		/// editor.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			// need to call SetItemsInner with holds
			var ribbonItemsCollection = editValue as RibbonItemCollectionBase;
			if (ribbonItemsCollection == null || ribbonItemsCollection.HoldQatItems)
				return base.SetItems(editValue, value);

			// remove all already selected items first
			foreach (RibbonItem item in ribbonItemsCollection.GetInnerList())
			{
				// Linear search by reference: each current item missing from the edited array is
				// removed from the Qat before the collection is rewritten, costing n*m comparisons
				// for n current and m edited items.
				bool found = false;
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] == item)
					{
						found = true;
						break;
					}
				}
				if (!found)
					ribbonItemsCollection.RemoveItemFromQat(item);
			}

			// HoldQatItems stays true for the whole write, so a re-entrant SetItems on the same
			// collection skips the Qat cleanup above.
			ribbonItemsCollection.HoldQatItems = true;
			object res = SetItemsInner(editValue, value);
			ribbonItemsCollection.HoldQatItems = false;

			return res;
		}

		/// <summary>
		/// Pairs an ancestor ribbon item with the descriptor of the property holding its child
		/// collection, for the change notifications in SetItemsInner.
		/// </summary>
		private struct ObjPd
		{
			internal object Obj;
			internal PropertyDescriptor Pd;

			public ObjPd(object obj, PropertyDescriptor pd)
			{
				this.Obj = obj;
			this.Pd = pd;
			}
		}

		/// <summary>
		/// The wrapped path needs all of these: the edited instance is a ribbon item, it is sited
		/// in design mode, and a change service is available. The write is then wrapped in
		/// OnComponentChanging/OnComponentChanged for its chain of ancestors. In every other case,
		/// including no qualifying ancestor or a throwing Changing call, the plain base write at
		/// the end runs.
		/// </summary>
		private object SetItemsInner(object editValue, object[] value)
		{
			object res = null;

			if (this.Context != null)
			{
				RibbonItem ownerRibbonItem = this.Context.Instance as RibbonItem;

				// call SetItemsInner recursively
				if (ownerRibbonItem != null)
				{
					IComponentChangeService cs = null;
					ISite site = ownerRibbonItem.Site;
					if (site != null && site.DesignMode)
						cs = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));

					if (cs != null)
					{
						List<ObjPd> objPdCol = new List<ObjPd>();

						// Walks upward while the parent is a RibbonItem. Example: for C inside B
						// inside A, the list becomes (B, Items) then (A, Items), provided each
						// parent's collection contains the child.
						while (ownerRibbonItem.Parent is RibbonItem)
						{
							RibbonItem parentRibbonItem = (RibbonItem)ownerRibbonItem.Parent;
							object itemsObj = parentRibbonItem.GetItems(ItemListType.Items);
							PropertyDescriptor itemsPropDesc = null;
							if (itemsObj is RibbonItemCollectionBase && ((RibbonItemCollectionBase)itemsObj).Contains(ownerRibbonItem))
							{
								// The descriptor is looked up by name on the parent, Items first
								// and LeftPaneItems as the fallback.
								itemsPropDesc = TypeDescriptor.GetProperties(parentRibbonItem).Find("Items", false);
								if (itemsPropDesc == null)
									itemsPropDesc = TypeDescriptor.GetProperties(parentRibbonItem).Find("LeftPaneItems", false);

								if (itemsPropDesc != null)
									objPdCol.Add(new ObjPd(parentRibbonItem, itemsPropDesc));
							}

							// The walk stops at the first parent whose items do not contain the
							// child or that has neither property, so only an unbroken chain is
							// notified.
							if (itemsPropDesc == null)
								break; // we should break anyway if item doesn't support collection editing

							ownerRibbonItem = parentRibbonItem;
						}

						// raise parents changes
						if (objPdCol.Count > 0)
						{
							// If any OnComponentChanging call throws, which the change service may
							// do to cancel a change, the wrapped write and every Changed event are
							// skipped; the fallback write below still runs.
							bool cancelSetItems = false;
							try
							{
								foreach (ObjPd op in objPdCol)
									cs.OnComponentChanging(op.Obj, op.Pd);
							}
							catch
							{
								cancelSetItems = true;
							}

							if (!cancelSetItems)
							{
								// Changed is raised for each ancestor after the write, in the same
								// order as Changing, with null old and new values.
								res = base.SetItems(editValue, value);
								foreach (ObjPd op in objPdCol)
									cs.OnComponentChanged(op.Obj, op.Pd, null, null);
							}
						}
					}
				}
			}

			// if res is not assigned - call SetItems on base component
			if (res == null)
				res = base.SetItems(editValue, value);

			return res;
		}

		/// <summary>
		/// Items not attached to a ribbon control, or whose control has no client designer, skip
		/// the design-surface clearing.
		/// </summary>
		protected override void DestroyInstance(object instance)
		{
			var item = instance as RibbonItem;
			if (item != null && item.RibbonControl != null)
			{
				IRibbonClientDesigner designer = item.RibbonControl.ClientDesigner;
				if (designer != null)
					item.ClearCollectionsOnDesignSurface(designer);
			}

			base.DestroyInstance(instance);
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var form = base.CreateCollectionForm();
			form.Size = _lastFormSize;
			// Keeps the dialog's font size and style but uses the family of the system dialog
			// font.
			form.Font = new Font(SystemFonts.DialogFont.Name, form.Font.Size, form.Font.Style);
			// The handler is attached after the stored size is applied, so applying it does not
			// feed back into the handler.
			form.SizeChanged += new EventHandler(Cf_SizeChanged);

			UpdateControls(form.Controls);
			return form;
		}

		private void Cf_SizeChanged(object sender, EventArgs e)
		{
			Size size = ((Form)sender).Size;
			// Empty sizes are ignored, so a collapsed size is never carried over to the next
			// dialog.
			if (size.Width > 0 && size.Height > 0)
				_lastFormSize = size;
		}

		/// <summary>
		/// Searches the dialog's controls recursively, descending only into TableLayoutPanel
		/// children, and reconfigures each PropertyGrid it finds; if there are several grids, the
		/// last one ends up in _pg.
		/// </summary>
		private void UpdateControls(Control.ControlCollection controlCollection)
		{
			foreach (Control obj in controlCollection)
			{
				if (obj is TableLayoutPanel)
				{
					UpdateControls(((TableLayoutPanel)obj).Controls);
				}
				else if (obj is PropertyGrid)
				{
					_pg = (PropertyGrid)obj;
					_pg.PropertySort = PropertySort.Categorized;
					_pg.HelpVisible = true;
					_pg.ToolbarVisible = false;
					_pg.ContextMenuStrip = CreateMenuStrip();
				}
			}
		}

		/// <summary>
		/// The menu order is Reset, separator, Categorized, Alphabetic, separator, Description; the
		/// created items go into the fields the handlers read.
		/// </summary>
		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripSeparator sep1 = new ToolStripSeparator();
			ToolStripSeparator sep2 = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();
			menu.Items.AddRange(new ToolStripItem[]
				{
					_resetMenuItem,
					sep1,
					_categorizedMenuItem,
					_alphabeticMenuItem,
					sep2,
					_descriptionMenuItem
				});
			_resetMenuItem.Text = ResetValueMenuItemText;
			_categorizedMenuItem.Text = CategorizedMenuItemText;
			_alphabeticMenuItem.Text = AlphabeticMenuItemText;
			_descriptionMenuItem.Text = DescriptionMenuItemText;
			menu.Opening += new CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
			return menu;
		}

		/// <summary>
		/// Recomputes the menu state on each opening. Reset is enabled only for a selected property
		/// row whose descriptor reports a resettable value, and the check marks mirror the grid's
		/// current sort and help panel.
		/// </summary>
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			bool canReset = false;

			// determine wether to enable the ResetValue menu item or not
			GridItem gridItem = _pg.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parent = gridItem.Parent;
				PropertyDescriptor pd = gridItem.PropertyDescriptor;
				// The owning object depends on the parent row. Under a category or array row it is
				// the grid's selected object; under an expanded property row it is that row's
				// value. Any other parent leaves Reset disabled.
				if (parent.GridItemType == GridItemType.ArrayValue || parent.GridItemType == GridItemType.Category)
				{
					canReset = pd.CanResetValue(_pg.SelectedObject);
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					canReset = pd.CanResetValue(parent.Value);
				}
			}
			_resetMenuItem.Enabled = canReset;
			// update the state of checked menu items
			_descriptionMenuItem.Checked = _pg.HelpVisible;
			_categorizedMenuItem.Checked = (_pg.PropertySort == PropertySort.Categorized);
			_alphabeticMenuItem.Checked = (_pg.PropertySort == PropertySort.Alphabetical);
		}

		/// <summary>
		/// Resets the selected property on the same target chosen in contextMenu_Opening, between
		/// OnComponentChanging and OnComponentChanged. With no change service the value is left as
		/// is, but the grid is still refreshed.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			// get the selected grid item
			GridItem gridItem = _pg.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parent = gridItem.Parent;
				PropertyDescriptor pd = gridItem.PropertyDescriptor;
				object target = null;
				// determine the item that offer the property. If it is an array, then it is the 
				// selected object. If it is an obect we need to get the value of the parent
				if (parent.GridItemType == GridItemType.ArrayValue || parent.GridItemType == GridItemType.Category)
				{
					target = _pg.SelectedObject;
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					target = parent.Value;
				}
				if (target != null)
				{
					// get available services
					IComponentChangeService chgSvc = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (chgSvc != null)
					{
						chgSvc.OnComponentChanging(target, pd);
						// reset the value
						object oldValue = pd.GetValue(target);
                        pd.ResetValue(target);
						// The value is read before and after ResetValue, so the Changed event
						// carries both.
						chgSvc.OnComponentChanged(target, pd, oldValue, pd.GetValue(target));
					}
				}
				_pg.Refresh();
			}
		}

        /// <summary>
        /// Toggles the description panel; the check mark catches up on the next menu opening.
        /// </summary>
        private void descriptionMenuItem_Click(object sender, EventArgs e)
        {
            _pg.HelpVisible = !_pg.HelpVisible;
        }

        private void categorizedMenuItem_Click(object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.Categorized;
        }

        private void alphabeticMenuItem_Click(object sender, EventArgs e)
        {
            _pg.PropertySort = PropertySort.Alphabetical;
        }


        /// <summary>
        /// Limits the dialog's item list to one selection, so the grid always edits a single item.
        /// </summary>
        protected override bool CanSelectMultipleInstances()
        {
            return false;
        }

	}
	#endregion
}

/*
 * Customizes the design-time collection editor form used by the split container's collection
 * editors. CreateCollectionForm builds the base form, resizes it and applies the dialog font.
 * UpdateControls then finds the embedded PropertyGrid by control name, hides its toolbar and
 * attaches a localized context menu offering reset, categorized or alphabetical sorting, and
 * description toggling. PrepareMenu refreshes that menu's enabled and checked states each time it
 * opens. The chosen sort order and help visibility are kept in static fields, so later editors of
 * any subclass open with the same settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using C1.Win.C1SplitContainer.Localization.Strings;

namespace C1.Win.C1SplitContainer.Design
{
	/// <summary>
	/// This class is the base class for the C1SplitContainer collection editors. It provides mechanisms
	/// to keep a unified behavior between them, and rely in the C1Localizer to localize the UI.
	/// </summary>
	public class BaseCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Static, so shared by every instance and subclass. The sort and description menu handlers
		/// write these two fields, and UpdateControls applies them to each new grid.
		/// </summary>
		private static PropertySort _lastUsedPropertySort = PropertySort.CategorizedAlphabetical;
		private static bool _lastUsedHelpVisible = true;
		/// <summary>
		/// Set each time CreateCollectionForm runs. The menu handlers use _pg without a null check;
		/// they are only wired up when UpdateControls actually found the grid.
		/// </summary>
		private CollectionForm _cf;
		private PropertyGrid _pg;
		/// <summary>
		/// The ToolStrip items belong to the ContextMenuStrip path and the MenuItem fields ending
		/// in 2 to the ContextMenu path. UpdateControls creates only one of the two sets per form.
		/// </summary>
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _categorizedMenuItem;
		private ToolStripMenuItem _alphabeticMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private ContextMenuStrip _menuStrip;
		private MenuItem _resetMenuItem2;
		private MenuItem _categorizedMenuItem2;
		private MenuItem _alphabeticMenuItem2;
		private MenuItem _descriptionMenuItem2;
		private ContextMenu _menu;

		/// <summary>
		/// Creates a new instance of <see cref="BaseCollectionEditor"/>.
		/// </summary>
		/// <param name="type"></param>
		public BaseCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Overriden implementation. The main objective of this is to change the PropertySort and HelpVisible properties
		/// and to alter the default context menu have the collection editor has.
		/// </summary>
		/// <returns></returns>
		protected override CollectionForm CreateCollectionForm()
		{
			_cf = base.CreateCollectionForm();
			_cf.Size = new Size(560, 405);
			// Set the correct font, including size & style
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			// UpdateControls must run after the base form exists, because it searches that form's
			// control tree for the grid.
			UpdateControls();
			UpdateFormCaption(_cf);
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			return _cf;
		}

		/// <summary>
		/// Runs when the form is hidden. It disposes whichever context menu was created and clears
		/// its field.
		/// </summary>
		private void FormVisibleChanged(object sender, EventArgs e)
		{
			// Only the hide transition does work. Both fields are checked because only one of them
			// is ever assigned.
			if (!(sender as Form).Visible)
			{
				if (_menuStrip != null)
				{
					_menuStrip.Dispose();
					_menuStrip = null;
				}
				if (_menu != null)
				{
					_menu.Dispose();
					_menu = null;
				}
			}
		}

		// Helper that is used as an acessor method of the PropertyGrid instance that gets instantiated in the collection editor. 
		private void UpdateControls()
		{
			// Reset first, so a failed search leaves no grid from an earlier form. The search goes
			// only one level inside the top-level TableLayoutPanel named
			// overArchingTableLayoutPanel, looking for a child named propertyBrowser. If either
			// name is missing, no menu is attached and the grid keeps its own defaults.
			_pg = null;

			foreach (Control c in _cf.Controls)
			{
				TableLayoutPanel tlp = c as TableLayoutPanel;
				if (tlp != null && tlp.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control c2 in tlp.Controls)
					{
						if (c2.Name == "propertyBrowser")
						{
							_pg = (PropertyGrid)c2;
							break;
						}
					}
					// Stops after the first matching panel, whether or not the grid was inside it.
					break;
				}
			}
			if (_pg != null)
			{
				// A major version below 6 gets a ContextMenuStrip; 6 and above get a ContextMenu.
				// PrepareMenu's vistaMode flag selects the matching item set.
				if (Environment.OSVersion.Version.Major < 6)
				{
					_menuStrip = CreateMenuStrip();
					_pg.ContextMenuStrip = _menuStrip;
				}
				else
				{
					_menu = CreateMenu();
					_pg.ContextMenu = _menu;
				}
				// Restores the last choices made in any editor. The toolbar is hidden, and the
				// context menu supplies the sort and help toggles instead.
				_pg.PropertySort = _lastUsedPropertySort;
				_pg.HelpVisible = _lastUsedHelpVisible;
				_pg.ToolbarVisible = false;
			}
		}

		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip cmnu = new ContextMenuStrip();
			ToolStripSeparator tssep1 = new ToolStripSeparator();
			ToolStripSeparator tssep2 = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();

			// Item order is Reset, separator, Categorized, Alphabetic, separator, Description.
			// Captions come from DesignStrings.
			cmnu.Items.AddRange(new ToolStripItem[] { _resetMenuItem, tssep1, _categorizedMenuItem, _alphabeticMenuItem, tssep2, _descriptionMenuItem });
			_resetMenuItem.Text = DesignStrings.Reset;
			_categorizedMenuItem.Text = DesignStrings.Categorized;
			_alphabeticMenuItem.Text = DesignStrings.Alphabetic;
			_descriptionMenuItem.Text = DesignStrings.Description;

			// Opening refreshes item state before each display. Both menu types share the same
			// click handlers.
			cmnu.Opening += new CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
			return cmnu;
		}

		private ContextMenu CreateMenu()
		{
			ContextMenu cmnu = new ContextMenu();
			MenuItem tssep1 = new MenuItem();
			MenuItem tssep2 = new MenuItem();
			_resetMenuItem2 = new MenuItem();
			_descriptionMenuItem2 = new MenuItem();
			_categorizedMenuItem2 = new MenuItem();
			_alphabeticMenuItem2 = new MenuItem();

			// In WinForms menus, a MenuItem whose text is a single hyphen is drawn as a separator.
			tssep1.Text = "-";
			tssep2.Text = "-";
			cmnu.MenuItems.AddRange(new MenuItem[] { _resetMenuItem2, tssep1, _categorizedMenuItem2, _alphabeticMenuItem2, tssep2, _descriptionMenuItem2 });
			_resetMenuItem2.Text = DesignStrings.Reset;
			_categorizedMenuItem2.Text = DesignStrings.Categorized;
			_alphabeticMenuItem2.Text = DesignStrings.Alphabetic;
			_descriptionMenuItem2.Text = DesignStrings.Description;

			// Popup serves the role that Opening serves for the strip menu.
			cmnu.Popup += new EventHandler(contextMenu2_Popup);
			_resetMenuItem2.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem2.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem2.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem2.Click += new EventHandler(descriptionMenuItem_Click);
			return cmnu;
		}

		private void PrepareMenu(bool vistaMode)
		{
			// Reset is enabled only when a property row is selected. A top-level property, whose
			// parent is the root or a category, is checked against the grid's SelectedObject. A
			// nested property, whose parent row is itself a property, is checked against that
			// parent's value.
			bool enableReset = false;
			GridItem selected = _pg.SelectedGridItem;
			if (selected != null && selected.GridItemType == GridItemType.Property)
			{
				GridItem parent = selected.Parent;
				PropertyDescriptor prop = selected.PropertyDescriptor;
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					enableReset = prop.CanResetValue(_pg.SelectedObject);
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					enableReset = prop.CanResetValue(parent.Value);
				}
			}
			// Only the item set created for this form is touched; the other set's fields are null.
			if (!vistaMode)
			{
				_resetMenuItem.Enabled = enableReset;
				// The check marks mirror the grid's state, so any sort other than these two leaves
				// both items unchecked.
				_categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				_alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				_descriptionMenuItem.Checked = _pg.HelpVisible;
			}
			else
			{
				_resetMenuItem2.Enabled = enableReset;
				_categorizedMenuItem2.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				_alphabeticMenuItem2.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				_descriptionMenuItem2.Checked = _pg.HelpVisible;
			}
		}

		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			PrepareMenu(false);
		}

		private void contextMenu2_Popup(object sender, EventArgs e)
		{
			PrepareMenu(true);
		}

		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			// Chooses the reset target the same way PrepareMenu does: the selected object for a
			// top-level property, or the parent row's value for a nested one.
			GridItem selected = _pg.SelectedGridItem;
			if (selected != null && selected.GridItemType == GridItemType.Property)
			{
				GridItem parent = selected.Parent;
				PropertyDescriptor prop = selected.PropertyDescriptor;
				object root = _pg.SelectedObject;
				PropertyDescriptor parentProp = null;
				object target = null;
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					target = root;
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					parentProp = parent.PropertyDescriptor;
					target = parent.Value;
				}
				// The change is reported through IComponentChangeService. Without that service the
				// reset is skipped, but the grid is still refreshed.
				if (target != null)
				{
					IComponentChangeService svc = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (svc != null)
					{
						// For a nested property, the change is reported against the root object
						// and the parent property, with null old and new values.
						if (parentProp != null)
						{
							svc.OnComponentChanging(root, parentProp);
							prop.ResetValue(target);
							svc.OnComponentChanged(root, parentProp, null, null);
						}
						else
						{
							// For a top-level property, the value is read before and after
							// ResetValue, and both values are passed with the change notification.
							svc.OnComponentChanging(target, prop);
							object oldVal = prop.GetValue(target);
							prop.ResetValue(target);
							svc.OnComponentChanged(target, prop, oldVal, prop.GetValue(target));
						}
					}
				}
				_pg.Refresh();
			}
		}

		private void categorizedMenuItem_Click(object sender, EventArgs e)
		{
			// Each sort or help choice is also saved to the static fields, so the next editor form
			// opens with it.
			_pg.PropertySort = PropertySort.CategorizedAlphabetical;
			_lastUsedPropertySort = _pg.PropertySort;
		}

		private void alphabeticMenuItem_Click(object sender, EventArgs e)
		{
			_pg.PropertySort = PropertySort.Alphabetical;
			_lastUsedPropertySort = _pg.PropertySort;
		}

		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			_pg.HelpVisible = !_pg.HelpVisible;
			_lastUsedHelpVisible = _pg.HelpVisible;
		}

		/// <summary>
		/// Overriden implementation. The main objective of this is to not allow multiple selection.
		/// </summary>
		/// <returns></returns>
		protected override bool CanSelectMultipleInstances()
		{
			// Returning false keeps the editor's item list single-select.
			return false;
		}

		/// <summary>
		/// Update the caption of the CollectionEditor.
		/// </summary>
		/// <param name="cf"></param>
		protected virtual void UpdateFormCaption(Form cf)
		{
			// The caption keeps the base text unless both the edited instance and its property
			// descriptor are known.
			if (Context != null)
			{
				object instance = Context.Instance;
				PropertyDescriptor prop = Context.PropertyDescriptor;
				if (instance != null && prop != null)
				{
					string compName = instance.GetType().ToString();
					// Keeps the text after the last dot. For Ns.C1SplitContainer, the index is 2
					// and the result is C1SplitContainer. A name with no dot gives -1 + 1 = 0 and
					// stays whole.
					compName = compName.Substring(compName.LastIndexOf('.') + 1);
					cf.Text = string.Format(DesignStrings.CollectionEditorTitle, compName, prop.Name);
				}
			}
		}

		/// <summary>
		/// Overriden implementation. The main objective of this is change the signature of the items
		/// in the CollecitonEditor list.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				// Get the type
				string type = value.GetType().ToString();
				// Drops the namespace plus two more characters. For Ns.C1SplitterPanel,
				// LastIndexOf returns 2, so Substring starts at 5 and yields SplitterPanel.
				type = type.Substring(type.LastIndexOf('.') + 3);
				// Look for a name property
				PropertyDescriptor propName = TypeDescriptor.GetProperties(value).Find("Name", false);
				// The lookup is case-sensitive. When Name is null or empty, only the shortened
				// type name is shown; otherwise the result looks like SplitterPanel [panel1].
				if (propName != null)
				{
					string name = (string)propName.GetValue(value);
					if (!string.IsNullOrEmpty(name))
					{
						type = string.Format("{0} [{1}]", type, name);
					}
				}
				return type;
			}
			// A null item falls through to the base display text.
			return base.GetDisplayText(value);
		}
	}
}

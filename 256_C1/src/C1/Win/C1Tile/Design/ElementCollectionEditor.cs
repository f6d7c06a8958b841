/*
 * Customizes the design-time collection editor dialog for groups, elements and slides.
 * BaseCollectionEditor resizes the dialog, hides the property grid toolbar and replaces it with a
 * context menu (reset, categorized, alphabetic, description), and can add a Duplicate button that
 * clones the selected item. It finds the dialog's controls by name when the form is created.
 * Control references live in instance fields that EditValue saves and restores around each call.
 * The element and slide editors clone every item the first time items are read, restore those
 * clones if the edit is canceled, and dispose unused clones once EditValue returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Windows.Forms.Design;

namespace C1.Win.C1Tile.Design
{
	/// <summary>
	/// Subclasses choose the item types, and whether items can be duplicated through
	/// SupportsItemDuplication. The caption, list text and form layout are shared by all of them.
	/// </summary>
	internal class BaseCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Localized menu captions, read once in the static constructor and applied each time
		/// CreateMenuStrip builds a menu.
		/// </summary>
		private static readonly string CategorizedMenuItemText;
		private static readonly string AlphabeticMenuItemText;
		private static readonly string ResetValueMenuItemText;
		private static readonly string DescriptionMenuItemText;

		/// <summary>
		/// These fields point at controls of the dialog currently being built or shown.
		/// CreateCollectionForm and CreateMenuStrip overwrite them, so EditValue keeps a copy and
		/// puts it back afterwards.
		/// </summary>
		private CollectionForm _cf;
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _categorizedMenuItem;
		private ToolStripMenuItem _alphabeticMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private ContextMenuStrip _menuStrip;
		private PropertyGrid _pg;
		private Button _duplicateButton;
		private ListBox _listBox;
		/// <summary>
		/// Non-null only while DuplicateButtonClick invokes the form's add method. CreateInstance
		/// checks it to return a clone instead of a new item.
		/// </summary>
		private ICloneable _itemToClone;
		/// <summary>
		/// Stays null if no manifest resource name matches the suffix, and the Duplicate button
		/// then shows no image.
		/// </summary>
		private static Image _duplicateButtonImage;
		/// <summary>
		/// Static, so the sort order and description-pane choice the user last picked carry over to
		/// every later dialog in the process.
		/// </summary>
		private static PropertySort _lastUsedPropertySort = PropertySort.CategorizedAlphabetical;
		private static bool _lastUsedHelpVisible = true;


		/// <summary>
		/// Loads the menu captions and searches the assembly's manifest resources for the Duplicate
		/// button image.
		/// </summary>
		static BaseCollectionEditor()
		{
			CategorizedMenuItemText = C1.Win.C1Tile.Localization.DesignStrings.Categorized;
			AlphabeticMenuItemText = C1.Win.C1Tile.Localization.DesignStrings.Alphabetic;
			ResetValueMenuItemText = C1.Win.C1Tile.Localization.DesignStrings.Reset;
			DescriptionMenuItemText = C1.Win.C1Tile.Localization.DesignStrings.Description;
			Assembly assembly = Assembly.GetExecutingAssembly();
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
				// Only the first resource whose name ends with this suffix is loaded, and the loop
				// stops there.
				if (resourceName.EndsWith(".DuplicateButtonImage.png"))
				{
					_duplicateButtonImage = new Bitmap(assembly.GetManifestResourceStream(resourceName));
					break;
				}
			}
		}

		public BaseCollectionEditor(Type type)
			: base(type)
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// As this object ("this") is a singleton, its members are shared by all collection editors,
			// that may be nested. In order to make nested collection editors work correctly,
			// we need to store local values and restore them the members after the action finishes.

			CollectionForm prevCollectionForm = _cf;
			ToolStripMenuItem prevResetMenuItem = _resetMenuItem;
			ToolStripMenuItem prevCategorizedMenuItem = _categorizedMenuItem;
			ToolStripMenuItem prevAlphabeticMenuItem = _alphabeticMenuItem;
			ToolStripMenuItem prevDescriptionMenuItem = _descriptionMenuItem;
			ContextMenuStrip prevMenuStrip = _menuStrip;
			PropertyGrid prevPropertyGrid = _pg;
			Button prevDuplicateButton = _duplicateButton;
			ListBox prevListBox = _listBox;

			// Shows the dialog, which may call CreateCollectionForm and the menu code and
			// overwrite the fields above. The restore that follows lets an outer editor keep
			// working after an inner one closes.
			object r = base.EditValue(context, provider, value);

			_cf = prevCollectionForm;
			_resetMenuItem = prevResetMenuItem;
			_categorizedMenuItem = prevCategorizedMenuItem;
			_alphabeticMenuItem = prevAlphabeticMenuItem;
			_descriptionMenuItem = prevDescriptionMenuItem;
			_menuStrip = prevMenuStrip;
			_pg = prevPropertyGrid;
			_duplicateButton = prevDuplicateButton;
			_listBox = prevListBox;

			return r;
		}

		/// <summary>
		/// Runs UpdateControls only after _cf is assigned, because UpdateControls searches
		/// _cf.Controls. The caption is set from the current Context.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			_cf = base.CreateCollectionForm();
			_cf.Size = new Size(560, 405);
			// Keeps the form's font size and style but switches to the family of the system dialog
			// font.
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			UpdateControls();
			UpdateFormCaption(_cf);
			// Lets the context menu be disposed once the dialog is hidden.
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			return _cf;
		}

		/// <summary>
		/// Disposes the grid's context menu only on the hide transition. The menu item fields keep
		/// their references until CreateMenuStrip replaces them.
		/// </summary>
		private void FormVisibleChanged(object sender, EventArgs e)
		{
			if (!((Form)sender).Visible)
			{
				if (_menuStrip != null)
				{
					_menuStrip.Dispose();
					_menuStrip = null;
				}
			}
		}

		/// <summary>
		/// Creates the optional Duplicate button, finds the built-in buttons, list box, property
		/// grid and add/remove panel by their control names, then wires the menu, tooltips and
		/// button layout. Any control whose name is not found stays null, and the steps that depend
		/// on it are skipped.
		/// </summary>
		private void UpdateControls()
		{
			// Additional "Duplicate" button

			Button newButton = null;

			// Only subclasses whose SupportsItemDuplication returns true get the extra button.
			if (SupportsItemDuplication())
			{
				newButton = new Button();
				_duplicateButton = newButton;
				newButton.Image = _duplicateButtonImage;
				// Stays disabled until ListBox_SelectedIndexChanged sees a selected row.
				newButton.Enabled = false;
				newButton.Size = new Size(24, 23);
				newButton.Margin = new Padding(3, 6, 0, 0);
				newButton.Name = "duplicateButton";
				newButton.TabIndex = 5;
				newButton.Click += new EventHandler(DuplicateButtonClick);
			}

			// Ugly way to get access to some hidden/private properties and members of CollectionForm and PropertyGrid
			Button upButton = null;
			Button downButton = null;
			TableLayoutPanel addRemoveTableLayoutPanel = null;
			_pg = null;
			_listBox = null;
			// Only the first TableLayoutPanel with the expected name is searched. Its children are
			// matched by Name, and later children with the same name overwrite earlier matches.
			foreach (Control control in _cf.Controls)
			{
				TableLayoutPanel tableLayoutPanel = control as TableLayoutPanel;
				if (tableLayoutPanel != null && tableLayoutPanel.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control innerControl in tableLayoutPanel.Controls)
					{
						if (innerControl.Name == "upButton")
						{
							upButton = (Button)innerControl;
						}
						else if (innerControl.Name == "downButton")
						{
							downButton = (Button)innerControl;
						}
						else if (innerControl.Name == "propertyBrowser")
						{
							_pg = (PropertyGrid)innerControl;
						}
						else if (innerControl.Name == "listbox")
						{
							_listBox = (ListBox)innerControl;
						}
						else if (innerControl.Name == "addRemoveTableLayoutPanel")
						{
							addRemoveTableLayoutPanel = (TableLayoutPanel)innerControl;
						}
					}
					// The button goes into cell column 1, row 3 of that panel only when it was
					// created.
					if (newButton == null)
					{
						break;
					}
					tableLayoutPanel.Controls.Add(newButton, 1, 3);
					break;
				}
			}

			ToolTip toolTip = null;

			if (_pg != null)
			{
				// Prepare PropertyGrid context menu

				_menuStrip = CreateMenuStrip();
				_pg.ContextMenuStrip = _menuStrip;

				// Applies the static last-used settings so the grid opens the way the user left
				// it.
				_pg.PropertySort = _lastUsedPropertySort;
				_pg.HelpVisible = _lastUsedHelpVisible;

				// Turn off the toolbar of the PropertyGrid

				_pg.ToolbarVisible = false;

				// Get the PropertyGrid's tooltip (there is no public API to do that, so we have to use reflection)

				FieldInfo toolStripInfo = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
				// Each lookup can fail. If the field, the toolstrip or the property is missing,
				// toolTip stays null and no tooltips are assigned below.
				if (toolStripInfo != null)
				{
					ToolStrip toolStrip = (ToolStrip)toolStripInfo.GetValue(_pg);
					if (toolStrip != null)
					{
						PropertyInfo toolTipInfo = toolStrip.GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
						if (toolTipInfo != null)
						{
							toolTip = (ToolTip)toolTipInfo.GetValue(toolStrip, null);
						}
					}
				}
			}

			if (toolTip != null)
			{
				// Set tooltips to the movement buttons

				if (upButton != null)
				{
					toolTip.SetToolTip(upButton, C1.Win.C1Tile.Localization.DesignStrings.MoveItemUp);
				}

				if (downButton != null)
				{
					toolTip.SetToolTip(downButton, C1.Win.C1Tile.Localization.DesignStrings.MoveItemDown);
				}

				// Set a tooltip to the duplication button

				if (newButton != null)
				{
					toolTip.SetToolTip(newButton, C1.Win.C1Tile.Localization.DesignStrings.DuplicateItem);
				}
			}

			// Set the location and the size of the 'Duplicate' button

			if (newButton != null)
			{
				// Sizes the button from the add/remove panel's top margin. For example, a margin
				// of 3 gives Padding(3, 6, 0, 0) and a height of the panel height minus 6, with
				// the width copied from the Up button.
				if (addRemoveTableLayoutPanel != null)
				{
					int tableMargin = addRemoveTableLayoutPanel.Margin.Top;

					newButton.Margin = new Padding(tableMargin, tableMargin + tableMargin, 0, 0);

					if (upButton != null)
					{
						newButton.Size = new Size(upButton.Width, addRemoveTableLayoutPanel.Height - tableMargin - tableMargin);
					}
				}

				if (_listBox != null)
				{
					// Subscribed only when the button exists, so the handler below always has a
					// non-null _duplicateButton.
					_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
				}
			}
		}

		private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index -1 means no selection, which disables duplication.
			_duplicateButton.Enabled = (_listBox.SelectedIndex >= 0);
		}

		/// <summary>
		/// Reads the selected row's wrapped value and calls the form's non-public add method. While
		/// that call runs, _itemToClone makes CreateInstance return a clone of the selected item.
		/// </summary>
		private void DuplicateButtonClick(object sender, EventArgs e)
		{
			// We need to know what item we are editing
			// Therefore we have to call reflection stuff

			int selectedIndex = _listBox != null ? _listBox.SelectedIndex : -1;
			// Does nothing when nothing is selected or the form is already disposed.
			if (selectedIndex >= 0 && !_cf.IsDisposed)
			{
				object selectedItem = _listBox.Items[selectedIndex];
				// List rows are wrapper objects. The edited item is read from their public Value
				// property, and nothing happens if there is none.
				PropertyInfo listBoxValuePropInfo = selectedItem.GetType().GetProperty("Value");
				if (listBoxValuePropInfo != null)
				{
					object value = listBoxValuePropInfo.GetValue(selectedItem, null);
					MethodInfo createInstanceMethodInfo = _cf.GetType().GetMethod("CreateAndAddInstance", BindingFlags.Instance | BindingFlags.NonPublic);
					// Only ICloneable items can be duplicated. Other items leave the button
					// without effect.
					if (value is ICloneable && createInstanceMethodInfo != null)
					{
						_itemToClone = (ICloneable)value;
						// The type argument passed here is not used by CreateInstance while
						// _itemToClone is set.
						createInstanceMethodInfo.Invoke(_cf, new object[] { typeof(string) });
						// Cleared right after the call so the normal Add button creates fresh
						// instances again.
						_itemToClone = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns a clone of _itemToClone during a duplicate operation and otherwise creates a new
		/// item of the requested type.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			if (_itemToClone != null)
			{
				return _itemToClone.Clone();
			}
			return base.CreateInstance(itemType);
		}

		/// <summary>
		/// A null instance yields null rather than an empty list. Otherwise the list holds exactly
		/// the one instance.
		/// </summary>
		protected override IList GetObjectsFromInstance(object instance)
		{
			ArrayList r = null;
			if (instance != null)
			{
				r = new ArrayList();
				r.Add(instance);
			}
			return r;
		}

		/// <summary>
		/// Builds the menu in this order: Reset, separator, Categorized, Alphabetic, separator,
		/// Description. The item fields are stored so PrepareMenu and the click handlers can reach
		/// them.
		/// </summary>
		private ContextMenuStrip CreateMenuStrip()
		{
			// Create a menu
			
			ContextMenuStrip cms = new ContextMenuStrip();
			ToolStripSeparator stripSeparator1 = new ToolStripSeparator();
			ToolStripSeparator stripSeparator2 = new ToolStripSeparator();

			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();

			cms.Items.AddRange(new ToolStripItem[] { _resetMenuItem, stripSeparator1, _categorizedMenuItem, _alphabeticMenuItem, stripSeparator2, _descriptionMenuItem });

			_resetMenuItem.Text = ResetValueMenuItemText;
			_categorizedMenuItem.Text = CategorizedMenuItemText;
			_alphabeticMenuItem.Text = AlphabeticMenuItemText;
			_descriptionMenuItem.Text = DescriptionMenuItemText;

			// The menu state is recomputed on every opening, because the grid selection and
			// settings change in between.
			cms.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);

			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

			return cms;
		}
		/// <summary>
		/// Reset is enabled only for a selected property row whose descriptor can reset it. A
		/// top-level or categorized property is checked against the grid's SelectedObject. A nested
		/// sub-property is checked against its parent row's value. Any other parent kind leaves
		/// Reset disabled.
		/// </summary>
		private void PrepareMenu()
		{
			bool enableResetMenuItem = false;


			GridItem gi = _pg.SelectedGridItem;

			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem pi = gi.Parent;

				PropertyDescriptor pd = gi.PropertyDescriptor;
				if (pi.GridItemType == GridItemType.Root || pi.GridItemType == GridItemType.Category)
				{
					enableResetMenuItem = pd.CanResetValue(_pg.SelectedObject);
				}
				else if (pi.GridItemType == GridItemType.Property)
				{
					enableResetMenuItem = pd.CanResetValue(pi.Value);
				}
			}


			_resetMenuItem.Enabled = enableResetMenuItem;
			// The check marks mirror the grid's current sort order and description-pane
			// visibility.
			_categorizedMenuItem.Checked = (_pg.PropertySort == PropertySort.CategorizedAlphabetical);
			_alphabeticMenuItem.Checked = (_pg.PropertySort == PropertySort.Alphabetical);
			_descriptionMenuItem.Checked = _pg.HelpVisible;
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu();
		}

		/// <summary>
		/// Resets the selected property and announces the change through IComponentChangeService so
		/// the designer records it. Without that service, no reset happens, but the grid is still
		/// refreshed.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem gi = _pg.SelectedGridItem;

			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem pi = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;

				object rootObject = _pg.SelectedObject;
				PropertyDescriptor rootPd = null;
				object valueToReset = null;


				if (pi.GridItemType == GridItemType.Root || pi.GridItemType == GridItemType.Category)
				{
					valueToReset = rootObject;
				}
				else if (pi.GridItemType == GridItemType.Property)
				{
					// For a sub-property, the value being reset is the parent row's value, and the
					// change is reported against the root object under the parent's descriptor.
					rootPd = pi.PropertyDescriptor;
					valueToReset = pi.Value;
				}

				if (valueToReset != null)
				{
					IComponentChangeService ccs = (GetService(typeof(IComponentChangeService)) as IComponentChangeService);
					if (ccs != null)
					{

						// The nested case reports null old and new values. The top-level case
						// captures the value before and after the reset and reports both.
						if (rootPd != null)
						{
							ccs.OnComponentChanging(rootObject, rootPd);
							pd.ResetValue(valueToReset);
							ccs.OnComponentChanged(rootObject, rootPd, null, null);
						}
						else
						{
							ccs.OnComponentChanging(valueToReset, pd);
							object valueBeforeReset = pd.GetValue(valueToReset);
							pd.ResetValue(valueToReset);
							ccs.OnComponentChanged(valueToReset, pd, valueBeforeReset, pd.GetValue(valueToReset));
						}
					}
				}

				// Refreshes even when nothing was reset, so the grid redraws its current values.
				_pg.Refresh();
			}
		}

		private void categorizedMenuItem_Click(object sender, EventArgs e)
		{
			// The chosen order is also stored in the static field so later dialogs reuse it.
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
			// Toggles the description pane and remembers the new state for later dialogs.
			_pg.HelpVisible = !_pg.HelpVisible;
			_lastUsedHelpVisible = _pg.HelpVisible;
		}

		protected override bool CanSelectMultipleInstances()
		{
			// Restricts the dialog's list to selecting one item at a time.
			return false;
		}

		/// <summary>
		/// Builds the caption from the short type name of the edited instance and the property
		/// name. For example, an instance of type "C1.Win.C1Tile.Group" gives "Group". The caption
		/// is left unchanged when the context, instance or descriptor is null.
		/// </summary>
		protected virtual void UpdateFormCaption(Form cf)
		{
			if (Context != null)
			{
				object editedInstance = Context.Instance;
				PropertyDescriptor propertyDescriptor = Context.PropertyDescriptor;
				if (editedInstance != null && propertyDescriptor != null)
				{
					string typeName = editedInstance.GetType().ToString();
					typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
					cf.Text = string.Format(C1.Win.C1Tile.Localization.DesignStrings.CollectionEditor, typeName, propertyDescriptor.Name);
				}
			}
		}

		/// <summary>
		/// Shows the short type name, followed by the value of a Name property in brackets when
		/// that property exists and is not empty. For example, type "A.B.Foo" with Name "foo1"
		/// gives "Foo [foo1]".
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string r = value.GetType().ToString();
				r = r.Substring(r.LastIndexOf('.') + 1);

				PropertyDescriptor nameProp = TypeDescriptor.GetProperties(value).Find("Name", false);
				if (nameProp != null)
				{
					string name = (string)nameProp.GetValue(value);
					if (!string.IsNullOrEmpty(name))
					{
						r = string.Format("{0} [{1}]", r, name);
					}
				}

				return r;
			}
			return base.GetDisplayText(value);
		}

		protected virtual bool SupportsItemDuplication()
		{
			return false;
		}

		/// <summary>
		/// Returns the run of digits at the end of s, or an empty string for null input or no
		/// trailing digit. For example, "group12" goes from i=7 to i=5 with j=2, giving
		/// Substring(5, 2) = "12". Under a UI culture whose name starts with "ja", the digits come
		/// back in fullwidth form.
		/// </summary>
		protected static string ExtractNumber(string s)
		{
			if (s != null)
			{
				int i = s.Length;
				int j = 0;
				while (i > 0)
				{
					char c = s[i - 1];
					if (c < '0' || c > '9')
					{
						break;
					}
					i--;
					j++;
				}
				if (j > 0)
				{
					s = s.Substring(i, j);
					if (C1.Win.C1Tile.Localization.DesignStrings.UICulture.Name.StartsWith("ja"))
					{
						s = ToFullwidthDigits(s);
					}
					return s;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Adds 0xFEE0 to each character, which maps the ASCII digits U+0030 to U+0039 onto the
		/// fullwidth digits U+FF10 to U+FF19. It is called only with digit-only strings from
		/// ExtractNumber.
		/// </summary>
		private static string ToFullwidthDigits(string s)
		{
			char[] chars = s.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char)(chars[i] + 0xfee0);
			}
			return new string(chars);
		}
	}

	/// <summary>
	/// Edits Group collections. Every group is marked IndexLocked while the dialog reads and writes
	/// items, and the returned collection's groups are unlocked once EditValue finishes.
	/// </summary>
	internal class GroupCollectionEditor : BaseCollectionEditor
	{
		public GroupCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Group) };
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object r = base.EditValue(context, provider, value);

			// Unlocking runs only when the result is a GroupCollection, so groups in any other
			// result stay locked.
			GroupCollection coll = r as GroupCollection;
			if (coll != null)
			{
				foreach (Group el in coll)
				{
					el.IndexLocked = false;
				}
			}

			return r;
		}

		protected override object[] GetItems(object editValue)
		{
			GroupCollection coll = editValue as GroupCollection;
			if (coll != null)
			{
				foreach (Group el in coll)
				{
					el.IndexLocked = true;
				}
			}
			return base.GetItems(editValue);
		}

		/// <summary>
		/// Every item passed in must be a Group, because each one is cast before it is locked.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			foreach (object el in value)
			{
				((Group)el).IndexLocked = true;
			}
			return base.SetItems(editValue, value);
		}

		/// <summary>
		/// Fills in the text of a new group from the trailing number of its Name. For example, a
		/// name ending in "3" fills the GroupX format with "3". A name with no trailing digits gets
		/// the NewGroup text.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			Group r = (Group)base.CreateInstance(itemType);

			if (r != null)
			{
				string name = ExtractNumber(r.Name);
				if (name.Length > 0)
				{
					r.Text = string.Format(C1.Win.C1Tile.Localization.DesignStrings.GroupX, name);
				}
				else
				{
					r.Text = C1.Win.C1Tile.Localization.DesignStrings.NewGroup;
				}
			}

			return r;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Group gr = (Group)value;
				// Each row shows as "Name [Text]" for the group.
				return string.Format("{0} [{1}]", gr.Name, gr.Text);
			}
			return base.GetDisplayText(value);
		}
	}

	/// <summary>
	/// Edits element collections with full cancel support. The first GetItems call snapshots clones
	/// of the items. On cancel, SetItems writes the clones back. At the end of EditValue, any
	/// snapshot left over is disposed.
	/// </summary>
	internal class ElementCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Set by CancelChanges, read by GetItems and SetItems, and cleared at the end of every
		/// EditValue.
		/// </summary>
		bool _canceled;
		/// <summary>
		/// Holds, per collection, clones of the items as they were when the dialog first read them.
		/// </summary>
		Dictionary<ElementCollection, object[]> _prevItems = new Dictionary<ElementCollection, object[]>();

		public ElementCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(TextElement), typeof(ImageElement), typeof(PanelElement) };
		}

		/// <summary>
		/// Only BaseElement instances are disposed. Other objects are ignored and the base behavior
		/// is not called.
		/// </summary>
		protected override void DestroyInstance(object instance)
		{
			BaseElement el = instance as BaseElement;
			if (el != null)
			{
				el.Dispose();
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object r = base.EditValue(context, provider, value);

			// Runs only when _canceled is false and the context is a grid row. The owner grid is
			// read through the row's OwnerGrid property, and its non-public OnPropertyValueChanged
			// is called with a null old value. If either lookup fails, nothing is called.
			if (!_canceled && context is GridItem)
			{
				// Updates the property value in the PropertyGrid when it is canceled from the editor form by 'Escape' key or Cancel button
				// (it will make the property value in the PropertyGrid not bolded if it was the same before it was edited and then canceled)

				PropertyDescriptor pdOwnerGrid = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
				if (pdOwnerGrid != null)
				{
					PropertyGrid pg = pdOwnerGrid.GetValue(context) as PropertyGrid;
					if (pg != null)
					{
						PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);
						MethodInfo mi = pg.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
						if (mi != null)
						{
							mi.Invoke(pg, new object[] { e });
						}
					}
				}
			}

			// Resets the flag so the next EditValue starts uncanceled.
			_canceled = false;

			// After OK, the snapshot is still stored and its clones are disposed here. After a
			// cancel, SetItems has already removed the entry and made the clones live items, so
			// this loop does not run.
			ElementCollection elements = value as ElementCollection;
			object[] prevValue;
			if (elements != null && _prevItems.TryGetValue(elements, out prevValue))
			{
				for (int i = 0; i < prevValue.Length; i++)
				{
					DestroyInstance(prevValue[i]);
				}
				_prevItems.Remove(elements);
			}

			return r;
		}

		protected override object[] GetItems(object editValue)
		{
			object[] r;

			ElementCollection elements = editValue as ElementCollection;
			if (elements == null)
			{
				r = base.GetItems(editValue);
			}
			else
			{
				// The returned array holds the live elements, copied by index.
				r = new object[elements.Count];
				for (int i = 0; i < elements.Count; i++)
				{
					r[i] = elements[i];
				}

				object[] prevValue;
				// A snapshot is taken only once per collection, and not while canceling. Every
				// element must implement ICloneable.
				if (!_canceled && !_prevItems.TryGetValue(elements, out prevValue))
				{
					prevValue = new object[r.Length];
					for (int i = 0; i < r.Length; i++)
					{
						prevValue[i] = ((ICloneable)r[i]).Clone();
					}
					_prevItems[elements] = prevValue;
				}
			}

			return r;
		}

		protected override void CancelChanges()
		{
			// Set before the base call, so any GetItems or SetItems reached from inside it sees
			// the canceled state.
			_canceled = true;
			base.CancelChanges();
		}

		protected override object SetItems(object editValue, object[] value)
		{
			object r = null;

			// On cancel, the collection is cleared, the snapshot entry is removed, and the stored
			// clones replace the edited items.
			if (_canceled)
			{
				ElementCollection elements = editValue as ElementCollection;
				object[] prevValue;
				if (elements != null && _prevItems.TryGetValue(elements, out prevValue))
				{
					elements.Clear(true);
					_prevItems.Remove(elements);
					value = prevValue;
				}
			}

			// The change service is fetched only when the tile control's site is in design mode.
			// If OnComponentChanging throws, the error is shown through IUIService and r stays
			// null, so the fallback below stores the items without notification.
			if (Context != null)
			{
				Template template = Context.Instance as Template;
				if (template != null && template.IsDefault)
				{
					// Try to set value as "Default Template" to avoid bugs,
					// that could occur in C1TileControl.ValidateContent(),
					// where C1TileControl.DefaultTemplate is checked on "to be or null",
					// and undo/redo system wants the property to be undoable

					C1TileControl tc = template.TileControl;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(tc).Find("DefaultTemplate", false);
					IComponentChangeService changeService = null;
					ISite site = tc.Site;
					if (site != null && site.DesignMode)
					{
						changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
					}
					if (pd != null && changeService != null)
					{
						bool error = false;
						try
						{
							changeService.OnComponentChanging(tc, pd);
						}
						catch (Exception error2) // not CheckoutException
						{
							error = true;
							IUIService uiService = (IUIService)site.GetService(typeof(IUIService));
							if (uiService != null)
							{
								uiService.ShowError(error2);
							}
						}
						if (!error)
						{
							r = base.SetItems(editValue, value);
							changeService.OnComponentChanged(tc, pd, null, null);
						}
					}
				}
			}

			// Also covers every case outside a default Template, and a base.SetItems call above
			// that returned null.
			if (r == null)
			{
				r = base.SetItems(editValue, value);
			}

			return r;
		}

		protected override string GetDisplayText(object value)
		{
			// Shows the short type name, followed by the element's Description in brackets when it
			// is not empty.
			BaseElement el = value as BaseElement;
			if (el != null)
			{
				string r = el.GetType().ToString();
				r = r.Substring(r.LastIndexOf('.') + 1);
				if (!string.IsNullOrEmpty(el.Description))
				{
					r = string.Format("{0} [{1}]", r, el.Description);
				}
				return r;
			}
			return base.GetDisplayText(value);
		}

		protected override bool SupportsItemDuplication()
		{
			// Turns on the Duplicate button for element collections.
			return true;
		}
	}

	/// <summary>
	/// Works like the element editor for Slide collections. Slides are snapshotted on the first
	/// read, restored on cancel, and leftover snapshots are disposed when EditValue ends.
	/// </summary>
	internal class SlideCollectionEditor : BaseCollectionEditor
	{
		bool _canceled;
		Dictionary<SlideCollection, object[]> _prevItems = new Dictionary<SlideCollection, object[]>();

		public SlideCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(Slide) };
		}

		/// <summary>
		/// Only Slide instances are disposed. Other objects are ignored.
		/// </summary>
		protected override void DestroyInstance(object instance)
		{
			Slide sl = instance as Slide;
			if (sl != null)
			{
				sl.Dispose();
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object r = base.EditValue(context, provider, value);

			// Calls the owner grid's non-public OnPropertyValueChanged only when _canceled is
			// false and the context is a grid row. It does nothing if any lookup fails.
			if (!_canceled && context is GridItem)
			{
				// Updates the property value in the PropertyGrid when it is canceled from the editor form by 'Escape' key or Cancel button
				// (it will make the property value in the PropertyGrid not bolded if it was the same before it was edited and then canceled)

				PropertyDescriptor pdOwnerGrid = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
				if (pdOwnerGrid != null)
				{
					PropertyGrid pg = pdOwnerGrid.GetValue(context) as PropertyGrid;
					if (pg != null)
					{
						PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);
						MethodInfo mi = pg.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
						if (mi != null)
						{
							mi.Invoke(pg, new object[] { e });
						}
					}
				}
			}

			_canceled = false;

			// Leftover clones from an accepted edit are disposed here. After a cancel, the entry
			// is already gone because the clones became the live slides.
			SlideCollection slides = value as SlideCollection;
			object[] prevValue;
			if (slides != null && _prevItems.TryGetValue(slides, out prevValue))
			{
				for (int i = 0; i < prevValue.Length; i++)
				{
					DestroyInstance(prevValue[i]);
				}
				_prevItems.Remove(slides);
			}

			return r;
		}

		protected override object[] GetItems(object editValue)
		{
			object[] r;

			SlideCollection slides = editValue as SlideCollection;
			if (slides == null)
			{
				r = base.GetItems(editValue);
			}
			else
			{
				r = new object[slides.Count];
				for (int i = 0; i < slides.Count; i++)
				{
					r[i] = slides[i];
				}

				object[] prevValue;
				// The snapshot is taken once per collection and skipped while canceling. Every
				// slide must implement ICloneable.
				if (!_canceled && !_prevItems.TryGetValue(slides, out prevValue))
				{
					prevValue = new object[r.Length];
					for (int i = 0; i < r.Length; i++)
					{
						prevValue[i] = ((ICloneable)r[i]).Clone();
					}
					_prevItems[slides] = prevValue;
				}
			}

			return r;
		}

		protected override void CancelChanges()
		{
			_canceled = true;
			base.CancelChanges();
		}

		protected override object SetItems(object editValue, object[] value)
		{
			object r = null;

			// On cancel, the slides are cleared and replaced by the snapshot clones, and the entry
			// is removed.
			if (_canceled)
			{
				SlideCollection slides = editValue as SlideCollection;
				object[] prevValue;
				if (slides != null && _prevItems.TryGetValue(slides, out prevValue))
				{
					slides.Clear(true);
					_prevItems.Remove(slides);
					value = prevValue;
				}
			}

			// For a default Template, items are stored inside OnComponentChanging and
			// OnComponentChanged on the control's DefaultTemplate property. The change service is
			// used only when the site is in design mode.
			if (Context != null)
			{
				Template template = Context.Instance as Template;
				if (template != null && template.IsDefault)
				{
					// Try to set value as "Default Template" to avoid bugs,
					// that could occur in C1TileControl.ValidateContent(),
					// where C1TileControl.DefaultTemplate is checked on "to be or null",
					// and undo/redo system wants the property to be undoable

					C1TileControl tc = template.TileControl;
					PropertyDescriptor pd = TypeDescriptor.GetProperties(tc).Find("DefaultTemplate", false);
					IComponentChangeService changeService = null;
					ISite site = tc.Site;
					if (site != null && site.DesignMode)
					{
						changeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
					}
					if (pd != null && changeService != null)
					{
						bool error = false;
						try
						{
							changeService.OnComponentChanging(tc, pd);
						}
						catch (Exception error2) // not CheckoutException
						{
							error = true;
							IUIService uiService = (IUIService)site.GetService(typeof(IUIService));
							if (uiService != null)
							{
								uiService.ShowError(error2);
							}
						}
						if (!error)
						{
							r = base.SetItems(editValue, value);
							changeService.OnComponentChanged(tc, pd, null, null);
						}
					}
				}
			}

			// Runs when the notified path was skipped, failed, or returned null.
			if (r == null)
			{
				r = base.SetItems(editValue, value);
			}

			return r;
		}

		protected override string GetDisplayText(object value)
		{
			// Shows the short type name, followed by the slide's Description in brackets when it
			// is not empty.
			Slide sl = value as Slide;
			if (sl != null)
			{
				string r = sl.GetType().ToString();
				r = r.Substring(r.LastIndexOf('.') + 1);
				if (!string.IsNullOrEmpty(sl.Description))
				{
					r = string.Format("{0} [{1}]", r, sl.Description);
				}
				return r;
			}
			return base.GetDisplayText(value);
		}

		protected override bool SupportsItemDuplication()
		{
			// Turns on the Duplicate button for slide collections.
			return true;
		}
	}

}

/*
 * Customizes the Windows Forms design-time collection editor and specializes it for several item
 * collections. BaseCollectionEditor first builds the standard dialog. It then finds the dialog's
 * controls by name to insert a duplicate button, attach tooltips and replace the property grid's
 * toolbar with a context menu for reset, sort order and the description panel. Duplicating stores
 * the selected item in _itemToClone and invokes the form's non-public CreateAndAddInstance; the
 * overridden CreateInstance returns a clone while that field is set. Subclasses choose the item
 * types, supply item names used for list text and duplicate-name warnings, and wrap SetItems in
 * update brackets or component-change notifications.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using C1.Win.C1Win7Pack.Localization;
using System.IO;
using System.ComponentModel;

namespace C1.Win.C1Win7Pack.Design
{
	//collection editor with the option to add items by duplicating selected item
	internal class BaseCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// The dialog created by CreateCollectionForm; later handlers use it to reach its
		/// non-public add method and to check whether it has been disposed.
		/// </summary>
		private CollectionEditor.CollectionForm _cf;
		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _categorizedMenuItem;
		private ToolStripMenuItem _alphabeticMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private ContextMenuStrip _menuStrip;
		/// <summary>
		/// Property grid found inside the dialog by control name; it stays null if no control named
		/// propertyBrowser exists, and then no context menu is attached.
		/// </summary>
		private PropertyGrid _pg;
		/// <summary>
		/// Shared by every editor instance; it stays null when no manifest resource name ends with
		/// the expected suffix, so the duplicate button has no image.
		/// </summary>
		static private Image _duplicateButtonImage;
		/// <summary>
		/// List found in the dialog by name; its entries wrap the collection items, which are read
		/// through their Value property.
		/// </summary>
		private ListBox _listBox;
		private Button _duplicateButton;
		/// <summary>
		/// Set only during a duplicate click so that CreateInstance returns a clone instead of a
		/// new instance; it is cleared right after the add call.
		/// </summary>
		internal ICloneable _itemToClone;
		/// <summary>
		/// Scans this assembly's resources and loads the first one whose name ends with the
		/// duplicate image suffix; the loop stops at that first match.
		/// </summary>
		static BaseCollectionEditor()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			foreach (string resourceName in assembly.GetManifestResourceNames())
			{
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
		/// <summary>
		/// AddDuplicateButton must run after base.CreateCollectionForm because it searches the
		/// controls that call created. The font keeps the base size and style but takes the face of
		/// the system dialog font.
		/// </summary>
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			_cf = base.CreateCollectionForm();
			_cf.Size = new Size(554, 388);
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			AddDuplicateButton();
			UpdateFormCaption(_cf);
			// Lets the context menu be disposed when the dialog is hidden and rebuilt the next
			// time it is shown.
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			return _cf;
		}
		/// <summary>
		/// The context menu is disposed once the dialog is hidden and built again when the dialog
		/// is shown next time.
		/// </summary>
		private void FormVisibleChanged(object sender, EventArgs e)
		{
			if (!((Form)sender).Visible && _menuStrip != null)
			{
				_menuStrip.Dispose();
				_menuStrip = null;
			}
			else if (((Form)sender).Visible && _menuStrip == null && _pg != null)
			{
				_menuStrip = CreateMenuStrip();
				_pg.ContextMenuStrip = _menuStrip;
			}
		}
		/// <summary>
		/// Looks up controls by name inside the table layout named overArchingTableLayoutPanel and
		/// wires the new button into that layout. Any control not found stays null, and the steps
		/// that need it are skipped.
		/// </summary>
		private void AddDuplicateButton()
		{
			_duplicateButton = new Button();
			_duplicateButton.Image = _duplicateButtonImage;
			// Starts disabled; ListBox_SelectedIndexChanged enables it once an item is selected.
			_duplicateButton.Enabled = false;
			_duplicateButton.Size = new Size(24, 23);
			_duplicateButton.Margin = new Padding(3, 6, 0, 0);
			_duplicateButton.Name = "duplicateButton";
			_duplicateButton.TabIndex = 5;
			_duplicateButton.Click += new EventHandler(DuplicateButtonClick);
			Button upButton = null;
			Button downButton = null;
			TableLayoutPanel addRemoveTableLayoutPanel = null;
			_pg = null;
			_listBox = null;
			foreach (object item in _cf.Controls)
			{
				TableLayoutPanel overarchingLayout = item as TableLayoutPanel;
				if (overarchingLayout != null && overarchingLayout.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control dialogControl in overarchingLayout.Controls)
					{
						if (dialogControl.Name == "upButton")
						{
							upButton = (Button)dialogControl;
						}
						else if (dialogControl.Name == "downButton")
						{
							downButton = (Button)dialogControl;
						}
						else if (dialogControl.Name == "propertyBrowser")
						{
							_pg = (PropertyGrid)dialogControl;
						}
						else if (dialogControl.Name == "listbox")
						{
							_listBox = (ListBox)dialogControl;
						}
						else if (dialogControl.Name == "addRemoveTableLayoutPanel")
						{
							addRemoveTableLayoutPanel = (TableLayoutPanel)dialogControl;
						}
					}
					// Placed in column 1, row 3 of the main layout; this happens for each matching
					// layout even when none of the named child controls were found.
					overarchingLayout.Controls.Add(_duplicateButton, 1, 3);
				}
			}
			ToolTip toolTip = null;
			if (_pg != null)
			{
				// Stands in for the hidden toolbar: the context menu offers reset, sort order and
				// the description toggle.
				_menuStrip = CreateMenuStrip();
				_pg.ContextMenuStrip = _menuStrip;
				_pg.PropertySort = PropertySort.CategorizedAlphabetical;
				_pg.HelpVisible = true;
				_pg.ToolbarVisible = false;
				_pg.PropertyValueChanged += new PropertyValueChangedEventHandler(GridPropertyValueChanged);
				// The grid's tool strip is a non-public field, and its ToolTip is a non-public
				// property. Both are read by reflection so the same tooltip can serve the dialog's
				// buttons. If any step yields null, no tooltips are set.
				FieldInfo groupToolStripField = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.NonPublic | BindingFlags.Instance);
				if (groupToolStripField != null)
				{
					ToolStrip groupToolStrip = (ToolStrip)groupToolStripField.GetValue(_pg);
					if (groupToolStrip != null)
					{
						PropertyInfo toolTipProperty = groupToolStrip.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
						if (toolTipProperty != null)
						{
							toolTip = (ToolTip)toolTipProperty.GetValue(groupToolStrip, null);
						}
					}
				}
			}
			if (addRemoveTableLayoutPanel != null)
			{
				// Spacing follows the add/remove panel. With a top margin of 3, the button gets
				// Padding(3, 6, 0, 0) and a height equal to the panel height minus 6. Its width
				// matches the up button.
				int margin = addRemoveTableLayoutPanel.Margin.Top;
				_duplicateButton.Margin = new Padding(margin, margin + margin, 0, 0);
				if (upButton != null)
				{
					_duplicateButton.Size = new Size(upButton.Width, addRemoveTableLayoutPanel.Height - margin - margin);
				}
			}
			if (toolTip != null)
			{
				if (upButton != null)
				{
					toolTip.SetToolTip(upButton, DesignStrings.Misc.MoveItemUp);
				}
				if (downButton != null)
				{
					toolTip.SetToolTip(downButton, DesignStrings.Misc.MoveItemDown);
				}
				toolTip.SetToolTip(_duplicateButton, DesignStrings.Misc.DuplicateItem);
			}
			if (_listBox != null)
			{
				_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
			}
		}
		/// <summary>
		/// Warns when editing a Name property gives an item the same name as another item in the
		/// list; the edit itself is kept. The warning is reached only in subclasses that override
		/// GetItemName, since the base version returns an empty string and the method exits at the
		/// length check.
		/// </summary>
		private void GridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem == null)
			{
				return;
			}
			PropertyDescriptor propertyDescriptor = e.ChangedItem.PropertyDescriptor;
			if (propertyDescriptor == null || propertyDescriptor.Name != "Name")
			{
				return;
			}
			//find object to which namechanged property belongs
			GridItem gridItem = e.ChangedItem.Parent;
			// Climbs from the changed row toward the root until it reaches the row whose value has
			// exactly the type that declares the Name property, so a nested row resolves to its
			// owning item.
			while (gridItem != null && (gridItem.Value == null || !gridItem.Value.GetType().Equals(propertyDescriptor.ComponentType)))
			{
				gridItem = gridItem.Parent;
			}
			if (gridItem == null || _listBox == null)
			{
				return;
			}
			object selectedObject = gridItem.Value;
			string itemName = GetItemName(selectedObject);
			if (itemName.Length == 0)
			{
				return;
			}

			PropertyInfo propValue = null;
			if (_listBox.Items.Count > 0)
			{
				// The list entries are wrapper objects; the Value property, looked up on the first
				// entry, yields the collection item each entry holds.
				propValue = _listBox.Items[0].GetType().GetProperty("Value");
			}
			if (propValue == null)
			{
				return;
			}
			object[] index = new object[0];
			foreach (object item in _listBox.Items)
			{
				object curObj = propValue.GetValue(item, index);
				// The reference check skips the edited item itself. The first other item with an
				// equal name shows a single warning and ends the scan.
				if (selectedObject != curObj && itemName.Equals(GetItemName(curObj)))
				{
					MessageBox.Show(DesignStrings.Misc.DuplicatedNameIsDetected,
					DesignStrings.Misc.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
		}
		private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Single selection makes SelectedIndex -1 when nothing is selected, which disables the
			// button.
			_duplicateButton.Enabled = _listBox.SelectedIndex >= 0;
		}
		/// <summary>
		/// Adds a copy of the selected item through the dialog's own add path, so the copy appears
		/// in the list like a newly added item.
		/// </summary>
		private void DuplicateButtonClick(object sender, EventArgs e)
		{
			int index = (_listBox != null) ? _listBox.SelectedIndex : -1;
			if (index >= 0 && !_cf.IsDisposed)
			{
				object listBoxItem = _listBox.Items[index];
				PropertyInfo listBoxItemValue_propertyInfo = listBoxItem.GetType().GetProperty("Value");
				if (listBoxItemValue_propertyInfo != null)
				{
					object item = listBoxItemValue_propertyInfo.GetValue(listBoxItem, null);
					// CreateAndAddInstance is a non-public method of the dialog, found by
					// reflection. If it or the Value property is missing, or the item does not
					// implement ICloneable, the click does nothing.
					MethodInfo methodInfo = _cf.GetType().GetMethod("CreateAndAddInstance", BindingFlags.NonPublic | BindingFlags.Instance);
					if (item is ICloneable && methodInfo != null)
					{
						//duplicate item
						_itemToClone = (ICloneable)item;
						// The type argument is only passed through; while _itemToClone is set,
						// CreateInstance ignores it and returns the clone.
						methodInfo.Invoke(_cf, new object[] { typeof(string) });
						_itemToClone = null;
					}
				}
			}
		}
		/// <summary>
		/// Returns a clone during a duplicate click and a new instance from the base editor
		/// otherwise.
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
		/// Each call creates new menu items and stores them in the fields, so the fields always
		/// refer to the most recent menu. The Opening handler refreshes their enabled and checked
		/// states.
		/// </summary>
		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip contextMenu = new ContextMenuStrip();
			ToolStripSeparator topSeparator = new ToolStripSeparator();
			ToolStripSeparator bottomSeparator = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();
			contextMenu.Items.AddRange(new ToolStripItem[] {
				_resetMenuItem,
				topSeparator,
				_categorizedMenuItem,
				_alphabeticMenuItem,
				bottomSeparator,
				_descriptionMenuItem});
			_resetMenuItem.Text = DesignStrings.Misc.Reset;
			_categorizedMenuItem.Text = DesignStrings.Misc.Categorized;
			_alphabeticMenuItem.Text = DesignStrings.Misc.Alphabetic;
			_descriptionMenuItem.Text = DesignStrings.Misc.Description;
			contextMenu.Opening += new CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

			return contextMenu;
		}
		/// <summary>
		/// Reset is enabled only when a property row is selected and its descriptor can reset the
		/// value on that property's owner.
		/// </summary>
		private void PrepareMenu()
		{
			bool flag = false;
			GridItem gridItem = _pg.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parent = gridItem.Parent;
				PropertyDescriptor propertyDescriptor = gridItem.PropertyDescriptor;
				// A top-level property, under the root or a category, belongs to the grid's
				// selected object; a nested property belongs to the value of its parent row.
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					flag = propertyDescriptor.CanResetValue(_pg.SelectedObject);
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					flag = propertyDescriptor.CanResetValue(parent.Value);
				}
			}
			_resetMenuItem.Enabled = flag;
			//the _pg's toolbar is invisible => it is pointless to change its Visible property to false,
			//therefore we use our own menu item to do this
			_categorizedMenuItem.Checked = (_pg.PropertySort == PropertySort.CategorizedAlphabetical);
			_alphabeticMenuItem.Checked = (_pg.PropertySort == PropertySort.Alphabetical);
			_descriptionMenuItem.Checked = _pg.HelpVisible;
		}
		private void contextMenu_Opening(object sender, CancelEventArgs e)
		{
			PrepareMenu();
		}
		/// <summary>
		/// Resets the selected property and reports the change through the designer's change
		/// service. Without that service nothing is reset, though the grid is still refreshed.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem gridItem = _pg.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == GridItemType.Property)
			{
				GridItem parent = gridItem.Parent;
				PropertyDescriptor propertyDescriptor = gridItem.PropertyDescriptor;
				object obj = _pg.SelectedObject;
				PropertyDescriptor property = null;
				object value = null;
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					value = obj;
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					property = parent.PropertyDescriptor;
					value = parent.Value;
				}
				if (value != null)
				{
					IComponentChangeService componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (componentChangeService != null)
					{
						// For a nested property, the reset acts on the parent's value. The change
						// is reported on the top-level selected object through the parent
						// property, without old and new values.
						if (property != null)
						{
							componentChangeService.OnComponentChanging(obj, property);
							propertyDescriptor.ResetValue(value);
							componentChangeService.OnComponentChanged(obj, property, null, null);
						}
						else
						{
							// For a top-level property, the value is read before the reset and
							// again after it, so both the old and new values go into
							// OnComponentChanged.
							componentChangeService.OnComponentChanging(value, propertyDescriptor);
							object oldValue = propertyDescriptor.GetValue(value);
							propertyDescriptor.ResetValue(value);
							componentChangeService.OnComponentChanged(value, propertyDescriptor, oldValue, propertyDescriptor.GetValue(value));
						}
					}
				}
				_pg.Refresh();
			}
		}
		private void categorizedMenuItem_Click(object sender, EventArgs e)
		{
			_pg.PropertySort = PropertySort.CategorizedAlphabetical;
		}
		private void alphabeticMenuItem_Click(object sender, EventArgs e)
		{
			_pg.PropertySort = PropertySort.Alphabetical;
		}
		private void descriptionMenuItem_Click(object sender, EventArgs e)
		{
			_pg.HelpVisible = !_pg.HelpVisible;
		}
		/// <summary>
		/// Allows only one selection in the list; the duplicate button relies on this because it
		/// reads a single SelectedIndex.
		/// </summary>
		protected override bool CanSelectMultipleInstances()
		{
			return false;
		}
		/// <summary>
		/// The title combines the edited object's type name without its namespace and the edited
		/// property's name, formatted into the localized caption. The default title stays when
		/// either is missing.
		/// </summary>
		protected virtual void UpdateFormCaption(Form cf)
		{
			if (Context != null)
			{
				object obj = Context.Instance;
				PropertyDescriptor propertyDescriptor = Context.PropertyDescriptor;
				if (obj != null && propertyDescriptor != null)
				{
					string objName = obj.GetType().ToString();
					objName = objName.Substring(objName.LastIndexOf('.') + 1);
					cf.Text = string.Format(DesignStrings.Misc.CollectionEditorTitle, objName, propertyDescriptor.Name);
				}
			}
		}
		/// <summary>
		/// An empty name turns off both the bracketed name in the list text and the duplicate-name
		/// warning; subclasses override this.
		/// </summary>
		protected virtual string GetItemName(object item)
		{
			return string.Empty;
		}
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string displayText = value.GetType().ToString();
				// Skips the namespace and the first two characters of the type name, so a type
				// named C1CustomButton shows as CustomButton, or as CustomButton [name] when it
				// has a name. Without a dot, LastIndexOf gives -1 and only the first two
				// characters are dropped.
				displayText = displayText.Substring(displayText.LastIndexOf('.') + 3);
				string itemName = GetItemName(value);
				if (itemName.Length > 0)
				{
					displayText = string.Format("{0} [{1}]", displayText, itemName);
				}
				else
				{
					// For an unnamed item whose Owner property exists and is null, the list box is
					// repainted.
					PropertyDescriptor propValue = TypeDescriptor.GetProperties(value).Find("Owner", false);
					if (propValue != null && propValue.GetValue(value) == null && _listBox != null)
					{
						_listBox.Invalidate();
					}
				}
				return displayText;
			}
			return base.GetDisplayText(value);
		}
	}

	/// <summary>
	/// Edits C1CustomButton items, names them by their Name property, and applies changes between
	/// BeginUpdate and EndUpdate on the collection's owner.
	/// </summary>
	internal class CustomButtonCollectionEditor : BaseCollectionEditor
	{
		public CustomButtonCollectionEditor(Type type) : base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1CustomButton) };
		}
		protected override string GetItemName(object item)
		{
			return ((C1CustomButton)item).Name;
		}
		/// <summary>
		/// The try/finally makes EndUpdate run even when base.SetItems throws; a value that is not
		/// a CustomButtonCollection is set without bracketing.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			CustomButtonCollection collection = editValue as CustomButtonCollection;
			if (collection == null)
			{
				retValue = base.SetItems(editValue, value);
			}
			else
			{
				collection.Owner.BeginUpdate();
				try
				{
					retValue = base.SetItems(editValue, value);
				}
				finally
				{
					collection.Owner.EndUpdate();
				}
			}
			return retValue;
		}
	}

	/// <summary>
	/// Edits jump list items of two types and reports a JumpList change on the owning taskbar
	/// button when the items are applied.
	/// </summary>
	internal class JumpItemCollectionEditor : BaseCollectionEditor
	{
		public JumpItemCollectionEditor(Type type) : base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1JumpPath), typeof(C1JumpLink) };
		}
		/// <summary>
		/// Applies when the edited instance is a C1JumpList whose owner is sited in design mode and
		/// has both a change service and a JumpList property. In that case the base update is
		/// wrapped in OnComponentChanging and OnComponentChanged on that owner.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			if (Context != null)
			{
				C1JumpList jumpList = Context.Instance as C1JumpList;
				if (jumpList != null)
				{
					C1TaskbarButton taskbarButton = jumpList.Owner;
					PropertyDescriptor jumpListPropertyDescriptor = TypeDescriptor.GetProperties(taskbarButton).Find("JumpList", false);
					IComponentChangeService componentChangeService = null;
					if (taskbarButton.Site != null && taskbarButton.Site.DesignMode)
					{
						componentChangeService = (IComponentChangeService)taskbarButton.Site.GetService(typeof(IComponentChangeService));
					}
					if (jumpListPropertyDescriptor != null && componentChangeService != null)
					{
						bool cancelled = false;
						try
						{
							// OnComponentChanging can throw to refuse the change. The exception is
							// then shown through IUIService when one is available, and the
							// notified update is skipped.
							componentChangeService.OnComponentChanging(taskbarButton, jumpListPropertyDescriptor);
						}
						catch (Exception ex)
						{
							cancelled = true;
							var service = (IUIService)taskbarButton.Site.GetService(typeof(IUIService));
							if (service != null)
							{
								service.ShowError(ex);
							}
						}
						if (!cancelled)
						{
							retValue = base.SetItems(editValue, value);
							componentChangeService.OnComponentChanged(taskbarButton, jumpListPropertyDescriptor, null, null);
						}
					}
				}
			}
			// Still null when there was no jump list context, no service or property, the change
			// was refused, or the base call returned null. The base update then runs without
			// notifications.
			if (retValue == null)
			{
				retValue = base.SetItems(editValue, value);
			}
			return retValue;
		}
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string displayText = value.GetType().ToString();
				displayText = displayText.Substring(displayText.LastIndexOf('.') + 3);
				string itemName = null;
				if (value is C1JumpPath)
				{
					itemName = (string)TypeDescriptor.GetProperties(value).Find("Path", false).GetValue(value);
					if (!string.IsNullOrEmpty(itemName))
					{
						itemName = Path.GetFileNameWithoutExtension(itemName);
					}
				}
				else if (value is C1JumpLink)
				{
					itemName = (string)TypeDescriptor.GetProperties(value).Find("Title", false).GetValue(value);
				}
				if (!String.IsNullOrEmpty(itemName))
				{
					displayText = string.Format("{0} [{1}]", displayText, itemName);
				}

				return displayText;
			}
			return base.GetDisplayText(value);
		}

	}

	/// <summary>
	/// Edits C1JumpTask items; SetItems follows the same owner-notification pattern as the jump
	/// item editor.
	/// </summary>
	internal class JumpTaskCollectionEditor : BaseCollectionEditor
	{
		public JumpTaskCollectionEditor(Type type) : base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1JumpTask) };
		}
		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			if (Context != null)
			{
				C1JumpList jumpList = Context.Instance as C1JumpList;
				if (jumpList != null)
				{
					C1TaskbarButton taskbarButton = jumpList.Owner;
					PropertyDescriptor jumpListPropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(taskbarButton).Find("JumpList", false);
					IComponentChangeService componentChangeService = null;
					if (taskbarButton.Site != null && taskbarButton.Site.DesignMode)
					{
						componentChangeService = (IComponentChangeService)taskbarButton.Site.GetService(typeof(IComponentChangeService));
					}
					if (jumpListPropertyDescriptor != null && componentChangeService != null)
					{
						bool cancelled = false;
						try
						{
							componentChangeService.OnComponentChanging(taskbarButton, jumpListPropertyDescriptor);
						}
						catch (Exception ex)
						{
							cancelled = true;
							var service = (IUIService)taskbarButton.Site.GetService(typeof(IUIService));
							if (service != null)
							{
								service.ShowError(ex);
							}
						}
						if (!cancelled)
						{
							retValue = base.SetItems(editValue, value);
							componentChangeService.OnComponentChanged(taskbarButton, jumpListPropertyDescriptor, null, null);
						}
					}
				}
			}
			if (retValue == null)
			{
				retValue = base.SetItems(editValue, value);
			}
			return retValue;
		}
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string displayText = value.GetType().ToString();
				displayText = displayText.Substring(displayText.LastIndexOf('.') + 3);
				PropertyDescriptor titlePropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(value).Find("Title", false);
				if (titlePropertyDescriptor != null)
				{
					string title = (string)titlePropertyDescriptor.GetValue(value);
					// A task with a null or empty title is listed with the localized separator
					// text instead of its type name.
					if (string.IsNullOrEmpty(title))
					{
						displayText = DesignStrings.Misc.SeparatorItem;
					}
					else
					{
						displayText = string.Format("{0} [{1}]", displayText, title);
					}
				}
				return displayText;
			}
			return base.GetDisplayText(value);
		}

	}

	/// <summary>
	/// Edits C1RadioButton items named by their Name property, applying changes between BeginUpdate
	/// and EndUpdate on the collection's owner.
	/// </summary>
	internal class RadioButtonCollectionEditor : BaseCollectionEditor
	{
		public RadioButtonCollectionEditor(Type type) : base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1RadioButton) };
		}
		protected override string GetItemName(object item)
		{
			return ((C1RadioButton)item).Name;
		}
		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			RadioButtonCollection collection = editValue as RadioButtonCollection;
			if (collection == null)
			{
				retValue = base.SetItems(editValue, value);
			}
			else
			{
				collection.Owner.BeginUpdate();
				try
				{
					retValue = base.SetItems(editValue, value);
				}
				finally
				{
					collection.Owner.EndUpdate();
				}
			}
			return retValue;
		}
	}

	/// <summary>
	/// Brackets the whole update between BeginUpdate and EndUpdate on the collection itself. Inside
	/// that bracket it reports a Thumbnail change on the taskbar button that owns the edited
	/// C1Thumbnail.
	/// </summary>
	internal class ThumbButtonCollectionEditor : BaseCollectionEditor
	{
		public ThumbButtonCollectionEditor(Type type)
			: base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1ThumbButton) };
		}
		protected override string GetItemName(object item)
		{
			return ((C1ThumbButton)item).Name;
		}
		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			ThumbButtonCollection collection = editValue as ThumbButtonCollection;
			if (collection != null)
			{
				collection.BeginUpdate();
			}
			// The finally block balances BeginUpdate even when the notifications or the base
			// update throw.
			try
			{
				if (Context != null)
				{
					C1Thumbnail thumbnail = Context.Instance as C1Thumbnail;
					if (thumbnail != null)
					{
						C1TaskbarButton taskbarButton = thumbnail.Owner;
						PropertyDescriptor thumbnailPropertyDescriptor = System.ComponentModel.TypeDescriptor.GetProperties(taskbarButton).Find("Thumbnail", false);
						IComponentChangeService componentChangeService = null;
						if (taskbarButton.Site != null && taskbarButton.Site.DesignMode)
						{
							componentChangeService = (IComponentChangeService)taskbarButton.Site.GetService(typeof(IComponentChangeService));
						}
						if (thumbnailPropertyDescriptor != null && componentChangeService != null)
						{
							bool cancelled = false;
							try
							{
								componentChangeService.OnComponentChanging(taskbarButton, thumbnailPropertyDescriptor);
							}
							catch (Exception ex)
							{
								cancelled = true;
								var service = (IUIService)taskbarButton.Site.GetService(typeof(IUIService));
								if (service != null)
								{
									service.ShowError(ex);
								}
							}
							if (!cancelled)
							{
								retValue = base.SetItems(editValue, value);
								componentChangeService.OnComponentChanged(taskbarButton, thumbnailPropertyDescriptor, null, null);
							}
						}
					}
				}
				if (retValue == null)
				{
					retValue = base.SetItems(editValue, value);
				}
			}
			finally
			{
				if (collection != null)
				{
					collection.EndUpdate();
				}
			}
			return retValue;
		}
	}
}

/*
 * Extends the framework collection editor dialog with four additions: a Duplicate button, a
 * Reset/sort/description context menu on the property grid, a warning when a chosen property
 * repeats, and a cancel that restores the original items. EditValue runs one editing session. It
 * swaps in the call's context, builds and shows a fresh form through reflection, and forwards
 * designer change events. After a commit it raises the owning grid's value-changed notification.
 * GetItems snapshots clones of the items on its first call in a session, CancelChanges sets
 * _canceled, and SetItems then writes the snapshot back in place of the edited list. Subclasses
 * supply item types, direct construction, clone fix-ups and the unique property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	internal class BaseCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Form built by the latest CreateCollectionForm call; the close, paint, duplicate and
		/// layout code all act on this one form.
		/// </summary>
		private System.ComponentModel.Design.CollectionEditor.CollectionForm _cf;

		private ToolStripMenuItem _resetMenuItem;
		private ToolStripMenuItem _categorizedMenuItem;
		private ToolStripMenuItem _alphabeticMenuItem;
		private ToolStripMenuItem _descriptionMenuItem;
		private ContextMenuStrip _menuStrip;

		/// <summary>
		/// MenuItem/ContextMenu counterparts of the strip items above; AddDuplicateButton builds
		/// only one of the two sets per form, chosen by the OS major version.
		/// </summary>
		private System.Windows.Forms.MenuItem _resetMenuItem2;
		private MenuItem _categorizedMenuItem2;
		private MenuItem _alphabeticMenuItem2;
		private MenuItem _descriptionMenuItem2;
		private ContextMenu _menu;
		private PropertyGrid _pg;

		/// <summary>
		/// Loaded once by the static constructor; stays null when no manifest resource name has the
		/// expected suffix, and the button then shows no image.
		/// </summary>
		private static Image _duplicateButtonImage;
		private ListBox _listBox;
		private Button _duplicateButton;
		private Button _cancelButton;
		/// <summary>
		/// Set when a user close is intercepted; the next paint clicks Cancel, and the close that
		/// follows sees the flag, clears it and is let through, so the close box takes the same
		/// path as the Cancel button.
		/// </summary>
		private bool _fireExit;
		private ITypeDescriptorContext _currentContext;
		/// <summary>
		/// One-shot flags reset by each EditValue: only the first changing and first changed event
		/// from a component other than the edited instance is forwarded to the context.
		/// </summary>
		private bool _ignoreChangingEvents;
		private bool _ignoreChangedEvents;
		/// <summary>
		/// Clones of the collection taken on the first GetItems of a session; SetItems consumes
		/// them on cancel, otherwise EditValue destroys them at the end.
		/// </summary>
		private object[] _prevItems;
		private bool _canceled;

		protected ListBox ListBox
		{
			get { return _listBox; }
		}

		/// <summary>
		/// Non-null only while DuplicateButtonClick invokes the form's add method, which makes
		/// CreateInstance return a clone of this object instead of a new item.
		/// </summary>
		internal ICloneable _itemToClone;

		/// <summary>
		/// Scans manifest resources and keeps the first whose name ends with the image suffix;
		/// later matches are ignored because of the break.
		/// </summary>
		static BaseCollectionEditor()
		{
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			string[] names = asm.GetManifestResourceNames();
			foreach (string name in names)
			{
				if (name.EndsWith(".DuplicateButtonImage.png"))
				{
					_duplicateButtonImage = new Bitmap(asm.GetManifestResourceStream(name));
					break;
				}
			}
		}

		public BaseCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Called once per EditValue, so every session gets a new form with its own Duplicate
		/// button, menu and event hookups.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			_cf = base.CreateCollectionForm();
			_cf.Size = new Size(554, 396);
			// Keeps the form's current font size and style and takes only the family name from the
			// system dialog font.
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			AddDuplicateButton();
			UpdateFormCaption(_cf);
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			_cf.FormClosing += new FormClosingEventHandler(FormClosing);
			_cf.Paint += new PaintEventHandler(FormPaint);
			return _cf;
		}

		/// <summary>
		/// Only user-initiated closes are cancelled, and only when a Cancel button was found; other
		/// close reasons pass straight through.
		/// </summary>
		void FormClosing(object sender, FormClosingEventArgs e)
		{
			if (_fireExit)
			{
				_fireExit = false;
				return;
			}
			if (e.CloseReason == CloseReason.UserClosing && _cancelButton != null)
			{
				_fireExit = true;
				_cf.Invalidate();
				e.Cancel = true;
			}
		}

		void FormPaint(object sender, PaintEventArgs e)
		{
			if (_fireExit)
			{
				_cancelButton.PerformClick();
			}
		}

		/// <summary>
		/// Menus are disposed when the form hides; setting the fields to null stops a later form
		/// from reusing disposed objects.
		/// </summary>
		void FormVisibleChanged(object sender, EventArgs e)
		{
			if (!((Form)sender).Visible)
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

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Saving _canceled, _prevItems and _currentContext here and restoring them at the end
			// lets a nested EditValue call run without overwriting the outer session's state.
			bool prevCanceled = _canceled;
			_canceled = false;
			IWindowsFormsEditorService edSvc = null;
			if (provider != null)
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Without an editor service no dialog can be shown, so the value comes back unchanged.
			if (edSvc == null)
				return value;
			ITypeDescriptorContext prevContext = _currentContext;
			object[] prevSnapshot = _prevItems;
			_prevItems = null;
			_currentContext = context;
			// The base class keeps its context in a private field; setting it by reflection makes
			// its Context and GetService reflect this call, and the finally block puts the
			// previous context back.
			System.Reflection.FieldInfo fi = typeof(System.ComponentModel.Design.CollectionEditor).GetField("currentContext", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (fi == null) // Mono's CollectionEditor names the field "context"
				fi = typeof(System.ComponentModel.Design.CollectionEditor).GetField("context", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (fi != null)
				fi.SetValue(this, context);
			// The form is created here rather than reused, and the finally block disposes it after
			// the dialog closes.
			CollectionForm currentCollectionForm = CreateCollectionForm();
			currentCollectionForm.EditValue = value;
			_ignoreChangingEvents = false;
			_ignoreChangedEvents = false;
			IComponentChangeService componentService = null;
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			try
			{
				if (host != null)
					componentService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				if (componentService != null)
				{
					componentService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
					componentService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
				}
				// ShowEditorDialog is non-public, so it is found and invoked by reflection; the
				// call blocks until the dialog closes.
				System.Reflection.MethodInfo mi = currentCollectionForm.GetType().GetMethod("ShowEditorDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				if (mi != null)
				{
					mi.Invoke(currentCollectionForm, new object[] { edSvc });
				}
				// On cancel the original value is returned, and the edited collection has already
				// been refilled from the snapshot by SetItems.
				if (!_canceled)
				{
					value = currentCollectionForm.EditValue;
				}
			}
			finally
			{
				// Runs even if the dialog throws, so the context and the change-event
				// subscriptions never outlive the session.
				currentCollectionForm.EditValue = null;
				_currentContext = prevContext;
				if (fi != null)
					fi.SetValue(this, prevContext);
				if (componentService != null)
				{
					componentService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
					componentService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
				}
				currentCollectionForm.Dispose();
			}
			// After a commit the owning PropertyGrid, reached through the GridItem's non-public
			// OwnerGrid property, raises PropertyValueChanged with a null old value so its
			// listeners see the collection edit.
			if (!_canceled && context is GridItem)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
				if (pd != null)
				{
					PropertyGrid pg = pd.GetValue(context) as PropertyGrid;

					if (pg != null)
					{
						PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);

						System.Reflection.MethodInfo mi = pg.GetType().GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						if (mi != null)
						{
							mi.Invoke(pg, new object[] { e });
						}
					}
				}
			}

			// A snapshot still present here was not used for a cancel restore, so its clones are
			// released through DestroyInstance before the outer session's snapshot is put back.
			if (_prevItems != null)
			{
				for (int i = 0; i < _prevItems.Length; i++)
				{
					DestroyInstance(_prevItems[i]);
				}
				_prevItems = null;
			}
			_prevItems = prevSnapshot;
			_canceled = prevCanceled;
			return value;
		}

		/// <summary>
		/// Forwards only the first change on another component, such as an item edited in the
		/// dialog, to the context, so the owner of the collection is marked as changing once per
		/// session.
		/// </summary>
		void OnComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			if (!_ignoreChangingEvents && sender != _currentContext.Instance)
			{
				_ignoreChangingEvents = true;
				_currentContext.OnComponentChanging();
			}
		}

		void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (!_ignoreChangedEvents && sender != _currentContext.Instance)
			{
				_ignoreChangedEvents = true;
				_currentContext.OnComponentChanged();
			}
		}

		/// <summary>
		/// Every item must implement ICloneable or the cast below throws. For example, a list of 3
		/// items returns a 3-element copy and, on the first call of a session, fills _prevItems
		/// with 3 clones. A value that is not an ICollection gives an empty array and no snapshot.
		/// </summary>
		protected override object[] GetItems(object editValue)
		{
			System.Collections.ICollection items = editValue as System.Collections.ICollection;
			if (items == null)
				return new object[0];
			int length = items.Count;
			object[] items2 = new object[length];
			items.CopyTo(items2, 0);
			// Later calls in the same session, or calls after a cancel, keep the first snapshot so
			// it still reflects the state before any edits.
			if (!_canceled && _prevItems == null)
			{
				_prevItems = new object[length];
				for (int i = 0; i < length; i++)
				{
					var obj = (ICloneable)items2[i];
					_prevItems[i] = PrepareClone(obj.Clone(), obj);
				}
			}
			return items2;
		}

		/// <summary>
		/// Hook for subclasses to copy state onto a fresh clone that Clone does not carry over; the
		/// base returns the clone unchanged.
		/// </summary>
		protected virtual object PrepareClone(object obj, object sourceObj)
		{
			return obj;
		}

		protected override void CancelChanges()
		{
			_canceled = true;
			base.CancelChanges();
		}

		/// <summary>
		/// On cancel the current list contents are destroyed and the snapshot is written back. For
		/// example, 3 originals plus 2 added items gives 5 destroyed entries, then the 3 clones are
		/// stored. Without an IList or a snapshot the base behaviour applies.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			if (_canceled)
			{
				System.Collections.IList list = editValue as System.Collections.IList;
				if (list != null && _prevItems != null)
				{
					if (list.Count > 0)
					{
						object[] objs = new object[list.Count];
						list.CopyTo(objs, 0);
						list.Clear();
						for (int i = 0; i < objs.Length; i++)
						{
							DestroyInstance(objs[i]);
						}
					}
					value = _prevItems;
					// Clearing the field hands the clones to the collection, so EditValue does not
					// destroy them afterwards.
					_prevItems = null;
				}
			}
			return base.SetItems(editValue, value);
		}

		/// <summary>
		/// The grid shows one object per instance; a null instance gives null instead of an empty
		/// list.
		/// </summary>
		protected override System.Collections.IList GetObjectsFromInstance(object instance)
		{
			System.Collections.ArrayList arrayList2 = null;
			if (instance != null)
			{
				arrayList2 = new System.Collections.ArrayList();
				arrayList2.Add(instance);
			}
			return arrayList2;
		}

		/// <summary>
		/// Finds the base form's controls by their names inside the overarching layout panel; any
		/// control not found stays null and the feature that needs it is skipped. The new button
		/// goes into column 1, row 3 of that panel.
		/// </summary>
		private void AddDuplicateButton()
		{
			_duplicateButton = new System.Windows.Forms.Button();
			Button btnDuplicate = _duplicateButton;
			btnDuplicate.Image = _duplicateButtonImage;
			btnDuplicate.Enabled = false;
			btnDuplicate.Size = new System.Drawing.Size(24, 23);
			btnDuplicate.Margin = new Padding(3, 6, 0, 0);
			btnDuplicate.Name = "duplicateButton";
			btnDuplicate.TabIndex = 5;
			btnDuplicate.Click += new EventHandler(DuplicateButtonClick);

			Button upBtn = null;
			Button dwBtn = null;
			TableLayoutPanel opPanel = null;
			_pg = null;
			_listBox = null;
			_cancelButton = null;

			foreach (Control control in _cf.Controls)
			{
				TableLayoutPanel overPanel = control as TableLayoutPanel;
				if (overPanel != null && overPanel.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control c in overPanel.Controls)
					{
						if (c.Name == "upButton")
						{
							upBtn = (Button)c;
						}
						else if (c.Name == "downButton")
						{
							dwBtn = (Button)c;
						}
						else if (c.Name == "propertyBrowser")
						{
							_pg = (PropertyGrid)c;
						}
						else if (c.Name == "listbox")
						{
							_listBox = (ListBox)c;
						}
						else if (c.Name == "addRemoveTableLayoutPanel")
						{
							opPanel = (TableLayoutPanel)c;
						}
						else if (c.Name == "okCancelTableLayoutPanel")
						{
							foreach (Control bc in (c as TableLayoutPanel).Controls)
							{
								if (bc.Name == "cancelButton")
								{
									_cancelButton = bc as Button;
									break;
								}
							}
						}
					}
					overPanel.Controls.Add(btnDuplicate, 1, 3);
				}
			}
			ToolTip tooltip = null;
			if (_pg != null)
			{
				// OS major versions below 6 get a ContextMenuStrip, the rest the older
				// ContextMenu; PrepareMenu's flag picks the matching set of items.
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
				_pg.PropertySort = PropertySort.CategorizedAlphabetical;
				_pg.HelpVisible = true;
				_pg.ToolbarVisible = false;
				// Hooked so that edits to the subclass's unique property can be checked against
				// the other items.
				_pg.PropertyValueChanged += new PropertyValueChangedEventHandler(GridPropertyValueChanged);

				// The grid's toolbar is hidden, but its ToolTip, read through non-public members,
				// is reused for the up, down and duplicate buttons.
				System.Reflection.FieldInfo fieldInfo = typeof(PropertyGrid).GetField("toolStrip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (fieldInfo != null)
				{
					ToolStrip toolstrip = (ToolStrip)fieldInfo.GetValue(_pg);
					if (toolstrip != null)
					{
						System.Reflection.PropertyInfo propertyInfo = toolstrip.GetType().GetProperty("ToolTip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						if (propertyInfo != null)
						{
							tooltip = (ToolTip)propertyInfo.GetValue(toolstrip, null);
						}
					}
				}
			}
			if (opPanel != null)
			{
				// Aligns the button with the add/remove panel. For example, a top margin of 3
				// gives a margin of (3, 6, 0, 0), and a height 6 less than the panel's with the up
				// button's width.
				int m = opPanel.Margin.Top;
				btnDuplicate.Margin = new System.Windows.Forms.Padding(m, m + m, 0, 0);
				if (upBtn != null)
					btnDuplicate.Size = new System.Drawing.Size(upBtn.Width, opPanel.Height - m - m);
			}
			if (tooltip != null)
			{
				if (upBtn != null) tooltip.SetToolTip(upBtn, Strings.Design.MoveItemUp);
				if (dwBtn != null) tooltip.SetToolTip(dwBtn, Strings.Design.MoveItemDown);
				tooltip.SetToolTip(btnDuplicate, Strings.Design.DuplicateItem);
			}
			if (_listBox != null)
			{
				_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// An empty name matches no property descriptor, so with these defaults
		/// GridPropertyValueChanged returns early and no duplicate check happens.
		/// </summary>
		protected virtual string GetUniquePropertyName()
		{
			return String.Empty;
		}

		protected virtual string GetUniquePropertyValue(object item)
		{
			return String.Empty;
		}

		/// <summary>
		/// Climbs from the changed grid item to the first ancestor whose value has the property's
		/// component type, which gives the edited item. It then compares that item's unique value
		/// with every other list entry and shows a warning on the first match. The change itself is
		/// kept, and empty values are never checked.
		/// </summary>
		private void GridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem == null) return;

			PropertyDescriptor pd = e.ChangedItem.PropertyDescriptor;
			if (pd == null || pd.Name != GetUniquePropertyName()) return;

			GridItem gi = e.ChangedItem.Parent;

			while (gi != null && (gi.Value == null || !gi.Value.GetType().Equals(pd.ComponentType)))
			{
				gi = gi.Parent;
			}

			if (gi == null || _listBox == null) return;

			object selected = gi.Value;
			string uniqueValue = GetUniquePropertyValue(selected);

			if (uniqueValue.Length == 0) return;

			System.Reflection.PropertyInfo pi = null;
			if (_listBox.Items.Count > 0)
			{
				// List entries wrap the items; the Value property is looked up on the first
				// entry's type and used for all entries.
				pi = _listBox.Items[0].GetType().GetProperty("Value");
			}

			if (pi == null) return;

			object[] indexer = new object[0];
			foreach(object item in _listBox.Items)
			{
				object itemValue = pi.GetValue(item, indexer);
				// The reference comparison skips the edited item itself, so only another item with
				// an equal value triggers the warning.
				if (selected != itemValue && uniqueValue.Equals(GetUniquePropertyValue(itemValue)))
				{
					MessageBox.Show(String.Format(Strings.Design.DuplicationDetected, GetUniquePropertyName()),
						Strings.Design.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					break;
				}
			}
		}

		private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			_duplicateButton.Enabled = _listBox.SelectedIndex >= 0;
		}

		/// <summary>
		/// Calls the form's non-public CreateAndAddInstance so the copy goes through the normal add
		/// path. While _itemToClone is set, the type argument is not used to build the item, and
		/// subclass CreateInstance overrides still post-process the clone.
		/// </summary>
		private void DuplicateButtonClick(object sender, EventArgs e)
		{
			int index = _listBox != null ? _listBox.SelectedIndex : -1;
			if (index >= 0 && !_cf.IsDisposed)
			{
				object item = _listBox.Items[index];
				System.Reflection.PropertyInfo pi = item.GetType().GetProperty("Value");
				if (pi != null)
				{
					object value = pi.GetValue(item, null);
					System.Reflection.MethodInfo mi = _cf.GetType().GetMethod("CreateAndAddInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
					if (value is ICloneable && mi != null)
					{
						_itemToClone = (ICloneable)value;
						mi.Invoke(_cf, new object[] { typeof(String) });
						_itemToClone = null;
					}
				}
			}
		}

		/// <summary>
		/// Duplicated items come from Clone and new ones from CreateInstanceDirect; subclass
		/// overrides wrap this to set names.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			if (_itemToClone != null)
			{
				return _itemToClone.Clone();
			}
			return CreateInstanceDirect(itemType);
		}

		/// <summary>
		/// Default construction through the base editor; subclasses override it to build their item
		/// types directly.
		/// </summary>
		protected virtual object CreateInstanceDirect(Type itemType)
		{
			return base.CreateInstance(itemType);
		}

		private ContextMenuStrip CreateMenuStrip()
		{
			ContextMenuStrip ms = new ContextMenuStrip();
			ToolStripSeparator sep1 = new ToolStripSeparator();
			ToolStripSeparator sep2 = new ToolStripSeparator();

			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();

			ms.Items.AddRange(new ToolStripItem[] {
				_resetMenuItem, sep1, _categorizedMenuItem, _alphabeticMenuItem, sep2, _descriptionMenuItem });

			_resetMenuItem.Text = Strings.Design.Reset;
			_categorizedMenuItem.Text = Strings.Design.Categorized;
			_alphabeticMenuItem.Text = Strings.Design.Alphabetic;
			_descriptionMenuItem.Text = Strings.Design.Description;

			ms.Opening += contextMenu_Opening;
			_resetMenuItem.Click += resetMenuItem_Click;
			_categorizedMenuItem.Click += categorizedMenuItem_Click;
			_alphabeticMenuItem.Click += alphabeticMenuItem_Click;
			_descriptionMenuItem.Click += descriptionMenuItem_Click;
			return ms;
		}

		private ContextMenu CreateMenu()
		{
			ContextMenu m = new ContextMenu();

			MenuItem sep1 = new MenuItem();
			MenuItem sep2 = new MenuItem();
			_resetMenuItem2 = new System.Windows.Forms.MenuItem();
			_descriptionMenuItem2 = new MenuItem();
			_categorizedMenuItem2 = new MenuItem();
			_alphabeticMenuItem2 = new MenuItem();
			sep1.Text = "-";
			sep2.Text = "-";

			m.MenuItems.AddRange(new MenuItem[] {
				_resetMenuItem2, sep1, _categorizedMenuItem2, _alphabeticMenuItem2, sep2, _descriptionMenuItem2 });

			_resetMenuItem2.Text = Strings.Design.Reset;
			_categorizedMenuItem2.Text = Strings.Design.Categorized;
			_alphabeticMenuItem2.Text = Strings.Design.Alphabetic;
			_descriptionMenuItem2.Text = Strings.Design.Description;

			m.Popup += contextMenu2_Popup;
			_resetMenuItem2.Click += resetMenuItem_Click;
			_categorizedMenuItem2.Click += categorizedMenuItem_Click;
			_alphabeticMenuItem2.Click += alphabeticMenuItem_Click;
			_descriptionMenuItem2.Click += descriptionMenuItem_Click;

			return m;
		}

		/// <summary>
		/// Reset is enabled only for a selected property whose descriptor can reset it. A top-level
		/// property is checked against SelectedObject, and a nested one against its parent
		/// property's value. The sort and description checks mirror the grid's current state.
		/// </summary>
		private void PrepareMenu(bool vistaMode)
		{
			bool enabled = false;
			GridItem gi = _pg.SelectedGridItem;
			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem categoryItem = gi.Parent;
				PropertyDescriptor pd = gi.PropertyDescriptor;
				if (categoryItem.GridItemType == GridItemType.Root || categoryItem.GridItemType == GridItemType.Category)
				{
					enabled = pd.CanResetValue(_pg.SelectedObject);
				}
				else if (categoryItem.GridItemType == GridItemType.Property)
				{
					enabled = pd.CanResetValue(categoryItem.Value);
				}
			}
			if (!vistaMode)
			{
				_resetMenuItem.Enabled = enabled;
				_categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				_alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				_descriptionMenuItem.Checked = _pg.HelpVisible;
			}
			else
			{
				_resetMenuItem2.Enabled = enabled;
				_categorizedMenuItem2.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				_alphabeticMenuItem2.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				_descriptionMenuItem2.Checked = _pg.HelpVisible;
			}
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu(false);
		}

		private void contextMenu2_Popup(object sender, EventArgs e)
		{
			PrepareMenu(true);
		}

		/// <summary>
		/// A nested reset mutates a sub-object, so change notifications name the parent property on
		/// the selected object. A top-level reset reports the old and new values. Without a change
		/// service nothing is reset, but the grid is still refreshed.
		/// </summary>
		private void resetMenuItem_Click(object sender, EventArgs e)
		{
			GridItem gi = _pg.SelectedGridItem;
			if (gi != null && gi.GridItemType == GridItemType.Property)
			{
				GridItem categoryItem = gi.Parent;
				PropertyDescriptor prop = gi.PropertyDescriptor;
				object selectedObj = _pg.SelectedObject;
				PropertyDescriptor innerProp = null;
				object obj = null;
				if (categoryItem.GridItemType == GridItemType.Root || categoryItem.GridItemType == GridItemType.Category)
				{
					obj = selectedObj;
				}
				else if (categoryItem.GridItemType == GridItemType.Property)
				{
					innerProp = categoryItem.PropertyDescriptor;
					obj = categoryItem.Value;
				}
				if (obj != null)
				{
					IComponentChangeService changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					if (changeService != null)
					{
						if (innerProp != null)
						{
							changeService.OnComponentChanging(selectedObj, innerProp);
							prop.ResetValue(obj);
							changeService.OnComponentChanged(selectedObj, innerProp, null, null);
						}
						else
						{
							changeService.OnComponentChanging(obj, prop);
							object val = prop.GetValue(obj);
							prop.ResetValue(obj);
							changeService.OnComponentChanged(obj, prop, val, prop.GetValue(obj));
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
		/// Only one item can be selected in the list at a time.
		/// </summary>
		protected override bool CanSelectMultipleInstances()
		{
			return false;
		}

		/// <summary>
		/// The caption uses the short type name, which is the text after the last dot; for example,
		/// a type named X.Y.RenvaLin gives RenvaLin, formatted together with the property's name.
		/// </summary>
		protected virtual void UpdateFormCaption(Form cf)
		{
			if (this.Context != null)
			{
				var objWithProperty = this.Context.Instance;
				var prop = this.Context.PropertyDescriptor;
				if (objWithProperty != null && prop != null)
				{
					string typeName = objWithProperty.GetType().ToString();
					typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
					cf.Text = String.Format(Strings.Design.CollectionEditorFormat, typeName, prop.Name);
				}
			}
		}

		/// <summary>
		/// Shows the short type name, with the item's Name in brackets when such a property exists
		/// and is not empty, for example "TaskPropertyColumn [Start]".
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string typeName = value.GetType().ToString();
				typeName = typeName.Substring(typeName.LastIndexOf('.') + 1);
				var prop = TypeDescriptor.GetProperties(value).Find("Name", false);
				if (prop != null)
				{
					string name = (string)prop.GetValue(value);
					if (!string.IsNullOrEmpty(name))
						typeName = String.Format("{0} [{1}]", typeName, name);
				}
				return typeName;
			}
			return base.GetDisplayText(value);
		}
	}
}

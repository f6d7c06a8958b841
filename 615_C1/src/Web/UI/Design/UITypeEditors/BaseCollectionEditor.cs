using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.UI.Controls.C1Gauge;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design.UITypeEditors
{
	/// <summary>
	/// Base class that represents the base Collection Editor 
	/// for all shape and decoration collections of the C1Gauge.
	/// </summary>
	public class BaseCollectionEditor : CollectionEditor
	{
		#region ** fields

		/// <summary>
		/// Kept so the duplicate button can reach the dialog's private CreateAndAddInstance method
		/// and check whether the form is disposed.
		/// </summary>
		private System.ComponentModel.Design.CollectionEditor.CollectionForm _cf;

		/// <summary>
		/// Loaded once per AppDomain by the static constructor. It stays null if no resource name
		/// ends with ".DuplicateButtonImage.png", and the button then has no image.
		/// </summary>
		private static System.Drawing.Image _duplicateButtonImage;

		/// <summary>
		/// Only one of the two menu sets is ever built for a given form, as decided in
		/// AddDuplicateButton. The ToolStrip items are used when the OS major version is below 6.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem _resetMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _categorizedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _alphabeticMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _descriptionMenuItem;
		private System.Windows.Forms.ContextMenuStrip _menuStrip;

		/// <summary>
		/// These classic MenuItem counterparts are used when the OS major version is 6 or higher.
		/// Both sets share the same click handlers.
		/// </summary>
		private System.Windows.Forms.MenuItem _resetMenuItem2;
		private System.Windows.Forms.MenuItem _categorizedMenuItem2;
		private System.Windows.Forms.MenuItem _alphabeticMenuItem2;
		private System.Windows.Forms.MenuItem _descriptionMenuItem2;
		private System.Windows.Forms.ContextMenu _menu;

		/// <summary>
		/// Found by its control name inside the base dialog. When no control has that name it stays
		/// null, and no context menu is attached.
		/// </summary>
		private System.Windows.Forms.PropertyGrid _pg;

		private ListBox _listBox;

		private Button _duplicateButton;

		/// <summary>
		/// Non-null only during DuplicateButtonClick's reflective call. CreateInstance reads it
		/// there to return a clone instead of a fresh item. GaugeCollectionEditor reads it too, so
		/// it is internal rather than private.
		/// </summary>
		internal ICloneable _itemToClone;

		#endregion

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public BaseCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Initializes class members.
		/// </summary>
		static BaseCollectionEditor()
		{
			// Matches by suffix because manifest resource names carry a namespace prefix. Only the
			// first match is used.
			Assembly thisExe = Assembly.GetExecutingAssembly();
			foreach (string resourceName in thisExe.GetManifestResourceNames())
			{
				if (resourceName.EndsWith(".DuplicateButtonImage.png"))
				{
					// The stream is not disposed, because a Bitmap built from a stream needs that
					// stream to stay open for the image's lifetime.
					System.IO.Stream s = thisExe.GetManifestResourceStream(resourceName);
					_duplicateButtonImage = new Bitmap(s);
					break;
				}
			}
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Creates the <see cref="T:System.ComponentModel.Design.CollectionEditor.CollectionForm"></see> to use as the properties form.
		/// This protected method can be overridden by a derived class to create a derived form.
		/// An exception is thrown if neither this method nor <see cref="CreateCollectionForm"/> is overridden.
		/// </summary>
		/// <returns>
		/// A new <see cref="T:System.ComponentModel.Design.CollectionEditor.CollectionForm"></see> to use as the properties form when editing the collection.
		/// </returns>
		protected override CollectionForm CreateCollectionForm()
		{
			// The base form is built first so that its child controls exist before
			// AddDuplicateButton searches them by name.
			_cf = base.CreateCollectionForm();
			_cf.Size = new Size(554, 388);
			// Keeps the base form's size and style and swaps only the face name for the system
			// dialog font.
			_cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
			AddDuplicateButton();
			UpdateFormCaption(_cf);
			// The form instance can be shown again. Hiding it frees the menus, and only the next
			// CreateCollectionForm call builds new ones.
			_cf.VisibleChanged += FormVisibleChanged;
			return _cf;
		}

		/// <summary>
		/// Runs on both show and hide. Only the hide transition disposes anything.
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
				if (_menu != null)
				{
					_menu.Dispose();
					_menu = null;
				}
			}
		}

		/// <summary>
		/// Finds the base dialog's private controls by their Name strings. If a name is not found,
		/// its feature is skipped; no exception is thrown.
		/// </summary>
		private void AddDuplicateButton()
		{
			_duplicateButton = new Button();
			_duplicateButton.Image = _duplicateButtonImage;
			// Starts disabled because nothing is selected yet. ListBox_SelectedIndexChanged
			// enables it.
			_duplicateButton.Enabled = false;
			_duplicateButton.Size = new Size(24, 23);
			_duplicateButton.Margin = new Padding(3, 6, 0, 0);
			_duplicateButton.Name = "duplicateButton";
			_duplicateButton.TabIndex = 5;
			_duplicateButton.Click += DuplicateButtonClick;

			Button upButton = null;
			Button downButton = null;
			TableLayoutPanel addRemoveLayout = null;
			_pg = null;
			_listBox = null;
			// Only the panel named "overArchingTableLayoutPanel" is searched, and only its direct
			// children.
			foreach (Control ctrl in _cf.Controls)
			{
				TableLayoutPanel layout = ctrl as TableLayoutPanel;
				if (layout != null && layout.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control subCtrl in layout.Controls)
					{
						if (subCtrl.Name == "upButton")
						{
							upButton = (Button)subCtrl;
						}
						else if (subCtrl.Name == "downButton")
						{
							downButton = (Button)subCtrl;
						}
						else if (subCtrl.Name == "propertyBrowser")
						{
							_pg = (PropertyGrid)subCtrl;
						}
						else if (subCtrl.Name == "listbox")
						{
							_listBox = (ListBox)subCtrl;
						}
						else if (subCtrl.Name == "addRemoveTableLayoutPanel")
						{
							addRemoveLayout = (TableLayoutPanel)subCtrl;
						}
					}
					// Placed in column 1, row 3 of the outer layout, beside the add/remove row.
					// The button is added even if none of the named children were found.
					layout.Controls.Add(_duplicateButton, 1, 3);
				}
			}

			ToolTip tt = null;
			if (_pg != null)
			{
				// Major version 6 and later get a classic ContextMenu, and earlier versions get a
				// ContextMenuStrip. PrepareMenu's vistaMode flag must match this choice.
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
				// These must agree with the initial checked states that PrepareMenu computes.
				_pg.PropertySort = PropertySort.CategorizedAlphabetical;
				_pg.HelpVisible = true;
				_pg.ToolbarVisible = false;
				// Borrows the grid's private toolbar ToolTip so the extra tooltips share its
				// component. If the field or property is missing, tt stays null and no tooltips
				// are set.
				FieldInfo fi = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
				if (fi != null)
				{
					ToolStrip toolStrip = (ToolStrip)fi.GetValue(_pg);
					if (toolStrip != null)
					{
						PropertyInfo pi = toolStrip.GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
						if (pi != null)
						{
							tt = (ToolTip)pi.GetValue(toolStrip, null);
						}
					}
				}
			}

			if (addRemoveLayout != null)
			{
				// Takes its spacing from the add/remove panel. For example, Margin.Top = 3 gives
				// Padding(3, 6, 0, 0), and with a panel height of 29 the button height is 29 - 6 =
				// 23.
				int margin = addRemoveLayout.Margin.Top;
				_duplicateButton.Margin = new Padding(margin, margin + margin, 0, 0);
				if (upButton != null)
				{
					// Width copies the up button, and height fills the add/remove panel minus the
					// doubled top margin. The size stays at 24x23 if either control is missing.
					this._duplicateButton.Size = new System.Drawing.Size(upButton.Width, addRemoveLayout.Height - (margin + margin));
				}
			}

			if (tt != null)
			{
				if (upButton != null)
				{
					// Text is looked up through the localizer, so the English string is the lookup
					// key.
					tt.SetToolTip(upButton, C1Localizer.GetString("Move the selected item up"));
				}
				if (downButton != null)
				{
					tt.SetToolTip(downButton, C1Localizer.GetString("Move the selected item down"));
				}
				tt.SetToolTip(_duplicateButton, C1Localizer.GetString("Duplicate the selected item"));
			}

			if (_listBox != null)
			{
				_listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
			}
		}

		private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// An index of -1 means no selection.
			_duplicateButton.Enabled = _listBox.SelectedIndex >= 0;
		}

		private void DuplicateButtonClick(object sender, EventArgs e)
		{
			// The null-check on _listBox comes first because the control lookup may have failed.
			int idx = _listBox != null ? _listBox.SelectedIndex : -1;
			if (idx >= 0 && !_cf.IsDisposed)
			{
				// List entries are the base dialog's wrapper objects, and the real collection item
				// is read from their "Value" property. If that property is absent, the click does
				// nothing.
				object selItem = _listBox.Items[idx];
				PropertyInfo pi = selItem.GetType().GetProperty("Value");
				if (pi != null)
				{
					object selObj = pi.GetValue(selItem, null);
					// The private base method runs the dialog's normal add path, including
					// CreateInstance, undo and list refresh. Going through it makes the clone look
					// exactly like a newly added item.
					MethodInfo mi = _cf.GetType().GetMethod("CreateAndAddInstance", BindingFlags.Instance | BindingFlags.NonPublic);
					if (selObj is ICloneable && mi != null)
					{
						_itemToClone = (ICloneable)selObj;
						// The type argument is not what is used here: CreateInstance ignores it
						// while _itemToClone is set.
						mi.Invoke(_cf, new object[] { typeof(string) });
						// Cleared right after the call so later Add clicks create fresh items. If
						// Invoke throws, this line is skipped and the field stays set.
						_itemToClone = null;
					}
				}
			}
		}

		/// <summary>
		/// Creates a new instance of the specified collection item type.
		/// This method is called by <see cref="CreateInstance"/> to create the specified collection item type.
		/// </summary>
		/// <param name="itemType">The type of item to create.</param>
		/// <returns>A new instance of the specified object</returns>
		protected override object CreateInstance(Type itemType)
		{
			if (_itemToClone != null)
			{
				// Duplication path: the clone replaces the newly created item, whatever itemType
				// was requested.
				return _itemToClone.Clone();
			}
			return base.CreateInstance(itemType);
		}

		private System.Windows.Forms.ContextMenuStrip CreateMenuStrip()
		{
			System.Windows.Forms.ContextMenuStrip menuStrip = new System.Windows.Forms.ContextMenuStrip();
			System.Windows.Forms.ToolStripSeparator separator1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator separator2 = new System.Windows.Forms.ToolStripSeparator();
			_resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_descriptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_categorizedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_alphabeticMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			_resetMenuItem.Text = C1.Shared.Design.C1Gauge.DesignConst.ResetValueMenuItemText;
			_categorizedMenuItem.Text = C1.Shared.Design.C1Gauge.DesignConst.CategorizedMenuItemText;
			_alphabeticMenuItem.Text = C1.Shared.Design.C1Gauge.DesignConst.AlphabeticMenuItemText;
			_descriptionMenuItem.Text = C1.Shared.Design.C1Gauge.DesignConst.DescriptionMenuItemText;
			menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				_resetMenuItem,
				separator1,
				_categorizedMenuItem,
				_alphabeticMenuItem,
				separator2,
				_descriptionMenuItem});
			menuStrip.Opening += contextMenu_Opening;
			this._resetMenuItem.Click += resetMenuItem_Click;
			this._categorizedMenuItem.Click += categorizedMenuItem_Click;
			this._alphabeticMenuItem.Click += alphabeticMenuItem_Click;
			this._descriptionMenuItem.Click += descriptionMenuItem_Click;

			return menuStrip;
		}

		private System.Windows.Forms.ContextMenu CreateMenu()
		{
			System.Windows.Forms.ContextMenu menu = new System.Windows.Forms.ContextMenu();
			System.Windows.Forms.MenuItem separator1 = new System.Windows.Forms.MenuItem();
			System.Windows.Forms.MenuItem separator2 = new System.Windows.Forms.MenuItem();
			_resetMenuItem2 = new System.Windows.Forms.MenuItem();
			_descriptionMenuItem2 = new System.Windows.Forms.MenuItem();
			_categorizedMenuItem2 = new System.Windows.Forms.MenuItem();
			_alphabeticMenuItem2 = new System.Windows.Forms.MenuItem();
			// Classic menus turn an item whose text is "-" into a separator.
			separator1.Text = "-";
			separator2.Text = "-";
			_resetMenuItem2.Text = C1.Shared.Design.C1Gauge.DesignConst.ResetValueMenuItemText;
			_categorizedMenuItem2.Text = C1.Shared.Design.C1Gauge.DesignConst.CategorizedMenuItemText;
			_alphabeticMenuItem2.Text = C1.Shared.Design.C1Gauge.DesignConst.AlphabeticMenuItemText;
			_descriptionMenuItem2.Text = C1.Shared.Design.C1Gauge.DesignConst.DescriptionMenuItemText;
			menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{
				_resetMenuItem2,
				separator1,
				_categorizedMenuItem2,
				_alphabeticMenuItem2,
				separator2,
				_descriptionMenuItem2});
			// ContextMenu raises Popup where ContextMenuStrip raises Opening, so each menu kind
			// gets its own handler that passes its mode.
			menu.Popup += contextMenu2_Popup;
			this._resetMenuItem2.Click += resetMenuItem_Click;
			this._categorizedMenuItem2.Click += categorizedMenuItem_Click;
			this._alphabeticMenuItem2.Click += alphabeticMenuItem_Click;
			this._descriptionMenuItem2.Click += descriptionMenuItem_Click;

			return menu;
		}

		/// <summary>
		/// vistaMode picks which menu set to update. It must name the set that was actually built,
		/// because the other set's fields are null.
		/// </summary>
		private void PrepareMenu(bool vistaMode)
		{
			bool flag = false;
			System.Windows.Forms.GridItem gridItem = _pg.SelectedGridItem;
			// Reset is offered only for property rows; category rows and no selection leave it
			// disabled.
			if (gridItem != null && gridItem.GridItemType == System.Windows.Forms.GridItemType.Property)
			{
				System.Windows.Forms.GridItem gridItem2 = gridItem.Parent;
				System.ComponentModel.PropertyDescriptor descriptor = gridItem.PropertyDescriptor;
				// Top-level properties are checked against the edited object. Nested properties
				// are checked against their parent property's value.
				if (gridItem2.GridItemType == System.Windows.Forms.GridItemType.Root || gridItem2.GridItemType == System.Windows.Forms.GridItemType.Category)
				{
					flag = descriptor.CanResetValue(_pg.SelectedObject);
				}
				else if (gridItem2.GridItemType == System.Windows.Forms.GridItemType.Property)
				{
					flag = descriptor.CanResetValue(gridItem2.Value);
				}
			}
			if (!vistaMode)
			{
				this._resetMenuItem.Enabled = flag;
				this._categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				this._alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				this._descriptionMenuItem.Checked = this._pg.HelpVisible;
			}
			else
			{
				this._resetMenuItem2.Enabled = flag;
				this._categorizedMenuItem2.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
				this._alphabeticMenuItem2.Checked = _pg.PropertySort == PropertySort.Alphabetical;
				this._descriptionMenuItem2.Checked = this._pg.HelpVisible;
			}
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.PrepareMenu(false);
		}

		private void contextMenu2_Popup(object sender, System.EventArgs e)
		{
			this.PrepareMenu(true);
		}

		/// <summary>
		/// The parent row decides which object owns the property and which change is reported to
		/// the designer.
		/// </summary>
		private void resetMenuItem_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.GridItem gridItem = _pg.SelectedGridItem;
			if (gridItem != null && gridItem.GridItemType == System.Windows.Forms.GridItemType.Property)
			{
				System.Windows.Forms.GridItem gridItem2 = gridItem.Parent;
				System.ComponentModel.PropertyDescriptor descriptor = gridItem.PropertyDescriptor;
				Object par = _pg.SelectedObject;
				PropertyDescriptor pDesc = null;
				object pComponent = null;
				// For a top-level property, pDesc stays null and the change is reported on the
				// property itself, with old and new values.
				if (gridItem2.GridItemType == System.Windows.Forms.GridItemType.Root || gridItem2.GridItemType == System.Windows.Forms.GridItemType.Category)
				{
					pComponent = par;
				}
				else if (gridItem2.GridItemType == System.Windows.Forms.GridItemType.Property)
				{
					// For a nested property, the change is reported on the selected object's
					// parent property. This lets the designer record the whole sub-object as
					// changed.
					pDesc = gridItem2.PropertyDescriptor;
					pComponent = gridItem2.Value;
				}
				if (pComponent != null)
				{
					IComponentChangeService cs = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
					// Without the change service, no reset happens at all, but the grid is still
					// refreshed.
					if (cs != null)
					{
						if (pDesc != null)
						{
							cs.OnComponentChanging(par, pDesc);
							descriptor.ResetValue(pComponent);
							cs.OnComponentChanged(par, pDesc, null, null);
						}
						else
						{
							// Changing must precede ResetValue so that undo can capture the prior
							// state.
							cs.OnComponentChanging(pComponent, descriptor);
							object oldValue = descriptor.GetValue(pComponent);
							descriptor.ResetValue(pComponent);
							cs.OnComponentChanged(pComponent, descriptor, oldValue, descriptor.GetValue(pComponent));
						}
					}
				}
				// Refreshes even when nothing was reset, so the grid redraws the current values.
				_pg.Refresh();
			}
		}

		private void categorizedMenuItem_Click(object sender, System.EventArgs e)
		{
			_pg.PropertySort = PropertySort.CategorizedAlphabetical;
		}

		private void alphabeticMenuItem_Click(object sender, System.EventArgs e)
		{
			_pg.PropertySort = PropertySort.Alphabetical;
		}

		private void descriptionMenuItem_Click(object sender, System.EventArgs e)
		{
			// Toggles the help pane, and PrepareMenu mirrors the result as the item's check mark.
			_pg.HelpVisible = !_pg.HelpVisible;
		}

		/// <summary>
		/// Determines whether multiple selection is enabled in the collection editor.
		/// </summary>
		/// <returns>
		/// Returns a value indicating whether multiple selection is possible.
		/// </returns>
		protected override bool CanSelectMultipleInstances()
		{
			// Duplication and the reset menu both work on one selected item only.
			return false;
		}

		/// <summary>
		/// This protected method is called when the collection editor is first started.
		/// </summary>
		/// <param name="cf">The properties form that will be displayed.</param>
		protected virtual void UpdateFormCaption(Form cf)
		{
			if (Context != null)
			{
				object instance = Context.Instance;
				PropertyDescriptor pd = Context.PropertyDescriptor;
				if (instance != null && pd != null)
				{
					// Reduces the full type name to its last dotted segment. For example,
					// "A.B.C1Gauge" with property "Shapes" gives "C1Gauge.Shapes Collection
					// Editor".
					string s = instance.GetType().ToString();
					s = s.Substring(s.LastIndexOf('.') + 1);
					cf.Text = String.Format(C1Localizer.GetString("{0}.{1} Collection Editor"), s, pd.Name);
				}
			}
		}

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string s = value.GetType().ToString();
				// Skips the dot plus the next seven characters. For example,
				// "C1.Web.UI.Controls.C1Gauge.C1GaugeEllipse" gives "Ellipse". A final segment
				// shorter than seven characters makes Substring throw.
				s = s.Substring(s.LastIndexOf('.') + 8);
				PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(value).Find("Name", false);
				if (pd != null)
				{
					// The cast assumes a property named "Name" holds a string. Empty or null names
					// leave only the type text, e.g. "Ellipse"; otherwise the result looks like
					// "Ellipse [Needle1]".
					string objStrValue = (string)pd.GetValue(value);
					if (!String.IsNullOrEmpty(objStrValue))
					{
						s = String.Format("{0} [{1}]", s, objStrValue);
					}
				}
				return s;
			}
			return base.GetDisplayText(value);
		}

		/// <summary>
		/// Edits the specified value using the editor style provided by <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see>.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>
		/// The new value of the object. If the value of the object has not changed, this returned value should be the same as the set value.
		/// </returns>
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// The gauge editor extends CollectionEditor to call IComponentChangeService.
			// That is why this code is required.
			IComponentChangeService cs = null;
			object component = null;
			// Only applies when editing is started from a smart-tag action list. There the edited
			// component is the action list's component, not the context instance.
			if (context != null && context.Instance != null && provider != null && context.Instance is DesignerActionList)
			{
				cs = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
				DesignerActionList dal = (DesignerActionList)context.Instance;
				component = dal.Component;
			}

			if (cs != null)
			{
				// Wraps the whole dialog session in one changing/changed pair with no member, so
				// the designer treats it as a single change of the component.
				cs.OnComponentChanging(component, null);
			}
			object v = base.EditValue(context, provider, value);
			if (cs != null)
			{
				cs.OnComponentChanged(component, null, null, null);
			}
			return v;
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection editor for the shape cap collection.
	/// </summary>
	public class CapCircleCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:CapCircleCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public CapCircleCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeCapCircle) };
		}

		//This method is overriden to avoid calling IComponentChangeService twice on the same object
		//In our case Cap shows the InPlace UI editor, and if it is called twice in IComponentChangeService, the
		//designer is marked as dirty twice, which puts the Undo into some kind of mess.
		/// <summary>
		/// Sets the specified array of items as the items in the collection.
		/// </summary>
		/// <param name="editValue">The current object being edited.</param>
		/// <param name="value">An array of objects to set as the collection items.</param>
		/// <returns>
		/// The newly created collection object or, otherwise, the collection that was passed in during editValue.
		/// </returns>
		protected override object SetItems(object editValue, object[] value)
		{
			// Stays null unless the change-notified path below runs. The final fallback then calls
			// the base method exactly once.
			object setResult = null;
			if (this.Context != null)
			{
				C1GaugeCap cap = this.Context.Instance as C1GaugeCap;
				if (cap != null)
				{
					C1GaugeBase gauage = cap.Owner;
					PropertyDescriptor descr = System.ComponentModel.TypeDescriptor.GetProperties(gauage).Find("Cap", false);
					IComponentChangeService cs = null;
					// Change notifications are raised only for a sited gauge in design mode.
					if (gauage.Site != null && gauage.Site.DesignMode)
					{
						cs = (IComponentChangeService)gauage.Site.GetService(typeof(IComponentChangeService));
					}
					if (descr != null && cs != null)
					{
						// If OnComponentChanging throws, for example because the change is vetoed,
						// the error is shown and the items are then set without notification by
						// the fallback below.
						bool err = false;
						try
						{
							cs.OnComponentChanging(gauage, descr);
						}
						catch (Exception ex1)
						{
							err = true;
							IUIService ui = (IUIService)gauage.Site.GetService(typeof(IUIService));
							if (ui != null)
							{
								ui.ShowError(ex1);
							}
						}
						if (!err)
						{
							// OnComponentChanged is raised once, on the owning gauge's "Cap"
							// property, and only after the items are set.
							setResult = base.SetItems(editValue, value);
							cs.OnComponentChanged(gauage, descr, null, null);
						}
					}
				}
			}

			// Also reached when the base SetItems itself returned null, which causes a second
			// call.
			if (setResult == null)
			{
				setResult = base.SetItems(editValue, value);
			}
			return setResult;
		}
	}

	/// <summary>
	/// Provides the collection editor for shape clippings.
	/// </summary>
	public class ClippingCollectionEditor : BaseCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the ClippingCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public ClippingCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeClipping) };
		}

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			// Uses the item's own ToString for display.
			if (value == null)
			{
				return base.GetDisplayText(value);
			}
			return value.ToString();
		}

		/// <summary>
		/// This protected method is called when the collection editor is first started.
		/// </summary>
		/// <param name="cf">The properties form that will be displayed.</param>
		protected override void UpdateFormCaption(Form cf)
		{
			// Fixed caption, so the owner and property names are not included.
			cf.Text = C1Localizer.GetString("Shape Clippings");
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common items.
	/// </summary>
	public class CommonItemCollectionEditor : BaseCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonItemCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonItemCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string s = value.GetType().ToString();
				// Skips the dot plus six characters. For example, "...C1Gauge.CommonShape" gives
				// "Shape". A final segment shorter than six characters makes Substring throw.
				s = s.Substring(s.LastIndexOf('.') + 7);
				PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(value).Find("Name", false);
				if (pd != null)
				{
					string objStrValue = (string)pd.GetValue(value);
					if (!String.IsNullOrEmpty(objStrValue))
					{
						// The name comes first, e.g. "[Frame]: Shape", unlike the base format,
						// which puts the type first.
						s = String.Format("[{0}]: {1}", objStrValue, s);
					}
				}
				return s;
			}
			return base.GetDisplayText(value);
		}
		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common borders.
	/// </summary>
	public class CommonBorderCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonBorderCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonBorderCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonBorder) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common fillings.
	/// </summary>
	public class CommonFillingCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonFillingCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonFillingCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonFilling) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common fonts.
	/// </summary>
	public class CommonFontCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonFontCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonFontCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonFont) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common gradients.
	/// </summary>
	public class CommonGradientCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonGradientCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonGradientCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonGradient) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common Images.
	/// </summary>
	public class CommonImageCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonImageCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonImageCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonImage) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common shadows.
	/// </summary>
	public class CommonShadowCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonShadowCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonShadowCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonShadow) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common shapes.
	/// </summary>
	public class CommonShapeCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonShapeCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonShapeCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonShape) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common colormaps.
	/// </summary>
	public class CommonColorMapCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonColorMapCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonColorMapCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonColorMap) };
		}

		#endregion
	}

	/// <summary>
	/// Provides the collection editor for common imagemaps.
	/// </summary>
	public class CommonImageMapCollectionEditor : CommonItemCollectionEditor
	{
		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the CommonImageMapCollectionEditor class using the specified collection type.
		/// </summary>
		/// <param name="type">The type of the collection for this editor to edit.</param>
		public CommonImageMapCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1.Web.UI.Controls.C1Gauge.CommonImageMap) };
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection editor for the decorator collection.
	/// </summary>
	public class DecoratorCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DecoratorCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public DecoratorCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] {
				typeof(C1GaugeMarks),
				typeof(C1GaugeLabels),
				typeof(C1GaugeSingleMark),
				typeof(C1GaugeSingleLabel),
				typeof(C1GaugeRange)
			};
		}
	}

	/// <summary>
	/// Represents a collection editor for the gauge objects collection.
	/// </summary>
	public class GaugeCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:GaugeCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public GaugeCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			// C1GaugeBase is the only listed type. New items come from CreateInstance, not from
			// constructing this type directly.
			return new Type[] {typeof(C1GaugeBase)};
		}

		/// <summary>
		/// Creates a new instance of the specified collection item type.
		/// This method is called by <see cref="M:System.ComponentModel.Design.CollectionEditor.CreateInstance(System.Type)"></see> to create the specified collection item type.
		/// </summary>
		/// <param name="itemType">The type of item to create.</param>
		/// <returns>
		/// A new instance of the specified object.
		/// </returns>
		protected override object CreateInstance(Type itemType)
		{
			// Duplication takes priority over showing the new-gauge form.
			if (_itemToClone != null)
			{
				return _itemToClone.Clone();
			}
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			// Creation is delegated to NewGaugeForm, which receives the designer host.
			return C1.Shared.Design.C1Gauge.NewGaugeForm.CreateGauge(host);
		}

		/// <summary>
		/// Gets the objects contained in the specified component.
		/// </summary>
		/// <param name="instance">The object to examine for contained objects.</param>
		/// <returns>
		/// An array of objects contained in the specified object; or, if there are no objects
		/// contained in the specified component, an empty array.
		/// </returns>
		protected override IList GetObjectsFromInstance(object instance)
		{
			// Each gauge is edited as a single object in the property grid. A null instance yields
			// null instead of an empty list.
			ArrayList l = null;
			if (instance != null)
			{
				l = new ArrayList();
				l.Add(instance);
			}
			return l;
		}

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				string s;
				PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(value).Find("Name", false);
				if (pd != null)
				{
					s = (string)pd.GetValue(value);
					if (!string.IsNullOrEmpty(s))
					{
						// A named gauge shows only its name in brackets, e.g. "[Main]". Without a
						// name, the last type segment is shown instead.
						return String.Format("[{0}]", s);
					}
				}
				s = value.GetType().ToString();
				return s.Substring(s.LastIndexOf('.') + 1);
			}
			return base.GetDisplayText(value);
		}
	}

	/// <summary>
	/// Represents a collection editor for the pointer collection.
	/// </summary>
	public class PointerCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:PointerCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public PointerCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugePointer) };
		}
	}

	/// <summary>
	/// Represents a collection editor for the shape collection.
	/// </summary>
	public class ShapeCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ShapeCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public ShapeCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] {
				typeof(C1GaugeCaption),
				typeof(C1GaugeEllipse),
				typeof(C1GaugeImage),
				typeof(C1GaugeRectangle),
				typeof(C1GaugeSector),
				typeof(C1GaugeSegment)
			};
		}
	}

	/// <summary>
	/// Represents a collection editor for the value color collection.
	/// </summary>
	public class ValueColorCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ValueColorCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public ValueColorCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeValueColor) };
		}

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			if (value == null)
			{
				return base.GetDisplayText(value);
			}
			return value.ToString();
		}

		/// <summary>
		/// This protected method is called when the collection editor is first started.
		/// </summary>
		/// <param name="cf">The properties form that will be displayed.</param>
		protected override void UpdateFormCaption(Form cf)
		{
			cf.Text = C1Localizer.GetString("Decorator Value Colors");
		}
	}

	/// <summary>
	/// Represents a collection editor for the value image collection.
	/// </summary>
	public class ValueImageCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ValueImageCollectionEditor"/> class with specified type of the collection.
		/// </summary>
		/// <param name="type">The type of collection.</param>
		public ValueImageCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Returns the types of new items that can be created for this collection.
		/// </summary>
		/// <returns>
		/// An array of type entries for types that the user can create.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(C1GaugeValueImage) };
		}

		/// <summary>
		/// Gets the display text for a collection item.
		/// </summary>
		/// <param name="value">The collection item from which to retrieve display text.</param>
		/// <returns>
		/// The display text for the specified collection item.
		/// </returns>
		protected override string GetDisplayText(object value)
		{
			if (value == null)
			{
				return base.GetDisplayText(value);
			}
			return value.ToString();
		}

		/// <summary>
		/// This protected method is called when the collection editor is first started.
		/// </summary>
		/// <param name="cf">The properties form that will be displayed.</param>
		protected override void UpdateFormCaption(Form cf)
		{
			cf.Text = C1Localizer.GetString("Decorator Value Images");
		}
	}
}

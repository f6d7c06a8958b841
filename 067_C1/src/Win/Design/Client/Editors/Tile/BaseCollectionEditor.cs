/*
 * Extends the design-tools client collection editor with a duplicate button, a property-grid
 * context menu and captions, tooltips and menu texts that come from a host view model.
 * CreateCollectionForm stores the view-model proxy, fetches the view model through its aspect,
 * then calls UpdateControls, which finds the form's controls by name, adds the optional duplicate
 * button and swaps the grid toolbar for the context menu. The menu's sort and help choices go into
 * static fields, so every later form in the process starts with the same grid settings.
 * Duplication sets _itemToClone, calls the form's non-public PerformAdd, and CreateInstance
 * returns a host-made clone while that field is set.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'UITypeEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Aspects = Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using ClientRequests = Design.Protocol.Endpoints.Tile;
	using Req = Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Proxies = Design.Client.Proxies.Tile;
	using Endpoints = Design.Protocol.Endpoints.Tile;
	using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

	/// <summary>
	/// Base class for collection editors.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal abstract class BaseCollectionEditor : Microsoft.DotNet.DesignTools.Client.Editors.CollectionEditor
	{
		/// <summary>
		/// Static, so shared by all instances of every subclass: menu clicks write these and
		/// UpdateControls applies them to each new grid.
		/// </summary>
		private static PropertySort _lastUsedPropertySort = PropertySort.CategorizedAlphabetical;
		private static bool _lastUsedHelpVisible = true;
		/// <summary>
		/// Set by CreateCollectionForm; the control and menu fields below are filled by
		/// UpdateControls and CreateMenuStrip from this form.
		/// </summary>
		private Form _cf = null;
		private ToolStripMenuItem _resetMenuItem = null;
		private ToolStripMenuItem _categorizedMenuItem = null;
		private ToolStripMenuItem _alphabeticMenuItem = null;
		private ToolStripMenuItem _descriptionMenuItem = null;
		private ContextMenuStrip _menuStrip = null;
		private PropertyGrid _pg = null;
		private Button? _duplicateButton = null;
		private ListBox? _listBox = null;
		/// <summary>
		/// Non-null only while DuplicateButtonClick invokes PerformAdd; CreateInstance checks it to
		/// decide between cloning and normal creation.
		/// </summary>
		private object? _itemToClone = null;

		/// <summary>
		/// Source of the caption format, menu texts, tooltip texts and duplicate image; assigned
		/// only when the proxy exposes the aspect.
		/// </summary>
		private Endpoints.BaseCollectionEditorViewModel _viewModel;
		private ObjectProxy _viewModelProxy;

		protected BaseCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		/// <summary>
		/// The collection list box of the collection editor form.
		/// </summary>
		protected ListBox ListBox
		{
			get { return _listBox; }
		}

		/// <summary>
		/// The model representing the collection editor.
		/// </summary>
		protected ObjectProxy ViewModelProxy
		{
			get { return _viewModelProxy; }
		}

		protected override ICollectionForm CreateCollectionForm(Microsoft.DotNet.DesignTools.Client.Proxies.ObjectProxy viewModel)
		{
			ICollectionForm cf = base.CreateCollectionForm(viewModel);
			_viewModelProxy = viewModel;

			if (viewModel.TryGetAspect(out Proxies.BaseCollectionEditorViewModelAspect? aspect))
			{
				// The edited property's current value on the edited instance is what the aspect
				// turns into a view model.
				object? value = Context.PropertyDescriptor.GetValue(Context.Instance);
				_viewModel = aspect.GetViewModel(value)!;
			}

			_cf = (Form)cf;
			// The size is fixed at 560x405, and the font keeps the form's size and style but
			// switches to the dialog font family.
			this._cf.Size = new Size(560, 405);
			this._cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, this._cf.Font.Style);

			// Must follow the view-model lookup above, because both calls read strings from
			// _viewModel.
			UpdateControls();
			UpdateFormCaption(_cf);

			// use event delegate instead of extended control/form
			_cf.VisibleChanged += new EventHandler(FormVisibleChanged);
			return cf;
		}

		/// <summary>
		/// Whatever the base call assigns to these fields while it runs (for example through
		/// CreateCollectionForm) is overwritten afterwards with the references held before the
		/// call.
		/// </summary>
		public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		{
			// preserve control references from base method
			Form cf = _cf;
			ToolStripMenuItem resetMenuItem = _resetMenuItem;
			ToolStripMenuItem categorizedMenuItem = _categorizedMenuItem;
			ToolStripMenuItem alphabeticMenuItem = _alphabeticMenuItem;
			ToolStripMenuItem descriptionMenuItem = _descriptionMenuItem;
			ContextMenuStrip menuStrip = _menuStrip;
			PropertyGrid pg = _pg;
			Button? duplicateButton = _duplicateButton;
			ListBox? listBox = _listBox;

			object? ret = base.EditValue(context, provider, value);

			// restore control reference from base method
			_cf = cf;
			_resetMenuItem = resetMenuItem;
			_categorizedMenuItem = categorizedMenuItem;
			_alphabeticMenuItem = alphabeticMenuItem;
			_descriptionMenuItem = descriptionMenuItem;
			_menuStrip = menuStrip;
			_pg = pg;
			_duplicateButton = duplicateButton;
			_listBox = listBox;

			return ret;
		}

		protected override object? CreateInstance(Type itemType)
		{
			// The itemType argument is ignored here, and the host's clone of the selected item is
			// returned instead of a new instance.
			if (_itemToClone != null)
			{
				object? result = ViewModelProxy.Client.SendRequest<ClientRequests.CloneItemResponse>(new ClientRequests.CloneItemRequest(_itemToClone)).Clone;
				return result;
			}

			return base.CreateInstance(itemType);
		}

		/// <summary>
		/// The view model's CollectionEditor string is a format string: {0} gets the instance's
		/// type identity name and {1} the property name, e.g. "Tiles" for a property named Tiles.
		/// Without a descriptor or instance the base caption stays.
		/// </summary>
		protected virtual void UpdateFormCaption(Form cf)
		{
			PropertyDescriptor? pd = Context?.PropertyDescriptor;

			if (pd != null && Context?.Instance != null)
			{
				string componentName = Context.Instance.GetTypeIdentity().Name;
				cf.Text = string.Format(_viewModel.CollectionEditor, componentName, pd.Name);
			}
		}

		/// <summary>
		/// Read once per form creation by UpdateControls; subclasses return true to get the
		/// duplicate button.
		/// </summary>
		protected virtual bool SupportsItemDuplication()
		{
			return false;
		}

		/// <summary>
		/// List box entries are wrappers, and their public "Value" property is read by reflection;
		/// a wrapper type without it yields null.
		/// </summary>
		protected static object? GetItemValue(object item)
		{
			PropertyInfo? prop = item.GetType().GetProperty("Value");
			return prop?.GetValue(item, null);
		}

		// event handler to clean up context menu
		private void FormVisibleChanged(object? sender, EventArgs e)
		{
			Form cf = (Form)sender!;
			// Disposes the menu when the form is hidden and nulls the field, so a later hide does
			// nothing.
			if (!cf.Visible && _menuStrip != null)
			{
				_menuStrip.Dispose();
				_menuStrip = null!;
			}
		}

		private void DuplicateButtonClick(object? sender, EventArgs e)
		{
			int index = _listBox != null ? _listBox.SelectedIndex : -1;
			// Index -1 means no selection; a disposed form cannot receive the add.
			if (index < 0 || _cf!.IsDisposed)
			{
				return;
			}

			object? item = BaseCollectionEditor.GetItemValue(_listBox!.Items[index]);
			if (item == null)
			{
				return;
			}

			var itemProxy = item.ToObjectProxy();
			// PerformAdd is looked up as a non-public instance method on the form's runtime type;
			// if it is absent the click does nothing.
			MethodInfo? method = _cf.GetType().GetMethod("PerformAdd", BindingFlags.Instance | BindingFlags.NonPublic);

			// Only items whose proxy reports ICloneable are duplicated; the field is cleared right
			// after the call so later adds create fresh items.
			if (itemProxy.Is(typeof(ICloneable).FullName) && method != null)
			{
				_itemToClone = item;
				method.Invoke(_cf, new object[] { typeof(string) });
				_itemToClone = null;
			}
		}

		private void contextMenu_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
		{
			PrepareMenu();
		}

		private void resetMenuItem_Click(object? sender, System.EventArgs e)
		{
			GridItem? item = _pg.SelectedGridItem;
			// Only property rows can be reset; for other rows nothing happens, not even the
			// refresh.
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor pdChild = item.PropertyDescriptor!;
				object? primOwner = _pg.SelectedObject;
				object? secOwner = null;
				PropertyDescriptor? pdOwner = null;

				// Top-level rows (parent Root or Category) are reset on the selected object. A
				// nested row is reset on its parent row's value, while the notification names the
				// selected object and the parent's descriptor so the outer property is recorded as
				// changed. Any other parent type leaves secOwner null and resets nothing.
				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					secOwner = primOwner;
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					pdOwner = parent.PropertyDescriptor;
					secOwner = parent.Value;
				}

				if (secOwner != null)
				{
					IComponentChangeService? changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

					// for change notification we provide the descriptor for the primary owning property (if any)
					if (changeService != null)
					{
						if (pdOwner != null)
						{
							changeService.OnComponentChanging(primOwner, pdOwner);
							pdChild.ResetValue(secOwner);
							changeService.OnComponentChanged(primOwner, pdOwner, null, null);
						}
						else
						{
							changeService.OnComponentChanging(secOwner, pdChild);
							// Old and new values are read around the reset for the change
							// notification; the nested branch above passes null for both.
							object? oldValue = pdChild.GetValue(secOwner);   // old value could still be the same if reset is not supported
							pdChild.ResetValue(secOwner);
							changeService.OnComponentChanged(secOwner, pdChild, oldValue, pdChild.GetValue(secOwner));
						}
					}
				}
				_pg.Refresh();
			}
		}

		private void categorizedMenuItem_Click(object? sender, System.EventArgs e)
		{
			_pg.PropertySort = PropertySort.CategorizedAlphabetical;
			// Remembered so the next editor form opens with the same sort.
			_lastUsedPropertySort = _pg.PropertySort;
		}

		private void alphabeticMenuItem_Click(object? sender, System.EventArgs e)
		{
			_pg.PropertySort = PropertySort.Alphabetical;
			_lastUsedPropertySort = _pg.PropertySort;
		}

		private void descriptionMenuItem_Click(object? sender, System.EventArgs e)
		{
			_pg.HelpVisible = !_pg.HelpVisible;
			// Toggles the description pane and remembers the result for later forms.
			_lastUsedHelpVisible = _pg.HelpVisible;
		}

		// enable duplicate button iff list box has selection
		private void ListBox_SelectedIndexChanged(object? sender, EventArgs e)
		{
			// Subscribed only when a duplicate button exists (see UpdateControls), which is what
			// the null-forgiving accesses rely on.
			_duplicateButton!.Enabled =  _listBox!.SelectedIndex >= 0;
		}

		private void UpdateControls()
		{
			// create new "duplicate" button
			Button? duplicateButton = null;
			if (SupportsItemDuplication())
			{
				duplicateButton = new Button();
				_duplicateButton = duplicateButton;
				// The image comes from the view model's image proxy and may be null; the button
				// starts disabled until the list has a selection.
				this._duplicateButton.Image = _viewModel.DuplicateButtonImage?.ToProxy().GetAspect<ImageAspect>().AsImage();
				this._duplicateButton.Enabled = false;
				this._duplicateButton.Size = new System.Drawing.Size(24, 23);
				this._duplicateButton.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
				this._duplicateButton.Name = "duplicateButton";
				this._duplicateButton.TabIndex = 5;
				this._duplicateButton.Click += new System.EventHandler(this.DuplicateButtonClick);
			}

			// traverse UI controls to obtain references to controls
			Button? upButton = null;
			Button? downButton = null;
			TableLayoutPanel? buttonPanel = null;
			// Cleared first so that references to a previous form's controls are not kept when the
			// new form lacks these names.
			_pg = null!;
			_listBox = null!;

			// Only the top-level panel named "overArchingTableLayoutPanel" is searched, and its
			// direct children are matched by Name; a child with a matching name but another
			// control type makes the cast throw.
			System.Windows.Forms.Layout.ArrangedElementCollection controls = this._cf!.Controls;
			foreach (Control control in controls)
			{
				if (control is TableLayoutPanel panel && panel.Name == "overArchingTableLayoutPanel")
				{
					foreach (Control childControl in panel.Controls)
					{
						switch (childControl.Name)
						{
							case "upButton":
								upButton = (Button)childControl;
								break;

							case "downButton":
								downButton = (Button)childControl;
								break;

							case "propertyBrowser":
								_pg = (PropertyGrid)childControl;
								break;

							case "listbox":
								_listBox = (ListBox)childControl;
								break;

							case "addRemoveTableLayoutPanel":
								buttonPanel = (TableLayoutPanel)childControl;
								break;

							default:
								break;
						}
					}

					// Only the first matching panel is used, and the duplicate button goes into
					// column 1, row 3 of it.
					if (duplicateButton == null)
					{
						break;
					}

					// add our new control to the UI
					panel.Controls.Add(duplicateButton, 1, 3);
					break;
				}
			}

			ToolTip? toolTip = null;
			// The context menu and remembered settings are applied only when the grid was found.
			if (_pg != null)
			{
				// add new context menu to the PropertyGrid
				_menuStrip = CreateMenuStrip();
				_pg.ContextMenuStrip = _menuStrip;
				_pg.PropertySort = _lastUsedPropertySort;
				_pg.HelpVisible = _lastUsedHelpVisible;

				// hide the toolbar and obtain the tooltip of its tool strip
				_pg.ToolbarVisible = false;

				// The hidden toolbar's ToolTip is reused through the private "toolStrip" field and
				// the non-public "ToolTip" property; if either is missing, toolTip stays null and
				// no button gets a tooltip.
				FieldInfo? toolStripFieldInfo = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.NonPublic | BindingFlags.Instance);
				if (toolStripFieldInfo != null)
				{
					ToolStrip? toolStrip = (ToolStrip?)toolStripFieldInfo.GetValue(_pg);
					if (toolStrip != null)
					{
						PropertyInfo? toolTipPropertyInfo = toolStrip.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
						if (toolTipPropertyInfo != null)
						{
							toolTip = (ToolTip?)toolTipPropertyInfo.GetValue(toolStrip, null);
						}
					}
				}
			}

			// set tooltips of the buttons
			if (toolTip != null)
			{
				if (upButton != null)
				{
					toolTip.SetToolTip(upButton, _viewModel.MoveItemUp);
				}

				if (downButton != null)
				{
					toolTip.SetToolTip(downButton, _viewModel.MoveItemDown);
				}

				if (duplicateButton != null)
				{
					toolTip.SetToolTip(duplicateButton, _viewModel.DuplicateItem);
				}
			}

			// place new button in button panel next to existing
			if (duplicateButton != null)
			{
				if (buttonPanel != null)
				{
					// With a panel top margin of 3 the button margin becomes (3,6,0,0), and a
					// 29-pixel panel gives a height of 29-3-3=23; the width matches the up button.
					int margin = buttonPanel.Margin.Top;
					this._duplicateButton!.Margin = new System.Windows.Forms.Padding(margin, margin + margin, 0, 0);
					if (upButton != null)
					{
						this._duplicateButton.Size = new System.Drawing.Size(upButton.Width, buttonPanel.Height - margin - margin);
					}
				}
				if (_listBox != null)
				{
					this._listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
				}
			}
		}

		/// <summary>
		/// The items are kept in fields because PrepareMenu and the click handlers use them. The
		/// order is Reset, separator, Categorized, Alphabetical, separator, Description.
		/// </summary>
		private ContextMenuStrip CreateMenuStrip()
		{
			// create context menu strip and toolstrip menu items
			ContextMenuStrip menuStrip = new ContextMenuStrip();
			ToolStripSeparator separatorA = new ToolStripSeparator();
			ToolStripSeparator separatorB = new ToolStripSeparator();
			_resetMenuItem = new ToolStripMenuItem();
			_descriptionMenuItem = new ToolStripMenuItem();
			_categorizedMenuItem = new ToolStripMenuItem();
			_alphabeticMenuItem = new ToolStripMenuItem();

			menuStrip.Items.AddRange(new ToolStripItem[] { _resetMenuItem, separatorA, _categorizedMenuItem, _alphabeticMenuItem, separatorB, _descriptionMenuItem });

			_resetMenuItem.Text = _viewModel.ResetValueMenuItemText;
			_categorizedMenuItem.Text = _viewModel.CategorizedMenuItemText;
			_alphabeticMenuItem.Text = _viewModel.AlphabeticMenuItemText;
			_descriptionMenuItem.Text = _viewModel.DescriptionMenuItemText;

			// add event handlers for context menu and strip
			menuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
			_resetMenuItem.Click += new System.EventHandler(resetMenuItem_Click);
			_categorizedMenuItem.Click += new System.EventHandler(categorizedMenuItem_Click);
			_alphabeticMenuItem.Click += new System.EventHandler(alphabeticMenuItem_Click);
			_descriptionMenuItem.Click += new System.EventHandler(descriptionMenuItem_Click);

			return menuStrip;
		}

		/// <summary>
		/// Runs on every menu opening. Reset is enabled only when CanResetValue holds for the same
		/// owner that resetMenuItem_Click would reset.
		/// </summary>
		private void PrepareMenu()
		{
			// compute reset button state
			bool enabled = false;
			GridItem? item = _pg.SelectedGridItem;
			if (item != null && item.GridItemType == GridItemType.Property)
			{
				GridItem parent = item.Parent;
				PropertyDescriptor pdChild = item.PropertyDescriptor!;

				if (parent.GridItemType == GridItemType.Root || parent.GridItemType == GridItemType.Category)
				{
					enabled = pdChild.CanResetValue(_pg.SelectedObject);
				}
				else if (parent.GridItemType == GridItemType.Property)
				{
					enabled = pdChild.CanResetValue(parent.Value);
				}
			}
			// The check marks below show the grid's current sort and help state, which may differ
			// from the static defaults.
			_resetMenuItem.Enabled = enabled;

			// set check state of sorting and view options
			_categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
			_alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
			_descriptionMenuItem.Checked = _pg.HelpVisible;
		}
	}
}

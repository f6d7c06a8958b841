/*
 * Provides a dialog for editing a collection that belongs to the value in EditValue: it lists the
 * collection's items, lets the user add, insert, reorder and delete them, and shows the selected
 * items in a property grid. The item list comes from the design tools client through
 * GetItemsRequest, and every edit sends a matching Create, Insert, Move or Remove request. Each
 * edit also changes the list box in the same step, so both orders stay in line. Edits are wrapped
 * between Context.OnComponentChanging and OnComponentChanged. In inherit mode, list box positions
 * differ from collection positions, so collection indices are fetched per item with
 * GetItemIndexRequest. Static fields carry the window size, position and grid settings from one
 * instance of the form to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Design.Util;
using C1.Win.Design.Client.Editors.InputPanel;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Client.Enums.InputPanel;
using C1.Win.Design.Client.Proxies.InputPanel;
using C1.Win.Design.Protocol.Endpoints.InputPanel;
using C1.Win.Design.Client.Editors.Generic;

namespace C1.Win.Design.Client.Editors.InputPanel
{
	internal class InputCollectionForm : Form
	{
		/// <summary>
		/// Row height of the members list at 96 DPI, matching the designer value; OnDpiChanged
		/// rescales it through Scale.
		/// </summary>
		const int ListItemHeight = 20;

		private const int DefaultDPI = 96;
		/// <summary>
		/// Set to DeviceDpi / 96 on each DPI change, e.g. 144 DPI gives 1.5, so
		/// Scale(ListItemHeight) becomes 30.
		/// </summary>
		private float _scaleFactor = 1.0f;
		private int _lastDpi = DefaultDPI;
		private const int ComboItemHeight = 18;
		/// <summary>
		/// The type drop-down shows at most this many rows before it scrolls; see FillComboBox.
		/// </summary>
		private const int ComboMaxCount = 18;

		private const int ImageSize = 16;

		/// <summary>
		/// These statics are shared by every instance in the process; SaveFormSettings writes them
		/// on close, and the constructor reads them back only after _hasSavedSettings has been set.
		/// </summary>
		private static Size _formSize;
		private static Point _formLocation;
		private static PropertySort _propertySort;
		private static bool _helpVisible;
		private static bool _hasSavedSettings = false;

		/// <summary>
		/// Caches one ItemType per NewItemType, filled by GetTypeItem, so combo entries and list
		/// entries of the same type share one object and one icon.
		/// </summary>
		private readonly List<ItemType> _typeList = new List<ItemType>();

		private readonly InputCollectionEditor _collectionEditor;
		private readonly ItemViewModel _inputComponent;
		private readonly InputCollectionFormViewModel _formViewModel;

		private readonly IDesignToolsClient _client;

		/// <summary>
		/// Holds the list box's selected-items collection once OnSelectionChanged has run; it is
		/// null before that and after UpdateItemList, and the button handlers check for that.
		/// </summary>
		private ListBox.SelectedObjectCollection _selectedItems;

		/// <summary>
		/// While above zero, SelectedIndexChanged events do not refresh the grid and buttons;
		/// ResumeSelection does one refresh when the count drops back to zero.
		/// </summary>
		private int _selectionSuspendCount = 0;
		/// <summary>
		/// True when the server returned more components than the list shows, so a list position no
		/// longer equals the index in the collection.
		/// </summary>
		private bool _inheritMode;
		/// <summary>
		/// The owner of the collection being edited; it is passed in every request sent to the
		/// client.
		/// </summary>
		private object _value = null;

		/// <summary>
		/// The 96-DPI originals are kept unchanged, so the working images below can be recreated
		/// when the DPI returns to 96.
		/// </summary>
		private readonly Bitmap _moveUpButtonImage96;
		private readonly Bitmap _moveUpButtonDisabledImage96;
		private readonly Bitmap _moveDownButtonImage96;
		private readonly Bitmap _moveDownButtonDisabledImage96;
		private readonly Bitmap _deleteButtonImage96;
		private readonly Bitmap _deleteButtonDisabledImage96;
		private readonly Bitmap _insertBeforeButtonImage96;
		private readonly Bitmap _insertAfterButtonImage96;

		/// <summary>
		/// These working images are what the buttons show; OnDpiChanged replaces them.
		/// </summary>
		private Bitmap _moveUpButtonImage;
		private Bitmap _moveUpButtonDisabledImage;
		private Bitmap _moveDownButtonImage;
		private Bitmap _moveDownButtonDisabledImage;
		private Bitmap _deleteButtonImage;
		private Bitmap _deleteButtonDisabledImage;
		private Bitmap _insertBeforeButtonImage;
		private Bitmap _insertAfterButtonImage;

		private IContainer components;
		private Button btnOK;
		private Label label1;
		private ComboBox itemTypesComboBox;
		private Button btnAdd;
		private Button btnMoveUp;
		private Button btnMoveDown;
		private Button btnDelete;
		private Button btnCancel;
		private Label typeNameLabel;
		private Label componentLabel;
		private PropertyGridWithContextMenu grid;
		private ToolTip toolTip1;
		private ListBox itemsListBox;
		private Label label2;
		private Button btnInsertBefore;
		private Button btnInsertAfter;
		#region Constructors

		/// <summary>
		/// Takes eight button images by index 0 to 7 from one strip resource, then clones each one,
		/// so the buttons use copies and the originals stay at 96-DPI size. The controls only exist
		/// after InitializeComponent, so the other constructor must chain to this one before it
		/// touches them.
		/// </summary>
		public InputCollectionForm()
		{
			int size = 8;
			using (Image image = ResourcesService.GetImageFromResource("EditorButtons.png", System.Reflection.Assembly.GetExecutingAssembly()))
			{
				_insertBeforeButtonImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 0, size);
				_insertAfterButtonImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 1, size);
				_moveUpButtonImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 2, size);
				_moveUpButtonDisabledImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 3, size);
				_moveDownButtonImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 4, size);
				_moveDownButtonDisabledImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 5, size);
				_deleteButtonImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 6, size);
				_deleteButtonDisabledImage96 = (Bitmap)ResourcesService.ExtractImageH(image, 7, size);

				_insertBeforeButtonImage = (Bitmap)_insertBeforeButtonImage96.Clone();
				_insertAfterButtonImage = (Bitmap)_insertAfterButtonImage96.Clone();
				_moveUpButtonImage = (Bitmap)_moveUpButtonImage96.Clone();
				_moveUpButtonDisabledImage = (Bitmap)_moveUpButtonDisabledImage96.Clone();
				_moveDownButtonImage = (Bitmap)_moveDownButtonImage96.Clone();
				_moveDownButtonDisabledImage = (Bitmap)_moveDownButtonDisabledImage96.Clone();
				_deleteButtonImage = (Bitmap)_deleteButtonImage96.Clone();
				_deleteButtonDisabledImage = (Bitmap)_deleteButtonDisabledImage96.Clone();
			}
			InitializeComponent();
		}

		/// <summary>
		/// The three fields must be assigned before UpdateAppearance runs, because that method
		/// reads _inputComponent. The client is taken last, so EditValue must not be set until
		/// construction has finished, because its setter sends requests.
		/// </summary>
		internal InputCollectionForm(InputCollectionEditor collectionEditor, InputCollectionFormViewModel formViewModel, ItemViewModel inputComponent) : this()
		{
			_formViewModel = formViewModel;
			_inputComponent = inputComponent;
			_collectionEditor = collectionEditor;

			UpdateAppearance();

			// Saved size, position and grid settings are applied only after some earlier instance
			// has been closed.
			if (_hasSavedSettings)
			{
				LoadFormSettings();
			}

			btnOK.Text = _formViewModel.OK;
			label1.Text = _formViewModel.SelectItem;
			btnAdd.Text = _formViewModel.Add;
			toolTip1.SetToolTip(btnMoveUp, _formViewModel.MoveUp);
			toolTip1.SetToolTip(btnMoveDown, _formViewModel.MoveDown);
			toolTip1.SetToolTip(btnDelete, _formViewModel.Remove);
			btnCancel.Text = _formViewModel.Cancel;
			componentLabel.Text = _formViewModel.Properties;
			toolTip1.SetToolTip(btnInsertBefore, _formViewModel.InsertBefore);
			toolTip1.SetToolTip(btnInsertAfter, _formViewModel.InsertAfter);
			label2.Text = _formViewModel.Members;

			_client =
				_collectionEditor.Provider.GetRequiredService<DesignerSession>().Client;
		}
		#endregion

		/// <summary>
		/// Setting a non-null value reloads the member list from the server; setting null only
		/// stores it and leaves the list as it is.
		/// </summary>
		internal object EditValue
		{
			get { return this._value; }
			set
			{
				_value = value;
				if (value != null)
				{
					UpdateItemList();
				}
			}
		}

		/// <summary>
		/// Settings are saved on every close, whether the user chose OK or Cancel.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			SaveFormSettings();
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Recomputes the scale factor and item heights, then rebuilds the button images. At 96 DPI
		/// it reclones the originals; at any other DPI it scales the current working images in
		/// place through the ref parameter. Because SetMoveUpButtonEnabled and the related methods
		/// are not called here, each button's image is then chosen again from its Enabled state.
		/// </summary>
		protected override void OnDpiChanged(DpiChangedEventArgs e)
		{
			base.OnDpiChanged(e);

			_scaleFactor = DeviceDpi / (float)DefaultDPI;
			if (_lastDpi != DeviceDpi)
			{
				_lastDpi = DeviceDpi;
				itemTypesComboBox.ItemHeight = Scale(ComboItemHeight);
				itemsListBox.ItemHeight = Scale(ListItemHeight);
				if(DeviceDpi == DefaultDPI)
                {
					_insertBeforeButtonImage = (Bitmap)_insertBeforeButtonImage96.Clone();
					_insertAfterButtonImage = (Bitmap)_insertAfterButtonImage96.Clone();
					_moveUpButtonImage = (Bitmap)_moveUpButtonImage96.Clone();
					_moveUpButtonDisabledImage = (Bitmap)_moveUpButtonDisabledImage96.Clone();
					_moveDownButtonImage = (Bitmap)_moveDownButtonImage96.Clone();
					_moveDownButtonDisabledImage = (Bitmap)_moveDownButtonDisabledImage96.Clone();
					_deleteButtonImage = (Bitmap)_deleteButtonImage96.Clone();
					_deleteButtonDisabledImage = (Bitmap)_deleteButtonDisabledImage96.Clone();
				}
                else
                {
					ScaleBitmapLogicalToDevice(ref _insertBeforeButtonImage);
					ScaleBitmapLogicalToDevice(ref _insertAfterButtonImage);
					ScaleBitmapLogicalToDevice(ref _moveUpButtonImage);
					ScaleBitmapLogicalToDevice(ref _moveUpButtonDisabledImage);
					ScaleBitmapLogicalToDevice(ref _moveDownButtonImage);
					ScaleBitmapLogicalToDevice(ref _moveDownButtonDisabledImage);
					ScaleBitmapLogicalToDevice(ref _deleteButtonImage);
					ScaleBitmapLogicalToDevice(ref _deleteButtonDisabledImage);
				}
				// Apply the scaled images to the buttons
				btnInsertBefore.Image = _insertBeforeButtonImage;
				btnInsertAfter.Image = _insertAfterButtonImage;
				if (btnMoveUp.Enabled)
				{
					btnMoveUp.Image = _moveUpButtonImage;
				}
				else
				{
					btnMoveUp.Image = _moveUpButtonDisabledImage;
				}

				if (btnMoveDown.Enabled)
				{
					btnMoveDown.Image = _moveDownButtonImage;
				}
				else
				{
					btnMoveDown.Image = _moveDownButtonDisabledImage;
				}

				if (btnDelete.Enabled)
				{
					btnDelete.Image = _deleteButtonImage;
				}
				else
				{
					btnDelete.Image = _deleteButtonDisabledImage;
				}
			}
		}

		#region Utilities
		private void LoadFormSettings()
		{			
			Size = _formSize; // must restore size before restoring location
			// Manual is needed so that the restored Location is used instead of the CenterScreen
			// start position set in InitializeComponent.
			StartPosition = FormStartPosition.Manual;
			Location = _formLocation;

			grid.PropertySort = _propertySort;
			grid.HelpVisible = _helpVisible;
		}

		private void SaveFormSettings()
		{
			// The size is stored in design units by dividing by the auto-scale factor, e.g. a
			// width of 939 at a factor of 1.5 is stored as 626.
			_formSize = new SizeF(Size.Width / AutoScaleFactor.Width, Size.Height / AutoScaleFactor.Height).ToSize();
			_formLocation = Location;

			_propertySort = grid.PropertySort;
			_helpVisible = grid.HelpVisible;

			_hasSavedSettings = true;
		}

		/// <summary>
		/// Subscribes the grid's value-change event, replaces the default caption only when the
		/// component supplies a non-empty one, and fills the type combo.
		/// </summary>
		private void UpdateAppearance()
		{
			Font = SystemFonts.MessageBoxFont;

			btnInsertBefore.Image = this._insertBeforeButtonImage;
			btnInsertAfter.Image = this._insertAfterButtonImage;

			grid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;
			if (!string.IsNullOrEmpty(_inputComponent.EditorCaption))
			{
				Text = _inputComponent.EditorCaption;
			}
			FillComboBox();
		}
		private void FillComboBox()
		{
			itemTypesComboBox.BeginUpdate();
			itemTypesComboBox.Items.Clear();

			// Each name in ItemNames must be a NewItemType member name, because Enum.Parse throws
			// on any other string.
			var dataTypes = _inputComponent.ItemNames.Select(x => Enum.Parse(typeof(NewItemType), x)).Cast<NewItemType>().ToList();
			
			for (var i = 0; i < dataTypes.Count; i++)
				itemTypesComboBox.Items.Add(GetTypeItem(dataTypes[i]));

			int offset = Scale(2);

			// The drop-down height is capped only when there are more than 18 types, e.g. 20 types
			// with ItemHeight 18 and an offset of 2 give 18 * 18 + 2 = 326.
			if (dataTypes.Count > ComboMaxCount)
				itemTypesComboBox.DropDownHeight = ComboMaxCount * itemTypesComboBox.ItemHeight + offset;

			int defaultNewTypeIndex = _inputComponent.DefaultNewTypeIndex;

			// The default index is applied only when it is within range; otherwise nothing is
			// selected, and InsertNewItem then does nothing until the user picks a type.
			if (dataTypes.Count > defaultNewTypeIndex)
				itemTypesComboBox.SelectedIndex = defaultNewTypeIndex;

			itemTypesComboBox.EndUpdate();
		}

		/// <summary>
		/// Resets the selection state, gives the grid a site from the editor context, clears the
		/// list and disables every action button before loading members from the server.
		/// </summary>
		private void UpdateItemList()
		{
			_selectedItems = null;

			grid.Site = new PropertyGridSite(_collectionEditor.Context, grid);

			itemsListBox.BeginUpdate();
			itemsListBox.Items.Clear();

			btnInsertBefore.Enabled = false;
			btnInsertAfter.Enabled = false;
			SetMoveUpButtonEnabled(false);
			SetMoveDownButtonEnabled(false);
			SetDeleteButtonEnabled(false);

			// With no designer host, the editor is running outside the designer, so components
			// without a site are still listed.
			bool isRuntime = _collectionEditor.DesignerHost == null;

			_inheritMode = false;

			var response = _client.SendRequest<GetItemsResponse>(new GetItemsRequest(this._value));
			if ( this._value != null && response.Components.Length > 0)
			{
				foreach (var c in response.Components)
				{
					var component = c.Component as ComponentProxy;
					// At design time, components without a site are skipped, and so is any entry
					// with an empty ItemType; either skip is what later switches on inherit mode.
					if (isRuntime || component.Site != null)
					{
						if (!string.IsNullOrEmpty(c.ItemType))
						{
							var t = (NewItemType)Enum.Parse(typeof(NewItemType), c.ItemType);
							itemsListBox.Items.Add(new EditorItem(component, GetTypeItem(t)));
						}
					}
				}

				// For example, 5 returned components with 4 listed sets inherit mode.
				_inheritMode = (itemsListBox.Items.Count != response.Components.Length);

				// In practice this selects the first item whenever the list is not empty, because
				// outside inherit mode the counts are equal and non-zero. The selection change
				// then fills the grid through OnSelectionChanged.
				if (!_inheritMode || itemsListBox.Items.Count > 0)
					itemsListBox.SelectedIndex = 0;
			}

			itemsListBox.EndUpdate();
		}

		/// <summary>
		/// Does a linear search of the cache and creates and stores a descriptor with its icon on
		/// first use of a type.
		/// </summary>
		private ItemType GetTypeItem(NewItemType itemType)
		{
			ItemType typeItem = null;
			for (int i = 0; i < _typeList.Count; i++)
			{
				if (_typeList[i].NewItemType == itemType)
				{
					typeItem = _typeList[i];
					break;
				}
			}
			if (typeItem == null)
			{
				typeItem = new ItemType
				{
					NewItemType = itemType,
					Icon = GaldaZoPanelAspect.GetItemImage(itemType)
				};
				_typeList.Add(typeItem);
			}
			return typeItem;
		}

		/// <summary>
		/// The image and the Enabled flag are set together, because OnDpiChanged later relies on
		/// Enabled to pick the matching image.
		/// </summary>
		private void SetMoveUpButtonEnabled(bool enabled)
		{
			btnMoveUp.Image = enabled ? _moveUpButtonImage : _moveUpButtonDisabledImage;
			btnMoveUp.Enabled = enabled;
		}

		private void SetMoveDownButtonEnabled(bool enabled)
		{
			btnMoveDown.Image = enabled ? _moveDownButtonImage : _moveDownButtonDisabledImage;
			btnMoveDown.Enabled = enabled;
		}

		private void SetDeleteButtonEnabled(bool enabled)
		{
			btnDelete.Image = enabled ? _deleteButtonImage : _deleteButtonDisabledImage;
			btnDelete.Enabled = enabled;
		}

		/// <summary>
		/// The index is a list box position from 0 to Items.Count, where Count appends. The server
		/// creates the component in one of three ways: with the runtime flag when there is no
		/// designer host, directly for ordinary types at design time, or, for InputControlHost,
		/// from a class name the user picks in ControlHostForm. Cancelling that dialog leaves
		/// component null and the method returns.
		/// </summary>
		private void InsertNewItem(int index)
		{
			var typeItem = (ItemType)itemTypesComboBox.SelectedItem;
			if (typeItem == null || index < 0 || index > itemsListBox.Items.Count)
				return;

			ComponentProxy component = null;

			if (_collectionEditor.DesignerHost == null)
			{
				component = (ComponentProxy)_client.SendRequest<CreateItemResponse>(new CreateItemRequest(this._value, typeItem.Name, true, false)).Component;
			}
			else
			{
				if (typeItem.NewItemType != NewItemType.InputControlHost)
					component = (ComponentProxy)_client.SendRequest<CreateItemResponse>(new CreateItemRequest(this._value, typeItem.Name, false, false)).Component;
				else
				{
					using (var form = new ControlHostForm(_client))
					{
						if (form.ShowDialog() == DialogResult.OK)
						{
							var className = form.ClassName;
							component = (ComponentProxy)_client.SendRequest<CreateItemResponse>(new CreateItemRequest(this._value, className, false, true)).Component;
						}
					}
				}
			}

			if (component == null)
				return;
			
			// Fill object properties with corresponding values
			_client.SendRequest<InitializeNewItemResponse>(new InitializeNewItemRequest(component, this._value));

			// Add the component to the collection
			try
			{
				// If the context refuses the change by throwing InvalidOperationException, the
				// method returns without inserting.
				_collectionEditor.Context.OnComponentChanging();
			}
			catch (InvalidOperationException)
			{
				return;
			}

			try
			{
				var idx = index;
				// In inherit mode, the collection index defaults to the current collection length
				// (append). When a list item sits at the target position, the new item instead
				// takes that item's collection index, so it lands just before it.
				if (_inheritMode)
				{
					idx = _client.SendRequest<GetItemsResponse>(new GetItemsRequest(this._value)).Components.Length;
					if (index < itemsListBox.Items.Count)
					{
						var selected = ((EditorItem)itemsListBox.Items[index]).ComponentProxy;
						idx = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(selected)).Index;
					}
				}

				_client.SendRequest<InsertItemResponse>(new InsertItemRequest(idx, this._value, component));
				itemsListBox.Items.Insert(index, new EditorItem(component, typeItem));
			}
			finally
			{
				// Called in finally so the changing and changed notifications stay paired even if
				// a request throws.
				_collectionEditor.Context.OnComponentChanged();
			}

			// Suspending the selection makes ClearSelected and the SelectedIndex assignment
			// produce a single OnSelectionChanged.
			SuspendSelection();
			itemsListBox.ClearSelected();
			itemsListBox.SelectedIndex = index;
			ResumeSelection();
		}

		/// <summary>
		/// Returns the item's former list position, or -1 if the item is not in the list. In
		/// inherit mode, the collection index is asked for after the list entry is removed but
		/// before the server removes the item. The caller is responsible for the changing and
		/// changed notifications around this call.
		/// </summary>
		private int RemoveItem(EditorItem item)
		{
			var index = itemsListBox.Items.IndexOf(item);
			if (index >= 0 && item.ComponentProxy != null)
			{
				itemsListBox.Items.RemoveAt(index);

				var idx = index;
				if (_inheritMode)
					idx = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy)).Index;

				_client.SendRequest<ClearCollectionResponse>(new ClearCollectionRequest(item.ComponentProxy));
				_client.SendRequest<RemoveItemResponse>(new RemoveItemRequest(idx, item.ComponentProxy));
			}
			return index;
		}

		/// <summary>
		/// Moves one item by list positions. In inherit mode, both collection indices are read
		/// before the list is changed; once RemoveAt and Insert have run, the entry at toIndex is
		/// the moved item itself.
		/// </summary>
		private void MoveItem(int fromIndex, int toIndex)
		{
			var item = (EditorItem)itemsListBox.Items[fromIndex];

			try
			{
				_collectionEditor.Context.OnComponentChanging();
			}
			catch (InvalidOperationException)
			{
				return;
			}

			try
			{
				var from = fromIndex;
				var to = toIndex;

				if (_inheritMode)
				{
					var item2 = (EditorItem)itemsListBox.Items[toIndex];
					var pair = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy));
					var pair2 = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item2.ComponentProxy));

					from = pair.Index;
					to = pair2.Index;
				}

				itemsListBox.Items.RemoveAt(fromIndex);
				itemsListBox.Items.Insert(toIndex, item);

				_client.SendRequest<MoveItemResponse>(new MoveItemRequest(from, to, item.ComponentProxy));
			}
			finally
			{
				_collectionEditor.Context.OnComponentChanged();
			}

			itemsListBox.SelectedIndex = toIndex;
		}

		/// <summary>
		/// Moves every selected item into one block that starts just above the first selection. For
		/// A B C D E with C(2) and E(4) selected: C goes to 1 (A C B D E), then E goes to 2 (A C E
		/// B D), and the new selection is 1, 2. The indices are copied first because
		/// SelectedIndices changes as items move.
		/// </summary>
		private void GroupMoveUp()
		{
			var selectedIndices = itemsListBox.SelectedIndices;

			if (selectedIndices.Count == 0 || selectedIndices[0] == 0)
				return;

			var indices = new int[selectedIndices.Count];
			selectedIndices.CopyTo(indices, 0);

			try
			{
				_collectionEditor.Context.OnComponentChanging();
			}
			catch (InvalidOperationException)
			{
				return;
			}

			try
			{
				var to = indices[0] - 1;
				var toIndex = to;

				// The collection target is taken from the item that sits just above the group
				// before anything moves, and it then advances by one for each item, in step with
				// the list position.
				if (_inheritMode)
				{
					var item = (EditorItem)itemsListBox.Items[to];
					var pair = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy));

					toIndex = pair.Index;
				}

				for (int i = 0; i < indices.Length; i++)
				{
					var from = indices[i];
					var item = (EditorItem)itemsListBox.Items[from];

					var fromIndex = from;

					if (_inheritMode)
					{
						var pair = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy));
						fromIndex = pair.Index;
					}

					itemsListBox.Items.RemoveAt(from);
					itemsListBox.Items.Insert(to, item);

					_client.SendRequest<MoveItemResponse>(new MoveItemRequest(fromIndex, toIndex, item.ComponentProxy));

					indices[i] = to;
					to++;
					toIndex++;
				}
			}
			finally
			{
				_collectionEditor.Context.OnComponentChanged();
			}

			// Reselects the moved items at their new positions with selection suspended, so the
			// grid refreshes only once.
			SuspendSelection();
			itemsListBox.ClearSelected();
			for (int i = 0; i < indices.Length; i++)
			{
				itemsListBox.SetSelected(indices[i], true);
			}
			ResumeSelection();
		}

		/// <summary>
		/// Mirror of GroupMoveUp that works from the last selected item backwards. For A B C D E
		/// with A(0) and C(2) selected: to is 3, so C gives A B D C E, then A goes to 2 and gives B
		/// D A C E, and the new selection is 2, 3.
		/// </summary>
		private void GroupMoveDown()
		{
			var selectedIndices = itemsListBox.SelectedIndices;

			if (selectedIndices.Count == 0 || selectedIndices[selectedIndices.Count - 1] == itemsListBox.Items.Count - 1)
				return;

			var indices = new int[selectedIndices.Count];
			selectedIndices.CopyTo(indices, 0);

			try
			{
				_collectionEditor.Context.OnComponentChanging();
			}
			catch (InvalidOperationException)
			{
				return;
			}

			try
			{
				var to = indices[indices.Length - 1] + 1;
				var toIndex = to;

				if (_inheritMode)
				{
					var item = (EditorItem)itemsListBox.Items[to];
					var pair = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy));

					toIndex = pair.Index;
				}

				for (int i = indices.Length - 1; i >= 0; i--)
				{
					var from = indices[i];
					var item = (EditorItem)itemsListBox.Items[from];

					var fromIndex = from;

					if (_inheritMode)
					{
						var pair = _client.SendRequest<GetItemIndexResponse>(new GetItemIndexRequest(item.ComponentProxy));
						fromIndex = pair.Index;
					}

					itemsListBox.Items.RemoveAt(from);
					itemsListBox.Items.Insert(to, item);

					_client.SendRequest<MoveItemResponse>(new MoveItemRequest(fromIndex, toIndex, item.ComponentProxy));

					indices[i] = to;
					to--;
					toIndex--;
				}
			}
			finally
			{
				_collectionEditor.Context.OnComponentChanged();
			}

			SuspendSelection();
			itemsListBox.ClearSelected();
			for (int i = 0; i < indices.Length; i++)
			{
				itemsListBox.SetSelected(indices[i], true);
			}
			ResumeSelection();
		}

		private void SuspendSelection()
		{
			_selectionSuspendCount++;
		}

		/// <summary>
		/// The counter never goes below zero, and the refresh runs whenever the count is zero after
		/// the call, including when nothing was suspended.
		/// </summary>
		private void ResumeSelection()
		{
			if (_selectionSuspendCount > 0)
				_selectionSuspendCount--;

			if (_selectionSuspendCount == 0)
				OnSelectionChanged();
		}

		/// <summary>
		/// With one item selected, the grid shows that item, Move Up is disabled on the first row,
		/// Move Down is disabled on the last row, and both insert buttons are enabled. With several
		/// items, the grid edits them together, moving is blocked if the selection includes the
		/// first or last item, and inserting is disabled. With none, the grid is cleared. Delete is
		/// enabled for any non-empty selection.
		/// </summary>
		private void OnSelectionChanged()
		{
			_selectedItems = itemsListBox.SelectedItems;
			var count = _selectedItems.Count;

			if (count == 1)
			{
				var index = itemsListBox.SelectedIndex;
				grid.SelectedObject = ((EditorItem)_selectedItems[0]).ComponentProxy;
				SetMoveUpButtonEnabled(index > 0);
				SetMoveDownButtonEnabled(index < itemsListBox.Items.Count - 1);
				btnInsertBefore.Enabled = true;
				btnInsertAfter.Enabled = true;
			}
			else if (count > 0)
			{
				var objects = new object[count];
				var first = itemsListBox.Items[0];
				var last = itemsListBox.Items[itemsListBox.Items.Count - 1];
				var up = true;
				var down = true;

				for (int i = 0; i < count; i++)
				{
					var obj = _selectedItems[i];
					objects[i] = ((EditorItem)obj).ComponentProxy;
					if (obj == first)
						up = false;
					if (obj == last)
						down = false;
				}

				grid.SelectedObjects = objects;
				SetMoveUpButtonEnabled(up);
				SetMoveDownButtonEnabled(down);
				btnInsertBefore.Enabled = false;
				btnInsertAfter.Enabled = false;
			}
			else
			{
				grid.SelectedObject = null;
				SetMoveUpButtonEnabled(false);
				SetMoveDownButtonEnabled(false);
				btnInsertBefore.Enabled = false;
				btnInsertAfter.Enabled = false;
			}

			SetDeleteButtonEnabled(count > 0);

			UpdateLabels();
		}

		/// <summary>
		/// With several items selected, the label lists each distinct type name once in selection
		/// order, e.g. three items of types X, Y, X give the count text followed by "X, Y".
		/// </summary>
		private void UpdateLabels()
		{
			if (_selectedItems == null || _selectedItems.Count == 0)
			{
				typeNameLabel.Text = _formViewModel.NothingSelected;
				componentLabel.Text = _formViewModel.NoneLabel;
			}
			else if (_selectedItems.Count == 1)
			{
				var item = (EditorItem)_selectedItems[0];
				typeNameLabel.Text = string.Format(_formViewModel.XSelected, item.TypeItem.Name);
				UpdateComponentName();
			}
			else
			{
				var sb = new StringBuilder();
				sb.Append(string.Format(_formViewModel.XSelectedIncluding, _selectedItems.Count));
				sb.Append(((EditorItem)_selectedItems[0]).TypeItem.Name);

				for (int i = 1; i < _selectedItems.Count; i++)
				{
					var incl = false;
					var name = ((EditorItem)_selectedItems[i]).TypeItem.Name;
					for (int j = 0; j < i; j++)
					{
						if (((EditorItem)_selectedItems[j]).TypeItem.Name == name)
						{
							incl = true;
							break;
						}
					}

					if (!incl)
						sb.Append(", ").Append(name);
				}
				typeNameLabel.Text = sb.ToString();
				componentLabel.Text = _formViewModel.MultipleItemsLabel;
			}
		}

		/// <summary>
		/// Shows the site name when the proxy has a site, and otherwise its runtime type name; the
		/// list drawing code uses the same rule.
		/// </summary>
		private void UpdateComponentName()
		{
			var item = (EditorItem)_selectedItems[0];
			var site = item.ComponentProxy.Site;
			var name = site != null ? site.Name : item.ComponentProxy.GetType().Name;

			componentLabel.Text = string.Format(_formViewModel.XProperties, name);
		}

		#endregion

		#region Event handling

		/// <summary>
		/// The result is truncated, e.g. 1.25 * 2 = 2.5 becomes 2.
		/// </summary>
		private int Scale(int value)
		{
			return (int)(_scaleFactor * value);
		}

		#region combobox draw

		/// <summary>
		/// The edit portion of the combo draws the icon without the extra indent; drop-down rows
		/// shift the icon right and widen its background by textLeftOffset, e.g. 22 versus 24
		/// pixels at 96 DPI.
		/// </summary>
		private void ItemTypesComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Index is -1 when there is no item to draw, such as an empty selection in the edit
			// portion.
			if (e.Index == -1)
				return;

			var combo = (ComboBox)sender;
			var info = (ItemType)combo.Items[e.Index];

			// Icon x-Offset:
			int iconOffset = Scale(1);
			int textLeftOffset = Scale(2);
			Rectangle imageRect = new Rectangle(e.Bounds.X + textLeftOffset, e.Bounds.Y + iconOffset, Scale(ImageSize), Scale(ImageSize));

			// Rectangle for icon background
			Rectangle imageBoxRect = e.Bounds;
			imageBoxRect.Width = Scale(22);
			if ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
			{
				imageRect.X = imageRect.X + textLeftOffset;
				imageBoxRect.Width = imageBoxRect.Width + textLeftOffset;
			}

			e.Graphics.FillRectangle(SystemBrushes.Window, imageBoxRect);

			// Draw icon
			e.Graphics.DrawImage(info.Icon, imageRect);
			// Rectangle for text
			Rectangle bounds = e.Bounds;
			bounds.X = imageBoxRect.Right;
			bounds.Width = bounds.Width - imageBoxRect.Width;

			var rect = new Rectangle(bounds.X + textLeftOffset, bounds.Y, bounds.Width - textLeftOffset, bounds.Height - iconOffset);

			// Text Color
			Color textColor;

			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				textColor = SystemColors.HighlightText;
				e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
			}
			else
			{
				textColor = SystemColors.WindowText;
				e.Graphics.FillRectangle(SystemBrushes.Window, bounds);

			}

			TextFormatFlags flags = TextFormatFlags.VerticalCenter;
			TextRenderer.DrawText(e.Graphics, info.Name, e.Font, rect, textColor, flags);

			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, bounds, e.ForeColor, e.BackColor);
			}
		}
		#endregion

		#region listbox draw

		/// <summary>
		/// The icon column is 5 + 16 + 5 = 26 pixels wide at 96 DPI, and the text to its right is
		/// the site name or type name.
		/// </summary>
		private void ItemsListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index == -1)
				return;
			var imageOffset = Scale(5);
			var imageSize = Scale(ImageSize);
			int vertOffset = Scale(2);
			int iconSpace = Scale(2);
			var itemsListBox = (ListBox)sender;
			var item = (EditorItem)itemsListBox.Items[e.Index];
			var imageRect = new Rectangle(e.Bounds.X + imageOffset, e.Bounds.Y + vertOffset, imageSize, imageSize);

			var imageBoxRect = e.Bounds;
			imageBoxRect.Width = imageOffset + imageSize + imageOffset;

			e.Graphics.FillRectangle(SystemBrushes.Window, imageBoxRect);
			e.Graphics.DrawImage(item.TypeItem.Icon, imageRect);

			var textBounds = e.Bounds;
			textBounds.X = imageBoxRect.Right;
			textBounds.Width = textBounds.Width - imageBoxRect.Width;
			var textRect = new Rectangle(textBounds.X + iconSpace, textBounds.Y, textBounds.Width - iconSpace, textBounds.Height - 1);

			Color textColor;

			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				textColor = SystemColors.HighlightText;
				e.Graphics.FillRectangle(SystemBrushes.Highlight, textBounds);
			}
			else
			{
				textColor = SystemColors.WindowText;
				e.Graphics.FillRectangle(SystemBrushes.Window, textBounds);

			}

			var siteName = item.ComponentProxy.Site;
			var name = siteName != null ? siteName.Name : item.ComponentProxy.GetType().Name;
			TextFormatFlags flags = TextFormatFlags.VerticalCenter;
			TextRenderer.DrawText(e.Graphics, name, e.Font, textRect, textColor, flags);

			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, textBounds, e.ForeColor, e.BackColor);
			}
		}
		#endregion

		private void ItemsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored while a batch operation has suspended selection, because ResumeSelection
			// will refresh once at the end.
			if (_selectionSuspendCount == 0)
				OnSelectionChanged();
		}

		private void ItemsListBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete in the list runs the same path as the Remove button, and Handled stops any
			// further processing of the key.
			if (e.KeyData == Keys.Delete)
			{
				ButtonDelete_Click(sender, EventArgs.Empty);
				e.Handled = true;
			}
		}

		private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Repaints the list because a property edit such as a rename can change the names it
			// shows.
			itemsListBox.Invalidate();
			if (_selectedItems != null && _selectedItems.Count == 1) UpdateComponentName();
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			// Add always appends after the last member.
			InsertNewItem(itemsListBox.Items.Count);
			itemsListBox.Focus();
		}

		private void ButtonInsertBefore_Click(object sender, EventArgs e)
		{
			// Insert works only with exactly one item selected: before it at its index, or after
			// it at index + 1.
			if (_selectedItems != null && _selectedItems.Count == 1)
				InsertNewItem(itemsListBox.SelectedIndex);
			itemsListBox.Focus();
		}

		private void ButtonInsertAfter_Click(object sender, EventArgs e)
		{
			if (_selectedItems != null && _selectedItems.Count == 1)
				InsertNewItem(itemsListBox.SelectedIndex + 1);
			itemsListBox.Focus();
		}

		private void ButtonMoveUp_Click(object sender, EventArgs e)
		{
			// A single item moves through MoveItem; several items use the group move, which does
			// its own boundary check.
			if (_selectedItems != null && _selectedItems.Count > 0)
			{
				if (_selectedItems.Count == 1)
				{
					var index = itemsListBox.SelectedIndex;
					if (index > 0)
						MoveItem(index, index - 1);
				}
				else
				{
					GroupMoveUp();
				}
			}
			itemsListBox.Focus();
		}

		private void ButtonMoveDown_Click(object sender, EventArgs e)
		{
			if (_selectedItems != null && _selectedItems.Count > 0)
			{
				if (_selectedItems.Count == 1)
				{
					var index = itemsListBox.SelectedIndex;
					if (index < itemsListBox.Items.Count - 1)
						MoveItem(index, index + 1);
				}
				else
				{
					GroupMoveDown();
				}
			}
			itemsListBox.Focus();
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			if (_selectedItems != null && _selectedItems.Count > 0)
			{
				// The selection is copied first, because removing items changes the live selected
				// collection.
				var items = new EditorItem[_selectedItems.Count];
				_selectedItems.CopyTo(items, 0);

				var index = -1;

				try
				{
					_collectionEditor.Context.OnComponentChanging();
				}
				catch (InvalidOperationException)
				{
					return;
				}

				try
				{
					for (int i = 0; i < items.Length; i++)
					{
						index = RemoveItem(items[i]);
					}
				}
				finally
				{
					_collectionEditor.Context.OnComponentChanged();
				}

				SuspendSelection();
				itemsListBox.ClearSelected();

				// The caret goes to the former position of the last removed item, clamped to the
				// list, e.g. deleting the last of three items (index 2) leaves two items and
				// selects index 1.
				var count = itemsListBox.Items.Count;
				if (count > 0)
				{
					if (index < 0)
						index = 0;
					if (index >= count)
						index = count - 1;
					itemsListBox.SelectedIndex = index;
				}
				ResumeSelection();
			}
			itemsListBox.Focus();
		}

		#endregion

		/// <summary>
		/// Both the working images and the 96-DPI originals are released only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing)
			{
				_moveUpButtonImage.Dispose();
				_moveUpButtonDisabledImage.Dispose();
				_moveDownButtonImage.Dispose();
				_moveDownButtonDisabledImage.Dispose();
				_deleteButtonImage.Dispose();
				_deleteButtonDisabledImage.Dispose();
				_insertBeforeButtonImage.Dispose();
				_insertAfterButtonImage.Dispose();
				_moveUpButtonImage96.Dispose();
				_moveUpButtonDisabledImage96.Dispose();
				_moveDownButtonImage96.Dispose();
				_moveDownButtonDisabledImage96.Dispose();
				_deleteButtonImage96.Dispose();
				_deleteButtonDisabledImage96.Dispose();
				_insertBeforeButtonImage96.Dispose();
				_insertAfterButtonImage96.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the item heights 18 and 20 match ComboItemHeight and ListItemHeight,
		/// and MultiExtended selection is what lets the group move and multi-delete paths run.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.itemTypesComboBox = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.typeNameLabel = new System.Windows.Forms.Label();
			this.componentLabel = new System.Windows.Forms.Label();
			this.grid = new PropertyGridWithContextMenu();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnInsertBefore = new System.Windows.Forms.Button();
			this.btnInsertAfter = new System.Windows.Forms.Button();
			this.itemsListBox = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(439, 357);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(84, 26);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(162, 13);
			this.label1.TabIndex = 12;
			this.label1.Text = "&Select item and add to list below:";
			// 
			// itemTypesComboBox
			// 
			this.itemTypesComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.itemTypesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.itemTypesComboBox.FormattingEnabled = true;
			this.itemTypesComboBox.ItemHeight = 18;
			this.itemTypesComboBox.Location = new System.Drawing.Point(11, 32);
			this.itemTypesComboBox.Name = "itemTypesComboBox";
			this.itemTypesComboBox.Size = new System.Drawing.Size(180, 24);
			this.itemTypesComboBox.TabIndex = 13;
			this.itemTypesComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ItemTypesComboBox_DrawItem);
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAdd.Location = new System.Drawing.Point(197, 31);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(79, 26);
			this.btnAdd.TabIndex = 14;
			this.btnAdd.Text = "&Add";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.ButtonAdd_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.btnMoveUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnMoveUp.Location = new System.Drawing.Point(282, 161);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(29, 26);
			this.btnMoveUp.TabIndex = 4;
			this.btnMoveUp.TabStop = false;
			this.toolTip1.SetToolTip(this.btnMoveUp, "Move Up");
			this.btnMoveUp.UseVisualStyleBackColor = true;
			this.btnMoveUp.Click += new System.EventHandler(this.ButtonMoveUp_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.btnMoveDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnMoveDown.Location = new System.Drawing.Point(282, 194);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(29, 26);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.TabStop = false;
			this.toolTip1.SetToolTip(this.btnMoveDown, "Move Down");
			this.btnMoveDown.UseVisualStyleBackColor = true;
			this.btnMoveDown.Click += new System.EventHandler(this.ButtonMoveDown_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnDelete.Location = new System.Drawing.Point(282, 240);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(29, 26);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.TabStop = false;
			this.toolTip1.SetToolTip(this.btnDelete, "Remove");
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(529, 357);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(84, 26);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// typeNameLabel
			// 
			this.typeNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.typeNameLabel.Location = new System.Drawing.Point(8, 354);
			this.typeNameLabel.Name = "typeNameLabel";
			this.typeNameLabel.Size = new System.Drawing.Size(426, 30);
			this.typeNameLabel.TabIndex = 7;
			this.typeNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// componentLabel
			// 
			this.componentLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.componentLabel.Location = new System.Drawing.Point(316, 13);
			this.componentLabel.Name = "componentLabel";
			this.componentLabel.Size = new System.Drawing.Size(299, 16);
			this.componentLabel.TabIndex = 8;
			this.componentLabel.Text = "properties:";
			this.componentLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.CommandsVisibleIfAvailable = false;
			this.grid.Location = new System.Drawing.Point(332, 27);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(282, 319);
			this.grid.TabIndex = 9;
			// 
			// btnInsertBefore
			// 
			this.btnInsertBefore.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.btnInsertBefore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnInsertBefore.Location = new System.Drawing.Point(282, 82);
			this.btnInsertBefore.Name = "btnInsertBefore";
			this.btnInsertBefore.Size = new System.Drawing.Size(29, 26);
			this.btnInsertBefore.TabIndex = 2;
			this.btnInsertBefore.TabStop = false;
			this.toolTip1.SetToolTip(this.btnInsertBefore, "Insert Before");
			this.btnInsertBefore.UseVisualStyleBackColor = true;
			this.btnInsertBefore.Click += new System.EventHandler(this.ButtonInsertBefore_Click);
			// 
			// btnInsertAfter
			// 
			this.btnInsertAfter.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.btnInsertAfter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnInsertAfter.Location = new System.Drawing.Point(282, 115);
			this.btnInsertAfter.Name = "btnInsertAfter";
			this.btnInsertAfter.Size = new System.Drawing.Size(29, 26);
			this.btnInsertAfter.TabIndex = 3;
			this.btnInsertAfter.TabStop = false;
			this.toolTip1.SetToolTip(this.btnInsertAfter, "Insert After");
			this.btnInsertAfter.UseVisualStyleBackColor = true;
			this.btnInsertAfter.Click += new System.EventHandler(this.ButtonInsertAfter_Click);
			// 
			// itemsListBox
			// 
			this.itemsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.itemsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.itemsListBox.FormattingEnabled = true;
			this.itemsListBox.ItemHeight = 20;
			this.itemsListBox.Location = new System.Drawing.Point(12, 82);
			this.itemsListBox.Name = "itemsListBox";
			this.itemsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.itemsListBox.Size = new System.Drawing.Size(264, 264);
			this.itemsListBox.TabIndex = 1;
			this.itemsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ItemsListBox_DrawItem);
			this.itemsListBox.SelectedIndexChanged += new System.EventHandler(this.ItemsListBox_SelectedIndexChanged);
			this.itemsListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ItemsListBox_KeyDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 63);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Members:";
			// 
			// InputCollectionForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(626, 394);
			this.Controls.Add(this.componentLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.itemsListBox);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.typeNameLabel);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnMoveDown);
			this.Controls.Add(this.btnInsertBefore);
			this.Controls.Add(this.btnInsertAfter);
			this.Controls.Add(this.btnMoveUp);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.itemTypesComboBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(626, 410);
			this.Name = "InputCollectionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "InputCollectionForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Pairs a component proxy with its type descriptor as a single list box entry; the removal
		/// lookup and the first/last checks compare these entries by reference.
		/// </summary>
		internal class EditorItem
		{
			internal EditorItem(ComponentProxy componentProxy, ItemType typeItem)
			{
				ComponentProxy = componentProxy;
				TypeItem = typeItem;
			}

			internal ComponentProxy ComponentProxy { get; private set; }

			internal ItemType TypeItem { get; private set; }
		}
	}
}

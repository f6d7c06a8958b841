/*
 * Extends the design-time collection editor for GanttView collections. It reshapes the standard
 * collection form and adds a Duplicate button, a property grid context menu and a uniqueness check
 * on one property per item. CreateCollectionForm fetches a view model of texts and images through
 * the server proxy, then wires the form, while AddDuplicateButton finds the form's controls by
 * their names. EditValue runs the modal edit, forwarding component change events to the context
 * once each. It then asks the server whether the edit was canceled and, if not, tells the owning
 * property grid that the value changed. Duplication relies on shared state: the click handler sets
 * _itemToClone, and while it is set CreateInstance asks the server to clone that item.
 */
using C1.Win.Design.Client.Proxies.GanttView;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using ControlCollection = System.Windows.Forms.Control.ControlCollection;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal abstract class BaseCollectionEditor : CollectionEditor
    {
        #region Fields

        private Form _cf;
        private ToolStripMenuItem _resetMenuItem;
        private ToolStripMenuItem _categorizedMenuItem;
        private ToolStripMenuItem _alphabeticMenuItem;
        private ToolStripMenuItem _descriptionMenuItem;
        private ContextMenuStrip _menuStrip;
        private PropertyGrid _pg;
        private ListBox _listBox;
        private Button _duplicateButton;
        private Button _cancelButton;
        /// <summary>
        /// Set when a user close was cancelled, so the next paint clicks Cancel; it also lets the
        /// close that follows go through.
        /// </summary>
        private bool _fireExit;
        /// <summary>
        /// Each flag lets the matching change event reach the context at most once per EditValue
        /// call; EditValue clears both before the dialog opens.
        /// </summary>
        private bool _ignoreChangingEvents;
        private bool _ignoreChangedEvents;
        /// <summary>
        /// Non-null only during a Duplicate click's call into the form's add method; in that window
        /// CreateInstance returns a server-side clone of it.
        /// </summary>
        private object _itemToClone;
        /// <summary>
        /// Supplies button images, tooltips, menu texts and message formats; obtained in
        /// CreateCollectionForm, so it must exist before AddDuplicateButton, CreateMenuStrip and
        /// UpdateFormCaption run.
        /// </summary>
        private BaseCollectionEditorViewModel _viewModel;
        /// <summary>
        /// Server-side view model proxy, used for the canceled-state, cleanup and clone requests.
        /// </summary>
        private ObjectProxy _viewModelProxy;
        #endregion

        #region Constructors

        protected BaseCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The editor form's list box, found by name in AddDuplicateButton; null if the form has no
        /// control named "listbox".
        /// </summary>
        protected ListBox ListBox
        {
            get
            {
                return _listBox;
            }
        }

        #endregion

        #region Methods

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var collectionForm = base.CreateCollectionForm(viewModel);
            _viewModelProxy = viewModel;
            // The view model is read from the aspect using the property's current value, before
            // the button, menu and caption steps below read its texts.
            if (viewModel.TryGetAspect(out BaseCollectionEditorViewModelAspect aspect))
            {
                object value = Context.PropertyDescriptor.GetValue(Context.Instance);
                _viewModel = aspect.GetViewModel(value);
            }
            _cf = (Form)collectionForm;
            _cf.Size = new Size(554, 396);
            // Keeps the form's current font size and style but switches the font family to the
            // system dialog font.
            _cf.Font = new Font(SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);
            AddDuplicateButton();
            UpdateFormCaption(_cf);
            _cf.VisibleChanged += new EventHandler(FormVisibleChanged);
            _cf.FormClosing += new FormClosingEventHandler(FormClosing);
            _cf.Paint += new PaintEventHandler(FormPaint);            
            return collectionForm;
        }

        /// <summary>
        /// A user close, such as the title bar button, is cancelled once and replayed as a Cancel
        /// click on the next paint. That click closes the form again; this handler then sees
        /// _fireExit, clears it and lets the close proceed. Without a cancel button, the user close
        /// goes through unchanged.
        /// </summary>
        private void FormClosing(object sender, FormClosingEventArgs e)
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

        /// <summary>
        /// Clicking Cancel from Paint rather than from FormClosing runs it after the closing event
        /// has already returned.
        /// </summary>
        private void FormPaint(object sender, PaintEventArgs e)
        {
            if (_fireExit)
            {
                _cancelButton.PerformClick();
            }
        }

        /// <summary>
        /// The context menu is created per form, so it is disposed when the form hides; the next
        /// CreateCollectionForm builds a new one through AddDuplicateButton.
        /// </summary>
        private void FormVisibleChanged(object sender, EventArgs e)
        {
            if (!((Form)sender).Visible && _menuStrip != null)
            {
                _menuStrip.Dispose();
                _menuStrip = null;
            }
        }

        /// <summary>
        /// Change events are subscribed only around the modal base.EditValue call, so changes made
        /// before or after it are not forwarded. After the dialog closes, an edit the server does
        /// not report as canceled is announced to the property grid that owns the context. The
        /// server is then asked to destroy previous items, and the incoming value object is
        /// returned.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _ignoreChangingEvents = false;
            _ignoreChangedEvents = false;
            var changeService = (provider.GetService<IDesignerHost>()).GetService<IComponentChangeService>();
            if (changeService != null)
            {
                changeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
                changeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
            }
            base.EditValue(context, provider, value);
            if (changeService != null)
            {
                changeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
                changeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
            }
            GetIsCanceledStateResponse getIsCanceledStateResponse = _viewModelProxy.Client.SendRequest<GetIsCanceledStateResponse>(new GetIsCanceledStateRequest(_viewModelProxy));
            if (!getIsCanceledStateResponse.IsCanceled && context is GridItem)
            {
                // OnPropertyValueChanged is not public, so the grid is found through the
                // GridItem's OwnerGrid property and the method is invoked by reflection with a
                // null old value; if any lookup fails, nothing is raised.
                PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
                if (propertyDescriptor != null) {
                    var propertyGrid = propertyDescriptor.GetValue(context) as PropertyGrid;
                    if (propertyGrid != null) {
                        var e = new PropertyValueChangedEventArgs((GridItem)context, null);
                        MethodInfo mi = propertyGrid.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (mi != null) {
                            mi.Invoke(propertyGrid, new object[] { e });
                        }
                    }
                }
            }
            DestroyPrevItemsResponse destroyPrevItemsResponse = _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
            return value;
        }

        /// <summary>
        /// Only the first change coming from a component other than the edited instance is
        /// forwarded, as one OnComponentChanging on the context; the flag then suppresses the rest
        /// until the next EditValue.
        /// </summary>
        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            if (!_ignoreChangingEvents)
            {
                if (sender != Context?.Instance)
                {
                    _ignoreChangingEvents = true;
                    Context?.OnComponentChanging();
                }
            }
        }

        /// <summary>
        /// Same pattern for ComponentChanged, with its own flag, so at most one changing and one
        /// changed notification reach the context per edit.
        /// </summary>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (!_ignoreChangedEvents)
            {
                if (sender != Context?.Instance)
                {
                    _ignoreChangedEvents = true;
                    Context?.OnComponentChanged();
                }
            }
        }

        /// <summary>
        /// While a Duplicate click is in progress, the new item is a server-side clone of the
        /// selected item; otherwise the base creates a fresh instance of itemType.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            if (_itemToClone != null)
            {
                CloneItemResponse cloneItemResponse = _viewModelProxy.Client.SendRequest<CloneItemResponse>(new CloneItemRequest(_itemToClone));
                return cloneItemResponse.Clone;
            }
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// Standard collection-form controls are looked up by their control names inside the
        /// top-level table layout panel. Any that are missing stay null, and the setup step that
        /// needs them is skipped. The new button goes into column 1, row 3 of that panel.
        /// </summary>
        private void AddDuplicateButton()
        {
            _duplicateButton = new Button()
            {
                Image = _viewModel.DuplicateButtonImage?.ToProxy().GetAspect<ImageAspect>().AsImage(),
                Enabled = false,
                Size = new Size(24, 23),
                Margin = new Padding(3, 6, 0, 0),
                Name = "duplicateButton",
                TabIndex = 5
            };
            _duplicateButton.Click += new EventHandler(DuplicateButtonClick);
            Button upButton = null;
            Button downButton = null;
            TableLayoutPanel addRemoveTableLayoutPanel = null;
            _pg = null;
            _listBox = null;
            _cancelButton = null;
            foreach (var control in _cf.Controls)
            {
                var tableLayoutPanel = control as TableLayoutPanel;
                if (tableLayoutPanel != null && tableLayoutPanel.Name == "overArchingTableLayoutPanel")
                {
                    ControlCollection controls = tableLayoutPanel.Controls;
                    foreach (Control childControl in controls)
                    {
                        if (childControl.Name == "upButton")
                        {
                            upButton = (Button)childControl;
                            continue;
                        }
                        if (childControl.Name == "downButton")
                        {
                            downButton = (Button)childControl;
                            continue;
                        }
                        if (childControl.Name == "propertyBrowser")
                        {
                            _pg = (PropertyGrid)childControl;
                            continue;
                        }
                        if (childControl.Name == "listbox")
                        {
                            _listBox = (ListBox)childControl;
                            continue;
                        }
                        if (childControl.Name == "addRemoveTableLayoutPanel")
                        {
                            addRemoveTableLayoutPanel = (TableLayoutPanel)childControl;
                            continue;
                        }
                        if (childControl.Name == "okCancelTableLayoutPanel")
                        {
                            ControlCollection buttons = (childControl as TableLayoutPanel).Controls;
                            // Only this inner search stops at the cancel button; the scan of the
                            // other child controls continues.
                            foreach (Control button in buttons)
                            {
                                if (button.Name == "cancelButton")
                                {
                                    _cancelButton = button as Button;
                                    break;
                                }
                            }
                        }
                    }
                    tableLayoutPanel.Controls.Add(_duplicateButton, 1, 3);
                }
            }
            ToolTip toolTip = null;
            if (_pg != null)
            {
                _menuStrip = CreateMenuStrip();
                _pg.ContextMenuStrip = _menuStrip;
                _pg.PropertySort = PropertySort.CategorizedAlphabetical;
                _pg.HelpVisible = true;
                _pg.ToolbarVisible = false;
                _pg.PropertyValueChanged += new PropertyValueChangedEventHandler(GridPropertyValueChanged);
                // The grid's own toolbar is hidden, but its ToolTip component is reached through
                // the private toolStrip field and a non-public ToolTip property so the editor
                // buttons can reuse it; if either lookup fails, no tooltips are set.
                FieldInfo toolStripField = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
                if (toolStripField != null)
                {
                    var toolStrip = (ToolStrip)toolStripField.GetValue(_pg);
                    if (toolStrip != null)
                    {
                        PropertyInfo toolTipProperty = toolStrip.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (toolTipProperty != null)
                        {
                            toolTip = (ToolTip)toolTipProperty.GetValue(toolStrip, null);
                        }
                    }
                }
            }
            // Aligns the button with the add/remove row: with a top margin of 3 it gets Padding(3,
            // 6, 0, 0) and, when the up button exists, the up button's width and the panel height
            // minus 6.
            if (addRemoveTableLayoutPanel != null)
            {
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
                    toolTip.SetToolTip(upButton, _viewModel.MoveItemUp);
                }
                if (downButton != null)
                {
                    toolTip.SetToolTip(downButton, _viewModel.MoveItemDown);
                }
                toolTip.SetToolTip(_duplicateButton, _viewModel.DuplicateItem);
            }
            if (_listBox != null)
            {
                _listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Name of the item property whose values must differ between items; derived editors
        /// override it, and GridPropertyValueChanged compares it with the changed property's
        /// descriptor name.
        /// </summary>
        protected virtual string GetUniquePropertyName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the text compared for uniqueness; an empty result ends the check before any
        /// items are compared.
        /// </summary>
        protected virtual string GetUniquePropertyValue(object item)
        {
            return string.Empty;
        }

        /// <summary>
        /// Runs after a grid edit and only warns, leaving the duplicate value in place. It climbs
        /// from the changed grid item to the nearest ancestor whose value has exactly the
        /// property's component type, which is taken as the edited collection item.
        /// </summary>
        private void GridPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem == null)
            {
                return;
            }
            PropertyDescriptor propertyDescriptor = e.ChangedItem.PropertyDescriptor;
            if (propertyDescriptor == null || propertyDescriptor.Name != GetUniquePropertyName())
            {
                return;
            }
            GridItem parent = e.ChangedItem.Parent;
            while (parent != null && (parent.Value == null || !parent.Value.GetType().Equals(propertyDescriptor.ComponentType)))
            {
                parent = parent.Parent;
            }
            if (parent == null || _listBox == null)
            {
                return;
            }
            object value = parent.Value;
            string uniquePropertyValue = GetUniquePropertyValue(value);
            if (uniquePropertyValue.Length == 0)
            {
                return;
            }
            // List box entries wrap the items, so the Value property is looked up on the first
            // entry's type and reused for every entry; an empty list or a missing Value property
            // ends the check.
            PropertyInfo valueProperty = null;
            if (_listBox.Items.Count > 0)
            {
                valueProperty = _listBox.Items[0].GetType().GetProperty("Value");
            }
            if (valueProperty == null)
            {
                return;
            }
            object[] itemArray = new object[0];
            foreach (object item in _listBox.Items)
            {
                object itemValue = valueProperty.GetValue(item, itemArray);
                // Reference inequality skips the edited item itself. Example: items with Caption
                // "A" and "B"; changing the second to "A" matches the first, shows the warning
                // once and stops the loop.
                if (value != itemValue && uniquePropertyValue.Equals(GetUniquePropertyValue(itemValue)))
                {
                    MessageBox.Show(string.Format(_viewModel.DuplicationDetected, GetUniquePropertyName()), _viewModel.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Duplicate is enabled only while a
            // list item is selected.
            bool enabled = _listBox == null ? false : _listBox.SelectedIndex >= 0;
            _duplicateButton.Enabled = enabled;
        }

        /// <summary>
        /// Duplication requires the server object to implement System.ICloneable and the form to
        /// have a non-public PerformAdd method. _itemToClone is set only around that call, so
        /// CreateInstance returns a clone when reached within it and falls back to the base
        /// afterwards. While _itemToClone is set, CreateInstance does not read the typeof(string)
        /// argument.
        /// </summary>
        private void DuplicateButtonClick(object sender, EventArgs e)
        {
            int index = _listBox == null ? -1 : _listBox.SelectedIndex;
            if (index >= 0 && !_cf.IsDisposed)
            {
                object value = GetItemValue(_listBox.Items[index]);
                if (value != null)
                {
                    var vmProxy = value.ToObjectProxy();
                    MethodInfo cloneMethod = _cf.GetType().GetMethod("PerformAdd", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (vmProxy.Is("System.ICloneable") && cloneMethod != null)
                    {
                        _itemToClone = value;
                        cloneMethod.Invoke(_cf, new object[] { typeof(string) });
                        _itemToClone = null;
                    }

                }
            }
        }

        /// <summary>
        /// Builds the grid's context menu: Reset, sort by category or alphabetically, and a
        /// description pane toggle, with texts from the view model. Enabled and check states are
        /// set on each opening by PrepareMenu.
        /// </summary>
        private ContextMenuStrip CreateMenuStrip()
        {
            var menuStrip = new ContextMenuStrip();
            ToolStripSeparator separator1 = new ToolStripSeparator();
            ToolStripSeparator separator2 = new ToolStripSeparator();
            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();
            _categorizedMenuItem = new ToolStripMenuItem();
            _alphabeticMenuItem = new ToolStripMenuItem();
            menuStrip.Items.AddRange(new ToolStripItem[]
            {
                _resetMenuItem, separator1,
                _categorizedMenuItem, _alphabeticMenuItem, separator2,
                _descriptionMenuItem
            });
            _resetMenuItem.Text = _viewModel.Reset;
            _categorizedMenuItem.Text = _viewModel.Categorized;
            _alphabeticMenuItem.Text = _viewModel.Alphabetic;
            _descriptionMenuItem.Text = _viewModel.Description;
            menuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
            _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            _categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
            _alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
            _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);
            return menuStrip;
        }

        /// <summary>
        /// Reset is enabled only for a selected property row. A top-level property (under a
        /// category or the root) is tested against the grid's selected object, and a nested one
        /// against its parent row's value.
        /// </summary>
        private void PrepareMenu()
        {
            bool enableReset = false;

            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parentItem = selectedItem.Parent;
                PropertyDescriptor propertyDescriptor = selectedItem.PropertyDescriptor;
                if (parentItem.GridItemType == GridItemType.Category || parentItem.GridItemType == GridItemType.Root)
                {
                    enableReset = propertyDescriptor.CanResetValue(_pg.SelectedObject);
                }
                else if (parentItem.GridItemType == GridItemType.Property)
                {
                    enableReset = propertyDescriptor.CanResetValue(parentItem.Value);
                }
            }
            _resetMenuItem.Enabled = enableReset;
            _categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.CategorizedAlphabetical;
            _alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
            _descriptionMenuItem.Checked = _pg.HelpVisible;
        }

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PrepareMenu();
        }

        /// <summary>
        /// A top-level property is reset on the object itself, and the change is reported with old
        /// and new values. A nested property is reset on the parent's value, and the change is
        /// reported on the selected object as a change of the parent property, with no values.
        /// Nothing is reset when no IComponentChangeService is available.
        /// </summary>
        private void resetMenuItem_Click(object sender, EventArgs e)
        {
            GridItem selectedItem = _pg.SelectedGridItem;
            if (selectedItem != null && selectedItem.GridItemType == GridItemType.Property)
            {
                GridItem parentItem = selectedItem.Parent;
                var propertyDescriptor = selectedItem.PropertyDescriptor;
                object source = _pg.SelectedObject;
                PropertyDescriptor p = null;
                object obj = null;
                if (parentItem.GridItemType == GridItemType.Category || parentItem.GridItemType == GridItemType.Root)
                {
                    obj = source;
                }
                else if (parentItem.GridItemType == GridItemType.Property)
                {
                    p = parentItem.PropertyDescriptor;
                    obj = parentItem.Value;
                }
                if (obj != null)
                {
                    var changeService = (GetService(typeof(IComponentChangeService)) as IComponentChangeService);
                    if (changeService != null)
                    {
                        if (p != null)
                        {
                            changeService.OnComponentChanging(source, p);
                            propertyDescriptor.ResetValue(obj);
                            changeService.OnComponentChanged(source, p, null, null);
                        }
                        else
                        {
                            changeService.OnComponentChanging(obj, propertyDescriptor);
                            object oldValue = propertyDescriptor.GetValue(obj);
                            propertyDescriptor.ResetValue(obj);
                            changeService.OnComponentChanged(obj, propertyDescriptor, oldValue, propertyDescriptor.GetValue(obj));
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
            // Toggles the description pane; PrepareMenu mirrors its state as a check mark.
            _pg.HelpVisible = !_pg.HelpVisible;
        }

        /// <summary>
        /// The caption uses the view model format, with the edited instance's type identity name as
        /// {0} and the property name as {1}; without a property descriptor or instance, the base
        /// caption stays.
        /// </summary>
        protected virtual void UpdateFormCaption(Form cf)
        {
            PropertyDescriptor propDesc = Context?.PropertyDescriptor;
            if (propDesc != null)
            {
                if (Context?.Instance != null)
                {
                    string componentName = Context.Instance.GetTypeIdentity().Name;
                    cf.Text = string.Format(_viewModel.CollectionEditorFormat, componentName, propDesc.Name);
                }
            }
        }

        /// <summary>
        /// Reads the wrapped item from a list box entry's Value property by reflection, returning
        /// null if the entry's type has no such property; item itself must not be null.
        /// </summary>
        protected static object GetItemValue(object item)
        {
            return item.GetType().GetProperty("Value")?.GetValue(item, null);
        }
        #endregion
    }
}

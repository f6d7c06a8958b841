/*
 * Customizes the designer's collection editor dialog. After the base creates the form, the code
 * finds its stock controls by name and adds a property-grid context menu and button tooltips. For
 * placeholder collections it also adds an info label and rules that keep Add disabled while any
 * item holds the default placeholder character or two items share one. EditValue forwards
 * component-change notifications to the owning context while the dialog is open. It then asks the
 * server view model whether the edit was canceled and, if not, raises the outer grid's
 * value-changed notification through reflection. Every return path asks the server to destroy the
 * previous items. The X close button is turned into a Cancel click by deferring it to the next
 * repaint.
 */
using C1.Win.Design.Client.Proxies.Input;
using C1.Win.Design.Protocol.Endpoints.Input;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using static Microsoft.DotNet.DesignTools.Client.Editors.CollectionEditor;

namespace C1.Win.Design.Client.Editors.Input
{
    internal class GenericCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Dialog created by the base editor; kept so handlers can resize, invalidate and close it.
        /// </summary>
        private Form? _collectionForm;
        private ToolStripMenuItem? _resetMenuItem;
        private ToolStripMenuItem? _categorizedMenuItem, _alphabeticMenuItem, _descriptionMenuItem;
        private ContextMenuStrip? _menuStrip;
        private PropertyGrid? _propertyGrid;
        private ListBox? _listBox;
        private Button? _cancelButton, _addButton;
        private Label? _infoLabel;
        /// <summary>
        /// Set when the user closes with X. The next Paint clicks Cancel, and the close that
        /// follows passes through FormClosing once without being canceled again.
        /// </summary>
        private bool _fireExit = false;
        /// <summary>
        /// Each flag lets only the first changing or changed notification per EditValue call reach
        /// Context. Both are reset at the start of EditValue.
        /// </summary>
        private bool _ignoreChangingEvents = false, _ignoreChangedEvents = false;
        /// <summary>
        /// True only when the edited collection is the placeholder collection type. It turns on the
        /// default and duplicate checks, the info label, the Add tooltip and the custom help
        /// message.
        /// </summary>
        private bool _checkDefaultsAndDuplications;
        private GenericCollectionEditorViewModel? _viewModel;
        private Microsoft.DotNet.DesignTools.Client.Proxies.ObjectProxy? _viewModelProxy;
        /// <summary>
        /// Name of the char property compared across items in the placeholder checks.
        /// </summary>
        private const string UniquePropertyName = "Placeholder";
        /// <summary>
        /// While any item's Placeholder equals this character, Add stays disabled.
        /// </summary>
        private char _defaultPlaceholderChar = '_';

        public GenericCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name
        {
            get { return "C1.Win.Input.Design.GenericCollectionEditor"; }
        }

        /// <summary>
        /// Only valid after CustomFormUpdate found the control named "listbox"; the null-forgiving
        /// return hides a missing control.
        /// </summary>
        protected ListBox ListBox
        {
            get
            {
                return _listBox!;
            }
        }

        protected override ICollectionForm CreateCollectionForm(Microsoft.DotNet.DesignTools.Client.Proxies.ObjectProxy viewModel)
        {
            // The view model aspect is read before CustomFormUpdate because that method reads
            // _checkDefaultsAndDuplications and localized texts from _viewModel. Without the
            // aspect, the placeholder checks stay off.
            var res = base.CreateCollectionForm(viewModel);
            _viewModelProxy = viewModel;
            if (viewModel.TryGetAspect<GenericCollectionEditorViewModelAspect>(out var aspect) is true)
            {
                var collection = Context.PropertyDescriptor.GetValue(Context.Instance);
                _viewModel = aspect.GetViewModel(collection);
                if (collection.ToObjectProxy().Is("C1.Win.Input.Validation.PlaceholderCollection") is true)
                    _checkDefaultsAndDuplications = true;
            }

            _collectionForm = (Form?)res;
            // The fixed size is set before CustomFormUpdate so the info label height is added on
            // top of 450.
            _collectionForm.Size = new Size(650, 450);
            // Keeps the current font size and style but switches to the system dialog font family.
            _collectionForm.Font = new Font(SystemFonts.DialogFont.Name, _collectionForm.Font.Size, _collectionForm.Font.Style);
            CustomFormUpdate();
            _collectionForm.VisibleChanged += FormVisibleChanged;
            _collectionForm.FormClosing += FormClosing;
            _collectionForm.Paint += FormPaint;
            _collectionForm.Shown += Form_Shown;

            return res;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Flags are cleared so each editing session forwards its first change notifications
            // again.
            _ignoreChangingEvents = false;
            _ignoreChangedEvents = false;
            var ccs = provider.GetService<System.ComponentModel.Design.IDesignerHost>().GetService<System.ComponentModel.Design.IComponentChangeService>();
            if (ccs is not null)
            {
                ccs.ComponentChanged += OnComponentChanged;
                ccs.ComponentChanging += OnComponentChanging;
            }
            // Runs the modal dialog; the change service handlers are attached only for its
            // duration. Its return value is discarded, and the incoming value is returned on every
            // path.
            base.EditValue(context, provider, value);
            if (ccs is not null)
            {
                ccs.ComponentChanged -= OnComponentChanged;
                ccs.ComponentChanging -= OnComponentChanging;
            }

            // The server view model reports whether the dialog ended by cancel. In that case, or
            // when there is no grid item, the grid is not notified.
            var isCanceled = _viewModelProxy!.Client.SendRequest<GetIsCanceledStateResponse>(new GetIsCanceledStateRequest(_viewModelProxy)).IsCanceled;
            if (isCanceled || context is not GridItem)
            {
                _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
                return value;
            }

            // Each lookup in this chain, from OwnerGrid to the non-public method, falls back to
            // returning value without notifying the grid. The previous items are still released.
            var prop = TypeDescriptor.GetProperties(context).Find("OwnerGrid", false);
            if (prop is null)
            {
                _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
                return value;
            }

            var pg = prop.GetValue(context) as PropertyGrid;
            if (pg is null)
            {
                _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
                return value;
            }
            // The change is reported for the context's own grid item, with no old value.
            var e = new PropertyValueChangedEventArgs((GridItem)context, null);
            var method = pg.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            if (method is null)
            {
                _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
                return value;
            }
            // Invokes PropertyGrid's non-public OnPropertyValueChanged so the outer grid raises
            // PropertyValueChanged for the edited collection.
            method.Invoke(pg, new object[] { e });
            _viewModelProxy.Client.SendRequest<DestroyPrevItemsResponse>(new DestroyPrevItemsRequest(_viewModelProxy));
            return value;
        }

        private void Form_Shown(object? sender, EventArgs e)
        {
            // Initial scan so Add starts disabled when an existing item already holds the default
            // character.
            if (_checkDefaultsAndDuplications)
                CheckForDefaultValue();
        }

        private void FormClosing(object? sender, FormClosingEventArgs e)
        {
            // Second pass, which comes from the Cancel click issued in FormPaint: clear the flag
            // and let the close go through.
            if (_fireExit is true)
            {
                _fireExit = false;
                return;
            }

            // First X close: cancel it, mark it and repaint. FormPaint then clicks Cancel, so
            // closing with X takes the same path as the Cancel button.
            if (e.CloseReason == CloseReason.UserClosing && _cancelButton is not null)
            {
                _fireExit = true;
                _collectionForm!.Invalidate();
                e.Cancel = true;
            }
        }

        private void FormPaint(object? sender, PaintEventArgs e)
        {
            // The click is deferred to Paint so it runs after the FormClosing handler has
            // returned.
            if (_fireExit is true)
                _cancelButton!.PerformClick();
        }

        /// <summary>
        /// handles when the form visibility changes
        /// disposes the property grid context menu once the form is hidden
        /// </summary>
        private void FormVisibleChanged(object? sender, EventArgs e)
        {
            // Acts only on hiding. The null check and the null assignment stop the menu being
            // disposed twice.
            if (((Form)sender!).Visible is true || _menuStrip is null)
                return;

            _menuStrip.Dispose();
            _menuStrip = null!;
        }

        private void OnComponentChanging(object? sender, System.ComponentModel.Design.ComponentChangingEventArgs e)
        {
            // Notifications for the edited context instance are ignored, including those raised by
            // Context itself. The first change on any other component is reported once as a change
            // to the edited property.
            if (_ignoreChangingEvents is true || sender == Context?.Instance)
                return;
            _ignoreChangingEvents = true;
            Context?.OnComponentChanging();
        }

        private void OnComponentChanged(object? sender, System.ComponentModel.Design.ComponentChangedEventArgs e)
        {
            // Same rule as OnComponentChanging, for the changed notification.
            if (_ignoreChangedEvents is true || sender == Context?.Instance)
                return;
            _ignoreChangedEvents = true;
            Context?.OnComponentChanged();
        }

        #region custom form design, user experience

        ///
        /// <see cref="System.ComponentModel.Design.CollectionEditor.CollectionForm"/>
        /// transing from the type to the layout of the original CollectionForm
        /// because we can't access the type or to its members
        /// transing each control and its name and accordingly the properties we need
        ///
        private void CustomFormUpdate()
        {
            // Controls are matched by the base form's control names. Any control not found leaves
            // its field null, and the feature that needs it is skipped.
            Button? upButton = null, downButton = null;
            _propertyGrid = null;
            _listBox = null;
            _cancelButton = null;

            foreach (var control in _collectionForm!.Controls)
            {
                if (control is not TableLayoutPanel overArchingTableLayoutPanel)
                    continue;
                // Only the top-level TableLayoutPanel with this name is searched.
                if (overArchingTableLayoutPanel.Name != "overArchingTableLayoutPanel")
                    continue;

                foreach (Control control2 in overArchingTableLayoutPanel.Controls)
                {
                    if (control2.Name == "upButton")
                        upButton = (Button)control2;

                    if (control2.Name == "downButton")
                        downButton = (Button)control2;

                    if (control2.Name == "propertyBrowser")
                        _propertyGrid = (PropertyGrid)control2;

                    if (control2.Name == "listbox")
                        _listBox = (ListBox)control2;

                    if (control2.Name == "addRemoveTableLayoutPanel")
                    {
                        foreach (Control tlpControl in ((TableLayoutPanel)control2).Controls)
                        {
                            if (tlpControl.Name == "addButton")
                            {
                                // The handlers are attached in every mode but act only when
                                // _checkDefaultsAndDuplications is set.
                                _addButton = tlpControl as Button;
                                _addButton!.Click += _addButton_Click;
                                _addButton!.EnabledChanged += _addButton_EnabledChanged;
                                break;
                            }
                        }
                    }

                    if (control2.Name == "okCancelTableLayoutPanel")
                    {
                        var tableLayout = control2 as TableLayoutPanel;
                        foreach (Control control3 in tableLayout!.Controls)
                        {
                            if (control3.Name == "cancelButton")
                            {
                                _cancelButton = control3 as Button;
                                break;
                            }
                        }

                        if (_checkDefaultsAndDuplications)
                        {
                            _infoLabel = new Label();
                            _infoLabel.Text = _viewModel!.CustomPlaceholderAddingBlocked;
                            _infoLabel.AutoSize = false;
                            // Removing and re-adding the OK/Cancel panel moves it to row 5, so the
                            // info label takes row 4 across all three columns.
                            overArchingTableLayoutPanel.Controls.Remove(tableLayout);
                            overArchingTableLayoutPanel.Controls.Add(_infoLabel, 0, 4);
                            overArchingTableLayoutPanel.SetColumnSpan(_infoLabel, 3);
                            overArchingTableLayoutPanel.Controls.Add(tableLayout, 0, 5);

                            // The label height is measured with word wrap at the panel width. The
                            // form grows by that height, so a text wrapping to two lines adds two
                            // line heights.
                            _infoLabel.Size = TextRenderer.MeasureText(_infoLabel.Text, _infoLabel.Font, new Size(overArchingTableLayoutPanel.Width, 0), TextFormatFlags.WordBreak);
                            _collectionForm.Height += _infoLabel.Height;
                        }
                    }
                }
            }
            // Without the property grid, there is no menu, sort setup or tooltips.
            if (_propertyGrid is null)
                return;

            ToolTip? toolTip = null;
            _menuStrip = CreateMenuStrip();
            _propertyGrid.ContextMenuStrip = _menuStrip;
            // The grid starts categorized, with the description pane and toolbar shown.
            _propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
            _propertyGrid.HelpVisible = true;
            _propertyGrid.ToolbarVisible = true;
            _propertyGrid.PropertyValueChanged += GridPropertyValueChanged;

            // Reflection reaches the grid's private toolStrip field and its non-public ToolTip so
            // the buttons share the grid's ToolTip. Any missing member ends the method and leaves
            // the buttons without tooltips.
            var fi = typeof(PropertyGrid).GetField("toolStrip", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi is null)
                return;
            var ts = (ToolStrip?)fi.GetValue(_propertyGrid);
            if (ts is null)
                return;
            var pi = ts.GetType().GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
            if (pi is null)
                return;
            toolTip = (ToolTip?)pi.GetValue(ts, null);
            if (toolTip is null)
                return;

            if (upButton is not null)
                toolTip.SetToolTip(upButton, _viewModel!.MoveItemUp);
            if (downButton is not null)
                toolTip.SetToolTip(downButton, _viewModel!.MoveItemDown);
            // In placeholder mode, Add's tooltip explains why it can be disabled.
            if (_checkDefaultsAndDuplications && _addButton is not null)
                toolTip.SetToolTip(_addButton, _viewModel!.CustomPlaceholderAddingBlocked);

            // Tooltips show even when the form is not the active window.
            toolTip.ShowAlways = true;
        }

        #region add button handling

        /// <summary>
        /// Result of the last default-character scan; together with HasDuplications it decides
        /// whether Add is enabled.
        /// </summary>
        private bool HasDefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Set only by GridPropertyValueChanged, so it stays true until a later Placeholder edit
        /// finds no clash.
        /// </summary>
        private bool HasDuplications
        {
            get;
            set;
        }

        protected char GetUniquePropertyValue(object item)
        {
            // Reads Placeholder through the item's object proxy and unboxes it as char, so items
            // must expose that property as a char.
            return (char)(item.ToObjectProxy().GetPropertyValue(UniquePropertyName))!;
        }

        private void _addButton_EnabledChanged(object? sender, EventArgs e)
        {
            // Runs when Add becomes enabled and disables it again if a default or duplicate
            // remains. Setting Enabled to false fires this handler again, and the early return
            // stops the recursion.
            if (_checkDefaultsAndDuplications is false || _addButton!.Enabled is false)
                return;

            CheckForDefaultValue();
            _addButton!.Enabled = HasDefaultValue is false && HasDuplications is false;
        }

        private void _addButton_Click(object? sender, EventArgs e)
        {
            // In placeholder mode, Add is disabled right after each click. It comes back only when
            // EnabledChanged or a Placeholder edit finds neither a default nor a duplicate.
            if (_checkDefaultsAndDuplications)
                _addButton!.Enabled = false;
        }

        private void GridPropertyValueChanged(object? s, PropertyValueChangedEventArgs e)
        {
            if (_checkDefaultsAndDuplications is false)
                return;

            if (e.ChangedItem is null)
                return;

            PropertyDescriptor? desc = e.ChangedItem!.PropertyDescriptor;
            // Only edits of the Placeholder property are checked.
            if (desc is null || desc.Name != UniquePropertyName)
                return;

            var gi = e.ChangedItem.Parent;
            // Walks up from the changed entry to the grid item whose value has the type that
            // declares the property, which is the edited collection item.
            while (gi is not null && (gi.Value is null || gi.Value.GetType().Equals(desc.ComponentType) is false))
                gi = gi.Parent;

            if (gi is null || _listBox is null)
                return;

            bool dublicationDetected = false, hasDefaultValue = false;
            object? item = gi.Value;
            char propValue = GetUniquePropertyValue(item);
            if (propValue == _defaultPlaceholderChar)
                hasDefaultValue = true;

            // List box entries wrap the items. Their Value property is looked up on the first
            // entry and reused for every entry; an empty list leaves the flags as they were.
            PropertyInfo? itemValueProperty = null;
            if (_listBox.Items.Count > 0)
                itemValueProperty = _listBox.Items[0].GetType().GetProperty("Value");
            if (itemValueProperty is null)
                return;

            var param = new object[] { };
            foreach (var listItem in _listBox.Items)
            {
                var listItemValue = itemValueProperty.GetValue(listItem, param);
                // Reference inequality skips the edited item itself. For items 'a' and 'b',
                // changing the second to 'a' shows one warning, sets HasDuplications and disables
                // Add.
                if (item != listItemValue && (propValue.Equals(GetUniquePropertyValue(listItemValue))))
                {
                    MessageBox.Show(string.Format(_viewModel!.DuplicationDetected, UniquePropertyName), _viewModel.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dublicationDetected = true;
                    break;
                }
            }

            // The flags are replaced with this edit's results, so a clash-free edit clears an
            // earlier duplicate.
            HasDuplications = dublicationDetected;
            HasDefaultValue = hasDefaultValue;
            _addButton!.Enabled = HasDefaultValue is false && HasDuplications is false;
        }

        private void CheckForDefaultValue()
        {
            // Scans every item for the default character and leaves HasDuplications unchanged. For
            // items '_' and 'x', HasDefaultValue becomes true and Add is disabled.
            bool hasDefaultValue = false;
            PropertyInfo? itemValueProperty = null;
            if (_listBox!.Items.Count > 0)
                itemValueProperty = _listBox.Items[0].GetType().GetProperty("Value");
            if (itemValueProperty is null)
                return;

            var param = new object[] { };
            foreach (var listItem in _listBox.Items)
            {
                var listItemValue = itemValueProperty.GetValue(listItem, param);
                if (_defaultPlaceholderChar.Equals(GetUniquePropertyValue(listItemValue)))
                {
                    hasDefaultValue = true;
                    break;
                }
            }

            HasDefaultValue = hasDefaultValue;
            _addButton!.Enabled = HasDefaultValue is false && HasDuplications is false;
        }
        #endregion

        protected override void ShowHelp()
        {
            // In placeholder mode, help is replaced by a message about blocked adding, formatted
            // with the property name.
            if (!_checkDefaultsAndDuplications)
                base.ShowHelp();
            else
                MessageBox.Show(string.Format(_viewModel!.CustomPlaceholderAddingBlocked, UniquePropertyName), _viewModel.Help, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private ContextMenuStrip CreateMenuStrip()
        {
            var menuStrip = new ContextMenuStrip();
            var resetMenuSeparator = new ToolStripSeparator();
            var propGridMenuSeparator = new ToolStripSeparator();
            _resetMenuItem = new ToolStripMenuItem();
            _descriptionMenuItem = new ToolStripMenuItem();
            _categorizedMenuItem = new ToolStripMenuItem();
            _alphabeticMenuItem = new ToolStripMenuItem();

            // Menu order is Reset, separator, Categorized, Alphabetical, separator, Description;
            // the texts come from the view model.
            menuStrip.Items.AddRange(new ToolStripItem[]
            { _resetMenuItem, resetMenuSeparator,_categorizedMenuItem, _alphabeticMenuItem, propGridMenuSeparator, _descriptionMenuItem });

            _resetMenuItem.Text = _viewModel!.Reset;
            _categorizedMenuItem.Text = _viewModel.Categorized;
            _alphabeticMenuItem.Text = _viewModel.Alphabetic;
            _descriptionMenuItem.Text = _viewModel.Description;

            // Each opening refreshes check marks and Reset availability through PrepareMenu.
            menuStrip.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
            _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
            _categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
            _alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
            _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

            return menuStrip;
        }

        private void PrepareMenu()
        {
            // Check marks mirror the grid's current sort and description-pane state.
            _categorizedMenuItem!.Checked = (_propertyGrid!.PropertySort == PropertySort.CategorizedAlphabetical);
            _alphabeticMenuItem!.Checked = (_propertyGrid.PropertySort == PropertySort.Alphabetical);
            _descriptionMenuItem!.Checked = _propertyGrid.HelpVisible;
            // Reset is off unless the selected entry is a property whose descriptor can reset it
            // on its owning object.
            _resetMenuItem!.Enabled = false;

            var currentGridItem = _propertyGrid.SelectedGridItem;
            if (currentGridItem is null || currentGridItem.GridItemType != GridItemType.Property)
                return;

            GridItem? parentItem = currentGridItem.Parent;
            var propertyDescriptor = currentGridItem.PropertyDescriptor!;
            // The owner is the selected object under a category or the root, or the parent entry's
            // value for nested properties.
            if (parentItem!.GridItemType == GridItemType.Category || parentItem.GridItemType == GridItemType.Root)
                _resetMenuItem.Enabled = propertyDescriptor.CanResetValue(_propertyGrid.SelectedObject);
            else if (parentItem.GridItemType == GridItemType.Property)
                _resetMenuItem.Enabled = propertyDescriptor.CanResetValue(parentItem.Value);
        }

        private void contextMenu_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            PrepareMenu();
        }

        private void resetMenuItem_Click(object? sender, EventArgs e)
        {
            var currentGridItem = _propertyGrid!.SelectedGridItem;
            if (currentGridItem is null || currentGridItem.GridItemType != GridItemType.Property)
                return;
            GridItem? parentItem = currentGridItem.Parent;
            var propertyDescriptor = currentGridItem.PropertyDescriptor!;

            var rootObject = _propertyGrid.SelectedObject;
            PropertyDescriptor? parentDescriptor = null;
            object? component = null;
            // Picks the object to reset on in the same way PrepareMenu decides whether Reset is
            // enabled.
            if (parentItem!.GridItemType == GridItemType.Category || parentItem.GridItemType == GridItemType.Root)
                component = rootObject;
            else if (parentItem.GridItemType == GridItemType.Property)
            {
                parentDescriptor = parentItem.PropertyDescriptor;
                component = parentItem.Value;
            }

            // With no component or no change service, nothing is reset and the grid is only
            // refreshed.
            if (component is null)
            {
                _propertyGrid.Refresh();
                return;
            }

            if (GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) is not System.ComponentModel.Design.IComponentChangeService service)
            {
                _propertyGrid.Refresh();
                return;
            }

            if (parentDescriptor is null)
            {
                // A top-level reset is wrapped in changing/changed notifications that carry the
                // old and new values.
                service.OnComponentChanging(component, propertyDescriptor);
                var origin = propertyDescriptor.GetValue(component);
                propertyDescriptor.ResetValue(component);
                service.OnComponentChanged(component, propertyDescriptor, origin, propertyDescriptor.GetValue(component));
                _propertyGrid.Refresh();
            }
            else
            {
                // A nested reset changes the parent property's value, so the change is reported
                // for the parent descriptor on the root object, with no old or new values.
                service.OnComponentChanging(rootObject, parentDescriptor);
                propertyDescriptor.ResetValue(component);
                service.OnComponentChanged(rootObject, parentDescriptor, null, null);
                _propertyGrid.Refresh();
            }
        }

        private void categorizedMenuItem_Click(object? sender, EventArgs e)
        {
            _propertyGrid!.PropertySort = PropertySort.CategorizedAlphabetical;
        }

        private void alphabeticMenuItem_Click(object? sender, EventArgs e)
        {
            _propertyGrid!.PropertySort = PropertySort.Alphabetical;
        }

        private void descriptionMenuItem_Click(object? sender, EventArgs e)
        {
            // Toggles the description pane; PrepareMenu reflects the new state the next time the
            // menu opens.
            _propertyGrid!.HelpVisible = !_propertyGrid.HelpVisible;
        }
        #endregion
    }
}

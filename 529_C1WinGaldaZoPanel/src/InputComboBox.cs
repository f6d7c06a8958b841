/*
 * Provides a drop-down input component for the panel that either holds its own list of options,
 * edited in the designer and saved to XML, or takes its options from a bound list through a
 * CurrencyManager. SetDataBinding resolves the manager and the display, value and tooltip property
 * descriptors from the panel's binding context. When the manager's list or position changes,
 * InvalidateItems marks the options as outdated, and UpdateItems later rebuilds one InputOption
 * per row. Selection always goes through SelectedIndex, which forwards to the inner XInputComboBox
 * element. SelectedValue, SelectedItem and Text are derived from that index and the resolved
 * descriptors. Several flags guard against re-entrant calls: one in SetDataBinding, one for
 * SelectedIndex, and one that stops the SelectedValue setter from writing back to its own binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml;
using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Wraps the XInputComboBox element created in CreateElement; every UI property below forwards
    /// to that element, and the data-binding members decide which options it shows.
    /// </summary>
    [DefaultEvent("ChangeCommitted")]
    public class InputComboBox : InputDropDown
    {
        #region Fields

        /// <summary>
        /// Option list shown in the drop-down. In bound mode UpdateItems rebuilds it from the
        /// manager's list, one option per row at the same index. In unbound mode it is edited
        /// directly and serialized.
        /// </summary>
        private InputComboBoxItemCollection _items;
        /// <summary>
        /// Manager for the data source and display path. Null means the combo is unbound;
        /// HasDataManager tests exactly this.
        /// </summary>
        private CurrencyManager _manager;
        /// <summary>
        /// Resolved descriptor for DisplayMember. When it is null, GetItemText formats the row
        /// object itself.
        /// </summary>
        private PropertyDescriptor _displayMember;
        /// <summary>
        /// Resolved descriptor for ValueMember. When it is null, SelectedValue returns the whole
        /// row and FindValue compares whole rows.
        /// </summary>
        private PropertyDescriptor _valueMember;
        /// <summary>
        /// Resolved descriptor for ToolTipMember. When it is null, every option gets an empty
        /// tooltip.
        /// </summary>
        private PropertyDescriptor _toolTipMember;
        /// <summary>
        /// Non-null only while RaiseSelectedValueChanged runs Binding.WriteValue. During that call
        /// the SelectedValue getter returns this cached value instead of recomputing it.
        /// </summary>
        private object _getSelectedValueResult;
        /// <summary>
        /// Records that SelectedValue was assigned during a binding-context change before any
        /// manager existed. OnBindingContextChanged then selects the manager's current position.
        /// </summary>
        private bool _triedSetValueFromBinding;
        /// <summary>
        /// True only while base.OnBindingContextChanged runs. SetSelectedValueInner reads it to
        /// tell a binding push apart from an ordinary assignment.
        /// </summary>
        private bool _isBindingContextChanging;
        /// <summary>
        /// Re-entrancy guard. A SetDataBinding call made while another one is running returns at
        /// once.
        /// </summary>
        private bool _inSetDataBinding;
        /// <summary>
        /// True only while DataSource_Initialized is attached, so that UnwireDataSource detaches
        /// exactly what WireDataSource attached.
        /// </summary>
        private bool _isDataSourceInitEventHooked;
        /// <summary>
        /// False while the data source reports that it is not yet initialized. SetDataBinding then
        /// skips resolving the manager and the descriptors until DataSource_Initialized forces a
        /// rebind.
        /// </summary>
        private bool _isDataSourceInitialized;
        /// <summary>
        /// True during the SelectedValue setter. It stops RaiseSelectedValueChanged from writing
        /// the value back into the SelectedValue binding that is pushing it.
        /// </summary>
        private bool _inSetSelectedValue;
        /// <summary>
        /// An empty binding member means no member. BindingMember, BindingPath and BindingField are
        /// all empty strings.
        /// </summary>
        private BindingMemberInfo _displayMemberInfo = new BindingMemberInfo("");
        private BindingMemberInfo _valueMemberInfo = new BindingMemberInfo("");
        private BindingMemberInfo _toolTipMemberInfo = new BindingMemberInfo("");
        /// <summary>
        /// Last value reported through SelectedValueChanged, with DBNull meaning none. It also
        /// keeps a value that was set but not found in the list, so that UpdateItems can select it
        /// after the rows are rebuilt.
        /// </summary>
        private object _lastSelectedValue = DBNull.Value;
        /// <summary>
        /// Snapshot taken by UpdatePreviousValue and applied again by RestorePreviousValue.
        /// </summary>
        private object _previousValue = DBNull.Value;
        /// <summary>
        /// int.MaxValue is a sentinel meaning no SelectedIndex assignment is in progress. During an
        /// assignment it holds the target index: the getter returns it, and nested assignments are
        /// ignored.
        /// </summary>
        private int _getSelectedIndexResult = int.MaxValue;

        #endregion Fields

        #region Methods

        public InputComboBox()
        {
        }

        /// <summary>
        /// XInputComboBox casts XInputElement to this type, so the element created here must be an
        /// XInputComboBox.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new XInputComboBox(this);
        }

        internal override void CreateCollection()
        {
            _items = new InputComboBoxItemCollection(this);
        }

        internal override void ClearCollection()
        {
            _items.Clear(true);
        }

        /// <summary>
        /// Each child component clears its own design-surface state first. The clearing of Items is
        /// then wrapped in OnComponentChanging and OnComponentChanged so the designer records the
        /// change for undo and serialization.
        /// </summary>
        internal override void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
        {
            foreach (InputComponent component in _items)
            {
                component.ClearCollectionOnDesignSurface(changeService);
            }

            // Looks up the Items property descriptor by its exact name; the false argument turns
            // off case-insensitive matching.
            var propertyDescriptor = TypeDescriptor.GetProperties(this).Find("Items", false);
            changeService.OnComponentChanging(this, propertyDescriptor);
            _items.Clear(true);
            changeService.OnComponentChanged(this, propertyDescriptor, null, null);
        }

        internal override InputComponentCollection GetComponents()
        {
            return _items;
        }

        /// <summary>
        /// Elements come from the element's drop-down pane, not from the component collection.
        /// </summary>
        internal override C1.Framework.ElementList GetElements()
        {
            return XInputComboBox.DropDownPane.GetElements();
        }

        /// <summary>
        /// These are the two item types the collection editor offers: group headers and options.
        /// </summary>
        internal override NewItemType[] GetEditorNewTypes()
        {
            return new NewItemType[]
            {
                NewItemType.InputGroupHeader, NewItemType.InputOption,
            };
        }

        /// <summary>
        /// Index into the GetEditorNewTypes array, so the editor adds an InputOption by default.
        /// </summary>
        internal override int GetDefaultNewTypeIndex()
        {
            return 1;
        }

        internal override string GetEditorCaption()
        {
            return Strings.ComboBoxCollectionEditor;
        }

        /// <summary>
        /// Reads the attributes that Save writes. An attribute that is absent falls back to the
        /// same default that Save omits, so the round trip is stable.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            // Clearing first makes a second Load replace the items rather than append to them.
            _items.Clear(true);

            LoadCommonProperties(node, ExcludedProperties.None);

            // An empty string means the attribute was missing. Enum.Parse throws on a name that is
            // not a member of the enum.
            string readValue = XmlUtil.Read(node, "dropDownStyle", string.Empty);
            if (readValue.Length > 0)
            {
                DropDownStyle = (InputComboBoxStyle)Enum.Parse(typeof(InputComboBoxStyle), readValue);
            }
            else
            {
                DropDownStyle = InputComboBoxStyle.DropDown;
            }

            readValue = XmlUtil.Read(node, "autoCompleteMode", string.Empty);
            if (readValue.Length > 0)
            {
                AutoCompleteMode = (InputAutoCompleteMode)Enum.Parse(typeof(InputAutoCompleteMode), readValue);
            }
            else
            {
                AutoCompleteMode = InputAutoCompleteMode.Append;
            }

            // Each default here must stay equal to the one passed to XmlUtil.Write in Save and to
            // the DefaultValue attribute; otherwise values that Save leaves out would load
            // differently.
            AutoEllipsis = XmlUtil.Read(node, "autoEllipsis", true);
            MaxLength = XmlUtil.Read(node, "maxLength", 250);
            MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 8);
            GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);
            FormattingEnabled = XmlUtil.Read(node, "formattingEnabled", false);
            UpdateListPosition = XmlUtil.Read(node, "updateListPosition", true);
            ReadOnly = XmlUtil.Read(node, "readOnly", false);

            readValue = XmlUtil.Read(node, "textAlign", string.Empty);
            if (readValue.Length > 0)
            {
                TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), readValue);
            }
            else
            {
                TextAlign = HorizontalAlignment.Left;
            }

            CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);

            // When the attribute is absent, the text is reset to the InputConst default, which
            // Save also leaves out.
            readValue = XmlUtil.Read(node, "mismatchValueErrorText", string.Empty);
            if (readValue.Length > 0)
            {
                MismatchValueErrorText = readValue;
            }
            else
            {
                ResetMismatchValueErrorText();
            }

            // Only element nodes become items, so text and comment nodes are skipped. Each
            // component is added to the collection before its own Load reads its attributes and
            // children.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    var component = InputComponent.Create(childNode, null);
                    _items.Add(component);
                    component.Load(childNode);
                }
            }
        }

        /// <summary>
        /// Writes a comboBox element. Enum and string attributes are written only when they differ
        /// from the defaults that Load assumes.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("comboBox");

            SaveCommonProperties(writer, ExcludedProperties.None);

            if (DropDownStyle != InputComboBoxStyle.DropDown)
            {
                writer.WriteAttributeString("dropDownStyle", DropDownStyle.ToString());
            }
            if (AutoCompleteMode != InputAutoCompleteMode.Append)
            {
                writer.WriteAttributeString("autoCompleteMode", AutoCompleteMode.ToString());
            }
            XmlUtil.Write(writer, "autoEllipsis", AutoEllipsis, true);
            XmlUtil.Write(writer, "maxLength", MaxLength, 250);
            XmlUtil.Write(writer, "maxDropDownItems", MaxDropDownItems, 8);
            XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, false);
            XmlUtil.Write(writer, "formattingEnabled", FormattingEnabled, false);
            XmlUtil.Write(writer, "updateListPosition", UpdateListPosition, true);
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);
            if (TextAlign != HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("textAlign", TextAlign.ToString());
            }
            XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
            // The text is written only when it differs from the InputConst default, which matches
            // the fallback to ResetMismatchValueErrorText in Load.
            if (ShouldSerializeMismatchValueErrorText())
            {
                writer.WriteAttributeString("mismatchValueErrorText", MismatchValueErrorText);
            }

            // Each item writes its own child element, which Load reads back through
            // InputComponent.Create.
            foreach (InputComponent component in _items)
            {
                component.Save(writer);
            }

            writer.WriteEndElement();
        }

        #endregion Methods

        #region Element Props

        #region Properties

        /// <summary>
        /// Accepts only null, IList or IListSource; anything else throws ApplicationException.
        /// Assigning an equal value does nothing, and any other value rebinds with the current
        /// display member.
        /// </summary>
        [C1Description("InputComboBox.DataSource", "The data source object for the InputComboBox.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (value != null && !(value is IList) && !(value is IListSource))
                {
                    throw new ApplicationException(C1.Win.GaldaZoPanel.Localization.DesignStrings.Misc.UnsupportedDataSource);
                }
                if (!object.Equals(_dataSource, value))
                {
                    SetDataBinding(value, _displayMemberInfo, false);
                }
            }
        }

        /// <summary>
        /// Text such as "Orders.Name" is split by BindingMemberInfo into the path "Orders" and the
        /// field "Name". The path selects the manager and the field selects the displayed property.
        /// </summary>
        [C1Category("Data")]
        [C1Description("InputComboBox.DisplayMember", "The property to display for this InputComboBox.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
        public string DisplayMember
        {
            get
            {
                return _displayMemberInfo.BindingMember;
            }
            set
            {
                // Null is stored as an empty string, so comparisons and BindingMemberInfo always
                // get a string.
                if (value == null)
                {
                    value = string.Empty;
                }
                BindingMemberInfo newDisplayMember = new BindingMemberInfo(value);
                // The comparison is ordinal and case-sensitive, so "name" and "Name" count as
                // different and trigger a rebind.
                if (!_displayMemberInfo.BindingMember.Equals(value))
                {
                    SetDataBinding(_dataSource, newDisplayMember, false);
                }
            }
        }

        [C1Category("Data")]
        [C1Description("InputComboBox.ToolTipMember", "The property to tooltip for items of this InputComboBox.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
        public string ToolTipMember
        {
            get
            {
                return _toolTipMemberInfo.BindingMember;
            }
            // The tooltip member is resolved only when a manager exists and its path equals the
            // display path. For example, DisplayMember "Name" with ToolTipMember "Orders.Note" has
            // paths "" and "Orders", so no descriptor is found and the member reads back as "".
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_toolTipMemberInfo.BindingMember.Equals(value))
                {
                    _toolTipMemberInfo = new BindingMemberInfo(value);
                    PropertyDescriptor oldToolTipMember = _toolTipMember;
                    _toolTipMember = null;
                    // Without a manager, the member string is kept and resolved later by
                    // SetDataBinding.
                    if (_manager != null && value.Length > 0)
                    {
                        if (_toolTipMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
                        {
                            foreach (PropertyDescriptor pd in _manager.GetItemProperties())
                            {
                                // Only properties whose type does not implement IList qualify, so
                                // the name must match a scalar-like field of the row.
                                if (!(typeof(IList).IsAssignableFrom(pd.PropertyType)) && pd.Name == _toolTipMemberInfo.BindingField)
                                {
                                    _toolTipMember = pd;
                                    break;
                                }
                            }
                        }
                        if (_toolTipMember == null)
                        {
                            _toolTipMemberInfo = new BindingMemberInfo("");
                        }
                    }
                    // Tooltips are rewritten only when the resolved descriptor instance changes,
                    // not on every change of the string.
                    if (!object.ReferenceEquals(_toolTipMember, oldToolTipMember))
                    {
                        UpdateItemsTooltips();
                    }
                }
            }
        }

        [C1Category("Data")]
        [C1Description("InputComboBox.ValueMember", "The property to use as the actual value for the items in the InputComboBox.")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
        public string ValueMember
        {
            get
            {
                return _valueMemberInfo.BindingMember;
            }
            // Null becomes an empty string. When DisplayMember is empty, the value member is also
            // passed to SetDataBinding as the display member, so setting only ValueMember "Id"
            // makes the list show Id values.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_valueMemberInfo.BindingMember.Equals(value))
                {
                    _valueMemberInfo = new BindingMemberInfo(value);
                    PropertyDescriptor oldValueMember = _valueMember;
                    _valueMember = null;
                    if (_displayMemberInfo.BindingMember.Length == 0)
                    {
                        SetDataBinding(_dataSource, _valueMemberInfo, false);
                    }
                    else if (_manager != null && value.Length > 0)
                    {
                        // Like the tooltip member, the value member must share the display
                        // member's path. Otherwise it is dropped and reads back as "".
                        if (_valueMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
                        {
                            foreach (PropertyDescriptor pd in _manager.GetItemProperties())
                            {
                                if (!(typeof(IList).IsAssignableFrom(pd.PropertyType)) && pd.Name == _valueMemberInfo.BindingField)
                                {
                                    _valueMember = pd;
                                    break;
                                }
                            }
                        }
                        if (_valueMember == null)
                        {
                            _valueMemberInfo = new BindingMemberInfo("");
                        }
                    }
                    // When the resolved descriptor changes, RaiseValueMemberChanged resets
                    // _lastSelectedValue to DBNull. The current SelectedValue is then recaptured
                    // and SelectedValueChanged is raised without comparing old and new values.
                    if (!object.ReferenceEquals(_valueMember, oldValueMember))
                    {
                        RaiseValueMemberChanged();
                        _lastSelectedValue = SelectedValue;
                        RaiseSelectedValueChangedDirect();
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public object SelectedValue
        {
            // While WriteValue runs, the cached value wins. In bound mode a row index maps to the
            // row, or to its ValueMember value: with ValueMember "Id" and SelectedIndex 2, the
            // result is the Id of list[2]. No selection gives DBNull, and unbound mode gives null.
            get
            {
                if (_getSelectedValueResult != null)
                {
                    return _getSelectedValueResult;
                }

                object val = null;
                if (HasDataManager)
                {
                    int index = SelectedIndex;
                    if (index >= 0)
                    {
                        val = _manager.List[index];
                        if (_valueMember != null)
                        {
                            val = _valueMember.GetValue(val);
                        }
                    }
                    else
                    {
                        val = DBNull.Value;
                    }
                }
                return val;
            }
            // The flag marks the assignment as coming from outside, so that the resulting change
            // notification does not write back into the SelectedValue binding.
            set
            {
                _inSetSelectedValue = true;
                SetSelectedValueInner(value);
                _inSetSelectedValue = false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public object SelectedItem
        {
            // Unbound mode returns the selected InputOption. Bound mode returns the list row at
            // SelectedIndex, or null when nothing is selected.
            get
            {
                object item = null;
                if (!HasDataManager)
                {
                    item = SelectedOption;
                }
                else
                {
                    int index = SelectedIndex;
                    if (index >= 0)
                    {
                        item = _manager.List[index];
                    }
                }
                return item;
            }
            // Null clears the selection. In unbound mode only InputOption values are applied; in
            // bound mode the row is located with IList.IndexOf. A value that is not found is
            // ignored and the selection stays as it was.
            set
            {
                if (value == null)
                {
                    SelectedIndex = -1;
                    return;
                }

                if (!HasDataManager)
                {
                    InputOption option = value as InputOption;
                    if (option != null)
                    {
                        SelectedOption = option;
                    }
                }
                else
                {
                    int index = _manager.List.IndexOf(value);
                    if (index >= 0)
                    {
                        SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// A change triggers InvalidateItems, because the option texts are recomputed through the
        /// Format event and may now differ from the cached ones.
        /// </summary>
        [C1Category("Data")]
        [C1Description("InputComboBox.FormattingEnabled", "Indicates whether formatting is applied to the DisplayMember property of the InputComboBox.")]
        [DefaultValue(false)]
        public bool FormattingEnabled
        {
            get
            {
                return XInputElement.FormattingEnabled;
            }
            set
            {
                if (XInputElement.FormattingEnabled != value)
                {
                    XInputElement.FormattingEnabled = value;
                    InvalidateItems();
                    RaiseFormattingEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Turning the flag on pushes the current SelectedIndex into the manager's Position;
        /// UpdateManagerPosition does nothing while the flag is off.
        /// </summary>
        [C1Category("Data")]
        [C1Description("InputComboBox.UpdateListPosition", "Indicates whether the Position property of the underlying CurrencyManager should be updated when the SelectedIndex changes.")]
        [DefaultValue(true)]
        public bool UpdateListPosition
        {
            get
            {
                return XInputElement.UpdateListPosition;
            }
            set
            {
                if (XInputElement.UpdateListPosition != value)
                {
                    XInputElement.UpdateListPosition = value;
                    UpdateManagerPosition();
                }
            }
        }

        #endregion Properties

        #region Data Binding

        internal bool HasDataManager
        {
            get
            {
                return _manager != null;
            }
        }

        /// <summary>
        /// True only when the combo is bound and both display and value descriptors resolved. Text
        /// then comes from the selected row rather than from the element's edit text.
        /// </summary>
        internal bool UseDataMapping
        {
            get
            {
                return HasDataManager && _valueMember != null && _displayMember != null;
            }
        }

        /// <summary>
        /// Any SelectedValue assignment made by bindings during the base call is only recorded,
        /// because the manager for the new context does not exist yet. The forced rebind then
        /// resolves it, and the selection is aligned with the manager's Position if such an
        /// assignment happened.
        /// </summary>
        internal override void OnBindingContextChanged()
        {
            _isBindingContextChanging = true;
            base.OnBindingContextChanged();
            _isBindingContextChanging = false;
            SetDataBinding(_dataSource, _displayMemberInfo, true);
            if (_triedSetValueFromBinding && HasDataManager)
            {
                SelectedIndex = _manager.Position;
            }
        }

        /// <summary>
        /// DataSource is replaced only when it still refers to the previous source, so a data
        /// source chosen separately is kept.
        /// </summary>
        internal override void UpdateDataSource(object dataSource, object prevDataSource)
        {
            if (_dataSource == prevDataSource)
            {
                DataSource = dataSource;
            }
            base.UpdateDataSource(dataSource, prevDataSource);
        }

        /// <summary>
        /// Returns the first binding found, in the order Text, SelectedValue, SelectedIndex, or
        /// null when none exists.
        /// </summary>
        internal override Binding GetDataBinding(ControlBindingsCollection dataBindings)
        {
            Binding binding = dataBindings["Text"];
            if (binding == null)
            {
                binding = dataBindings["SelectedValue"];
            }
            if (binding == null)
            {
                binding = dataBindings["SelectedIndex"];
            }
            return binding;
        }

        /// <summary>
        /// Central rebinding routine. It stores the source and display member, wires their events,
        /// resolves the manager and the descriptors, swaps the manager's event handlers, and raises
        /// the change events. Without force it returns when neither the source nor the display
        /// member changed.
        /// </summary>
        private void SetDataBinding(object dataSource, BindingMemberInfo displayMemberInfo, bool force)
        {
            if (_inSetDataBinding)
            {
                return;
            }

            bool dataSourceChanged = !object.Equals(dataSource, _dataSource);
            bool displayMemberChanged = displayMemberInfo.BindingMember != _displayMemberInfo.BindingMember;
            if (!force && !dataSourceChanged && !displayMemberChanged)
            {
                return;
            }

            try
            {
                _inSetDataBinding = true;

                // The old source is unwired before the fields change, because UnwireDataSource
                // reads _dataSource to decide what to detach.
                UnwireDataSource();

                _dataSource = dataSource;
                _displayMemberInfo = displayMemberInfo;

                WireDataSource();

                // For a source that is still initializing, resolution is skipped.
                // DataSource_Initialized later calls this method with force, while the change
                // events below are still raised now.
                if (_isDataSourceInitialized)
                {
                    CurrencyManager newDataManager = null;
                    BindingContext bindingContext = null;
                    // With no owning panel there is no binding context, so the manager becomes
                    // null and the combo behaves as unbound.
                    GaldaZoPanel panel = InputPanel;
                    if (panel != null)
                    {
                        bindingContext = panel.BindingContext;
                    }

                    // Old descriptors are kept so that the change checks at the end can compare
                    // instance references.
                    PropertyDescriptor displayMemberOld = _displayMember;
                    PropertyDescriptor valueMemberOld = _valueMember;
                    _displayMember = null;
                    _toolTipMember = null;
                    _valueMember = null;

                    // Stays true for ordinary lists. It becomes false for arrays of strings, value
                    // types or enums, and for empty arrays, whose rows are shown directly without
                    // a display member.
                    bool useDataManager = true;

                    // Special case for a dataSource of array of scalars or enums
                    Array arr = dataSource as Array;
                    if (arr != null)
                    {
                        if (arr.Length == 0)
                        {
                            useDataManager = false;
                        }
                        else
                        {
                            object itemObj = arr.GetValue(0);

                            // Only the first element is inspected. For example, new[] { 3, 5 } has
                            // an int first, so it is treated as a scalar array.
                            if (itemObj is string || itemObj.GetType().IsValueType)
                            {
                                useDataManager = false;
                            }
                        }
                    }

                    if (dataSource != null && bindingContext != null)
                    {
                        // An ordinary list needs a non-empty display member to get a manager. A
                        // list bound with DisplayMember "" and no ValueMember leaves the combo
                        // unbound.
                        if (!useDataManager || displayMemberInfo.BindingMember.Length > 0)
                        {
                            try
                            {
                                // Any exception from the lookup or from the CurrencyManager cast
                                // is swallowed. The manager or the display descriptor then stays
                                // null, which the next check treats as a failed binding.
                                newDataManager = (CurrencyManager)bindingContext[dataSource, displayMemberInfo.BindingPath];
                                foreach (PropertyDescriptor pd in newDataManager.GetItemProperties())
                                {
                                    if (!(typeof(IList).IsAssignableFrom(pd.PropertyType)) && pd.Name == displayMemberInfo.BindingField)
                                    {
                                        _displayMember = pd;
                                        break;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // A failed resolution clears all three member strings. A scalar array
                            // still keeps its manager: new[] { 3, 5 } with no DisplayMember is
                            // bound and shows "3" and "5" through GetItemText.
                            if (newDataManager == null || _displayMember == null)
                            {
                                _displayMemberInfo = new BindingMemberInfo("");
                                _valueMemberInfo = new BindingMemberInfo("");
                                _toolTipMemberInfo = new BindingMemberInfo("");
                                if (useDataManager)
                                {
                                    newDataManager = null;
                                }
                            }
                            else
                            {
                                // The value and tooltip members are resolved against the new
                                // manager with the same path and IList rules as their property
                                // setters, and are cleared when they cannot be matched.
                                if (_valueMemberInfo.BindingMember.Length > 0)
                                {
                                    if (_valueMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
                                    {
                                        foreach (PropertyDescriptor pd in newDataManager.GetItemProperties())
                                        {
                                            if (!(typeof(IList).IsAssignableFrom(pd.PropertyType)) && pd.Name == _valueMemberInfo.BindingField)
                                            {
                                                _valueMember = pd;
                                                break;
                                            }
                                        }
                                    }
                                    if (_valueMember == null)
                                    {
                                        _valueMemberInfo = new BindingMemberInfo("");
                                    }
                                }
                                if (_toolTipMemberInfo.BindingMember.Length > 0)
                                {
                                    if (_toolTipMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
                                    {
                                        foreach (PropertyDescriptor pd in newDataManager.GetItemProperties())
                                        {
                                            if (!(typeof(IList).IsAssignableFrom(pd.PropertyType)) && pd.Name == _toolTipMemberInfo.BindingField)
                                            {
                                                _toolTipMember = pd;
                                                break;
                                            }
                                        }
                                    }
                                    if (_toolTipMember == null)
                                    {
                                        _toolTipMemberInfo = new BindingMemberInfo("");
                                    }
                                }
                            }
                        }
                    }

                    bool hasNewManager = false;
                    // Handlers move from the old manager to the new one, so events from a replaced
                    // manager no longer reach this combo.
                    if (!object.ReferenceEquals(_manager, newDataManager))
                    {
                        if (_manager != null)
                        {
                            _manager.ListChanged -= DataManager_ListChanged;
                            _manager.PositionChanged -= DataManager_PositionChanged;
                        }
                        _manager = newDataManager;
                        if (_manager != null)
                        {
                            _manager.ListChanged += DataManager_ListChanged;
                            _manager.PositionChanged += DataManager_PositionChanged;
                        }
                        hasNewManager = true;
                    }

                    // A different value descriptor changes what SelectedValue means, so
                    // ValueMemberChanged and SelectedValueChanged are raised.
                    if (!object.ReferenceEquals(_valueMember, valueMemberOld))
                    {
                        RaiseValueMemberChanged();
                        _lastSelectedValue = SelectedValue;
                        RaiseSelectedValueChangedDirect();
                    }

                    // A new manager or display descriptor can change every option text, so the
                    // options are rechecked.
                    if (hasNewManager || !object.ReferenceEquals(_displayMember, displayMemberOld))
                    {
                        InvalidateItems();
                    }
                }

                if (dataSourceChanged)
                {
                    RaiseDataSourceChanged();
                }
                if (displayMemberChanged)
                {
                    RaiseDisplayMemberChanged();
                }
            }
            finally
            {
                // The guard is cleared in finally, so an exception from an event handler does not
                // leave the combo refusing all later rebinds.
                _inSetDataBinding = false;
            }
        }

        /// <summary>
        /// Listens for Disposed on component sources so that a disposed source unbinds the combo. A
        /// source that is not yet initialized is watched through Initialized, and resolution is
        /// deferred until it fires.
        /// </summary>
        private void WireDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed += DataSource_Disposed;
            }

            ISupportInitializeNotification siNotification = _dataSource as ISupportInitializeNotification;
            if (siNotification != null && !siNotification.IsInitialized)
            {
                siNotification.Initialized += DataSource_Initialized;
                _isDataSourceInitEventHooked = true;
                _isDataSourceInitialized = false;
            }
            else
            {
                _isDataSourceInitialized = true;
            }
        }

        /// <summary>
        /// Detaches the handlers that WireDataSource attached to the current _dataSource. It must
        /// run before _dataSource is reassigned.
        /// </summary>
        private void UnwireDataSource()
        {
            if (_dataSource is IComponent)
            {
                ((IComponent)_dataSource).Disposed -= DataSource_Disposed;
            }

            ISupportInitializeNotification siNotification = _dataSource as ISupportInitializeNotification;
            if (siNotification != null && _isDataSourceInitEventHooked)
            {
                siNotification.Initialized -= DataSource_Initialized;
                _isDataSourceInitEventHooked = false;
            }
        }

        /// <summary>
        /// Returns the row index whose value equals key, or -1 if none does. Without a value member
        /// the rows themselves are compared. With one, IBindingList.Find is used when the list
        /// supports searching, and otherwise each row's member value is compared in order. It
        /// requires a manager and a non-null key.
        /// </summary>
        private int FindValue(object key)
        {
            IList list = _manager.List;
            if (_valueMember == null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    if (key.Equals(list[i]))
                    {
                        return i;
                    }
                }
            }
            else
            {
                IBindingList bindingList = list as IBindingList;
                if (bindingList != null && bindingList.SupportsSearching)
                {
                    return bindingList.Find(_valueMember, key);
                }
                else
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (key.Equals(_valueMember.GetValue(list[i])))
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// In bound mode, null or DBNull clears the selection. A value that is not found is only
        /// remembered in _lastSelectedValue, so UpdateItems can select it once the rows contain it.
        /// In unbound mode, only an assignment arriving during a binding-context change is
        /// recorded.
        /// </summary>
        private void SetSelectedValueInner(object value)
        {
            if (HasDataManager)
            {
                if (value is null || value is DBNull)
                {
                    SelectedIndex = -1;
                    return;
                }

                int index = FindValue(value);
                if (index < 0)
                {
                    _lastSelectedValue = value;
                    return;
                }
                SelectedIndex = index;
            }
            else if (_isBindingContextChanging)
            {
                _triedSetValueFromBinding = true;
            }
        }

        /// <summary>
        /// Compares the row count and each row's formatted text with the current options. For
        /// example, 3 rows against 2 options, or a renamed row, counts as changed. It returns
        /// whether the data changed, which DataManager_PositionChanged relies on.
        /// </summary>
        private bool InvalidateItems()
        {
            bool dataChanged = false;
            if (HasDataManager)
            {
                IList list = _manager.List;
                dataChanged = list.Count != _items.Count;
                if (!dataChanged)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (GetItemText(list[i]) != _items[i].Text)
                        {
                            dataChanged = true;
                            break;
                        }
                    }
                }
                if (dataChanged)
                {
                    // The index is read before the options are marked outdated, because afterwards
                    // SelectedIndex would reflect the rebuild rather than the previous selection.
                    int index = -1;
                    if (UpdateListPosition)
                    {
                        index = SelectedIndex;
                    }
                    XInputComboBox combo = XInputComboBox;
                    // Only flags are set here; the options themselves are rebuilt when UpdateItems
                    // runs.
                    combo.ItemsOutDated = true;
                    combo.OptionsRefreshed = false;
                    combo.HighlightOption(null, false);
                    // With UpdateListPosition off, the selection is cleared. With it on, the
                    // manager's Position is selected when something was selected before or no
                    // binding is active.
                    if (!UpdateListPosition)
                    {
                        combo.SelectedOption = null;
                    }
                    else if (index >= 0 || !HasActiveBinding)
                    {
                        SelectedIndex = _manager.Position;
                    }
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Runs only when the options are flagged outdated and a manager exists. It builds one
        /// InputOption per row with its text and tooltip, so option i always matches row i.
        /// </summary>
        internal void UpdateItems()
        {
            if (XInputElement.ItemsOutDated && HasDataManager)
            {
                _items.Clear();
                IList list = _manager.List;
                for (int i = 0; i < list.Count; ++i)
                {
                    InputOption option = new InputOption(GetItemText(list[i]))
                    {
                        ToolTipText = GetItemToolTip(list[i])
                    };
                    _items.Add(option);
                }
                XInputElement.ItemsOutDated = false;
                XInputComboBox.RefreshOptions();
                // With a value member, the remembered value is selected again. DBNull or a value
                // that is not found gives -1, which clears the selection. Without a value member,
                // the selection is left to the element.
                if (_valueMember != null)
                {
                    if (_lastSelectedValue is DBNull)
                    {
                        SelectedIndex = -1;
                    }
                    else
                    {
                        SelectedIndex = FindValue(_lastSelectedValue);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the current SelectedValue for RestorePreviousValue; in unbound mode that is null.
        /// </summary>
        internal void UpdatePreviousValue()
        {
            _previousValue = SelectedValue;
        }

        /// <summary>
        /// Goes through SetSelectedValueInner rather than the SelectedValue setter, so the
        /// write-back guard flag is not set.
        /// </summary>
        internal void RestorePreviousValue()
        {
            SetSelectedValueInner(_previousValue);
        }

        /// <summary>
        /// The source has finished initializing, so the binding that SetDataBinding deferred is
        /// forced now.
        /// </summary>
        private void DataSource_Initialized(object sender, EventArgs e)
        {
            SetDataBinding(_dataSource, _displayMemberInfo, true);
        }

        /// <summary>
        /// A disposed source unbinds the combo completely by clearing the source and the display
        /// member.
        /// </summary>
        private void DataSource_Disposed(object sender, EventArgs e)
        {
            SetDataBinding(null, new BindingMemberInfo(""), true);
        }

        private void DataManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            InvalidateItems();
        }

        /// <summary>
        /// Handles position moves only when the rows did not change, because InvalidateItems
        /// already realigns the selection when they did. It follows Position only when something is
        /// selected or no binding is active.
        /// </summary>
        private void DataManager_PositionChanged(object sender, EventArgs e)
        {
            if (!InvalidateItems() && HasDataManager && UpdateListPosition)
            {
                if (SelectedIndex >= 0 || !HasActiveBinding)
                {
                    SelectedIndex = _manager.Position;
                }
            }
        }

        #endregion Data Binding

        #region UI Props

        /// <summary>
        /// Only the element's editable flag is stored, so any style other than DropDownList makes
        /// the combo editable and reads back as DropDown.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputComboBox.DropDownStyle", "Specifies the style of the InputComboBox.")]
        [DefaultValue(InputComboBoxStyle.DropDown)]
        public InputComboBoxStyle DropDownStyle
        {
            get
            {
                if (!XInputComboBox.Editable)
                {
                    return InputComboBoxStyle.DropDownList;
                }
                else
                {
                    return InputComboBoxStyle.DropDown;
                }
            }
            set
            {
                XInputComboBox.SetEditable(value != InputComboBoxStyle.DropDownList);
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputComboBox.AutoCompleteMode", "An option that controls how automatic completion works for the InputComboBox.")]
        [DefaultValue(InputAutoCompleteMode.Append)]
        public InputAutoCompleteMode AutoCompleteMode
        {
            get
            {
                return XInputComboBox.AutoCompleteMode;
            }
            set
            {
                XInputComboBox.AutoCompleteMode = value;
            }
        }

        /// <summary>
        /// In bound mode the element refreshes its options before the collection is returned, so
        /// callers see the current rows rather than stale items.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputComboBox.Items", "Collection of items in this InputComboBox.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputComboBoxItemCollection Items
        {
            get
            {
                if (HasDataManager)
                {
                    XInputComboBox.EnsureOptionsRefreshed(false);
                }
                return _items;
            }
        }
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Designer-serialization hook for Items. Items generated from bound rows are never
        /// serialized; only a non-empty unbound list is.
        /// </summary>
        protected bool ShouldSerializeItems()
#pragma warning restore IDE1006 // Naming Styles
        {
            return !HasDataManager && _items.Count > 0;
        }

        /// <summary>
        /// With data mapping, the text is the formatted display value of the selected row, or empty
        /// when nothing is selected. Otherwise it is the element's own edit text. Assigning null
        /// stores an empty string.
        /// </summary>
        public override string Text
        {
            get
            {
                string text = string.Empty;
                if (UseDataMapping)
                {
                    int index = SelectedIndex;
                    if (index >= 0)
                    {
                        text = GetItemText(_manager.List[index]);
                    }
                }
                else
                {
                    text = XInputComboBox.Text;
                }
                return text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                XInputComboBox.Text = value;
            }
        }

        /// <summary>
        /// The panel is repainted only when the value actually changes.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputComboBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
        [DefaultValue(true)]
        public bool AutoEllipsis
        {
            get
            {
                return XInputComboBox.AutoEllipsis;
            }
            set
            {
                if (AutoEllipsis != value)
                {
                    XInputComboBox.AutoEllipsis = value;
                    InputPanel?.Invalidate();
                }
            }
        }

        /// <summary>
        /// Stored on the inner TextBox control, so it limits typed text only.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputComboBox.MaxLength", "The maximum length of the string in the Text property in this InputComboBox.")]
        [DefaultValue(250)]
        [Localizable(true)]
        public int MaxLength
        {
            get
            {
                return XInputComboBox.TextBoxControl.MaxLength;
            }
            set
            {
                XInputComboBox.TextBoxControl.MaxLength = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputComboBox.TextAlign", "Specifies how text is aligned in the InputComboBox.")]
        [DefaultValue(HorizontalAlignment.Left)]
        [Localizable(true)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return XInputComboBox.TextAlign;
            }
            set
            {
                XInputComboBox.TextAlign = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputComboBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string CueBanner
        {
            get
            {
                return XInputComboBox.CueBanner;
            }
            set
            {
                XInputComboBox.CueBanner = value;
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputComboBox.MaxDropDownItems", "The maximum number of entries to display in the drop-down list.")]
        [DefaultValue(8)]
        public int MaxDropDownItems
        {
            get
            {
                return XInputComboBox.MaxDropDownItems;
            }
            // Values outside 1 to 100 are passed to the InputUtil constraint helpers together with
            // the bound they violate, before the value is applied.
            set
            {
                if (value < 1)
                {
                    InputUtil.ConstraintGE(value, 1, "MaxDropDownItems");
                }
                if (value > 100)
                {
                    InputUtil.ConstraintLE(value, 100, "MaxDropDownItems");
                }
                XInputComboBox.MaxDropDownItems = value;
            }
        }

        [C1Category("Appearance")]
        [C1Description("InputComboBox.GripHandleVisible", "Indicates whether the drop-down list can be resized.")]
        [DefaultValue(false)]
        public bool GripHandleVisible
        {
            get
            {
                return XInputComboBox.GripHandleVisible;
            }
            set
            {
                XInputComboBox.GripHandleVisible = value;
            }
        }

        /// <summary>
        /// Null is stored as an empty string. The default comes from InputConst rather than a
        /// DefaultValue attribute, so the ShouldSerialize and Reset methods below tell the designer
        /// and Save what counts as default.
        /// </summary>
        [C1Category("Localization")]
        [C1Description("InputComboBox.MismatchValueErrorText", "Error message that appears if the typed text doesn't match any row in the lookup table.")]
        [Localizable(true)]
        public string MismatchValueErrorText
        {
            get
            {
                return XInputComboBox.MismatchValueErrorText;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                XInputComboBox.MismatchValueErrorText = value;
            }
        }

#pragma warning disable IDE1006 // Naming Styles
        protected bool ShouldSerializeMismatchValueErrorText()
#pragma warning restore IDE1006 // Naming Styles
        {
            return MismatchValueErrorText != InputConst.ComboBox_MismatchValueText;
        }

#pragma warning disable IDE1006 // Naming Styles
        protected void ResetMismatchValueErrorText()
#pragma warning restore IDE1006 // Naming Styles
        {
            MismatchValueErrorText = InputConst.ComboBox_MismatchValueText;
        }

        /// <summary>
        /// The raw flag is stored on the element, and UpdateReadOnly then applies IsReadOnly rather
        /// than this value alone.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputComboBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return XInputElement.ElementReadOnly;
            }
            set
            {
                if (XInputElement.ElementReadOnly != value)
                {
                    XInputElement.ElementReadOnly = value;
                    UpdateReadOnly();
                }
            }
        }

        /// <summary>
        /// While a set is in progress, the getter returns the target index, so handlers fired by
        /// SetSelectedOption already see the new value. A nested set during that time is ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        public int SelectedIndex
        {
            get
            {
                if (_getSelectedIndexResult != int.MaxValue)
                {
                    return _getSelectedIndexResult;
                }
                return XInputComboBox.SelectedIndex;
            }
            set
            {
                if (_getSelectedIndexResult == int.MaxValue)
                {
                    try
                    {
                        _getSelectedIndexResult = value;

                        // Options are refreshed first so that _items.Count reflects the current
                        // rows. With 3 items, -1 clears the selection, 3 throws
                        // IndexOutOfRangeException, and an index that points to a group header
                        // does nothing.
                        XInputComboBox.EnsureOptionsRefreshed(false);
                        if (value < 0 || value >= _items.Count)
                        {
                            if (value != -1)
                            {
                                throw new IndexOutOfRangeException("The value of the SelectedIndex property is out of range.");
                            }

                            XInputComboBox.SetSelectedOption(null, true);
                        }
                        else
                        {
                            InputOption option = _items[value] as InputOption;
                            if (option != null)
                            {
                                XInputComboBox.SetSelectedOption(option.XInputOption, true);
                            }
                        }
                    }
                    finally
                    {
                        // The sentinel is restored even when the range check throws, so later
                        // assignments are not ignored.
                        _getSelectedIndexResult = int.MaxValue;
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputOption SelectedOption
        {
            get
            {
                var selected = XInputComboBox.SelectedOption;
                return (InputOption)selected?.InputComponent;
            }
            // Null clears the selection. An option that is not in this combo's items is ignored.
            set
            {
                XInputComboBox.EnsureOptionsRefreshed(false);
                if (value == null)
                {
                    XInputComboBox.SetSelectedOption(null, true);
                }
                else if (_items.IndexOf((InputComponent)value) >= 0)
                {
                    XInputComboBox.SetSelectedOption(value.XInputOption, true);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HighlightedIndex
        {
            get
            {
                return XInputComboBox.HighlightedIndex;
            }
            // Same range rules as SelectedIndex: -1 clears the highlight and other out-of-range
            // values throw. There is no re-entrancy sentinel here.
            set
            {
                XInputComboBox.EnsureOptionsRefreshed(false);
                if (value < 0 || value >= _items.Count)
                {
                    if (value == -1)
                    {
                        XInputComboBox.HighlightedOption = null;
                    }
                    else
                    {
                        throw new IndexOutOfRangeException("The value of the HighlightedIndex property is out of range.");
                    }
                }
                else
                {
                    InputOption option = _items[value] as InputOption;
                    if (option != null)
                    {
                        XInputComboBox.HighlightedOption = option.XInputOption;
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputOption HighlightedOption
        {
            get
            {
                XInputOption option = XInputComboBox.HighlightedOption;
                return (InputOption)option?.InputComponent;
            }
            // Null clears the highlight. An option that belongs to another combo is ignored.
            set
            {
                XInputComboBox.EnsureOptionsRefreshed(false);
                if (value == null)
                {
                    XInputComboBox.HighlightedOption = null;
                }
                else if (_items.IndexOf((InputComponent)value) >= 0)
                {
                    XInputComboBox.HighlightedOption = value.XInputOption;
                }
            }
        }

        /// <summary>
        /// Attached to the inner TextBox, so it appears for right-clicks in the edit area.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return XInputComboBox.TextBoxControl.ContextMenuStrip;
            }
            set
            {
                XInputComboBox.TextBoxControl.ContextMenuStrip = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public TextBox TextBox
        {
            get
            {
                return XInputComboBox.TextBoxControl;
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputTextBox.InitialSelection", "The selection position when a control receives input focus.")]
        [DefaultValue(InitialSelection.SelectAll)]
        public InitialSelection InitialSelection
        {
            get
            {
                return XInputComboBox.InitialSelection;
            }
            set
            {
                XInputComboBox.InitialSelection = value;
            }
        }

        /// <summary>
        /// Assignments are discarded. Bound values reach this combo through the Text, SelectedValue
        /// or SelectedIndex bindings that GetDataBinding looks for.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object BoundValue
        {
            get => base.BoundValue;
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string DataField
        {
            get => base.DataField;
            set { }
        }

        #endregion UI Props

        #region Events

        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputComboBox.DataSourceChanged", "Fires when the DataSource property changes.")]
        public event EventHandler DataSourceChanged;

        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            DataSourceChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Resets _lastSelectedValue to DBNull, so the next RaiseSelectedValueChanged treats any
        /// value as new. The event is not raised once the component is disposed.
        /// </summary>
        internal void RaiseDataSourceChanged()
        {
            _lastSelectedValue = DBNull.Value;
            if (!IsDisposed)
            {
                OnDataSourceChanged(EventArgs.Empty);
            }
        }

        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputComboBox.DisplayMemberChanged", "Fires when the DisplayMember property changes.")]
        public event EventHandler DisplayMemberChanged;

        protected virtual void OnDisplayMemberChanged(EventArgs e)
        {
            DisplayMemberChanged?.Invoke(this, e);
        }

        internal void RaiseDisplayMemberChanged()
        {
            if (!IsDisposed)
            {
                OnDisplayMemberChanged(EventArgs.Empty);
            }
        }

        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputComboBox.ValueMemberChanged", "Fires when the ValueMember property changes.")]
        public event EventHandler ValueMemberChanged;

        protected virtual void OnValueMemberChanged(EventArgs e)
        {
            ValueMemberChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Same reset as RaiseDataSourceChanged, because a new value member makes the old value
        /// meaningless.
        /// </summary>
        internal void RaiseValueMemberChanged()
        {
            _lastSelectedValue = DBNull.Value;
            if (!IsDisposed)
            {
                OnValueMemberChanged(EventArgs.Empty);
            }
        }

        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputComboBox.SelectedValueChanged", "Fires when the SelectedValue property changes.")]
        public event EventHandler SelectedValueChanged;

        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            SelectedValueChanged?.Invoke(this, e);
        }

        internal void RaiseSelectedValueChangedDirect()
        {
            if (!IsDisposed)
            {
                OnSelectedValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Acts only in bound mode and when SelectedValue differs from the last reported value. For
        /// example, if the last value is DBNull and the new row's Id is 7, it stores 7, writes back
        /// to an active SelectedValue binding unless the change came from the SelectedValue setter,
        /// and raises the event. An unchanged value does nothing.
        /// </summary>
        internal void RaiseSelectedValueChanged()
        {
            if (!IsDisposed && HasDataManager)
            {
                object val = SelectedValue;
                if (!object.Equals(_lastSelectedValue, val))
                {
                    _lastSelectedValue = val;
                    if (!_inSetSelectedValue && DataBindingsInner != null)
                    {
                        Binding selectedValueBinding = DataBindings["SelectedValue"];
                        if (selectedValueBinding != null && selectedValueBinding.IsBinding)
                        {
                            // The cache is filled only for the WriteValue call and then cleared.
                            // It is cleared even if WriteValue throws.
                            _getSelectedValueResult = val;
                            try
                            {
                                selectedValueBinding.WriteValue();
                            }
                            finally
                            {
                                _getSelectedValueResult = null;
                            }
                        }
                    }
                    RaiseSelectedValueChangedDirect();
                }
            }
        }

        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputComboBox.FormattingEnabledChanged", "Fires when the FormattingEnabled property changes.")]
        public event EventHandler FormattingEnabledChanged;

        protected virtual void OnFormattingEnabledChanged(EventArgs e)
        {
            FormattingEnabledChanged?.Invoke(this, e);
        }

        internal void RaiseFormattingEnabledChanged()
        {
            if (!IsDisposed)
            {
                OnFormattingEnabledChanged(EventArgs.Empty);
            }
        }

        [C1Category("Data")]
        [C1Description("InputComboBox.Format", "Formats a display value in the InputComboBox that is bound to a data source.")]
        public event ListControlConvertEventHandler Format;

        protected virtual void OnFormat(ListControlConvertEventArgs e)
        {
            Format?.Invoke(this, e);
        }

        internal void RaiseFormat(ListControlConvertEventArgs e)
        {
            if (!IsDisposed)
            {
                OnFormat(e);
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputComboBox.SelectedIndexChanged", "Fires when the value of the SelectedIndex property changes.")]
        public event EventHandler SelectedIndexChanged;

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
        }

        internal void RaiseSelectedIndexChanged()
        {
            if (!IsDisposed)
            {
                OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        [C1Category("Behavior")]
        [C1Description("InputComboBox.HighlightedIndexChanged", "Fires when the value of the HighlightedIndex property changes.")]
        public event EventHandler HighlightedIndexChanged;

        protected virtual void OnHighlightedIndexChanged(EventArgs e)
        {
            HighlightedIndexChanged?.Invoke(this, e);
        }

        internal void RaiseHighlightedIndexChanged()
        {
            if (!IsDisposed)
            {
                OnHighlightedIndexChanged(EventArgs.Empty);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler BoundValueChanged;

        #endregion Events

        /// <summary>
        /// Takes the display member's value, or the row itself. When formatting is enabled, Format
        /// handlers may replace it. Null becomes empty, strings pass through, and other values use
        /// the current culture, so 1.5m gives "1,5" under a culture with a comma decimal separator.
        /// </summary>
        public string GetItemText(object item)
        {
            object val;
            if (_displayMember != null)
            {
                val = _displayMember.GetValue(item);
            }
            else
            {
                val = item;
            }

            if (XInputElement.FormattingEnabled)
            {
                ListControlConvertEventArgs e = new ListControlConvertEventArgs(val, typeof(string), item);
                RaiseFormat(e);
                val = e.Value;
            }

            if (val is null)
            {
                return string.Empty;
            }
            if (val is string)
            {
                return (string)val;
            }
            return Convert.ToString(val, CultureInfo.CurrentCulture);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputComboBox;
        }

        #endregion Element Props

        #region Layout and Paint

        protected override int DefaultElementWidth
        {
            get
            {
                return 100;
            }
        }

        protected override int DefaultWidth
        {
            get
            {
                return 100;
            }
        }

        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                return InputContentAlignment.Near;
            }
        }

        internal override Control ContainedControl
        {
            get
            {
                return TextBox;
            }
        }

        /// <summary>
        /// Always false for this component.
        /// </summary>
        internal override bool ShouldUpdateDataSource
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Pushes IsReadOnly to the element each time ReadOnly changes.
        /// </summary>
        internal override void UpdateReadOnly()
        {
            XInputComboBox.ReadOnly = IsReadOnly;
        }

        #endregion Layout and Paint

        /// <summary>
        /// Rewrites tooltips in place only when the options are current, and relies on option i
        /// matching row i. Outdated options get their tooltips when UpdateItems rebuilds them.
        /// </summary>
        internal void UpdateItemsTooltips()
        {
            if (HasDataManager && !XInputElement.ItemsOutDated)
            {
                IList list = _manager.List;
                for (int i = 0; i < _items.Count; ++i)
                {
                    ((InputOption)_items[i]).ToolTipText = GetItemToolTip(list[i]);
                }
            }
        }

        /// <summary>
        /// Converts values like GetItemText does, but without the Format event; with no tooltip
        /// member the result is empty.
        /// </summary>
        private string GetItemToolTip(object item)
        {
            object val = null;
            if (_toolTipMember != null)
            {
                val = _toolTipMember.GetValue(item);
            }

            if (val is null)
            {
                return string.Empty;
            }
            if (val is string)
            {
                return (string)val;
            }
            return Convert.ToString(val, CultureInfo.CurrentCulture);
        }

        internal XInputComboBox XInputComboBox
        {
            get
            {
                return (XInputComboBox)XInputElement;
            }
        }

        /// <summary>
        /// Copies SelectedIndex into the manager's Position when the flag is on and a manager
        /// exists. It skips the assignment when they already match.
        /// </summary>
        internal void UpdateManagerPosition()
        {
            if (UpdateListPosition && HasDataManager)
            {
                int index = SelectedIndex;
                if (_manager.Position != index)
                {
                    _manager.Position = index;
                }
            }
        }
    }
}

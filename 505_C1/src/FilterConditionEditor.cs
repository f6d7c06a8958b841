/*
 * Edits one filter condition as a row containing a property picker, an operation selector and a
 * value editor, framed by drag and remove glyphs. SetCondition pushes a FilterCondition into these
 * parts, and user changes in each part are written back into that node as property name, operation
 * or converted value. The operation list and the kind of value editor both depend on the selected
 * property's type. When the host supplies a control through the editor-initializing notification,
 * that control replaces the built-in value editor. Property items and that notification both come
 * from the host, which must be a FilterTreeView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using C1.DataCollection;
using C1.Framework;
using C1.Win.DataFilter;
using static C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Styles;

internal class FilterConditionEditor : EditorItemPanel
{
    private readonly PropertyPickerElement _propertyElement;
    private readonly OperationSelector _operationElement;
    private readonly DockPanel _valuePanel;

    /// <summary>
    /// Replaced, not reused, by RefreshValue whenever the property changes; the old editor is
    /// unsubscribed and disposed.
    /// </summary>
    private IValueEditor _valueEditor;
    /// <summary>
    /// Snapshot of the last node fully applied. SetCondition compares its property and operation to
    /// spot a value-only change.
    /// </summary>
    private C1.DataFilter.OperationExpression _expression;

    #region ** fields

    private FilterTreeView _dataFilter;
    private FilterCondition _node;
    /// <summary>
    /// True only while PropertyElement_PropertyChanged clears the node's value. Any SetCondition
    /// call made during that window returns immediately.
    /// </summary>
    private bool _suppressEvents;

    #endregion

    #region ** Constructor

    /// <summary>
    /// Children are docked left in the order drag glyph, property, operation, value, remove. _node
    /// is still null here, so every FilterOperation name is offered and a string value editor is
    /// built.
    /// </summary>
    public FilterConditionEditor()
    {
        BuildDragButton();

        // create some child elements:
        _propertyElement = new PropertyPickerElement();
        _propertyElement.SelectionChanged += PropertyElement_PropertyChanged;
        base.AddChild(_propertyElement, DockStyle.Left);
        RefreshProperties();

        _operationElement = new OperationSelector();
        // the selector only drops its list down (it takes no typed text)
        _operationElement.ItemChanged += OperationElement_SelectedOperationChanged;
        RefreshOperations();
        base.AddChild(_operationElement, DockStyle.Left);

        _valuePanel = new DockPanel();
        base.AddChild(_valuePanel, DockStyle.Left);
        RefreshValue();
        BuildRemoveButton();
    }

    /// <summary>
    /// The value is cleared before the property name changes, so the old value is never applied to
    /// the new property type.
    /// </summary>
    private void PropertyElement_PropertyChanged(object sender, EventArgs e)
    {
        _propertyElement.AutoWidth = true;

        string propertyName = _propertyElement.SelectedItem?.PropertyName;
        _suppressEvents = true;
        _node.Value = null;
        _suppressEvents = false;
        _node.PropertyName = propertyName;
    }

    /// <summary>
    /// Item values are FilterOperation member names, parsed back to the enum. The handler does
    /// nothing until SetCondition has supplied a node.
    /// </summary>
    private void OperationElement_SelectedOperationChanged(object sender, EventArgs e)
    {
        if (_node != null)
        {
            _node.FilterOperation =
                (FilterOperation)Enum.Parse(typeof(FilterOperation), _operationElement.SelectedItem.Value);
        }
    }

    /// <summary>
    /// A value of the property's exact type is stored as is. Otherwise a TypeConverter that accepts
    /// the value's type converts it, or DBNull is passed through. Any other value, a null value or
    /// an unknown property leaves the node unchanged. Example: a string "42" for an Int32 property
    /// goes through Int32Converter and is stored as 42.
    /// </summary>
    private void ValueEditor_ValueChanged(object sender, EventArgs e)
    {
        Type propertyType = _propertyElement.SelectedItem?.Property.PropertyType.GetNonNullableType();
        if (propertyType != null && _valueEditor.Value != null)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(propertyType);
            Type valuetype = _valueEditor.Value.GetType();

            if (valuetype == propertyType)
            {
                _node.Value = _valueEditor.Value;
            }
            else if (converter.IsValid(valuetype) || converter.CanConvertFrom(valuetype))
            {
                _node.Value = converter.ConvertFrom(_valueEditor.Value);
            }
            else if (valuetype == typeof(DBNull))
            {
                _node.Value = DBNull.Value;
            }
        }
    }

    #endregion

    #region ** properties
    /// <summary>
    /// A null result is not cached, so a later read retries once the element has a FilterTreeView
    /// host.
    /// </summary>
    private FilterTreeView Root
    {
        get
        {
            if (_dataFilter == null)
            {
                _dataFilter = HostControl as FilterTreeView;
            }
            return _dataFilter;
        }
    }
    #endregion ** properties

    #region ** helper

    /// <summary>
    /// Without a property every operation name is offered, and an unresolved type counts as string.
    /// Strings and chars get text operations, booleans get equality only, and Object keeps the full
    /// list. Every other type code gets the six comparisons. Example: a DateTime property lands in
    /// the default branch and shows Equal through LessThanOrEqual.
    /// </summary>
    private void RefreshOperations()
    {
        List<string> operations = Enum.GetNames(typeof(FilterOperation)).ToList();
        if (!String.IsNullOrEmpty(_node?.PropertyName))
        {
            Type propertyType = _propertyElement.SelectedItem?.Property.PropertyType;
            propertyType = propertyType?.GetNonNullableType();
            if (propertyType == null) propertyType = typeof(String);
            var typeCode = Type.GetTypeCode(propertyType);
            switch (typeCode)
            {
                case TypeCode.String:
                case TypeCode.Char:
                    operations = new List<string>()
                    {
                        "EqualText", "NotEqualText",
                        "Contains", "StartsWith", "EndsWith",
                        "IsOneOf"
                    };
                    break;
                case TypeCode.Boolean:
                    operations = new List<string>() { "Equal", "NotEqual" };
                    break;
                case TypeCode.Object:
                    break;
                default:
                    operations = new List<string>()
                    {
                        "Equal", "NotEqual",
                        "GreaterThan", "GreaterThanOrEqual",
                        "LessThan", "LessThanOrEqual"
                    };
                    break;
            }
        }

        var items = operations.Select(x => new LocalizedItem() { Value = x, Text = LocalizeOperation(x) });
        _operationElement.SetItems(items);

        // The node's current operation stays selected when the new list still contains it.
        if (_node != null)
        {
            string operation = _node.FilterOperation.ToString();
            if (_operationElement.ContainsValue(operation))
            {
                _operationElement.SelectByValue(operation);
            }
        }

        // Falls back to the first offered item when nothing is selected or the selection is not in
        // the new list.
        if ((_operationElement.SelectedItem != null && !operations.Contains(_operationElement.SelectedItem.Value)) || _operationElement.SelectedItem == null)
        {
            _operationElement.SelectedItem = items.FirstOrDefault();
        }
    }

    /// <summary>
    /// Reads _dataFilter directly, so Root must have been read first; SetCondition does that
    /// through RefreshProperties. Types without a dedicated case, numbers included, get the generic
    /// ValueEditor for their type.
    /// </summary>
    private void RefreshValue()
    {
        if (_valueEditor != null)
        {
            _valueEditor.ValueChanged -= ValueEditor_ValueChanged;
            _valueEditor.Dispose();
        }
        _valuePanel.Children.Clear();

        FilterNodePresenter presenter;
        if (!String.IsNullOrEmpty(_node?.PropertyName))
        {
            Type propertyType = _propertyElement.SelectedItem?.Property.PropertyType;
            propertyType = propertyType?.GetNonNullableType();
            var args = new CustomEditorEventArgs() { PropertyName = _node.PropertyName, PropertyType = propertyType };
            _dataFilter.NotifyEditorInitializing(args);

            if (args.Control != null)
            {
                _valueEditor = new CustomValueEditor(args.Control);
            }
            else
            {
                if (propertyType == null) propertyType = typeof(string);
                switch (Type.GetTypeCode(propertyType))
                {
                    case TypeCode.Boolean:
                        _valueEditor = new BooleanValueEditor();
                        break;
                    case TypeCode.DateTime:
                        _valueEditor = new DateValueEditor();
                        break;
                    default:
                        _valueEditor = new ValueEditor(propertyType);
                        break;
                }
            }
        }
        else
        {
            _valueEditor = new ValueEditor(typeof(string));
        }

        // New editors start disabled; SetCondition enables them only when the node names a
        // property.
        _valueEditor.Enabled = false;
        _valueEditor.ValueChanged += ValueEditor_ValueChanged;

        // A replacement editor takes the owner's theme here, because ApplyTheme only themes the
        // editor that existed when it ran.
        presenter = OwnerElement;
        if (presenter != null)
        {
            _valueEditor.ApplyStyle(presenter.EditorTheme);
            (_valueEditor as IThemeAware)?.ApplyTheme(presenter.EditorTheme.GetThemeProvider());
        }

        _valuePanel.AddChild(_valueEditor as Element, DockStyle.Fill);
    }

    #endregion

    #region ** public methods

    /// <summary>
    /// When the property and operation match the last applied expression, only the editor's value
    /// is updated, keeping its state. Otherwise the order matters: the property path is selected
    /// first because RefreshValue and RefreshOperations read its type. The value is assigned last,
    /// into the freshly built editor.
    /// </summary>
    public void SetCondition(FilterCondition node)
    {
        if (_suppressEvents) return;

        _node = node;

        // Apply New Node
        if (_node != null && _expression != null && _node.PropertyName == _expression.PropertyName &&
            _node.FilterOperation == _expression.FilterOperation)
        {
            // Changing the value shouldn't reset the UI
            _valueEditor.Value = node.Value;
            return;
        }

        _expression = node.ToExpression() as C1.DataFilter.OperationExpression;
        RefreshProperties();

        // now apply the property/operation:
        _propertyElement.SetSelectedPath(node.PropertyName);
        RefreshValue();
        _valueEditor.Enabled = !string.IsNullOrEmpty(_node.PropertyName);
        RefreshOperations();
        _valueEditor.Value = node.Value;
    }

    #endregion ** public methods

    #region ** Helper ApplyNode

    /// <summary>
    /// Leaves the picker's current data source untouched when there is no FilterTreeView host.
    /// </summary>
    public void RefreshProperties()
    {
        IEnumerable<PropertyItem> _availableProperty = Root?.GetPropertyItems();
        if (_availableProperty != null)
        {
            _propertyElement.SetDataSource(_availableProperty);
        }
    }

    /// <summary>
    /// The switch tests the looked-up string, not the operation name. A typed RuntimeStrings
    /// property is therefore returned only when the lookup yields the name itself; any other result
    /// is returned as is.
    /// </summary>
    string LocalizeOperation(string operation)
    {
        string defaultName = RuntimeStrings.GetString(operation);
        switch (defaultName)
        {
            case "Equal":
                return RuntimeStrings.Equal;
            case "NotEqual":
                return RuntimeStrings.NotEqual;
            case "GreaterThan":
                return RuntimeStrings.GreaterThan;
            case "GreaterThanOrEqual":
                return RuntimeStrings.GreaterThanOrEqual;
            case "LessThan":
                return RuntimeStrings.LessThan;
            case "LessThanOrEqual":
                return RuntimeStrings.LessThanOrEqual;
            case "EqualText":
                return RuntimeStrings.EqualText;
            case "NotEqualText":
                return RuntimeStrings.NotEqualText;
            case "StartsWith":
                return RuntimeStrings.StartsWith;
            case "EndsWith":
                return RuntimeStrings.EndsWith;
            case "IsOneOf":
                return RuntimeStrings.IsOneOf;
            default:
                return defaultName;
        }
    }
    #endregion

    #region ** override methods

    /// <summary>
    /// Themes the row, both lists and the value editor that exists right now.
    /// </summary>
    public override void ApplyTheme(FilterEditorTheme theme)
    {
        theme.OperationNode.ApplyToStyle(Style);
        _propertyElement.ApplyStyle(theme.OperationNode.PropertyList);
        _operationElement.ApplyDropDownStyle(theme.OperationNode.OperationList);
        _valueEditor.ApplyStyle(theme);
        (_valueEditor as IThemeAware)?.ApplyTheme(theme.GetThemeProvider());
    }

    /// <summary>
    /// Both glyph styles come from the owner element's editor theme, so they follow theme changes
    /// without being cached.
    /// </summary>
    protected override BaseItemStyle GetRemoveGlyphStyle()
    {
        return OwnerElement.EditorTheme.OperationNode.RemoveGlyph;
    }

    protected override BaseItemStyle GetDragGlyphStyle()
    {
        return OwnerElement.EditorTheme.OperationNode.DragGlyph;
    }
    #endregion
}

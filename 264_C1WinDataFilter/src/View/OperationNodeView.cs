/*
 * One leaf row of the filter tree, made of a property chooser, an operation chooser and a value
 * editor, all bound to an OperationFilterNodeModel. User choices flow into the model through the
 * SelectedItemChanged and ValueChanged handlers. SetModel pushes model state back into the
 * controls, rebuilding the operation list and the editor only when the property or operation
 * differs from the last expression seen. Both the offered operations and the editor kind follow
 * the TypeCode of the selected property's type. The host FilterTree may supply a custom editor
 * control instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.DataFilter;
using C1.DataFilter.Logic;
using C1.Framework;
using C1.Framework.Collections;
using C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Model;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View.ExpressionElements;
using FilterOperation = C1.DataCollection.FilterOperation;

namespace C1.Win.DataFilter.View
{
  using System.Diagnostics.CodeAnalysis;

  [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
  internal class OperationNodeView : NodeView
  {
    private FilterTree _owner;
    private OperationFilterNodeModel _model;
    private readonly DropDownTreeListElement _propertyName;
    private readonly DropDownListElement _filterOperation;
    private readonly DockPanel _editorPlace;
    private IValueEditor _editor;
    /// <summary>
    /// The expression the controls were last built from. Comparing against it lets SetModel skip
    /// the rebuild when only the value changed.
    /// </summary>
    private OperationExpression _prevExpression;
    /// <summary>
    /// Raised only while the property handler clears the model value.
    /// </summary>
    private bool _updating;

    public void SetModel(OperationFilterNodeModel operationModel)
    {
      if (!_updating)
      {
        _model = operationModel;
        // Rebuilds on the first model and whenever the property or operation differs from the
        // previous expression.
        if (_model == null || _prevExpression == null || _model.PropertyName != _prevExpression.PropertyName || _model.FilterOperation != _prevExpression.FilterOperation)
        {
          _prevExpression = operationModel.GetExpression() as OperationExpression;
          UpdatePropertiesNames();
          _propertyName.SetSelectedItem(operationModel.PropertyName);
          InitEditor();
          // The editor stays disabled until a property is chosen.
          _editor.Enabled = !string.IsNullOrEmpty(_model.PropertyName);
          UpdateOperationList();
        }
        // The value is pushed every time, even when nothing was rebuilt.
        _editor.Value = operationModel.Value;
      }
    }

    /// <summary>
    /// If no host FilterTree is attached yet, UpdatePropertiesNames does nothing. With no model,
    /// the operation list then holds every FilterOperation and the editor is a string text box.
    /// </summary>
    public OperationNodeView()
    {
      InitDragButton();
      _propertyName = new DropDownTreeListElement();
      _propertyName.SelectedItemChanged += PropertyName_SelectedItemChanged;
      AddChild(_propertyName, DockStyle.Left);
      UpdatePropertiesNames();

      _filterOperation = new DropDownListElement { ShowIcons = true };
      _filterOperation.SelectedItemChanged += FilterOperation_SelectedItemChanged;
      UpdateOperationList();
      AddChild(_filterOperation, DockStyle.Left);

      _editorPlace = new DockPanel();
      AddChild(_editorPlace, DockStyle.Left);
      InitEditor();

      InitCloseButton();
    }

    private void PropertyName_SelectedItemChanged(object sender, EventArgs e)
    {
      _propertyName.AutoWidth = true;
      var propertyName = _propertyName.SelectedItem?.PropertyName;
      // While _updating is set, any SetModel call triggered by clearing the value is ignored, so
      // the controls are not rebuilt for the old property. PropertyName is assigned only after the
      // flag is cleared.
      _updating = true;
      _model.Value = null;
      _updating = false;
      _model.PropertyName = propertyName;
    }

    private void FilterOperation_SelectedItemChanged(object sender, EventArgs e)
    {
      if (_model != null)
        _model.FilterOperation = (FilterOperation)Enum.Parse(typeof(FilterOperation), _filterOperation.SelectedItem.Value);
    }

    private void Editor_ValueChanged(object sender, EventArgs e)
    {
      // An editor value of the property's type is stored as is. A value the type's TypeConverter
      // accepts is converted, so "42" for an int property becomes 42. DBNull is stored as
      // DBNull.Value. Anything else, or a null value, leaves the model unchanged.
      var propertyType = _propertyName.SelectedItem?.Property.PropertyType.GetUnderlyingOrOriginType();
      if (propertyType != null && _editor.Value != null)
      {
        var converter = TypeDescriptor.GetConverter(propertyType);
        var editorValueType = _editor.Value.GetType();
        if (editorValueType == propertyType)
          _model.Value = _editor.Value;
        else if (converter.IsValid(editorValueType) || converter.CanConvertFrom(editorValueType))
          _model.Value = converter.ConvertFrom(_editor.Value);
        else if (editorValueType == typeof(DBNull))
          _model.Value = DBNull.Value;
      }
    }

    /// <summary>
    /// The host FilterTree, looked up once and then cached.
    /// </summary>
    private FilterTree Owner
    {
      get
      {
        if (_owner == null)
          _owner = HostControl as FilterTree;
        return _owner;
      }
    }

    private void UpdateOperationList()
    {
      // Starts with every FilterOperation name and narrows the list only once a property is
      // selected.
      var operationList = Enum.GetNames(typeof(FilterOperation)).ToList();
      if (!string.IsNullOrEmpty(_model?.PropertyName))
      {
        var propertyType = _propertyName.SelectedItem?.Property.PropertyType?.GetUnderlyingOrOriginType();
        if (propertyType == null)
          propertyType = typeof(string);

        // Boolean gets equality only, Object keeps the full list, and Char or String get the text
        // operations. Every other type code, for example Int32 or DateTime, gets equality plus
        // ordering comparisons.
        switch (Type.GetTypeCode(propertyType))
        {
          case TypeCode.Boolean:
            operationList = new List<string>{ nameof(FilterOperation.Equal), nameof(FilterOperation.NotEqual) };
						break;
          case TypeCode.Object:
            break;
          case TypeCode.Char: case TypeCode.String:
            operationList = new List<string>{ nameof(FilterOperation.EqualText), nameof(FilterOperation.NotEqualText), nameof(FilterOperation.Contains), nameof(FilterOperation.StartsWith), nameof(FilterOperation.EndsWith), nameof(FilterOperation.IsOneOf) };
            break;
          default:
            operationList = new List<string>{ nameof(FilterOperation.Equal), nameof(FilterOperation.NotEqual), nameof(FilterOperation.GreaterThan), nameof(FilterOperation.GreaterThanOrEqual), nameof(FilterOperation.LessThan), nameof(FilterOperation.LessThanOrEqual) };
            break;
        }
      }

      // Each item uses the enum name as its value and image key, with localized display text.
      var items = operationList.Select(x => new DropDownListItem { Value = x, DisplayText = GetLocalizedString(x), ImageKey = x });
      _filterOperation.AddItems(items);
      if (_model != null)
      {
        var modelFilterOperationName = _model.FilterOperation.ToString();
        // Keeps the model's operation selected when the new list still offers it.
        if (_filterOperation.ItemsContains(modelFilterOperationName))
          _filterOperation.SetSelectedItem(modelFilterOperationName);
      }
      // Falls back to the first item when nothing is selected or the selection is missing from the
      // new list. For example, moving from a numeric property with GreaterThan to a string
      // property selects EqualText.
      if (_filterOperation.SelectedItem != null && !operationList.Contains(_filterOperation.SelectedItem.Value) || _filterOperation.SelectedItem == null)
        _filterOperation.SelectedItem = items.FirstOrDefault();
    }

    private void InitEditor()
    {
      // The old editor is detached and disposed first, so its events no longer reach the model.
      if (_editor != null)
      {
        _editor.ValueChanged -= Editor_ValueChanged;
        _editor.Dispose();
      }
      _editorPlace.Children.Clear();

      if (!string.IsNullOrEmpty(_model?.PropertyName))
      {
        var propertyType = _propertyName.SelectedItem?.Property.PropertyType?.GetUnderlyingOrOriginType();
        var eventArgs = new CustomEditorEventArgs { PropertyName = _model.PropertyName, PropertyType = propertyType };

        // The host may set Control on the event arguments to replace the built-in editor.
        _owner.RaiseCustomEditorInitializing(eventArgs);
        if (eventArgs.Control != null)
        {
          _editor = new CustomEditor(eventArgs.Control);
        }
        else
        {
          // An unknown property type is treated as a string.
          if (propertyType == null)
            propertyType = typeof(string);

          switch (Type.GetTypeCode(propertyType))
          {
            case TypeCode.Boolean:
              _editor = new CheckBoxEditor();
              break;
            case TypeCode.DateTime:
              _editor = new ExpressionDatePickerElement();
              break;
            default:
              _editor = new TextBoxEditor(propertyType);
              break;
          }
        }
      }
      else
      {
        _editor = new TextBoxEditor(typeof(string));
      }

      // Always disabled here; SetModel enables it once a property name is set.
      _editor.Enabled = false;
      _editor.ValueChanged += Editor_ValueChanged;

      var view = OwnerView;
      // The theme is applied now only if the row is already inside a FilterEditorNodeView;
      // otherwise it waits for ApplyStyle.
      if (view != null)
      {
        _editor.ApplyStyle(view.Theme);
        (_editor as IElementWithTheme)?.ApplyTheme(view.Theme.GetThemeProvider());
      }
      _editorPlace.AddChild(_editor as Element, DockStyle.Fill);
    }

    /// <summary>
    /// When the RuntimeStrings.GetString result equals an operation name, the matching
    /// RuntimeStrings property is returned instead. Any other result is returned as is.
    /// </summary>
    private string GetLocalizedString(string defaultValue)
    {
      var res = RuntimeStrings.GetString(defaultValue);
      switch (res)
      {
        case nameof(FilterOperation.Equal):
          return RuntimeStrings.Equal;
        case nameof(FilterOperation.NotEqual):
          return RuntimeStrings.NotEqual;
        case nameof(FilterOperation.GreaterThan):
          return RuntimeStrings.GreaterThan;
        case nameof(FilterOperation.GreaterThanOrEqual):
          return RuntimeStrings.GreaterThanOrEqual;
        case nameof(FilterOperation.LessThan):
          return RuntimeStrings.LessThan;
        case nameof(FilterOperation.LessThanOrEqual):
          return RuntimeStrings.LessThanOrEqual;
        case nameof(FilterOperation.EqualText):
          return RuntimeStrings.EqualText;
        case nameof(FilterOperation.NotEqualText):
          return RuntimeStrings.NotEqualText;
        case nameof(FilterOperation.StartsWith):
          return RuntimeStrings.StartsWith;
        case nameof(FilterOperation.EndsWith):
          return RuntimeStrings.EndsWith;
        case nameof(FilterOperation.IsOneOf):
          return RuntimeStrings.IsOneOf;
        default:
          return res;
      }
    }

    public void UpdatePropertiesNames()
    {
      // Does nothing when there is no host or it returns no list.
      var properties = Owner?.GetPropertyList();
      if (properties != null)
      {
        _propertyName.SetItems(properties);
      }
    }

		public override void ApplyStyle(C1.Win.DataFilter.Styles.FilterEditorTheme theme)
    {
      theme.OperationNode.ApplyToStyle(Style);
      _propertyName.ApplyStyle(theme.OperationNode.PropertyList);
      _filterOperation.ApplyStyle(theme.OperationNode.OperationList);
      _editor.ApplyStyle(theme);
      (_editor as IElementWithTheme)?.ApplyTheme(theme.GetThemeProvider());
    }

    protected override BaseItemStyle GetRemoveGlyphStyle() => OwnerView.Theme.OperationNode.RemoveGlyph;

    protected override BaseItemStyle GetDragGlyphStyle() => OwnerView.Theme.OperationNode.DragGlyph;
  }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
#if WINDOWS_UWP
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using C1.UWP.Core;
using C1.CollectionView;
namespace C1.UWP.Grid
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Core;
using C1.DataCollection;
using LineBreakModeEx = C1.WPF.Core.C1LineBreakMode;
using ExpressionEx = C1.Core.ExpressionEx;
using Expression = System.Linq.Expressions.Expression;
using VirtualKey = System.Windows.Input.Key;
namespace C1.WPF.Grid
#endif
{
   public class GridColumn : GridRowCol
   {
      internal const double DEFAULT_COLUMN_MINWIDTH = 0;
      internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;
      internal static double DEFAULT_COLUMN_WIDTH = 150;

      private string _columnName;
      private Type _dataType;
      private PropertyInfo _propertyInfo;
      private Func<object, object> _valueGetter;
      private Action<object, object> _valueSetter;
      static InputScope DefaultInputType = null;

      private bool _isVisible = true;

      /// <summary>
      ///  Allow for sorting of the values in this GridColumn. Sorting is allowed only if
      ///  the GridColumn.AllowSorting property and the Grid.AllowSorting property are set to true.
      ///  The default value is "true".
      /// </summary>
      public bool AllowSorting { get; set; } = true;

      /// <summary>
      /// Gets or sets the minimum width of the columns.
      /// </summary>
      public double MinWidth { get; set; } = Double.NaN;

      /// <summary>
      /// Gets or sets the maximum width of the columns.
      /// </summary>
      public double MaxWidth { get; set; } = Double.NaN;

      public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

      public HorizontalAlignment HeaderHorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

      public InputScope InputType { get; set; } = DefaultInputType;

      private string _binding = "";
      private GridLength _width = new GridLength(DEFAULT_COLUMN_WIDTH);

      public bool AllowResizing { get; set; } = true;
      public bool AllowDragging { get; set; } = true;

      public GridColumn()
      {
         ValueConverter = new DefaultValueConverter();
      }

      public GridColumn(PropertyInfo property)
         : this()
      {
         Binding = property.Name;
         IsReadOnly = !property.CanWrite;

         // Defaults are chosen from the underlying type, so int? gets the same width, format and
         // keyboard as int.
         var propertyType = property.PropertyType.GetNonNullableType();
         if (propertyType == typeof(string))
         {
            Width = new GridLength(180);
         }
         else if (propertyType.IsNumericIntegral())
         {
            InputType = new InputScope { Names = { new InputScopeName { NameValue = InputScopeNameValue.Number } } };
            Width = new GridLength(100);
            Format = "n0";
            HorizontalAlignment = HorizontalAlignmentEx.Right;
         }
         else if (propertyType.IsNumericNonIntegral())
         {
            InputType = new InputScope { Names = { new InputScopeName { NameValue = InputScopeNameValue.Number } } };
            Width = new GridLength(100);
            Format = "n2";
            HorizontalAlignment = HorizontalAlignmentEx.Right;
         }
         else if (propertyType == typeof(bool))
         {
            Width = new GridLength(70);
         }
         else if (propertyType == typeof(DateTime))
         {
            Format = "d";
         }
         else if (propertyType == typeof(Uri))
         {
            InputType = new InputScope { Names = { new InputScopeName { NameValue = InputScopeNameValue.Url } } }; ;
         }
#if WINDOWS_UWP
         else if (propertyType.GetTypeInfo().IsEnum)
#else
         else if (propertyType.IsEnum)
#endif
         {
            // Enum columns get a data map over all enum values, so the editor becomes a drop-down
            // list.
            DataMap = new GridDataMap() { ItemsSource = Enum.GetValues(propertyType) };
         }
      }

      /// <summary>
      /// Gets the owner <see cref="FlexGrid"/>.
      /// </summary>
      public FlexGrid Grid
      {
         get
         {
            return this.Columns == null ? null : this.Columns.Grid;
         }
      }

      /// <summary>
      /// Gets the owner <see cref="GridColumnCollection"/>.
      /// </summary>
      protected internal GridColumnCollection Columns { get; internal set; }

      /// <summary>
      /// Gets value indicating whether the column was auto-generated due to
      /// <see cref="GridSettings.AutoGenerateColumns"/> being set to true.
      /// </summary>
      public bool IsAutoGenerated { get; internal set; }

      /// <summary>
      /// Gets or sets the name of the GridColumn.
      /// </summary>
      public string ColumnName
      {
         get
         {
            // A blank or whitespace name falls back to Binding, so unnamed columns are identified
            // by their property path.
            return string.IsNullOrWhiteSpace(_columnName) ? Binding : _columnName;
         }

         set
         {
            _columnName = value;
         }
      }

      /// <summary>
      /// Gets or sets the background Brush applied to the cells in this <see cref="GridColumn"/>.
      /// </summary>
      public Brush Background { get; set; }

      /// <summary>
      /// Gets or sets the foreground brush applied to the cell's text in this column.
      /// </summary>
      public Brush Foreground { get; set; }

      /// <summary>
      /// Gets or sets the header of the field associated with the column. 
      /// </summary>
      public string Header { get; set; }

      /// <summary>
      /// Gets or sets the format string used to format the value of the fields in this column.
      /// </summary>
      /// <remarks>
      /// If the property associated with the column has a DataType attribute with a DataFormatString set, 
      /// the DataFormatString is read-only and is taken from the attribute value.
      /// </remarks>
      public string Format { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this <see cref="GridColumn"/> is read-only.
      /// </summary>
      public bool IsReadOnly { get; set; }

      /// <summary>
      /// Gets or sets the visibility of the column.
      /// </summary>
      public bool IsVisible
      {
         get
         {
            return _isVisible;
         }

         set
         {
            if (_isVisible != value)
            {
               _isVisible = value;
               OnIsVisibleChanged();
            }
         }
      }

      /// <summary>
      /// Gets or sets a string defining the binding that associates the column with a source property. 
      /// </summary>
      public string Binding
      {
         get
         {
            return _binding;
         }

         set
         {
            if (_binding != value)
            {
               _binding = value;
               InvalidateDataType();
            }
         }
      }

      /// <summary>
      /// Gets or sets the name or path of the property that is used for sorting. The <see cref="FlexGrid"/>
      /// will try to sort the data rows using this property instead of the Binding.
      /// </summary>
      public string SortMemberPath { get; set; }

      /// <summary>
      /// Gets or sets the width of the column.
      /// </summary>
      public GridLength Width
      {
         get
         {
            return _width;
         }

         set
         {
            // Width changes are compared with GridLengthEx.IsSame, so setting an equal length
            // triggers no relayout or notification.
            if (!GridLengthEx.IsSame(_width, value))
            {
               _width = value;
               if (this.Grid != null)
               {
                  // The grid is notified only when the column belongs to a grid; IsHeader tells it
                  // whether this is a row header column.
                  this.Grid.AfterChangingColumnWidth(IsHeader, Index);
               }

               OnPropertyChanged("Width");
            }
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether cells in this column
      /// should be merged with identical cells in adjacent rows.
      /// </summary>
      public bool AllowMerging { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="T:DataTemplate" /> used to display each cell in this <see cref="GridColumn"/>.
      /// </summary>
      public DataTemplate CellTemplate { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="T:DataTemplate" /> used to display the editing control used to edit cells
      /// in this <see cref="GridColumn"/>.
      /// </summary>
      public DataTemplate CellEditingTemplate { get; set; }

      /// <summary>
      /// Gets or sets the aggregate function to use if totals are needed.
      /// </summary>
      public GridAggregate Aggregate { get; set; }

      /// <summary>
      /// Gets the <see cref="T:Type`" /> of the values in the column. For unbound columns,
      /// the data type is determined from the binding.
      /// </summary>
      public Type DataType
      {
         get
         {
            // Reading DataType builds the getter and setter as a side effect; before a
            // CollectionView exists it returns object.
            this.CacheDataType();
            return _dataType ?? typeof(object);
         }
      }

      /// <summary>
      /// Gets the <see cref="PropertyInfo"/> for this column, or null if the column is not bound to a property.
      /// </summary>
      public PropertyInfo PropertyInfo
      {
         get
         {
            CacheDataType();
            return _propertyInfo;
         }
      }

      /// <summary>
      /// Gets or sets the <see cref="IValueConverter" /> that converts from the data source to the view, and back.
      /// </summary>
      /// <remarks>
      /// This object takes precedence over the value conversion rules built into <see cref="FlexGrid"/>.
      /// </remarks>
      public IValueConverter ValueConverter { get; set; }

      /// <summary>
      /// Gets or sets the reference to a <see cref="GridDataMap"/> used for data mapping. Typically the value of the property 
      /// is a key value and the corresponding display values are used for editing and display purposes.
      /// </summary>
      /// <remarks>
      /// This object takes precedence over the value conversion rules built into <see cref="FlexGrid"/>.
      /// </remarks>
      public GridDataMap DataMap { get; set; }

      /// <summary>
      /// Allow for a word-wrap within the grid-cell.
      /// </summary>
      public bool WordWrap { get; set; }

      /// <summary>
      /// Gets or sets the column sort direction. If the column is not sorted, its value is null.
      /// </summary>
      public SortDirection? SortDirection
      {
         get
         {
            // Requires Grid and its CollectionView to be set; a detached column throws here.
            var coView = Grid.CollectionView;
            if (coView.CanSort(ActualSortMemberPath))
            {
               var sds = coView.GetSortDescriptions();
               // Only the first sort description on this column's sort path is used; no match
               // means the column is not sorted.
               var desc = sds?.FirstOrDefault(sd => sd.SortPath == ActualSortMemberPath);
               if (desc != null)
                  return desc.Direction;
            }
            return null;
         }
      }
      #region Polymorphic Behavior

      protected internal virtual void PrepareCell(GridCellType cellType, GridRow row, GridCellView cell)
      {
         if (cellType == GridCellType.Cell)
         {
            if (Background != null)
            {
               cell.Background = Background;
            }
         }
      }

      /// <summary>
      /// Returns the content to be used for the specified cell type in this column.
      /// </summary>
      /// <param name="cellType">The cell type.</param>
      /// <param name="row">The row.</param>
      /// <returns>
      /// The cell template for data cells when one is set, the CheckBox type for data cells of
      /// boolean columns, and the TextBlock type otherwise.
      /// </returns>
      protected internal virtual object GetCellContentType(GridCellType cellType, GridRow row)
      {
         if (cellType == GridCellType.Cell)
         {
            if (CellTemplate != null)
            {
               return CellTemplate;
            }
            else if (DataType.GetNonNullableType() == typeof(bool))
            {
               return typeof(CheckBox);
            }
         }
         return typeof(TextBlock);
      }

      /// <summary>
      /// Creates the cell content for the specified cell type in this column.
      /// </summary>
      /// <param name="cellType">The cell type.</param>
      /// <param name="cellContentType">Type of the cell content returned by the GetCellContentType method.</param>
      /// <param name="row">The row.</param>
      /// <returns>Returns a FrameworkElement to be used as the contents of the cell.</returns>
      protected internal virtual FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
      {
         if (cellType == GridCellType.Cell)
         {
            if (CellTemplate != null)
            {
               return CellTemplate.CreateContent() as FrameworkElement;
            }
            else if (DataType.GetNonNullableType() == typeof(bool))
            {
               var checkBox = new CheckBox
               {
                  MinWidth = 20,
                  Width = 20,
                  Margin = new Thickness(6, 0, 6, 0),
                  HorizontalAlignment = HorizontalAlignment.Center,
                  HorizontalContentAlignment = HorizontalAlignment.Center,
                  IsTabStop = false,
               };
               checkBox.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);
               return checkBox;
            }
         }
         var textBlock = new TextBlock();
         textBlock.SetMargin(Grid.CellPadding);
         return textBlock;
      }

      /// <summary>
      /// Binds the cell content with the data item.
      /// </summary>
      /// <param name="cellContent">The cell content.</param>
      /// <param name="cellType">Type of the cell.</param>
      /// <param name="row">The row.</param>
      protected internal virtual void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
      {
         if (cellType == GridCellType.Cell)
         {
            var dataItem = row.DataItem;
            if (CellTemplate != null)
            {
               // update <data item> as data context of cell content
               cellContent.SetDataContext(dataItem);
               return;
            }
            else if (cellContent is CheckBox checkBox)
            {
               // Only a bool value sets the check state; null or other values leave the box as it
               // is.
               var cellValue = Grid.GetCellValue(cellType, row, this);
               if (cellValue is bool v)
                  checkBox.SetIsChecked(v);

               checkBox.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
               // Editing via the check box needs both the column and the grid to be writable.
               checkBox.IsEnabled = !IsReadOnly && !Grid.IsReadOnly;
               // set Checked/Unchecked event handler
               checkBox.Tag = row.Index;
               // Tag and the Checked listener are set each time the content is bound;
               // UnbindCellContent removes the listener when the content is released.
               checkBox.AddCheckedListener(OnCheckBoxChecked);
            }
         }
         if (cellContent is TextBlock textBlock)
         {
            textBlock.SetText(Grid.GetCellText(cellType, row, this) ?? "");
            if (cellType == GridCellType.RowHeader)
            {
               textBlock.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
               textBlock.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
               if (Grid.RowHeaderFontFamily != null)
                  textBlock.FontFamily = Grid.RowHeaderFontFamily;
               // A non-finite row header size falls back to the grid size, and NaN when neither is
               // finite.
               textBlock.FontSize = Grid.RowHeaderFontSize.IsFinite() ? Grid.RowHeaderFontSize
                  : Grid.FontSize.IsFinite() ? Grid.FontSize : Double.NaN;
               textBlock.SetForegroundColor(ActualRowHeaderForeground);
               textBlock.FontWeight = Grid.RowHeaderFontWeight;
               textBlock.FontStyle = Grid.RowHeaderFontStyle;
            }
            else
            {
               textBlock.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
               textBlock.SetAlignments(cellType == GridCellType.ColumnHeader ? HeaderHorizontalAlignment : HorizontalAlignment, VerticalAlignmentEx.Center);
               textBlock.SetForegroundColor(ActualForeground);
               // Data and column header cells always take the grid font; only row header cells
               // have their own font settings.
               textBlock.FontFamily = Grid.FontFamily;
               textBlock.FontSize = Grid.FontSize.IsFinite() ? Grid.FontSize : Double.NaN;
               textBlock.FontWeight = Grid.FontWeight;
               textBlock.FontStyle = Grid.FontStyle;
            }
         }
      }

      /// <summary>
      /// Occurs when the CheckBox's value is updated from the cell content.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The e.</param>
      async void OnCheckBoxChecked(object sender, EventArgs e)
      {
         // Problem: When user clicks in CheckBox-cell, the linked value is not the one that is displayed.
         // Solution: First, Select the cell that contains the CheckBox we have clicked with NO SELECTION
         //           Event(just to keep the user's original selection). Second, start editing the cell,
         //           so the CheckBox that is created has the correct linked value. Third, set the CheckBox
         //           selection state to the correct one.

         var checkBox = sender as CheckBox;
         // The new state is read before StartEditingAsync, because starting the edit replaces this
         // CheckBox with a fresh editor that shows the stored value.
         var newValue = checkBox.GetIsChecked();

         // Tag holds the row index set in BindCellContent, so the cast fails if Tag was changed
         // elsewhere.
         var row = (int)checkBox.Tag;
         // Selecting without raising SelectionChanged moves the edit target to this cell without
         // notifying listeners of a selection change.
         Grid.Select(new GridCellRange(row, Index), false);
         if (await Grid.StartEditingAsync(row, Index))
         {
            // The editor is a CheckBox only for bool columns without a CellEditingTemplate;
            // otherwise the clicked state is not applied.
            if (Grid.ActiveEditor is CheckBox)
               ((CheckBox)Grid.ActiveEditor).SetIsChecked(newValue);
         }
      }

      /// <summary>
      /// Unbinds the cell content from the data item.
      /// </summary>
      /// <param name="cellContent">Content of the cell.</param>
      /// <param name="cellType">Type of the cell.</param>
      /// <param name="row">The row.</param>
      protected internal virtual void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
      {
         if (cellContent is CheckBox checkBox)
         {
            checkBox.RemoveCheckedListener(OnCheckBoxChecked);
         }
      }

      /// <summary>
      /// Returns a value indicating whether the user is allowed to edit the specified row.
      /// </summary>
      /// <param name="row">Value of <see cref="GridRow" /> to be edited.</param>
      /// <returns>Whether the user is allowed to edit the specified row.</returns>
      protected internal virtual bool AllowEditing(GridRow row)
      {
         return !IsReadOnly;
      }

      /// <summary>
      /// Creates the editor used for the specified row.
      /// </summary>
      /// <param name="row">Value of <see cref="GridRow" /> to be edited.</param>
      /// <returns>Returns a <see cref="FrameworkElement"/> to use as the editor for the specified row.</returns>
      protected internal virtual FrameworkElement CreateCellEditor(GridRow row)
      {
         var dataItem = row.DataItem;

         // use user-defined cell editing template
         if (CellEditingTemplate != null)
         {
            var editor = CellEditingTemplate.CreateContent() as FrameworkElement;
            // The template editor gets the data item as its data context and binds itself;
            // OnEditEnded writes nothing back for it.
            editor.SetDataContext(dataItem);
            return editor;
         }

         // use a check box for bool columns
         if (DataType.GetNonNullableType() == typeof(bool))
         {
            CheckBox checkBox = new CheckBox()
            {
               IsThreeState = false,
            };
            checkBox.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

            var cellValue = Grid[row, this];
            if (cellValue is bool b)
               checkBox.SetIsChecked(b);

            return checkBox;
         }

         // use a picker for mapped columns 
         if (DataMap != null)
         {
            // Keys and display values are taken as parallel lists, so the ComboBox item at index i
            // stands for keys[i]; GetEditorValue relies on the same order.
            var keys = DataMap.GetKeyValues().ToList();
            var values = DataMap.GetDisplayValues().ToList();

            var cellValue = Grid[row, this];
            // If the current value is not among the keys, IndexOf returns -1 and the picker starts
            // with no selection.
            var selectedIndex = keys.IndexOf(cellValue);

            ComboBox picker = new ComboBox();
            foreach (var value in values)
            {
               picker.Items.Add(value.ToString());
            }
            picker.SelectedIndex = selectedIndex;
            picker.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Opening the drop-down on Loaded lets a single tap on the cell show the choices at
            // once.
            picker.Loaded += (s, e) =>
            {
               picker.IsDropDownOpen = true;
            };
            picker.SelectionChanged += (sender, args) =>
            {
               // Selecting a real item commits the edit immediately; -1 appears when the selection
               // is cleared and is ignored.
               if (picker.SelectedIndex != -1)
               {
                  Grid.FinishEditing();
               }
            };
            return picker;
         }

         // default editor: text box
         var textBox = new TextBox();
         textBox.SetTextAlignment(HorizontalAlignment.ToTextAlignment());
         textBox.SetPadding(Grid.CellPadding);
         textBox.SetBackgroundColor(Grid.EditorBackground);
         textBox.SetForegroundColor(Grid.EditorForeground);
         // The InputScope is copied so each editor gets its own instance rather than sharing the
         // column's object.
         textBox.InputScope = InputType?.Copy();
         textBox.SetBorderThickness(0);
         //use keyUp instead of textChanged to fix [TFS 34808 | Argument Out of range when using grid cells of System.Single type]
         textBox.KeyUp += (s, e) =>
         {
            // Enter commits the edit; other keys only change the text, which is converted when
            // editing ends.
            if (e.Key == VirtualKey.Enter)
            {
               Grid.FinishEditing();
            }
         };
         textBox.SetText(Grid[row, this]?.ToString() ?? "");
         return textBox;
      }

      /// <summary>
      /// Returns an editing value from the specified editor.
      /// </summary>
      /// <param name="row">Value of <see cref="GridRow" /> to be edited.</param>
      /// <param name="editor">The control used to edit the <see cref="GridColumn" /> value.</param>
      /// <returns>Editing value from the specified editor</returns>
      protected internal virtual object GetEditorValue(GridRow row, FrameworkElement editor)
      {
         if (editor is CheckBox)
         {
            return (editor as CheckBox).GetIsChecked();
         }
         else if (DataMap != null)
         {
            // The editor is assumed to be a ComboBox with a selection; index -1 or a non-ComboBox
            // editor throws here, and OnEditEnded swallows that, so the edit is dropped.
            var keys = DataMap.GetKeyValues().ToList();
            var selectedIndex = (editor as ComboBox).SelectedIndex;
            return keys[selectedIndex];
         }
         else if (editor is TextBox)
         {
            return (editor as TextBox).GetText();
         }
         return null;
      }

      /// <summary>
      /// Occurs before editing Ends.
      /// </summary>
      /// <param name="range">Specified cell range</param>
      /// <param name="row">The row</param>
      /// <param name="editor">The control used to edit the <see cref="GridColumn" /> value.</param>
      /// <param name="editCancelled">Whether the edit is cancelled</param>
      protected internal virtual void OnEditEnded(GridCellRange range, GridRow row, FrameworkElement editor, bool editCancelled)
      {
         // With a custom editing template the template binds to the data item itself, so no value
         // is read back here.
         if (CellEditingTemplate != null)
            return;

         if (!editCancelled)
         {
            // Any failure reading or converting the editor value is swallowed, leaving the cell
            // with its previous value.
            try
            {
               object value = row.GetEditorValue(this, editor);
               Grid.SetCellValue(GridCellType.Cell, range, value);
            }
            catch
            {
            }
         }
      }
      #endregion

      #region Implementation

      /// <summary>
      /// Returns the value within the specified cell.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="cellType">Type of the cell.</param>
      /// <returns>Returns the value within the specified cell.</returns>
      public virtual object GetCellValue(GridCellType cellType, GridRow row)
      {
         if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
         {
            object result = null;

            // try to get cell value from the IDictionary<int, object> row item
            if (row.DataItem is Dictionary<int, object> d)
            {
               d.TryGetValue(Index, out result);
               return result;
            }

            // get cell value from the bound property
            CacheDataType();
            if (_valueGetter != null)
            {
               result = _valueGetter(row.DataItem);
            }
            return result;
         }
         else
         {
            // try to get cell value from the IDictionary<int, object> row item
            if (row.HeaderDataItem is Dictionary<int, object> d)
            {
               d.TryGetValue(Index, out var result);
               return result;
            }
            return null;
         }
      }

      /// <summary>
      /// Returns the formatted text within the specified cell.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="cellType">Type of the cell.</param>
      /// <returns>Returns the value within the specified cell.</returns>
      /// <remarks>
      /// DataMap or <see cref="ValueConverter"/> or <see cref="GridSettings.DefaultValueConverter"/> will be
      /// used to convert data to the format to display.
      /// </remarks>
      public virtual string GetCellText(GridCellType cellType, GridRow row)
      {
         var value = Grid.GetCellValue(cellType, row, this);

         if (cellType == GridCellType.Cell)
         {
            return GetFormattedString(value);
         }

         // Header cells show the raw value without DataMap, converter or Format; null becomes an
         // empty string.
         return value?.ToString() ?? "";
      }

      internal string GetFormattedString(object value)
      {
         // DataMap turns a key into its display value before formatting, so Format applies to the
         // display value.
         if (DataMap != null)
            value = DataMap.GetDisplayValue(value);

         string result = null;
         if (ValueConverter != null)
            result = ValueConverter.Convert(value, typeof(string), Format, null) as string;

         // If no converter is set or it returns a non-string, ToString is used; a null value
         // gives an empty string.
         return result ?? value?.ToString() ?? "";
      }

      /// <summary>
      /// Sets the value within the specified cell.
      /// </summary>
      /// <param name="row">The row.</param>
      /// <param name="value">The new cell value.</param>
      /// <param name="cellType">Type of the cell.</param>
      /// <remarks>
      /// DataMap or <see cref="ValueConverter"/> or <see cref="GridSettings.DefaultValueConverter"/> will be
      /// used to convert edited data to the value of the property if the value cannot assigned to the property.
      /// </remarks>
      public virtual void SetCellValue(GridCellType cellType, GridRow row, object value)
      {
         if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
         {
            // set cell value to the IDictionary<int, object> row item
            if (row.DataItem is Dictionary<int, object> d)
            {
               d[Index] = value;
               return;
            }

            // set cell value to the bound property
            CacheDataType();
            if (_valueSetter != null && row.DataItem != null)
            {
               // DataMap maps a display value back to its key before type conversion.
               if (DataMap != null)
               {
                  value = DataMap.GetKeyValue(value);
               }
               // Conversion runs only when the value's runtime type differs from the property
               // type; a null value has no type, so it is also passed to ConvertBack.
               if (_dataType != value?.GetType() && ValueConverter != null)
               {
                  value = ValueConverter.ConvertBack(value, _dataType, null, null);
               }

               _valueSetter(row.DataItem, value);
            }
         }
         else
         {
            // set cell value to the IDictionary<int, object> row item
            if (row.HeaderDataItem is Dictionary<int, object> d)
            {
               d[Index] = value;
            }
         }
      }

      #region Settings properties

      /// <summary>
      /// Gets the actual value of the <see cref="Header"/> property.
      /// </summary>
      public string ActualHeader
      {
         get
         {
            return Header != null ? Header : Binding.SplitCamel(true);
         }
      }

      internal Brush ActualForeground
      {
         get
         {
            // A default-colored Foreground means unset, so the grid's brush is used.
            return Foreground.IsDefaultColor()
               ? Grid.Foreground
               : Foreground;
         }
      }

      internal Brush ActualRowHeaderForeground
      {
         get
         {
            // Row headers prefer the column color, then the grid row header color, then the grid
            // foreground.
            return Foreground.IsDefaultColor()
               ? (Grid.RowHeaderForeground.IsDefaultColor() ? Grid.Foreground : Grid.RowHeaderForeground)
               : Foreground;
         }
      }

      internal bool ActualAllowResizing
      {
         get
         {
            // Both the grid's Columns flag and the column's own setting must allow resizing.
            return (Grid.AllowResizing & GridAllowResizing.Columns) == GridAllowResizing.Columns && AllowResizing;
         }
      }

      internal bool ActualAllowDragging
      {
         get
         {
            return (Grid.AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns && AllowDragging;
         }
      }

      internal string ActualSortMemberPath
      {
         get
         {
            if (!string.IsNullOrWhiteSpace(SortMemberPath))
               return SortMemberPath;
            return Binding;
         }
      }

      internal bool ActualAllowSorting
      {
         get
         {
            return AllowSorting && Grid.AllowSorting;
         }
      }

      internal double ActualMinWidth
      {
         get
         {
            // NaN fails the >= 0 test, so the default NaN and any negative width defer to the
            // collection's limit.
            return MinWidth >= 0 ? MinWidth : Columns.ActualMinWidth;
         }
      }

      internal double ActualMaxWidth
      {
         get
         {
            return MaxWidth >= 0 ? MaxWidth : Columns.ActualMaxWidth;
         }
      }

      public double ActualWidth
      {
         get
         {
            // Row header columns come first in the cell factory's column list, so data column
            // indices are offset by their count: with 2 row header columns, data column 3 is at 5.
            var index = this.Columns != this.Grid.Columns ? this.Index : this.Grid.CellFactory.RowHeaderColumnsCount + this.Index;
#if WINDOWS_UWP
            return this.Grid.CellFactory.GetColumnInfo(index).GetRenderWidth();
#else
            return this.Grid.CellFactory.GetColumnRenderWidth(index);
#endif
         }
      }

      /// <summary>
      /// Builds and caches the type, PropertyInfo, getter and setter for Binding on first use; does
      /// nothing until the grid has a CollectionView, so _dataType stays null and DataType reports
      /// object until then. Binding changes reset the cache through InvalidateDataType.
      /// </summary>
      private void CacheDataType()
      {
         if (_dataType == null)
         {
            var cv = Grid.CollectionView;
            if (cv == null)
               return;
            try
            {
               var actualDataType = cv.GetItemType();
               var dataItem = Expression.Parameter(typeof(object), "dataItem");
               Expression bindingExpression = ExpressionEx.GetPropertyPathExpression(Expression.Convert(dataItem, actualDataType), Binding);
               if (bindingExpression is MemberExpression memberExpression)
                  _propertyInfo = memberExpression.Member as PropertyInfo;
               _dataType = bindingExpression.Type;

               // create a value getter (object)dataItem.<property path>
               var getterExpression = Expression.Lambda<Func<object, object>>(
                  Expression.TryCatch(
                     Expression.Convert(bindingExpression, typeof(object)),
                     Expression.Catch(typeof(Exception), Expression.Constant(null))
                  ),
                  dataItem
               );

               _valueGetter = getterExpression.Compile();

               // Only assignable paths get a setter; for a read-only property _valueSetter stays
               // null and SetCellValue silently skips the write.
               if (bindingExpression.CanAssign())
               {
                  // create a value setter dataItem.<property path> = (<property path type>)value
                  var value = Expression.Parameter(typeof(object), "value");
                  // The setter casts the incoming object to the path type, so a value of another
                  // type throws InvalidCastException; SetCellValue tries the ValueConverter first
                  // to avoid that.
                  var setterExpression = Expression.Lambda<Action<object, object>>(
                     Expression.Assign(bindingExpression, Expression.Convert(value, bindingExpression.Type)),
                     dataItem,
                     value
                  );
                  _valueSetter = setterExpression.Compile();
               }
            }
            catch
            {
               // If building the expressions fails, fallbacks are installed only for the parts
               // still null, so a getter compiled before the failure is kept; the no-op delegates
               // make later reads return null and writes do nothing.
               if (_dataType == null)
               {
                  _dataType = typeof(object);
               }

               if (_valueGetter == null)
               {
                  _valueGetter = delegate (object o) { return null; };
               }

               if (_valueSetter == null)
               {
                  _valueSetter = delegate (object o, object value) { return; };
               }
            }
         }
      }

      /// <summary>
      /// _propertyInfo is not cleared here, so after a rebinding it keeps the old member until
      /// CacheDataType assigns a new one.
      /// </summary>
      internal void InvalidateDataType()
      {
         _dataType = null;
         _valueGetter = null;
         _valueSetter = null;
      }

      private bool IsHeader
      {
         get
         {
            // A column counts as a header column when its owning collection is the grid's
            // RowHeaderColumns.
            return this.Columns == this.Grid.RowHeaderColumns;
         }
      }
      #endregion

      private void OnIsVisibleChanged()
      {
         if (this.Grid != null)
         {
            // Visibility changes are reported for a span of one column at this Index.
            this.Grid.AfterChangingColumnsVisibility(IsHeader, Index, 1, IsVisible);
         }

         OnPropertyChanged("IsVisible");
      }

      #endregion
   }
}

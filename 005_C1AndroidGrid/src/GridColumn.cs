/*
 * Describes one grid column: how its cells are built, bound, edited, and how values are read from
 * and written to data items. A binding path is compiled lazily by CacheDataType into a getter and
 * setter against the item type of the grid's CollectionView, and is cached until
 * InvalidateDataType clears it. The grid drives cell views through GetCellContentType,
 * CreateCellContent, BindCellContent and UnbindCellContent, and runs an edit through
 * CreateCellEditor, GetEditorValue and OnEditEnded. Width and visibility changes are forwarded to
 * the grid's CellFactory so layout can follow. The "Actual" members resolve column settings
 * against collection- and grid-wide defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using C1.CollectionView;
using Android.Text;

namespace C1.Android.Grid
{
    /// <summary>
    /// Index, IsAutoGenerated and the OnPropertyChanged/OnPropertyChanging helpers used below are
    /// not declared in this class and come from GridRowCol.
    /// </summary>
    public class GridColumn : GridRowCol
    {
        
        /// <summary>
        /// Evaluated once by the static initializer, so 130 dips are converted with the application
        /// context's density at that moment; it cannot be const because the conversion runs at
        /// runtime.
        /// </summary>
        internal static double DEFAULT_COLUMN_WIDTH = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 130);

        /// <summary>
        /// MinWidth and MaxWidth below start as NaN rather than these values, and ActualMinWidth
        /// and ActualMaxWidth treat NaN as unset.
        /// </summary>
        internal const double DEFAULT_COLUMN_MINWIDTH = 0;
        internal const double DEFAULT_COLUMN_MAXWIDTH = double.PositiveInfinity;

        private string _columnName;
        /// <summary>
        /// Doubles as the cache flag: CacheDataType does its work only while this is null, and
        /// InvalidateDataType resets it.
        /// </summary>
        private Type _dataType;
        private PropertyInfo _propertyInfo;
        private Func<object, object> _valueGetter;
        /// <summary>
        /// Stays null when the binding path cannot be assigned, because CacheDataType compiles a
        /// setter only in that case; SetCellValue then writes nothing.
        /// </summary>
        private Action<object, object> _valueSetter;
        private bool _isVisible = true;
        private string _binding = "";
        private GridLength _width = GridLengthEx.Default;
        private Color? _backgroundColor, _textColor, _headerBackgroundColor, _headerTextColor;

        private static InputTypes DefaultInputType = InputTypes.Null;
        
        public bool AllowSorting { get; set; } = true;
        
        /// <summary>
        /// NaN fails the "&gt;= 0" test in ActualMinWidth, so the collection's minimum applies
        /// until a non-negative value is set.
        /// </summary>
        public double MinWidth { get; set; } = double.NaN;

        public double MaxWidth { get; set; } = double.NaN;

        public GravityFlags HorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        public GravityFlags HeaderHorizontalAlignment { get; set; } = HorizontalAlignmentEx.Left;

        public InputTypes InputType { get; set; } = DefaultInputType;

        public bool AllowResizing { get; set; } = true;

        public bool AllowDragging { get; set; } = true;

        public GridColumn()
        {
            // The converter formats display text in GetFormattedString and converts edited values
            // back in SetCellValue.
            ValueConverter = new DefaultValueConverter();
        }

        /// <summary>
        /// Binding comes from the property name and IsReadOnly from whether it has a setter. Width,
        /// format, alignment and input type then depend on the property type.
        /// </summary>
        public GridColumn(PropertyInfo property) : this()
        {
            Binding = property.Name;
            IsReadOnly = !property.CanWrite;

            // Unwraps Nullable so that, for example, an int? property takes the integral branch
            // and gets 100 dips, "n0" and right alignment.
            var ptype = property.PropertyType.GetNonNullableType();

            // Only the first matching branch applies; a type that matches none keeps the defaults
            // from the field initializers and the parameterless constructor.
            if (ptype == typeof(string))
            {
                Width = new GridLength(global::Android.App.Application.Context.ConvertDipsToPixels(130));
            }
            else if (ptype.IsNumericIntegral())
            {
                InputType = InputTypes.ClassNumber;
                Width = new GridLength(global::Android.App.Application.Context.ConvertDipsToPixels(100));
                // The .NET "n0" format string: group separators, no decimal digits.
                Format = "n0";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
            }
            else if (ptype.IsNumericNonIntegral())
            {
                InputType = InputTypes.NumberFlagDecimal;
                Width = new GridLength(global::Android.App.Application.Context.ConvertDipsToPixels(100));
                Format = "n2";
                HorizontalAlignment = HorizontalAlignmentEx.Right;
            }
            else if (ptype == typeof(bool))
            {
                Width = new GridLength(global::Android.App.Application.Context.ConvertDipsToPixels(70));
            }
            else if (ptype == typeof(DateTime))
            {
                // "d" is the .NET short date pattern.
                Format = "d";
            }
            else if (ptype == typeof(Uri))
            {
                InputType = InputTypes.TextVariationUri;
            }
            else if (ptype.GetTypeInfo().IsEnum)
            {
                // With a DataMap set, CreateCellEditor shows a Spinner of the enum values, and
                // GetFormattedString shows display values instead of raw keys.
                DataMap = new GridDataMap
                {
                    ItemsSource = Enum.GetValues(ptype)
                };
            }
        }

        public FlexGrid Grid
        {
            // Null when the column is not in a collection or the collection has no grid. Many
            // members below use Grid without a null check, so they expect an attached column.
            get { return Columns?.Grid; }
        }

        protected internal GridColumnCollection Columns { get; internal set; }

        public string ColumnName
        {
            // A null, empty or whitespace name falls back to Binding.
            get { return string.IsNullOrWhiteSpace(_columnName) ? Binding : _columnName; }
            set { _columnName = value; }
        }

        public Color? BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Color? TextColor
        {
            get => _textColor;
            set
            {
                _textColor = value;
                OnPropertyChanged(nameof(TextColor));
            }
        }

        public Color? HeaderBackgroundColor
        {
            get => _headerBackgroundColor;
            set
            {
                _headerBackgroundColor = value;
                OnPropertyChanged(nameof(HeaderBackgroundColor));
            }
        }

        public Color? HeaderTextColor
        {
            get => _headerTextColor;
            set
            {
                _headerTextColor = value;
                OnPropertyChanged(nameof(HeaderTextColor));
            }
        }

        public string Header { get; set; }

        public string Format { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // The changing notification runs while the old value is still stored and passes
                // !IsVisible, which is the new value. The changed notification runs after the
                // assignment and passes IsVisible, so both report the new visibility.
                if (_isVisible != value)
                {
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        public string Binding
        {
            get { return _binding; }
            set
            {
                // Setting the same path keeps the compiled accessors. A new path discards them, so
                // the next DataType, PropertyInfo or value access recompiles.
                if (_binding != value)
                {
                    _binding = value;
                    InvalidateDataType();
                }
            }
        }

        public string SortMemberPath { get; set; }

        public GridLength Width
        {
            get => _width;
            set
            {
                // The cell factory is told first, with IsHeader and Index, and listeners of Width
                // are notified after it.
                if (!GridLengthEx.IsSame(_width, value))
                {
                    _width = value;
                    Grid?.CellFactory.OnColumnsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(IsHeader, Index));
                    OnPropertyChanged(nameof(Width));
                }
            }
        }

        public bool AllowMerging { get; set; }

        public GridAggregate Aggregate { get; set; }

        public Type DataType
        {
            get
            {
                // Gives typeof(object) when nothing was resolved. With no CollectionView,
                // CacheDataType leaves the cache empty, so the next call tries again.
                CacheDataType();
                return _dataType ?? typeof(object);
            }
        }

        public PropertyInfo PropertyInfo
        {
            get
            {
                CacheDataType();
                return _propertyInfo;
            }
        }

        public IValueConverter ValueConverter { get; set; }
        
        public GridDataMap DataMap { get; set; }

        public bool WordWrap { get; set; }

        public SortDirection? SortDirection
        {
            get
            {
                // Needs both Grid and its CollectionView to be non-null.
                var cv = Grid.CollectionView;

                // Returns null when the view cannot sort on ActualSortMemberPath or holds no
                // description with that path; only the first matching description counts.
                if (cv.CanSort(ActualSortMemberPath))
                {

                    var sortDesciptions = cv.GetSortDescriptions();
                    var desc = sortDesciptions?.FirstOrDefault(sd => sd.SortPath == ActualSortMemberPath);

                    if (desc != null)
                    {
                        return desc.Direction;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Only data cells and column headers get a background here, and only when IsDefaultColor
        /// reports false; otherwise the cell keeps its current background.
        /// </summary>
        protected internal virtual void PrepareCell(GridCellType cellType, GridRow row, GridCellView cell)
        {
            if(cellType == GridCellType.Cell && !BackgroundColor.IsDefaultColor())
            {
                cell.SetBackground(BackgroundColor);
            }
            if(cellType == GridCellType.ColumnHeader && !HeaderBackgroundColor.IsDefaultColor())
            {
                cell.SetBackground(HeaderBackgroundColor);
            }
        }

        /// <summary>
        /// Must agree with CreateCellContent: column headers use GridColumnHeaderCell, data cells
        /// of bool or bool? use C1CheckBox, and every other case, row headers included, uses
        /// TextView.
        /// </summary>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return typeof(GridColumnHeaderCell);
            }

            if (cellType == GridCellType.Cell && DataType.GetNonNullableType() == typeof(bool))
            {
                return typeof(C1CheckBox);
            }

            return typeof(TextView);
        }

        /// <summary>
        /// Does not read cellContentType; it repeats the cellType and DataType checks of
        /// GetCellContentType to pick the view.
        /// </summary>
        protected internal virtual View CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                return new GridColumnHeaderCell(Grid.Context)
                {
                    OutlineBorderWidth = Grid.GridLinesWidth
                };
            }

            if (cellType == GridCellType.Cell && DataType.GetNonNullableType() == typeof(bool))
            {
                return new C1CheckBox(Grid.Context);
            }

            var tv = new TextView(Grid.Context);

            if (Grid.Typeface != null)
            {
                tv.Typeface = Grid.Typeface;
            }

            return tv;
        }

        protected internal virtual void BindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            if (cellType == GridCellType.ColumnHeader)
            {
                var columnHeaderCell = cellContent as GridColumnHeaderCell;
                // Title text is read through the grid, so it follows the grid's value lookup,
                // which can be this column's GetCellValue returning ActualHeader.
                columnHeaderCell.Title = Grid.GetCellText(cellType, row, this) ?? "";
                columnHeaderCell.TitlePadding = Grid.CellPadding;
                columnHeaderCell.TitleAlignment = HeaderHorizontalAlignment;
                columnHeaderCell.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                columnHeaderCell.TitleTextSize = Grid.ColumnHeaderTextSize;
                columnHeaderCell.TitleTypeface = Grid.ColumnHeaderTypeface;
                columnHeaderCell.OutlineBorderWidth = Grid.ShowColumnHeaderVerticalGridLines ? Grid.GridLinesWidth : 0;
                columnHeaderCell.SortState = SortDirection;
                // The column's HeaderTextColor is first in the chain given to Cascade, then the
                // grid's column-header color, then the grid text color. The same result colors
                // both the title and the sort glyph.
                var foreground = new Func<Color?>[] {
                    () => HeaderTextColor,
                    () => Grid.ColumnHeaderTextColor,
                    () => Grid.TextColor
                }.Cascade();
                columnHeaderCell.TitleColor = foreground;
                columnHeaderCell.SortColor = foreground;
                columnHeaderCell.SortAscendingIconTemplate = Grid.SortAscendingIconTemplate;
                columnHeaderCell.SortDescendingIconTemplate = Grid.SortDescendingIconTemplate;
                columnHeaderCell.SortIconPosition = Grid.SortIconPosition;
                // Only the column at Index 0 carries the outline bar. Every other header removes
                // it, which matters when a recycled header view moves to another column.
                if (Index == 0 && Grid.ShowOutlineBar)
                {
                    columnHeaderCell.BuildOutlines(Grid.MaxGroupLevel + 1, Grid.TextColor);
                }
                else
                {
                    columnHeaderCell.RemoveOutlines();
                }
                // A handler is added on every bind, and UnbindCellContent removes it. Binds and
                // unbinds must therefore pair, or the collapse runs once for each extra
                // subscription.
                columnHeaderCell.OutlineTapped += OnOutlineTapped;
            }

            if (cellType == GridCellType.Cell)
            {
                var item = row.DataItem;
                var checkBox = cellContent as C1CheckBox;

                if (checkBox != null)
                {
                    // The "as bool?" cast turns a missing or non-bool value into null.
                    var value = Grid.GetCellValue(cellType, row, this) as bool?;
                    checkBox.SetIsChecked(value);
                    checkBox.Clickable = !IsReadOnly && !Grid.IsReadOnly;
                    checkBox.JumpDrawablesToCurrentState();
                    // The row index is stored on the view so that OnCheckBoxChecked knows which
                    // row to edit.
                    checkBox.Tag = row.Index;
                    checkBox.AddCheckedListener(OnCheckBoxChecked);
                    // Returns early so the TextView code below never runs for checkbox cells.
                    return;
                }
            }

            // Row headers, non-checkbox data cells and header content all reach this point. For
            // any view that is not a TextView the cast gives null, and nothing more is bound.
            var label = cellContent as TextView;

            if (label != null)
            {
                LabelEx.SetText(label, Grid.GetCellText(cellType, row, this) ?? "");
                label.SetMargin(Grid.CellPadding);

                if (cellType == GridCellType.RowHeader)
                {
                    label.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                    label.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
                    label.Typeface = Grid.RowHeaderTypeface ?? Grid.Typeface;

                    // Only a finite grid value is applied, so a NaN size leaves the TextView's own
                    // text size.
                    if (DoubleEx.IsFinite(Grid.RowHeaderTextSize))
                    {
                        label.TextSize = Convert.ToSingle(Grid.RowHeaderTextSize);
                    }

                    // The row's own header text color is first in the chain, then the column's
                    // resolved row-header color.
                    var foreground = new Func<Color?>[] {
                        () => row.HeaderTextColor,
                        () => ActualRowHeaderForeground
                    }.Cascade();
                    label.SetForeground(foreground);

                    return;
                }

                // Because this branch returns, the ColumnHeader checks in the two ternaries below
                // always take their data-cell side.
                if (cellType == GridCellType.ColumnHeader)
                {
                    label.SetAlignments(HeaderHorizontalAlignment, VerticalAlignmentEx.Center);
                    label.SetForeground(ActualColumnHeaderForeground);
                    label.Typeface = Grid.ColumnHeaderTypeface ?? Grid.Typeface;
                    label.TextSize = Grid.ColumnHeaderTextSize;
                    return;
                }

                label.SetLineBreakMode(WordWrap ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                label.SetAlignments(cellType == GridCellType.ColumnHeader ? HeaderHorizontalAlignment : HorizontalAlignment, VerticalAlignmentEx.Center);
                label.SetForeground(cellType == GridCellType.ColumnHeader ? ActualColumnHeaderForeground : ActualForeground);
                label.Typeface = Grid.Typeface;

                if (DoubleEx.IsFinite(Grid.TextSize))
                {
                    label.TextSize = Convert.ToSingle(Grid.TextSize);
                }
            }
        }

        protected internal virtual void UnbindCellContent(View cellContent, GridCellType cellType, GridRow row)
        {
            // Expects header content to be a GridColumnHeaderCell, as CreateCellContent makes it.
            if (cellType == GridCellType.ColumnHeader)
            {
                (cellContent as GridColumnHeaderCell).OutlineTapped -= OnOutlineTapped;
            }
            var checkBox = cellContent as C1CheckBox;
            if(checkBox != null)
            {
                checkBox.RemoveCheckedListener(OnCheckBoxChecked);
            }
        }

        /// <summary>
        /// Reads the checked state before selecting and starting the edit. The edit creates a
        /// separate C1CheckBox editor from the cell value, so the state the user picked is copied
        /// onto that editor afterwards.
        /// </summary>
        private async void OnCheckBoxChecked(object sender, EventArgs e)
        {
            var cb = sender as C1CheckBox;
            var isChecked = cb.GetIsChecked();
            var rowIndex = (int)cb.Tag;
            Grid.Select(new GridCellRange(rowIndex, Index), false, false);
            if(await Grid.StartEditingAsync(rowIndex, Index))
            {
                var editor = Grid.ActiveEditor as C1CheckBox;
                if (editor != null)
                {
                    editor.SetIsChecked(isChecked);
                }
            }
        }

        private void OnOutlineTapped(object sender, GridOutlineEventArgs e)
        {
            // Collapses groups to the outline level that was tapped.
            Grid.CollapseGroups(e.Level);
        }

        /// <summary>
        /// Checks only this column's flag. The grid-wide IsReadOnly is applied separately, for
        /// example to checkbox clickability in BindCellContent.
        /// </summary>
        protected internal virtual bool AllowEditing(GridRow row)
        {
            return !IsReadOnly;
        }

        /// <summary>
        /// Picks the editor in this order: bool or bool? gives a checkbox, a DataMap gives a
        /// Spinner, and anything else gives an EditText. GetEditorValue reads them back in the same
        /// order.
        /// </summary>
        protected internal virtual View CreateCellEditor(GridRow row)
        {
            var item = row.DataItem;

            if (DataType.GetNonNullableType() == typeof(bool))
            {
                var cb = new C1CheckBox(Grid.Context)
                {
                };
                // A bool? column allows a third, indeterminate state.
                cb.SetIsThreeState(DataType.IsNullableType());
                var value = Grid[row, this];
                // A null or non-bool value leaves the checkbox in its initial state.
                if (value is bool)
                {
                    cb.SetIsChecked((bool)value);
                }
                return cb;
            }
            else if (DataMap != null)
            {
                var keyValues = DataMap.GetKeyValues().ToList();
                var displayValues = DataMap.GetDisplayValues().ToList();
    
                var value = Grid[row, this];
                // Matches with Equals against the key list; a value that is not among the keys
                // gives -1.
                var index = keyValues.IndexOf(value);

                var picker = new Spinner(Grid.Context)
                {
                    Adapter = new C1ArrayAdapter<string>(Grid.Context, global::Android.Resource.Layout.SimpleListItem1,
                        displayValues.Select(v => v.ToString()).ToArray(),
                        (position, convertView, parent) =>
                        {
                            TextView textView = new TextView(parent.Context);
                            textView.SetPadding(Grid.CellPadding);
                            textView.Text = displayValues[position].ToString();
                            return textView;
                        })
                };

                picker.SetSelection(index);

                // Opens the dropdown at once, so starting an edit goes straight to the choices.
                picker.PerformClick();

                // Android also raises ItemSelected for the initial selection, so only a change
                // away from the original position ends the edit. Example: the value is at position
                // 2; choosing 2 again keeps editing, while choosing 0 finishes it, and
                // GetEditorValue then returns keyValues[0].
                picker.ItemSelected += (s, e) =>
                {
                    if (picker.SelectedItemPosition != index)
                    {
                        Grid.FinishEditing();
                    }
                };
                return picker;
            }
            else
            {
                var entry = new EditText(Grid.Context);
                entry.SetTextAlignment(HorizontalAlignment.ToTextAlignment());
                entry.SetPadding(Grid.CellPadding);
                entry.SetBackground(Grid.EditorBackgroundColor);
                entry.SetForeground(Grid.EditorTextColor);
                entry.SetSingleLine(true);
                entry.SetTextSize(global::Android.Util.ComplexUnitType.Dip, 14);
                // Any editor action, such as the keyboard's done key, commits the edit.
                entry.EditorAction += (s, e) => { Grid.FinishEditing(); };
                var value = Grid[row, this];
                // Shows the raw value through ToString, not the column Format; null shows as empty
                // text.
                EntryEx.SetText(entry, value != null ? value.ToString() : "");
                return entry;
            }
        }

        /// <summary>
        /// Returns the editor's raw content. Mapping through DataMap and conversion to the column
        /// type happen later, in SetCellValue(dataItem, value).
        /// </summary>
        protected internal virtual object GetEditorValue(GridRow row, View editor)
        {
            if(editor is C1CheckBox)
            {
                return (editor as C1CheckBox)?.GetIsChecked();
            }
            if (DataMap != null)
            {
                var keyValues = DataMap.GetKeyValues().ToList();
                var index = (editor as Spinner).SelectedItemPosition;
                // Display values and key values are taken to line up by position, so the Spinner
                // position picks the key at that position.
                return keyValues[index];
            }
            if(editor is EditText)
            {
                return (editor as EditText)?.GetText();
            }
            return null;
        }
        
        protected internal virtual void OnEditEnded(GridCellRange range, GridRow row, View editor, bool editCancelled)
        {
            if (!editCancelled)
            {
                try
                {
                    // The value is read through the row, and the write goes through the grid over
                    // the whole range.
                    var newValue = row.GetEditorValue(this, editor);
                    Grid.SetCellValue(GridCellType.Cell, range, newValue);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// For data cells and column headers, a Dictionary&lt;int, object&gt; row keyed by column
        /// Index takes priority, then a non-empty ActualHeader for headers, then the compiled
        /// getter. Other cell types read only from a dictionary HeaderDataItem and otherwise give
        /// null.
        /// </summary>
        public virtual object GetCellValue(GridCellType cellType, GridRow row)
        {
            if(cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                {
                    if (row.DataItem is Dictionary<int, object> customDataItem)
                    {
                        object value = null;
                        // A missing key falls through. Example: DataItem {0:"A", 2:"C"} with
                        // column Index 1 finds no entry, so a data cell continues to the compiled
                        // getter.
                        if (customDataItem.TryGetValue(Index, out value))
                        {
                            return value;
                        }
                    }
                }
                // ActualHeader can be an empty string when Header is "", because ?? replaces only
                // null; the length check then skips it.
                if (cellType == GridCellType.ColumnHeader && ActualHeader != null && ActualHeader.Length > 0)
                {
                    return ActualHeader;
                }
                return GetCellValue(row.DataItem);
            }
            else
            {
                if (row.HeaderDataItem is Dictionary<int, object> customDataItem)
                {
                    customDataItem.TryGetValue(Index, out object value);
                    return value;
                }
                return null;
            }
        }

        public virtual string GetCellText(GridCellType cellType, GridRow row)
        {
            // Reads through the grid rather than calling this column directly. Only data cells are
            // formatted; every other cell type uses plain ToString, and null becomes "".
            var value = Grid.GetCellValue(cellType, row, this);
            if (cellType == GridCellType.Cell)
            {
                return GetFormattedString(value);
            }
            else
            {
                return value != null ? value.ToString() : "";
            }
        }

        internal string GetFormattedString(object value)
        {
            // The DataMap turns a stored key into its display value before formatting, so an enum
            // column shows display values.
            if (DataMap != null)
            {
                value = DataMap.GetDisplayValue(value);
            }
             
            string stringValue = null;
            if (ValueConverter != null)
            {
                // Format is passed as the converter parameter, so the converter decides how "n0",
                // "n2" or "d" is applied.
                stringValue = ValueConverter.Convert(value, typeof(string), Format, null) as string;
            }
            // If there is no converter, or it does not return a string, ToString is called on the
            // value. A null value, or a DataMap that returns null, gives null here.
            return stringValue ?? value?.ToString();                     
        }

        /// <summary>
        /// Mirrors GetCellValue. Dictionary rows store the value under Index without conversion,
        /// and other rows go through the compiled setter. Non-cell types write only into a
        /// dictionary HeaderDataItem; otherwise the value is ignored.
        /// </summary>
        public virtual void SetCellValue(GridCellType cellType, GridRow row, object value)
        {
            if (cellType == GridCellType.Cell || cellType == GridCellType.ColumnHeader)
            {
                if (row.DataItem is Dictionary<int, object> customDataItem)
                {
                    customDataItem[Index] = value;
                }
                else
                {
                    SetCellValue(row.DataItem, value);
                }
            }
            else
            {
                if(row.HeaderDataItem is Dictionary<int, object> customDataItem)
                {
                    customDataItem[Index] = value;
                }
            }
        }

        public object GetCellValue(object dataItem)
        {
            CacheDataType();
            // A null item or a missing getter gives null. The getter itself returns null instead
            // of throwing, because CacheDataType wraps it in a try/catch.
            return _valueGetter != null && dataItem != null ? _valueGetter(dataItem) : null;
        }

        public void SetCellValue(object dataItem, object value)
        {
            CacheDataType();
            
            if (_valueSetter != null && dataItem != null)
            {
                // The DataMap turns a chosen display value back into its key first.
                if (DataMap != null)
                {
                    value = DataMap.GetKeyValue(value);
                }
                // Conversion runs only when the runtime type differs from the bound type. Example:
                // an int column given the string "42" calls ConvertBack with typeof(int). An int?
                // column always converts, because a boxed int reports int, not Nullable<int>. A
                // null value also converts, since null?.GetType() is null.
                if (_dataType != value?.GetType())
                {
                    if (ValueConverter != null)
                    {
                        value = ValueConverter.ConvertBack(value, _dataType, null, null);
                    }
                }
                _valueSetter(dataItem, value);
            }
        }

        /// <summary>
        /// Header wins even when it is an empty string; only a null Header falls back to SplitCamel
        /// of Binding.
        /// </summary>
        public string ActualHeader => Header ?? Binding.SplitCamel(true);

        /// <summary>
        /// The column TextColor is offered first, then the grid TextColor.
        /// </summary>
        internal Color? ActualForeground =>
            new Func<Color?>[] {
                () => TextColor,
                () => Grid.TextColor
            }.Cascade();

        /// <summary>
        /// The column TextColor is first, then the grid's row-header color, then the grid text
        /// color.
        /// </summary>
        internal Color? ActualRowHeaderForeground =>
            new Func<Color?>[] {
                () => TextColor,
                () => Grid.RowHeaderTextColor,
                () => Grid.TextColor
            }.Cascade();

        internal Color? ActualColumnHeaderForeground =>
            new Func<Color?>[] {
                () => HeaderTextColor,
                () => Grid.ColumnHeaderTextColor,
                () => Grid.TextColor
            }.Cascade();

        /// <summary>
        /// The grid's Columns flag and this column's AllowResizing must both allow resizing.
        /// </summary>
        internal bool ActualAllowResizing => (Grid.AllowResizing & GridAllowResizing.Columns) == GridAllowResizing.Columns && AllowResizing;
        
        internal bool ActualAllowDragging => (Grid.AllowDragging & GridAllowDragging.Columns) == GridAllowDragging.Columns && AllowDragging;

        internal string ActualSortMemberPath
        {
            get
            {
                // A null, empty or whitespace SortMemberPath falls back to Binding.
                return !string.IsNullOrWhiteSpace(SortMemberPath) ? SortMemberPath : Binding;
            }
        }

        internal bool ActualAllowSorting => AllowSorting && Grid.AllowSorting;

        /// <summary>
        /// NaN or any negative value defers to the collection. Example: MinWidth = -1 uses
        /// Columns.ActualMinWidth.
        /// </summary>
        internal double ActualMinWidth => MinWidth >= 0 ? MinWidth : Columns.ActualMinWidth;

        internal double ActualMaxWidth => MaxWidth >= 0 ? MaxWidth : Columns.ActualMaxWidth;

        /// <summary>
        /// This column's Width is offered first, then the collection's default size.
        /// </summary>
        internal virtual GridLength ActualDefaultWidth => GridLengthEx.Cascade(
            () => Width,
            () => Columns.ActualDefaultSize
);

        public double ActualWidth
        {
            get
            {
                // Treats any collection other than Grid.Columns as a header collection. The width
                // comes from the cell factory's render info, so it reflects layout rather than the
                // Width setting.
                bool isHeader = Columns != Grid.Columns;
                var info = Grid.CellFactory.GetColumnInfo(isHeader, Index);
                return info.GetRenderWidth();
            }
        }

        private void CacheDataType()
        {
            if (_dataType == null)
            {
                if (string.IsNullOrWhiteSpace(Binding) && !IsAutoGenerated)
                {
                    _dataType = typeof(object);
                    _valueGetter = _ => null;
                    _valueSetter = (_, value) =>
                    {
                    };
                    return;
                }

                var cv = Grid.CollectionView;
                // Without a CollectionView nothing is cached, and the next access tries again.
                if (cv != null)
                {
                    try
                    {
                        var dt = cv.GetItemType();
                        var param = Expression.Parameter(typeof(object), "dataItem");
                        var itemLevel = Expression.Convert(param, dt);
                        // Builds the member access for the Binding path on the item cast to the
                        // view's item type. PropertyInfo is set only when the outermost expression
                        // is a member access that resolves to a property.
                        Expression exp = itemLevel.GetPropertyPathExpression(Binding);
                        var mexp = exp as MemberExpression;
                        {
                            if (mexp != null)
                            {
                                _propertyInfo = mexp.Member as PropertyInfo;
                            }
                        }
                        _dataType = exp.Type;

                        // The getter is (object dataItem) => (object)((ItemType)dataItem).Path,
                        // wrapped so that any exception, such as a null object part way along a
                        // nested path, gives null.
                        var lambda = Expression.Lambda<Func<object, object>>(
                            Expression.TryCatch(
                                Expression.Convert(exp, typeof(object)),
                                Expression.Catch(
                                    typeof(Exception),
                                    Expression.Constant(null))),
                            param);

                        _valueGetter = lambda.Compile();

                        if (exp.CanAssign())
                        {
                            var valueParam = Expression.Parameter(typeof(object), "value");
                            // Expression.Convert casts or unboxes the incoming value to the member
                            // type and throws at call time when the types don't match.
                            // SetCellValue therefore runs ConvertBack first.
                            var valueLevel = Expression.Convert(valueParam, exp.Type);

                            var lambda2 = Expression.Lambda<Action<object, object>>(
                                Expression.Assign(exp, valueLevel),
                                param, valueParam);

                            _valueSetter = lambda2.Compile();
                        }

                    }
                    catch
                    {
                        // Fills only the parts that were not built before the failure. For
                        // example, if the getter compiled but building the setter threw, the
                        // compiled getter is kept and the setter becomes a no-op.
                        if (_dataType == null)
                        {
                            _dataType = typeof(object);
                        }
                        if (_valueGetter == null)
                        {
                            _valueGetter = _ => null;
                        }
                        if (_valueSetter == null)
                        {
                            _valueSetter = (_, value) =>
                            {
                            };
                        }
                    }
                }
            }
        }

        internal void InvalidateDataType()
        {
            // The next access recompiles against the current Binding and item type. The cache is
            // not keyed by item type, so this is also needed when the item type changes.
            _dataType = null;
            _valueGetter = null;
            _valueSetter = null;
        }

        /// <summary>
        /// True only for the row-header column collection; the result is passed to the cell factory
        /// notifications.
        /// </summary>
        private bool IsHeader { get { return Columns == Grid.RowHeaderColumns; } }

        private void OnIsVisibleChanging()
        {
            // Reports a visibility change of one column at Index, with the collection's animation
            // setting.
            Grid?.CellFactory.OnColumnsChanging(
                GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1,
                    !IsVisible, Columns.AnimationsEnabled));
            OnPropertyChanging(nameof(IsVisible));
        }

        private void OnIsVisibleChanged()
        {
            Grid?.CellFactory.OnColumnsChanged(
                GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1,
                    IsVisible, Columns.AnimationsEnabled));
            OnPropertyChanged("IsVisible");
        }
    }
}

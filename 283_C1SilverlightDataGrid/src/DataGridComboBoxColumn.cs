using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// Grid column that edits a value through a C1ComboBox and shows the matching item's display
    /// text through ComboDefaultConverter. When SelectedValuePath is set, the cell stores the
    /// item's value at that path; otherwise it stores the item itself. GetCellEditingContent,
    /// PrepareCellForEdit, CancelCellEdit, EndEdit and the converter all branch on
    /// SelectedValuePath in the same way, so a change in one must be made in all of them.
    /// </summary>
    public class DataGridComboBoxColumn : DataGridBoundColumn
    {
        public DataGridComboBoxColumn()
        {
            Initialize();
        }

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="property"></param>
        public DataGridComboBoxColumn(PropertyInfo property) : base(property)
        {
            Initialize();

            // For an enum property, or a nullable enum, the items are the enum's members, and the
            // cell stores the member itself.
            if (property.PropertyType.GetNonNullableType().IsEnum)
            {
                List<object> fillValues = new List<object>();
                foreach (var field in property.PropertyType.GetNonNullableType().GetFields())
                {
                    // The enum's underlying value__ field is a special-name field, so skipping
                    // special names leaves only the declared members, in reflection order.
                    if (!field.IsSpecialName) fillValues.Add(Enum.Parse(property.PropertyType.GetNonNullableType(), field.Name, false));
                }
                ItemsSource = fillValues;
            }
        }

        private void Initialize()
        {
            // These defaults are copied onto every editor the column creates. NaN leaves width and
            // height unset, and only the height gets a cap of 200.
            this.DropDownWidth = double.NaN;
            this.DropDownHeight = double.NaN;
            this.MaxDropDownWidth = Double.PositiveInfinity;
            this.MaxDropDownHeight = 200;
        }

        public override IValueConverter DefaultConverter
        {
            // A new converter is built on every read, so it keeps the ItemNotFoundText in effect
            // at that moment. Changing ItemNotFoundText later does not affect converters already
            // handed out.
            get { return new ComboDefaultConverter(this) { DefaultValue = this.ItemNotFoundText }; }
        }

        ///<summary>
        /// Identifies the ItemsSource dependency property.
        ///</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(IEnumerable),
            typeof (DataGridComboBoxColumn),
            new PropertyMetadata(OnItemsSourcePropertyChanged));

        ///<summary>
        /// Gets or sets a collection used to generate the content of the control's dropdown list.
        ///</summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The old collection is unhooked before the new one is hooked. Without this, changes
            // to a collection the column no longer uses would still refresh it. The column
            // refreshes even when the new value is null.
            if (e.OldValue != null)
            {
                (d as DataGridComboBoxColumn).ReleaseItemsSource((IEnumerable)e.OldValue);
            }
            if (e.NewValue != null)
            {
                (d as DataGridComboBoxColumn).InitializeItemsSource((IEnumerable)e.NewValue);
            }
            (d as DataGridComboBoxColumn).Refresh();
        }

        private void InitializeItemsSource(IEnumerable iEnumerable)
        {
            if (iEnumerable is System.Collections.Specialized.INotifyCollectionChanged)
            {
                (iEnumerable as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsSource_CollectionChanged);
            }
        }

        private void ReleaseItemsSource(IEnumerable iEnumerable)
        {
            if (iEnumerable is System.Collections.Specialized.INotifyCollectionChanged)
            {
                (iEnumerable as System.Collections.Specialized.INotifyCollectionChanged).CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsSource_CollectionChanged);
            }
        }

        private void ItemsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Items added, removed or replaced change which display text a stored value maps to,
            // so the cells are refreshed.
            this.Refresh(true, false, true);
        }

        ///<summary>
        /// Gets or sets the member property path of values displayed by the cell.
        ///</summary>
        public string DisplayMemberPath { get; set; }

        ///<summary>
        /// Gets or sets the member property path of values bound to the cell.
        ///</summary>
        public string SelectedValuePath { get; set; }

        ///<summary>
        /// Gets or sets the DataTemplate that is used to display each item.
        ///</summary>
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// Gets or sets the TypeConverter that is used to perform type conversions when ItemsSource property is initialized from a string collection.
        /// </summary>
        public TypeConverter ItemConverter { get; set; }

        ///<summary>
        /// Gets or sets the width of the editor dropdown.
        ///</summary>
        public double DropDownWidth { get; set; }

        ///<summary>
        /// Gets or sets the height of the editor dropdown.
        ///</summary>
        public double DropDownHeight { get; set; }

        ///<summary>
        /// Gets or sets the maximum size for the dropdown, when "WidthMode" is set to DropDownWidthMode.Auto.
        ///</summary>
        public double MaxDropDownWidth { get; set; }

        ///<summary>
        /// Gets or sets the maximum height the dropdown can grow.
        ///</summary>
        public double MaxDropDownHeight { get; set; }

        ///<summary>
        /// Gets or sets the default text to show when a related item is not found in the editor's ItemsSource.
        ///</summary>
        public string ItemNotFoundText { get; set; }

        ///<summary>
        /// When overridden in a derived class, returns a 
        /// System.Windows.FrameworkElement that can be used to edit the content of a cell.
        ///</summary>
        ///<returns>A new editing element that is bound to a cell's 
        /// System.Windows.Controls.DataGridCell.Content property value.</returns>
        ///<param name="row">The row in which the cell resides.</param>
        public override FrameworkElement GetCellEditingContent(DataGridRow row)
        {
            var comboBox = new C1ComboBox();
            comboBox.IsEditable = false;
            comboBox.Padding = new Thickness(0);
            comboBox.CornerRadius = new CornerRadius(0);

            // ItemTemplate takes precedence, and DisplayMemberPath is ignored when a template is
            // given.
            if (this.ItemTemplate != null)
            {
                comboBox.ItemTemplate = this.ItemTemplate;
            }
            else
            {
                comboBox.DisplayMemberPath = DisplayMemberPath;
            }

            if (ItemConverter != null)
            {
                comboBox.ItemConverter = ItemConverter;
            }

            // The editor gets its own list copied from ItemsSource. Changes to the collection made
            // while a cell is in edit do not reach an editor that is already open.
            if (ItemsSource != null) comboBox.ItemsSource = ItemsSource.Cast<object>().ToList();

            comboBox.DropDownWidth = DropDownWidth;
            comboBox.DropDownHeight = DropDownHeight;
            comboBox.MaxDropDownWidth = MaxDropDownWidth;
            comboBox.MaxDropDownHeight = MaxDropDownHeight;

            // The binding target must match the property read back in PrepareCellForEdit and
            // pushed in EndEdit.
            if (!string.IsNullOrEmpty(SelectedValuePath))
            {
                comboBox.SelectedValuePath = SelectedValuePath;
                if (Binding != null)
                {
                    comboBox.SetBinding(C1ComboBox.SelectedValueProperty, CopyBinding(Binding));
                }
            }
            else if (Binding != null)
            {
                comboBox.SetBinding(C1ComboBox.SelectedItemProperty, CopyBinding(Binding));
            }

            // Left and Right map directly. Center and Stretch both become centered text.
            comboBox.TextAlignment = HorizontalAlignment == HorizontalAlignment.Left ? TextAlignment.Left :
                HorizontalAlignment == HorizontalAlignment.Right ? TextAlignment.Right : TextAlignment.Center;
            comboBox.HorizontalContentAlignment = HorizontalAlignment;
            comboBox.VerticalContentAlignment = VerticalAlignment;

            // The Style is applied last, but it cannot override the values set locally above,
            // because local values take precedence over style setters.
            if (CellEditingContentStyle != null)
            {
                comboBox.Style = CellEditingContentStyle;
            }

            return comboBox;
        }

        ///<summary>
        /// When overridden in a derived class, prepares a cell for editing by pre-populating editing element with existing, unedited values.
        ///</summary>
        ///<returns>
        /// The content stored in the editing element.
        ///</returns>
        ///<param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        public override object PrepareCellForEdit(FrameworkElement editingElement)
        {
            if (!string.IsNullOrEmpty(SelectedValuePath))
            {
                // The value returned here comes back as uneditedValue in CancelCellEdit, so both
                // must use the same property.
                return (editingElement as C1ComboBox).SelectedValue;
            }

            return (editingElement as C1ComboBox).SelectedItem;
        }

        ///<summary>
        /// When overridden in a derived class, ends the editing of a cell in the System.Windows.Controls.DataGrid control.
        ///</summary>
        ///<param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        ///<param name="uneditedValue">The previous, unedited value in the cell being edited.</param>
        public override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {
            C1ComboBox comboBox = (C1ComboBox)editingElement;
            // The dropdown is closed before the original selection is restored.
            comboBox.IsDropDownOpen = false;

            if (!string.IsNullOrEmpty(SelectedValuePath))
            {
                comboBox.SelectedValue = uneditedValue;
            }
            else
            {
                comboBox.SelectedItem = uneditedValue;
            }
        }

        ///<summary>
        /// When overridden in a derived class, prepares the cell for editing.
        ///</summary>
        ///<returns>If the routed event args argument is a System.Windows.Input.KeyEventArgs,
        /// returns whether the key used to initiate the edit was effective or not. 
        /// Default behavior returns false for a System.Windows.Input.KeyEventArgs as in all other cases.</returns>
        ///<param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        ///<param name="routedEventArgs">The event data for the event that initiated the edit, 
        /// if such an event exists, else null. Note that KeyDown events can return false to suppress 
        /// the input, such as when attempting to edit a read only cell.</param>
        public override bool BeginEdit(FrameworkElement editingElement, RoutedEventArgs routedEventArgs)
        {
            C1ComboBox comboBox = editingElement as C1ComboBox;
            if (comboBox != null)
            {
                // An edit started by a key succeeds only when the key maps to a string, which then
                // seeds the editor. A false result suppresses that key.
                if (routedEventArgs is KeyEventArgs)
                {
                    string keyString = KeyboardUtil.GetKeyString((KeyEventArgs)routedEventArgs);
                    if (keyString != null)
                    {
                        comboBox.BeginEdit(keyString);
                        return true;
                    }
                    return false;
                }
                if (routedEventArgs is TextCompositionEventArgs)
                {
                    comboBox.BeginEdit((routedEventArgs as TextCompositionEventArgs).Text);
                }
            }
            // Mouse-initiated edits, null args and non-combo elements all start the edit without
            // seeding text.
            return true;
        }

        ///<summary>
        /// When overridden in a derived class, ends the editing of a cell in the System.Windows.Controls.DataGrid control.
        ///</summary>
        ///<param name="editingElement">The element that the column displays for a cell in editing mode.</param>
        public override void EndEdit(FrameworkElement editingElement)
        {
            C1ComboBox comboBox = editingElement as C1ComboBox;
            if (comboBox != null)
            {
                if (comboBox._elementComboHeader != null) comboBox._elementComboHeader.IsEditable = false;

                // The selection is written to the data item through the same property that
                // GetCellEditingContent bound. When Binding is null there is no expression, and
                // nothing is written.
                var bindingExpression = comboBox.GetBindingExpression(string.IsNullOrEmpty(this.SelectedValuePath) ? C1ComboBox.SelectedItemProperty : C1ComboBox.SelectedValueProperty);
                if (bindingExpression != null) bindingExpression.UpdateSource();
            }
        }

        ///<summary>
        /// Gets filter for corresponding Column. Should override in derived class.
        ///</summary>
        ///<returns>Filter</returns>
        public override IDataGridFilter GetFilter()
        {
            var filter = new C1.Silverlight.DataGrid.DataGridFilter();
            var innerFilter = new C1.Silverlight.DataGrid.DataGridMultiValueFilter();

            // The filter lists the same items and uses the same display and value paths as the
            // editor, so the values picked in it match the stored cell values.
            innerFilter.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding().From(this, x => x.DisplayMemberPath));
            innerFilter.SetBinding(C1.Silverlight.DataGrid.DataGridMultiValueFilter.ValueMemberPathProperty, new Binding().From(this, x => x.SelectedValuePath));
            innerFilter.SetBinding(ItemsControl.ItemsSourceProperty, new Binding().From(this, x => x.ItemsSource));


            // The filter's colors come from the grid's header and row brushes.
            innerFilter.SetBinding(Control.BackgroundProperty, this.DataGrid, dg => dg.HeaderBackground);
            innerFilter.SetBinding(Control.ForegroundProperty, this.DataGrid, dg => dg.HeaderForeground);
            innerFilter.SetBinding(Control.BorderBrushProperty, this.DataGrid, dg => dg.BorderBrush);
            innerFilter.SetBinding(DataGridMultiValueFilter.MouseOverBrushProperty, this.DataGrid, dg => dg.MouseOverBrush);
            innerFilter.SetBinding(DataGridMultiValueFilter.PressedBrushProperty, this.DataGrid, dg => dg.PressedBrush);
            innerFilter.SetBinding(DataGridMultiValueFilter.FocusBrushProperty, this.DataGrid, dg => dg.SelectedBackground);
            innerFilter.SetBinding(DataGridMultiValueFilter.InputBackgroundProperty, this.DataGrid, dg => dg.RowBackground);
            innerFilter.SetBinding(DataGridMultiValueFilter.InputForegroundProperty, this.DataGrid, dg => dg.RowForeground);

            filter.InnerControl = innerFilter;
            return filter;
        }

    }

    // converter for combo column
    class ComboDefaultConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Turns a stored cell value into its display text by looking it up in the column's
        /// ItemsSource.
        /// </summary>
        internal ComboDefaultConverter(DataGridComboBoxColumn column)
        {
            this._column = column;
        }

        private DataGridComboBoxColumn _column;

        public string DefaultValue { get; set; }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The lookup runs only for string targets that have an ItemsSource. In every other
            // case the value passes through unchanged.
            if (_column.ItemsSource != null && targetType == typeof(string))
            {
                var collection = _column.ItemsSource.Cast<object>();
                foreach (var item in collection)
                {
                    object itemValue;
                    if (!string.IsNullOrEmpty(_column.SelectedValuePath))
                    {
                        itemValue = item.GetPropertyValue<object>(_column.SelectedValuePath);
                    }
                    else
                    {
                        itemValue = item;
                    }

                    // This is a linear scan, and when values repeat, the first match wins.
                    if (object.Equals(value, itemValue))
                    {
                        if (!string.IsNullOrEmpty(_column.DisplayMemberPath))
                        {
                            var propValue = item.GetPropertyValue<string>(_column.DisplayMemberPath);
                            // A null display property yields an empty string rather than the
                            // not-found text.
                            return propValue == null ? "" : propValue.ToString();
                        }
                        else
                        {
                            return item.ToString();
                        }
                    }
                }

                // No item matched, so the not-found text is returned. It may be null if
                // ItemNotFoundText was never set.
                return DefaultValue;
            }

            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}

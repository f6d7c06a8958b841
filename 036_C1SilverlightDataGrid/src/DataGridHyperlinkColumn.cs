using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Reflection;

namespace C1.Silverlight.DataGrid
{
    /// <summary>
    /// The DataGridHyperlinkColumn uses <see cref="HyperlinkButton"/>controls to display hyperlinks in the 
    /// cells of its <see cref="DataGridColumn"/>.
    /// </summary>
    public class DataGridHyperlinkColumn : DataGridBoundColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Silverlight.DataGrid.DataGridHyperlinkColumn"/>class.
        /// </summary>
        public DataGridHyperlinkColumn()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Silverlight.DataGrid.DataGridHyperlinkColumn"/>class.
        /// </summary>
        public DataGridHyperlinkColumn(PropertyInfo property)
            : base(property)
        {
            Initialize();
        }

        /// <summary>
        /// Sets the default values of the column.
        /// </summary>
        private void Initialize()
        {            
            // Hyperlinks open in a new browser window unless the caller sets another target; a
            // null target leaves the button's own default in place.
            TargetName = "_blank";
        }

        /// <summary>
        /// Gets a value indicating whether the column uses editing.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                // Cells only ever show a link, so the grid never switches this column into an edit
                // mode.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a DataTemplate containing custom displayable content.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating the name or identifier of a window 
        /// or frame that displays the target content. 
        /// </summary>
        public string TargetName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the default <see cref="IValueConverter"/>for this column.
        /// </summary>
        public override IValueConverter DefaultConverter
        {
            get
            {
                // A new converter is returned on every read, so callers never share converter
                // state.
                return new DataGridUriConverter();
            }
        }

        private EventHandler<DataGridRowEventArgs> _clickEvent;
        /// <summary>
        /// Occurs when user clicks the hyperlink.
        /// </summary>
        public event EventHandler<DataGridRowEventArgs> Click
        {
            add
            {
                // Lock-free add: retry until no other thread has replaced the handler list between
                // the read and the swap.
                EventHandler<DataGridRowEventArgs> newEvent = _clickEvent, oldEvent;

                do
                {
                    oldEvent = newEvent;
                    EventHandler<DataGridRowEventArgs> changedEvent
                      = (EventHandler<DataGridRowEventArgs>)Delegate.Combine(oldEvent, value);

                    newEvent = System.Threading.Interlocked.CompareExchange<EventHandler<DataGridRowEventArgs>>(
                                              ref _clickEvent, changedEvent, oldEvent);
                }
                while (newEvent != oldEvent);
            }
            remove
            {
                // Lock-free remove, the same retry loop as in add; removing a handler that was
                // never added leaves the list unchanged.
                EventHandler<DataGridRowEventArgs> newEvent = _clickEvent, oldEvent;

                do
                {
                    oldEvent = newEvent;
                    EventHandler<DataGridRowEventArgs> changedEvent
                      = (EventHandler<DataGridRowEventArgs>)Delegate.Remove(oldEvent, value);

                    newEvent = System.Threading.Interlocked.CompareExchange<EventHandler<DataGridRowEventArgs>>(
                                              ref _clickEvent, changedEvent, oldEvent);
                }
                while (newEvent != oldEvent);
            }
        }

        /// <summary>
        /// Returns the key used to recycle the content of a cell in a DataGridRow.
        /// </summary>
        /// <param name="row">The row whose cell content key is retrieved.</param>
        /// <returns>The recycling key for the cell content.</returns>
        public override object GetCellContentRecyclingKey(DataGridRow row)
        {
            // Every cell of this column holds the same kind of control, so one key lets any
            // recycled HyperlinkButton be reused.
            return typeof(HyperlinkButton);
        }

        /// <summary>
        /// Creates content for a cell.
        /// </summary>
        /// <param name="row">The row to be created.</param>
        /// <returns>A UIElement that is a content for a cell.</returns>
        public override FrameworkElement CreateCellContent(DataGridRow row)
        {
            return new HyperlinkButton();
        }

        /// <summary>
        /// Performs binding DataGridRow to UIElement that is content for a cell.
        /// </summary>
        /// <param name="cellContent">The content of a cell.</param>
        /// <param name="row">The row to be bound.</param>
        public override void BindCellContent(FrameworkElement cellContent, DataGridRow row)
        {
            var hyperlinkButton = (HyperlinkButton)cellContent;

            // handle design-mode:
            if (DesignerProperties.GetIsInDesignMode(hyperlinkButton))
            {
                // Design surfaces have no data item, so a fixed sample link is shown instead of
                // bound values.
                hyperlinkButton.Content = "www.sample.example";
                hyperlinkButton.NavigateUri = new Uri("http://www.sample.example/");
            }
            else
            {
                // copy binding
                if (this.Binding != null)
                {
                    // Each cell gets its own copy of the column binding, pointed at this row's
                    // item, so cells never share one Binding instance.
                    var b = CopyBinding(this.Binding, null);
                    b.Source = row.DataItem;
                    hyperlinkButton.SetBinding(HyperlinkButton.NavigateUriProperty, b);

                    // The same binding feeds both the address and the visible text, so the link
                    // shows its own address unless a template replaces it.
                    hyperlinkButton.SetBinding(HyperlinkButton.ContentProperty, b);
                }

                // copy content template
                if (this.ContentTemplate != null)
                {
                    // A template overrides the bound text: it receives the whole data item, not
                    // just the bound value.
                    hyperlinkButton.Content = row.DataItem;
                    hyperlinkButton.ContentTemplate = ContentTemplate;
                }
            }

            hyperlinkButton.HorizontalAlignment = HorizontalAlignment;
            hyperlinkButton.VerticalAlignment = VerticalAlignment;
            
            if (TargetName != null)
                hyperlinkButton.TargetName = TargetName;

            // A custom style replaces the default 4-pixel margin entirely rather than adding to
            // it.
            if (this.CellContentStyle != null)
                hyperlinkButton.Style = this.CellContentStyle;
            else
                hyperlinkButton.Margin = new Thickness(4);

            // Paired with the removal in UnbindCellContent; without that, a recycled button would
            // raise Click once per earlier bind.
            hyperlinkButton.Click += new RoutedEventHandler(hyperlink_Click);

        }

        private void hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The row is looked up only when someone listens, so unhandled clicks cost no tree
            // walk.
            if (this._clickEvent != null)
            {
                var hyperlink = (HyperlinkButton)sender;
                // The row is found from the visual tree at click time because recycled buttons
                // move between rows.
                var dataGridParent = hyperlink.FindParent<DataGridCellPresenter>();
                DataGridRow dataGridRow = dataGridParent.Row;
                _clickEvent(sender, new DataGridRowEventArgs(dataGridRow));
            }
        }

        /// <summary>
        /// Performs unbinding DataGridRow from UIElement that is content for a cell.
        /// </summary>
        /// <param name="cellContent">The content of a cell.</param>
        /// <param name="row">The row to be unbound.</param>
        public override void UnbindCellContent(FrameworkElement cellContent, DataGridRow row)
        {
            // Every value set in BindCellContent is cleared here so a recycled button carries
            // nothing from its previous row.
            base.UnbindCellContent(cellContent, row);

            var hyperlinkButton = (HyperlinkButton)cellContent;

            hyperlinkButton.ClearValue(HyperlinkButton.ContentProperty);
            hyperlinkButton.ClearValue(HyperlinkButton.ContentTemplateProperty);
            hyperlinkButton.ClearValue(HyperlinkButton.TargetNameProperty);
            hyperlinkButton.ClearValue(HyperlinkButton.NavigateUriProperty);
            hyperlinkButton.ClearValue(FrameworkElement.StyleProperty);
            hyperlinkButton.ClearValue(FrameworkElement.MarginProperty);

            // A new delegate built from the same method on the same instance compares equal, so
            // this removes the handler added during binding.
            hyperlinkButton.Click -= new RoutedEventHandler(hyperlink_Click);
        }

        /// <summary>
        /// Returns dynamically created DataGridFilter, initializes its inner control with current grid properties.
        /// </summary>
        /// <returns>DataGridTextFilter</returns>
        public override IDataGridFilter GetFilter()
        {
            var filter = new DataGridFilter();
            var textFilter = new DataGridTextFilter();

            textFilter.SetBinding(Control.BackgroundProperty, this.DataGrid,
                        dg => dg.HeaderBackground);
            textFilter.SetBinding(Control.ForegroundProperty, this.DataGrid,
                        dg => dg.HeaderForeground);

            textFilter.SetBinding(Control.BorderBrushProperty, this.DataGrid,
                        dg => dg.BorderBrush);

            textFilter.SetBinding(DataGridTextFilter.MouseOverBrushProperty, this.DataGrid,
                        dg => dg.MouseOverBrush);
            textFilter.SetBinding(DataGridTextFilter.PressedBrushProperty, this.DataGrid,
                        dg => dg.PressedBrush);
            textFilter.SetBinding(DataGridTextFilter.SelectedBackgroundProperty, this.DataGrid,
                        dg => dg.SelectedBackground);
            // The focus brush intentionally follows the grid's selected background; there is no
            // separate grid focus brush bound here.
            textFilter.SetBinding(DataGridTextFilter.FocusBrushProperty, this.DataGrid,
                        dg => dg.SelectedBackground);
            textFilter.SetBinding(DataGridTextFilter.InputBackgroundProperty, this.DataGrid,
                        dg => dg.RowBackground);
            textFilter.SetBinding(DataGridTextFilter.InputForegroundProperty, this.DataGrid,
                        dg => dg.RowForeground);

            filter.InnerControl = textFilter;
            return filter;
        }

        /// <summary>
        /// Returns string representing text in cell.
        /// </summary>
        /// <param name="row">The row whose text is retrieved.</param>
        /// <returns>String representing text in cell.</returns>
        public override string GetCellText(DataGridRow row)
        {
            // Text is obtained by building, binding and then unbinding a throwaway cell, so it
            // matches what the cell would display.
            var fElement = CreateCellContent(row);
            BindCellContent(fElement, row);
            string x = "";
            var val = ((HyperlinkButton)fElement).Content;
            if (ContentTemplate != null)
            {
                // With a template, the text comes from the template's root only when that root is
                // a TextBlock; any other root gives an empty string.
                var instantiatedElement = ContentTemplate.LoadContent() as FrameworkElement;
                if (instantiatedElement != null)
                {
                    instantiatedElement.DataContext = row.DataItem;
                    val = instantiatedElement;
                }
            }

            // Content that is neither a string nor a TextBlock, including null, yields an empty
            // string.
            if (val is string)
                x = val as string;
            else if (val is TextBlock)
                x = (val as TextBlock).Text;

            UnbindCellContent(fElement, row);
            return x;
        }

    }

    /// <summary>
    /// The DataGridUriConverter that is automatically applied when binding DataGridHyperlinkColumn
    /// to a string property.
    /// </summary>
    public class DataGridUriConverter : IValueConverter
    {
        /// <summary>
        /// Modifies source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">Source data being passed to the target.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">Optional parameter to be used in the converter logic.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The target type is matched by name alone, so any type named Uri or String takes
            // these branches.
            if (value is string && targetType.Name == "Uri")
            {
                var val = value as string;
                if (!String.IsNullOrEmpty(val))
                {
                    try
                    {
                        return new UriBuilder(val).Uri;
                    }
                    catch
                    {
                    }
                }
            }
            if (value is Uri && targetType.Name == "String")
            {
                var val = value as Uri;
                return val.ToString();
            }
            // Null, empty strings and all other types pass through as they are.
            return value;
        }
        /// <summary>
        /// Migrates modified data back to the original source.
        /// </summary>
        /// <param name="value">The data that is modified for display.</param>
        /// <param name="targetType">The parameter is not used.</param>
        /// <param name="parameter">Optional parameter to be used in the converter logic.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>Object representing data that has been modified for display.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}

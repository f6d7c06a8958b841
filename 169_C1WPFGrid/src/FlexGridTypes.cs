// Written from the FlexGrid's callers (169's FlexGrid.cs, FlexGrid.g.cs and the programs 279, 369, 462, 531): the types
// its declarations name that no part holds. The event data carry what the grid knows when it raises them; the column
// Column is the one the programs' XAML declares (369: a WPF Binding, EditOnSelection, Width="SizeToHeader").
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

// the programs' XAML (369, 531) names the grid and its columns in the suite's XAML namespace
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.veltenor.com/winfx/2006/xaml", "C1.WPF.Grid")]

namespace C1.WPF.Grid
{
    /// <summary>
    /// A grid that can be printed (the FlexGrid; its printing is not in the build).
    /// </summary>
    public interface IGridPrintFactory
    {
    }

    /// <summary>
    /// Data of the grid's scroll tip.
    /// </summary>
    public class GridScrollTipEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Data of a column's filter loading.
    /// </summary>
    public class GridColumnFilterLoadingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Data of a selection change: the ranges selected, in the grid's cells.
    /// </summary>
    public class GridSelectionEventArgs : CancelEventArgs
    {
        public GridSelectionEventArgs(bool cancellable, IReadOnlyList<GridCellRange> selectedRanges) : base(cancellable)
        {
            SelectedRanges = selectedRanges;
        }

        /// <summary>The ranges selected.</summary>
        public IReadOnlyList<GridCellRange> SelectedRanges { get; private set; }
    }

    /// <summary>
    /// Reads a dash pattern written as numbers separated by commas or spaces ("2,2").
    /// </summary>
    public class DoubleArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
                return text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// The FlexGrid's keyboard handler: the grid control's keys (moves, tab and enter actions, editing).
    /// </summary>
    internal class GridKeyboardHandler : GridControlKeyboardHandler
    {
    }

    /// <summary>
    /// A column of the grid declared in XAML (the programs' c1:Column): its Binding is a WPF binding (its path is the
    /// column's binding), and with EditOnSelection its cells open their editor as soon as the cursor reaches them.
    /// </summary>
    public class Column : GridColumn
    {
        private BindingBase _binding;

        /// <summary>
        /// Gets or sets the binding of the column's cells (its path names the property shown).
        /// </summary>
        public new BindingBase Binding
        {
            get { return _binding; }
            set
            {
                _binding = value;
                base.Binding = (value as System.Windows.Data.Binding)?.Path?.Path;
            }
        }

        /// <summary>
        /// Gets or sets whether a cell of the column starts editing when it is selected.
        /// </summary>
        public bool EditOnSelection { get; set; }

        /// <summary>
        /// Gets or sets the column's width; in XAML also "SizeToHeader" (the programs' form), which sizes the column to
        /// its content as Auto does.
        /// </summary>
        [TypeConverter(typeof(ColumnWidthConverter))]
        public new GridLength Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }
    }

    /// <summary>
    /// Reads a column width as WPF's GridLengthConverter does, and "SizeToHeader" as Auto.
    /// </summary>
    public class ColumnWidthConverter : GridLengthConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && string.Equals(text.Trim(), "SizeToHeader", StringComparison.OrdinalIgnoreCase))
                return GridLength.Auto;
            return base.ConvertFrom(context, culture, value);
        }
    }
}

// Written from its callers (a view's Html.C1().FlexSheet(), as tests/NetFx.Tests/299_C1WebMvcSheetTests.cs and
// examples/NetFx/WebMvc5Sheet.cs write it): no part holds the MVC 5 FlexSheet's builder nor its Html.C1() method. The
// factory method and the builder follow 412's MultiRow ones; the builder sets the workbook file and appends the sheets.
using System.Collections.Generic;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Sheet.Fluent
{
    /// <summary>
    /// Adds the FlexSheet to the controls of Html.C1().
    /// </summary>
    public static class ControlBuilderFactoryExtension
    {
        /// <summary>
        /// Defines a builder to configure a <see cref="FlexSheet"/>.
        /// </summary>
        /// <param name="controlBuilderFactory">The component factory object.</param>
        /// <param name="selector">A selector to locate the control's html element.</param>
        public static FlexSheetBuilder FlexSheet(this ControlBuilderFactory controlBuilderFactory, string selector = null)
        {
            return new FlexSheetBuilder(new FlexSheet(controlBuilderFactory._helper, selector));
        }
    }

    /// <summary>
    /// Defines a builder to configure a <see cref="FlexSheet"/>.
    /// </summary>
    public class FlexSheetBuilder : FlexGridBaseBuilder<object, FlexSheet, FlexSheetBuilder>
    {
        /// <summary>
        /// Creates a builder of the FlexSheet.
        /// </summary>
        public FlexSheetBuilder(FlexSheet component) : base(component)
        {
        }

        /// <summary>
        /// Sets the path of the file that the sheet loads its workbook from.
        /// </summary>
        public FlexSheetBuilder FilePath(string value)
        {
            Object.FilePath = value;
            return this;
        }

        /// <summary>
        /// Appends a sheet of unbound cells.
        /// </summary>
        public FlexSheetBuilder AddUnboundSheet(string name, int rowCount, int columnCount)
        {
            Object.AppendedSheets.Add(new UnboundSheet(Object.Helper) { Name = name, RowCount = rowCount, ColumnCount = columnCount });
            return this;
        }

        /// <summary>
        /// Appends a sheet bound to a list.
        /// </summary>
        public FlexSheetBuilder AddBoundSheet(string name, IEnumerable<object> value)
        {
            var sheet = new BoundSheet<object>(Object.Helper) { Name = name };
            ((CollectionViewService<object>)sheet.ItemsSource).SourceCollection = value;
            Object.AppendedSheets.Add(sheet);
            return this;
        }
    }
}

using System;
using System.Data;
using System.Globalization;
using C1.WPF.DataGrid;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.DataGrid: only the data grid's WPF-side helpers are built (its core stands in the unbuilt Silverlight parts).
    // The conversion that an edited cell's text goes through before it is written back to the item runs without a window.
    public class C1WPFDataGridTests
    {
        [Fact]
        public void EditedValuesAreConvertedToTheColumnTypeAndErrorsAreReturned()
        {
            object value = "12,5";
            Assert.Null(DataValueUtils.TryConvertToType(ref value, typeof(double), CultureInfo.GetCultureInfo("de-DE")));
            Assert.Equal(12.5, value);

            value = "01:30:00";
            Assert.Null(DataValueUtils.TryConvertToType(ref value, typeof(TimeSpan), CultureInfo.InvariantCulture));
            Assert.Equal(TimeSpan.FromMinutes(90), value);

            value = null;
            Assert.Null(DataValueUtils.TryConvertToType(ref value, typeof(int), CultureInfo.InvariantCulture));
            Assert.Equal(DBNull.Value, value);

            value = "abc";
            Assert.NotNull(DataValueUtils.TryConvertToType(ref value, typeof(int), CultureInfo.InvariantCulture));
            Assert.Throws<FormatException>(() =>
            {
                object v = "abc";
                DataValueUtils.ConvertToType(ref v, typeof(TimeSpan), CultureInfo.InvariantCulture);
            });

            // a time span goes to a database as its text or its ticks
            object span = TimeSpan.FromSeconds(1);
            DataValueUtils.ConvertToDbType(ref span, DbType.Int64);
            Assert.Equal(10000000L, Convert.ToInt64(span));
        }

        // The grid's strings: their class C1_Silverlight_DataGrid reads them through C1.WPF.4's Common<R> (which needs
        // PresentationFramework, absent on Mono, for the host's override); the library's own manager is the one
        // Common<R> builds from the class's namespace, Silverlight read as WPF, and its name with dots for underscores.
        [Fact]
        public void GridStringsStandWhereCommonLooksThemUp()
        {
            var ns = typeof(C1.Silverlight.DataGrid.Resources.C1_Silverlight_DataGrid).Namespace.Replace("Silverlight", "WPF");
            var rm = new System.Resources.ResourceManager(ns + ".C1.Silverlight.DataGrid", typeof(DataValueUtils).Assembly);
            Assert.Equal("<Select All>", rm.GetString("ComboBoxFilter_SelectAll", CultureInfo.InvariantCulture));
            Assert.Equal("Greater than or equal to", rm.GetString("NumericFilter_GraterOrEquals", CultureInfo.InvariantCulture));
        }
    }
}

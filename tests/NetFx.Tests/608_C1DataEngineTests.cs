using System;
using System.Data;
using System.Linq;
using C1.DataEngine;
using C1.FlexPivot;
using Xunit;

namespace NetFx.Tests
{
    // The data engine checks its licence when a Workspace is created; every job (workspace in a
    // folder, connectors, tables, queries, joins) starts from a Workspace, so without a licence
    // the engine refuses right there. These tests observe that refusal.
    public class DataEngineTests
    {
        [Fact]
        public void WorkspaceIsRefusedWithoutLicence()
        {
            var e = Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        [Fact]
        public void RefusalIsNotRememberedAsAPass()
        {
            // a refused check is made again on the next workspace, not skipped
            Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
            Assert.Throws<UnauthorizedAccessException>(() => new Workspace());
        }
    }
    // The pivot engine over a DataTable's view: row, column and value fields, their filters, the grand totals,
    // the table following a row added to its source.
    public class FlexPivotEngineTests
    {
        static DataTable Sales()
        {
            var t = new DataTable();
            t.Columns.Add("Region", typeof(string));
            t.Columns.Add("Product", typeof(string));
            t.Columns.Add("Amount", typeof(double));
            t.Rows.Add("North", "Apples", 10.0);
            t.Rows.Add("North", "Pears", 5.0);
            t.Rows.Add("South", "Apples", 7.0);
            t.Rows.Add("North", "Apples", 3.0);
            return t;
        }

        static C1FlexPivotEngine Pivot(DataTable t)
        {
            var fp = new C1FlexPivotEngine { DataSource = t.DefaultView };
            fp.BeginUpdate();
            fp.RowFields.Add("Region");
            fp.ColumnFields.Add("Product");
            fp.ValueFields.Add("Amount");
            fp.EndUpdate();
            return fp;
        }

        static double Cell(C1FlexPivotEngine fp, string region, string column)
        {
            foreach (DataRow row in fp.FlexPivotTable.Rows)
                if ((row["Region"] as string ?? "") == region)
                    return (double)row[column];
            throw new ArgumentException(region);
        }

        [Fact]
        public void SumsEachRegionAndProductWithGrandTotals()
        {
            var fp = Pivot(Sales());
            Assert.Equal(new[] { "Amount", "Product", "Region" }, fp.Fields.Select(f => f.Name).ToArray());
            var dt = fp.FlexPivotTable;
            Assert.Equal(new[] { "Region", "Product:Apples;Amount:0;", "Product:Pears;Amount:0;", "Amount:0;{total}" },
                dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal(13.0, Cell(fp, "North", "Product:Apples;Amount:0;"));
            Assert.Equal(0.0, Cell(fp, "South", "Product:Pears;Amount:0;"));
            Assert.Equal(18.0, Cell(fp, "North", "Amount:0;{total}"));
            Assert.Equal(25.0, Cell(fp, "", "Amount:0;{total}"));
        }

        [Fact]
        public void ASubtotalOtherThanSumAndAFilterChangeTheCells()
        {
            var fp = Pivot(Sales());
            fp.ValueFields["Amount"].Subtotal = Subtotal.Count;
            Assert.Equal(2.0, Cell(fp, "North", "Product:Apples;Amount:0;"));
            fp.RowFields["Region"].Filter.ShowValues = new object[] { "South" };
            Assert.Equal(2, fp.FlexPivotTable.Rows.Count);
            Assert.Equal(1.0, Cell(fp, "", "Amount:0;{total}"));
        }

        [Fact]
        public void ATextParameterFiltersANumberFieldByValue()
        {
            // a double compared with a string threw and counted as equal, so no row passed
            var fp = Pivot(Sales());
            fp.ValueFields["Amount"].Filter.Condition1.Operator = C1.FlexPivot.ConditionOperator.GreaterThan;
            fp.ValueFields["Amount"].Filter.Condition1.Parameter = "6";
            Assert.Equal(17.0, Cell(fp, "", "Amount:0;{total}"));
        }

        [Fact]
        public void TheTableFollowsItsSource()
        {
            var t = Sales();
            var fp = Pivot(t);
            t.Rows.Add("East", "Pears", 2.0);
            Assert.Equal(4, fp.FlexPivotTable.Rows.Count);
            Assert.Equal(27.0, Cell(fp, "", "Amount:0;{total}"));
        }

        [Fact]
        public void AFieldStandsInOnePivotListAtATime()
        {
            var fp = Pivot(Sales());
            fp.ColumnFields.Add("Region");
            Assert.Empty(fp.RowFields);
            Assert.Equal(fp.ColumnFields, fp.Fields["Region"].ParentList);
            fp.ColumnFields.Add("Region");
            Assert.Equal(2, fp.ColumnFields.Count);
            fp.RowFields.Add("Colour");
            Assert.Empty(fp.RowFields);
            // activating a field puts a number among the values and anything else among the rows
            fp.ValueFields.Clear();
            fp.ColumnFields.Clear();
            fp.Fields["Amount"].IsActive = true;
            fp.Fields["Product"].IsActive = true;
            Assert.Equal(fp.ValueFields, fp.Fields["Amount"].ParentList);
            Assert.Equal(fp.RowFields, fp.Fields["Product"].ParentList);
        }

        [Fact]
        public void SortingTheViewLeavesTheTotalRowInPlace()
        {
            var t = Sales();
            t.Rows.Add("East", "Pears", 20.0);
            // the view follows the pivot table from its creation on
            var fp = new C1FlexPivotEngine { DataSource = t.DefaultView };
            System.ComponentModel.IBindingList view = new C1FlexPivotDataView(fp);
            fp.BeginUpdate();
            fp.RowFields.Add("Region");
            fp.ValueFields.Add("Amount");
            fp.EndUpdate();
            var total = ((System.ComponentModel.ITypedList)view).GetItemProperties(null)["Amount:0;{total}"];
            view.ApplySort(total, System.ComponentModel.ListSortDirection.Ascending);
            Assert.Equal(new[] { "South", "North", "East", "" },
                view.Cast<DataRowView>().Select(r => r["Region"] as string ?? "").ToArray());
            // a view made over a pivot that already holds rows lists them
            Assert.Equal(4, ((System.Collections.ICollection)new C1FlexPivotDataView(fp)).Count);
        }

        // The OLAP side: the pivot's cube fields (a hierarchy on the rows, measures on the values) make the MDX
        // query sent to the cube.
        [Fact]
        public void CubeFieldsMakeTheMdxQuery()
        {
            var fp = new C1FlexPivotEngine { _cubeName = "Sales" };
            var category = new C1.FlexPivot.Internal.C1CubeField(fp, "Category", C1.FlexPivot.Internal.DimensionType.Hierarchy, true) { UniqueName = "[Product].[Category]" };
            var amount = new C1.FlexPivot.Internal.C1CubeField(fp, "Amount", C1.FlexPivot.Internal.DimensionType.Measure, true) { UniqueName = "[Measures].[Amount]" };
            var orders = new C1.FlexPivot.Internal.C1CubeField(fp, "Orders", C1.FlexPivot.Internal.DimensionType.Measure, true) { UniqueName = "[Measures].[Orders]" };
            fp.Fields.Add(category);
            fp.Fields.Add(amount);
            fp.Fields.Add(orders);
            fp.RowFields.Add(category);
            fp.ValueFields.Add(amount);
            var builder = new C1.FlexPivot.SSAS.MdxQueryBuilder(fp);
            Assert.Equal("SELECT NON EMPTY HIERARCHIZE({[Product].[Category].ALLMEMBERS}) ON COLUMNS FROM [Sales] WHERE ({[Measures].[Amount]}) CELL PROPERTIES VALUE, FORMAT_STRING",
                builder.BuildQuery());
            fp.ValueFields.Add(orders);
            Assert.Equal("SELECT NON EMPTY HIERARCHIZE({[Product].[Category].ALLMEMBERS}) ON ROWS,{[Measures].[Amount],[Measures].[Orders]} ON COLUMNS FROM [Sales] CELL PROPERTIES VALUE, FORMAT_STRING",
                builder.BuildQuery());
            // a filter field that gives no slicer set (no hierarchy) beside the two measures, which stay on their axis
            var region = new C1.FlexPivot.Internal.C1CubeField(fp, "Region", C1.FlexPivot.Internal.DimensionType.Hierarchy, true) { UniqueName = "[Store].[Region]" };
            fp.Fields.Add(region);
            fp.FilterFields.Add(region);
            Assert.Equal("SELECT NON EMPTY HIERARCHIZE({[Product].[Category].ALLMEMBERS}) ON ROWS,{[Measures].[Amount],[Measures].[Orders]} ON COLUMNS FROM [Sales] CELL PROPERTIES VALUE, FORMAT_STRING",
                builder.BuildQuery());
        }

        [Fact]
        public void AFieldsSettingsGoThroughXmlIntoAnotherPivot()
        {
            var fp = Pivot(Sales());
            var amount = fp.ValueFields["Amount"];
            amount.Subtotal = Subtotal.Count;
            amount.Caption = "Sold";
            fp.RowFields["Region"].Filter.ShowValues = new object[] { "North" };
            var xml = new System.Text.StringBuilder();
            using (var xw = System.Xml.XmlWriter.Create(xml))
            {
                xw.WriteStartElement("Fields");
                amount.WriteXml(xw);
                fp.RowFields["Region"].WriteXml(xw);
                xw.WriteEndElement();
            }

            var other = Pivot(Sales());
            using (var xr = System.Xml.XmlReader.Create(new System.IO.StringReader(xml.ToString())))
            {
                xr.ReadToFollowing("Field");
                other.ValueFields["Amount"].ReadXml(xr.ReadSubtree());
                xr.ReadToFollowing("Field");
                other.RowFields["Region"].ReadXml(xr.ReadSubtree());
            }
            Assert.Equal(Subtotal.Count, other.ValueFields["Amount"].Subtotal);
            Assert.Equal("Sold", other.ValueFields["Amount"].GetCaption());
            Assert.Equal(new object[] { "North" }, other.RowFields["Region"].Filter.ShowValues);
            Assert.Equal(3.0, Cell(other, "", "Amount:0;{total}"));
        }

        [Fact]
        public void UniqueValuesAreSortedAndBounded()
        {
            var fp = Pivot(Sales());
            Exception ex;
            Assert.Equal(new object[] { "North", "South" }, fp.GetUniqueValues(fp.Fields["Region"], out ex, 1000, 1000).ToArray());
            Assert.Single(fp.GetUniqueValues(fp.Fields["Region"], out ex, 1, 1000));
            Assert.Null(ex);
        }
    }
    // The engine's binary operations (+, -, *, /, % of two columns in a query) over columns in a folder:
    // BinaryOperation's process() picks the typed routine for the two input types and the result type
    // (before it was joined from the class's other naming the base's empty process() ran and every
    // result stayed 0), then the derived operation's Op computes each block.
    public class BinaryOperationTests
    {
        static Metadata Folder()
        {
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "C1DataEngineTests_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            return new Metadata(dir) { Autosave = false };
        }

        static ColumnImpl Column<T>(Metadata meta, string name, Action<ColumnImpl> write)
        {
            var c = ColumnImpl.Get(meta, name, typeof(T), "T", 0);
            c.BeginWrite();
            write(c);
            c.EndWrite();
            return c;
        }

        static T[] Read<T>(ColumnImpl c, Action<ColumnImpl, T[]> read, int n)
        {
            var values = new T[n];
            c.BeginRead();
            read(c, values);
            c.EndRead();
            return values;
        }

        [Fact]
        public void AdditionAddsTwoLongColumnsRowByRow()
        {
            var meta = Folder();
            var a = Column<long>(meta, "a", c => c.WriteArray(0, new long[] { 1, 2, 3 }, 3));
            var b = Column<long>(meta, "b", c => c.WriteArray(0, new long[] { 10, 20, 30 }, 3));
            var sum = new AdditionBinary(a, b, "T.sum").Exec();
            Assert.Equal(new long[] { 11, 22, 33 }, Read<long>(sum, (c, v) => c.ReadArray(0, v, 3), 3));
        }

        [Fact]
        public void ALongTimesADoubleGoesToTheDoubleRoutine()
        {
            // the result type is part of the triple: long x double gives a double result
            var meta = Folder();
            var a = Column<long>(meta, "a", c => c.WriteArray(0, new long[] { 2, 3 }, 2));
            var b = Column<double>(meta, "b", c => c.WriteArray(0, new double[] { 1.5, 0.25 }, 2));
            var product = new MultiplyBinary(a, b, "T.p").Exec();
            Assert.Equal(typeof(double), product.Type);
            Assert.Equal(new[] { 3.0, 0.75 }, Read<double>(product, (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void AnSbytePlusADecimalKeepsTheFractionAndLargeValues()
        {
            // any decimal input gives a decimal result; the decimal was cut to sbyte first
            var meta = Folder();
            var a = Column<sbyte>(meta, "a", c => c.WriteArray(0, new sbyte[] { 1, 2 }, 2));
            var b = Column<decimal>(meta, "b", c => c.WriteArray(0, new[] { 2.5m, 1000m }, 2));
            var sum = new AdditionBinary(a, b, "T.sum").Exec();
            Assert.Equal(new[] { 3.5m, 1002m }, Read<decimal>(sum, (c, v) => c.ReadArray(0, v, 2), 2));
            // a short with a decimal likewise: the decimal was cut to short
            var s = Column<short>(meta, "s", c => c.WriteArray(0, new short[] { 1, 2 }, 2));
            Assert.Equal(new[] { 3.5m, 1002m }, Read<decimal>(new AdditionBinary(s, b, "T.sum2").Exec(), (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void ASubtractionWithADecimalKeepsTheFractionAndLargeValues()
        {
            // the decimal was cut to the other column's type before subtracting
            var meta = Folder();
            var d = Column<decimal>(meta, "d", c => c.WriteArray(0, new[] { 2.5m, -300m }, 2));
            Func<ColumnImpl, ColumnImpl, decimal[]> minus = (a, b) =>
                Read<decimal>(new SubtractBinary(a, b, "T." + a.Name + b.Name).Exec(), (c, v) => c.ReadArray(0, v, 2), 2);
            var ten = new[] { 7.5m, 310m };
            Assert.Equal(ten, minus(Column<long>(meta, "l", c => c.WriteArray(0, new long[] { 10, 10 }, 2)), d));
            Assert.Equal(ten, minus(Column<int>(meta, "i", c => c.WriteArray(0, new[] { 10, 10 }, 2)), d));
            Assert.Equal(ten, minus(Column<short>(meta, "s", c => c.WriteArray(0, new short[] { 10, 10 }, 2)), d));
            Assert.Equal(ten, minus(Column<sbyte>(meta, "sb", c => c.WriteArray(0, new sbyte[] { 10, 10 }, 2)), d));
            Assert.Equal(ten, minus(Column<byte>(meta, "b", c => c.WriteArray(0, new byte[] { 10, 10 }, 2)), d));
            Assert.Equal(ten, minus(Column<char>(meta, "c", c => c.WriteArray(0, new[] { (char)10, (char)10 }, 2)), d));
            Assert.Equal(new[] { -7.5m, -310m }, minus(d, Column<int>(meta, "i2", c => c.WriteArray(0, new[] { 10, 10 }, 2))));
            Assert.Equal(new[] { -7.5m, -310m }, minus(d, Column<byte>(meta, "b2", c => c.WriteArray(0, new byte[] { 10, 10 }, 2))));
        }

        [Fact]
        public void TwoLargeCharsMultiplyIntoALongWithoutOverflow()
        {
            // char x char gives a long result; the product was formed in int
            var meta = Folder();
            var a = Column<char>(meta, "a", c => c.WriteArray(0, new[] { (char)50000, 'A' }, 2));
            var b = Column<char>(meta, "b", c => c.WriteArray(0, new[] { (char)50000, 'B' }, 2));
            var product = new MultiplyBinary(a, b, "T.p").Exec();
            Assert.Equal(new[] { 2500000000L, 4290L }, Read<long>(product, (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void AnIntegerTimesAFractionalDecimalKeepsTheFraction()
        {
            // any decimal input gives a decimal result; the decimal was cut to the other column's type first
            var meta = Folder();
            var d = Column<decimal>(meta, "d", c => c.WriteArray(0, new[] { 2.5m, -2.9m }, 2));
            var columns = new[] {
                Column<long>(meta, "l", c => c.WriteArray(0, new long[] { 3, 4 }, 2)),
                Column<int>(meta, "i", c => c.WriteArray(0, new[] { 3, 4 }, 2)),
                Column<short>(meta, "s", c => c.WriteArray(0, new short[] { 3, 4 }, 2)),
                Column<sbyte>(meta, "sb", c => c.WriteArray(0, new sbyte[] { 3, 4 }, 2)),
                Column<byte>(meta, "b", c => c.WriteArray(0, new byte[] { 3, 4 }, 2)),
                Column<char>(meta, "c", c => c.WriteArray(0, new[] { (char)3, (char)4 }, 2)),
            };
            int n = 0;
            foreach (var a in columns)
                foreach (var product in new[] { new MultiplyBinary(a, d, "T.p" + n++).Exec(), new MultiplyBinary(d, a, "T.p" + n++).Exec() })
                    Assert.Equal(new[] { 7.5m, -11.6m }, Read<decimal>(product, (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void ASmallIntegerTimesAnIntPastTheIntRangeIsKeptInALong()
        {
            // int, short, sbyte, byte or char x int gives a long result; the product was formed in int
            var meta = Folder();
            var i = Column<int>(meta, "i", c => c.WriteArray(0, new[] { 30000000, -30000000 }, 2));
            var columns = new[] {
                Column<int>(meta, "i1", c => c.WriteArray(0, new[] { 100, 120 }, 2)),
                Column<short>(meta, "s", c => c.WriteArray(0, new short[] { 100, 120 }, 2)),
                Column<sbyte>(meta, "sb", c => c.WriteArray(0, new sbyte[] { 100, 120 }, 2)),
                Column<byte>(meta, "b", c => c.WriteArray(0, new byte[] { 100, 120 }, 2)),
                Column<char>(meta, "c", c => c.WriteArray(0, new[] { (char)100, (char)120 }, 2)),
            };
            int n = 0;
            foreach (var a in columns)
                Assert.Equal(new[] { 3000000000L, -3600000000L }, Read<long>(new MultiplyBinary(a, i, "T.p" + n++).Exec(), (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void AShortPlusAnIntPastTheIntRangeIsKeptInALong()
        {
            // short + int gives a long result; the sum wrapped in int
            var meta = Folder();
            var a = Column<short>(meta, "a", c => c.WriteArray(0, new short[] { 1, -2 }, 2));
            var b = Column<int>(meta, "b", c => c.WriteArray(0, new[] { int.MaxValue, int.MinValue }, 2));
            var sum = new AdditionBinary(a, b, "T.sum").Exec();
            Assert.Equal(new[] { 2147483648L, -2147483650L }, Read<long>(sum, (c, v) => c.ReadArray(0, v, 2), 2));
            // int + int likewise
            var i = Column<int>(meta, "i", c => c.WriteArray(0, new[] { 1, -2 }, 2));
            Assert.Equal(new[] { 2147483648L, -2147483650L }, Read<long>(new AdditionBinary(i, b, "T.sum2").Exec(), (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void MonthAndYearOfDatesAroundABoundary()
        {
            // the two candidates of an interval were swapped at month and year boundaries
            var meta = Folder();
            var dates = new[] { new DateTime(2021, 1, 30), new DateTime(2021, 2, 2), new DateTime(2020, 12, 31), new DateTime(2021, 1, 1) };
            var d = Column<DateTime>(meta, "d", c => c.WriteArray(0, dates, 4));
            var month = new DateTimePart(d, "T.m", DateTimeParts.Month).Exec();
            var year = new DateTimePart(d, "T.y", DateTimeParts.Year).Exec();
            Assert.Equal(new long[] { 1, 2, 12, 1 }, Read<long>(month, (c, v) => c.ReadArray(0, v, 4), 4));
            Assert.Equal(new long[] { 2021, 2021, 2020, 2021 }, Read<long>(year, (c, v) => c.ReadArray(0, v, 4), 4));
        }

        [Fact]
        public void ACharDividedByADecimalBelowOneIsNotADivisionByZero()
        {
            var meta = Folder();
            var a = Column<char>(meta, "a", c => c.WriteArray(0, new[] { (char)7, (char)7 }, 2));
            var b = Column<decimal>(meta, "b", c => c.WriteArray(0, new[] { 0.5m, 2.9m }, 2));
            var q = new DivBinary(a, b, "T.q").Exec();
            Assert.Equal(typeof(decimal), q.Type);
            Assert.Equal(new[] { 14m, 7m / 2.9m }, Read<decimal>(q, (c, v) => c.ReadArray(0, v, 2), 2));
            // a short divided by a decimal likewise: the divisor was cut to short
            var s = Column<short>(meta, "s", c => c.WriteArray(0, new short[] { 7, 7 }, 2));
            Assert.Equal(new[] { 14m, 7m / 2.9m }, Read<decimal>(new DivBinary(s, b, "T.q2").Exec(), (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void TheRemainderByADecimalKeepsTheDivisorsFraction()
        {
            // the decimal divisor was cut to a whole number first: 0.5 became 0 and threw, 2.9 became 2
            var meta = Folder();
            var b = Column<decimal>(meta, "b", c => c.WriteArray(0, new[] { 0.5m, 2.9m }, 2));
            var l = Column<long>(meta, "l", c => c.WriteArray(0, new long[] { 7, 7 }, 2));
            var i = Column<int>(meta, "i", c => c.WriteArray(0, new[] { 7, 7 }, 2));
            var y = Column<byte>(meta, "y", c => c.WriteArray(0, new byte[] { 7, 7 }, 2));
            foreach (var a in new[] { l, i, y })
            {
                var r = new ModBinary(a, b, "T.r" + a.Name).Exec();
                Assert.Equal(typeof(decimal), r.Type);
                Assert.Equal(new[] { 0m, 1.2m }, Read<decimal>(r, (c, v) => c.ReadArray(0, v, 2), 2));
            }
        }

        [Fact]
        public void AFloatNumberOfDaysMovesADateByWholeDays()
        {
            // the date's ticks must not pass through float, which keeps only about 7 digits
            var meta = Folder();
            var date = new DateTime(2024, 3, 15, 10, 30, 0);
            var a = Column<DateTime>(meta, "a", c => c.WriteArray(0, new[] { date.Ticks }, 1));
            var b = Column<float>(meta, "b", c => c.WriteArray(0, new[] { 2f }, 1));
            var sum = new DateTimeAddition(a, b, DateTimeOperation.Parts.Day, "T.s").Exec();
            var diff = new DateTimeSubtract(a, b, DateTimeOperation.Parts.Day, "T.d").Exec();
            Assert.Equal(date.AddDays(2).Ticks, Read<long>(sum, (c, v) => c.ReadArray(0, v, 1), 1)[0]);
            Assert.Equal(date.AddDays(-2).Ticks, Read<long>(diff, (c, v) => c.ReadArray(0, v, 1), 1)[0]);
        }

        [Fact]
        public void ADateTimeAdditionKeepsItsPartInItsSavedProperties()
        {
            // the part was not saved: hours took the cached days' result, and a restored operation added days
            var meta = Folder();
            var date = new DateTime(2024, 3, 15, 10, 30, 0);
            var a = Column<DateTime>(meta, "a", c => c.WriteArray(0, new[] { date.Ticks }, 1));
            var b = Column<long>(meta, "b", c => c.WriteArray(0, new long[] { 2 }, 1));
            new DateTimeAddition(a, b, DateTimeOperation.Parts.Day, "T.d").Exec();
            var hours = new DateTimeAddition(a, b, DateTimeOperation.Parts.Hour, "T.h").Exec();
            Assert.Equal(date.AddHours(2).Ticks, Read<long>(hours, (c, v) => c.ReadArray(0, v, 1), 1)[0]);
            Assert.Equal(DateTimeOperation.Parts.Hour, ((DateTimeOperation)DateTimeOperation.Deserialize(hours.Info))._part);
        }

        [Fact]
        public void AWeekdayPatternWithoutAYearKeeps29February()
        {
            // the pattern has no year, so a year with the source's weekday is sought for 29 February
            var meta = Folder();
            var date = new DateTime(2024, 2, 29);
            var a = Column<DateTime>(meta, "a", c => c.WriteArray(0, new[] { date.Ticks }, 1));
            var r = new DateTimeCustom(a, "T.r", "ddd dd MMM").Exec();
            Assert.Equal(date.ToString("ddd dd MMM"), Read<string>(r, (c, v) => c.ReadArray(0, v, 1), 1)[0]);
        }

        [Fact]
        public void ASubstringOfAShortValueKeepsWhatTheValueHolds()
        {
            // a value shorter than start + length threw and stopped the whole operation
            var meta = Folder();
            var a = Column<string>(meta, "a", c => c.WriteArray(0, new[] { "abcdef", "ab", "x" }, 3));
            var r = new Substring(a, "T.s", 1, 3).Exec();
            Assert.Equal(new[] { "bcd", "b", "" }, Read<string>(r, (c, v) => c.ReadArray(0, v, 3), 3));
        }

        [Fact]
        public void AReplaceOfAnEmptyTextKeepsTheValues()
        {
            // string.Replace threw on the empty old value and stopped the whole operation
            var meta = Folder();
            var a = Column<string>(meta, "a", c => c.WriteArray(0, new[] { "ab", "c" }, 2));
            var r = new Replace(a, "T.r", "", "x").Exec();
            Assert.Equal(new[] { "ab", "c" }, Read<string>(r, (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void ARangedQueryWithAnOperationGivesTheSameResultWhenRunAgain()
        {
            // the first run replaced the operation's input names with their projections, and the
            // second run projected those again
            var meta = Folder();
            var t = new TableImpl(meta, "T");
            t.AddColumn(Column<long>(meta, "k", c => c.WriteArray(0, new long[] { 3, 1, 2 }, 3)));
            t.AddColumn(Column<long>(meta, "v", c => c.WriteArray(0, new long[] { 30, 10, 20 }, 3)));
            var q = new QueryImpl(t, "Q") { Range = new QueryRange("T.k", 1L, 3L) };
            q.AddOperation(new AdditionBinary(), new[] { "T.v", "T.v" }, "s");
            var first = Read<long>(q.Execute().Last(), (c, v) => c.ReadArray(0, v, 3), 3);
            var second = Read<long>(q.Execute().Last(), (c, v) => c.ReadArray(0, v, 3), 3);
            Assert.Equal(new long[] { 20, 40, 60 }, first);
            Assert.Equal(first, second);
        }

        [Fact]
        public void AStringJoinPairsARunOfEqualValuesAcrossTheReadWindow()
        {
            // at the last row of a 100000-row read window the outer row moved on, so the inner
            // rows of the same value in the next window were never paired
            var meta = Folder();
            var inner = Enumerable.Repeat("0", 99999).Concat(new[] { "a", "a" }).ToArray();
            var o = Column<string>(meta, "o", c => c.WriteArray(0, new[] { "a" }, 1));
            var i = Column<string>(meta, "i", c => c.WriteArray(0, inner, inner.Length));
            Assert.Equal(2, Join.InnerJoin(o, i)[1].Count);
        }

        [Fact]
        public void ASearchOnADecimalColumnFindsTheValue()
        {
            // the decimal display type had no branch and threw "Unsupported type"
            var meta = Folder();
            var d = Column<decimal>(meta, "d", c => c.WriteArray(0, new[] { 1m, 2.5m, 4m }, 3));
            d.BeginRead();
            Assert.Equal(1L, C1.DataEngine.Utils.FindFirst((object)2.5m, d, 0, 2));
            d.EndRead();
        }

        [Fact]
        public void AQueryKeepsItsColumnsWhenRemovingAndRunningAgain()
        {
            // RemoveColumns before any selection ignored the names, and a second run took the
            // first run's output as its input
            var meta = Folder();
            var t = new TableImpl(meta, "T");
            t.AddColumn(Column<long>(meta, "k", c => c.WriteArray(0, new long[] { 3, 1, 2 }, 3)));
            t.AddColumn(Column<long>(meta, "v", c => c.WriteArray(0, new long[] { 30, 10, 20 }, 3)));
            var q = new QueryImpl(t, "Q");
            q.RemoveColumns("T.v");
            Assert.Equal(new[] { "k" }, q.Execute().Select(c => c.Name).ToArray());
            var q2 = new QueryImpl(t, "Q2");
            q2.AddOperation(new AdditionBinary(), new[] { "T.v", "T.v" }, "s");
            var first = q2.Execute().Select(c => c.Name).ToArray();
            Assert.Equal(first, q2.Execute().Select(c => c.Name).ToArray());
        }

        [Fact]
        public void AGroupingRunWithoutAFilterAfterAFilteredOneGroupsEveryRow()
        {
            // the filtered run left the operations on the index of the filtered rows only
            var meta = Folder();
            var t = new TableImpl(meta, "T");
            t.AddColumn(Column<long>(meta, "k", c => c.WriteArray(0, new long[] { 1, 2, 1, 2 }, 4)));
            t.AddColumn(Column<long>(meta, "v", c => c.WriteArray(0, new long[] { 10, 20, 30, 40 }, 4)));
            var q = new QueryImpl(t, "Q") { Aggregation = new Aggregation("T.k") };
            q.Aggregation.AddOperation(new Sum(), "T.v", "s");
            var filter = new Filter2(t.GetColumn("v")) { AndConditions = true };
            filter.Condition1.Operator = C1.DataEngine.ConditionOperator.GreaterThan;
            filter.Condition1.Parameter = 15L;
            q.AddFilter(filter, null);
            Assert.Equal(new long[] { 30, 60 }, Read<long>(q.Execute().Last(), (c, v) => c.ReadArray(0, v, 2), 2));
            var all = q.Aggregation.Execute(q).Last();
            Assert.Equal(new long[] { 40, 60 }, Read<long>(all, (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void AFilteredFirstOverANullableColumnKeepsTheGroupsFirstValue()
        {
            // with a filter each row came in its own Accumulate call, and every later non-null
            // row replaced the value already taken
            var meta = Folder();
            var t = new TableImpl(meta, "T");
            t.AddColumn(Column<long>(meta, "k", c => c.WriteArray(0, new long[] { 1, 2, 1, 2 }, 4)));
            t.AddColumn(Column<long>(meta, "v", c => { c.AllowNull = true; c.NullValue = C1.DataEngine.Utils.GetDefaultValue(c); c.WriteArray(0, new long[] { 10, 20, 30, 40 }, 4); }));
            var q = new QueryImpl(t, "Q") { Aggregation = new Aggregation("T.k") };
            q.Aggregation.AddOperation(new First(), "T.v", "f");
            var filter = new Filter2(t.GetColumn("v")) { AndConditions = true };
            filter.Condition1.Operator = C1.DataEngine.ConditionOperator.GreaterThan;
            filter.Condition1.Parameter = 15L;
            q.AddFilter(filter, null);
            Assert.Equal(new long[] { 30, 20 }, Read<long>(q.Execute().Last(), (c, v) => c.ReadArray(0, v, 2), 2));
        }

        [Fact]
        public void AnAverageWithoutGroupsCountsOnlyTheRowsOfItsRange()
        {
            // the whole column's row count was the divisor
            var meta = Folder();
            var a = Column<long>(meta, "a", c => c.WriteArray(0, new long[] { 1, 2, 3, 4 }, 4));
            var avg = new Avg(a, (ColumnImpl)null, "T.avg").Exec(new C1.DataEngine.Range(2, 3), null);
            Assert.Equal(3.5, Read<double>(avg, (c, v) => c.ReadArray(0, v, 1), 1)[0]);
        }

        [Fact]
        public void TheVarianceOfLargeIntsSquaresThemWithoutOverflow()
        {
            // the square of an int past 46341 wrapped in 32 bits before it was added
            var meta = Folder();
            var a = Column<int>(meta, "a", c => c.WriteArray(0, new[] { 50000, 50002 }, 2));
            var v = new VarP(a, (IColumn)null, "T.v").Exec(new C1.DataEngine.Range(0, 1), null);
            Assert.Equal(1.0, Read<double>(v, (c, x) => c.ReadArray(0, x, 1), 1)[0]);
        }

        [Fact]
        public void AWeekToDateFilterStartsAtMidnightAndRunsAgain()
        {
            // the week began at the reference's time of day, and a second run cast the ticks back to a date
            var meta = Folder();
            var rows = new[] { new DateTime(2024, 3, 10, 8, 0, 0), new DateTime(2024, 3, 9, 23, 0, 0), new DateTime(2024, 3, 12) };
            var d = Column<DateTime>(meta, "d", c => c.WriteArray(0, rows, 3));
            var filter = new Filter(d) { AndConditions = true };
            filter.Condition1.Operator = C1.DataEngine.ConditionOperator.WeekToDate;
            filter.Condition1.Parameter = new DateTime(2024, 3, 13, 12, 0, 0);
            Assert.Equal(new byte[] { 1, 0, 1 }, Read<byte>(filter.Exec(), (c, v) => c.ReadArray(0, v, 3), 3));
            Assert.Equal(new byte[] { 1, 0, 1 }, Read<byte>(filter.Exec(), (c, v) => c.ReadArray(0, v, 3), 3));
        }
    }
}

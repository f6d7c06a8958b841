using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Util;
using Xunit;

namespace NetFx.Tests
{
    public class C1TrueDBGridTests
    {
        private static readonly Type Aggregator =
            typeof(GridLines).Assembly.GetType("C1.Win.C1TrueDBGrid.ColumnAggregator");

        private static object Aggregate(params string[] cells)
        {
            object agg = Activator.CreateInstance(Aggregator, true);
            MethodInfo add = Aggregator.GetMethod("AddValue");
            foreach (string c in cells)
                add.Invoke(agg, new object[] { c });
            return agg;
        }

        private static double Calc(object agg, AggregateEnum a)
        {
            return (double)Aggregator.GetMethod("Calculate").Invoke(agg, new object[] { a });
        }

        private static string Format(object agg, AggregateEnum a)
        {
            return (string)Aggregator.GetMethod("FormatResult").Invoke(agg, new object[] { a });
        }

        [Fact]
        public void GroupFooterAggregatesSumAverageAndSpreadTheNumbersOfAColumn()
        {
            // the cell texts of one group's column, as the group footer hands them in
            object agg = Aggregate("2", "4", "", null, "50%");
            Assert.Equal(6.5, Calc(agg, AggregateEnum.Sum), 10);
            Assert.Equal(3.0, Calc(agg, AggregateEnum.Count));
            Assert.Equal(6.5 / 3, Calc(agg, AggregateEnum.Average), 10);
            Assert.Equal(0.5, Calc(agg, AggregateEnum.Min));
            Assert.Equal(4.0, Calc(agg, AggregateEnum.Max));

            object two = Aggregate("2", "4");
            Assert.Equal(1.0, Calc(two, AggregateEnum.VarPop), 10);
            Assert.Equal(2.0, Calc(two, AggregateEnum.Var), 10);
            Assert.Equal(Math.Sqrt(2.0), Calc(two, AggregateEnum.Std), 10);
            // one value has no spread
            Assert.Equal(0.0, Calc(Aggregate("7"), AggregateEnum.Var));
            Assert.Equal(string.Format("{0:#,##0.00}", 6.5), Format(agg, AggregateEnum.Sum));
            Assert.Equal("3", Format(agg, AggregateEnum.Count));
        }

        [Fact]
        public void GroupFooterAggregatesOfTextAndDatesGiveOnlyMinMaxAndCount()
        {
            object text = Aggregate("pear", "apple", "fig");
            Assert.Equal("apple", Format(text, AggregateEnum.Min));
            Assert.Equal("pear", Format(text, AggregateEnum.Max));
            Assert.Equal("3", Format(text, AggregateEnum.Count));
            Assert.Equal("", Format(text, AggregateEnum.Sum));

            var d1 = new DateTime(2020, 5, 1);
            var d2 = new DateTime(2021, 1, 2);
            object dates = Aggregate(d2.ToString(), d1.ToString());
            Assert.Equal(string.Format("{0:d}", d1), Format(dates, AggregateEnum.Min));
            Assert.Equal(string.Format("{0:d}", d2), Format(dates, AggregateEnum.Max));
            // an empty group shows nothing
            Assert.Equal("", Format(Aggregate(), AggregateEnum.Max));
        }

        [Fact]
        public void ColumnDividerLinesGoToTextAndBackForTheSavedLayout()
        {
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(GridLines));
            Assert.IsType<GridLinesTypeConverter>(conv);

            var lines = new GridLines { Color = Color.FromArgb(64, 64, 64), Style = LineStyleEnum.Double };
            string text = conv.ConvertToString(lines);
            Assert.Equal("64, 64, 64,Double", text);

            var back = (GridLines)conv.ConvertFromString(text);
            Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), back.Color.ToArgb());
            Assert.Equal(LineStyleEnum.Double, back.Style);
            // empty text gives the default lines
            Assert.Equal(new GridLines().Style, ((GridLines)conv.ConvertFromString("")).Style);
        }
    }
}

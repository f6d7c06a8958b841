using System.Globalization;
using C1.WPF.Localization;
using C1.WPF.Schedule;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.Schedule: the schedule's helpers that run without a window. The layout's distribution table says for each
    // element index which rule (row, column, spans) places it: a rule fills forward Propagate more slots up to the
    // next rule, a negative Propagate covers all later elements, and of two rules at one index the later one wins.
    public class C1ScheduleTests
    {
        static DistributionInfo Rule(int index, int propagate, int row)
        {
            return new DistributionInfo { ElementIndex = index, Propagate = propagate, Row = row };
        }

        [Fact]
        public void DistributionRulesFillTheirSlotsUpToTheNextRule()
        {
            var rules = new DistributionInfoCollection();
            var first = Rule(0, 1, 0);
            var last = Rule(5, 2, 5);
            rules.Add(last);
            rules.Add(first);
            var info = rules.GetWorkingInfo();
            Assert.Same(first, info.GetElementDistribution(0));
            Assert.Same(first, info.GetElementDistribution(1));
            Assert.Null(info.GetElementDistribution(2));
            Assert.Null(info.GetElementDistribution(4));
            Assert.Same(last, info.GetElementDistribution(5));
            // past the table the last rule covers its Propagate count more
            Assert.Same(last, info.GetElementDistribution(7));
            Assert.Null(info.GetElementDistribution(8));
        }

        [Fact]
        public void NegativePropagateCoversAllLaterElementsAndTheLaterRuleAtAnIndexWins()
        {
            var rules = new DistributionInfoCollection();
            var all = Rule(0, -1, 0);
            var shadowed = Rule(3, 0, 1);
            var winner = Rule(3, -1, 2);
            rules.Add(all);
            rules.Add(shadowed);
            rules.Add(winner);
            var info = rules.GetWorkingInfo();
            Assert.Same(all, info.GetElementDistribution(2));
            Assert.Same(winner, info.GetElementDistribution(3));
            Assert.Same(winner, info.GetElementDistribution(100));
            Assert.Null(new DistributionInfoCollection().GetWorkingInfo().GetElementDistribution(0));
        }

        // The dialogs' strings: each strongly typed resource class reads its texts from the .resx embedded under its
        // name, and the localizer (C1.WPF.Core's, which the localize extensions call) finds them by dictionary name.
        [Fact]
        public void ScheduleStringsAreReadByTheirClassesAndTheLocalizer()
        {
            Assert.Equal("All day event", C1.WPF.Schedule.Resources.EditAppointment.allDayEvent);
            Assert.Equal("Either the specified format is not supported, or the data is invalid.", C1.WPF.Schedule.Resources.Exceptions.ImportError);
            var assembly = typeof(DistributionInfo).Assembly;
            Assert.Equal("All day event", C1Localizer.GetString("EditAppointment", "allDayEvent", "none", CultureInfo.InvariantCulture, assembly));
            Assert.Equal("none", C1Localizer.GetString("EditAppointment", "noSuchKey", "none", CultureInfo.InvariantCulture, assembly));
        }

        // The property bridge passes a value to the other side converted to the type of that side's current value
        // (DataValueUtils.TryConvertToType, invariant culture, nulls kept); when the conversion fails it gets the
        // error back and passes the value unconverted.
        [Fact]
        public void BridgeConversionsTakeTheTargetTypeOrReportTheError()
        {
            object val = "42";
            Assert.Null(DataValueUtils.TryConvertToType(ref val, typeof(int), CultureInfo.InvariantCulture, false, false));
            Assert.Equal(42, val);
            val = "00:01:30";
            Assert.Null(DataValueUtils.TryConvertToType(ref val, typeof(System.TimeSpan), CultureInfo.InvariantCulture, false, false));
            Assert.Equal(System.TimeSpan.FromSeconds(90), val);
            val = 600000000L;
            DataValueUtils.TryConvertToType(ref val, typeof(System.TimeSpan), CultureInfo.InvariantCulture, false, false);
            Assert.Equal(System.TimeSpan.FromMinutes(1), val);
            val = "many";
            Assert.NotNull(DataValueUtils.TryConvertToType(ref val, typeof(int), CultureInfo.InvariantCulture, false, false));
            Assert.Equal("many", val);
            val = null;
            Assert.Null(DataValueUtils.TryConvertToType(ref val, typeof(int), CultureInfo.InvariantCulture, false, false));
            Assert.Null(val);
        }

        // A label list (C1.MisaVia.LabelList, built here over 501's BaseList) holds labels of its owning collection
        // only, each once; a list made from another shares its owner and its labels.
        [Fact]
        public void LabelListKeepsTheOwnersLabelsOnceAndCopiesShareThem()
        {
            var labels = new C1.MisaVia.LabelCollection();
            var list = new C1.MisaVia.LabelList(labels);
            list.Add(labels[0]);
            list.Add(labels[0]);
            list.Add(new C1.MisaVia.Label("not in the collection"));
            Assert.Single(list);
            var copy = new C1.MisaVia.LabelList(list);
            Assert.Same(labels, copy.Owner);
            Assert.Same(labels[0], Assert.Single(copy));
        }
    }
}

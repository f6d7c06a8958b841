using System.Collections.Generic;
using System.Linq;
using C1.LightSwitch.Chart;
using Microsoft.LightSwitch.Model;
using Xunit;

namespace NetFx.Tests
{
    // The chart extension's model helpers (C1.LightSwitch.Chart.Common): the choices that the designer offers and
    // the data types a chart series takes, as the chart's client reads them.
    public class C1LightSwitchChartCommonTests
    {
        class DataType : IDataType
        {
            public DataType(string name) { Name = name; }
            public string Id { get { return "Microsoft.LightSwitch:" + Name; } }
            public string Name { get; private set; }
            public IEnumerable<IPropertyDefinition> Properties { get { return Enumerable.Empty<IPropertyDefinition>(); } }
        }

        [Fact]
        public void SeriesTakeNumericTypesNullableOrNotAndStringsGetAnEmptyStringWhenNull()
        {
            Assert.True(C1.LightSwitch.Chart.Util.IsLsTypeGoodForDataSeries(new DataType("Int32?")));
            Assert.True(C1.LightSwitch.Chart.Util.IsLsTypeGoodForDataSeries(new DataType("Money")));
            Assert.False(C1.LightSwitch.Chart.Util.IsLsTypeGoodForDataSeries(new DataType("String")));
            Assert.False(C1.LightSwitch.Chart.Util.IsLsTypeGoodForDataSeries(new DataType("Customer")));

            Assert.Equal(string.Empty, C1.LightSwitch.Chart.Util.GetTargetNullValue(new DataType("String?")));
            Assert.Null(C1.LightSwitch.Chart.Util.GetTargetNullValue(new DataType("Double")));
            Assert.Null(C1.LightSwitch.Chart.Util.GetTargetNullValue(new DataType("Customer")));
        }

        [Fact]
        public void ChartTypesLeaveDefaultOutOnRequest()
        {
            Assert.Equal("Default", C1.LightSwitch.Chart.Util.GetChartTypes(true).First());
            Assert.DoesNotContain("Default", C1.LightSwitch.Chart.Util.GetChartTypes(false));
            Assert.Equal(C1.LightSwitch.Chart.Util.GetChartTypes(true).Count() - 1, C1.LightSwitch.Chart.Util.GetChartTypes(false).Count());
        }
    }
}

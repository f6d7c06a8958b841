using System;
using C1.Web.Mvc;
using Xunit;

namespace NetFx.Tests
{
    public class WebMvcScaffolderTests
    {
        // The designer's axis value holds a number or a date, never both: setting one clears the other and tells the grid.
        [Fact]
        public void AxisDataKeepsOneValueAndRaisesValueChanged()
        {
            var data = new AxisData(2.5);
            int changes = 0;
            data.ValueChanged += (s, e) => changes++;
            Assert.Equal(2.5, data.GetValue());

            var date = new DateTime(2020, 1, 2);
            data.DateTimeValue = date;
            Assert.Null(data.DoubleValue);
            Assert.Equal(date, data.GetValue());
            Assert.Equal(1, changes);

            data.DateTimeValue = null;
            Assert.True(data.IsNull);
            Assert.Null(data.GetValue());
            Assert.Equal(string.Empty, data.ToString());
        }
    }
}

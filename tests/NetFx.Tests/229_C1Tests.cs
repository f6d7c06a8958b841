using System;
using C1.Olap;
using Xunit;
using OlapStrings = C1.Silverlight.Olap.Resources.Resources;

namespace NetFx.Tests
{
    // C1.Silverlight.Olap: the strings its editors and converters read. The subtotal converter indexes the names by
    // the Subtotal value, the format editor picks its format by the place in its list (the last is Custom).
    public class C1SilverlightOlapTests
    {
        [Fact]
        public void SubtotalNamesHoldOneNamePerSubtotalInItsOrder()
        {
            var names = OlapStrings.SubtotalFuncs.Split('|');
            Assert.Equal(Enum.GetValues(typeof(Subtotal)).Length, names.Length);
            Assert.Equal("Maximum", names[(int)Subtotal.Max]);
            Assert.Equal("Standard Deviation Population", names[(int)Subtotal.StdP]);
        }

        [Fact]
        public void FormatListsEndWithCustomAndNameTheirFormatStrings()
        {
            Assert.Equal(new[] { "General (G)", "Number (N)", "Currency (C)", "Percentage (P)", "Custom" }, OlapStrings.NumberFormats.Split('|'));
            Assert.EndsWith("|Custom", OlapStrings.DateFormats);
            Assert.Equal("Invalid format", OlapStrings.InvalidFormat);
            Assert.Equal("Sum: 5\r\n", string.Format(OlapStrings.Sum, 5));
        }
    }
}

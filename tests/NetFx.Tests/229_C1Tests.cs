using System;
using System.Collections;
using System.Resources;
using C1.Olap;
using Xunit;
using OlapStrings = C1.Silverlight.Olap.Resources.Resources;

namespace NetFx.Tests
{
    // C1.Silverlight.Olap: the strings its editors and converters read. The subtotal converter indexes the names by
    // the Subtotal value, the format editor picks its format by the place in its list (the last is Custom). Mono's
    // resource manager can't read the assembly (its ThemeInfo attribute is a PresentationFramework type, which Mono
    // lacks), so the table is read as the resource manager reads it.
    public class C1SilverlightOlapTests
    {
        static string S(string name)
        {
            using (var reader = new ResourceReader(typeof(OlapStrings).Assembly.GetManifestResourceStream("C1.Silverlight.Olap.Resources.Resources.resources")))
                foreach (DictionaryEntry e in reader)
                    if ((string)e.Key == name)
                        return (string)e.Value;
            return null;
        }

        [Fact]
        public void SubtotalNamesHoldOneNamePerSubtotalInItsOrder()
        {
            var names = S(nameof(OlapStrings.SubtotalFuncs)).Split('|');
            Assert.Equal(Enum.GetValues(typeof(Subtotal)).Length, names.Length);
            Assert.Equal("Maximum", names[(int)Subtotal.Max]);
            Assert.Equal("Standard Deviation Population", names[(int)Subtotal.StdP]);
        }

        [Fact]
        public void FormatListsEndWithCustomAndNameTheirFormatStrings()
        {
            Assert.Equal(new[] { "General (G)", "Number (N)", "Currency (C)", "Percentage (P)", "Custom" }, S(nameof(OlapStrings.NumberFormats)).Split('|'));
            Assert.EndsWith("|Custom", S(nameof(OlapStrings.DateFormats)));
            Assert.Equal("Invalid format", S(nameof(OlapStrings.InvalidFormat)));
            Assert.Equal("Sum: 5\r\n", string.Format(S(nameof(OlapStrings.Sum)), 5));
        }
    }
}

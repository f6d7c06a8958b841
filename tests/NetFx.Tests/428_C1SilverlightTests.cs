using System.Globalization;
using C1.Silverlight;
using Xunit;

namespace NetFx.Tests
{
    // C1.Silverlight: the character converter that reads a char property from XAML text.
    public class C1SilverlightTests
    {
        [Fact]
        public void CharConverterKeepsTheFirstCharacterAndWritesItBack()
        {
            var conv = new CharConverter();
            Assert.True(conv.CanConvertFrom(typeof(string)));
            var c = conv.ConvertFrom(null, CultureInfo.InvariantCulture, "xyz");
            Assert.Equal('x', c);
            Assert.Equal("x", conv.ConvertTo(null, CultureInfo.InvariantCulture, c, typeof(string)));
        }

        [Fact]
        public void CharConverterGivesNullForEmptyTextAndNonStringTargets()
        {
            var conv = new CharConverter();
            Assert.Null(conv.ConvertFrom(null, CultureInfo.InvariantCulture, ""));
            Assert.Null(conv.ConvertTo(null, CultureInfo.InvariantCulture, 'x', typeof(int)));
        }
    }
}

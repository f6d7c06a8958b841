using System;
using System.Windows.Forms;
using Microsoft.Office.Tools.Word;
using PXMLAddIn;
using Xunit;

namespace NetFx.Tests
{
    // The add-in as Word's runtime loads it (over the stand-in stubs/Word), and MyRTB's stripping of clipboard RTF
    // into the text a grid cell keeps. PXML itself drives the grid, which is not built.
    public class PXMLAddInTests
    {
        [Fact]
        public void AddInLoadsOnceAndBuildsItsRibbonsOnce()
        {
            var addIn = new ThisAddIn(new ApplicationFactory());
            var ribbons = addIn.Ribbons;
            Assert.NotNull(ribbons);
            Assert.Same(ribbons, addIn.Ribbons);
            // Globals keeps one add-in and one factory: a second load is refused
            Assert.Throws<NotSupportedException>(() => new ThisAddIn(new ApplicationFactory()));
        }

        [Fact]
        public void StripKeepsTextParagraphsAndEscapedBraces()
        {
            string rtf = "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl ;\\red255\\green0\\blue0;}\r\n"
                + "\\pard\\qc\\f0\\fs20 Cell \\{one\\}\\par\r\n\\b two\\b0\\par\r\n}";
            // the font and colour tables go, the line breaks go, the control words and the text stay
            Assert.Equal("\\rtf1\\ansi\\deff0\\pard\\qc\\f0\\fs20 Cell \\{one\\}\\par\\b two\\b0\\par",
                MyRTB.StaticStripRtfCommands(rtf));
        }

        [Fact]
        public void StripConvertsSymbolsAndLeavesEmptyInputEmpty()
        {
            Assert.Equal("\\pard a\\u160?b\\u160?c\\u8482?\u0005\\par",
                MyRTB.StaticStripRtfCommands("{\\pard a\\~b\\'a0c\\'99\\'05\\par}"));
            Assert.Equal("", MyRTB.StaticStripRtfCommands("{}"));
        }
    }
}

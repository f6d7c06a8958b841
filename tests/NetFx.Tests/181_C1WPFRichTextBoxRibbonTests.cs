using System.Globalization;
using RibbonStrings = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using Xunit;

namespace NetFx.Tests
{
    // The rich text box's ribbon on Mono: its tools are WPF controls over the WPF document model (PresentationFramework
    // and PresentationCore, which Mono lacks), so no tool is made here. What runs without them: the string table the
    // tools take their labels, descriptions and messages from.
    public class RichTextBoxRibbonTests
    {
        [Fact]
        public void ToolsReadTheirLabelsAndMessagesFromTheRibbonsStringTable()
        {
            RibbonStrings.Culture = CultureInfo.InvariantCulture;
            Assert.Equal("Bold", RibbonStrings.Font_Bold);
            Assert.Equal("Copy", RibbonStrings.Tools_Copy);
            Assert.Equal("Image can't be loaded by: x.png", string.Format(RibbonStrings.Insert_InsertImage_NotLoaded, "x.png"));
        }
    }
}

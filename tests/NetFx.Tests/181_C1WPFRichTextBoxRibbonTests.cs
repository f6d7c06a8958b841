using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using RibbonStrings = C1.WPF.RichTextBox.Ribbon.Resources.Resources;
using Xunit;

namespace NetFx.Tests
{
    // The rich text box's ribbon on Mono: its tools are WPF controls over the WPF document model (PresentationFramework
    // and PresentationCore, which Mono lacks), so no tool is made here, and Mono's resource manager can't read the
    // assembly (its ThemeInfo attribute is a PresentationFramework type). What runs without them: the string table the
    // tools take their labels, descriptions and messages from, read as the resource manager reads it.
    public class WpfRichTextBoxRibbonTests
    {
        [Fact]
        public void EveryStringTheToolsReadStandsInTheRibbonsStringTable()
        {
            var asm = typeof(RibbonStrings).Assembly;
            var table = new Hashtable();
            using (var reader = new ResourceReader(asm.GetManifestResourceStream("C1.WPF.RichTextBox.Ribbon.Resources.Resources.resources")))
                foreach (DictionaryEntry e in reader)
                    table[e.Key] = e.Value;

            var names = typeof(RibbonStrings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).ToList();
            Assert.Equal(226, names.Count);
            Assert.Empty(names.Where(n => !(table[n] is string)));
            Assert.Equal("Bold", table["Font_Bold"]);
            Assert.Equal("Image can't be loaded by: x.png", string.Format((string)table["Insert_InsertImage_NotLoaded"], "x.png"));
        }
    }
}

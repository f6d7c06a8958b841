using System.Collections.ObjectModel;
using System.Linq;
using C1.DataCollection;
using C1.WPF.Ribbon;
using Xunit;

namespace NetFx.Tests
{
    // The WPF ribbon on Mono: its controls need PresentationFramework, which Mono lacks, so no tool, strip or group is
    // made here. What runs without it: the tool strip's overflow list over the span of its items (the strip slices the
    // span at the number of tools its panel showed), and the group size definitions that resize a group's tools.
    public class WpfRibbonTests
    {
        [Fact]
        public void ToolsTheStripCanNotShowGoToTheOverflowItems()
        {
            var items = new ObservableCollection<object> { "cut", "copy", "paste", "bold" };
            // as C1ToolStrip.InitializeModel builds it: the span first holds every item from the end, so nothing overflows
            var span = new C1SpanDataCollection<object>(items);
            span.Slice(int.MaxValue);
            var overflow = new ToolStripOverflowItemsCollection(span);
            Assert.Empty(overflow);

            // the strip's arrange: its panel showed two tools
            span.Slice(2);
            Assert.Equal(new object[] { "paste", "bold" }, overflow.ToArray());

            // a tool added to the strip past the shown ones overflows too
            items.Add("italic");
            Assert.Equal(new object[] { "paste", "bold", "italic" }, overflow.ToArray());

            // the overflow list is not read-only: removing from it removes the tool from the strip
            overflow.RemoveAt(0);
            Assert.Equal(new object[] { "cut", "copy", "bold", "italic" }, items.ToArray());

            // a wider strip shows every tool again
            span.Slice(items.Count);
            Assert.Empty(overflow);
        }

        [Fact]
        public void SizeDefinitionsReportTheirOwnAndTheirToolSizesChangesUntilRemoved()
        {
            var definitions = new RibbonGroupSizeDefinitionCollection();
            var changes = 0;
            definitions.DefinitionsChanged += (s, e) => changes++;

            var full = new RibbonGroupSizeDefinition();
            var reduced = new RibbonGroupSizeDefinition();
            definitions.Add(full);
            definitions.Add(reduced);
            Assert.Equal(2, changes);

            // a change inside a definition's tool sizes is a change of the group's definitions
            reduced.ToolSizes.Add(new RibbonToolSizeDefinition { Size = RibbonToolSize.Small, IsLabelVisible = false });
            Assert.Equal(3, changes);

            definitions.Move(0, 1);
            Assert.Equal(4, changes);

            // a replaced, removed or cleared definition is no longer followed
            var other = new RibbonGroupSizeDefinition();
            definitions[0] = other;
            Assert.Equal(5, changes);
            reduced.ToolSizes.Clear();
            Assert.Equal(5, changes);

            definitions.Remove(full);
            full.ToolSizes.Add(new RibbonToolSizeDefinition());
            Assert.Equal(6, changes);

            definitions.Clear();
            other.ToolSizes.Add(new RibbonToolSizeDefinition());
            Assert.Equal(7, changes);
        }
    }
}

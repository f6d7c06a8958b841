using System.Linq;
using DorviRo;
using Xunit;

public class C1XamlChartTests
{
    // The sunburst's hierarchy items: a root index and a selection set on a node reach its whole subtree, while
    // deselecting a node leaves its children as they are.
    [Fact]
    public void RootIndexAndSelectionCascadeDownTheTree()
    {
        var leaf = new TreeItem { Name = "leaf", Value = 1 };
        var mid = new TreeItem { Name = "mid" };
        mid.Items.Add(leaf);
        var root = new TreeItem { Name = "root" };
        root.Items.Add(mid);

        root.RootIndex = 3;
        Assert.Equal(3, leaf.RootIndex);
        Assert.True(root.HasItems);
        Assert.False(leaf.HasItems);

        root.IsSelected = true;
        Assert.True(mid.IsSelected && leaf.IsSelected);
        root.IsSelected = false;
        Assert.True(mid.IsSelected);
    }
}

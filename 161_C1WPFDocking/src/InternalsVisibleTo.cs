using System.Runtime.CompilerServices;

// The tests reach the layout tree (C1DockNode.cs: Node, SeqNode, ParNode, LeafNode) that the dock panel lays its panes
// out by; it is internal.
[assembly: InternalsVisibleTo("NetFx.Tests")]

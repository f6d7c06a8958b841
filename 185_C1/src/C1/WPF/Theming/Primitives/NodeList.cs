// Written from its callers (Node.cs): the list of a node's neighbours.
using System.Collections.ObjectModel;

namespace C1.WPF.Theming.Primitives
{
	///<summary>A list of <see cref="Node{T}"/> elements.</summary>
	public class NodeList<T> : Collection<Node<T>>
	{
	}
}

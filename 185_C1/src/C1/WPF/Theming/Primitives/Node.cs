using System;
using System.Collections.Generic;

namespace C1.WPF.Theming.Primitives
{
	///<summary>Provides the base class for elements in a NodeList.</summary>
	public class Node<T>
	{
		#region members

		private T data;
		private NodeList<T> neighbors;

		#endregion

		#region constructors

		///<summary>Initializes a new instance of the Node&lt;T&gt; class.</summary>
		public Node()
		{
			// defer until requested.
		}

		///<summary>Initializes a new instance of the Node&lt;T&gt; class.</summary>
		///<param name="data">The initial data value for the Node element.</param>
		public Node(T data)
			: this(data, null)
		{
		}

		///<summary>Initializes a new instance of the Node&lt;T&gt; class.</summary>
		///<param name="data">The initial data value for the Node element.</param>
		///<param name="neighbors">The NodeList containing the other Nodes to which this Node connects.</param>
		public Node(T data, NodeList<T> neighbors)
		{
			// Neighbors may stay null here; GraphNode creates the list on first access.
			this.data = data;
			this.neighbors = neighbors;
		}

		#endregion

		#region object model

		///<summary>Gets the Node&lt;T&gt;'s value.</summary>
		///<returns>The Node&lt;T&gt;'s value.</returns>
		public T Value
		{
			get { return data; }
			set { data = value; }
		}

		///<summary>Gets the <see cref="C1.WPF.Theming.Primitives.NodeList&lt;T&gt;"/> containing the directed graph edges.</summary>
		///<returns>A <see cref="T:NodeList`1"/> that contains a list of neighboring neighbors objects</returns>
		///<setter>The directed graph edges.</setter>
		protected NodeList<T> Neighbors
		{
			get { return neighbors; }
			set { neighbors = value; }
		}
		#endregion
	}
	#region GraphNode 

	/// <summary>
	/// Graph node whose Neighbors are its outgoing edges.
	/// </summary>
	public class GraphNode<T> : Node<T>
	{
		public GraphNode()
		{
		}

		public GraphNode(T value)
			: base(value)
		{
		}

		public GraphNode(T value, NodeList<T> neighbors)
			: base(value, neighbors)
		{
		}

		new public NodeList<T> Neighbors
		{
			get
			{
				// Created lazily so that nodes without edges allocate no list.
				return base.Neighbors ?? (base.Neighbors = new NodeList<T>());
			}
		}


		List<int> costs;
		public List<int> Costs
		{
			get
			{
				// Created lazily; this class does not keep Costs in step with Neighbors.
				return costs ?? (costs = new List<int>());
			}
		}

		enum Color
		{
			White,
			Gray,
			Black
		}
		Color _color;

		// sort
		public void AddInOrder(Queue<GraphNode<T>> queue)
		{
			// Post-order walk: every neighbour is queued before this node, so dependencies come
			// ahead of dependents. Calling it on a node already queued throws.
			if (queue.Contains(this))
				throw new InvalidOperationException();

			foreach (GraphNode<T> i in Neighbors)
				if (!queue.Contains(i))
					i.AddInOrder(queue);

			if (!queue.Contains(this))
				queue.Enqueue(this);
		}

		/// <summary>
		/// Three-colour depth-first walk: reaching a Gray node means it is on the current path, so
		/// there is a cycle. Black nodes are skipped, and colours are never reset, so a second call
		/// returns at once.
		/// </summary>
		internal void Paint()
		{
			switch (_color)
			{
				case Color.Black:
				default:
					return;
				case Color.Gray:
					throw new Exception("Cycle detected");
				case Color.White:
					_color = Color.Gray;
					foreach (GraphNode<T> i in Neighbors)
						i.Paint();
					_color = Color.Black;
					break;
			}
		}

		/// <summary>
		/// True only after Paint has finished on this node and everything it reaches.
		/// </summary>
		public bool IsPainted
		{
			get
			{
				return _color == Color.Black;
			}
		}

	}
	#endregion
}

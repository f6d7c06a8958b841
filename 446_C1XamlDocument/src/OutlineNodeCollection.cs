namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents a collection of <see cref="OutlineNode"/> objects.
	/// </summary>
	public class OutlineNodeCollection : OwnedCollection<OutlineNode>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OutlineNodeCollection"/> class.
		/// </summary>
		public OutlineNodeCollection()
		{
		}

		/// <summary>
		/// Gets a <see cref="C1.Xaml.Document.BeldaTor"/> object.
		/// </summary>
		public BeldaTor Document
		{
			get
			{
				// The owner may be the document itself or another node, in which case the lookup
				// recurses up the tree.
				BeldaTor document = Owner as BeldaTor;
				if (document != null)
					return document;
				OutlineNode node = Owner as OutlineNode;
				if (node != null)
					return node.Document;
				return null;
			}
		}
	}
}

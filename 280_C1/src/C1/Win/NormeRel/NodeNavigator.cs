/*
 * Remembers where a node sits so that a C1TextPointer can later be put next to it, even after the
 * node has left the document. DuplicateNode records the node's chain of first or last descendants,
 * one sibling and the parent. FindTarget then picks the deepest recorded node still under the root
 * element, or falls back to a neighbour. MovePointer builds a pointer at that target on the side
 * that m_state names.
 */
namespace C1.Win.NormeRel
{
	using System.Collections.Generic;
	using System.Xml;
	using Presentation.Win.Xhtml;

	#region Duplicate DOM Node helper class
	/// <summary>
	/// Provide convenience methods for duplicating XmlNode elements.
	/// </summary>
	internal class NodeNavigator
	{
		public enum Direction
		{
			Following,
			Preceding,
			NoDirection
		};

		private XmlNode[] m_contents = null;
		private XmlNode m_rightSibling = null;
		private XmlNode m_parentNode = null;
		/// <summary>
		/// Preceding puts the pointer before the target (offset 0 in text, or right of the previous
		/// node); Following puts it after the target.
		/// </summary>
		private Direction m_state = Direction.NoDirection;

		public NodeNavigator( XmlNode node, bool inward )
		{
			DuplicateNode( node, inward );

			// FindTarget runs while m_state still holds NoDirection, so any fallback it takes here
			// uses the previous-node and last-child branches, whatever inward is.
			if ( FindTarget() != null )
			{
				m_state = inward ? Direction.Preceding : Direction.Following;
			}
			else
				m_state = Direction.NoDirection;
		}

		public NodeNavigator( XmlNode node, Direction state )
		{
			DuplicateNode( node, state == Direction.Preceding );
			m_state = state;
		}

		private void DuplicateNode( XmlNode node, bool inward )
		{
			if ( node == null )
				return;

			// Inward records the previous sibling and follows FirstChild links; otherwise it
			// records the next sibling and follows LastChild links. Entry 0 of m_contents is the
			// node itself.
			m_rightSibling = ( inward ) ? node.PreviousSibling : node.NextSibling;
			m_parentNode = node.ParentNode;

			List<XmlNode> nodeList = new List<XmlNode>();
			while ( node != null )
			{
				nodeList.Add( node );
				node = ( inward ) ? node.FirstChild : node.LastChild;
			}

			m_contents = nodeList.ToArray();
		}

		public bool HasTarget()
		{
			return FindTarget() != null;
		}

		public void MovePointer( C1TextPointer pointer, bool isFirst )
		{
			XmlNode node = FindTarget();
			if ( node == null )
			{
				return;
			}

			XmlNode left = null;
			XmlNode right = null;
			
			XmlNode parentNode = null;
			int pos = 0;

			if ( XhtmlDomHelpers.IsTextNode( node ) )
			{
				bool moveInward = ( m_state == Direction.Preceding );
				// A text target gets offset 0 when preceding and its length when following, e.g. 4
				// for "abcd". On the first move, adjacent text is merged, and an inward offset
				// grows by the count MergeAdjacentText returns.
				pos = moveInward ? 0 : node.Value.Length;
				if ( isFirst )
				{
					int offset = XhtmlDomHelpers.MergeAdjacentText( node, moveInward );
					if ( moveInward )
						pos += offset;
				}
				parentNode = node;
			}
			else switch ( m_state )
				{
					case Direction.Preceding:
						left = ( node.PreviousSibling != null ) ? node.PreviousSibling : node.ParentNode;
						right = node;
						parentNode = node.ParentNode;
						break;
					case Direction.Following:
						right = ( node.NextSibling != null ) ? node.NextSibling : node.ParentNode;
						left = node;
						parentNode = node.ParentNode;
						break;
				}

			// With NoDirection and an element target, neither case runs, so parentNode stays null
			// and the pointer is not moved.
			if ( parentNode != null )
			{
				pointer.MoveTo( 
					new C1TextPointer( pointer.Editor, parentNode, pos, left, right ) );
			}
		}

		#region Private members
		public XmlNode FindTarget()
		{
			XmlNode selected = null;
			if ( m_contents != null )
			{
				// Later entries are deeper descendants, so the loop keeps the deepest recorded
				// node that is still under the root element.
				foreach ( XmlNode node in m_contents )
					if ( XhtmlDomHelpers.IsUnderRootElement( node ) )
						selected = node;
			}

			if ( selected == null )
			{
				XmlNode node = null;
				if ( m_rightSibling != null )
				{
					if ( XhtmlDomHelpers.IsUnderRootElement( m_rightSibling ) )
						node = ( m_state == Direction.Preceding ) ? 
							XhtmlDomHelpers.GetNextNode( m_rightSibling, null, false ) :
							XhtmlDomHelpers.GetPreviousNode( m_rightSibling, null, false );
				}
				else if ( m_parentNode != null && XhtmlDomHelpers.IsUnderRootElement( m_parentNode ) )
				{
					node = ( m_state == Direction.Preceding ) ? 
						m_parentNode.FirstChild : m_parentNode.LastChild;
				}

				if ( XhtmlDomHelpers.IsUnderRootElement( node ) )
					selected = node;
			}

			return selected;
		}

		#endregion
	}
	#endregion
}

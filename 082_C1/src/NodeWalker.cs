/*
 * Finds the node a text pointer should enter when it steps into an XML node from one side, and
 * moves a C1TextPointer there. Init records the node's sibling and parent on that side, plus the
 * node and its chain of first children (backward) or last children (forward). CurrentNode picks
 * the deepest walkable node of that chain, or falls back to the sibling or the parent.
 * MoveTextPointer turns that node into a pointer position, with _posContainer deciding which end
 * is used.
 */
using System.Collections.Generic;
using System.Xml;
using C1.Win.NormeRel;

internal class NodeWalker
{
	/// <summary>
	/// The starting node followed by each successive first child (backward) or last child
	/// (forward), ordered from outermost to innermost.
	/// </summary>
	private XmlNode[] _cNodeChain;
	private XmlNode _xmlContainerPrev;
	private XmlNode _xmlParentForNoChild;
	private Direction _posContainer = Direction.None;

        public NodeWalker(XmlNode x, bool fBackward)
        {
            Init(x, fBackward);
            // _posContainer is still None at this point, so any fallback in CurrentNode takes the
            // last-node branch. None is kept when no walkable node is found.
            if (CurrentNode != null)
                _posContainer = fBackward ? Direction.Backward : Direction.Forward;
            else
                _posContainer = Direction.None;
        }

        public NodeWalker(XmlNode x, Direction posContainer)
        {
            Init(x, posContainer == Direction.Backward);
            _posContainer = posContainer;
        }

        /// <summary>
        /// Whether current pointers position contains valid container node for walking.
        /// </summary>
        public bool HasNode()
        {
            return CurrentNode != null;
        }

		/// <summary>
		/// Приведение указателя к соответствию со структурой до перемещения в выбранный начальный контейнер.        
		/// </summary>
		/// <param name="c">Указатель</param>
		/// <param name="fAttachToEnd">По конец предыдущего текстового контейнера</param>
		public void MoveTextPointer(C1TextPointer c, bool fAttachToEnd)
		{
			XmlNode candidate = CurrentNode;
			if (candidate == null)
				return;
			XmlNode previous = null;
			XmlNode next = null;
			XmlNode container = null;
			int index = 0;
			if (DomHelper.IsTextContainer(candidate))
			{
				bool fCurrent = _posContainer == Direction.Backward;
				// Backward enters at the start of the text and forward at its end: for the text
				// "abc" walking forward, the index is 3.
				index = fCurrent ? 0 : candidate.Value.Length;
				if (fAttachToEnd)
				{
					// Only the backward case adds the length of the opened nodes to the offset;
					// forward keeps the text length.
					int openedLength = DomHelper.CalcLengthOfOpenedNodes(candidate, fCurrent);
					if (fCurrent)
						index += openedLength;
				}
				container = candidate;
			}
			else
			{
				// A non-text node gets a position between its siblings inside its parent, at index
				// 0. With None, no branch runs, container stays null and the pointer is not moved.
				switch (_posContainer)
				{
					case Direction.Backward:
						if (candidate.PreviousSibling != null)
							previous = candidate.PreviousSibling;
						else
							previous = candidate.ParentNode;
						next = candidate;
						container = candidate.ParentNode;
						break;
					case Direction.Forward:
						if (candidate.NextSibling != null)
							next = candidate.NextSibling;
						else
							next = candidate.ParentNode;
						previous = candidate;
						container = candidate.ParentNode;
						break;
				}
			}
			if (container != null)
			{
				C1TextPointer pointer = new C1TextPointer(c.Editor, container, index, previous, next);
				c.MoveTo(pointer);
			}
		}

		public XmlNode CurrentNode
		{
			get
			{
				XmlNode result = null;
				if (_cNodeChain != null)
				{
					// There is no break, so the last walkable node in the chain wins, choosing the
					// deepest walkable descendant over its ancestors.
					foreach (XmlNode node in _cNodeChain)
					{
						if (DomHelper.IsWalkableNode(node))
							result = node;
					}
				}
				if (result == null)
				{
					XmlNode fallback = null;
					if (_xmlContainerPrev != null)
					{
						if (DomHelper.IsWalkableNode(_xmlContainerPrev))
							fallback = _posContainer == Direction.Backward
								? DomHelper.GetFirstNode(_xmlContainerPrev, null, false)
								: DomHelper.GetLastNode(_xmlContainerPrev, null, false);
					}
					else if (_xmlParentForNoChild != null && DomHelper.IsWalkableNode(_xmlParentForNoChild))
					{
						fallback = _posContainer == Direction.Backward
							? _xmlParentForNoChild.FirstChild
							: _xmlParentForNoChild.LastChild;
					}
					// The fallback is checked again, so a first or last node that is not walkable
					// yields null.
					if (DomHelper.IsWalkableNode(fallback))
						result = fallback;
				}
				return result;
			}
		}

		#region Private
		private void Init(XmlNode x, bool fBackward)
		{
			// A null start leaves every field null, so CurrentNode returns null and HasNode is
			// false.
			if (x == null)
				return;
			_xmlContainerPrev = fBackward ? x.PreviousSibling : x.NextSibling;
			_xmlParentForNoChild = x.ParentNode;
			List<XmlNode> list = new List<XmlNode>();
			while (x != null)
			{
				list.Add(x);
				x = fBackward ? x.FirstChild : x.LastChild;
			}
			_cNodeChain = list.ToArray();
		}
		#endregion

	public enum Direction
	{
		Forward = 0,
		Backward = 1,
		None = 2,
	}
}

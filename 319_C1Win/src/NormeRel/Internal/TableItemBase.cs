using System;
using System.Linq;
using System.Xml;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Base class for <see cref="TableCell"/>, <see cref="TableRow"/>, <see cref="TableColumn"/> and <see cref="Table"/> classes.
	/// </summary>
	internal abstract class TableItemBase
	{
		/// <summary>
		/// Contains Xml node this table is bound to.
		/// </summary>
		protected XmlNode _node;

		/// <summary>
		/// Creates new node of the same type as this one has and initializes it. 
		/// Used by methods of <see cref="TableItemBase"/> to decribe genrealized behaviour.
		/// </summary>
		protected abstract TableItemBase CreateNew();

		/// <summary>
		/// Creates new <see cref="TableItemBase"/> instance bound to the given node.
		/// </summary>
		/// <param name="node">Node to bind.</param>
		public TableItemBase(XmlNode node)
		{
			_node = node;
		}

		/// <summary>
		/// Determines whether this object is bound to the given node.
		/// </summary>
		/// <param name="node">Node to check</param>
		/// <returns>True if this object is bound to the node.</returns>
		public bool IsNodeView(XmlNode node)
		{
			return _node == node;
		}
		
		/// <summary>
		/// Gets or sets horizontal alignment for the element.
		/// </summary>
		public HorizontalAlignment HAlignment
		{
			get
			{
				XmlAttribute align = _node == null ? null : _node.Attributes["align"];
				// A missing attribute is passed on as an empty string, so the result is whatever
				// StringToHAlign returns for empty input.
				return XHTMLItemBase.StringToHAlign(align == null ? string.Empty : align.Value);
			}
			set
			{
				if (_node != null)
				{
					// Default is written as an empty value, and any other value as its lower-case
					// enum name, such as "center".
					XmlNodeHelper.SetAttribute(_node, "align", value == HorizontalAlignment.Default ? string.Empty : value.ToString().ToLowerInvariant());
				}
			}
		}

		/// <summary>
		/// Gets or sets vertical alignment for the element.
		/// </summary>
		public VerticalAlignment VAlignment
		{
			get
			{
				XmlAttribute align = _node == null ? null : _node.Attributes["valign"];
				return XHTMLItemBase.StringToVAlign(align == null ? string.Empty : align.Value);
			}
			set
			{
				if (_node != null)
				{
					XmlNodeHelper.SetAttribute(_node, "valign", value == VerticalAlignment.Default ? string.Empty : value.ToString().ToLowerInvariant());
				}
			}
		}

		/// <summary>
		/// Deletes current node from the Xml tree.
		/// </summary>
		public void RemoveFromXml()
		{
			// A node that is already detached is left as it is.
			if (_node.ParentNode != null)
			{
				_node.ParentNode.RemoveChild(_node);
			}
		}

		/// <summary>
		/// Creates new TableItemBase object of the same type and inserts it into Xml tree either before or after current one.
		/// </summary>
		/// <param name="before">Determines whether new item should be inserted before.</param>
		public TableItemBase CreateInXml(bool before)
		{
			// The new item is made by the subclass and placed as a sibling of this node; this node
			// must have a parent.
			TableItemBase item = CreateNew();
			
			if (before)
			{
				_node.ParentNode.InsertBefore(item._node, _node);
			}
			else
			{
				_node.ParentNode.InsertAfter(item._node, _node);
			}

			return item;
		}

		/// <summary>
		/// Applyes given closs to the node.
		/// </summary>
		/// <param name="styleClassName">Class id to apply.</param>
		public void ApplyStyle(string styleClassName)
		{
			// Returns without doing anything when the class is already set to the same name, so
			// applying a class twice is harmless.
			if (_node == null || !CanApply(styleClassName))
			{
				return;
			}

			XmlAttribute clAtt = _node.Attributes["class"];
			if (clAtt == null)
			{
				clAtt = _node.OwnerDocument.CreateAttribute("class");
				_node.Attributes.Append(clAtt);
			}

			// Replaces the whole class attribute and does not add to an existing class list.
			clAtt.Value = styleClassName;
		}

		/// <summary>
		/// Determines whether given class id could be applied.
		/// </summary>
		/// <param name="styleClassName">Class id to check.</param>
		/// <returns>True if class could be applied.</returns>
		public bool CanApply(string styleClassName)
		{
			if (_node == null)
			{
				return false;
			}

			XmlAttribute clAtt = _node.Attributes["class"];
			// Compares the whole attribute value with ordinal, case-sensitive matching; "a b" is
			// not treated as containing "a".
			return clAtt == null || !string.Equals(clAtt.Value, styleClassName, StringComparison.Ordinal);
		}

		/// <summary>
		/// Clears all format for element.
		/// </summary>
		public void ClearFormat()
		{
			if (_node != null)
			{
				// Removes only the class attribute; align and valign are kept.
				_node.Attributes.RemoveNamedItem("class");
			}
		}

		/// <summary>
		/// Tries to set selection to cover this item.
		/// </summary>
		/// <param name="range">Range to set selection; should be bound to the editor 
		/// text contains this node.</param>
		public void Select(Range range)
		{
			if (_node != null)
			{
				range.MoveToNode(_node);
				range.Select();
			}
		}

		/// <summary>
		/// Helper method for inheritors creates new element and binds it to the editor.
		/// </summary>
		/// <param name="tag">Tag of new element.</param>
		/// <returns>New element.</returns>
		protected XmlNode CreateElement(string tag)
		{
			// Uses this node's namespace, so new elements stay in the same XHTML namespace as the
			// table.
			return _node.OwnerDocument.CreateElement(tag, _node.NamespaceURI);
		}
	}
}

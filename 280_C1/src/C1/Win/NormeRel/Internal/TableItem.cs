/*
 * Wraps one XML element of an XHTML table and reads or writes its align, valign and class
 * attributes. Most members do nothing when the wrapped element is null. Subclasses supply Clone,
 * which InsertCopy places next to the original as a sibling, and CreateElement builds new elements
 * in the wrapped element's document and namespace.
 */
using System;
using System.Xml;
using C1.Win.NormeRel.UICustomization;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal abstract class TableItem
	{
		protected XmlNode element;

		protected abstract TableItem Clone();

		public TableItem(XmlNode node) { element = node; }

		public bool IsElement(XmlNode node) { return element == node; }

		public HorizontalAlignment HorizontalAlign
		{
			get
			{
				XmlAttribute attri = element == null ? null : element.Attributes["align"];
				// A missing attribute is passed on as an empty string, so the conversion decides
				// what an absent align means.
				return UICustomization.XHTMLItemBase.StringToHAlign(attri == null ? String.Empty : attri.Value);
			}
			set
			{
				if (element != null)
				{
					// Default is written as an empty string. Any other value is written as its
					// lowercased enum name, so a member named Left is written as left.
					XhtmlDomHelpers.SetAttributeValue(element, "align", value == HorizontalAlignment.Default ? String.Empty : value.ToString().ToLowerInvariant());
				}
			}
		}

		public VerticalAlignment VerticalAlign
		{
			get
			{
				XmlAttribute attri = element == null ? null : element.Attributes["valign"];
				return UICustomization.XHTMLItemBase.StringToVAlign(attri == null ? String.Empty : attri.Value);
			}
			set
			{
				if (element != null)
				{
					XhtmlDomHelpers.SetAttributeValue(element, "valign", value == VerticalAlignment.Default ? String.Empty : value.ToString().ToLowerInvariant());
				}
			}
		}

		public void Remove()
		{
			if (element.ParentNode != null)
			{
				element.ParentNode.RemoveChild(element);
			}
		}

		/// <summary>
		/// The clone goes into the same parent, right before or after this element. The element
		/// must have a parent, because ParentNode is used without a check.
		/// </summary>
		public TableItem InsertCopy(bool before)
		{
			TableItem addNode = this.Clone();
			if (before)
			{
				element.ParentNode.InsertBefore(addNode.element, element);
			}
			else
			{
				element.ParentNode.InsertAfter(addNode.element, element);
			}

			return addNode;
		}
		public void SetClass(string className)
		{
			// HasClass is true when the class attribute is missing or holds a different value. The
			// attribute is therefore created or overwritten only when the value would change.
			if (element != null && HasClass(className))
			{
				XmlAttribute attri = element.Attributes["class"];
				if (attri == null)
				{
					attri = element.OwnerDocument.CreateAttribute("class");
					element.Attributes.Append(attri);
				}
				attri.Value = className;
			}
		}
		public bool HasClass(string className)
		{
			if (element != null)
			{
				XmlAttribute attri = element.Attributes["class"];
				return (attri == null) || !string.Equals(attri.Value, className, StringComparison.Ordinal);
			}
			return false;
		}

		public void ClearClass()
		{
			if (element != null) element.Attributes.RemoveNamedItem("class");
		}

		public void ApplyTo(TextRangeStyler styler)
		{
			if (element != null)
			{
				styler.SelectNode(element);
				styler.SelectInEditor();
			}
		}

		protected XmlNode CreateElement(string name)
		{
			return element.OwnerDocument.CreateElement(name, element.NamespaceURI);
		}
	}
}

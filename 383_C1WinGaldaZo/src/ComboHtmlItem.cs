/*
 * Represents one combo box item as an HTML element tree and reports clicks on it to the combo box.
 * Text and Image are not stored but recomputed from the child elements on every read.
 */
using System;
using System.Collections;
using C1.Framework;
using C1.Framework.Html;

namespace C1.Win.GaldaZo
{
	internal class ComboHtmlItem : HtmlElement
	{
		/// <summary>
		/// The index identifies the item when a click is reported. Setting HitTestable lets the
		/// element receive clicks.
		/// </summary>
		public ComboHtmlItem(Style s, IComboItemsFactoryData comboBox, int index, IDictionary imageDictionary, bool rtl) :
			base(s, rtl)
		{
			_comboBox = comboBox;
			Index = index;
			ImageDictionary = imageDictionary;
			HitTestable = true;
		}

		/// <summary>
		/// Mouse enter and leave are overridden to do nothing.
		/// </summary>
		public override void OnMouseEnter(EventArgs e)
		{
		}

		public override void OnMouseLeave(EventArgs e)
		{
		}

		public override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Base click handling runs first, then the combo box receives the index with the text
			// and image read at that moment.
			_comboBox.ItemClicked(Index, Text, Image);
		}

		/// <summary>
		/// Replaces every text element whose text is exactly "{0}" with a new one that keeps its
		/// style and shows bi as a string, searching nested children as well. A null bi gives an
		/// empty string.
		/// </summary>
		internal void UpdateRtlText(object bi, ElementList list = null)
		{
			if (list == null)
			{
				list = Children;
			}

			for (int i = 0; i < list.Count; i++)
			{
				Element el = list[i];
				TextElement text = el as TextElement;
				if (text != null && text.Text == "{0}")
				{
					list[i] = new TextElement(el.Style, Convert.ToString(bi));
				}
				else if (el.HasChildren)
				{
					UpdateRtlText(bi, el.Children);
				}
			}
		}

		private System.Drawing.Image GetElementImage(Element el)
		{
			// Depth-first search: an image directly under an element is found before any image
			// deeper inside an earlier sibling's subtree.
			if (el.Children != null)
			{
				foreach (Element child in el.Children)
				{
					var ie = child as ImageElement;
					if (ie != null)
					{
						return ie.Image;
					}

					var image = GetElementImage(child);
					if (image != null)
					{
						return image;
					}
				}
			}

			return null;
		}

		private string GetElementText(Element el)
		{
			var sb = new System.Text.StringBuilder();
			if (el.Children != null)
			{
				foreach (Element child in el.Children)
				{
					// Hidden elements are skipped together with all of their children.
					if (child.IsVisible)
					{
						var te = child as TextElement;
						if (te != null)
						{
							// Text is kept when it has no style, or when its style's font is
							// neither Wingdings nor Webdings. Text whose style has no font is
							// dropped.
							if (child.Style == null ||
								(child.Style != null && child.Style.Font != null && child.Style.Font.Name != "Wingdings" && child.Style.Font.Name != "Webdings"))
							{
								string text = te.Text;
								sb.Append(text);
							}
						}
						else
						{
							sb.Append(GetElementText(child));
						}
					}
				}
			}
			return sb.ToString();
		}

		public string Text
		{
			get { return GetElementText(this); }
		}

		public System.Drawing.Image Image
		{
			get { return GetElementImage(this); }
		}

		public int Index
		{
			get;
			private set;
		}

		private readonly IComboItemsFactoryData _comboBox;
	}
}

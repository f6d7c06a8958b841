/*
 * An HTML element for one drop-down item that reports clicks back to its C1ComboBox with the
 * item's position, text and first image. Text and Image are recomputed on every read by walking
 * the element tree depth first. On mouse enter, the hot flag is cleared on every sibling before
 * base handling runs.
 */
using System;
using System.Drawing;
using System.Collections;
using C1.Framework;
using C1.Framework.Html;
using System.Text;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Html element that defines ComboBox item.
    /// </summary>
    internal class ComboHtmlItem : C1.Framework.Html.HtmlElement
    {
        C1ComboBox pcb;
        /// <summary>
        /// Item position handed to ItemClicked when the element is clicked.
        /// </summary>
        int index;

        public ComboHtmlItem(Style s, C1ComboBox comboBox, int index, IDictionary imageDictionary, bool rtl) : 
            base(s, rtl)
        {
            this.pcb = comboBox;
            this.index = index;
            this.ImageDictionary = imageDictionary;
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            this.pcb.ItemClicked(this.index, this.Text, this.Image);
        }
		public override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
            this.SetFlags(ElementFlags.Selected, true);
		}
		public override void OnMouseEnter(EventArgs e)
		{
            // Parent must be set, and its Children must cast to ArrayList; otherwise this line
            // throws.
            foreach (Element element in (ArrayList)base.Parent.Children)
            {
                if (element != this)
                {
                    element.IsHot = false;
                }
            }
			base.OnMouseEnter(e);
		}
        /// <summary>
        /// Empty override: base mouse-leave handling does not run, and this method leaves the hot
        /// flag unchanged.
        /// </summary>
        public override void OnMouseLeave(EventArgs e)
        {

        }

        // private
        private Image GetItemImage(Element item)
        {
            if (item.Children != null)
			{
				foreach (Element element in (ArrayList)item.Children)
				{
					// Depth first, so the first ImageElement at any nesting level wins; the result
					// is null when there is none.
					if (element is ImageElement)
					{
						return ((ImageElement)element).Image;
					}
					else
					{
						Image image = this.GetItemImage(element);
						if (image != null)
						{
							return image;
						}
					}
				}
			}
            return null;
        }

        private string GetItemText(Element item)
        {
            StringBuilder result = new StringBuilder();
            if (item.Children != null)
            {
                foreach (Element element in (ArrayList)item.Children)
                {
                    if (element is TextElement)
                    {
                        // Text in Wingdings or Webdings is skipped, as is text whose style exists
                        // but has no font; text with no style is kept. Nested elements add their
                        // text in document order.
                        if (element.Style == null || (element.Style != null && element.Style.Font != null &&
                            element.Style.Font.Name != "Wingdings" && element.Style.Font.Name != "Webdings"))
                        {
                            string text = ((TextElement)element).Text;
                            result.Append(text);
                        }
                    }
                    else
                    {
                        result.Append(this.GetItemText(element));
                    }
                }
            }
            return result.ToString();
        }

        // public
        public string Text
        {
            get
            {
                return this.GetItemText(this);
            }
        }

        public Image Image
        {
            get
            {
                return this.GetItemImage(this);
            }
        }

        internal void UpdateRtlText(object bi, ElementList list = null)
        {
            // Called without a list, the walk starts from this element's own children.
            if (list == null)
            {
                list = this.Children;
            }
            for (int i = 0; i < list.Count; i++)
            {
                Element element = list[i];
                // Only a TextElement whose whole text is exactly "{0}" is replaced, with a new
                // element that keeps its style and holds Convert.ToString(bi), so a null bi gives
                // an empty string. Other elements with children are searched recursively.
                if (element is TextElement && ((TextElement)element).Text == "{0}")
                {
                    list[i] = new TextElement(element.Style, Convert.ToString(bi));
                }
                else if (element.HasChildren)
                {
                    this.UpdateRtlText(bi, element.Children);
                }
            }
        }
	}
}

/*
 * Represents one row of a combo box drop-down as a tree of HTML elements. The row can be
 * hit-tested, keeps its row index, and reports clicks back to the owning host. Text and Image are
 * not stored: each read walks the child elements, so both reflect the current tree, including any
 * placeholder already replaced by ReplaceTextPlaceholder. Rendering draws the base element and
 * then, for an enabled row that is hot or pressed, a highlight selector, unless the host style's
 * SelectionView is None.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Text;
using System.ComponentModel.Design;
using C1.Framework;
using C1.Framework.Html;
using C1.Win.GaldaZo;
using System.Windows.Automation.Provider;
using System.Collections.Generic;
using Style = C1.Framework.Style;


#region	internal class ComboItemElement : HtmlElement


internal class ComboItemElement : HtmlElement
{
	#region Fields
	private readonly IComboBoxHost _items;
	private readonly int _index;
    private ComboListItemProvider _AccessibleObject;
	#endregion

	#region Constructors and Destructors

	public ComboItemElement(Style style, IComboBoxHost items, int rowIndex, IDictionary imageDictionary, bool fill)
		: base(style, fill)
	{
		_items = items;
		_index = rowIndex;
		ImageDictionary = imageDictionary;
		HitTestable = true;
	}

	#endregion

	#region Overrides

	/// <summary>
	/// Raises the <see cref="Element.MouseEnter"/> event.
	/// </summary>
	/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
	public override void OnMouseEnter(EventArgs e)
	{
	}

	/// <summary>
	/// Raises the <see cref="Element.MouseLeave"/> event.
	/// </summary>
	/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
	public override void OnMouseLeave(EventArgs e)
	{
	}

	/// <summary>
	/// Raises the <see cref="Element.MouseDown"/> event.
	/// </summary>
	/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
	public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseDown(e);
		// Repaints after the base handler so the pressed state, which RenderSelectedPart draws,
		// shows at once.
		Invalidate();
	}

	/// <summary>
	/// Raises the <see cref="Element.Click"/> event.
	/// </summary>
	/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
	public override void OnClick(EventArgs e)
	{
		base.OnClick(e);
        // Reports the row index together with the text and first image found in the subtree, both
        // recomputed on this call.
        _items.ItemClicked(this.ItemIndex, Text, Image);
	}

	/// <summary>
	/// Renders the element.
	/// </summary>
	/// <param name="graphics">The <see cref="Graphics"/> to be rendered with.</param>
	/// <param name="bounds">The rectangle area to render the element in.</param>
	public override void Render(Graphics graphics, Rectangle bounds)
	{
		base.Render(graphics, bounds);
		RenderSelectedPart(graphics, bounds);
	}

	private void RenderSelectedPart(Graphics graphics, Rectangle bounds)
	{
        if(_items.Style.SelectionView == SelectionView.None)
        {
            return;
        }
		if(IsEnabled)
		{
			// Hot and pressed rows get the selector. Its brush is the render style's border brush,
			// and RightToLeft and IsPressed are passed on to the drawing helper.
			if(IsHot || IsPressed)
			{
				Style renderStyle = GetRenderStyle();
                DrawUtil.DrawHighlightSelector(bounds, graphics, renderStyle.BorderBrush, RightToLeft, IsPressed);
			}
		}
	}
	#endregion

	#region Methods
	internal void ReplaceTextPlaceholder(object value, ElementList children = null)
	{
		if(children == null)
		{
			children = Children;
		}
		for(int i = 0; i < children.Count; i++)
		{
			Element element = children[i];
			TextElement indicatorElement = element as TextElement;
			// Only a TextElement whose text is exactly "{0}" is replaced. A new element with the
			// same style takes its place, and Convert.ToString turns a null value into an empty
			// string. A replaced element is not searched further; any other element with children
			// is searched recursively.
			if((indicatorElement != null)&&(indicatorElement.Text == "{0}"))
			{ 
				children[i] = new TextElement(element.Style, Convert.ToString(value));
			}
			else if(element.HasChildren)
			{
				ReplaceTextPlaceholder(value, element.Children);
			}
		}
	}

	/// <summary>
	/// Depth-first search of the descendants, not the element itself, that returns the image of the
	/// first ImageElement in child order, or null if there is none.
	/// </summary>
	private Image GetImage(Element element)
	{ 
		if(element.Children != null)
		{
			foreach(Element child in element.Children)
			{
				ImageElement imageElement = child as ImageElement;
				if(imageElement != null)
				{
					return imageElement.Image;
				}
				Image image = GetImage(child);
				if(image != null)
				{
					return image;
				}
			}
		}
		return null;
	}

	private string GetText(Element element)
	{
		StringBuilder builder = new StringBuilder();
		if((element.Children != null))
		{
			foreach(Element child in element.Children)
			{
				// Invisible children are skipped together with their whole subtree.
				if(child.IsVisible)
				{
					TextElement textElement = child as TextElement;
					if(textElement != null)
					{
						// Text in Wingdings or Webdings is left out, as is text whose style exists
						// but has no font; text with no style at all is kept.
						if((child.Style == null) || ((child.Style != null) && (child.Style.Font != null) && (child.Style.Font.Name != "Wingdings") && (child.Style.Font.Name != "Webdings")))
						{
							string text = textElement.Text;
							builder.Append(text);
						}
					}
					else
					{
						builder.Append(GetText(child));
					}
				}
			}
		}
		return builder.ToString();
	}
	#endregion

	#region Properties

	public string Text
	{
		get
		{
			return GetText(this);
		}
	}

	public Image Image
	{
		get
		{
			return GetImage(this);
		}
	}

	public int ItemIndex
	{
		get
		{
			return _index;
		}
	}
	#endregion

    #region Accessibility
    internal ComboListItemProvider AccessibleProvider
    {
        get
        {
            if(this._AccessibleObject == null)
            {
                // Created once and cached; the cast requires the host to be a C1ComboBox.
                this._AccessibleObject = new ComboListItemProvider(this, (C1ComboBox)this._items, this.ItemIndex);
            }
            // HookEvents runs on every read, not only when the provider is first created.
            _AccessibleObject.HookEvents();
            return _AccessibleObject;
        }
    }

    public IRawElementProviderSimple AutomationProvider
    {
        get
        {
            return AccessibleProvider;
        }
    }
    #endregion
}
#endregion

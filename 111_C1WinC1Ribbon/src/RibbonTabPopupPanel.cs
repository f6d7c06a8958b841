/*
 * Holds child elements and styles them: children are reported only for kind zero, StyledItem and
 * StyleableItem children are themed, and the host style is a cloned style given a colour back
 * image and the host view's font.
 */
using C1.Win.Localization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Ribbon;
namespace C1.Win.C1Ribbon
{
	internal class RibbonTabPopupPanel : RibbonElementBase
	{
		internal RibbonTabPopupPanel(global::RibbonHost host)
			:base(host)
		{
		}
		internal override C1.Framework.ElementList GetChildren(ElementKind kind)
		{
			// Any other kind yields null, not an empty list.
			if (kind != 0)
			{
				return null;
			}
			return Children;
		}
		internal override void ApplyTheme(global::StyleContext context)
		{
			base.Style = context.a(XRibbonStyles.TabPopup);
			C1.Framework.ElementList children = Children;
			if (children != null)
			{
				for (int i = 0; i < children.Count; i++)
				{
					// A StyledItem is themed and skips the StyleableItem check; other child types
					// stay unthemed.
					StyledItem item = children[i] as StyledItem;
					if (item != null)
					{
						((StyledElement)item).ApplyTheme(context);
						continue;
					}
					StyleableItem styleable = children[i] as StyleableItem;
					if (styleable != null)
					{
						styleable.ApplyTheme(context);
					}
				}
			}
		}
		internal override void ApplyHostStyle(StyleContext context)
		{
			// The clone keeps the BackImage and Font changes below off the object the context
			// returned.
			C1.Framework.Style style = context.a(RibbonStyleKeys.aq).Clone();
			RibbonElement tab = q().ev();
			RibbonTabColor color = ((RibbonTab)tab).Color;
			// If the tab has no colour, a parent RibbonContextualTabGroup supplies one; if still
			// None, no back image is set.
			if (color == RibbonTabColor.None)
			{
				RibbonContextualTabGroup group = tab.e() as RibbonContextualTabGroup;
				if (group != null)
				{
					color = group.XTabGroup.k();
				}
			}
			if (color != RibbonTabColor.None)
			{
				ThemeImages images = ThemeImages.a(context.af());
				style.BackImage = images.d(color);
			}
			C1.Framework.XView view = base.HostControl as C1.Framework.XView;
			if (view != null)
			{
				style.Font = view.Font;
			}
			base.Style = style;
			base.ApplyHostStyle(context);
		}
	}
}

/*
 * Implements a ribbon toolbar element that is hidden when constructed, cannot collapse, accepts no
 * dropped items and reports itself to accessibility as a toolbar. Its placement is held in Bottom,
 * and SetExpanded changes it, closing and reopening the owner panel's ribbon around the switch
 * before asking the RibbonQat to refresh. Styling runs on two paths. ApplyRibbonStyle takes its
 * sizes from the ribbon style's constant set. ApplyVisualStyle either calls ApplyQatThemeStyle
 * when Bottom is false or builds a padded bottom style. The non-bottom branches of both paths also
 * size and style the owner panel's QatLeftIndent and QatRightIndent edge panels.
 */
namespace C1.Win.C1Ribbon
{
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Framework;

	internal class QuickAccessToolbar : RibbonItemElement
	{
		internal QuickAccessToolbar(RibbonElement ownerPanel)
			: base(ownerPanel)
		{
			this.Visible = false;
		}

		internal override bool CanCollapse()
		{
			return false;
		}

		protected override AccessibleRole GetAccessibleRole()
		{
			return AccessibleRole.ToolBar;
		}

		protected override string GetName()
		{
			return "Quick Access Toolbar";
		}

		protected override ArrayList CollectChildren()
		{
			// A new list is built on each call, so callers can change it without touching
			// Children.
			ArrayList list = new ArrayList();
			StyleFactory.CollectExportItems(list, Children);
			return list;
		}

		internal void SetExpanded(bool set)
		{
			// When set already equals Bottom nothing happens, so repeated calls do not close and
			// reopen the ribbon.
			if (this.Bottom != set)
			{
				// With bottom images in use only the flag changes, and both the close/reopen
				// sequence and RefreshOwner are skipped.
				if (this.Ribbon.UsingBottomImages())
				{
					Bottom = set;
					return;
				}
				// close ribbon
				ExRibbonPanel panel = this.OwnerPanel;
				// The ribbon is closed before Bottom changes, so the position switch happens while
				// it is closed; it is reopened below only if it was open before.
				bool wasOpen = panel.IsRibbonOpen;
				panel.CloseRibbon();

				// change value and update
				Bottom = set;

				// restore ribbon now
				if (wasOpen)
				{
					panel.OpenRibbon(false, false);
				}

				// Runs after Bottom has changed and the ribbon has been restored, so the refresh
				// sees the new placement.
				RefreshOwner();
			}
		}

		internal override bool AcceptsItem(RibbonItemElement item)
		{
			return false;
		}
		
		public override Element HitTest(Point point)
		{
			// Outside visual design mode the base hit test decides. In design mode the toolbar
			// never returns itself, only whatever a RibbonItemElement child's HitTest returns.
			if (!this.VisualDesignMode)
				return base.HitTest(point);

			if (!Visible)
				return null;

			// The point is made relative to Bounds before the children are tested. For example,
			// (50,10) with Bounds at (40,5) becomes (10,5).
			point.Offset(-Bounds.X, -Bounds.Y);
			// otherwise run through the Children and see if anything was hit
			for (int i = ((ArrayList)Children).Count - 1; i >= 0; i--)
			{
				Element elem = (Element)Children[i];
				if (elem is RibbonItemElement)
				{
					Element he = elem.HitTest(point);
					if (he != null)
						return he;
				}
			}
			return null;
		}

		internal override void ApplyRibbonStyle(RibbonHost host)
		{
			RibbonStyle ribbonStyle = host.GetRibbonStyle();
			ExRibbonPanel ngraphPanel = this.OwnerPanel;

			// save off height for parent function
			ConstSet constSet = ribbonStyle.ConstSet;
			// Height is set before the placement branch, so both placements share the
			// QatItemHeight constant.
			Height = constSet[StyleConst.QatItemHeight];

			if (!Bottom)
			{
				// set style
				Style = host.GetStyle(XQatStyles.QatOuter);

				// set up indent space panel
				Style bgStyle = host.GetStyle(XQatStyles.QatLeftRightCell);
				Size size = new Size(constSet[StyleConst.QatIndent], -1);
				RowPanel qatIndenter = ngraphPanel.QatRightIndent;
				qatIndenter.Size = size;
				qatIndenter.Style = bgStyle;

				// set up end item; size and style
				qatIndenter = ngraphPanel.QatLeftIndent;
				if (ngraphPanel.MenuStripVisible)
				{
					// With the menu strip visible, the left indent gets half the indent width. For
					// example, a QatIndent of 8 gives the right indent 8 and the left indent 4.
					size.Width /= 2;
				}

				// The left indent is hidden only when neither the menu strip nor QatLeft is
				// visible, and its size and style are left unchanged in that case.
				if (!ngraphPanel.MenuStripVisible && !ngraphPanel.QatLeft.Visible)
				{
					qatIndenter.Visible = false;
				}
				else
				{
					qatIndenter.Size = size;
					qatIndenter.Visible = true;
					qatIndenter.Style = bgStyle;
				}
			}
			else
			{
				// set style
				Style = host.GetStyle(XQatStyles.BottomQat);
			}
			base.ApplyRibbonStyle(host);
		}

		/// <summary>
		/// setup size, padding and style for painting
		/// </summary>
		internal override void ApplyVisualStyle(StyleContext context)
		{
			if (!Bottom)
				ApplyQatThemeStyle(context);
			else
			{	// we have Bottom QAT
				Style = context.GetStyle(CommonStyleKeys.RibbonQat).Clone();
				Style.Padding = RibbonMetrics.AlignToDpi(1, 0, 4, 2);
				Style.Disabled.Padding = Style.Padding;

				// Each term is aligned to DPI separately, so rounding is applied to 22 and to 2
				// before they are added.
				Height = RibbonMetrics.AlignToDpi(22) +
					RibbonMetrics.AlignToDpi(2);
			}
			base.ApplyVisualStyle(context);
		}

        internal void ApplyQatThemeStyle(StyleContext context)
        {
			ExRibbonPanel p = this.OwnerPanel;
			VisualStyle visualStyle = context.CurrentVisualStyle;

			bool zeroQatWidth = ((RibbonQat)Ribbon).ZeroQatWidth;
			bool useTransparent = RibbonMetrics.IsTransparentQat();
			Size imageSize;
            QatStyle qatStyle;
			Style style;

			// In the Win7 style the toolbar height comes from the background image's height. The
			// images are later dropped for a compact or transparent toolbar, but the sizes are
			// still read from them first.
			if (StyleFactory.IsWin7Style(visualStyle))
			{
				qatStyle = p.QatStyle;

				style = context.GetStyle(CommonStyleKeys.RibbonQat).Clone();
				style.BackImage = ThemeImages.GetQatImage(qatStyle, QatItem.QatBackground, p.IsRightToLeft);
				
				imageSize = style.BackImage.Size;
	       		Height = RibbonMetrics.AlignToDpi(imageSize.Height);

				if (zeroQatWidth || useTransparent)
					style.BackImage = null; // compact Ribbon
				Style = style;

				RowPanel leftPanel = p.QatLeftIndent;
				style = context.GetStyle(CommonStyleKeys.RibbonQatEdge).Clone();
                bool setStyle = true;
                // On a physical right edge, the left panel is hidden when neither the menu strip
                // nor QatLeft is visible. Its style is still assigned in that case.
                if (this.PhysicalRightEdge)
                {
                    if (p.MenuStripVisible || p.QatLeft.Visible)
                        style.BackImage = ThemeImages.GetQatImage(qatStyle, QatItem.QatLeftWin7, p.IsRightToLeft);
                    else
                        setStyle = false;
                }
                else
                    style.BackImage = ThemeImages.GetQatImage(qatStyle, QatItem.QatLeft, p.IsRightToLeft);
                if (setStyle)
                {
                    imageSize = style.BackImage.Size;
                    if (zeroQatWidth || useTransparent)
                    { // zero size image
                        // The width depends on the case: zero QAT width gives 2, a transparent
                        // toolbar on a physical right edge gives 4, and a transparent toolbar
                        // elsewhere gives 1, each then aligned to DPI.
                        int width = zeroQatWidth ? 2 : (this.PhysicalRightEdge ? 4 : 1);
                        style.BackImage = null;
                        imageSize.Width = RibbonMetrics.AlignToDpi(width);
                    }
                    leftPanel.Size = RibbonMetrics.AlignSizeToDpi(imageSize);
                }
                leftPanel.Visible = setStyle;
				leftPanel.Style = style;
				
				RowPanel rightPanel = p.QatRightIndent;
				style = context.GetStyle(CommonStyleKeys.RibbonQatEdge).Clone();
				style.BackImage = ThemeImages.GetQatImage(qatStyle, QatItem.QatRight, p.IsRightToLeft);
				imageSize = style.BackImage.Size;
				if (zeroQatWidth || useTransparent)
				{	// zero size image
                    // The right edge uses 2 when transparent and otherwise 1, so zero QAT width
                    // alone gives 1.
                    int width = useTransparent ? 2 : 1;
					style.BackImage = null;
					imageSize.Width = RibbonMetrics.AlignToDpi(width);
				}
				rightPanel.Size = RibbonMetrics.AlignSizeToDpi(imageSize);
				rightPanel.Style = style;
			}
			else
			{	// Classic
				// set style
				this.Style = context.GetStyle(CommonStyleKeys.StandardRibbonMenu);

				ThemeImages ti = ThemeImages.FromThemeFile(visualStyle);

				this.Height = RibbonMetrics.AlignToDpi(22);

				// Left edge
				RowPanel leftPanel = p.QatLeftIndent;
				style = context.GetStyle(CommonStyleKeys.StandardRibbonMenuEdge).Clone();
				bool setStyle = true;
				// The classic left edge follows the same visibility rule as the Win7 branch, with
				// a fixed QatLeftRightIndent size instead of an image-derived one.
				if (p.MenuStripVisible || p.QatLeft.Visible)
					style.BackImage = ti.QatLeft;
				else
					setStyle = false;

				if (setStyle)
				{
					leftPanel.Size = RibbonMetrics.AlignSizeToDpi(SizeConstants.QatLeftRightIndent);
				}
				leftPanel.Visible = setStyle;
				leftPanel.Style = style;

				// right Edge
				RowPanel rightPanel = p.QatRightIndent;
				style = context.GetStyle(CommonStyleKeys.StandardRibbonMenuEdge).Clone();
				style.BackImage = ti.QatRight;
				rightPanel.Size = RibbonMetrics.AlignSizeToDpi(SizeConstants.QatLeftRightIndent);
				rightPanel.Style = style;
			}
        }

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged (oldFlags);
			// The XOR compares the current hot state with the old flag, so the element is
			// invalidated only when hot actually flips.
			if (IsHot ^ 
				((oldFlags & ElementFlags.IsHot) == ElementFlags.IsHot))
			{
				base.InvalidateVisual();
			}
		}

		internal void RefreshOwner()
		{
			// When Ribbon is not a RibbonQat, the refresh is silently skipped.
			RibbonQat rcb = Ribbon as RibbonQat;
			if (rcb != null)
				rcb.RefreshQat();
		}
	}
}

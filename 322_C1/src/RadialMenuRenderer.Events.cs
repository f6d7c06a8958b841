/*
 * Draws the radial menu and turns mouse input into navigation through nested item levels. Mouse
 * events hit-test the cursor into three shared fields (_isHovered, _hotTrackedTarget,
 * _hotTrackedItemIndex). The state getters read those fields to pick styles and the pending click
 * action, which OpenWithOnClickOuter carries out by raising item events, toggling IsOpen or
 * swapping _popup for a child or parent level. Every swap goes through ChangePopup, which
 * recomputes sector count and start angle and clears hover state before an animation starts.
 * OnPaint picks the collapsed, expanded or animated path, and all three share the ring and clip
 * helpers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Styles.RadialMenu;
using C1.Win.C1SuperTooltip;
using TooltipPlacementMode = C1.Win.CalviNix.RadialMenu.TooltipPlacementMode;

internal partial class RadialMenuControl
{
    #region Methods

    /// <summary>
    /// Set the child rendering target.
    /// </summary>
    /// <param name="popup">The <see cref="IRadialMenuItem"/> to be displayed.</param>
    private void ChangePopup(IRadialMenuItem popup)
    {
        // Every level switch passes through here so _itemCount, _wheelAngle and the hover fields
        // match the new level; SectorIndex serves as the number of direct items.
        _popup = popup;
        _itemCount = _popup.SectorIndex;
        // Points each direct item back at this level, so navigating into one of them can later
        // return here through Parent2.
        for (var i = 0; i < _itemCount; i++) { _popup.GetItemAt(i).Parent2 = _popup; }
        // update angle
        UpdateWheelAngle();
        // Hover indices belong to the previous level's sectors, so they are reset; this repaints
        // only if something was hovered.
        ClearHoveredState();
    }

    /// <summary>
    /// Updates the starting angle of the first sector.
    /// </summary>
    private void UpdateWheelAngle()
    {
        // Items can span several sectors, so the sector total, not SectorIndex, divides the wheel.
        _itemCount = GetTotalSectorCount();
        _wheelAngle = 0f;
        if (_itemCount > 0)
        {
            // Centers the first sector at the top, since GDI+ angles run clockwise from +x and -90
            // points up; with 4 sectors this gives -90 - 45 = -135, so sector 0 covers -135 to
            // -45.
            _wheelAngle += -90f - 360f / _itemCount / 2f;
        }
    }

    /// <summary>
    /// Gets the hot-tracked item. (if exists)
    /// </summary>
    /// <returns>The hot-tracked <see cref="IRadialMenuItem"/>; otherwise <c>null</c>.</returns>
    private IRadialMenuItem GetCurrentPopup()
    {
        // Yields an item only when a sector part is hovered and the index is within the current
        // level; a center hit stores index -1 and so yields null.
        return _isHovered && _hotTrackedItemIndex > -1 && _hotTrackedItemIndex < _popup.SectorIndex
            && (_hotTrackedTarget & PartHitTest.SectorArea) != 0
            ? _popup.GetItemAt(_hotTrackedItemIndex) : null;
    }

    /// <summary>
    /// Gets the action for the current hot-tracked target.
    /// </summary>
    /// <returns></returns>
    private PopupDroppingDetail GetPopupDroppingDetail()
    {
        // A disabled level, or a cursor outside every hit area, has no pending action.
        if (!_isHovered || !_popup.Enabled)
        {
            return PopupDroppingDetail.None;
        }

        // The center hole maps to CloseCurrent, which OpenWithOnClickOuter turns into going up one
        // level or closing the menu.
        if ((_hotTrackedTarget & PartHitTest.CenterArea) != 0)
        {
            return PopupDroppingDetail.CloseCurrent;
        }

        var popup = GetCurrentPopup();
        if (popup == null)
        {
            return PopupDroppingDetail.None;
        }

        // Over the Child part, an item with children (SectorIndex not 0) gets CloseChild unless it
        // IsSelected; elsewhere in the sector only having children decides. OpenWithOnClickOuter
        // enters the item on CloseChild and invokes it on OpenChild.
        if ((_hotTrackedTarget & PartHitTest.ChildArea) != 0)
        {
            if (popup.SectorIndex != 0 && !popup.IsSelected)
            {
                return PopupDroppingDetail.CloseChild;
            }
            else
            {
                return PopupDroppingDetail.OpenChild;
            }
        }
        else
        {
            if (popup.SectorIndex != 0)
            {
                return PopupDroppingDetail.CloseChild;
            }
            else
            {
                return PopupDroppingDetail.OpenChild;
            }
        }
    }

    /// <summary>
    /// Returns the information relevant to the state of the Closed Item.
    /// </summary>
    /// <param name="image">The image of the current menu at the top level; otherwise <c>null</c>.</param>
    /// <returns>The state.</returns>
    private NavigationButtonStateStyle GetCollapsedState(out Image image)
    {
        // Picks a state within one button style group: Disabled wins, Hot or Pressed apply only
        // while the center part is hovered, and everything else is Default.
        Func<NavigationButtonStyle, NavigationButtonStateStyle> get = (styles) =>
            // not enabled.
            !_popup.Enabled ? styles.Disabled
            // Hovered.
            : _isHovered ? (_hotTrackedTarget & PartHitTest.CenterArea) == 0
            // Not hovering the center.
            ? styles.Default
            // Hovering the center.
            : (!_isPressed ? styles.Hot : styles.Pressed)
            // Not hovered.
            : styles.Default;

        // The group follows the level: Collapsed while closed, Top at the root, Nested inside a
        // submenu, where the level's image is dropped so the style image shows instead.
        if (!_subPopupOpened)
        {
            image = _popup.Image;
            return get(MenuStyle.NavigationButton.Collapsed);
        }
        else if (_popup.Parent2 == null)
        {
            // First level nest
            image = _popup.Image;
            return get(MenuStyle.NavigationButton.Top);
        }
        else
        {
            image = null;
            return get(MenuStyle.NavigationButton.Nested);
        }
    }

    /// <summary>
    /// selected is true only for the hot-tracked sector; a disabled level shows every item as
    /// disabled whatever its own Enabled.
    /// </summary>
    private RadialMenuItemStateStyle GetChildState(IRadialMenuItem child, bool selected)
    {
        // not enabled.
        return !_popup.Enabled || !child.Enabled ? MenuStyle.Item.Disabled
            // Currently Hovered
            : selected ? !_isPressed ? MenuStyle.Item.Hot
            // Currently Hovered Pressed
            : MenuStyle.Item.Pressed
            // Currently no hover
            : MenuStyle.Item.Default;
    }

    private RadialMenuWindowStateStyle GetRadialMenuStyle()
    {
        return _popup.Enabled ? MenuStyle.RadialMenuWindow.Default
            : MenuStyle.RadialMenuWindow.Disabled;
    }

    /// <summary>
    /// Hover state update.
    /// </summary>
    private void UpdateHoveredState(bool forceInvalidate)
    {
        // Cursor.Position is in screen coordinates, which is what HitTest expects.
        var hovered = HitTest(Cursor.Position,
            out var selectTarget, out var index);

        // Refreshes tooltip and paint only when a hover field changed, or when forced, as at the
        // end of an animation.
        if (forceInvalidate || hovered != _isHovered || selectTarget != _hotTrackedTarget || index != _hotTrackedItemIndex)
        {
            _isHovered = hovered;
            _hotTrackedTarget = selectTarget;
            _hotTrackedItemIndex = index;

            UpdateHotTrackedItem();
        }
    }

    /// <summary>
    /// Clears hover elements.
    /// </summary>
    private void ClearHoveredState()
    {
        // With nothing hovered there is nothing to clear, so no repaint happens.
        if (_isHovered)
        {
            _isHovered = false;
            _hotTrackedTarget = PartHitTest.None;
            _hotTrackedItemIndex = -1;
            UpdateHotTrackedItem();
        }
    }

    /// <summary>
    /// Update the state of the item specified in the hover.
    /// </summary>
    private void UpdateHotTrackedItem()
    {
        // Hides any shown tooltip and shows the new hot item's one, if any, before repainting with
        // the new states.
        PopupPreparingToolTip(GetCurrentPopup());
        Redraw(null);
    }

    /// <summary>
    /// The main loop of the renderer.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="arg"></param>
    protected override void OnPaint(Graphics g, object arg)
    {
        // Recomputed on every paint, so changes in item spans show up without a ChangePopup call.
        UpdateWheelAngle();
        if (_animating)
        {
            // While animating, arg must be the AnimationFrame the timer passes to Redraw; it
            // replaces the radius, start angle and ring width.
            RenderingBendPopup(g, (AnimationFrame)arg);
            return;
        }
        else if (_subPopupOpened)
        {
            RenderingPopup(g);
        }
        else
        {
            RenderingCollapsed(g);
        }
    }

    /// <summary>
    /// Returns the label's distance from the center: the center of the largest circle fitting a
    /// wedge of radius diameter and angle delta, from cos²(delta/2)x² - 2·diameter·x + diameter² =
    /// 0, i.e. diameter / (1 + sin(delta/2)). For diameter 100 and delta 90, cos² is 0.5, the
    /// discriminant 20000 and x about 58.6; with radii 30 and 20 the floor is 15 + 50 = 65, so 65
    /// wins.
    /// </summary>
    private float expand(float diameter, float delta)
    {
        // The larger radius is halved with integer division before the float half of diameter is
        // added.
        var minimum = System.Math.Max(_buttonRadius, _childButtonRadius) / 2 + diameter / 2f;
        // At 180 degrees cos² reaches zero and the quadratic degenerates, so wide sectors use only
        // the floor.
        if (delta >= 180)
        {
            return minimum;
        }

        double cos = System.Math.Cos(Math.PI * (delta / 2) / 180);
        cos *= cos;
        float b = -2 * diameter;
        float c = diameter * diameter;
        double d = b * b - 4 * cos * c;
        return (float)System.Math.Max((-b - System.Math.Sqrt(d)) / (2 * cos), minimum);
    }

    private void RenderingBendPopup(Graphics g, AnimationFrame arg)
    {
        // The frame radius is the animated outer radius; the circle is centered on _customPoint in
        // window coordinates.
        var a = arg.Radius;
        var style = GetRadialMenuStyle();
        var r = new Rectangle(
            _customPoint.X - WindowBounds.X - a,
            _customPoint.Y - WindowBounds.Y - a,
            a * 2,
            a * 2);
        RenderEllipse(g, style.BackColor, r);
        _itemCount = GetTotalSectorCount();
        if (_itemCount > 0)
        {
            float itemSector = 360f / _itemCount,
            currentSector = arg.StartAngle + 0;
            // The frame's ring width stands in for _itemWidth throughout, so the bend animation's
            // wider ring also moves the labels inward.
            var computedExpand = expand(r.Width / 2f - arg.Width, itemSector - 0);
            for (int i = 0; i < _itemCount; i++)
            {
                var item = _popup.GetSectorItem(i, _itemCount);
                var sectorSpan = item != null ? item.SectorSpan : 1;
                RenderChild(i, g, r, arg.Width, currentSector, itemSector - 0, computedExpand, sectorSpan);
                // Advances by the item's span so the next item starts after the sectors this one
                // covers.
                currentSector += itemSector * sectorSpan;
            }
        }

        // Only the center image is drawn while animating; the center button background is not.
        var style2 = GetCollapsedState(out var closeItemImage);
        RenderCenterImage(g, closeItemImage ?? style2.Image);
    }

    private void RenderingCollapsed(Graphics g)
    {
        RenderCollapsedBackground(g);
    }

    /// <summary>
    /// Draws the center button.
    /// </summary>
    private void RenderCollapsedBackground(Graphics g)
    {
        // GetButtonRect shifts the button by Radius minus ButtonRadius while the window is sized
        // for the open menu, so one call serves both states.
        var rect = GetButtonRect();
        var style = GetCollapsedState(out var closeItemImage);
        RenderEllipse(g, style.BackColor, rect);
        // The border is a ring of BorderWidth on the button's outer edge around the full circle.
        RenderEllipseBorder(g, style.BorderColor, rect, rect.Width / 2, MenuStyle.NavigationButton.BorderWidth, 0, 360);
        RenderCenterImage(g, closeItemImage ?? style.Image);
    }

    /// <summary>
    /// Draws the menu when it is in the expanded state.
    /// </summary>
    private void RenderingPopup(Graphics g)
    {
        var style1 = GetRadialMenuStyle();
        // The full Radius circle inside the window, offset by the icon margins.
        var r = GetPopupRect();
        RenderEllipse(g, style1.BackColor, r);
        _itemCount = GetTotalSectorCount();
        if (_itemCount > 0)
        {
            float itemSector = 360f / _itemCount,
            currentSector = _wheelAngle + 0;
            // This item-ring-wide band in the window border color lies under the sectors and stays
            // visible where their borders leave gaps.
            RenderEllipseBorder(g, style1.BorderColor, r, r.Width / 2, _itemWidth, 0, 360);
            var computedExpand = expand(r.Width / 2f - _itemWidth, itemSector - 0);
            for (int i = 0; i < _itemCount; i++)
            {
                var item = _popup.GetSectorItem(i, _itemCount);
                int sectorSpan = item != null ? item.SectorSpan : 1;
                RenderChild(i, g, r, _itemWidth, currentSector, itemSector - 0, computedExpand, sectorSpan);
                currentSector += itemSector * sectorSpan;
            }
        }
        // Drawn last, so the center button sits on top of any sector drawing beneath it.
        RenderCollapsedBackground(g);
        // Each expanded paint re-shows the hot item's tooltip; the previous one is hidden first,
        // so repeated paints do not stack tooltips.
        PopupPreparingToolTip(GetCurrentPopup());
    }

    private void RenderCenterImage(Graphics g, Image image)
    {
        if (image == null) return;
        // The image keeps its own size, centered in the button: a 60-pixel button and a 24-pixel
        // image give an offset of 18 on each axis.
        var r = GetButtonRect();

        // Creates small rectangles.
        var rectImage = new Rectangle(r.X + (r.Width - image.Width) / 2,
            r.Y + (r.Height - image.Height) / 2,
            image.Width,
            image.Height);

        // Draw
        g.DrawImage(image, rectImage);
    }

    #region RenderStaticMethods

    /// <summary>
    /// Clips to a donut sector.
    /// </summary>
    private static void RenderDoughnut(Graphics g, RectangleF r, float bigDiameter,
        float smallDiameter, float offsetAngle, float angle)
    {
        // bigDiameter acts as the outer radius and smallDiameter as the ring thickness; without
        // thickness no clip is set and the caller draws unclipped.
        if (smallDiameter == 0 || bigDiameter <= smallDiameter) return;

        using (var path = new GraphicsPath())
        {
            // Enlarge the rectangle
            float or = bigDiameter - r.Width / 2f;
            // Inflating by bigDiameter minus half the width makes the half-width equal
            // bigDiameter; width 300 and bigDiameter 128 shrink it 22 per side to 256.
            r.Inflate(or, or);
            // A negative outer radius leaves an empty rectangle, and no clip is set.
            if (r.Width <= 0)
            {
                return;
            }

            // Adds an outer arc
            path.StartFigure();
            path.AddArc(r, offsetAngle, angle);

            // Adds the inner arc.
            r.Inflate(-smallDiameter, -smallDiameter);
            // The inner arc runs backwards from the end angle, so both arcs close into one annular
            // sector with inner radius bigDiameter minus smallDiameter.
            path.AddArc(r, offsetAngle + angle, -angle);

            path.CloseFigure();

            // The clip stays on g until the caller resets it, as RenderChild does at its end.
            g.SetClip(path);
        }
    }

    /// <summary>
    /// Renders the arc of the circle.
    /// </summary>
    private static void RenderEllipseBorder(Graphics g, Color lineColor, RectangleF r, float bigDiameter,
        float smallDiameter, float offsetAngle, float angle)
    {
        // Not drawn if there is no thickness.
        if (smallDiameter == 0 || bigDiameter <= smallDiameter) return;
        using (var brush = new SolidBrush(lineColor))
        {
            using (var path = new GraphicsPath())
            {
                // Enlarge the rectangle
                var or = bigDiameter - r.Width / 2f;
                r.Inflate(or, or);
                if (r.Width <= 0)
                {
                    return;
                }

                // Adds an outer arc
                path.StartFigure();
                path.AddArc(r, offsetAngle, angle);

                // Substracts the inner arc
                r.Inflate(-smallDiameter, -smallDiameter);
                // Same annular sector as RenderDoughnut, filled here; passing the half-width as
                // bigDiameter and a width as smallDiameter paints a band on the circle's outer
                // edge.
                path.AddArc(r, offsetAngle + angle, -angle);

                path.CloseFigure();

                g.FillPath(brush, path);
            }
        }
    }

    /// <summary>
    /// Renders the circle.
    /// </summary>
    private static void RenderEllipse(Graphics g, Color backColor, Rectangle rect)
    {
        // Empty rectangles draw nothing.
        if (rect.Width <= 0 || rect.Height <= 0) return;
        using (var brush = new SolidBrush(backColor))
        {
            g.FillEllipse(brush, rect);
        }
    }

    /// <summary>
    /// Renders a square.
    /// </summary>
    private static void RenderRect(Graphics g, Color backColor, Rectangle rect)
    {
        if (rect.Width <= 0 || rect.Height <= 0) return;
        using (var brush = new SolidBrush(backColor))
        {
            g.FillRectangle(brush, rect);
        }
    }

    /// <summary>
    /// Returns an image of the same size filled with the specified color.
    /// </summary>
    private Image ChangeImageColor(Image srcImage, Color newColor)
    {
        // Returns a new ARGB bitmap that the caller must dispose; the source is first drawn into a
        // 32bpp ARGB bitmap so its pixels are read in one known layout whatever the source format.
        int w = srcImage.Width,
        h = srcImage.Height;
        var fmt = PixelFormat.Format32bppArgb;
        // At 32 bits per pixel rows carry no padding, so w*h*4 bytes cover every row.
        int len = w * h * 4;
        var bytes = new byte[len];
        {
            // Converts pixel depth to 32bpp
            BitmapData srcData;
            using (var srcDrawBitmap = new Bitmap(w, h, fmt))
            {
                using (Graphics g = Graphics.FromImage(srcDrawBitmap))
                {
                    g.DrawImage(srcImage, 0, 0, w, h);
                }

                srcData = srcDrawBitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, fmt);
                Marshal.Copy(srcData.Scan0, bytes, 0, len);
                // The lock is released before the temporary bitmap is disposed by its using block.
                srcDrawBitmap.UnlockBits(srcData);
            }

            // Converts pixel info
            for (int i = 0; i < len; i += 4)
            {
                // Every pixel gets the new color while the source alpha is kept, so the image's
                // shape remains; GDI+ stores the bytes in B, G, R, A order.
                bytes[i] = newColor.B;
                bytes[i + 1] = newColor.G;
                bytes[i + 2] = newColor.R;
                // Source alpha scaled by the new alpha: 200 with new alpha 128 gives 200*128/255 =
                // 100 after integer division.
                bytes[i + 3] = (byte)(bytes[i + 3] * newColor.A / 255);
            }
        }

        var dstBitmap = new Bitmap(w, h, fmt);
        var dstData = dstBitmap.LockBits(new Rectangle(0, 0, w, h),
            ImageLockMode.WriteOnly, fmt);
        // The bytes are written back in the layout they were read in, so the result matches the
        // source pixel for pixel.
        Marshal.Copy(bytes, 0, dstData.Scan0, len);
        dstBitmap.UnlockBits(dstData);

        return dstBitmap;
    }

    #endregion //RenderStaticMethods


    /// <summary>
    /// Draws one sector: inner background band, bordered item ring, checked or hover highlight,
    /// submenu mark, then image and label; innerRadius carries the ring width (_itemWidth or the
    /// frame width), not a radius.
    /// </summary>
    private void RenderChild(int renderingIndex, Graphics g, Rectangle rect, int innerRadius,
        float startAngle, float angle, float computedExpand, int sectorSpan)
    {
        // rect is the whole menu circle, so its half-width is the outer radius: Radius when open,
        // the frame radius while animating.
        var sectorRadius = rect.Width / 2;

        // Skips when there is no thickness left.
        if (rect.Width <= innerRadius * 2) return;

        var item = _popup.GetSectorItem(renderingIndex, _itemCount);
        // An index with no item draws nothing, but the caller still advances the angle by one
        // sector.
        if (item == null) return;

        // Is the sector hot?
        var groupHot = _isHovered && _hotTrackedItemIndex == renderingIndex && (_hotTrackedTarget & PartHitTest.SectorArea) != 0;

        // Only the hot-tracked sector shows its pending action.
        var droppingDetail = GetPopupDroppingDetail();
        if (droppingDetail == PopupDroppingDetail.OpenChild || droppingDetail == PopupDroppingDetail.CloseChild)
        {
            if (_hotTrackedItemIndex != renderingIndex)
            {
                droppingDetail = PopupDroppingDetail.None;
            }
        }

        // Calculates the hot state.
        var outerSectorState = GetChildState(item, groupHot);
        var s = outerSectorState;
        // Padding separates the background band from the item ring: the band runs from InnerRadius
        // to the radius minus ring width minus Padding; Radius 150, ring 20, padding 2 and
        // InnerRadius 40 give 40 to 128, and a zero span draws nothing.
        var padding = MenuStyle.Padding;

        //Draw the background color.
        RenderEllipseBorder(g, s.BackColor, rect, sectorRadius - innerRadius - padding,
            Math.Max(0, sectorRadius - innerRadius - padding - InnerRadius),
            startAngle, angle);

        //Draw the border
        var borderExpandColor = droppingDetail == PopupDroppingDetail.CloseChild
            ? outerSectorState.BorderStyle.HotExpandable.BorderColor
            : item.SectorIndex > 0 ? outerSectorState.BorderStyle.Expandable.BorderColor
            : outerSectorState.BorderStyle.Default.BorderColor;

        // Half the gap is taken from each side, so neighbors stay apart; 90-degree sectors with a
        // 2-degree gap start at start+1 and run 88 degrees per sector spanned.
        var borderGap = (float)MenuStyle.BorderGapAngle;
        float borderStart = startAngle + borderGap / 2f,
            borderAngle = angle - borderGap;
        // The border fills the item ring itself: outer radius is the full radius and thickness the
        // ring width.
        RenderEllipseBorder(g, borderExpandColor, rect, sectorRadius, innerRadius, borderStart, borderAngle * sectorSpan);

        // Highlights sit just inside the item ring, at the background band's outer radius; a
        // checked item's highlight wins over hover.
        var highlightDepth = sectorRadius - innerRadius - padding;
        if (item.Checked)
        {
            RenderEllipseBorder(g, outerSectorState.CheckedHighlightColor, rect, highlightDepth,
                outerSectorState.CheckedHighlightWidth, borderStart, borderAngle * sectorSpan);
        }
        else if (groupHot)
        {
            RenderEllipseBorder(g, outerSectorState.HoveredHighlightColor, rect, highlightDepth,
                outerSectorState.HoveredHighlightWidth, borderStart, borderAngle * sectorSpan);
        }

        // Middle of the item's whole span, which aims both the submenu mark and the label.
        var angleCenter = startAngle + angle / 2 * sectorSpan;
        // Integer division: a 20-pixel ring gives 2, so the arrow is 4 wide and 8 tall and an
        // image mark is 6 pixels square.
        var expandMarkSize = innerRadius / 7;

        if (item.SectorIndex > 0)
        {
            // Moves the origin to the circle center, turns +x toward the sector middle, then steps
            // out (width - ring) / 2, the ring's middle; width 300 and ring 20 give 140.
            g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            g.RotateTransform(angleCenter);
            g.TranslateTransform(
                (rect.Width - innerRadius) / 2, 0);

            if (MenuStyle.Item.SubMenuImage == null)
            {
                // The triangle points along +x, so after the rotation it points away from the
                // center.
                PointF[] pts = { new PointF(-expandMarkSize,-expandMarkSize * 2),
                    new PointF(expandMarkSize,0),
                    new PointF(-expandMarkSize,expandMarkSize *2) };
                using (var brush = new SolidBrush(s.SubmenuArrowColor))
                {
                    g.FillPolygon(brush, pts);
                }
            }
            else
            {
                var size = (int)(expandMarkSize * 3);
                var offset = new PointF(-size / 2, -size / 2);
                var destRect = new RectangleF(offset, new SizeF(size, size));
                // The recolored image is built on each draw and disposed right after use.
                using (var image = ChangeImageColor(MenuStyle.Item.SubMenuImage, s.SubmenuArrowColor))
                {
                    g.DrawImage(image, destRect);
                }
            }
            // Reset before clipping, so the clip path below is built in plain window coordinates.
            g.ResetTransform();
        }

        // Labels are hidden while animating, but item images still draw, scaled below.
        var subRenderedText = _animating ? null : item.Text;
        if (!string.IsNullOrEmpty(subRenderedText) || item.Image != null)
        {
            // Clips to a donut hole.
            RenderDoughnut(g, rect, sectorRadius - innerRadius - padding,
                sectorRadius - innerRadius - padding - InnerRadius,
                startAngle, angle * sectorSpan);

            // Places the origin at the label center, computedExpand along the sector middle; at
            // angleCenter -90 that is straight above the circle center.
            g.TranslateTransform(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            //Center adjusted to the center of the sector.
            g.TranslateTransform((float)(computedExpand * System.Math.Cos(Math.PI * angleCenter / 180)),
                (float)(computedExpand * System.Math.Sin(Math.PI * angleCenter / 180)));

            // While animating, rect is smaller than Radius, so content shrinks by the same ratio;
            // a frame radius of 75 against Radius 150 scales by 0.5.
            if (sectorRadius != _childRadius)
            {
                var scale = (float)sectorRadius / _childRadius;
                g.ScaleTransform(scale, scale);
            }

            // A missing font measures as empty, so no text is drawn even when Text is set.
            var textSize = string.IsNullOrEmpty(subRenderedText) ||
                s.Font == null ? SizeF.Empty
                : g.MeasureString(subRenderedText, s.Font);
            var imageSize = item.Image == null ? SizeF.Empty : item.Image.Size;

            int spMargin = 2;
            // The 2-pixel gap applies only when both image and text are present.
            int margin = !string.IsNullOrEmpty(subRenderedText) && item.Image != null ? spMargin : 0;

            // Image and text stack vertically around the origin; rectTotal is their combined box.
            var rectTotal = new SizeF(Math.Max(textSize.Width, imageSize.Width),
                textSize.Height + imageSize.Height + margin);
            if (item.Image != null)
            {
                // The image's top is at minus half the stack height; a 16-pixel image, 14-pixel
                // text and the gap make the stack 32 tall, so the image spans -16 to 0.
                g.DrawImage(item.Image, (int)Math.Round(-imageSize.Width / 2.0f),
                    (int)Math.Round(-rectTotal.Height / 2.0f),
                (int)imageSize.Width, (int)imageSize.Height);
            }
            if (!textSize.IsEmpty)
            {
                using (var brush = new SolidBrush(s.ForeColor))
                {
                    // The shared center-aligned format centers the text on the given point, here
                    // (32 - 14) / 2 = 9, so it spans 2 to 16, just below the gap.
                    g.DrawString(subRenderedText, s.Font, brush,
                        0,
                        (int)Math.Round((rectTotal.Height - textSize.Height) / 2.0f),
                        _centerAlignText);
                }
            }
        }
        // g is shared by all sectors, so both resets keep this sector's rotation and clip off the
        // next one.
        g.ResetTransform();
        g.ResetClip();
    }

    /// <summary>
    /// Update and display tool tips.
    /// </summary>
    /// <param name="item"></param>
    private void PopupPreparingToolTip(IRadialMenuItem item)
    {
        // At most one of the two tooltips is hidden per call, SuperTooltip first when it is
        // active.
        if (SuperTooltip != null && SuperTooltip.Active)
        {
            SuperTooltip.Hide();
        }
        else if (_toolTip != null && _toolTip.Active)
        {
            _toolTip.Hide();
        }
        if (!ShowToolTips || item == null
            // Because it may not exist as a native window.
            || Owner == null) return;

        if (string.IsNullOrEmpty(item.ToolTip))
        {
            return;
        }

        // A configured SuperTooltip replaces the built-in _toolTip.
        var toolTip = (SuperTooltip == null) ? (C1SuperTooltipBase)_toolTip : SuperTooltip;
        var location = new Point(0, 0);

        // Each mode yields a screen point, converted to Owner client coordinates at the end; an
        // unlisted mode keeps (0, 0).
        switch (TooltipPlacement)
        {
            case TooltipPlacementMode.Absolute:
                // Absolute treats the offsets as a screen point.
                location = new Point(_tooltipPlacementMarginX, _tooltipPlacementMarginY);
                break;
            case TooltipPlacementMode.Relative:
                // Relative treats the offsets as anchor-client coordinates; without an anchor they
                // stay as a screen point.
                location = new Point(_tooltipPlacementMarginX, _tooltipPlacementMarginY);
                if (_placementSource != null)
                {
                    location = _placementSource.PointToScreen(location);
                }
                break;
            case TooltipPlacementMode.Center:
                // Without an anchor, half the width and height of the bounds of the screen
                // containing _centerPoint is used.
                if (_placementSource == null)
                {
                    var bounds = Screen.GetBounds(_centerPoint);
                    location = new Point(bounds.Width / 2, bounds.Height / 2);
                }
                else
                {
                    location = _placementSource.PointToScreen(new Point(_placementSource.Width / 2, _placementSource.Height / 2));
                }
                break;
            case TooltipPlacementMode.Mouse:
                location = new Point(Cursor.Position.X + _tooltipPlacementMarginX,
                    Cursor.Position.Y + _tooltipPlacementMarginY);
                break;
            case TooltipPlacementMode.Custom:
                // Custom lets the owning menu's handler move ScreenPoint, which starts at (0, 0).
                var eventSetting = new CustomTooltipDisplayingEventArgs
                {
                    ScreenPoint = location
                };
                _coreMenu.OnCustomTooltipDisplaying(eventSetting);
                location = eventSetting.ScreenPoint;
                break;
            case TooltipPlacementMode.Default:
                // Radius pixels to the right of the stored center point.
                location = new Point(_centerPoint.X + Radius, _centerPoint.Y);
                break;
        }
        // Show takes Owner client coordinates, hence the final conversion.
        toolTip.Show(item.ToolTip, Owner, Owner.PointToClient(location));
    }

    /// <summary>
    /// Returns expandability and hot tracking target position.
    /// </summary>
    private bool HitTest(Point p, out PartHitTest selectTarget, out int index)
    {
        // Point in window coordinate.
        var pc = p;
        // p is in screen coordinates; pc is the same point relative to the window, for tests
        // against window-space rectangles.
        pc.Offset(-WindowBounds.Left, -WindowBounds.Top);

        using (var path = new GraphicsPath())
        {
            var r = GetButtonRect();
            // THe hot track zone is the size of the hole in the menu.
            r.Inflate(_margin - _buttonRadius, _margin - _buttonRadius);

            // The center target is a circle of radius _margin, the mean of ButtonRadius and
            // InnerRadius; with 30 and 40 the button rect grows 5 per side to radius 35.
            path.AddEllipse(r);

            // Checked the mouse if is in hole.
            if (path.IsVisible(pc))
            {
                // The Collapsed Item is the target.
                selectTarget = PartHitTest.Center;
                // Index -1 makes GetCurrentPopup yield null for the center.
                index = -1;
                return true;
            }

            else
            if (_subPopupOpened && _itemCount > 0)
            {
                // Measures the distance from the center.
                double t = Math.Pow(p.X - _customPoint.X, 2) + Math.Pow(p.Y - _customPoint.Y, 2);

                // t above is the squared screen distance from _customPoint, compared with squared
                // radii below so no square root is needed.
                float itemSector = 360f / _itemCount,
                currentSector = _wheelAngle;

                float tempSector = 0;
                // If not, check the hot track target.
                for (int i = 0; i < _itemCount; i++)
                {
                    var item = _popup.GetSectorItem(i, _itemCount);
                    var sectorSpan = item != null ? item.SectorSpan : 1;
                    path.Reset();

                    // Each pie covers the item's whole span from the running start angle; points
                    // outside the Radius circle fall in no pie.
                    path.AddPie(GetPopupRect(), currentSector + tempSector, itemSector * sectorSpan);

                    // Hit for each sector.
                    if (path.IsVisible(pc))
                    {
                        // Determines which of the selection pieces of the sector is the target.
                        if (t < Math.Pow(_childButtonRadius, 2))
                        {
                            // Within InnerRadius the hit is Top, out to the ring's inner edge
                            // Child, on the ring PopupExpandSector; with Radius 150, ring 20 and
                            // InnerRadius 40, distances 38, 100 and 140 give those three.
                            selectTarget = PartHitTest.Top;
                        }
                        else if (t < Math.Pow(_childRadius - _itemWidth, 2))
                        {
                            selectTarget = PartHitTest.Child;
                        }
                        else
                        {
                            // PopupExpandSector
                            selectTarget = PartHitTest.PopupExpandSector;
                        }

                        index = i;
                        return true;
                    }
                    tempSector += itemSector * sectorSpan;
                }
            }
        }

        // Outside the center while closed, or outside every sector, nothing is hit.
        selectTarget = PartHitTest.None;
        index = -1;
        return false;
    }

    /// <summary>
    /// Open and close processing
    /// </summary>
    private void OpenWithOnClickOuter()
    {
        // Clicks do nothing outside hit areas, during an animation or on a disabled level.
        if (!_isHovered) return;
        if (_animating) return;
        if (!_popup.Enabled) return;

        if (_subPopupOpened)
        {
            var itemCore = GetCurrentPopup();
            var expandComplexState = GetPopupDroppingDetail();
            switch (expandComplexState)
            {
                case PopupDroppingDetail.None: return;
                case PopupDroppingDetail.CloseCurrent:
                    {
                        // At the root the whole menu closes through IsOpen, which raises its own
                        // cancellable events.
                        if (_popup.Parent2 == null)
                        {
                            // Closes the top-level menu.
                            IsOpen = false;
                        }
                        else
                        {
                            var cancelEventArgs = new CancelEventArgs(false);
                            // The current level's closing handler can veto going back up.
                            _popup.OnClosing2(cancelEventArgs);
                            if (cancelEventArgs.Cancel) return;
                            // Keeps the level being left so it is collapsed only after the parent
                            // is shown.
                            var temp = _popup;
                            ChangePopup(_popup.Parent2);
                            // With the menu still open, true selects the bend animation: the ring
                            // starts 1.5 times the item width and settles back over 18 steps.
                            AnimationStart(true);
                            temp.Collapse();
                        }
                    }
                    return;

                case PopupDroppingDetail.OpenChild:
                    {
                        // A disabled item stops here, before Expand and ItemClick.
                        if (!itemCore.Enabled) return;

                        // Notifies the item.
                        itemCore.Expand();

                        // Without an owning menu only the item's Expand runs.
                        if (_coreMenu == null) return;
                        // Raises the item click on the owning menu.
                        _coreMenu.OnItemClick(itemCore);
                    }
                    break;
                case PopupDroppingDetail.CloseChild:
                    {
                        if (!itemCore.Enabled) return;

                        // Navigates into the submenu.
                        var eventArgs = new CancelEventArgs(false);
                        // The item's opening handler can veto entering it.
                        itemCore.OnOpening2(eventArgs);
                        if (eventArgs.Cancel) return;

                        // CloseCurrent later follows Parent2 back up, and a non-null Parent2 makes
                        // GetCollapsedState use the Nested style.
                        itemCore.Parent2 = _popup;
                        ChangePopup(itemCore);
                        AnimationStart(true);

                        itemCore.Clear();
                    }
                    return;
            }
        }
        else
        {
            // While closed only the center can be hit, so a hovered click here opens the menu.
            IsOpen = !IsOpen;
        }
    }

    /// <summary>
    /// ClickToOpen decides whether the press or the release performs the action, so each click acts
    /// once.
    /// </summary>
    protected override void OnLeftButtonDown(MouseEventArgs e)
    {
        _isPressed = true;
        var item = GetCurrentPopup();
        if (item != null)
        {
            // The hot item's own Pressed flag mirrors _isPressed.
            item.Pressed = _isPressed;
        }
        if (ClickToOpen)
        {
            OpenWithOnClickOuter();
        }
        // No repaint during an animation, since OnPaint then expects an AnimationFrame rather than
        // null.
        if (!_animating)
        {
            Redraw(null);
        }
    }

    protected override void OnLeftButtonUp(MouseEventArgs e)
    {
        _isPressed = false;
        var item = GetCurrentPopup();
        if (item != null)
        {
            item.Pressed = _isPressed;
        }
        if (!ClickToOpen)
        {
            OpenWithOnClickOuter();
        }
        if (!_animating)
        {
            Redraw(null);
        }
        // Re-tests the release point to refresh hover target and flag without a repaint; the hot
        // index keeps its value.
        var hovered = HitTest(e.Location, out var selectTarget, out _);
        _hotTrackedTarget = selectTarget;
        _isHovered = hovered;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (!_animating)
        {
            // Hover is frozen during animations; the animation's end forces a fresh hit test.
            UpdateHoveredState(false);
        }
        // The hover cursor is applied on every move, animations included.
        Cursor.Current = HoverCursor;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        if (!_animating)
        {
            // A leave during an animation keeps the hover state until the forced update at its
            // end.
            ClearHoveredState();
        }
    }
    #endregion //Methods
}

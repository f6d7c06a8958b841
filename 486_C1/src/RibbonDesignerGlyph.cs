using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

/// <summary>
/// Adorner glyph that covers the whole design surface and drives the ribbon's design-time
/// highlighting. GetHitTest works out which item and which editable part are under the cursor,
/// stores them in support.SelectedItem and support.DesignStage, and invalidates the affected areas.
/// Paint then reads that shared state to draw outlines, focus rectangles and grab handles.
/// </summary>
internal class RibbonDesignerGlyph : Glyph
{
    #region RibbonDesignerGlyph

    /// <summary>
    /// Shared design-time state. This glyph, its behavior and the other glyphs read and write
    /// selection, design stage and refresh flags through it.
    /// </summary>
    private RibbonDesignSupport support;

    /// <summary>
    /// The behavior is built from the same support object. The constructor then registers this
    /// glyph as support.AdornerState, so both sides see the same state.
    /// </summary>
    public RibbonDesignerGlyph(RibbonDesignSupport support) : base(new RibbonDesignBehavior(support))
    {
        this.support = support;
        this.support.AdornerState = this;
    }

    /// <summary>
    /// The design surface's display rectangle, shifted into adorner-window coordinates. For
    /// example, a display rectangle of (0,0,400,150) with AdornerOffset (10,20) gives bounds of
    /// (10,20,400,150).
    /// </summary>
    override public Rectangle Bounds
    {
        get
        {
            Rectangle rectangle = support.DesignSurface.DisplayRectangle;
            rectangle.Offset(support.AdornerOffset);

            return rectangle;
        }
    }

    #endregion

    #region Highlight Helpers

    /// <summary>
    /// When the selected item is this same reference, Paint skips the extra sub-part outline.
    /// GetHitTest also leaves highlight_visible false for it, so no caption, label, text or
    /// check-box stage can be chosen.
    /// </summary>
    private IRibbonItem hoveredItem = null;
    internal IRibbonItem HoveredItem
    {
        get
        {
            return hoveredItem;
        }
        set
        {
            hoveredItem = value;
        }
    }

    #endregion

    /// <summary>
    /// Outlines one item's resolved element with a one-pixel frame, shifted by dx and dy. It draws
    /// nothing for a hidden element or for one nested inside a drop-down pane.
    /// </summary>
    private void DrawRectangle(Graphics graphics, IRibbonItem item, int dx, int dy)
    {
        Element item_element = support.ResolveDropDownElement(item.ThisElement);

        // Only a C1Ribbon has a Qat to check. For any other control the QAT element passes on to
        // the visibility test below.
        if (item_element is XRibbonQat && support.RibbonControl is C1Ribbon && !((C1Ribbon)support.RibbonControl).Qat.Visible)
            return;

        if (!item_element.IsVisible || item_element.GetParentOfType(typeof(XRibbonDropDownPane)) != null)
            return;

        // Width and Height are reduced by one because DrawRectangle covers Width+1 by Height+1
        // pixels, which keeps the outline inside the element's bounds.
        Rectangle item_rect = support.DesignSurface.GetBounds(item_element);
        graphics.DrawRectangle(SystemPens.WindowFrame, item_rect.X + dx, item_rect.Y + dy, item_rect.Width - 1, item_rect.Height - 1);
    }

    /// <summary>
    /// Draws eight handles, one at each corner and each edge midpoint of r. r is a copy, so
    /// shifting it here does not change the caller's rectangle.
    /// </summary>
    private void DrawGrabHandles(Graphics graphics, Rectangle r)
    {
        // The shift centres each 3×3 fill on its point. For r=(10,10,40,20), the top-left fill
        // covers 9..11 and the top-right fill starts at 9+40=49, centred on 50.
        r.X--; r.Y--;

        // The midpoint offsets are taken before the second shift, so the fills and the outlines
        // use the same offsets.
        int x1 = r.Width / 2;
        int y1 = r.Height / 2;

        Brush brush = SystemBrushes.Window;

        graphics.FillRectangle(brush, r.X          , r.Y           , 3, 3);
        graphics.FillRectangle(brush, r.X + x1     , r.Y           , 3, 3);
        graphics.FillRectangle(brush, r.X + r.Width, r.Y           , 3, 3);
        graphics.FillRectangle(brush, r.X + r.Width, r.Y + y1      , 3, 3);
        graphics.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, 3, 3);
        graphics.FillRectangle(brush, r.X + x1     , r.Y + r.Height, 3, 3);
        graphics.FillRectangle(brush, r.X          , r.Y + r.Height, 3, 3);
        graphics.FillRectangle(brush, r.X          , r.Y + y1      , 3, 3);

        // A second shift of one pixel makes each 4×4 frame, which covers five pixels, surround its
        // 3×3 fill with a one-pixel border.
        r.X--; r.Y--;

        Pen pen = SystemPens.WindowFrame;
        graphics.DrawRectangle(pen, r.X          , r.Y           , 4, 4);
        graphics.DrawRectangle(pen, r.X + x1     , r.Y           , 4, 4);
        graphics.DrawRectangle(pen, r.X + r.Width, r.Y           , 4, 4);
        graphics.DrawRectangle(pen, r.X + r.Width, r.Y + y1      , 4, 4);
        graphics.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, 4, 4);
        graphics.DrawRectangle(pen, r.X + x1     , r.Y + r.Height, 4, 4);
        graphics.DrawRectangle(pen, r.X          , r.Y + r.Height, 4, 4);
        graphics.DrawRectangle(pen, r.X          , r.Y + y1      , 4, 4);
    }

    /// <summary>
    /// Uses the selection that GetHitTest stored. If nothing is selected, design time is disabled
    /// or the in-place editor form is showing, every original item is simply outlined.
    /// </summary>
    override public void Paint(PaintEventArgs e)
    {
        RibbonControlBase view = support.DesignSurface;
        // Item bounds are in control coordinates. This offset moves them into the adorner window
        // that Graphics paints on.
        Point adorner_offset = support.Behaviors.ControlToAdornerWindow(view);
        Pen pen = SystemPens.WindowFrame;
        Graphics graphics = e.Graphics;

        IRibbonItem highlight_item = support.SelectedItem;
        if (highlight_item != null && RibbonDesignSupport.DesignTimeEnabled && !support.DesignerClient.InplaceFormVisible)
        {
            bool highlight_visible = false;
            // Outlines every original item except the selected one. highlight_visible records
            // whether the selected item is among the original items.
            for (int i = 0; i < support.OriginalItems.Count; ++i)
            {
                IRibbonItem current_item = support.OriginalItems[i];

                // Comparison is by reference, so an equal but distinct item is still outlined.
                if (!object.ReferenceEquals(current_item, highlight_item))
                    DrawRectangle(graphics, current_item, adorner_offset.X, adorner_offset.Y);
                else
                    highlight_visible = true;
            }

            bool extra_highlight_visible = false;
            // The extra outline marks the editable sub-part under the cursor. It is drawn only for
            // an original item that is not the hovered item, which matches the cases where
            // GetHitTest can choose an editing stage.
            if (highlight_visible && !object.ReferenceEquals(highlight_item, hoveredItem))
            {
                if (highlight_item is RibbonTab)
                {
                    XRibbonTab xTab = ((RibbonTab)highlight_item).XRibbonTab;
                    if (support.IsCursorOverTab(xTab) && xTab.TextElement.Visible)
                    {
                        Rectangle item_rect = view.GetBounds(xTab.TextElement);
                        // The -1/+1 puts the frame one pixel outside the text. Bounds of
                        // (50,5,30,12) give DrawRectangle(49,4,31,13), which covers x 49..80
                        // around text spanning 50..79.
                        graphics.DrawRectangle(pen, item_rect.X + adorner_offset.X - 1, item_rect.Y + adorner_offset.Y - 1, item_rect.Width + 1, item_rect.Height + 1);
                        extra_highlight_visible = true;
                    }
                }
                else if (highlight_item is RibbonGroup)
                {
                    XRibbonGroup xGroup = ((RibbonGroup)highlight_item).XRibbonGroup;
                    if (support.IsCursorOverGroupLabel(xGroup))
                    {
                        Rectangle item_rect = view.GetBounds(xGroup.LabelElement);
                        graphics.DrawRectangle(pen, item_rect.X + adorner_offset.X - 1, item_rect.Y + adorner_offset.Y - 1, item_rect.Width + 1, item_rect.Height + 1);
                        extra_highlight_visible = true;
                    }
                }
                else if (highlight_item is RibbonContextualTabGroup)
                {
                    XRibbonContextualTabGroup xTabGroup =
                        ((RibbonContextualTabGroup)highlight_item).XTabGroup;
                    if (support.IsCursorOverContextualTab(xTabGroup) && xTabGroup.TextElement.Visible)
                    {
                        Rectangle item_rect = view.GetBounds(xTabGroup.TextElement);
                        graphics.DrawRectangle(pen, item_rect.X + adorner_offset.X - 1, item_rect.Y + adorner_offset.Y - 1, item_rect.Width + 1, item_rect.Height + 1);
                        extra_highlight_visible = true;
                    }
                }
                else if (highlight_item is RibbonItem)
                {
                    // The label, text and check-box tests are tried in the same order as in
                    // GetHitTest, so the part outlined here agrees with the chosen DesignStage.
                    XRibbonElement xElement = ((RibbonItem)highlight_item).XRibbonElement;
                    if (support.IsCursorOverLabel(xElement))
                    {
                        Rectangle item_rect = xElement.GetLabelRect(view);
                        graphics.DrawRectangle(pen, item_rect.X + adorner_offset.X - 1, item_rect.Y + adorner_offset.Y - 1, item_rect.Width + 1, item_rect.Height + 1);
                        extra_highlight_visible = true;
                    }
                    else if (support.IsCursorOverText(xElement))
                    {
                        Rectangle item_rect = xElement.GetTextRect(view);
                        graphics.DrawRectangle(pen, item_rect.X + adorner_offset.X - 1, item_rect.Y + adorner_offset.Y - 1, item_rect.Width + 1, item_rect.Height + 1);
                        extra_highlight_visible = true;
                    }
                    else if (support.IsCursorOverCheckBox(xElement))
                    {
                        CheckButtonElement xCheckButton = ((XRibbonCheckBox)xElement).CheckButton;
                        Rectangle item_rect = view.GetBounds(xCheckButton.Children[xCheckButton.CheckBoxIndex]);
                        // The check box gets a dotted focus rectangle grown by two pixels on each
                        // side, unlike the solid frames used for text parts.
                        ControlPaint.DrawFocusRectangle(graphics, new Rectangle(item_rect.X + adorner_offset.X - 2, item_rect.Y + adorner_offset.Y - 2, item_rect.Width + 4, item_rect.Height + 4));
                        extra_highlight_visible = true;
                    }
                }
            }

            Element item_element = null;

            // A status bar is highlighted by one pane, chosen from the current DesignStage. If the
            // stage is neither pane, item_element stays null and nothing more is drawn.
            C1StatusBar status_bar = (highlight_item as C1StatusBar);
            if (status_bar == null)
                item_element = support.ResolveDropDownElement(highlight_item.ThisElement);
            else
            {
                if (support.DesignStage == DesignStageKind.StatusBarLeftPane)
                    item_element = status_bar.XStatusBar.LeftPaneArea;
                else if (support.DesignStage == DesignStageKind.StatusBarRightPane)
                    item_element = status_bar.XStatusBar.RightPaneArea;

                // Forcing this false makes the pane always get the dotted focus rectangle rather
                // than a solid frame.
                highlight_visible = false;
            }

            // Uses the same visibility and drop-down-pane rules as DrawRectangle.
            if (item_element != null && item_element.IsVisible && item_element.GetParentOfType(typeof(XRibbonDropDownPane)) == null)
            {
                Rectangle item_rect = view.GetBounds(item_element);
                item_rect.X += adorner_offset.X;
                item_rect.Y += adorner_offset.Y;

                // A selection outside the original items gets a dotted focus rectangle. An
                // original item gets a solid frame unless a sub-part frame was already drawn. Grab
                // handles are added in every case.
                if (!highlight_visible)
                    ControlPaint.DrawFocusRectangle(graphics, item_rect);
                else if (!extra_highlight_visible)
                    graphics.DrawRectangle(pen, item_rect.X, item_rect.Y, item_rect.Width - 1, item_rect.Height - 1);

                DrawGrabHandles(graphics, item_rect);
            }
        }
        else
        {
            // Highlight all items
            for (int i = 0; i < support.OriginalItems.Count; ++i)
                DrawRectangle(graphics, support.OriginalItems[i], adorner_offset.X, adorner_offset.Y);
        }
    }

    /// <summary>
    /// point arrives in adorner-window coordinates. The method updates the shared selection and
    /// stage, sets the editor text and returns the cursor. When nothing is hit the cursor stays
    /// null, which the behavior service takes to mean the point is not on this glyph.
    /// </summary>
    override public Cursor GetHitTest(Point point)
    {
        #region Handle Extra-drag

        // While blocked, the method returns at once. Selection, stage and editor text are left
        // untouched.
        if (support.IsBlocked)
            return support.IsPaused ? ImageUtil.DragMoveCursor : Cursors.Arrow;

        #endregion

        // Each call starts from no item and stage None. Whatever is found below is compared with
        // the old values so that only real changes cause invalidation.
        IRibbonItem highlight_item = null;
        DesignStageKind highlight_item_location = DesignStageKind.None;

        IRibbonItem old_item = support.SelectedItem;
        DesignStageKind old_location = support.DesignStage;

        string name_and_type = null;
        Cursor cursor = null;
        RibbonControlBase view = support.DesignSurface;

        bool visible = true;
        // If the surface or any parent control is hidden, nothing is hit-tested. The item then
        // stays null, which clears a previous selection.
        for (Control c = view; c != null; c = c.Parent)
        {
            if (!c.Visible)
            {
                visible = false;
                break;
            }
        }

        if (visible)
        {
            #region Compute item and location

            Point offset = support.Behaviors.ControlToAdornerWindow(view);
            // Converts to control coordinates for HitTest and for the pane-bounds checks below.
            point.X -= offset.X;
            point.Y -= offset.Y;

            // Find deepest hit element
            Element hitted = view.HitTest(point);

            // Walk up to the nearest ribbon element
            while (hitted != null && !(hitted is IRibbonElement))
                hitted = hitted.Parent;

            // Replace XRibbonGroupButton with group
            XRibbonGroupButton groupButton = hitted as XRibbonGroupButton;
            // A group button selects its group instead. groupButton is kept so the group-caption
            // editing stage is not offered when the group is reached through the button.
            if (groupButton != null)
                hitted = groupButton.Group;

            if (hitted != null)
            {
                highlight_item = ((IRibbonElement)hitted).RibbonItem;

                // Only items, groups, tabs and contextual tab groups can be selected. Any other
                // ribbon element hit falls through as if nothing was hit.
                if (!(highlight_item is RibbonItem) && !(highlight_item is RibbonGroup) && !(highlight_item is RibbonTab) && !(highlight_item is RibbonContextualTabGroup))
                    highlight_item = null;
            }

            if (highlight_item != null)
            {
                bool highlight_visible = false;

                // highlight_visible gates every editing stage. It is true only for an item found
                // by reference in OriginalItems that is not the hovered item.
                if (!object.ReferenceEquals(highlight_item, hoveredItem))
                {
                    for (int i = 0; i < support.OriginalItems.Count; ++i)
                    {
                        if (object.ReferenceEquals(support.OriginalItems[i], highlight_item))
                        {
                            highlight_visible = true;
                            break;
                        }
                    }
                }

                if (highlight_item is RibbonContextualTabGroup)
                {
                    RibbonContextualTabGroup group = (RibbonContextualTabGroup)highlight_item;
                    if (highlight_visible && support.IsCursorOverContextualTab(group.XTabGroup))
                    {
                        highlight_item_location = DesignStageKind.ContextTabCaption;
                        name_and_type = DesignStrings.MiscStrings.EditContextTabCaption;
                        cursor = Cursors.IBeam;
                    }
                    else
                    {
                        name_and_type = group.ToString();
                        cursor = Cursors.Arrow;
                    }
                }
                else if (highlight_item is RibbonTab)
                {
                    // A tab can only come from a C1Ribbon surface, so the cast assumes the surface
                    // is one.
                    C1Ribbon ribbon = (C1Ribbon)view;
                    RibbonTab selected = ribbon.SelectedTab;

                    // A tab that is not the selected one is deselected and gets no cursor. Only
                    // the editor text offers switching tab pages.
                    if (selected == null || !object.ReferenceEquals(highlight_item, selected))
                    {
                        highlight_item = null;
                        name_and_type = DesignStrings.MiscStrings.SwitchTabPage;
                    }
                    else if (highlight_visible && support.IsCursorOverTab(((RibbonTab)highlight_item).XRibbonTab))
                    {
                        highlight_item_location = DesignStageKind.TabCaption;
                        name_and_type = DesignStrings.MiscStrings.EditTabCaption;
                        cursor = Cursors.IBeam;
                    }
                    else
                    {
                        name_and_type = selected.ToString();
                        cursor = Cursors.Arrow;
                    }
                }
                else if (highlight_item is RibbonGroup)
                {
                    RibbonGroup group = (RibbonGroup)highlight_item;
                    if (highlight_visible && groupButton == null && support.IsCursorOverGroupLabel(group.XRibbonGroup))
                    {
                        highlight_item_location = DesignStageKind.GroupCaption;
                        name_and_type = DesignStrings.MiscStrings.EditGroupCaption;
                        cursor = Cursors.IBeam;
                    }
                    else
                    {
                        name_and_type = group.ToString();
                        cursor = Cursors.Arrow;
                    }
                }
                else if (highlight_item is RibbonItem)
                {
                    RibbonItem item = (RibbonItem)highlight_item;
                    // Label is tested before text, and text before the check box. The first part
                    // under the cursor wins.
                    if (highlight_visible && support.IsCursorOverLabel(item.XRibbonElement))
                    {
                        highlight_item_location = DesignStageKind.ItemLabel;
                        name_and_type = DesignStrings.MiscStrings.EditItemLabel;
                        cursor = Cursors.IBeam;
                    }
                    else if (highlight_visible && support.IsCursorOverText(item.XRibbonElement))
                    {
                        highlight_item_location = DesignStageKind.ItemText;
                        name_and_type = DesignStrings.MiscStrings.EditItemText;
                        cursor = Cursors.IBeam;
                    }
                    else if (highlight_visible && support.IsCursorOverCheckBox(item.XRibbonElement))
                    {
                        highlight_item_location = DesignStageKind.CheckBox;
                        name_and_type = DesignStrings.MiscStrings.ModifyStateOfCheckBox;
                        cursor = Cursors.Arrow;
                    }
                    else if (item is RibbonQatGroupButton)
                    {
                        name_and_type = ((RibbonQatGroupButton)item).InnerGroup.ToString();
                        cursor = Cursors.Arrow;
                    }
                    else
                    {
                        name_and_type = item.ToString();
                        cursor = Cursors.Arrow;
                    }
                }
            }

            // Check status bar
            if (support.RibbonControl is C1StatusBar && highlight_item_location == DesignStageKind.None)
            {
                bool found_item = false;
                bool found_choice = false;
                bool right_pane = false;

                // Over the bottom bar glyph, the glyph decides the pane. found_choice stays false,
                // so NeedsRefresh is set false.
                if (support.IsCursorOverGlyph(support.BottomBarGlyph))
                {
                    right_pane = support.BottomBarGlyph.InRightPane;
                    found_item = true;
                }
                else if (highlight_item == null)
                {
                    C1StatusBar status_bar = (C1StatusBar)support.DesignSurface;
                    XStatusBar xstatus_bar = status_bar.XStatusBar;

                    if (status_bar.GetBounds(xstatus_bar.LeftPaneArea).Contains(point))
                    {
                        found_choice = true;
                        right_pane = false;
                        found_item = true;
                    }
                    else if (status_bar.GetBounds(xstatus_bar.RightPaneArea).Contains(point))
                    {
                        found_choice = true;
                        right_pane = true;
                        found_item = true;
                    }
                }

                if (found_item)
                {
                    // The status bar itself becomes the selected item, and the stage records the
                    // pane, which Paint later reads.
                    highlight_item = (IRibbonItem)support.RibbonControl;

                    if (!right_pane)
                    {
                        highlight_item_location = DesignStageKind.StatusBarLeftPane;
                        name_and_type = DesignStrings.MiscStrings.SbLeftPaneItems;
                    }
                    else
                    {
                        highlight_item_location = DesignStageKind.StatusBarRightPane;
                        name_and_type = DesignStrings.MiscStrings.SbRightPaneItems;
                    }

                    // True only when the pane was picked by hitting the pane area directly.
                    support.NeedsRefresh = found_choice;

                    cursor = Cursors.Arrow;
                }
            }

            if (highlight_item_location == DesignStageKind.None)
            {
                // The helper glyphs are checked in a fixed order, and the first one under the
                // cursor supplies the item. A found item replaces any ribbon item hit, but the
                // stage stays None.
                IRibbonItem qat_item = null;

                if (support.IsCursorOverGlyph(support.ToolBarGlyph))
                    qat_item = support.ToolBarGlyph.CurrentToggleGroup;
                else if (support.IsCursorOverGlyph(support.GroupGlyph))
                    qat_item = support.GroupGlyph.CurrentToolBar;
                else if (support.IsCursorOverGlyph(support.QatGlyph))
                    qat_item = support.QatGlyph.DisplayedQat;
                else if (support.IsCursorOverGlyph(support.ConfigGlyph))
                    qat_item = support.ConfigGlyph.CurrentTopToolBar;
                else if (support.IsCursorOverGlyph(support.TopBarGlyph))
                    qat_item = support.TopBarGlyph.DisplayedBottomToolBar;
                else if (support.IsCursorOverGlyph(support.ContextGlyph))
                    qat_item = support.ContextGlyph.DisplayedConfigToolBar;

                if (qat_item != null)
                {
                    highlight_item = qat_item;
                    support.NeedsRefresh = false;
                    name_and_type = highlight_item.ToString();
                    cursor = Cursors.Arrow;
                }
            }

            #endregion
        }

        // Updates and invalidates only when the item reference or the stage changed. The non-null
        // helper glyph areas are repainted, along with the old and new item bounds, so Paint can
        // redraw the highlight.
        if (!object.ReferenceEquals(highlight_item, old_item) || highlight_item_location != old_location)
        {
            support.SelectedItem = highlight_item;
            support.DesignStage = highlight_item_location;

            if (support.ToolBarGlyph != null)
                support.InvalidateRect(support.ToolBarGlyph.Bounds);

            if (support.GroupGlyph != null)
                support.InvalidateRect(support.GroupGlyph.Bounds);

            if (support.QatGlyph != null)
                support.InvalidateRect(support.QatGlyph.Bounds);

            if (support.ContextGlyph != null)
                support.InvalidateRect(support.ContextGlyph.Bounds);

            if (support.ConfigGlyph != null)
                support.InvalidateRect(support.ConfigGlyph.Bounds);

            if (support.TopBarGlyph != null)
                support.InvalidateRect(support.TopBarGlyph.Bounds);

            if (support.BottomBarGlyph != null)
                support.InvalidateRect(support.BottomBarGlyph.Bounds);

            // The old item is invalidated only when the item itself changed. A change of stage
            // alone repaints just the current item.
            if (old_item != null && !object.ReferenceEquals(highlight_item, old_item))
                support.InvalidateItemBounds(old_item);

            if (highlight_item != null)
                support.InvalidateItemBounds(highlight_item);
        }

        // The editor text is set on every unblocked call. It is null when nothing was found.
        support.SetEditorText(name_and_type);

        return cursor;
    }
}

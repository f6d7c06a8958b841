/*
 * Provides the design-time mouse behavior for a ribbon or status bar surface. It covers click
 * selection, double-click default actions, in-place text editing, and live drag reordering of
 * tabs, groups and items. Each handler reads the current item from the shared RibbonDesignSupport
 * and coordinates through its IsBlocked and IsPaused flags. A left mouse-down arms a drag by
 * setting IsBlocked. A mouse-move past the system drag threshold sets IsPaused, and each later
 * move shifts the item between collections, until mouse-up commits through EndDrag or Esc cancels
 * it. While dragging, the designer's Esc command is swapped for a cancel handler, and the starting
 * owner, list and index are remembered so that a cancel can put the item back.
 */
using System.ComponentModel;
using C1.Framework;
using C1.Win.Ribbon;

/// <summary>
/// Handles drag and drop for items on Ribbon or Status Bar.
/// </summary>
internal class RibbonDesignBehavior : System.Windows.Forms.Design.Behavior.Behavior
{
    /// <summary>
    /// Shared design-time state and services; every handler gets the selected item, the selection
    /// and menu-command services, the surface and the IsBlocked/IsPaused drag flags from this
    /// object, and dereferences it without a null check.
    /// </summary>
    private RibbonDesignSupport designSupport;
    /// <summary>
    /// Mouse location recorded on a left mouse-down over a draggable item; OnMouseMove measures the
    /// drag threshold from this point.
    /// </summary>
    private System.Drawing.Point dragStart;

    // Saved commands.
    private System.ComponentModel.Design.MenuCommand savedCancelCommand;
    /// <summary>
    /// Esc handler registered in place of savedCancelCommand while a drag runs; it is created once
    /// on the first drag and reused, and its callback cancels the drag. savedCancelCommand holds
    /// whatever KeyCancel command was registered when the drag began, possibly null.
    /// </summary>
    private System.ComponentModel.Design.MenuCommand dragCancelCommand;

    // Saved locations.
    private IRibbonItem originalOwner;
    /// <summary>
    /// Position in the starting list, taken with IndexOfRef or IndexOf when the drag starts;
    /// EndDrag inserts the item back at this index on cancel.
    /// </summary>
    private int originalIndex;
    /// <summary>
    /// Which list of the starting owner held the item; it is set only for item drags, and becomes
    /// RightPaneItems only for a status bar item not found in its Items list.
    /// </summary>
    private ItemListType originalListType;
    /// <summary>
    /// Set after a double-click runs a designer's default action, so that the following mouse-up
    /// only clears it instead of committing a drag or opening an in-place editor.
    /// </summary>
    private bool defaultActionDone;

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonDesignBehavior"/> class.
    /// </summary>
    /// <param name="designer">Designer for drag action.</param>
    public RibbonDesignBehavior(RibbonDesignSupport designer)
    {
        // All services used later come through this object; the drag fields stay at their defaults
        // until the mouse handlers fill them in.
        this.designSupport = designer;
    }

    /// <summary>
    /// Handles mouse down for possible drag action.
    /// </summary>
    /// <param name="g">Glyph that generated the event.</param>
    /// <param name="button">Indicates which mouse buttons are pressed.</param>
    /// <param name="mouseLoc">Mouse location.</param>
    /// <returns>True if the event should be passed on to other behavior; otherwise false.</returns>
    public override bool OnMouseDown(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
    {
        // The item acted on is whatever designSupport reports as selected at mouse-down, not a hit
        // test of mouseLoc. All handlers cast g to RibbonDesignerGlyph, so another glyph type
        // makes the cast throw.
        IRibbonItem item = this.designSupport.SelectedItem;
        ((RibbonDesignerGlyph)g).HoveredItem = null;

        // Select the item under the left or right button.
        if (item != null)
        {
            // Either the left or the right button bit is enough, even when other buttons are
            // pressed as well.
            if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left || (button & System.Windows.Forms.MouseButtons.Right) == System.Windows.Forms.MouseButtons.Right)
            {
                bool isSelected = false;
                // OriginalItems is treated as the selection present before this click; a linear
                // reference search decides whether the item already belongs to it.
                foreach (IRibbonItem selected in this.designSupport.OriginalItems)
                {
                    if (selected == item)
                    {
                        isSelected = true;
                        break;
                    }
                }

                // Select only if the item isn't already selected.
                if (!isSelected)
                {
                    // The selection is cleared first and then replaced with the resolved target.
                    // PendingItem and ActiveItem are non-null only while the second
                    // SetSelectedComponents call runs, so code reacting to that selection change
                    // can see both the clicked item and the component selected for it.
                    this.designSupport.SelectionService.SetSelectedComponents(new System.ComponentModel.IComponent[0], System.ComponentModel.Design.SelectionTypes.Replace);
                    this.designSupport.PendingItem = item;
                    this.designSupport.ActiveItem = this.designSupport.ResolveTargetItem(item);
                    // ResolveTargetItem may return a component other than the clicked item, and
                    // that component is what becomes selected; the cast requires it to be a
                    // Component.
                    this.designSupport.SelectionService.SetSelectedComponents(new System.ComponentModel.IComponent[] { (System.ComponentModel.Component)this.designSupport.ActiveItem }, System.ComponentModel.Design.SelectionTypes.Replace);
                    // Both are reset right after the selection call. The glyph's HoveredItem then
                    // marks this item as just selected, which OnMouseUp uses to skip in-place
                    // editing for this same click.
                    this.designSupport.PendingItem = null;
                    this.designSupport.ActiveItem = null;

                    ((RibbonDesignerGlyph)g).HoveredItem = item;
                }
            }
        }

        // Detect drag start.
        this.designSupport.IsBlocked = false;
        // Both drag flags are cleared on every mouse-down, so a drag state left from an earlier
        // press never carries into this one.
        this.designSupport.IsPaused = false;
        // A drag is armed only for a left press while design-time editing is enabled.
        if (RibbonDesignSupport.DesignTimeEnabled && ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left))
        {
            RibbonItem ribbonItem = item as RibbonItem;
            // Draggable means a ribbon item not owned by a RibbonQat whose element reports
            // IsDraggable, or any tab or group. Tabs of a contextual tab group are armed here but
            // are rejected when OnMouseMove decides whether to start.
            if ((ribbonItem != null && !(ribbonItem.ItemOwner is RibbonQat) && ribbonItem.XRibbonElement.IsDraggable) || (item is RibbonTab) || (item is RibbonGroup))
            {
                // dragStart becomes the reference point for the threshold test, and IsBlocked
                // marks the drag as armed but not yet started.
                this.dragStart = mouseLoc;
                this.designSupport.IsBlocked = true;
            }
        }

        return base.OnMouseDown(g, button, mouseLoc);
    }

    /// <summary>
    /// Handles double click.
    /// </summary>
    /// <param name="g">Glyph that generated the event.</param>
    /// <param name="button">Indicates which mouse buttons are pressed.</param>
    /// <param name="mouseLoc">Mouse location.</param>
    /// <returns>True if the event should be passed on to other behavior; otherwise false.</returns>
    public override bool OnMouseDoubleClick(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
    {
        // Only a left double-click runs a default action; other buttons go straight to the base.
        if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
        {
            System.ComponentModel.Component component = this.designSupport.ResolveTargetItem(this.designSupport.SelectedItem) as System.ComponentModel.Component;
            // TypeDescriptor.GetDefaultEvent returns null for components without a default event,
            // and such components are skipped.
            if (component != null && System.ComponentModel.TypeDescriptor.GetDefaultEvent(component) != null)
            {
                // ComponentDesigner.DoDefaultAction creates or shows a handler for the default
                // event. The flag is set only when a ComponentDesigner was found and the action
                // ran.
                System.ComponentModel.Design.ComponentDesigner designer = this.designSupport.DesignerHost.GetDesigner(component) as System.ComponentModel.Design.ComponentDesigner;
                if (designer != null)
                {
                    designer.DoDefaultAction();
                    this.defaultActionDone = true;
                }
            }
        }

        return base.OnMouseDoubleClick(g, button, mouseLoc);
    }
    
    /// <summary>
    /// Handles mouse up for possible edit action.
    /// </summary>
    /// <param name="g">Glyph that generated the event.</param>
    /// <param name="button">Indicates which mouse buttons are pressed.</param>
    /// <returns>True if the event should be passed on to other behavior; otherwise false.</returns>
    public override bool OnMouseUp(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button)
    {
        // Only left releases finish a drag or open an editor; any other button just clears
        // HoveredItem.
        if ((button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
        {
            // Releasing disarms an armed drag whether or not it ever started.
            this.designSupport.IsBlocked = false;

            // Each release has exactly one outcome: consume the double-click flag, commit a
            // running drag, or try in-place editing.
            if (this.defaultActionDone)
            {
                this.defaultActionDone = false;
            }
            else if (this.designSupport.IsPaused)
            {
                // The item already sits in its final place because OnMouseMove moved it live, so a
                // commit only restores the Esc command and clears the flags.
                this.EndDrag(true);
            }
            else
            {
                IRibbonItem item = this.designSupport.SelectedItem;
                // HoveredItem equals the item only when this press newly selected it. The first
                // click therefore only selects, and a later click on the already selected item
                // edits.
                if (item != null && item != ((RibbonDesignerGlyph)g).HoveredItem && RibbonDesignSupport.DesignTimeEnabled)
                {
                    // Edit the element only if it had a prior selection.
                    bool wasSelected = false;
                    // This is the same membership test against OriginalItems as in OnMouseDown,
                    // repeated at release time.
                    for (int index = 0; index < this.designSupport.OriginalItems.Count; index++)
                    {
                        if (this.designSupport.OriginalItems[index] == item)
                        {
                            wasSelected = true;
                            break;
                        }
                    }

                    if (wasSelected)
                    {
                        Element element = this.designSupport.SelectedItem.ThisElement;
                        // The group-button test uses the drop-down-resolved element, while the
                        // later cases test the element itself; a match here opens no editor.
                        if (this.designSupport.ResolveDropDownElement(element) is XRibbonGroupButton)
                        {
                            // Ignore group buttons.
                        }
                        else if (element is XRibbonTab)
                        {
                            XRibbonTab tab = element as XRibbonTab;
                            // The editor opens only when the pointer is over the tab and its
                            // caption is visible. Its bounds come from the caption element
                            // measured on the design surface.
                            if (this.designSupport.IsCursorOverTab(tab) && tab.TextElement.Visible)
                            {
                                System.Drawing.Rectangle bounds = this.designSupport.DesignSurface.GetBounds(tab.TextElement);
                                // ShowInplaceEditor gets the property name to edit, the area to
                                // cover and the item's font, so the edit box overlays the caption
                                // in matching type.
                                this.designSupport.ShowInplaceEditor("Text", bounds, RibbonUtil.GetFont(tab.RibbonItem));
                            }
                        }
                        else if (element is XRibbonContextualTabGroup)
                        {
                            XRibbonContextualTabGroup tabGroup = element as XRibbonContextualTabGroup;
                            // Contextual tab groups edit Text the same way, using the group's own
                            // caption element and visibility.
                            if (this.designSupport.IsCursorOverContextualTab(tabGroup) && tabGroup.TextElement.Visible)
                            {
                                System.Drawing.Rectangle bounds = this.designSupport.DesignSurface.GetBounds(tabGroup.TextElement);
                                this.designSupport.ShowInplaceEditor("Text", bounds, RibbonUtil.GetFont(tabGroup.RibbonItem));
                            }
                        }
                        else if (element is XRibbonGroup)
                        {
                            XRibbonGroup group = element as XRibbonGroup;
                            // For groups, only a hit on the group label opens the Text editor;
                            // unlike tabs, the label's visibility is not tested.
                            if (this.designSupport.IsCursorOverGroupLabel(group))
                            {
                                System.Drawing.Rectangle bounds = this.designSupport.DesignSurface.GetBounds(group.LabelElement);
                                this.designSupport.ShowInplaceEditor("Text", bounds, RibbonUtil.GetFont(group.RibbonItem));
                            }
                        }
                        else if (element is XRibbonElement)
                        {
                            XRibbonElement ribbonElement = element as XRibbonElement;
                            // Checks run in order (text, then label, then check box), and only the
                            // first match acts.
                            if (this.designSupport.IsCursorOverText(ribbonElement))
                            {
                                // The text property may be wrapped, so unwrap it before returning.
                                if (ribbonElement is XRibbonButton)
                                {
                                    (ribbonElement as XRibbonButton).UnwrapText();
                                }
                                else if (ribbonElement is XRibbonMenu)
                                {
                                    (ribbonElement as XRibbonMenu).UnwrapText();
                                }
                                else if (ribbonElement is XRibbonGallery)
                                {
                                    (ribbonElement as XRibbonGallery).UnwrapText();
                                }
                                else if (ribbonElement is XRibbonSplitButton)
                                {
                                    (ribbonElement as XRibbonSplitButton).UnwrapText();
                                }
                                // Pending window messages are processed after the unwrap, so
                                // GetTextRect runs only once those messages have been handled.
                                System.Windows.Forms.Application.DoEvents();

                                // The rectangle and font come from the element's own GetTextRect
                                // and GetTextFont, not from surface bounds as for tabs and groups.
                                System.Drawing.Rectangle bounds = ribbonElement.GetTextRect(this.designSupport.DesignSurface);
                                this.designSupport.ShowInplaceEditor("Text", bounds, ribbonElement.GetTextFont());
                            }
                            else if (this.designSupport.IsCursorOverLabel(ribbonElement))
                            {
                                // Label is a separate property from Text, with its own rectangle
                                // and font.
                                System.Drawing.Rectangle bounds = ribbonElement.GetLabelRect(this.designSupport.DesignSurface);
                                this.designSupport.ShowInplaceEditor("Label", bounds, ribbonElement.GetLabelFont());
                            }
                            else if (this.designSupport.IsCursorOverCheckBox(ribbonElement))
                            {
                                // The cast assumes that a check-box hit means the selected item is
                                // a RibbonCheckBox; any other selected type makes it throw.
                                RibbonCheckBox checkBox = (RibbonCheckBox)this.designSupport.SelectedItem;
                                // A click on the box toggles Checked through the descriptor from
                                // FindProperty instead of direct assignment; for example, Checked
                                // false is set to true.
                                this.designSupport.FindProperty(checkBox, "Checked").SetValue(checkBox, !checkBox.Checked);
                            }
                        }
                    }
                }
            }
        }

        ((RibbonDesignerGlyph)g).HoveredItem = null;
        // HoveredItem is cleared on every release, so the next click starts with no item marked as
        // just selected.
        return base.OnMouseUp(g, button);
    }

    /// <summary>
    /// Handles mouse leave for editing state and possible drag state.
    /// </summary>
    /// <param name="g">Glyph that generated the event.</param>
    /// <returns>True if the event should be passed on to other behavior; otherwise false.</returns>
    public override bool OnMouseLeave(System.Windows.Forms.Design.Behavior.Glyph g)
    {
        // Leaving the surface hides the drop-down editing hint; a drag in progress is not ended
        // here.
        this.designSupport.SetActiveDropDown(null);

        return base.OnMouseLeave(g);
    }

    /// <summary>
    /// Handles mouse move for editing state and possible move action.
    /// </summary>
    /// <param name="g">Glyph that generated the event.</param>
    /// <param name="button">Indicates which mouse buttons are pressed.</param>
    /// <param name="mouseLoc">Mouse location.</param>
    /// <returns>True if the event should be passed on to other behavior; otherwise false.</returns>
    public override bool OnMouseMove(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
    {
        IRibbonItem item = this.designSupport.SelectedItem;
        // With nothing selected, or with the status bar itself selected, there is no hint and no
        // drag.
        if (item == null || item is C1StatusBar)
        {
            return base.OnMouseMove(g, button, mouseLoc);
        }

        // The drop-down-resolved element is used only for the hover hint below.
        Element element = this.designSupport.ResolveDropDownElement(item.ThisElement);

        // Without the left button the pointer is only hovering, so only the hint is updated.
        if ((button & System.Windows.Forms.MouseButtons.Left) != System.Windows.Forms.MouseButtons.Left)
        {
            // Check to see whether we should show the editing hint.
            XRibbonDropDownBase dropDown = element as XRibbonDropDownBase;
            // The hint shows only while the pointer is over the drop-down's spot; otherwise null
            // clears it.
            if (!this.designSupport.IsCursorOverDropDownSpot(dropDown))
            {
                dropDown = null;
            }

            this.designSupport.SetActiveDropDown(dropDown);
        }
        else
        {
            // Hide editing hint while drag-drop operation is in progress.
            this.designSupport.SetActiveDropDown(null);

            // view is the ribbon or status bar surface that the hit test and tab collection are
            // read from.
            RibbonControlBase view = this.designSupport.DesignSurface;
            // Drag logic runs only when a mouse-down armed it; a left-button move that began
            // elsewhere changes nothing.
            if (this.designSupport.IsBlocked)
            {
                // Both descriptors stay null unless a branch below finds the collection
                // properties; a null one skips that move.
                PropertyDescriptor sourceProperty = null;
                PropertyDescriptor targetProperty = null;

                RibbonItem ribbonItem = item as RibbonItem;

                // Check to see whether drag should start.
                if (!this.designSupport.IsPaused)
                {
                    // Same draggable test as in OnMouseDown, except that tabs owned by a
                    // RibbonContextualTabGroup are excluded, so such a tab stays armed but never
                    // starts dragging.
                    if ((ribbonItem != null && !(ribbonItem.ItemOwner is RibbonQat) && ribbonItem.XRibbonElement.IsDraggable) || (item is RibbonTab && !(item.Owner is RibbonContextualTabGroup)) || (item is RibbonGroup))
                    {
                        // Start dragging after moving the mouse by the allotted amount.
                        System.Drawing.Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
                        // Movement on either axis is enough. For example, with DragSize 4 by 4 and
                        // dragStart at (10,10), a move to (12,14) starts the drag because |14-10|
                        // is 4, while (13,13) does not. Once started, IsPaused stays true until
                        // EndDrag.
                        if (System.Math.Abs(mouseLoc.X - this.dragStart.X) >= dragSize.Width || System.Math.Abs(mouseLoc.Y - this.dragStart.Y) >= dragSize.Height)
                        {
                            this.designSupport.DesignerClient.HideMainFloatie();

                            // Save and disable the Esc command.
                            System.ComponentModel.Design.IMenuCommandService menuCommands = this.designSupport.MenuCommandService;
                            // The current KeyCancel command, possibly null, is saved so EndDrag
                            // can put it back.
                            this.savedCancelCommand = menuCommands.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel);
                            // The cancel command is built once and reused by later drags.
                            if (this.dragCancelCommand == null)
                            {
                                this.dragCancelCommand = new System.ComponentModel.Design.MenuCommand(this.OnDragCancel, System.Windows.Forms.Design.MenuCommands.KeyCancel);
                            }
                            // The saved command is removed first, so the drag's handler is the one
                            // registered for KeyCancel while dragging.
                            if (this.savedCancelCommand != null)
                            {
                                menuCommands.RemoveCommand(this.savedCancelCommand);
                            }
                            menuCommands.AddCommand(this.dragCancelCommand);

                            // Record initial position.
                            if (item is RibbonTab)
                            {
                                // Tabs record only their index in the ribbon's Tabs; originalOwner
                                // keeps whatever value it had before.
                                this.originalIndex = ((C1Ribbon)view).Tabs.IndexOf(item as RibbonTab);
                            }
                            else if (item is RibbonGroup)
                            {
                                RibbonGroup group = item as RibbonGroup;
                                // A group's starting owner is its TabDirect tab, and its index is
                                // its reference position in that tab's Groups.
                                RibbonTab tab = group.TabDirect;
                                this.originalOwner = tab;
                                this.originalIndex = tab.Groups.IndexOfRef(group);
                            }
                            else if (item is RibbonItem)
                            {
                                // Items start with the Items list of their ItemOwner; a negative
                                // IndexOfRef result means the item isn't in that list.
                                this.originalOwner = (item as RibbonItem).ItemOwner;
                                this.originalListType = ItemListType.Items;
                                RibbonItemCollection items = (RibbonItemCollection)this.originalOwner.GetItems(ItemListType.Items);

                                this.originalIndex = items.IndexOfRef(ribbonItem);
                                // A status bar item not found in Items is looked up in
                                // RightPaneItems, and originalListType switches to match.
                                if (this.originalIndex < 0 && this.originalOwner is C1StatusBar)
                                {
                                    this.originalListType = ItemListType.RightPaneItems;
                                    items = (RibbonItemCollection)this.originalOwner.GetItems(ItemListType.RightPaneItems);

                                    this.originalIndex = items.IndexOfRef(ribbonItem);
                                }
                            }

                            // Dragging.
                            this.designSupport.IsPaused = true;
                        }
                    }
                }

                // Reset target indexes.
                if (this.designSupport.IsPaused)
                {
                    // AdornerOffset is subtracted to bring mouseLoc into the coordinates used by
                    // view's hit test and pane bounds; for example, mouseLoc (120,40) with offset
                    // (20,10) tests (100,30).
                    System.Drawing.Point offset = this.designSupport.AdornerOffset;
                    System.Drawing.Point location = new System.Drawing.Point(mouseLoc.X - offset.X, mouseLoc.Y - offset.Y);

                    // Locate any valid target.
                    Element hit = view.HitTest(location);
                    // The hit may be an inner part of an element, so parents are walked up to the
                    // first IRibbonElement; reaching null means there is no target.
                    while (hit != null && !(hit is IRibbonElement))
                    {
                        hit = hit.Parent;
                    }

                    // target is the ribbon item of that element, or null when the pointer is over
                    // nothing usable.
                    IRibbonItem target = (hit != null ? (hit as IRibbonElement).RibbonItem : null);

                    // Check for item added to status bar.
                    C1StatusBar statusBar = this.designSupport.RibbonControl as C1StatusBar;
                    // On a status bar, every move of a dragged ribbon item goes through this
                    // branch and none of the later ones.
                    if (statusBar != null && ribbonItem != null)
                    {
                        IRibbonItem targetOwner = null;
                        ItemListType targetListType = ItemListType.Items;
                        // The defaults describe the left pane at index 0; targetOwner stays null
                        // unless a valid spot is found.
                        int targetIndex = 0;
                        RibbonItemCollectionBase items;

                        // No target, or a target without an owner, is treated as empty pane space.
                        if (target == null || target.Owner == null)
                        {
                            // Item may have been dragged out of the list.
                            if (statusBar.GetBounds(statusBar.XStatusBar.LeftPaneArea).Contains(location))
                            {
                                // Dropping on empty pane space appends to that pane, but only if
                                // the item isn't already in it; for example, with three left items
                                // targetIndex becomes 3.
                                if (statusBar.LeftPaneItems.IndexOfRef(ribbonItem) < 0)
                                {
                                    targetOwner = statusBar;
                                    targetIndex = statusBar.LeftPaneItems.Count;
                                }
                            }
                            else if (statusBar.GetBounds(statusBar.XStatusBar.RightPaneArea).Contains(location))
                            {
                                if (statusBar.RightPaneItems.IndexOfRef(ribbonItem) < 0)
                                {
                                    targetOwner = statusBar;
                                    targetListType = ItemListType.RightPaneItems;
                                    targetIndex = statusBar.RightPaneItems.Count;
                                }
                            }
                        }
                        else if (target is RibbonItem)
                        {
                            RibbonItem targetItem = target as RibbonItem;
                            // Over another item, that item's Owner becomes the target owner and
                            // its own position becomes the target index.
                            targetOwner = target.Owner;

                            items = targetOwner.GetItems(ItemListType.Items);
                            int index = items.IndexOfRef(targetItem);
                            if (index >= 0)
                            {
                                targetIndex = index;
                            }
                            else
                            {
                                // If the target isn't in its owner's Items, RightPaneItems is
                                // tried; when it is in neither list, there is no valid target.
                                items = targetOwner.GetItems(ItemListType.RightPaneItems);
                                index = items.IndexOfRef(targetItem);
                                if (index >= 0)
                                {
                                    targetListType = ItemListType.RightPaneItems;
                                    targetIndex = index;
                                }
                                else
                                {
                                    targetOwner = null;
                                }
                            }
                        }

                        // Adjust the list.
                        if (targetOwner is C1StatusBar || (targetOwner is RibbonItem && (targetOwner as RibbonItem).XRibbonElement.CanAcceptDrop(ribbonItem.XRibbonElement)))
                        {
                            // Remove item from existing list.
                            IRibbonItem sourceOwner = ribbonItem.ItemOwner;
                            // The move goes ahead only when the target is the status bar itself or
                            // an item whose element CanAcceptDrop the dragged element. The source
                            // position is found with the same Items-then-RightPaneItems search.
                            ItemListType sourceListType = ItemListType.Items;
                            int sourceIndex = 0;

                            items = sourceOwner.GetItems(ItemListType.Items);
                            sourceIndex = items.IndexOfRef(ribbonItem);
                            if (sourceIndex < 0)
                            {
                                items = sourceOwner.GetItems(ItemListType.RightPaneItems);
                                sourceIndex = items.IndexOfRef(ribbonItem);
                                if (sourceIndex >= 0)
                                {
                                    sourceListType = ItemListType.RightPaneItems;
                                }
                            }

                            // When the source and target match, nothing changes, so repeated moves
                            // over the same spot don't remove and reinsert the item.
                            if (sourceOwner != targetOwner || sourceIndex != targetIndex || sourceListType != targetListType)
                            {
                                // Get properties for events.
                                if (sourceOwner == statusBar)
                                {
                                    // Status bar lists map to LeftPaneItems or RightPaneItems. Any
                                    // other owner is only given an Items descriptor, so a
                                    // RightPaneItems list there leaves the descriptor null and
                                    // skips the move.
                                    sourceProperty = this.designSupport.FindProperty(statusBar, sourceListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
                                }
                                else if (sourceListType == ItemListType.Items)
                                {
                                    sourceProperty = this.designSupport.FindProperty((Component)sourceOwner, "Items");
                                }

                                if (targetOwner == statusBar)
                                {
                                    targetProperty = this.designSupport.FindProperty(statusBar, targetListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
                                }
                                else if (targetListType == ItemListType.Items)
                                {
                                    targetProperty = this.designSupport.FindProperty((Component)targetOwner, "Items");
                                }

                                // The item must have been found in its source list, and both
                                // properties must have resolved.
                                if (sourceIndex >= 0 && sourceProperty != null && targetProperty != null)
                                {
                                    // If the change is refused, the handler returns true at once
                                    // without calling the base, leaving the item where it is.
                                    if (!this.designSupport.TryNotifyChanging((Component)sourceOwner, sourceProperty))
                                    {
                                        return true;
                                    }

                                    // items still refers to the source list found above.
                                    // HoldQatItems is set to true only around the removal and is
                                    // cleared before any insert.
                                    items.HoldQatItems = true;
                                    items.RemoveAt(sourceIndex);
                                    items.HoldQatItems = false;

                                    // Add item to new list.
                                    if (sourceOwner != targetOwner || sourceListType != targetListType)
                                    {
                                        // Across owners or lists, the source change is reported as
                                        // finished before the target change begins; the result of
                                        // the second TryNotifyChanging is not checked.
                                        this.designSupport.NotifyChanged((Component)sourceOwner, sourceProperty);
                                        this.designSupport.TryNotifyChanging((Component)targetOwner, targetProperty);

                                        items = targetOwner.GetItems(targetListType);
                                    }

                                    // targetIndex was taken before removal, so within one list the
                                    // item lands after a later target and before an earlier one.
                                    // Example: in [A,B,C,D], dragging B over D (3) removes to
                                    // [A,C,D] and inserts to [A,C,D,B]; dragging D over B (1)
                                    // gives [A,B,C], then [A,D,B,C].
                                    items.Insert(targetIndex, ribbonItem);
                                    this.designSupport.NotifyChanged((Component)targetOwner, targetProperty);
                                }
                            }
                        }
                    }
                    // Check for item added to tab.
                    else if (target is RibbonTab && !(target.Owner is RibbonContextualTabGroup))
                    {
                        RibbonTab tab = target as RibbonTab;
                        // A tab dropped on another tab is reordered; any other dragged item over a
                        // tab only switches which tab is shown.
                        if (item is RibbonTab && target != item)
                        {
                            // Insert tab in position.
                            RibbonTabCollection tabs = (view as C1Ribbon).Tabs;
                            // The index is read before removal. Example: in [T0,T1,T2], dragging
                            // T0 over T2 gives index 2; removal leaves [T1,T2], and inserting at 2
                            // gives [T1,T2,T0].
                            int index = tabs.IndexOf(tab);

                            // Tab order is reported through TryNotifyPropertyChanging for Tabs
                            // with no component argument; a refusal returns true without calling
                            // the base.
                            if (!this.designSupport.TryNotifyPropertyChanging("Tabs"))
                            {
                                return true;
                            }

                            tabs.HoldQatItems = true;
                            tabs.Remove(item as RibbonTab);
                            tabs.Insert(index, item as RibbonTab);
                            tabs.HoldQatItems = false;

                            this.designSupport.NotifyPropertyChanged("Tabs");
                        }
                        else
                        {
                            // Make sure correct tab is shown.
                            (view as C1Ribbon).SelectedTab = tab;

                            // A group is dropped onto a tab directly only when that tab has no
                            // groups; tabs with groups receive a group when it is dragged over one
                            // of their groups in the group branch.
                            if (item is RibbonGroup && tab.Groups.Count == 0)
                            {
                                RibbonGroup group = item as RibbonGroup;
                                // The group's current tab is the source; the group is removed
                                // there and reported before it is added to the empty tab.
                                RibbonTab oldTab = group.TabDirect;

                                sourceProperty = this.designSupport.FindProperty(oldTab, "Groups");
                                targetProperty = this.designSupport.FindProperty(tab, "Groups");
                                if (sourceProperty != null && targetProperty != null)
                                {
                                    // Remove existing group.
                                    if (!this.designSupport.TryNotifyChanging(oldTab, sourceProperty))
                                    {
                                        return true;
                                    }

                                    oldTab.Groups.HoldQatItems = true;
                                    oldTab.Groups.RemoveRef(group);
                                    oldTab.Groups.HoldQatItems = false;

                                    this.designSupport.NotifyChanged(oldTab, sourceProperty);

                                    // Add the group into the empty tab.
                                    this.designSupport.TryNotifyChanging(tab, targetProperty);
                                    // Add appends, which means position 0 in the empty tab.
                                    tab.Groups.Add(group);
                                    this.designSupport.NotifyChanged(tab, targetProperty);
                                }
                            }
                        }
                    }
                    // Check for item added to a different tab or group.
                    else if (item is RibbonGroup)
                    {
                        // Targets are walked up by ItemOwner until the owner is no longer a
                        // RibbonItem, so hovering any item inside a group targets that group.
                        while (target is RibbonItem)
                        {
                            target = (target as RibbonItem).ItemOwner;
                        }

                        RibbonGroup group = target as RibbonGroup;
                        // Only a group other than the dragged one counts as a target; any other
                        // result of the walk means no move.
                        if (group != null && target != item)
                        {
                            // Insert item into position.
                            RibbonTab tab = group.TabDirect;
                            // Index of the hovered group in its tab, read before the dragged group
                            // is removed; within one tab, the same after/before shift as for tabs
                            // applies.
                            int index = tab.Groups.IndexOfRef(group);

                            group = item as RibbonGroup;
                            RibbonTab oldTab = group.TabDirect;

                            sourceProperty = this.designSupport.FindProperty(oldTab, "Groups");
                            targetProperty = this.designSupport.FindProperty(tab, "Groups");
                            if (sourceProperty != null && targetProperty != null)
                            {
                                // Remove old group.
                                if (!this.designSupport.TryNotifyChanging(oldTab, sourceProperty))
                                {
                                    return true;
                                }

                                // Changing is raised for the source and, only when it differs, for
                                // the target; Changed follows the same pattern after the move.
                                if (tab != oldTab)
                                {
                                    this.designSupport.TryNotifyChanging(tab, targetProperty);
                                }

                                // Removal and insert both happen before any Changed notification,
                                // unlike the item branches, which report the source between them.
                                oldTab.Groups.HoldQatItems = true;
                                oldTab.Groups.RemoveRef(group);
                                oldTab.Groups.HoldQatItems = false;

                                // Add new group into position.
                                tab.Groups.Insert(index, group);

                                this.designSupport.NotifyChanged(oldTab, sourceProperty);
                                if (tab != oldTab)
                                {
                                    this.designSupport.NotifyChanged(tab, targetProperty);
                                }
                            }
                        }
                    }
                    // Check for item added to a different element.
                    else if (ribbonItem != null && target is RibbonItem && target != item)
                    {
                        RibbonItem targetItem = target as RibbonItem;
                        IRibbonItem owner = targetItem.ItemOwner;

                        // A dragged RibbonToolBar is placed next to the outermost item: the target
                        // is walked up until its owner is no longer a RibbonItem.
                        if (item is RibbonToolBar)
                        {
                            while (owner is RibbonItem)
                            {
                                targetItem = owner as RibbonItem;
                                owner = targetItem.ItemOwner;
                            }
                        }

                        // Items can drop into a group, or into an item whose element CanAcceptDrop
                        // the dragged element; other owners are ignored.
                        if (owner is RibbonGroup || (owner is RibbonItem && (owner as RibbonItem).XRibbonElement.CanAcceptDrop(ribbonItem.XRibbonElement)))
                        {
                            // Insert item into position in new location.
                            RibbonItemCollection items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
                            // The target position is read from the new owner's Items before
                            // removal, so within one owner the same after/before shift applies.
                            int index = items.IndexOfRef(targetItem);

                            // Remove existing item.
                            IRibbonItem oldOwner = ribbonItem.ItemOwner;

                            // Both owners are cast to Component to find their Items property; a
                            // null descriptor skips the move.
                            sourceProperty = this.designSupport.FindProperty((Component)oldOwner, "Items");
                            targetProperty = this.designSupport.FindProperty((Component)owner, "Items");
                            if (sourceProperty != null && targetProperty != null)
                            {
                                if (!this.designSupport.TryNotifyChanging((Component)oldOwner, sourceProperty))
                                {
                                    return true;
                                }

                                // items is re-read from the old owner, so the removal hits the
                                // list that holds the item, not the target list.
                                items = (RibbonItemCollection)oldOwner.GetItems(ItemListType.Items);
                                items.HoldQatItems = true;
                                items.RemoveRef(ribbonItem);
                                items.HoldQatItems = false;

                                // Add item to new location.
                                if (oldOwner != owner)
                                {
                                    // Across owners, the old owner's change is reported before the
                                    // new owner's begins, and that second TryNotifyChanging result
                                    // is not checked.
                                    this.designSupport.NotifyChanged((Component)oldOwner, sourceProperty);
                                    this.designSupport.TryNotifyChanging((Component)owner, targetProperty);

                                    items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
                                }

                                items.Insert(index, ribbonItem);

                                this.designSupport.NotifyChanged((Component)owner, targetProperty);
                            }
                        }
                    }
                    // Check for item added to an empty group.
                    else if (ribbonItem != null && target is RibbonGroup)
                    {
                        RibbonGroup group = target as RibbonGroup;
                        // Only an empty group accepts a direct drop; a group with items is reached
                        // by hovering one of its items.
                        if (group.Items.Count == 0)
                        {
                            IRibbonItem oldOwner = ribbonItem.ItemOwner;

                            sourceProperty = this.designSupport.FindProperty((Component)oldOwner, "Items");
                            targetProperty = this.designSupport.FindProperty(group, "Items");
                            if (sourceProperty != null && targetProperty != null)
                            {
                                // Remove existing item.
                                if (!this.designSupport.TryNotifyChanging((Component)oldOwner, sourceProperty))
                                {
                                    return true;
                                }

                                RibbonItemCollection items = (RibbonItemCollection)oldOwner.GetItems(ItemListType.Items);
                                items.HoldQatItems = true;
                                items.RemoveRef(ribbonItem);
                                items.HoldQatItems = false;

                                this.designSupport.NotifyChanged((Component)oldOwner, sourceProperty);

                                // Add the item into the empty group.
                                this.designSupport.TryNotifyChanging(group, targetProperty);
                                // Add appends, making the dragged item the group's only item.
                                group.Items.Add(ribbonItem);
                                this.designSupport.NotifyChanged(group, targetProperty);
                            }
                        }
                    }
                }
            }
        }

        return base.OnMouseMove(g, button, mouseLoc);
    }

    // Restore commands and return to old position.
    private void OnDragCancel(object sender, System.EventArgs e)
    {
        // Esc during a drag cancels it and puts the item back where it started.
        this.EndDrag(false);
    }

    // Handles drag end.
    private void EndDrag(bool commit)
    {
        // Commands are restored first, on both the commit and the cancel path.
        System.ComponentModel.Design.IMenuCommandService menuCommands = this.designSupport.MenuCommandService;
        menuCommands.RemoveCommand(this.dragCancelCommand);
        // The saved command is re-added only if no KeyCancel command is registered now, so a
        // second KeyCancel command is never added.
        if (this.savedCancelCommand != null && menuCommands.FindCommand(System.Windows.Forms.Design.MenuCommands.KeyCancel) == null)
        {
            menuCommands.AddCommand(this.savedCancelCommand);
        }

        // A commit leaves the item where the last mouse move put it; a cancel moves it back to
        // originalOwner, originalListType and originalIndex.
        if (!commit)
        {
            RibbonControlBase view = this.designSupport.DesignSurface;
            IRibbonItem item = this.designSupport.SelectedItem;
            C1StatusBar statusBar = this.designSupport.RibbonControl as C1StatusBar;

            // On a status bar the item is located again with the Items-then-RightPaneItems search
            // used during the drag; the cast assumes the selected item is a RibbonItem.
            if (statusBar != null)
            {
                RibbonItem ribbonItem = (RibbonItem)item;
                IRibbonItem owner = ribbonItem.ItemOwner;
                ItemListType listType = ItemListType.Items;
                int index = 0;

                RibbonItemCollectionBase items = owner.GetItems(ItemListType.Items);
                index = items.IndexOfRef(ribbonItem);
                if (index < 0)
                {
                    items = owner.GetItems(ItemListType.RightPaneItems);
                    index = items.IndexOfRef(ribbonItem);
                    if (index >= 0)
                    {
                        listType = ItemListType.RightPaneItems;
                    }
                }

                // A different list counts only when the item was found both now and at the start;
                // an owner or index difference always triggers a move back.
                if (owner != this.originalOwner || index != this.originalIndex || (listType != this.originalListType && index >= 0 && this.originalIndex >= 0))
                {
                    PropertyDescriptor currentProperty = null;
                    PropertyDescriptor originalProperty = null;

                    if (owner == statusBar)
                    {
                        // The property names follow the same mapping as in OnMouseMove, and a
                        // RightPaneItems list outside the status bar leaves the descriptor null.
                        currentProperty = this.designSupport.FindProperty(statusBar, listType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
                    }
                    else if (listType == ItemListType.Items)
                    {
                        currentProperty = this.designSupport.FindProperty((Component)owner, "Items");
                    }

                    if (this.originalOwner == statusBar)
                    {
                        originalProperty = this.designSupport.FindProperty(statusBar, this.originalListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems");
                    }
                    else if (this.originalListType == ItemListType.Items)
                    {
                        originalProperty = this.designSupport.FindProperty((Component)this.originalOwner, "Items");
                    }

                    // The result of TryNotifyChanging is not checked on this path; once both
                    // descriptors exist, the item is moved back regardless.
                    if (originalProperty != null && currentProperty != null)
                    {
                        this.designSupport.TryNotifyChanging((Component)owner, currentProperty);

                        items.HoldQatItems = true;
                        // The item is removed from its current list and inserted into the original
                        // list at the saved index; across lists, the current Changed comes before
                        // the original Changing.
                        items.RemoveAt(index);
                        items.HoldQatItems = false;

                        if (owner != this.originalOwner || listType != this.originalListType)
                        {
                            this.designSupport.NotifyChanged((Component)owner, currentProperty);
                            this.designSupport.TryNotifyChanging((Component)this.originalOwner, originalProperty);

                            items = this.originalOwner.GetItems(this.originalListType);
                        }

                        items.Insert(this.originalIndex, ribbonItem);

                        this.designSupport.NotifyChanged((Component)this.originalOwner, originalProperty);
                    }
                }
            }
            else if (item is RibbonTab)
            {
                RibbonTabCollection tabs = (view as C1Ribbon).Tabs;
                int index = tabs.IndexOf(item as RibbonTab);

                // A tab is moved back only when its index differs; originalOwner isn't used for
                // tabs.
                if (index != this.originalIndex)
                {
                    // Move tab to saved position.
                    if (!this.designSupport.TryNotifyPropertyChanging("Tabs"))
                    {
                        // Returning here also skips clearing IsPaused and IsBlocked at the end of
                        // the method.
                        return;
                    }

                    tabs.HoldQatItems = true;
                    // RemoveAt, then Insert at the saved index. Example: T0 that moved from 0 to 2
                    // in [T1,T2,T0] goes back by removing at 2 and inserting at 0.
                    tabs.RemoveAt(index);
                    tabs.Insert(this.originalIndex, item as RibbonTab);
                    tabs.HoldQatItems = false;

                    this.designSupport.NotifyPropertyChanged("Tabs");
                }
            }
            else if (item is RibbonGroup)
            {
                RibbonGroup group = item as RibbonGroup;
                RibbonTab tab = group.TabDirect;
                // For groups, originalOwner was set to the starting tab when the drag began.
                RibbonTab originalTab = this.originalOwner as RibbonTab;
                int index = tab.Groups.IndexOfRef(group);
                if ((tab != originalTab || index != this.originalIndex))
                {
                    PropertyDescriptor currentProperty = this.designSupport.FindProperty(tab, "Groups");
                    PropertyDescriptor originalProperty = this.designSupport.FindProperty(originalTab, "Groups");
                    if (currentProperty != null && originalProperty != null)
                    {
                        // Unlike the item paths, a refused change here returns, which also skips
                        // clearing the flags at the end.
                        if (!this.designSupport.TryNotifyChanging(tab, currentProperty))
                        {
                            return;
                        }

                        if (tab != originalTab)
                        {
                            this.designSupport.TryNotifyChanging(originalTab, originalProperty);
                        }

                        tab.Groups.HoldQatItems = true;
                        tab.Groups.RemoveAt(index);
                        tab.Groups.HoldQatItems = false;

                        // The group is inserted into originalTab before any Changed notification
                        // is raised.
                        originalTab.Groups.Insert(this.originalIndex, group);

                        this.designSupport.NotifyChanged(tab, currentProperty);
                        if (tab != originalTab)
                        {
                            this.designSupport.NotifyChanged(originalTab, originalProperty);
                        }
                    }
                }
            }
            else if (item is RibbonItem)
            {
                RibbonItem ribbonItem = item as RibbonItem;
                IRibbonItem owner = ribbonItem.ItemOwner;
                // Items are compared by owner and by index in Items only; the list type isn't
                // considered off the status bar.
                RibbonItemCollection items = (RibbonItemCollection)owner.GetItems(ItemListType.Items);
                int index = items.IndexOfRef(ribbonItem);
                if ((owner != this.originalOwner || index != this.originalIndex))
                {
                    PropertyDescriptor currentProperty = this.designSupport.FindProperty((Component)owner, "Items");
                    PropertyDescriptor originalProperty = this.designSupport.FindProperty((Component)this.originalOwner, "Items");
                    if (currentProperty != null && originalProperty != null)
                    {
                        // Intentionally not checking return value!
                        this.designSupport.TryNotifyChanging((Component)owner, currentProperty);

                        items.HoldQatItems = true;
                        items.RemoveAt(index);
                        items.HoldQatItems = false;

                        // Intentionally not checking return value!
                        if (owner != this.originalOwner)
                        {
                            this.designSupport.NotifyChanged((Component)owner, currentProperty);
                            this.designSupport.TryNotifyChanging((Component)this.originalOwner, originalProperty);

                            // Across owners, items switches to the original owner's Items so the
                            // insert targets the starting list.
                            items = (RibbonItemCollection)this.originalOwner.GetItems(ItemListType.Items);
                        }

                        items.Insert(this.originalIndex, ribbonItem);

                        this.designSupport.NotifyChanged((Component)this.originalOwner, originalProperty);
                    }
                }
            }
        }

        // Clearing IsPaused ends the drag for both commit and cancel, and clearing IsBlocked
        // keeps a new drag from starting until the next mouse-down.
        this.designSupport.IsPaused = false;
        this.designSupport.IsBlocked = false;
    }
}

/*
 * Gathers the Windows Forms designer services that a ribbon-style control needs at design time and
 * holds the design state they share: the selected, pending and active items, paired lists of
 * original and replacement items, the design stage and a set of glyphs. Create fetches and checks
 * all ten services before binding the instance to a view and a floatie host, so callers get either
 * null or an instance whose services are all present. ReplaceStandardCommands swaps the Paste,
 * Delete, Copy and Cut commands for hidden, disabled placeholders, and RestoreStandardCommands
 * puts the saved commands back. After StartTimer, a 100 ms timer waits until the cursor has
 * rested, then applies deferred glyph changes and opens or closes dropdowns queued by
 * SetActiveDropDown. The remaining members hit-test the cursor against elements and glyphs,
 * compute handle rectangles, invalidate adorner regions and wrap component-change notifications.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using C1.Framework;
using C1.Win.Ribbon;

// Provides some services for the design time behavior.
internal class RibbonDesignSupport
{

    // Key marking the commands created by this class.
    const string OwnerKey = "c1owner";
    // Key holding the replaced standard command.
    const string StandardKey = "vsstd";

    // Cache for the IDesignerHost service.
    IDesignerHost m_designerHost;
    // Cache for the ISelectionService service.
    ISelectionService m_selectionService;
    // Cache for the IComponentChangeService service.
    IComponentChangeService m_componentChangeService;
    // Cache for the IDesignerSerializationService service.
    IDesignerSerializationService m_serializationService;
    // Cache for the IEventBindingService service.
    IEventBindingService m_eventBindingService;
    // Cache for the IMenuCommandService service.
    IMenuCommandService m_menuCommandService;
    // Cache for the BehaviorService service.
    BehaviorService m_behaviorService;
    // Cache for the DesignerActionUIService service.
    DesignerActionUIService m_actionUiService;
    // Cache for the IDesignerEventService service.
    IDesignerEventService m_designerEventService;
    // Cache for the DesignerActionService service.
    DesignerActionService m_actionService;

    // The currently selected ribbon item.
    IRibbonItem m_selectedItem;
    // Replacement ribbon items.
    List<IRibbonItem> m_replacementItems;
    // Original ribbon items.
    List<IRibbonItem> m_originalItems;
    // Pending ribbon item.
    IRibbonItem m_pendingItem;
    // Active ribbon item.
    IRibbonItem m_activeItem;

    // Adorner state glyph.
    RibbonDesignerGlyph m_adornerState;
    // Group glyph.
    ToolBarGlyph m_groupGlyph;
    // Tool bar glyph.
    ToggleGroupGlyph m_toolBarGlyph;
    // Qat glyph.
    RibbonQatGlyph m_qatGlyph;
    // Context glyph.
    RibbonConfigToolBarGlyph m_contextGlyph;
    // Config glyph.
    TopToolBarGlyph m_configGlyph;
    // Top bar glyph.
    RibbonBottomToolBarGlyph m_topBarGlyph;
    // Bottom bar glyph.
    RibbonGroupGlyph m_bottomBarGlyph;
    // Help text glyph.
    HelpTextGlyph m_textEditor;

    // Caches the ribbon control.
    IRibbonControl m_ribbonControl;
    // Caches the floatie host.
    IFloatieHost m_floatieHost;
    // Caches the view.
    RibbonControlBase m_view;

    // MenuCommand replacing the Paste command.
    MenuCommand m_pasteCommand;
    // MenuCommand replacing the Delete command.
    MenuCommand m_deleteCommand;
    // MenuCommand replacing the Copy command.
    MenuCommand m_copyCommand;
    // MenuCommand replacing the Cut command.
    MenuCommand m_cutCommand;

    // Current design stage.
    DesignStageKind m_designStage;

    // Whether the designer is blocked.
    bool m_isBlocked;
    // Whether the timer processing is paused.
    bool m_isPaused;
    // Timer closing and refreshing dropdowns.
    Timer m_timer;
    // Tick when the last activity happened.
    long m_lastTick;
    // Whether the glyphs need a refresh.
    bool m_needsRefresh;
    // Whether the timer is disposed.
    bool m_timerDisposed;
    // Dropdown to be opened.
    XRibbonDropDownBase m_newDropDown;
    // Dropdown to be closed.
    XRibbonDropDownBase m_oldDropDown;
    // Whether a dropdown change is pending.
    bool m_dropDownPending;
    // Whether a dropdown is currently open.
    bool m_isDropDownOpen;
    // Whether a refresh is pending.
    bool m_isPendingRefresh;

    /// <summary>
    /// Static flag shared by every instance and read or written only through DesignTimeEnabled.
    /// </summary>
    static bool s_designTimeEnabled = true;

    // Initializes the designer support class.
    RibbonDesignSupport(ISite site)
    {
        // Each service is fetched from the site and cast directly; a service the site does not
        // provide arrives here as null, and Create then discards the instance.
        m_designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
        m_selectionService = (ISelectionService)site.GetService(typeof(ISelectionService));
        m_componentChangeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
        m_serializationService = (IDesignerSerializationService)site.GetService(typeof(IDesignerSerializationService));
        m_eventBindingService = (IEventBindingService)site.GetService(typeof(IEventBindingService));
        m_menuCommandService = (IMenuCommandService)site.GetService(typeof(IMenuCommandService));
        m_behaviorService = (BehaviorService)site.GetService(typeof(BehaviorService));
        m_actionUiService = (DesignerActionUIService)site.GetService(typeof(DesignerActionUIService));
        m_designerEventService = (IDesignerEventService)site.GetService(typeof(IDesignerEventService));
        m_actionService = (DesignerActionService)site.GetService(typeof(DesignerActionService));

        // The two lists are parallel: the entry at index i of m_replacementItems replaces the
        // entry at index i of m_originalItems, which is how SwapWithReplacement pairs them.
        m_originalItems = new List<IRibbonItem>();
        m_replacementItems = new List<IRibbonItem>();
    }

    // Factory.
    static internal RibbonDesignSupport Create(RibbonControlBase view, IFloatieHost manager)
    {
        // The view is cast to Component to read its Site; a view with no site gets no design
        // support, and the method returns null.
        ISite site = ((Component)view).Site;
        if (site != null)
        {
            RibbonDesignSupport d = new RibbonDesignSupport(site);
            // All ten services must be available; if any is missing the new instance is dropped.
            // Members that use a service without a null check therefore depend on this test.
            if (d.SelectionService != null && d.ComponentChangeService != null && d.DesignerHost != null && d.MenuCommandService != null && d.Behaviors != null && d.ActionUiService != null && d.DesignerEventService != null && d.ActionService != null && d.EventBindingService != null && d.DesignerSerializationService != null)
            {
                d.m_view = view;
                d.m_floatieHost = manager;
                // m_ribbonControl stays null when the view does not implement IRibbonControl,
                // while m_view and m_floatieHost are stored as given.
                d.m_ribbonControl = view as IRibbonControl;
                return d;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the cached service, which is non-null for any instance obtained from Create.
    /// </summary>
    internal IDesignerHost DesignerHost
    {
        get { return m_designerHost; }
    }

    internal ISelectionService SelectionService
    {
        get { return m_selectionService; }
    }

    internal IComponentChangeService ComponentChangeService
    {
        get { return m_componentChangeService; }
    }

    internal IDesignerSerializationService DesignerSerializationService
    {
        get { return m_serializationService; }
    }

    internal IEventBindingService EventBindingService
    {
        get { return m_eventBindingService; }
    }

    internal IMenuCommandService MenuCommandService
    {
        get { return m_menuCommandService; }
    }

    internal BehaviorService Behaviors
    {
        get { return m_behaviorService; }
    }

    internal DesignerActionUIService ActionUiService
    {
        get { return m_actionUiService; }
    }

    internal IDesignerEventService DesignerEventService
    {
        get { return m_designerEventService; }
    }

    internal DesignerActionService ActionService
    {
        get { return m_actionService; }
    }

    /// <summary>
    /// Handler for the placeholder commands; it does nothing, so invoking a placeholder has no
    /// effect.
    /// </summary>
    void OnDisabledCommand(object sender, EventArgs ev)
    {
    }

    MenuCommand CreateDisabledCommand(CommandID cmd)
    {
        // Each placeholder stores this instance under OwnerKey, so ReplaceStandardCommands can
        // tell a placeholder made by any instance from a real command. It is created with Enabled
        // and Visible both false.
        return new MenuCommand(OnDisabledCommand, cmd) { Properties = { [OwnerKey] = this }, Enabled = false, Visible = false };
    }

    // Disables and makes invisible the standard commands for the designer.
    internal void ReplaceStandardCommands()
    {
        // The four placeholders are built on the first call and reused after that; m_deleteCommand
        // alone serves as the marker that they exist.
        if (m_deleteCommand == null)
        {
            m_pasteCommand = CreateDisabledCommand(StandardCommands.Paste);
            m_deleteCommand = CreateDisabledCommand(StandardCommands.Delete);
            m_copyCommand = CreateDisabledCommand(StandardCommands.Copy);
            m_cutCommand = CreateDisabledCommand(StandardCommands.Cut);
        }
        IMenuCommandService menuService = m_menuCommandService;
        // For each command, a registered command that is not already this instance's placeholder
        // is removed and the placeholder is added instead. A command that is not registered (null)
        // is left alone, and a second call finds its own placeholder and changes nothing.
        MenuCommand toggledCommand = menuService.FindCommand(StandardCommands.Paste);
        if (toggledCommand != m_pasteCommand && toggledCommand != null)
        {
            menuService.RemoveCommand(toggledCommand);
            // The command to restore later goes under StandardKey. If the registered command is
            // another instance's placeholder (it has OwnerKey), the original saved in it is
            // carried over. For example, if instance A replaced Paste and instance B then replaces
            // A's placeholder, B saves A's original rather than A's disabled placeholder.
            m_pasteCommand.Properties[StandardKey] = toggledCommand.Properties.Contains(OwnerKey) ? (MenuCommand)toggledCommand.Properties[StandardKey] : toggledCommand;
            menuService.AddCommand(m_pasteCommand);
        }
        // Delete
        toggledCommand = menuService.FindCommand(StandardCommands.Delete);
        if (toggledCommand != m_deleteCommand && toggledCommand != null)
        {
            menuService.RemoveCommand(toggledCommand);
            m_deleteCommand.Properties[StandardKey] = toggledCommand.Properties.Contains(OwnerKey) ? (MenuCommand)toggledCommand.Properties[StandardKey] : toggledCommand;
            menuService.AddCommand(m_deleteCommand);
        }
        // Copy
        toggledCommand = menuService.FindCommand(StandardCommands.Copy);
        if (toggledCommand != m_copyCommand && toggledCommand != null)
        {
            menuService.RemoveCommand(toggledCommand);
            m_copyCommand.Properties[StandardKey] = toggledCommand.Properties.Contains(OwnerKey) ? (MenuCommand)toggledCommand.Properties[StandardKey] : toggledCommand;
            menuService.AddCommand(m_copyCommand);
        }
        // Cut
        toggledCommand = menuService.FindCommand(StandardCommands.Cut);
        if (toggledCommand != m_cutCommand && toggledCommand != null)
        {
            menuService.RemoveCommand(toggledCommand);
            m_cutCommand.Properties[StandardKey] = toggledCommand.Properties.Contains(OwnerKey) ? (MenuCommand)toggledCommand.Properties[StandardKey] : toggledCommand;
            menuService.AddCommand(m_cutCommand);
        }
    }

    // Restores the standard commands for the designer.
    internal void RestoreStandardCommands()
    {
        // A command is swapped back only if the registered one is this instance's own placeholder.
        // If the original or another instance's placeholder is registered, that command is left
        // unchanged. The command added back is the one saved under StandardKey.
        IMenuCommandService menuService = m_menuCommandService;
        MenuCommand toggledCommand = menuService.FindCommand(StandardCommands.Paste);
        if (toggledCommand == m_pasteCommand)
        {
            menuService.RemoveCommand(toggledCommand);
            menuService.AddCommand((MenuCommand)toggledCommand.Properties[StandardKey]);
        }
        // Delete
        toggledCommand = menuService.FindCommand(StandardCommands.Delete);
        if (toggledCommand == m_deleteCommand)
        {
            menuService.RemoveCommand(toggledCommand);
            menuService.AddCommand((MenuCommand)toggledCommand.Properties[StandardKey]);
        }
        // Copy
        toggledCommand = menuService.FindCommand(StandardCommands.Copy);
        if (toggledCommand == m_copyCommand)
        {
            menuService.RemoveCommand(toggledCommand);
            menuService.AddCommand((MenuCommand)toggledCommand.Properties[StandardKey]);
        }
        // Cut
        toggledCommand = menuService.FindCommand(StandardCommands.Cut);
        if (toggledCommand == m_cutCommand)
        {
            menuService.RemoveCommand(toggledCommand);
            menuService.AddCommand((MenuCommand)toggledCommand.Properties[StandardKey]);
        }
    }

    // Adorner state glyph.
    internal RibbonDesignerGlyph AdornerState
    {
        set { m_adornerState = value; }
        get { return m_adornerState; }
    }

    // The currently selected ribbon item.
    internal IRibbonItem SelectedItem
    {
        get { return m_selectedItem; }
        set { m_selectedItem = value; }
    }

    // Original ribbon items.
    internal List<IRibbonItem> OriginalItems
    {
        get { return m_originalItems; }
    }

    // Replacement ribbon items.
    internal List<IRibbonItem> ReplacementItems
    {
        get { return m_replacementItems; }
    }

    // Pending ribbon item.
    internal IRibbonItem PendingItem
    {
        get { return m_pendingItem; }
        set { m_pendingItem = value; }
    }

    // Active ribbon item.
    internal IRibbonItem ActiveItem
    {
        get { return m_activeItem; }
        set { m_activeItem = value; }
    }

    // Displays a ribbon in-place editor for a ribbon item.
    internal void ShowInplaceEditor(string text, Rectangle bounds, Font font)
    {
        // The main floatie is hidden first. The bounds arrive in view client coordinates and are
        // converted to screen coordinates for the editor form.
        m_floatieHost.HideMainFloatie();
        InplaceEditor editor = m_floatieHost.InplaceForm;
        Rectangle rect = m_view.RectangleToScreen(bounds);
        // The selected item is first passed through ResolveTargetItem, so an item inside the Qat
        // is replaced by its synchronized item outside the Qat.
        editor.m_a((Component)ResolveTargetItem(m_selectedItem), text, rect, font);
        // Application.DoEvents processes pending window messages before the adorner layer is
        // invalidated.
        Application.DoEvents();
        m_behaviorService.Invalidate();
    }

    // Returns the "real" ribbon item (for an item inside the Qat, the synchronized item outside of the Qat).
    internal IRibbonItem ResolveTargetItem(IRibbonItem ri)
    {
        // Null input returns null.
        if (ri == null)
        {
            return null;
        }
        bool flag = false;
        // A Qat group button maps directly to its inner group, without walking its owners.
        if (ri is RibbonQatGroupButton)
        {
            return ((RibbonQatGroupButton)ri).InnerGroup;
        }
        // Walks up the Owner chain; flag becomes true if any ancestor is a RibbonQat.
        IRibbonItem ownerItem = ri.Owner;
        while (ownerItem != null)
        {
            if (ownerItem is RibbonQat)
            {
                flag = true;
                break;
            }
            ownerItem = ownerItem.Owner;
        }
        // Only a RibbonItem inside the Qat is redirected. Its shared item's sync elements are
        // scanned in order, and the first one whose item has a non-null owner chain with no
        // RibbonQat in it is returned. If every sync element lies in the Qat or has no owner, the
        // input item comes back unchanged. For example, a button in the Qat with one synchronized
        // copy in a group resolves to that copy.
        if (flag && ri is RibbonItem)
        {
            foreach (XRibbonElement xRibbonElement in ((RibbonItem)ri).SharedItem.SyncElements)
            {
                flag = false;
                ownerItem = xRibbonElement.RibbonItem.Owner;
                if (ownerItem != null)
                {
                    while (ownerItem != null)
                    {
                        if (ownerItem is RibbonQat)
                        {
                            flag = true;
                            break;
                        }
                        ownerItem = ownerItem.Owner;
                    }
                    if (!flag)
                    {
                        ri = xRibbonElement.RibbonItem;
                        break;
                    }
                }
            }
        }
        return ri;
    }

    // Determines if a RibbonItem is among the original items.
    internal bool ContainsOriginalItem(IRibbonItem ri)
    {
        // Uses reference comparison and stops at the first match; an empty list gives false.
        bool result = false;
        for (int i = 0; i < m_originalItems.Count; i++)
        {
            if (m_originalItems[i] == ri)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    // Help text glyph.
    internal HelpTextGlyph TextEditor
    {
        get { return m_textEditor; }
        set { m_textEditor = value; }
    }

    // Current design stage.
    internal DesignStageKind DesignStage
    {
        get { return m_designStage; }
        set { m_designStage = value; }
    }

    // Group glyph.
    internal ToolBarGlyph GroupGlyph
    {
        get { return m_groupGlyph; }
        set { m_groupGlyph = value; }
    }

    // Tool bar glyph.
    internal ToggleGroupGlyph ToolBarGlyph
    {
        get { return m_toolBarGlyph; }
        set { m_toolBarGlyph = value; }
    }

    // Qat glyph.
    internal RibbonQatGlyph QatGlyph
    {
        get { return m_qatGlyph; }
        set { m_qatGlyph = value; }
    }

    // Context glyph.
    internal RibbonConfigToolBarGlyph ContextGlyph
    {
        get { return m_contextGlyph; }
        set { m_contextGlyph = value; }
    }

    // Config glyph.
    internal TopToolBarGlyph ConfigGlyph
    {
        get { return m_configGlyph; }
        set { m_configGlyph = value; }
    }

    // Top bar glyph.
    internal RibbonBottomToolBarGlyph TopBarGlyph
    {
        get { return m_topBarGlyph; }
        set { m_topBarGlyph = value; }
    }

    // Bottom bar glyph.
    internal RibbonGroupGlyph BottomBarGlyph
    {
        get { return m_bottomBarGlyph; }
        set { m_bottomBarGlyph = value; }
    }

    // Whether the glyphs need a refresh.
    internal bool NeedsRefresh
    {
        get { return m_needsRefresh; }
        set { m_needsRefresh = value; }
    }

    // Clears the selection unless a container item is selected.
    internal void ResetUnlessContainer()
    {
        // The selection is kept only when the selected item is one of the container types listed
        // here. Any other item, including a null selection, clears it.
        if (!(m_selectedItem is RibbonToggleGroup || m_selectedItem is RibbonToolBar || m_selectedItem is RibbonQat || m_selectedItem is RibbonConfigToolBar || m_selectedItem is RibbonTopToolBar || m_selectedItem is RibbonBottomToolBar || m_selectedItem is C1StatusBar))
        {
            ClearSelection();
        }
    }

    // Clears the selection and updates all glyphs.
    internal void ClearSelection()
    {
        // After the selection and stage are reset, each glyph that has been assigned gets its
        // update call. m_needsRefresh is then set, so the next timer tick that passes the idle
        // check calls the matching apply methods.
        m_selectedItem = null;
        m_designStage = DesignStageKind.None;
        if (m_toolBarGlyph != null)
        {
            m_toolBarGlyph.UpdateToggleGroup();
        }
        if (m_groupGlyph != null)
        {
            m_groupGlyph.UpdateToolBar();
        }
        if (m_qatGlyph != null)
        {
            m_qatGlyph.UpdateQatCandidate();
        }
        if (m_contextGlyph != null)
        {
            m_contextGlyph.UpdateConfigToolBarCandidate();
        }
        if (m_configGlyph != null)
        {
            m_configGlyph.UpdateTopToolBar();
        }
        if (m_topBarGlyph != null)
        {
            m_topBarGlyph.UpdateBottomToolBarCandidate();
        }
        if (m_bottomBarGlyph != null)
        {
            m_bottomBarGlyph.RefreshPlacement();
        }
        m_needsRefresh = true;
    }

    // Creates the timer.
    internal void StartTimer()
    {
        // A Windows Forms timer raises Tick on the UI thread, so OnTimerTick can touch glyphs and
        // dropdowns directly, at most every 100 ms.
        m_timer = new Timer();
        m_timer.Tick += OnTimerTick;
        m_timer.Interval = 100;
        m_timer.Enabled = true;
    }

    // Disposes the timer.
    internal void StopTimer()
    {
        // m_timerDisposed makes a second call do nothing. StartTimer must run first, because
        // m_timer is disposed here without a null check.
        if (!m_timerDisposed)
        {
            m_timerDisposed = true;
            m_timer.Dispose();
            m_timer = null;
        }
    }

    // Time tick.
    void OnTimerTick(object sender, EventArgs e)
    {
        // Ticks do nothing after StopTimer, while IsPaused is set, or while the floatie host's
        // in-place form is visible.
        if (!m_timerDisposed && !m_isPaused && !m_floatieHost.InplaceFormVisible)
        {
            // If a dropdown is open while another process is in the foreground, the dropdowns are
            // closed at once, without waiting for the idle delay.
            if (m_isDropDownOpen && !ForegroundProcess.IsOwnProcessForeground)
            {
                CloseDropDowns();
            }
            else if (DateTime.UtcNow.Ticks > m_lastTick + (3 * TimeSpan.TicksPerSecond / 10) && ForegroundProcess.IsOwnProcessForeground)
            {
                // This is reached only when more than 0.3 s (3 * TicksPerSecond / 10 = 3,000,000
                // ticks of 100 ns) have passed since m_lastTick and this process is in the
                // foreground. For example, after ResetIdleTimer at time T, the ticks near T+100 ms
                // and T+200 ms skip, and the first tick after T+300 ms does the work.
                if (m_needsRefresh)
                {
                    // The flag is cleared before the apply calls, so a change that sets it again
                    // during them is handled on a later tick.
                    m_needsRefresh = false;
                    if (m_toolBarGlyph != null)
                    {
                        m_toolBarGlyph.ApplyToggleGroup();
                    }
                    if (m_groupGlyph != null)
                    {
                        m_groupGlyph.ApplyToolBar();
                    }
                    if (m_qatGlyph != null)
                    {
                        m_qatGlyph.ApplyQatChange();
                    }
                    if (m_contextGlyph != null)
                    {
                        m_contextGlyph.ApplyConfigToolBarChange();
                    }
                    if (m_configGlyph != null)
                    {
                        m_configGlyph.ApplyTopToolBar();
                    }
                    if (m_topBarGlyph != null)
                    {
                        m_topBarGlyph.ApplyBottomToolBarChange();
                    }
                    if (m_bottomBarGlyph != null)
                    {
                        m_bottomBarGlyph.ApplyPlacement();
                    }
                }
                // Queued dropdown changes are applied under the same idle and foreground
                // conditions, even when no glyph refresh was needed.
                ApplyDropDownState();
            }
        }
    }

    // Updates the tick (keeps the UI until the user really moves away with the cursor).
    internal void ResetIdleTimer()
    {
        // Stores the activity time in UTC ticks, which postpones the timer's glyph and dropdown
        // work by at least 0.3 s, and marks the glyphs for refresh.
        m_lastTick = DateTime.UtcNow.Ticks;
        m_needsRefresh = true;
    }

    // Whether the designer is blocked.
    internal bool IsBlocked
    {
        get { return m_isBlocked; }
        set { m_isBlocked = value; }
    }

    // Whether the timer processing is paused.
    internal bool IsPaused
    {
        get { return m_isPaused; }
        set { m_isPaused = value; }
    }

    // Whether a dropdown is currently open.
    internal bool IsDropDownOpen
    {
        // Read-only; only ApplyDropDownState and CloseDropDowns change the underlying flag.
        get { return m_isDropDownOpen; }
    }

    // Is called when a dropdown item gets the focus (this starts the process of closing the current dropdown - or pending dropdown).
    internal void SetActiveDropDown(XRibbonDropDownBase dropdown)
    {
        // Repeated calls for the dropdown already queued are ignored, so they do not reset the
        // idle time.
        if (dropdown != m_newDropDown)
        {
            // Resetting the activity time means the switch takes effect only after 0.3 s without
            // further activity.
            m_lastTick = DateTime.UtcNow.Ticks;
            if (m_newDropDown != null && m_newDropDown.IsDroppedDown)
            {
                // If cursor happened to move to a dropdown before the previous dropdown closed, then the previous dropdown should close.
                m_oldDropDown = m_newDropDown;
            }
            // The new dropdown, which may be null, becomes the one to open. Nothing actually opens
            // or closes until ApplyDropDownState runs. If the previous dropdown was not open,
            // m_oldDropDown keeps whatever value it already had.
            m_newDropDown = dropdown;
            m_dropDownPending = true;
        }
    }

    // Closes and opens the pending dropdowns.
    internal void ApplyDropDownState()
    {
        // Does nothing unless SetActiveDropDown queued a change. The old dropdown is closed before
        // the new one opens. For example, after A is open, SetActiveDropDown(null) sets old to A
        // and new to null, so this call only closes A and leaves the flag false.
        if (m_dropDownPending)
        {
            m_dropDownPending = false;
            if (m_oldDropDown != null)
            {
                m_oldDropDown.IsDroppedDown = false;
                m_oldDropDown = null;
                m_isDropDownOpen = false;
            }
            if (m_newDropDown != null)
            {
                m_newDropDown.IsDroppedDown = true;
                m_isDropDownOpen = true;
            }
        }
    }

    // Closes the open dropdown.
    void CloseDropDowns()
    {
        // With a change pending, the queued dropdown is replaced by m_oldDropDown, which is null
        // if the previous dropdown was not open. The queued one is therefore never opened, and
        // only an already open dropdown is closed.
        if (m_dropDownPending)
        {
            m_newDropDown = m_oldDropDown;
            m_dropDownPending = false;
            m_oldDropDown = null;
        }
        // Afterwards no dropdown is tracked and the open flag is false.
        if (m_newDropDown != null)
        {
            m_newDropDown.IsDroppedDown = false;
            m_newDropDown = null;
        }
        m_isDropDownOpen = false;
    }

    // Gets the ribbon control.
    internal IRibbonControl RibbonControl
    {
        get { return m_ribbonControl; }
    }

    // Gets the floatie host.
    internal IFloatieHost DesignerClient
    {
        get { return m_floatieHost; }
    }

    // Gets the view.
    internal RibbonControlBase DesignSurface
    {
        get { return m_view; }
    }

    /// <summary>
    /// Reads and writes the static flag, so a change is seen by every instance.
    /// </summary>
    static internal bool DesignTimeEnabled
    {
        get { return s_designTimeEnabled; }
        set { s_designTimeEnabled = value; }
    }

    // Gets the offset of the view in the adorner window.
    internal Point AdornerOffset
    {
        // The position of the view's origin inside the behavior service's adorner window.
        get { return m_behaviorService.ControlToAdornerWindow(m_view); }
    }

    // IsCursorOnDesignSurface
    internal bool IsCursorInside()
    {
        // Converts the screen cursor position to view client coordinates and tests it against
        // DisplayRectangle.
        Point pt = m_view.PointToClient(Cursor.Position);
        if (m_view.DisplayRectangle.Contains(pt.X, pt.Y))
        {
            return true;
        }
        return false;
    }

    // IsCursorOnCurrentRibbonItem
    internal bool IsCursorInRect(Rectangle Bounds)
    {
        // Bounds are relative to the view inside the adorner window, so the screen cursor is
        // shifted by the adorner window's screen origin and then by the view's offset within it.
        // For example, cursor (500,300), adorner window at (100,100) and view offset (10,20) give
        // the test point (390,180).
        Point p = Cursor.Position;
        Point m = m_behaviorService.AdornerWindowToScreen();
        Point n = m_behaviorService.ControlToAdornerWindow(m_view);
        return Bounds.Contains(p.X - m.X - n.X, p.Y - m.Y - n.Y);
    }

    // IsCursorOnElement
    internal bool IsCursorOverElement(Element e)
    {
        // Invisible elements never count as a hit; visible ones are tested in view client
        // coordinates using the view's GetBounds.
        if (!((Element)e).IsVisible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return m_view.GetBounds(e).Contains(pt);
    }

    // IsCursorOnCaption
    internal bool IsCursorOverLabel(XRibbonElement r)
    {
        // The label rectangle comes from the element itself for this view, not from GetBounds.
        if (!((Element)r).IsVisible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return r.GetLabelRect(m_view).Contains(pt);
    }

    // IsCursorOnTextElement
    internal bool IsCursorOverText(XRibbonElement r)
    {
        // Same test as IsCursorOverLabel, but against the element's text rectangle.
        if (!((Element)r).IsVisible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return r.GetTextRect(m_view).Contains(pt);
    }

    // IsCursorOnCheckBox
    internal bool IsCursorOverCheckBox(XRibbonElement r)
    {
        // Only an XRibbonCheckBox can match, and only the child of its check button at
        // CheckBoxIndex is tested, not the whole element.
        if (r is XRibbonCheckBox && ((Element)r).IsVisible)
        {
            Point pt = m_view.PointToClient(Cursor.Position);
            CheckButtonElement le = ((XRibbonCheckBox)r).CheckButton;
            if (m_view.GetBounds(((Element)le).Children[le.CheckBoxIndex]).Contains(pt))
            {
                return true;
            }
        }
        return false;
    }

    // IsCursorOnDropDownSpot
    internal bool IsCursorOverDropDownSpot(XRibbonDropDownBase rd)
    {
        // A null or empty dropdown never matches; the dropdown spot must exist and be Visible
        // before its bounds are tested.
        if (rd != null && !rd.DropDownIsEmpty)
        {
            Element e = rd.GetDropDownSpot();
            if (e != null && e.Visible)
            {
                Point pt = m_view.PointToClient(Cursor.Position);
                if (m_view.GetBounds(e).Contains(pt))
                {
                    return true;
                }
            }
        }
        return false;
    }

    // IsCursorOnCaption
    internal bool IsCursorOverContextualTab(XRibbonContextualTabGroup r)
    {
        // Both the contextual tab group and its text element must be visible, and only the text
        // element's bounds are tested.
        if (!((Element)r).IsVisible || !((Element)r.TextElement).Visible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return m_view.GetBounds(r.TextElement).Contains(pt);
    }

    // IsCursorOnCaption
    internal bool IsCursorOverTab(XRibbonTab r)
    {
        // Same test as IsCursorOverContextualTab, applied to a tab's text element.
        if (!((Element)r).IsVisible || !((Element)r.TextElement).Visible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return m_view.GetBounds(r.TextElement).Contains(pt);
    }

    // IsCursorOnCaption
    internal bool IsCursorOverGroupLabel(XRibbonGroup r)
    {
        // Only the group's label element bounds are tested, after checking that the group itself
        // is visible.
        if (!((Element)r).IsVisible)
        {
            return false;
        }
        Point pt = m_view.PointToClient(Cursor.Position);
        return m_view.GetBounds(r.LabelElement).Contains(pt);
    }

    // IsCursorOnGlyph
    internal bool IsCursorOverGlyph(Glyph g)
    {
        // Glyph bounds are in adorner-window coordinates, so the cursor is converted to view
        // client coordinates and then shifted by the view's adorner offset. A null glyph, or one
        // with zero or negative width or height, never matches.
        if (g != null)
        {
            Rectangle bounds = g.Bounds;
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                Point pt = m_view.PointToClient(Cursor.Position);
                pt.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
                return bounds.Contains(pt);
            }
        }
        return false;
    }

    // IsCursorOnAnyGlyph
    internal bool IsCursorOverAnyGlyph()
    {
        // A glyph that has not been assigned contributes Rectangle.Empty, which matches no point.
        Rectangle g1 = m_groupGlyph != null ? m_groupGlyph.Bounds : Rectangle.Empty;
        Rectangle g2 = m_toolBarGlyph != null ? m_toolBarGlyph.Bounds : Rectangle.Empty;
        Rectangle g3 = m_qatGlyph != null ? m_qatGlyph.Bounds : Rectangle.Empty;
        Rectangle g4 = m_contextGlyph != null ? m_contextGlyph.Bounds : Rectangle.Empty;
        Rectangle g5 = m_configGlyph != null ? m_configGlyph.Bounds : Rectangle.Empty;
        Rectangle g6 = m_topBarGlyph != null ? m_topBarGlyph.Bounds : Rectangle.Empty;
        Rectangle g7 = m_bottomBarGlyph != null ? m_bottomBarGlyph.Bounds : Rectangle.Empty;

        // The cursor is read and converted only when at least one glyph has a positive area;
        // otherwise the result is false.
        if (g1.Width > 0 && g1.Height > 0 || g2.Width > 0 && g2.Height > 0 || g3.Width > 0 && g3.Height > 0 || g4.Width > 0 && g4.Height > 0 || g5.Width > 0 && g5.Height > 0 || g6.Width > 0 && g6.Height > 0 || g7.Width > 0 && g7.Height > 0)
        {
            Point p = m_view.PointToClient(Cursor.Position);
            p.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
            return g1.Contains(p) || g2.Contains(p) || g3.Contains(p) || g4.Contains(p) || g5.Contains(p) || g6.Contains(p) || g7.Contains(p);
        }
        return false;
    }

    // Get glyph
    internal Rectangle GetToolBarHandleBounds(RibbonToolBar item, bool f)
    {
        // The handle is a 15x15 square that starts 2 px left of and 5 px above the element's
        // top-left corner. For example, an element at (40,10) gives (38,5,15,15). With f true it
        // is moved into adorner-window coordinates; otherwise it stays in view client coordinates.
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetToggleGroupHandleBounds(RibbonToggleGroup item, bool f)
    {
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        // Toggle group handles sit 7 px above the element instead of 5.
        r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);

        IRibbonItem item2 = ((IRibbonItem)item).Owner;
        // When the toggle group is the first item of a toolbar-like owner, its handle moves 17 px
        // to the right. For example, an element at (40,10) gives (55,3) instead of (38,3).
        if (item2 is RibbonToolBar || item2 is RibbonQat || item2 is RibbonConfigToolBar || item2 is RibbonTopToolBar || item2 is RibbonBottomToolBar)
        {
            if (((RibbonItemContainer)item2).Items.IndexOfRef(item) == 0)
            {
                r.X = r.X + 17;
            }
        }
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetQatHandleBounds(RibbonQat item, bool f)
    {
        // Same 15x15 handle as for a toolbar, 5 px above the element.
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetConfigToolBarHandleBounds(RibbonConfigToolBar item, bool f)
    {
        // Same 15x15 handle, 7 px above the element.
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetTopToolBarHandleBounds(RibbonTopToolBar item, bool f)
    {
        // Same 15x15 handle, 7 px above the element.
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetBottomToolBarHandleBounds(RibbonBottomToolBar item, bool f)
    {
        // Same 15x15 handle, 7 px above the element.
        Rectangle r = m_view.GetBounds(item.XRibbonElement);
        r = new Rectangle(r.X - 2, r.Y - 7, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Get glyph
    internal Rectangle GetStatusBarPaneBounds(bool rightPane, bool f)
    {
        // Casts the view to C1StatusBar, so this works only when the view is a status bar;
        // rightPane selects the right or the left pane area.
        XStatusBar item = ((C1StatusBar)m_view).XStatusBar;
        Rectangle r = m_view.GetBounds(rightPane ? item.RightPaneArea : item.LeftPaneArea);
        r = new Rectangle(r.X - 2, r.Y - 5, 15, 15);
        if (f)
        {
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
        }
        return r;
    }

    // Gets the PropertyDescriptor for a component's property.
    internal PropertyDescriptor FindProperty(Component view, string propertyName)
    {
        // Lookup is case-sensitive (ignoreCase is false), and an unknown name returns null.
        return TypeDescriptor.GetProperties(view).Find(propertyName, false);
    }

    // Starts the change of a component's property.
    internal bool TryNotifyChanging(Component view, PropertyDescriptor member)
    {
        // An InvalidOperationException from the change service is shown through the floatie host
        // and reported as false, so callers can drop the edit. Other exceptions propagate.
        try
        {
            this.m_componentChangeService.OnComponentChanging(view, member);
            return true;
        }
        catch (InvalidOperationException ex)
        {
            m_floatieHost.ShowError(ex);
            return false;
        }
    }

    // Starts the change of a ribbon's property.
    internal bool TryNotifyPropertyChanging(string propertyName)
    {
        // A null name counts as success and sends no notification, which matches
        // NotifyPropertyChanged skipping null. A name that is not found is passed on as a null
        // member.
        if (propertyName == null)
        {
            return true;
        }
        PropertyDescriptor member = TypeDescriptor.GetProperties(m_view).Find(propertyName, false);
        return TryNotifyChanging(m_view, member);
    }

    // Finishes the change of a component's property.
    internal void NotifyChanged(Component view, PropertyDescriptor member)
    {
        // The old and new values are passed as null.
        m_componentChangeService.OnComponentChanged(view, member, null, null);
    }

    // Finishes the change of a ribbon's property.
    internal void NotifyPropertyChanged(string propertyName)
    {
        // Pairs with TryNotifyPropertyChanging: nothing is sent for a null name.
        if (propertyName != null)
        {
            PropertyDescriptor member = TypeDescriptor.GetProperties(m_view).Find(propertyName, false);
            m_componentChangeService.OnComponentChanged(m_view, member, null, null);
        }
    }

    // Whether a refresh is pending.
    internal bool IsPendingRefresh
    {
        get { return m_isPendingRefresh; }
        set { m_isPendingRefresh = value; }
    }

    // Sets the help text.
    internal void SetEditorText(string text)
    {
        // Repaints only when the text actually changes, and only the help glyph's text bounds,
        // widened by InvalidateRect.
        if (m_textEditor.Text != text)
        {
            m_textEditor.Text = text;
            // Invalidate the help text.
            InvalidateRect(m_textEditor.GetTextBounds());
        }
    }

    // Invalidates the bounds of a RibbonItem.
    internal void InvalidateItemBounds(IRibbonItem item)
    {
        // A group shown inside a dropdown is mapped to the group button that owns it, and an
        // invisible element is not invalidated.
        Element le = ResolveDropDownElement(item.ThisElement);
        if (le.IsVisible)
        {
            Rectangle r = m_view.GetBounds(le);
            // The bounds are moved into adorner-window coordinates and grown by 3 px on every
            // side. For example, (20,10,100,20) becomes (17,7,106,26).
            r.Offset(m_behaviorService.ControlToAdornerWindow(m_view));
            r.Inflate(3, 3);
            m_behaviorService.Invalidate(r);
        }
    }

    // Replaces an original item by its replacement item.
    internal void SwapWithReplacement(IRibbonItem ri)
    {
        // Finds ri in OriginalItems by reference. At the first match, that slot takes the
        // ReplacementItems entry at the same index, and both items' areas are repainted. A null or
        // unmatched ri does nothing. ReplacementItems must hold an entry at every matched index.
        if (ri != null)
        {
            for (int i = 0; i < m_originalItems.Count; i++)
            {
                if (m_originalItems[i] == ri)
                {
                    IRibbonItem m = m_replacementItems[i];
                    m_originalItems[i] = m;
                    InvalidateItemBounds(ri);
                    InvalidateItemBounds(m);
                    return;
                }
            }
        }
    }

    internal void InvalidateRect(Rectangle r)
    {
        // Grows the rectangle by one pixel on the right and bottom, so (10,10,50,20) becomes
        // (10,10,51,21) and the far edge row and column are repainted too.
        r.Width += 1;
        r.Height += 1;
        m_behaviorService.Invalidate(r);
    }

    // Returns the owner group button if le is a RibbonGroup in a dropdown, else le
    internal Element ResolveDropDownElement(Element r)
    {
        // Only an XRibbonGroup whose parent is a dropdown pane owned by an XRibbonGroupButton is
        // mapped. Any other element, or a dropdown with a different owner type, is returned
        // unchanged.
        if (r is XRibbonGroup)
        {
            if (r.Parent is XRibbonDropDownPane)
            {
                XRibbonDropDownBase dd = ((XRibbonDropDownPane)r.Parent).OwnerDropDown as XRibbonGroupButton;
                if (dd != null)
                {
                    return dd;
                }
            }
        }
        return r;
    }

    // Clears all elements in a RibbonGroup - all elements will have the same state as new ones.
    internal void ClearGroupItems(RibbonGroup group)
    {
        foreach (RibbonItem ri in group.Items)
        {
            // Each item first clears its design-surface collections, with the floatie host cast to
            // IRibbonClientDesigner, so the host must implement that interface.
            ri.ClearCollectionsOnDesignSurface((C1.Win.Ribbon.Design.IRibbonClientDesigner)m_floatieHost);
        }

        // You have to notify the TypeDescriptor that the RibbonItems are unloaded:
        PropertyDescriptor prop = TypeDescriptor.GetProperties(group).Find("Items", false);
        // The clear is wrapped in changing and changed notifications for Items. The result of
        // TryNotifyChanging is not checked, so the clear goes ahead even when it returns false.
        TryNotifyChanging(group, prop);
        group.Items.ClearAndDisposeItemsDirect();
        NotifyChanged(group, prop);
    }

    // Clears all elements in a RibbonTab - all elements will have the same state as new ones.
    internal void ClearTabGroups(RibbonTab tab)
    {
        // Each group's items are cleared first, each with its own notifications, before the tab's
        // Groups collection, so notifications run from the innermost level outward.
        foreach (RibbonGroup group in tab.Groups)
        {
            ClearGroupItems(group);
        }
        // You have to notify the TypeDescriptor that the RibbonGroups are unloaded:
        PropertyDescriptor prop = TypeDescriptor.GetProperties(tab).Find("Groups", false);
        TryNotifyChanging(tab, prop);
        tab.Groups.ClearAndDisposeGroups();
        NotifyChanged(tab, prop);
    }

    // Clears all elements in a RibbonContextualTabGroup - all elements will have the same state as new ones.
    internal void ClearContextualTabs(RibbonContextualTabGroup group)
    {
        // Same order one level up: every tab's groups are cleared, then the Tabs collection
        // itself.
        foreach (RibbonTab tab in group.Tabs)
        {
            ClearTabGroups(tab);
        }
        // You have to notify the TypeDescriptor that the RibbonTabs are unloaded:
        PropertyDescriptor prop = TypeDescriptor.GetProperties(group).Find("Tabs", false);
        TryNotifyChanging(group, prop);
        group.Tabs.ClearAndDisposeTabs();
        NotifyChanged(group, prop);
    }
}

/*
 * Builds the OutlookUI button bar for a C1Accordion: one menu item per available pane, then a
 * trailing settings button whose submenu offers show/hide entries and an "Add or remove buttons"
 * list with one entry per pane. Items are rebuilt only when the menu is empty or the accordion's
 * pane collection version differs from the one last seen. Before each render, EnsureCheckedStates
 * copies every pane's image, name, client ID, visibility, expanded and removed state onto the
 * items by index. So item i, and add/remove entry i, must correspond to AvailablePanes[i].
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.C1Menu;
using C1.Web.UI.Controls.GaldaZo;
using C1.Web.UI.Collections;
using C1.Web.UI.Controls.C1Accordion;

namespace C1.Web.UI.Controls.C1NavPanel
{
/// <summary>
/// Creates the buttons panel that will be displayed on the C1Accordion in OutlookUI mode.
/// </summary>
public class C1AccordionOutlookUIMenu : C1Menu.C1Menu
{
    private C1Accordion.C1Accordion _accordion;
    private C1MenuItem _buttonsSettingsSubMenu;
    private IUrlResolutionService resolutionSerivice;
    private C1MenuItem _addRemoveMenuItem;
    /// <summary>
    /// Pane collection version the current items were built from; CreateOutlookUIMenuItems compares
    /// it with the accordion's version to decide whether to rebuild.
    /// </summary>
    private ulong _panesVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1AccordionOutlookUIMenu"/> class.
    /// </summary>
    /// <param name="accordion">C1Accordion object</param>
    public C1AccordionOutlookUIMenu(C1Accordion.C1Accordion accordion)
        : base("ttZzKzJ5mwNr/IihpBl2pA==")
    {
        this._accordion = accordion;

        this.CssClass = this.CssClass == string.Empty ? "C1NavPanelMenu" : " C1NavPanelMenu";

        this.VisualStyle = "";
        this.WindowCollisionDetection = true;
        // The accordion acts as the URL resolver, so every image path in this menu is resolved
        // through it.
        this.resolutionSerivice = _accordion;
    }

    protected override void EnsureChildControls()
    {
        base.EnsureChildControls();

        // Runs after the base children exist so pane and settings items are present before
        // rendering or item access.
        this.CreateOutlookUIMenuItems();
    }

    protected override void RenderDesignTimeVisualStyle(HtmlTextWriter writer)
    {
    }

    protected override void Render(HtmlTextWriter writer)
    {
        this.EnsureChildControls();
        // Each available pane needs an item at the same index for the lookups in
        // EnsureCheckedStates; with fewer items it stops with an error showing both counts, e.g.
        // "3:4".
        if (this.Items.Count < _accordion.AvailablePanes.Count)
            throw new HttpException("(e4323) OutlookUI failed. " + this.Items.Count + ":" + _accordion.AvailablePanes.Count);
        // Must run before base.Render so the output carries the panes' current state, not the
        // values set at build time.
        this.EnsureCheckedStates();
        base.Render(writer);
    }

    protected sealed override void CreateChildControlsFromItems(bool dataBinding)
    {
        FlowRight = true;
        CreateOutlookUIMenuItems();
        // Passes false, so the base never treats this as data binding; the items come only from
        // the panes.
        base.CreateChildControlsFromItems(false);
    }

    private void EnsureCheckedStates()
    {
        _buttonsSettingsSubMenu.ImageUrl = resolutionSerivice.ResolveClientUrl("res:outlook_ui_buttons_settings_icon.gif");

        for (int i = 0; i < _accordion.AvailablePanes.Count; i++)
        {
            C1AccordionPane pane = _accordion.AvailablePanes[i];
            // Pane items are added first during the build, ahead of the settings button, so index
            // i maps to pane i.
            C1MenuItem _paneItem = (C1MenuItem)this.Items[i];
            C1MenuItem _addRemoveSubmenu = (C1MenuItem)_addRemoveMenuItem.Items[i];

            string url = resolutionSerivice.ResolveClientUrl(pane.ButtonImageUrl);

            _paneItem.ImageUrl = url;
            _paneItem.ToolTip = pane.ButtonName;
            _paneItem.Value = pane.ClientID;

            _addRemoveSubmenu.ImageUrl = url;
            _addRemoveSubmenu.Value = "addremove_" + pane.ClientID;
            _addRemoveSubmenu.Text = pane.ButtonName;
            _addRemoveSubmenu.ToolTip = pane.ButtonName;

            // A pane removed through the add/remove list stays hidden even when its DisplayVisible
            // is true.
            _paneItem.DisplayVisible = pane.DisplayVisible && !pane.Removed;
            _paneItem.Checked = pane.Expanded;

            // Checked means the pane is present; a pane with Removed = true shows unchecked.
            _addRemoveSubmenu.Checked = !pane.Removed; 
        }
    }

    private void CreateOutlookUIMenuItems()
    {
        // Rebuilds on the first call, when no items exist, and whenever panes were added, removed
        // or reordered, which changes the version.
        if (this.Items.Count < 1 || _panesVersion != _accordion.Panes.Version)
        {
            _panesVersion = _accordion.Panes.Version;

            C1AccordionOutlookUIMenu menu = this;

            // Also drops the previous settings button, which is recreated below.
            menu.Items.Clear();
            for (int i = 0; i < _accordion.AvailablePanes.Count; i++)
            {
                C1AccordionPane pane = _accordion.AvailablePanes[i];

                // Placeholder only; its image, tooltip, value and state are filled in before each
                // render.
                C1MenuItem item = new C1MenuItem();
                menu.Items.Add(item);
            }

            _buttonsSettingsSubMenu = new C1MenuItem();
            _buttonsSettingsSubMenu.CssClass = "C1SettingsButton";
            _buttonsSettingsSubMenu.Value = "ButtonsSettings";
            // Added after all pane items, so it sits at index AvailablePanes.Count.
            menu.Items.Add(_buttonsSettingsSubMenu);
            CreateButtonsSettingsSubMenuItems();
        }
    }

    private void CreateButtonsSettingsSubMenuItems()
    {
        C1MenuItem ShowAdditionalButtonsItem = new C1MenuItem();
        ShowAdditionalButtonsItem.Text = "Show additional buttons";
        ShowAdditionalButtonsItem.Value = "ShowAdditionalButtons";
        ShowAdditionalButtonsItem.ImageUrl = resolutionSerivice.ResolveClientUrl("res:outlook_ui_show_buttons.gif");
        _buttonsSettingsSubMenu.Items.Add(ShowAdditionalButtonsItem);

        C1MenuItem HideAdditionalButtonsItem = new C1MenuItem();
        HideAdditionalButtonsItem.Text = "Hide additional buttons";
        HideAdditionalButtonsItem.Value = "HideAdditionalButtons";
        HideAdditionalButtonsItem.ImageUrl = resolutionSerivice.ResolveClientUrl("res:outlook_ui_hide_buttons.gif");
        _buttonsSettingsSubMenu.Items.Add(HideAdditionalButtonsItem);

        _addRemoveMenuItem = new C1MenuItem();
        _addRemoveMenuItem.ImageUrl = resolutionSerivice.ResolveClientUrl("res:outlook_ui_transparent_icon.gif");
        _addRemoveMenuItem.Text = "Add or remove buttons";
        _addRemoveMenuItem.Value = "AddRemoveButtons";
        _buttonsSettingsSubMenu.Items.Add(_addRemoveMenuItem);
        // Needs _addRemoveMenuItem assigned above, since the per-pane entries are added to it.
        CreateAddRemoveButtonsMenuItems();
    }

    private void CreateAddRemoveButtonsMenuItems()
    {
        for (int i = 0; i < _accordion.AvailablePanes.Count; i++)
        {
            C1AccordionPane pane = _accordion.AvailablePanes[i];
            C1MenuItem item = new C1MenuItem();
            item.Text = pane.ButtonName;
            item.ToolTip = pane.ButtonName;
            item.Value = "addremove_" + pane.ClientID;
            // These values are refreshed before each render by EnsureCheckedStates.
            item.Checked = !pane.Removed;
            _addRemoveMenuItem.Items.Add(item);
        }
    }
}
}

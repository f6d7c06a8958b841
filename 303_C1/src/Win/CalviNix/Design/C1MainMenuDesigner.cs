/*
 * Design-time support for the main menu component. Initialize rejects a second main menu in the
 * same container. It then copies the component's Wrap value into a shadow property and forces the
 * live control to wrap, so the designer keeps the user's setting while the design surface always
 * shows wrapped items. PreFilterProperties routes the property grid's Wrap to that shadow copy.
 * The designer also supplies cached smart-tag action lists, fixes the selection rules, and builds
 * a floating toolbar whose buttons add or edit command links or open appearance and misc forms as
 * drop-downs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

using C1.Win.CalviNix;
using C1.Win.CalviNix.ToolbarImpl;
using C1.Util.Design.Floaties;

namespace C1.Win.CalviNix.Design
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class C1MainMenuDesigner : RootBarDesigner
  {
    private System.ComponentModel.Design.DesignerActionListCollection _actionLists;

    public override void Initialize(System.ComponentModel.IComponent component)
    {
      IContainer container = component.Site.Container;
      if (container != null)
      {
        foreach (object comp in container.Components)
        {
          // The designer's own component is skipped, so only another C1MainMenu in the container
          // throws; the check runs before base.Initialize, so a rejected menu gets no further
          // designer setup.
          if (comp != component && comp is C1MainMenu)
            throw new CalviNixException(CommandStrings.Strings.OnlyOneMainMenuOnForm);
        }
      }
      // Order matters: the user's value is saved into the shadow copy before the control is set to
      // true, otherwise the saved value would always be true.
      Wrap = ((C1.Win.CalviNix.C1MainMenu)component).Wrap;
      ((C1.Win.CalviNix.C1MainMenu)component).Wrap = true;
      base.Initialize (component);
    }

    #region Actions
    // Gets the action lists associated with this component.
    public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
    {
      get
      {
        // While a floatie drop-down is open, no action lists are offered, but the cached
        // collection is kept for later.
        if (this.GlyphManager != null && this.GlyphManager.DropDownActive)
          return null;
        // Built once on first request and reused afterwards.
        if (_actionLists == null)
        {
          _actionLists = new System.ComponentModel.Design.DesignerActionListCollection();
          _actionLists.Add(new VisualStyleActionList(this.Component));
          _actionLists.Add(new C1MainMenuActionList(this));
          _actionLists.Add(new CommandDesignerActionList(this.Component, false));
        }
        return _actionLists;
      }
    }

    #endregion

    #region Selection

    public override SelectionRules SelectionRules
    {
      get
      {
        // Visible without Moveable or Sizeable lets the menu be selected but not dragged or
        // resized on the form.
        return SelectionRules.Visible | SelectionRules.Locked;
      }
    }

    #endregion


    public bool Wrap 
    {
      get 
      {
        // With no shadow value stored yet, Wrap reads as true, matching what Initialize forces
        // onto the control.
        return (!ShadowProperties.Contains("Wrap") || ((bool)ShadowProperties["Wrap"]));
      }
      set
      {
        ShadowProperties["Wrap"] = value;
      }
    }

    protected override void PreFilterProperties(IDictionary props)
    {
      base.PreFilterProperties(props);
      // Replaces the component's Wrap descriptor with one declared on this designer type, so the
      // grid reads and writes the shadow value instead of the live control.
      props["Wrap"] = TypeDescriptor.CreateProperty(this.GetType(), (PropertyDescriptor)props["Wrap"], new Attribute[0]);
    }

    #region main floatie

    protected override MainFloatie CreateMainFloatie()
    {
      MainFloatie floatie = new MainFloatie(this);
      // add "Add New Command Link" Button
      ToolStripButton btnLink = new ToolStripButton();
      btnLink.Image = ImageStore.NewLink;
      btnLink.Click += new EventHandler(OnBtnAddItemClick);
      btnLink.ToolTipText = CommandStrings.Design.AddCmdLinkTip;
      floatie.Items.Add(btnLink);
      // add "Add Command Links" Button
      ToolStripButton btnEditLinks = new ToolStripButton();
      btnEditLinks.Image = ImageStore.EditLinks;
      btnEditLinks.Click += new EventHandler(OnBtnEditLinksClick);
      btnEditLinks.ToolTipText = CommandStrings.Design.AddCmdLinksTip;
      floatie.Items.Add(btnEditLinks);
      // add "Edit Appearance" button
      ToolStripButton itemAppearance = new ToolStripButton();
      itemAppearance.Image = ImageStore.AppearanceProp;
      itemAppearance.Click += new EventHandler(OnBtnEditAppearanceClick);
      itemAppearance.ToolTipText = CommandStrings.Design.EditMainMenuAppearanceTip;
      floatie.Items.Add(itemAppearance);
      // add "Edit Misc Properties" button
      ToolStripButton itemMisc = new ToolStripButton();
      itemMisc.Image = ImageStore.Props;
      itemMisc.Click += new EventHandler(OnBtnEditMiscClick);
      itemMisc.ToolTipText = CommandStrings.Design.EditMainMenuMiscTip;
      floatie.Items.Add(itemMisc);
      return floatie;
    }

    // "Add New Command Link" Button handler
    private void OnBtnAddItemClick(object sender, System.EventArgs e)
    {
      MainFloatie.Hide();
      CalviNixLink add = null;
      // Insert gets a null link and the Append verb text, acting on this component as an
      // IBarInternal.
      BarDesignerHelper.Insert((IBarInternal)Component, add, true, null, null, null, CommandStrings.Strings.DsgnVerbAppend, null);
    }

    // "Add Command Links" Button handler
    private void OnBtnEditLinksClick(object sender, System.EventArgs e)
    {
      MainFloatie.Hide();
      // Opens the editor for the component's CommandLinks property, looked up by name.
      BarDesignerHelper.EditValue(this, this.Component, "CommandLinks");
    }

    // "Edit Appearance" Button handler
    private void OnBtnEditAppearanceClick(object sender, System.EventArgs e)
    {
      ((IBarDesigner)this).Select(Component);
      // Unlike the link buttons, this handler leaves the floatie up; the form drops down anchored
      // to the clicked button after the component is selected.
      GlyphManager.ShowFormAsFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new MainMenuAppearanceForm(Component));
    }

    // "Edit Misc Properties" Button handler
    private void OnBtnEditMiscClick(object sender, System.EventArgs e)
    {
      ((IBarDesigner)this).Select(Component);
      // Same drop-down flow as the appearance button, with the misc properties form.
      GlyphManager.ShowFormAsFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new MainMenuMiscForm(Component));
    }

    #endregion
  }
}

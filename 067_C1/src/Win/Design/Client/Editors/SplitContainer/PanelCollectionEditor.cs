/*
 * Customizes the design-tools collection editor for a Panels property by adjusting the form it
 * creates and adding a context menu to that form's property grid. CreateCollectionForm keeps the
 * view model proxy, resolves the view model for the edited value, resizes the form and changes its
 * font, then locates the grid and attaches a menu whose texts come from that view model. The menu
 * offers reset, categorized or alphabetical sorting, and a description toggle. The sort order and
 * help visibility are stored in static fields, so the next editor opened starts with the last
 * choice.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.SplitContainer;
using C1.Win.Design.Client.Proxies.SplitContainer;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Client.Editors.SplitContainer
{
  /// <summary>
  /// Provides a collection editor for the Panels property.
  /// </summary>
  internal class PanelCollectionEditor : CollectionEditor
  {
    /// <summary>
    /// Static, so shared by every instance of this editor. Categorized sorting is used until the
    /// user picks another order.
    /// </summary>
    private static PropertySort _lastUsedPropertySort = PropertySort.Categorized;
    /// <summary>
    /// Also static; the description pane is shown until the user turns it off.
    /// </summary>
    private static bool _lastUsedHelpVisible = true;
    private Form _cf;
    private PropertyGrid _pg;
    private ToolStripMenuItem _resetMenuItem, _categorizedMenuItem, _alphabeticMenuItem, _descriptionMenuItem;
    private ContextMenuStrip _menuStrip;
    private BaseCollectionEditorViewModel _viewModel;
    private ObjectProxy _viewModelProxy;

    /// <summary>
    /// Initializes a new instance of the C1.Win.SplitContainer.Design.PanelCollectionEditor with the object's collection type.
    /// </summary>
    /// <param name="collectionType">The type of collection this editor edits, which is always an object array that contains objects rather than items.</param>
    public PanelCollectionEditor(Type collectionType)
        : base(collectionType)
    {
    }

    /// <summary>
    /// ViewModelProxy
    /// </summary>
    protected ObjectProxy ViewModelProxy
    {
      get { return _viewModelProxy; }
    }

    /// <summary>
    /// CreateCollectionForm
    /// </summary>
    /// <param name="viewModel"></param>
    /// <returns></returns>
    protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
    {
      var collectionForm = base.CreateCollectionForm(viewModel);
      _viewModelProxy = viewModel;

      // The view model is read later by CreateMenuStrip and UpdateFormCaption, so this lookup has
      // to run before UpdateControls and UpdateFormCaption below.
      if (viewModel.TryGetAspect(out BaseCollectionEditorViewModelAspect aspect))
      {
        // The view model is resolved for the property's current value on the edited instance, not
        // for the instance itself.
        object component = Context.PropertyDescriptor.GetValue(Context.Instance);
        _viewModel = aspect.GetViewModel(component);
      }

      _cf = (Form)collectionForm; //Since we know the ICollectionForm is a Form.
      //Resize the form.
      _cf.Size = new System.Drawing.Size(560, 405);
      //Set the font type and size.
      _cf.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DialogFont.Name, _cf.Font.Size, _cf.Font.Style);


      // The grid is searched for only after the form has been set up, and the caption then uses
      // the view model for its format.
      UpdateControls();
      UpdateFormCaption(_cf);
      _cf.VisibleChanged += new EventHandler(FormVisibleChanged);

      return collectionForm;
    }

    /// <summary>
    /// UpdateControls
    /// </summary>
    private void UpdateControls()
    {
      // Cleared first so that when the grid is not found no menu is attached and the grid settings
      // are left alone.
      _pg = null;

      //Get the PropertyGrid from CollectionForm.
      foreach (var ctrl in _cf.Controls)
      {
        if (ctrl is TableLayoutPanel tableLayoutPanel)
        {
          // The grid is found by control names, one level deep inside the named table layout; the
          // first match ends both loops, and if either name differs _pg stays null.
          if (tableLayoutPanel.Name == "overArchingTableLayoutPanel")
          {
            foreach (var subCtrl in tableLayoutPanel.Controls)
            {
              if (((Control)subCtrl).Name == "propertyBrowser")
              {
                _pg = (PropertyGrid)subCtrl;
                break;
              }
            }
            break;
          }
        }
      }

      //Set the ContextMenuStrip and other properties for PropertyGrid editing
      if (_pg != null)
      {
        _menuStrip = CreateMenuStrip();
        _pg.ContextMenuStrip = _menuStrip;
        // Restores the sort order and description visibility last chosen in any instance of this
        // editor.
        _pg.PropertySort = _lastUsedPropertySort;
        _pg.HelpVisible = _lastUsedHelpVisible;

        _pg.ToolbarVisible = false;
      }
    }

    /// <summary>
    /// FormVisibleChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormVisibleChanged(object sender, EventArgs e)
    {
        // Only hiding the form disposes the menu; showing it does nothing here, and a new menu is
        // built each time a collection form is created.
        if (!((Form)sender).Visible)
        {
          if (_menuStrip != null)
          {
            _menuStrip.Dispose();
            _menuStrip = null;
          }
        }
    }

    /// <summary>
    /// CreateMenuStrip
    /// </summary>
    private ContextMenuStrip CreateMenuStrip()
    {
      ContextMenuStrip contextMenu = new ContextMenuStrip();

      var menuItemsSeparator = new ToolStripSeparator();
      var menuItemsSeparator1 = new ToolStripSeparator();
      _resetMenuItem = new ToolStripMenuItem();
      _descriptionMenuItem = new ToolStripMenuItem();
      _categorizedMenuItem = new ToolStripMenuItem();
      _alphabeticMenuItem = new ToolStripMenuItem();

      // The item order puts reset first, then the two sort choices, then the description toggle,
      // with separators between the groups.
      contextMenu.Items.AddRange(new ToolStripItem[] {
            _resetMenuItem,
            menuItemsSeparator,
            _categorizedMenuItem,
            _alphabeticMenuItem,
            menuItemsSeparator1,
            _descriptionMenuItem});

      _resetMenuItem.Text = _viewModel.ResetValueMenuItemText;
      _categorizedMenuItem.Text = _viewModel.CategorizedMenuItemText;
      _alphabeticMenuItem.Text = _viewModel.AlphabeticMenuItemText;
      _descriptionMenuItem.Text = _viewModel.DescriptionMenuItemText;

      contextMenu.Opening += new CancelEventHandler(contextMenu_Opening);
      _resetMenuItem.Click += new EventHandler(resetMenuItem_Click);
      _categorizedMenuItem.Click += new EventHandler(categorizedMenuItem_Click);
      _alphabeticMenuItem.Click += new EventHandler(alphabeticMenuItem_Click);
      _descriptionMenuItem.Click += new EventHandler(descriptionMenuItem_Click);

      return contextMenu;
    }

    /// <summary>
    /// PrepareMenu
    /// </summary>
    private void PrepareMenu()
    {
      bool resetItemEnabled = false;
      GridItem gi = _pg.SelectedGridItem;
      // Reset can be enabled only for a property row; category rows, other rows and an empty
      // selection leave it disabled.
      if(gi != null && gi.GridItemType == GridItemType.Property)
      {
        GridItem parent = gi.Parent;
        PropertyDescriptor pd = gi.PropertyDescriptor;

        // A top-level property is checked against the grid's selected object. A nested property,
        // whose parent row is itself a property, is checked against that parent's value instead.
        if(parent.GridItemType == GridItemType.Category || parent.GridItemType == GridItemType.Root)
        {
          resetItemEnabled = pd.CanResetValue(_pg.SelectedObject);
        }
        else if(parent.GridItemType == GridItemType.Property)
        {
          resetItemEnabled = pd.CanResetValue(parent.Value);
        }
      }

      _resetMenuItem.Enabled = resetItemEnabled;
      _categorizedMenuItem.Checked = _pg.PropertySort == PropertySort.Categorized;
      _alphabeticMenuItem.Checked = _pg.PropertySort == PropertySort.Alphabetical;
      // Check marks mirror the grid's current state each time the menu opens, so they stay right
      // after changes made elsewhere.
      _descriptionMenuItem.Checked = _pg.HelpVisible;
    }

    /// <summary>
    /// contextMenu_Opening
    /// </summary>
    private void contextMenu_Opening(object sender, CancelEventArgs e)
    {
      PrepareMenu();
    }

    /// <summary>
    /// resetMenuItem_Click
    /// </summary>
    private void resetMenuItem_Click(object sender, EventArgs e)
    {
      GridItem gi = _pg.SelectedGridItem;
      if (gi != null && gi.GridItemType == GridItemType.Property)
      {
        GridItem parent = gi.Parent;
        PropertyDescriptor pd = gi.PropertyDescriptor;
        object selObject = _pg.SelectedObject;

        //Find where to reset the value
        PropertyDescriptor parentPd = null;
        object resetObj = null;
        // Uses the same parent rule as PrepareMenu to find the object that actually owns the
        // property being reset.
        if (parent.GridItemType == GridItemType.Category ||
            parent.GridItemType == GridItemType.Root)
        {
          resetObj = selObject;
        }
        else if (parent.GridItemType == GridItemType.Property)
        {
          parentPd = parent.PropertyDescriptor;
          resetObj = parent.Value;
        }

        if (resetObj != null)
        {
          // Reset the value
          IComponentChangeService ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
          // With no change service, nothing is reset, but the grid below is still refreshed.
          if (ccs != null)
          {
            if (parentPd != null)
            {
              // For a nested property, the change is reported on the selected object under the
              // parent property's descriptor, since that object owns the changed value. Old and
              // new values are passed as null.
              ccs.OnComponentChanging(selObject, parentPd);
              pd.ResetValue(resetObj);
              ccs.OnComponentChanged(selObject, parentPd, null, null);
            }
            else
            {
              ccs.OnComponentChanging(resetObj, pd);
              // For a top-level property, the value is read before and after the reset so the
              // change notification carries both the old and the new value.
              var orgVal = pd.GetValue(resetObj);
              pd.ResetValue(resetObj);
              ccs.OnComponentChanged(resetObj, pd, orgVal, pd.GetValue(resetObj));
            }
          }
        }

        // Refresh the PropertyGrid (pick up parent if necessary)
        _pg.Refresh();
      }
    }

    /// <summary>
    /// categorizedMenuItem_Click
    /// </summary>
    private void categorizedMenuItem_Click(object sender, EventArgs e)
    {
      _pg.PropertySort = PropertySort.Categorized;
      // Stored in the static field so later editor instances open with this order.
      _lastUsedPropertySort = _pg.PropertySort;
    }

    /// <summary>
    /// alphabeticMenuItem_Click
    /// </summary>
    private void alphabeticMenuItem_Click(object sender, EventArgs e)
    {
      _pg.PropertySort = PropertySort.Alphabetical;
      _lastUsedPropertySort = _pg.PropertySort;
    }

    /// <summary>
    /// descriptionMenuItem_Click
    /// </summary>
    private void descriptionMenuItem_Click(object sender, EventArgs e)
    {
      // Toggles the description pane and stores the result for later editor instances.
      _pg.HelpVisible = !_pg.HelpVisible;
      _lastUsedHelpVisible = _pg.HelpVisible;
    }

    /// <summary>
    /// UpdateFormCaption
    /// </summary>
    protected virtual void UpdateFormCaption(Form cf)
    {
      // The caption is set only when the context, its property descriptor and its instance are all
      // present; otherwise the form keeps its existing text.
      if (Context != null)
      {
        PropertyDescriptor pd = Context?.PropertyDescriptor;

        if (pd != null)
        {
          if (Context?.Instance != null)
          { 
            var componentName = Context.Instance.GetTypeIdentity().Name;
            // The view model's format string receives the edited component's type name as argument
            // 0 and the property name as argument 1.
            cf.Text = String.Format(_viewModel.CollectionEditor, componentName, pd.Name);
          }
        }
      }
    }

    /// <summary>
    /// Editor name
    /// </summary>
    protected override string Name => "C1.Win.SplitContainer.Design.PanelCollectionEditor";
  }
}

/*
 * Supplies the design-time behavior of a C1List: designer verbs, a smart-tag action list, one
 * adorner holding a glyph per split, and hit-testing that lets the mouse reach visible column
 * footers. Initialize registers the verbs and fetches the services, then builds the adorner at
 * once, or leaves it to LoadComplete when the host is still loading, where the services are
 * fetched again. Component-change events for this control refresh the smart-tag panel. DataSource
 * or DataView changes also rebuild the glyphs and the action list. Commands that alter the control
 * end in OnChanged, which reports a change to the host through the change service.
 */
namespace C1.Win.C1List
{
  using System;
  using System.Reflection;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using System.Windows.Forms.Design.Behavior;
  using System.Drawing;

  using C1.Util.Localization;
  using C1.Win.C1List.Designer;

  /// <summary>
  /// The C1List designer class.
  /// </summary>
  internal class C1ListDesigner : ControlDesigner
  {
    #region vars

    private Assembly _asm;
    private Control _ctrl;

    /// <summary>
    /// The Retrieve and Clear verbs are kept in fields so SetStatus can enable or disable them
    /// after they are created.
    /// </summary>
    private System.ComponentModel.Design.DesignerVerb _verbRetrieveFields;
    private System.ComponentModel.Design.DesignerVerb _verbClearFields;
    private System.ComponentModel.Design.DesignerVerb _editColumnsVerb;
    private System.ComponentModel.Design.DesignerVerb _saveLayoutVerb;
    private System.ComponentModel.Design.DesignerVerb _loadLayoutVerb;
    /// <summary>
    /// Created on first use by the ActionLists getter; ColumnTasks, GridTasks and the
    /// DataSource/DataView handler clear and refill it.
    /// </summary>
    private DesignerActionListCollection              _actionListCollection;

    private IDesignerHost _designerHost;
    private IComponentChangeService _changeService;
    private ISelectionService _selService;
    /// <summary>
    /// Internal so the action lists in this assembly can use these services; they stay null until
    /// Initialize or LoadComplete fetches them.
    /// </summary>
    internal BehaviorService          _behaviorService;
    internal DesignerActionUIService _designerActionUIService;
    internal Adorner _adorner;

    #endregion

    // Initializes the designer
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      // Initialize the base class. If this step isn't taken, accessibility errors occur
      // when Visual Studio attempts to show tasks from their extended verbs.
      base.Initialize(component);

      // _ctrl is the control later passed to the About box.
      _ctrl = this.Control;
      _asm = Assembly.GetAssembly(component.GetType());
      // The About verb is not kept in a field because its enabled state is never changed.
      this.Verbs.Add(new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("About VelteNor C1List..."), new EventHandler(DisplayAboutBox)));
      _verbRetrieveFields = new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("Retrieve Fields"), new EventHandler(RetrieveFields));
      _verbClearFields = new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("Clear Fields"), new EventHandler(ClearFields));
      _editColumnsVerb = new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("Design..."), new EventHandler(EditColumns));
      _saveLayoutVerb = new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("Save layout..."), new EventHandler(SaveLayout));
      _loadLayoutVerb = new System.ComponentModel.Design.DesignerVerb(C1Localizer.GetString("Load layout..."), new EventHandler(LoadLayout));

      this.Verbs.Add(_verbRetrieveFields);
      this.Verbs.Add(_verbClearFields);
      this.Verbs.Add(_editColumnsVerb);
      this.Verbs.Add(_saveLayoutVerb);
      this.Verbs.Add(_loadLayoutVerb);

      // Must follow the verb creation above, since SetStatus writes to _verbRetrieveFields and
      // _verbClearFields.
      SetStatus();
            
      _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
      // Subscribed before the loading check below, so a designer created during a form load still
      // builds its adorners once loading ends.
      _designerHost.LoadComplete += new EventHandler(_designerHost_LoadComplete);
      _changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      if (_changeService != null)
      {
        _changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);
      }
      _selService = GetService(typeof(ISelectionService)) as ISelectionService;
      _behaviorService = GetService(typeof(BehaviorService)) as BehaviorService;
      _designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;

      // During a load, adorner creation is left to _designerHost_LoadComplete.
      if (!_designerHost.Loading)
        InitializeAdorners();
    }

    /// <summary>
    /// Disposes the inherited object if allowed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Unsubscribing from the host and change-service events stops those services from calling
      // into this designer after disposal.
      if (disposing)
      {
        if (_designerHost != null)
        {
          _designerHost.LoadComplete -= new EventHandler(_designerHost_LoadComplete);
        }
        if(_changeService != null)
          _changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
        // The adorner is torn down the same way InitializeAdorners does it: taken off the surface,
        // each glyph disposed, then the glyph collection emptied.
        if ((_adorner != null) && (_behaviorService != null))
        {
          _behaviorService.Adorners.Remove(_adorner);

          int cnt = _adorner.Glyphs.Count;
          for (int i = 0; i < cnt; i++)
          {
            C1ListGlyphBase gb = (C1ListGlyphBase)_adorner.Glyphs[i];
            gb.Dispose ();
          }
          _adorner.Glyphs.Clear();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Services are fetched again once loading completes, and the handler is moved so it is never
    /// attached twice. Adorners are built here, or in Initialize when loading has already ended.
    /// </summary>
    private void _designerHost_LoadComplete(object sender, EventArgs e)
    {
      if (_changeService != null)
        _changeService.ComponentChanged -= new ComponentChangedEventHandler(_changeService_ComponentChanged);
      _changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      if (_changeService != null)
      {
        _changeService.ComponentChanged += new ComponentChangedEventHandler(_changeService_ComponentChanged);
      }
      _selService = GetService(typeof(ISelectionService)) as ISelectionService;
      _behaviorService = GetService(typeof(BehaviorService)) as BehaviorService;
      _designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
      InitializeAdorners();
    }

    private void _changeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
    {
      // Make sure the property being changed belongs to the control being designed, because
      // we'll have instances when this event is raised and this control is not the object in focus.
      if (ReferenceEquals(e.Component, Control))
      {
        // For some reason these 2 properties don't work otherwise
        if (e.Member != null)
        {
          // For these two members the glyphs are rebuilt from the current splits and the action
          // list is replaced by a fresh C1ListActionList, so its Column Tasks link follows the
          // current column count; the panel is hidden first and refreshed after.
          switch (e.Member.Name)
          {
            case "DataSource":
            case "DataView":
              InitializeAdorners();
              _designerActionUIService.HideUI(Control);
              ActionLists.Clear();
              ActionLists.Add(new C1ListActionList(this, (Control as C1List)));
              _designerActionUIService.Refresh(Control);
              return;
          }
        }
        // Any other change to this control, including one with no member, only refreshes the
        // smart-tag panel.
        _designerActionUIService.Refresh(Control);
      }
    }

    /// <summary>
    /// Rebuilds the adorner from scratch: the old one is removed and its glyphs disposed, then a
    /// new adorner gets one C1ListSplitGlyph per split, so a list with two splits gets two glyphs.
    /// Does nothing until a BehaviorService is available.
    /// </summary>
    internal void InitializeAdorners()
    {
      if (_behaviorService == null) return;
      if (_adorner != null)
      {
        _behaviorService.Adorners.Remove(_adorner);
        int cnt = _adorner.Glyphs.Count;
        for (int i = 0; i < cnt; i++)
        {
          C1ListGlyphBase gb = (C1ListGlyphBase)_adorner.Glyphs[i];
          gb.Dispose();
        }
        _adorner.Glyphs.Clear();
      }
      _adorner = new Adorner();
      _behaviorService.Adorners.Add(_adorner);
      C1List cs = Control as C1List;
      for (int i = 0; i < cs.Splits.Count; i++)
      {
        _adorner.Glyphs.Add(
          new C1ListSplitGlyph(cs.Splits[i], _behaviorService, _changeService, _selService, this, _adorner));
      }
    }

    #region # Support for Action Lists

    /// <summary>
    /// The collection is created on first read with a single C1ListActionList for this control;
    /// later task switches replace its contents, not the collection itself.
    /// </summary>
    public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
    {
      get
      {
        if (_actionListCollection == null)
        {
          _actionListCollection = new DesignerActionListCollection();
          _actionListCollection.Add(new C1ListActionList(this, (C1List)Control));
        }
        return _actionListCollection;
      }
    }

    #endregion

	/// <summary>
	/// Returns true when the cursor is over a visible column footer of a split, so the control
	/// receives the mouse there at design time; elsewhere the base decision applies. The position
	/// comes from Cursor.Position and is mapped to list client coordinates, then back to screen,
	/// then into the footer control's client coordinates.
	/// </summary>
	protected override bool GetHitTest(Point point)
	{
		Point coordinates = Cursor.Position;

		// Convert the screen point to client point
		C1List g = this.Control as C1List;
		coordinates = g.PointToClient(coordinates);
		
		// Find the split located at the mouse point
		int splitAt = g.SplitContaining(coordinates.X, coordinates.Y);
		
		// If the point is above one of the split windows ColumnFooters then we make sure the columnfooters are accessible within design-time
		if (splitAt > -1)
		{
			// Get the column footers of the split at the mouse point
			Split split = g.Splits[splitAt];
			if (split.ColumnFooters.Visible)
			{
				// Convert the client point to screen point
				coordinates = g.PointToScreen(coordinates);
				
				// Convert the screen point to the columnfooters client coordinates
				coordinates = split.ColumnFooters.Control.PointToClient(coordinates);
				
				// Test if the point lies within the column footers - in that case return true
				if (split.ColumnFooters.Control.ClientRectangle.Contains(coordinates))
				{
					return true;
				}
			}
		}
					
		return base.GetHitTest(point);
	}

    #region ** internal implementation

    /// <summary>
    /// Retrieve Fields is enabled only when the list has a DataList, and Clear Fields only when its
    /// Layout is LayoutEnum.Modified; this runs at start-up, after either command, and before the
    /// context menu opens.
    /// </summary>
    internal void SetStatus()
    {
      C1List c1list = Control as C1List;
      if (c1list != null)
      {
        _verbRetrieveFields.Enabled = (c1list.DataList != null);
        _verbClearFields.Enabled = (c1list.Layout == LayoutEnum.Modified);
      }
    }

    /// <summary>
    /// Refreshes the verb states and hides any open smart-tag panel before the base shows the menu.
    /// </summary>
    protected override void OnContextMenu(int x, int y)
    {
       SetStatus();
       if (_designerActionUIService != null)
       {
         _designerActionUIService.HideUI(this.Control);
       }
       base.OnContextMenu(x, y);
    }

    /// <summary>
    /// Writes the layout to the chosen file and, unlike LoadLayout, raises no change notification.
    /// </summary>
    private void SaveLayout(object sender, System.EventArgs e)
    {
      C1List c1list = Control as C1List;
      if (c1list != null)
      {
        SaveFileDialog sd = new SaveFileDialog();
        sd.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
        sd.RestoreDirectory = true;
        if (sd.ShowDialog() == DialogResult.OK)
        {
          c1list.SaveLayout(sd.FileName, false);
        }
      }
    }

    /// <summary>
    /// Loading replaces the control's layout, so OnChanged reports it to the host; a cancelled
    /// dialog changes nothing.
    /// </summary>
    private void LoadLayout(object sender, System.EventArgs e)
    {
      C1List c1list = Control as C1List;
      if (c1list != null)
      {
        OpenFileDialog fd = new OpenFileDialog();
        fd.Filter = C1Localizer.GetString("layout files (*.xml)|*.xml|All files (*.*)|*.*");
        fd.RestoreDirectory = true;
        fd.ValidateNames = true;
        if (fd.ShowDialog() == DialogResult.OK)
        {
          c1list.LoadLayout (fd.FileName);
          OnChanged();
        }
      }
    }

    internal void DisplayAboutBox(object sender, System.EventArgs e)
    {
      C1.Util.Licensing.ProviderInfo.ShowAboutBox(_ctrl);
    }

    /// <summary>
    /// Calls Build on the list, then refreshes the verb states and reports a change; ClearFields
    /// follows the same sequence.
    /// </summary>
    internal void RetrieveFields(object sender, System.EventArgs e)
    {
      C1List c1List = (Control as C1List);
      if (c1List != null)
      {
        c1List.Build();
        SetStatus();
        OnChanged();
      }
    }

    internal void ClearFields(object sender, System.EventArgs e)
    {
      C1List c1List = (Control as C1List);
      if (c1List != null)
      {
        c1List.ClearFields();
        SetStatus();
        OnChanged();
      }
    }

    /// <summary>
    /// Raises Changing and then Changed for the list's PropBag property so the host records the
    /// control as modified; old and new values are passed as null. Without a change service nothing
    /// is reported.
    /// </summary>
    internal void OnChanged()
    {
      if (_changeService != null)
      {
        PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(typeof(C1List))["PropBag"];
        _changeService.OnComponentChanging(Control, propDescriptor);
        _changeService.OnComponentChanged(Control, propDescriptor, null, null);
      }
    }

    // Shows the GridColumn Editor window.
    internal void EditColumns()
    {
      // Parameterless entry point for the action lists; it forwards to the verb handler with empty
      // event arguments.
      EditColumns(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shows GridColumnEditorForm2 modally; only an OK result reports a change, so a cancelled edit
    /// leaves the host's modified state alone.
    /// </summary>
    private void EditColumns(object sender, System.EventArgs e)
    {
      C1List c1List = (Control as C1List);
      if (c1List != null)
      {
        GridColumnEditorForm2 frm = new GridColumnEditorForm2(c1List);
        DialogResult res = frm.ShowDialog();

        if (res == DialogResult.OK)
        {
          OnChanged();
        }
      }
    }


    #endregion

  }
}

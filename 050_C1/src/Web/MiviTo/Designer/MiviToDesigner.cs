/*
 * Design-time support for the MiviTo web chart. Initialize keeps the component as chart (null for
 * any other type) and adds verbs for load and save with images, visual effects and sample data;
 * after that, load, save, wizard and property-page requests are passed to chart.Chart2D. The
 * DataSource property is replaced by a string designer property: its getter reads the data source
 * object's ID, and its setter writes DataSourceID and copies the resolved object to Chart2D.
 * GetFieldNames lists schema fields of numeric, date and string types. For the in-place UI,
 * OnClick creates a DesignerUI and hooks the mouse for the focused window, MouseHookProc turns
 * hooked screen points into element coordinates using the offset that OnPaint computes, and
 * OnPaint draws the UI or tears it down when HasUI turns false. DorviRoWebDesignerActionList
 * offers the same commands as smart-tag items, and DesignerUI sends the shared UI's coordinate and
 * drawing calls back through this designer and its offset.
 */
namespace C1.Web.MiviTo.Designer
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using C1.Web.MiviToBase;
    using C1.Win.DorviRo.Designer;
    using C1.Util.Localization;
    using System.Web.UI;
    using System.Web.UI.Design;

    /// <summary>
    /// Provides ability to support extended design-time features in the Visual Studio
    /// environment for MiviTo controls.
    /// </summary>
	public class MiviToDesigner : baseChartDesigner, IDataFieldProvider
    {
		#region fields
        /// <summary>
        /// Set once in Initialize from the designed component, and null when that component is not
        /// a MiviTo, which is why most members test it before use.
        /// </summary>
        private MiviTo       chart;
        // UI designer object.
        private DesignerUI _ui;
        /// <summary>
        /// Last mouse-button state seen by MouseHookProc. A down or up is sent to the UI only when
        /// Control.MouseButtons differs from this value, so a button that stays held produces one
        /// Mouse_Down rather than one per hook call.
        /// </summary>
        private System.Windows.Forms.MouseButtons _mb = System.Windows.Forms.MouseButtons.None;
        #endregion
        #region properties
        /// <summary>
		/// Design-time filter string used by the Properties dialog.
		/// </summary>
		protected override string Filter
		{
			get
			{
                // The filter is made of description and pattern pairs separated by bars:
                // chart2dxml files first, then all files. It is localized as a whole.
                return C1Localizer.GetString("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");

            }
		}
		#endregion
  
        public MiviToDesigner()
        {
        }

		#region overrides
		/// <summary>
		/// Insert a new verb after some other one in the list.
		/// </summary>
		private void insertVerbAfter(string textCue, DesignerVerb newVerb)
		{
			// When no verb's text starts with textCue, the loop runs to the end and leaves i equal
			// to Verbs.Count. When a verb matches, the break leaves i at that index.
			int i = -1;
			for (i = 0; i < this.Verbs.Count; i++)
			{
				if( this.Verbs[i].Text.StartsWith(textCue) )
				{
					// The break right after the insert stops the loop from visiting the verb it
					// just added. For example, verbs [A, Load Chart..., B] with that cue become
					// [A, Load Chart..., new, B].
					this.Verbs.Insert(i + 1, newVerb);
					break;
				}
			}
			// This is reached with i == Count only when no verb matched, so the new verb goes to
			// the end. A matched verb leaves i below the grown Count, which rules out adding the
			// verb twice.
			if( i == this.Verbs.Count )
			{
				this.Verbs.Add(newVerb);
			}
		}

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The IComponent to associate with the designer.</param>
		public override void Initialize(IComponent component)
		{
            // insertVerbAfter can only place the new verbs after verbs already in Verbs, so this
            // base call runs first. Any cue that is not found makes the new verb go to the end.
            base.Initialize(component);

            // The cue and the new verb's text both pass through C1Localizer, so the StartsWith
            // match compares strings in the same language.
            insertVerbAfter(C1Localizer.GetString("Load Chart... "), new DesignerVerb(C1Localizer.GetString("Load Chart and Images... "), new EventHandler(doLoad)));
            insertVerbAfter(C1Localizer.GetString("Save Chart... "), new DesignerVerb(C1Localizer.GetString("Save Chart and Images... "), new EventHandler(doSave)));

            // These two verbs are appended in every case. The trailing dots are added outside the
            // localized text.
            this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Visual Effects") + "...", new EventHandler(doSmartPainter)));
            this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Add ChartType Sample Data") + "... ", new EventHandler(doAddSampleData)));


            // Only a MiviTo gets sample data, the ChartChanged hook and the web-designer link;
            // the verbs above are added for any component.
            chart = component as MiviTo;
            if (chart != null)
            {
                // init the control with the sample data
                chart._setDefaultData();
                // hook to the WinChart designer
                chart.WinChart.ChartChanged += new EventHandler(ChartChanged);
                // inform the control the web designer object
                chart.SetWebDesign(this);

            }
		}

	
		/// <summary>
		/// Loads the chart from a file.
		/// </summary>
		/// <param name="fn">The file name.</param>
		/// <param name="withImages">Whether images are loaded as well.</param>
        protected override void loadFromFile(string fn, bool withImages)
		{
            // Nothing happens when the component is not a MiviTo. withImages chooses between the
            // Chart2D loader that also reads images and the plain one.
            if (chart != null)
            {
                if (withImages)
                {
                    chart.Chart2D.LoadChartAndImagesFromFile(fn);
                }
                else
                {
                    chart.Chart2D.LoadChartFromFile(fn); 
                }

            }

		}
        /// <summary>
        /// This mirrors loadFromFile: it does nothing without a MiviTo, and withImages chooses the
        /// Chart2D writer that also saves images.
        /// </summary>
        protected override void saveToFile(string fn, bool withImages)
        {
            if (chart != null)
            {
                if (withImages)
                {
                    chart.Chart2D.SaveChartAndImagesToFile(fn);
                }
                else
                {
                    chart.Chart2D.SaveChartToFile(fn);
                }

            }
        }
        /// <summary>
		/// Display the WinChart Wizard.
		/// </summary>
		protected override void showWizard()
		{
            if (chart != null)
			{
				// This designer is passed along to the Chart2D wizard.
				chart.Chart2D.ShowWizard(this);	
			}
		}

		/// <summary>
		/// Display the WinChart Property Pages.
		/// </summary>
		protected override void showProperties()
		{
            if (chart != null)
			{
                // This designer is passed along to the Chart2D property pages.
                chart.Chart2D.ShowProperties(this);
			}
		}

        /// <summary>
        /// Replaces the DataSource property with a designer one and adds the EnableUI property.
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary properties)
        {
            // The base filter runs first, so the DataSource descriptor read below is the one the
            // base has already filtered.
            base.PreFilterProperties(properties);
            PropertyDescriptor prop = (PropertyDescriptor)properties["DataSource"];
            System.ComponentModel.AttributeCollection attrs = prop.Attributes;
            // The array holds one more slot than the existing attributes, so all of them are kept.
            // For example, 3 attributes give an array of 4 with the converter at index 3.
            Attribute[] newAttrs = new Attribute[attrs.Count + 1];
            attrs.CopyTo(newAttrs, 0);
            newAttrs[attrs.Count] = new TypeConverterAttribute(typeof(DataSourceConverter));
            // The descriptor is rebuilt on the designer's own type as a string, so the property
            // grid reads and writes this designer's DataSource (a data source ID) instead of the
            // control's object, and offers the choices of DataSourceConverter.
            prop = TypeDescriptor.CreateProperty(this.GetType(), "DataSource", typeof(string), newAttrs);
            properties["DataSource"] = prop;
            // EnableUI is added as a design-only bool in the Design category with a default of
            // true, and is resolved through the MiviToDesigner type.
            properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(MiviToDesigner), "EnableUI", typeof(bool),
                new Attribute[] { CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true), new DescriptionAttribute(C1Localizer.GetString("Enables Smart Designer")) });
        }

        /// <summary>
        /// Precondition: wchart must be a MiviTo, because the direct cast throws for any other
        /// component. The callers pass either chart or this.Component.
        /// </summary>
        private object getDataSourceValue(IComponent wchart)
        {
            return ((MiviTo)wchart).DataSource;
        }

        /// <summary>
        /// Gets or sets the ID of the data source used at design time.
        /// </summary>
        public string DataSource
        {
            get
            {
                // The getter returns the empty string when there is no chart, no data source
                // object, no public ID property, or an ID that is null or not a string. For
                // example, a data source whose ID is "ds1" gives "ds1".
                string id = string.Empty;
                if (chart != null)
                {
                    object ds = getDataSourceValue(chart);
                    if (ds != null)
                    {
                        System.Reflection.PropertyInfo pi = ds.GetType().GetProperty("ID");
                        if (pi != null)
                        {
                            id = pi.GetValue(ds, null) as string;
                            if (id == null)
                            {
                                id = string.Empty;
                            }
                        }
                    }
                }
                return id;
            }
            set
            {
                // A null or empty value is stored as the empty string, so DataSourceID is never
                // set to null.
                if (value == null || value.Length == 0)
                {
                    chart.DataSourceID = "";
                }
                else
                {
                    chart.DataSourceID = value;
                }
                // DataSource is read back only after DataSourceID has been assigned, and it is
                // copied into Chart2D so the chart's data follows the new ID.
                if (chart != null)
                {
                    chart.Chart2D.DataSource = getDataSourceValue(chart);
                }
            }
        }

        public override string GetDesignTimeHtml()
        {
            // Chart2D.DataSource is refreshed from the control before the base builds the
            // design-time HTML, so the markup reflects the current data source.
            if (chart != null)
            {
                chart.Chart2D.DataSource = getDataSourceValue(chart);
            }
            return base.GetDesignTimeHtml();
        }

        public override void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
        {
            base.OnComponentChanged(sender, ce);
        }

        #endregion
        #region IDataFieldProvider implementation
        /// <summary>
        /// Deal with changes of field names in the DataSourceObject.
        /// This call happens when user has changed the DataSource or DataField property
        /// </summary>
        void C1.Win.DorviRo.Designer.IDataFieldProvider.FieldNamesChanged()
        {
            // ignore
        }

        /// <summary>
        /// Access field name collection stored in the DataSourceObject.
        /// </summary>
        /// <returns></returns>
        string[] C1.Win.DorviRo.Designer.IDataFieldProvider.GetFieldNames(object dataSource)
        {
            // The method returns null when there is no designer host, no component, no data source
            // designer or no schema, and also when no field has a supported type; it never returns
            // an empty array.
            string[] names = null;
            IDesignerHost design = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (design != null)
            {
                IComponent comp = dataSource != null
                                ? dataSource as IComponent                         // user has explicitly specified a data source (!= null, != string.empty)
                                : (IComponent)getDataSourceValue(this.Component);  // try with the default 
                if (comp != null)
                {
                    // Only components whose designer implements IDataSourceDesigner can supply a
                    // schema.
                    IDataSourceDesigner dsd = design.GetDesigner(comp) as IDataSourceDesigner;
                    if (dsd != null)
                    {
                        DesignerDataSourceView view = dsd.GetView("");
                        // The schema is refreshed only when the view exists, has no schema yet and
                        // the designer allows a refresh. The view is then fetched again so that
                        // its Schema comes from the refreshed designer.
                        if (view != null && view.Schema == null && dsd.CanRefreshSchema)
                        {
                            // avoid "no properties" messages
                            dsd.RefreshSchema(true);
                            view = dsd.GetView("");
                        }
                        if (view != null)
                        {
                            IDataSourceViewSchema schema = view.Schema;
                            if (schema != null)
                            {
                                IDataSourceFieldSchema[] fields = schema.GetFields();
                                if (fields != null)
                                {
                                    System.Collections.ArrayList alist = new System.Collections.ArrayList();
                                    for (int n = 0; n < fields.Length; n++)
                                    {
                                        // Only fields whose type is float, double, DateTime,
                                        // short, int, long, string or decimal are kept. For
                                        // example, fields Id (int), Name (string) and Active
                                        // (bool) give ["Id", "Name"].
                                        if (fields[n].DataType == typeof(float) ||
                                            fields[n].DataType == typeof(double) ||
                                            fields[n].DataType == typeof(DateTime) ||
                                            fields[n].DataType == typeof(short) ||
                                            fields[n].DataType == typeof(int) ||
                                            fields[n].DataType == typeof(long) ||
                                            fields[n].DataType == typeof(string) ||
                                            fields[n].DataType == typeof(decimal))
                                        {
                                            alist.Add(fields[n].Name);
                                        }
                                    }
                                    // An empty match leaves names null, so callers see null rather
                                    // than an empty array.
                                    if (alist.Count > 0)
                                    {
                                        names = (string[])alist.ToArray(typeof(string));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return names;
        }
        #endregion IDataFieldProvider Members
        #region UI Support
        /// <summary>
        /// Display the UI Property Page.
        /// </summary>
        internal void doSmartPainter(object sender, System.EventArgs e)
        {
            // This opens the visual-effects editor on the chart's Chart2D and is reached from the
            // verb and from the smart-tag item.
            C1.Win.DorviRo.SmartPainterEditor.ShowDialog(this, chart.Chart2D);
        }
        internal void doAddSampleData(object sender, System.EventArgs e)
        {
            // Sample data is added only when CheckWithUser returns true.
            if (CheckWithUser())
            {
                chart._addSampleData();
            }

        }

        /// <summary>
        /// Overriden to paint the UI on the control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // Without UI support, the hooks are removed and both the handle and the UI are
            // dropped. A later click then starts over: it builds a new DesignerUI and hooks
            // whichever window has focus.
            if (!HasUI)
            {
                RemoveHooks();
                _hwnd = IntPtr.Zero;
                _ui = null;
                return;
            }
            // paint the UI
            if (_enableUI && _ui != null && C1.Web.MiviToBase.Win32.Loaded)
            {
                // adjust the panel location
                if (C1.Web.MiviToBase.baseChartDesigner.IsVs2008Designer(this))
                {
                    // For this designer, the element's BoundingViewRectangle is read through
                    // reflection on Tag's IElementDesignerView interface, and the offset is its
                    // location negated. For example, a rectangle at (120, 40) gives an offset of
                    // (-120, -40).
                    try
                    {
                        // vs2008 track the elemnet czlocationonrendering's offset
                        Type IElemInterface = Tag.GetType().GetInterface("Microsoft.Web.Design.IElementDesignerView");
                        // When the interface or the property is missing, or the value is null, the
                        // offset keeps its previous value.
                        if (IElemInterface != null)
                        {
                            System.Reflection.PropertyInfo pi = IElemInterface.GetProperty("BoundingViewRectangle");
                            if (pi != null)
                            {
                                object val = pi.GetValue(Tag, null);
                                if (val != null)
                                {
                                    Rectangle rect = (Rectangle)val;
                                    offset.X = -rect.X;
                                    offset.Y = -rect.Y;
                                }
                            }
                        }

                    }
                    catch
                    {
                        // Any failure while reading the rectangle resets the offset to zero.
                        offset = System.Drawing.Point.Empty;
                    }
                }
                else
                {
                    try
                    {
                        // For other designers, the offsetLeft and offsetTop attributes are parsed
                        // and negated. For example, "15" and "30" give an offset of (-15, -30). A
                        // missing or non-numeric value makes int.Parse throw, and the catch then
                        // resets the offset to zero.
                        string offsetLeft = Tag.GetAttribute("offsetLeft");
                        string offsetTop = Tag.GetAttribute("offsetTop");
                        offset.X = -int.Parse(offsetLeft);
                        offset.Y = -int.Parse(offsetTop);
                    }
                    catch
                    {
                        offset = System.Drawing.Point.Empty;
                    }
                }
                // The offset is handed to the UI before drawing, because DesignerUI's
                // CreateGraphics, PointToScreen and RectangleToScreen shift by it.
                _ui.Offset = offset;
                // The data selection is drawn first and the adornments are painted after it, so
                // the adornments appear on top.
                _ui.DrawData(e.Graphics);
                _ui.PaintAdornments(e);
            }

        }

        /// <summary>
        /// Overriden to interact with the UI.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(System.Web.UI.Design.DesignerRegionMouseEventArgs e)
        {
            base.OnClick(e);
            if (!HasUI)
            {
                return;
            }

            // interact with the UI
            if (_enableUI)
            {
                // The UI is created here, on the first click with EnableUI on, and not in
                // Initialize.
                if (_ui == null)
                {
                    _ui = new DesignerUI(this);
                }
                // When the focused window differs from the one remembered, this click only re-arms
                // the hooks for the new window and raises a changing and then changed
                // notification; it returns without reaching the UI. A focus handle of zero leaves
                // no hooks at all.
                IntPtr hwnd = C1.Web.MiviToBase.Win32.GetFocus();
                if (_hwnd != hwnd)
                {
                    RemoveHooks();
                    _hwnd = hwnd;
                    if (_hwnd != IntPtr.Zero)
                    {
                        SetHooks();
                        TryRaiseComponentChanging();
                        TryRaiseComponentChanged();
                    }
                    return;
                }

                // The click reaches the UI only when focus is still on the hooked window.
                _ui.OnClick();
            }

        }

        
        /// <summary>
        /// Returns whether or not this designer should handle UI interactions.
        /// </summary>
        protected override bool HasUI
        {
            get
            {
                // Outside the VS2008 designer, UI support requires the chart to sit directly on
                // the page (Parent equal to Page), so a chart nested inside another control gets
                // no in-place UI there.
                return base.HasUI && (IsVs2008Designer(this) || chart.Page == chart.Parent);
            }
        }

        protected override int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            C1.Web.MiviToBase.Win32.MouseHookStruct mhook = (C1.Web.MiviToBase.Win32.MouseHookStruct)C1.Web.MiviToBase.Win32.PtrToStructure(lParam, typeof(C1.Web.MiviToBase.Win32.MouseHookStruct));

            // Following the Windows hook convention, a negative code is passed straight to the
            // next hook without being processed.
            if (nCode < 0)
            {
                return C1.Web.MiviToBase.Win32.CallNextHookEx(hHook, nCode, wParam, lParam);
            }
            // Events are handled for the hooked window, or for any window while a drag is in
            // progress, so a drag that leaves the window is still tracked.
            if (mhook.hwnd.ToInt64() == ((IntPtr)_hwnd).ToInt64() || _ui.Dragging)
            {
                // convert the mouse location
                System.Drawing.Point pt = System.Drawing.Point.Empty;
                pt.X = mhook.pt.x;
                pt.Y = mhook.pt.y;
                // The screen point becomes a client point and is then shifted by the offset from
                // OnPaint. For example, client (200, 100) with offset (-120, -40) becomes (80,
                // 60).
                pt = ScreenToClient(pt);
                // adjust the point according to the offset
                pt.X += offset.X;
                pt.Y += offset.Y;

                if (_enableUI && _ui != null)
                {
                    // A move is reported only when the point has changed. The event arguments
                    // always name the left button, whatever button is actually held.
                    if (pt != coord)
                    {
                        coord = pt;
                       _ui.CursorPosition = coord;
                        _ui.Mouse_Move(this, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, coord.X, coord.Y, 0));
                    }
                    System.Windows.Forms.MouseButtons mb = System.Windows.Forms.Control.MouseButtons;
                    if (mb != _mb)
                    {
                        // Any change to exactly the left button counts as a press. Every other
                        // change, such as a release or a change to other or combined buttons,
                        // counts as a release: None to Left is a down, and Left to None or Left to
                        // Left|Right is an up.
                        if (mb == System.Windows.Forms.MouseButtons.Left)
                        {
                            _ui.Mouse_Down(this, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, coord.X, coord.Y, 0));

                        }
                        else
                        {
                            _ui.Mouse_Up(this, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, coord.X, coord.Y, 0));

                        }
                        _mb = mb;
                    }
                }
            }
            // Returning 1 while dragging keeps the mouse message from going further, so the host
            // does not act on it. Otherwise the message is passed down the hook chain.
            if (_ui.Dragging)
            {
                return 1;
            }

            return C1.Web.MiviToBase.Win32.CallNextHookEx(hHook, nCode, wParam, lParam);
        }
        protected override void Dispose(bool Disposing)
        {
            // The hooks are removed and the handle is cleared before the base disposal, so no hook
            // callback runs into this designer once it has been torn down.
            RemoveHooks();
            _hwnd = IntPtr.Zero;
            base.Dispose(Disposing);
        }

        #endregion
        #region action list
        protected override DesignerActionList CreateActionList()
        {
            // The smart-tag panel is built from DorviRoWebDesignerActionList, which calls back
            // into this designer.
            return new DorviRoWebDesignerActionList(this);
        }
        #endregion
    }
    #region ** designer action list
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DorviRoWebDesignerActionList : System.ComponentModel.Design.DesignerActionList
    {
        #region fields
        /// <summary>
        /// Every command and property below forwards to this designer.
        /// </summary>
        private MiviToDesigner _designer;
        #endregion
        #region ctor
        internal DorviRoWebDesignerActionList(MiviToDesigner designer)
            : base(designer.Component)
        {
            _designer = designer;
            // AutoShow asks the host to open the smart-tag panel automatically for this component.
            AutoShow = true;
        }
        #endregion
        #region action items
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Each item binds by name to a public member of this class (ChartType, SampleData,
            // DesignerWizard, DesignerProperties, EnableUI, SmartPainter), so renaming one of
            // those members cuts its item off. The third argument groups the items into
            // categories.
            DesignerActionItemCollection items =
                new DesignerActionItemCollection
                    {
                        // command verbs
                        new DesignerActionPropertyItem("ChartType", C1Localizer.GetString("ChartType"),
                                                       "ChartType"),
                        new DesignerActionMethodItem(this, "SampleData", C1Localizer.GetString("Add ChartType Sample Data"),
                                                     "Designer"),
                        new DesignerActionMethodItem(this, "DesignerWizard", C1Localizer.GetString("Wizard..."),
                                                     "Designer"),
                        new DesignerActionMethodItem(this, "DesignerProperties", C1Localizer.GetString("Properties..."),
                                                     "Designer"),
                        new DesignerActionPropertyItem("EnableUI", C1Localizer.GetString("Enable Smart Designer"),
                                                       "Designer"),
                        new DesignerActionMethodItem(this, "SmartPainter", C1Localizer.GetString("Visual Effects") + "...",
                                                     "Designer"),
                    };

            // The product name comes from the AssemblyProductAttribute of the assembly that holds
            // baseWebChart. "VelteNor" is removed and the rest is trimmed before it goes into the
            // About text; for example, a product of "VelteNor X" gives "About X...".
            string p = ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetAssembly(typeof(C1.Web.MiviToBase.baseWebChart)), typeof(System.Reflection.AssemblyProductAttribute))).Product;
            p = p.Replace("VelteNor", "").Trim();
            items.Add(new DesignerActionMethodItem(this, "About", string.Format(C1Localizer.GetString("About {0}..."), p), "About")
                );

            return items;
        }

        // command verb helpers
        public void SampleData()
        {
            // The sample-data command goes through doAddSampleData, so it asks CheckWithUser
            // first.
            _designer.doAddSampleData(this, EventArgs.Empty);
        }

        public void DesignerWizard()
        {
            // The wizard and property-page commands call the designer's handlers with this list as
            // the sender.
            _designer.doWizard(this, EventArgs.Empty);
        }

        public void DesignerProperties()
        {
            _designer.doPropPages(this, EventArgs.Empty);
        }

        public void About()
        {
            // The about box is shown for the designed component.
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(_designer.Component);
        }
        #endregion

        #region command properties
        public C1.Win.DorviRo.Chart2DTypeEnum ChartType
        {
            get
            {
                MiviTo chart = _designer.Component as MiviTo;
                if (chart != null)
                {
                    // The smart-task ChartType maps to group 0 only; XYPlot is shown when the
                    // component is not a MiviTo.
                    return chart.ChartGroups[0].ChartType;
                }
                return C1.Win.DorviRo.Chart2DTypeEnum.XYPlot;
            }
            set
            {
                MiviTo chart = _designer.Component as MiviTo;
                if (chart != null)
                {
                    // Only group 0 is changed. The designer is then asked to update its state.
                    chart.ChartGroups[0].ChartType = value;
                    _designer.UpdateChartDesignerState();
                }
            }
        }

        public void SmartPainter()
        {
            // This opens the same visual-effects dialog as the designer verb.
            _designer.doSmartPainter(this, new EventArgs());
        }
        #endregion

        #region command properties
        public bool EnableUI
        {
            // The value lives on the designer, so the smart-tag checkbox and the EnableUI
            // property-grid entry show the same setting.
            get { return _designer.EnableUI; }
            set { _designer.EnableUI = value; }
        }

        #endregion
    }
    #endregion


    #region DesignerUI

    /// <summary>
    /// Adapts the shared designer UI to the web designer. The cursor position comes from the mouse
    /// hook instead of the system, and every conversion or drawing surface undoes the element
    /// offset that OnPaint computed.
    /// </summary>
    internal class DesignerUI : C1.Win.DorviRo.Designer.DesignerUI
    {
        #region fields
        private MiviToDesigner _webdesigner;
        /// <summary>
        /// Written by MiviToDesigner.MouseHookProc with the offset already applied, and returned by
        /// GetCursorPosition.
        /// </summary>
        internal System.Drawing.Point CursorPosition = System.Drawing.Point.Empty;
        /// <summary>
        /// Written by MiviToDesigner.OnPaint before each draw.
        /// </summary>
        internal System.Drawing.Point Offset = System.Drawing.Point.Empty;
        #endregion

        #region ctor
        internal DesignerUI(MiviToDesigner designer)
            : base(((MiviTo)designer.Component).Chart2D)
        {

            // The base's timer interval is set to 50 and its web flag is turned on, and the
            // designer is kept so that conversions and invalidation can go through it.
            m_timer.Interval = 50;
            m_isweb = true;
            _webdesigner = designer;
        }
        #endregion

        protected override void InvalidateNotFireChanged()
        {
            if(_webdesigner!=null)
            {
                try
                {
                    // Any exception raised while invalidating the designer is ignored.
                    _webdesigner.Invalidate();
                }
                catch
                {
                }
            }
        }

        internal void DrawData(System.Drawing.Graphics g)
        {
            Draw_DataSelection(g);
        }

        public void OnClick()
        {
            chart_Click(this, EventArgs.Empty);
        }

        #region implmented by each UIHandler

        protected override System.Drawing.Point GetCursorPosition()
        {
            // This returns the last point recorded by the hook rather than asking the system for
            // the cursor.
            return CursorPosition;
        }
        protected override Rectangle RectangleToScreen(Rectangle r)
        {
            // The offset that the hook added is taken off again before converting to screen. For
            // example, (80, 60) with offset (-120, -40) goes back to client (200, 100).
            r.Offset(-Offset.X, -Offset.Y);
            r.Location = _webdesigner.ClientToScreen(r.Location);
            return r;
        }
        protected override Point PointToScreen(Point p)
        {
            // This follows the same steps as RectangleToScreen, but for a single point.
            p.Offset(-Offset.X, -Offset.Y);
            p = _webdesigner.ClientToScreen(p);
            return p;
        }
        protected override Size GetSize()
        {
            // The size is taken from the web designer's bounds.
            return _webdesigner.GetBounds().Size;
        }

        /// <summary>
        /// Paint the chart type tip on the designer window.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="s"></param>
        protected override void PaintChartTypeTip(Rectangle r, string s)
        {
            // The tip rectangle is moved into client coordinates and lowered by the caption
            // height, then drawn on a Graphics for the designer's window that is disposed right
            // afterwards.
            r.Location = _webdesigner.ScreenToClient(r.Location);
            r.Y += System.Windows.Forms.SystemInformation.CaptionHeight;
            System.Drawing.Graphics g = Graphics.FromHwnd(_webdesigner.Handle);
            PaintChartTypeTip(g, r, s);
            g.Dispose();
        }
        protected override Graphics CreateGraphics()
        {
            // With a window handle, drawing is shifted by the negated offset and clipped to the
            // control's size. Without one, the base Graphics is used.
            if (_webdesigner.Handle != IntPtr.Zero)
            {
                System.Drawing.Graphics g = Graphics.FromHwnd(_webdesigner.Handle);
                g.TranslateTransform(-Offset.X, -Offset.Y);
                g.SetClip(new System.Drawing.Rectangle(System.Drawing.Point.Empty, GetSize()));
                return g;
            }
            return base.CreateGraphics();
        }
        #endregion

   
    }
    #endregion

}

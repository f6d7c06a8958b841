/*
 * Windows Forms designer for FlexChart, with extra handling when the component's simple type name
 * is FinancialChart. Initialize gathers host services and attaches an adorner whose FlexChartGlyph
 * holds the selected element and series that the action panel reads. It also adds verbs for an
 * about box and, when their assemblies load by name, for adding or removing a toolbar and a
 * ribbon. ControlsChanged keeps the add/remove verbs in step with the chart's child controls. The
 * class is its own type-descriptor context, service provider and editor service, so UI type
 * editors opened from the action panel call back into it. New and existing charts without series
 * receive one default series.
 */
namespace C1.Win.Chart.Design
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using System.Drawing.Design;
    using System.Collections;

    /// <summary>
    /// Provides a designer that can interact with a FlexChart control.
    /// </summary>
    public partial class FlexChartDesigner : ControlDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
    {
        private DTEHelper _dte = new DTEHelper();
        /// <summary>
        /// Which top-level panel shows when nothing is selected. It is changed through Group so the
        /// panel refreshes.
        /// </summary>
        private ActionGroup _group;
        private Adorner adorner;
        private FlexChartGlyph glyph;
        private DesignerActionUIService designerActionUIService;
        private IComponentChangeService componentChangeService;
        private BehaviorService behaviorService;
        private ISelectionService selectionService;
        private PropertyDescriptor _pd;
        private IDesignerHost host;
        /// <summary>
        /// Set in Initialize from Load, and null when loading fails. A null assembly keeps the
        /// related verbs from being created.
        /// </summary>
        private Assembly assemblyToolbar, assemblyFinToolbar;
        private DesignerVerb verbAddToolbar, verbRemoveToolbar;
        /// <summary>
        /// Base assembly names, extended once by InitNames with a framework suffix. The type names
        /// are compared with the full type names of child controls in FindToolbar and FindRibbon.
        /// </summary>
        private string
            assemblyToolbarName = "C1.Win.FlexChart.Toolbar",
            assemblyFinToolbarName = "C1.Win.FinancialChart.Toolbar",
            toolbarTypeName = "C1.Win.Chart.Toolbar.FlexChartToolbar",
            finToolbarTypeName = "C1.Win.Chart.Finance.Toolbar.FinancialChartToolbar";

        private Assembly assemblyRibbon;
        private DesignerVerb verbAddRibbon, verbRemoveRibbon;
        private string ribbonTypeName = "C1.Win.Ribbon.C1Ribbon";
        private string assemblyRibbonName = "C1.Win.Ribbon";
        /// <summary>
        /// The two top-level panels that ActionList can build when no element or series is
        /// selected.
        /// </summary>
        private enum ActionGroup
        {
            Chart, Elements
        }

        private bool isFinancial;

        /// <summary>
        /// Refreshes the action panel only when the value really changes, so setting the current
        /// group again does not rebuild the panel.
        /// </summary>
        private ActionGroup Group
        {
            get { return _group; }
            set
            {
                if (_group != value)
                {
                    _group = value;
                    designerActionUIService?.Refresh(Component);
                }
            }
        }

        /// <summary>
        /// Gets the list of actions to display in the actions panel.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            // A new ActionList on every read, so the panel always reflects the designer's current
            // selection and group.
            get { return new DesignerActionListCollection(){ new ActionList(this) }; }
        }



        /// <summary>
        /// Releases the resources used by the designer.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only
        /// unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Takes the adorner added in Initialize back out of the behavior service before base
            // disposal.
            if (disposing)
            {
                behaviorService?.Adorners.Remove(adorner);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stored in the glyph, so clicks on the chart surface and the action panel share one
        /// selection.
        /// </summary>
        internal DorviRo.ChartElement SelectedElement
        {
            get { return glyph.SelectedElement; }
            set { glyph.SelectedElement = value; }
        }
        internal Series SelectedSeries
        {
            get { return glyph.SelectedSeries; }
            set { glyph.SelectedSeries = value; }
        }

        #region IServiceProvider Interface

        /// <summary>
        /// Returns the requested service.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        object IServiceProvider.GetService(Type serviceType)
        {
            // Answers the editor-service request with this designer, so editors opened by
            // InvokeComponentPropertyEditor call ShowDialog here. Any other service comes from the
            // component's site, or is null when the component has no site.
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;

            if (Component.Site != null)
                return Component.Site.GetService(serviceType);

            return null;
        }

        #endregion

        #region IWindowsFormsEditorService Interface

        /// <summary>
        /// Drop-down editing does nothing through this service; only dialog-based editors take
        /// effect.
        /// </summary>
        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        /// <summary>
        /// Shows the editor dialog modally with no owner window and returns its result.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        IContainer ITypeDescriptorContext.Container
        {
            get { return Component.Site == null ? null : Component.Site.Container; }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return Component; }
        }

        /// <summary>
        /// The descriptor stored by the last InvokeComponentPropertyEditor call, and null before
        /// any call.
        /// </summary>
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Returns false when there is no change service or when the service rejects the change
        /// with InvalidOperationException. In that case the error is shown through DisplayError.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            bool success = false;
            if (service != null)
            {
                try
                {
                    service.OnComponentChanging(Component, _pd);
                    success = true;
                }
                catch (System.InvalidOperationException ex)
                {
                    DisplayError((Exception)ex);
                }
            }
            return success;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (service != null)
                service.OnComponentChanged(Component, _pd, null, null);
        }

        /// <summary>
        /// Stores the descriptor in _pd before editing, because the editor receives this designer
        /// as context and its change notifications report _pd. An unknown property or a property
        /// without a UITypeEditor results in no action.
        /// </summary>
        private void InvokeComponentPropertyEditor(Component component, string propertyName)
        {
            _pd = TypeDescriptor.GetProperties(component)[propertyName];
            UITypeEditor e = _pd?.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            e?.EditValue(this, this, _pd.GetValue(Component));
        }

        /// <summary>
        /// Writes a property by name through TypeDescriptor, wrapped in changing and changed
        /// notifications. The notifications always name the designer's Component with no member,
        /// even when o is a sub-object such as the legend or a series style. A null target is
        /// ignored.
        /// </summary>
        private void SetValue(object o, string name, object value)
        {
            if (o == null) return;
            componentChangeService?.OnComponentChanging(Component, null);            
            TypeDescriptor.GetProperties(o)[name].SetValue(o, value);
            componentChangeService?.OnComponentChanged(Component, null, null, null);
        }

        #endregion

        /// <summary>
        /// Appends "." plus the target framework version to each assembly name. Each call adds
        /// another suffix, so this runs once, before the names are passed to Load.
        /// </summary>
        void InitNames()
        {
            string suffix = "." + C1.Win.Util.AssemblyHelper.GetTargetDotNetVersion(Assembly.GetExecutingAssembly());
            assemblyToolbarName += suffix;
            assemblyFinToolbarName += suffix;
            assemblyRibbonName += suffix;
        }


        /// <summary>
        /// A chart just placed on the form receives one default series.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            FlexChart chart = (FlexChart)Control;
            AddDesignTimeData(chart);
        }

        /// <summary>
        /// Order matters here. Names get their suffix before loading, verbs depend on which
        /// assemblies loaded, and the glyph is built after the behavior, action UI and selection
        /// services are fetched. The financial check compares only the simple type name.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            isFinancial = component.GetType().Name == "FinancialChart";
            InitNames();

            // For a financial chart, the verb list is cleared so the FinancialChart about verb
            // replaces the FlexChart one.
            Verbs.Add(new DesignerVerb(string.Format(Localization.DesignStrings.AboutChartVerb, "FlexChart"), new EventHandler(doShowAboutBox)));
            if (isFinancial)
            {
                Verbs.Clear();
                Verbs.Add(new DesignerVerb(string.Format(Localization.DesignStrings.AboutChartVerb, "FinancialChart"), new EventHandler(doShowAboutBox)));
            }
            // Load returns null on failure, so a missing toolbar assembly just omits the toolbar
            // verbs. The ribbon verbs need both the toolbar and the ribbon assemblies.
            assemblyToolbar = Load(assemblyToolbarName);
            assemblyRibbon = Load(assemblyRibbonName);
            if (isFinancial)
            {
                assemblyFinToolbar = Load(assemblyFinToolbarName);
            }
            if (assemblyToolbar != null)
            {
                verbAddToolbar = new DesignerVerb(Localization.DesignStrings.AddToolbarVerb, new EventHandler(AddToolbar));
                verbRemoveToolbar = new DesignerVerb(Localization.DesignStrings.RemoveToolbarVerb, new EventHandler(RemoveToolbar));

                // toggle add/remove toolbar verbs
                if (FindToolbar() != null)
                    verbAddToolbar.Visible = false;
                else
                    verbRemoveToolbar.Visible = false;

                // add 'Add/Remove Toolbar' verbs
                Verbs.Add(verbAddToolbar);
                Verbs.Add(verbRemoveToolbar);
            }
            if (assemblyToolbar != null && assemblyRibbon != null)
            {
                verbAddRibbon = new DesignerVerb(Localization.DesignStrings.AddRibbonVerb, new EventHandler(AddRibbon));
                verbRemoveRibbon = new DesignerVerb(Localization.DesignStrings.RemoveRibbonVerb, new EventHandler(RemoveRibbon));

                // toggle add/remove ribbon verbs
                if (FindRibbon() != null)
                    verbAddRibbon.Visible = false;
                else
                    verbRemoveRibbon.Visible = false;

                // add 'Add/Remove Ribbon' verbs
                Verbs.Add(verbAddRibbon);
                Verbs.Add(verbRemoveRibbon);
            }

            // Child control add and remove events keep the toolbar and ribbon verbs current after
            // each change.
            host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));

            Control.ControlAdded += new ControlEventHandler(ControlsChanged);
            Control.ControlRemoved += new ControlEventHandler(ControlsChanged);
            componentChangeService = (host.GetService(typeof(IComponentChangeService)) as IComponentChangeService);
            designerActionUIService = (DesignerActionUIService)host.GetService(typeof(DesignerActionUIService));
            behaviorService = (BehaviorService)Component.Site.GetService(typeof(BehaviorService));
            selectionService = (ISelectionService)Component.Site.GetService(typeof(ISelectionService));
            // When the chart loses selection, both the selected and hover elements reset and the
            // adorner repaints. The handler uses glyph and adorner, which are assigned below.
            selectionService.SelectionChanged += (s, e) =>
            {
                if (!selectionService.GetComponentSelected(Component))
                {
                    SelectedElement = DorviRo.ChartElement.None;
                    glyph.HoverElement = DorviRo.ChartElement.None;
                    adorner.Invalidate();
                }
            };

            adorner = new Adorner();
            adorner.Glyphs.Add(glyph = new FlexChartGlyph(behaviorService, designerActionUIService, selectionService, component as FlexChart));
            behaviorService.Adorners.Add(adorner);
        }

        /// <summary>
        /// Shows exactly one verb of each add/remove pair. It returns at once without the toolbar
        /// assembly, and the ribbon pair is left alone without the ribbon assembly.
        /// </summary>
        private void ControlsChanged(object sender, ControlEventArgs e)
        {
            if (assemblyToolbar == null) return;
            if (FindToolbar() != null)
            {
                verbAddToolbar.Visible = false;
                verbRemoveToolbar.Visible = true;
            }
            else
            {
                verbRemoveToolbar.Visible = false;
                verbAddToolbar.Visible = true;
            }
            if (assemblyRibbon == null) return;
            if (FindRibbon() != null)
            {
                verbAddRibbon.Visible = false;
                verbRemoveRibbon.Visible = true;
            }
            else
            {
                verbRemoveRibbon.Visible = false;
                verbAddRibbon.Visible = true;
            }
        }

        void doShowAboutBox(object sender, EventArgs e)
        {

            ((FlexChart)Control).ShowAboutBox();
        }

        #region Toolbar


        private void AddRemoveToolbar(object sender, EventArgs e)
        {
            if (FindToolbar() != null)
                RemoveToolbar(sender, e);
            else
                AddToolbar(sender, e);
        }



        /// <summary>
        /// Adds project references first. It then creates an instance only to learn the toolbar
        /// type, and creates the real toolbar through the host so it is a sited design component.
        /// Exceptions are caught and ignored.
        /// </summary>
        private void AddToolbar(object sender, EventArgs e)
        {
            if (assemblyToolbar == null) return;

            AddReference(assemblyToolbar);
            if (isFinancial)
                AddReference(assemblyFinToolbar);

            FlexChart chart = (FlexChart)Control;
            try
            {
                var tsType = (isFinancial ? assemblyFinToolbar.CreateInstance(finToolbarTypeName) : assemblyToolbar.CreateInstance(toolbarTypeName)) as System.Windows.Forms.ToolStrip;
                var ts = host.CreateComponent(tsType.GetType()) as System.Windows.Forms.ToolStrip;

                InitToolbar(ts);
                chart.Controls.Add(ts);
            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Creates items through the host in a fixed order, with empty names giving separators:
        /// chart type, palette, separator, legend, data labels, separator, export, print. A type
        /// missing from the toolbar assembly is looked up in the financial one.
        /// </summary>
        private void InitToolbar(System.Windows.Forms.ToolStrip ts)
        {
            foreach (string name in new string[] { (isFinancial ? "C1.Win.Chart.Finance.Toolbar.FinancialChartTypeMenuItem" : "C1.Win.Chart.Toolbar.ChartTypeMenuItem" ), "C1.Win.Chart.Toolbar.PaletteMenuItem", "", "C1.Win.Chart.Toolbar.LegendMenuItem", 
                                                      "C1.Win.Chart.Toolbar.DataLabelMenuItem", "", "C1.Win.Chart.Toolbar.ExportMenuItem", "C1.Win.Chart.Toolbar.PrintMenuItem" })
            {
                Type t = String.IsNullOrEmpty(name) ? typeof(System.Windows.Forms.ToolStripSeparator) : assemblyToolbar.GetType(name);
                if (t == null)
                    t = assemblyFinToolbar.GetType(name);
                var tsi = host.CreateComponent(t) as System.Windows.Forms.ToolStripItem;
                ts.Items.Add(tsi);

            }

            // Indexes 6 and 7 place the Overlays menu and a separator just before Export, after
            // the second separator.
            if (isFinancial)
            {
                ts.Items.Insert(6, CreateOverlay());
                ts.Items.Insert(7, host.CreateComponent(typeof(System.Windows.Forms.ToolStripSeparator)) as System.Windows.Forms.ToolStripItem);
            }

            ts.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;

            // Raising changing and changed for Items reports the newly added items to the host.
            PropertyDescriptor pdItems = TypeDescriptor.GetProperties(ts)["Items"];
            IComponentChangeService svcComp = (ts.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService);
            svcComp.OnComponentChanging(ts, pdItems);
            svcComp.OnComponentChanged(ts, pdItems, null, null);
        }

        /// <summary>
        /// Builds an Overlays menu from the financial toolbar assembly, with five indicator items
        /// in a fixed order.
        /// </summary>
        System.Windows.Forms.ToolStripMenuItem CreateOverlay()
        {
            string ns = "C1.Win.Chart.Finance.Toolbar.";
            string[] names = { "MovingAverageMenuItem", "BollingerBandsMenuItem", "EnvelopesMenuItem", "AlligatorMenuItem", "ZigZagMenuItem" };
            Type t = assemblyFinToolbar.GetType(ns + "OverlaysMenu");
            var res = host.CreateComponent(t) as System.Windows.Forms.ToolStripMenuItem;
            res.Text = "Overlays";
            foreach (var n in names)
            {
                var t2 = assemblyFinToolbar.GetType(ns + n);
                var tsi = host.CreateComponent(t2) as System.Windows.Forms.ToolStripItem;
                res.DropDownItems.Add(tsi);
            }
            return res;
        }

        /// <summary>
        /// Matches on full type name, so either the plain or the financial toolbar counts. Returns
        /// the first match, or null when there is none.
        /// </summary>
        private System.Windows.Forms.ToolStrip FindToolbar()
        {
            System.Windows.Forms.ToolStrip _toolbar = null;
            foreach (object o in Control.Controls)
            {
                string nmToolbar = o.GetType().FullName;
                if (nmToolbar == toolbarTypeName || nmToolbar == finToolbarTypeName)
                {
                    _toolbar = o as System.Windows.Forms.ToolStrip;
                    break;
                }
            }
            return _toolbar;
        }

        /// <summary>
        /// Detaches the toolbar from the chart, then destroys the component through the host.
        /// </summary>
        private void RemoveToolbar(object sender, EventArgs e)
        {
            if (assemblyToolbar == null) return;
            System.Windows.Forms.ToolStrip _toolbar = FindToolbar();
            if (_toolbar != null)
            {
                Control.Controls.Remove(_toolbar);
                host.DestroyComponent(_toolbar);
            }
        }
        #endregion

        #region Ribbon

        private void AddRemoveRibbon(object sender, EventArgs e)
        {
            if (FindRibbon() != null)
                RemoveRibbon(sender, e);
            else
                AddRibbon(sender, e);
        }


        /// <summary>
        /// Needs the toolbar assembly because InitRibbon takes its RibbonTools type from there for
        /// a plain chart. References to both assemblies are added before the ribbon is created.
        /// </summary>
        private void AddRibbon(object sender, EventArgs e)
        {
            if (assemblyToolbar == null) return;

            AddReference(assemblyToolbar);
            AddReference(assemblyRibbon);
            try
            {
                var tr = assemblyRibbon.CreateInstance(ribbonTypeName);
                Control ribbon = host.CreateComponent(tr.GetType()) as Control;
                Control.Controls.Add(ribbon);
                InitRibbon(ribbon);
            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Returns the first child whose full type name equals the ribbon type, or null when there
        /// is none.
        /// </summary>
        private Control FindRibbon()
        {
            Control _ribbon = null;
            foreach (Control o in Control.Controls)
            {
                string nmRibbon = o.GetType().FullName;
                if (nmRibbon == ribbonTypeName)
                {
                    _ribbon = o;
                    break;
                }
            }
            return _ribbon;
        }

        private void RemoveRibbon(object sender, EventArgs e)
        {
            if (assemblyToolbar == null) return;
            Control _ribbon = FindRibbon();
            if (_ribbon != null)
            {
                Control.Controls.Remove(_ribbon);
                host.DestroyComponent(_ribbon);
            }
        }


        /// <summary>
        /// Calls a static InitRibbon(ribbon, chart) method, found by reflection in the financial or
        /// the plain toolbar assembly. The call sits inside change notifications so the host
        /// records the ribbon's new content. Exceptions are swallowed.
        /// </summary>
        private void InitRibbon(Control ribbon)
        {
            try
            {
                IComponentChangeService svcComp = (ribbon.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService);
                svcComp.OnComponentChanging(ribbon, null);
                if (isFinancial)
                {
                    var toolbarTools = assemblyFinToolbar.GetType("C1.Win.Chart.Finance.Ribbon.RibbonTools");
                    var methodInit = toolbarTools.GetMethod("InitRibbon");
                    methodInit.Invoke(null, new object[] { ribbon, Control });
                }
                else
                {
                    var toolbarTools = assemblyToolbar.GetType("C1.Win.Chart.Ribbon.RibbonTools");
                    var methodInit = toolbarTools.GetMethod("InitRibbon");
                    methodInit.Invoke(null, new object[] { ribbon, Control });
                }
                svcComp.OnComponentChanged(ribbon, null, null, null);
            }
            catch (Exception e)
            {
            }
        }
        #endregion

        /// <summary>
        /// On reload, adds a default series if the chart has none, and hides the unneeded add or
        /// remove verb. The verbs exist only if Initialize found the assemblies.
        /// </summary>
        public override void InitializeExistingComponent(IDictionary defaultValues)
        {
            FlexChart chart = (FlexChart)Control;
            AddDesignTimeData(chart);

            // toggle add/remove toolbar verbs
            if (verbAddToolbar != null)
            {
                if (FindToolbar() != null)
                    verbAddToolbar.Visible = false;
                else
                    verbRemoveToolbar.Visible = false;
            }

            // toggle add/remove ribbon verbs
            if (verbAddRibbon != null)
            {
                if (FindRibbon() != null)
                    verbAddRibbon.Visible = false;
                else
                    verbRemoveRibbon.Visible = false;
            }

        }

        /// <summary>
        /// Applies only to an empty chart, inside BeginUpdate and EndUpdate. A financial chart gets
        /// a FinancialSeries created by name from the component's own assembly; if that yields
        /// nothing, no series is added.
        /// </summary>
        private void AddDesignTimeData(FlexChart chart)
        {
            if (chart.Series.Count == 0)
            {
                chart.BeginUpdate();
                Series series = null;
                if (isFinancial)
                {
                    try
                    {
                        series = Component.GetType().Assembly.CreateInstance("C1.Win.Chart.Finance.FinancialSeries") as Series;
                    }catch
                    {
                    }
                }
                else
                {
                        series = new Series();
                }
                if (series != null)
                {
                    series.Name = "Series 1";
                    chart.Series.Add(series);
                }
                chart.EndUpdate();
            }
        }

        /// <summary>
        /// Adds the assembly's file path to the chart's project with late-bound calls equivalent to
        /// project.Object.References.Add(path). Nothing happens without a project, and any error is
        /// ignored.
        /// </summary>
        private void AddReference(Assembly assembly)
        {
            try
            {
                string dir = new Uri(assembly.CodeBase).LocalPath;
                var project = _dte.GetProject(Control);
                if (project != null)
                {
                    var proj = project.GetType().InvokeMember("Object", System.Reflection.BindingFlags.GetProperty, null, project, new object[0]);
                    var references = proj.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, null, proj, new object[0]);
                    references.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, null, references, new object[] { dir });
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the named assembly cannot be loaded.
        /// </summary>
        private Assembly Load(string name)
        {
            Assembly res = null;
            try
            {
                res = Assembly.Load(name);
            }
            catch
            {
            }
            return res;
        }
    }
}

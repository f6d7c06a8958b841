/*
 * Provides Windows Forms design-time support for the chart control: smart-tag panels, a
 * placeholder series, and verbs that add or remove a toolbar or ribbon built from optional
 * assemblies loaded by name. Initialize works out whether the component is the financial or radar
 * variant, puts the target version on the assembly names, loads the assemblies, and creates each
 * verb pair only when the assemblies it needs have loaded. Handlers on ControlAdded and
 * ControlRemoved keep each add/remove pair in step with what is actually in the chart's Controls.
 * The designer serves as its own ITypeDescriptorContext and IWindowsFormsEditorService, so a
 * property's UITypeEditor can run from a smart-tag method, sharing _currentPropertyDescriptor with
 * the change notifications. The nested action list reads the selected element and the current
 * series, which is held by the glyph made in CreateAdorner, to choose which panel of items to
 * build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Win.Chart.Localization;
using DorviRo;

namespace C1.Win.Chart.Design
{
	/// <summary>
	/// Implements the three interfaces itself so that one object can be passed as both the context
	/// and the provider argument of UITypeEditor.EditValue.
	/// </summary>
	public class FlexChartDesigner : ChartBaseDesigner, ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
	{
		/// <summary>
		/// Glyph created in CreateAdorner. CurrentSeries reads and writes its SelectedSeries, so
		/// CurrentSeries can only be used after CreateAdorner has run.
		/// </summary>
		private FlexChartBehavior _ctrlAdorner;
		/// <summary>
		/// Set by DesignerEditValue. The context's PropertyDescriptor and both change notifications
		/// report whichever property was edited last.
		/// </summary>
		private PropertyDescriptor _currentPropertyDescriptor;
		/// <summary>
		/// Stays null when the load fails. The add/remove handlers return early on null, and
		/// Initialize creates no toolbar or ribbon verbs without it.
		/// </summary>
		private Assembly _toolbarAsm = null;
		private Assembly _toolbarAsmFin = null;
		/// <summary>
		/// SetToolbarNames appends a dot and the target version to these three names, so they must
		/// be extended only once for each designer instance.
		/// </summary>
		private string ReferenceToolbar = "C1.Win.FlexChart.Toolbar";
		private string ReferenceToolbarFin = "C1.Win.FinancialChart.Toolbar";
		private string ReferenceRibbon = "C1.Win.Ribbon";
		/// <summary>
		/// Full type names used both to create the components and to find existing ones in the
		/// chart's Controls by FullName.
		/// </summary>
		private string FlexChartToolbarName = "C1.Win.Chart.Toolbar.FlexChartToolbar";
		private string FinancialChartToolbarName = "C1.Win.Chart.Finance.Toolbar.FinancialChartToolbar";
		private string RibbonName = "C1.Win.Ribbon.C1Ribbon";
		private Assembly _ribbonAsm = null;
		private DesignerVerb _toolbarVerb;
		private DesignerVerb _untoolbarVerb;
		private DesignerVerb _ribbonVerb;
		private DesignerVerb _unribbonVerb;
		/// <summary>
		/// Used by AddRef to reach the project that contains the designed control.
		/// </summary>
		private DteProjectLocator _objectConverter = new DteProjectLocator();

		/// <summary>
		/// True only when the runtime type name is exactly FinancialChart. A subclass with another
		/// name is handled as the plain chart.
		/// </summary>
		private bool _isFinance;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection is built on every read, holding just this designer's action
				// list.
				DesignerActionListCollection designerActionListColl = new DesignerActionListCollection();
				designerActionListColl.Add(new FlexChartActionList(this));
				return designerActionListColl;
			}
		}

		internal Series CurrentSeries
		{
			get
			{
				return _ctrlAdorner.SelectedSeries;
			}

			set
			{
				_ctrlAdorner.SelectedSeries = value;
			}
		}

		#region ** IServiceProvider

		object IServiceProvider.GetService(Type serviceType)
		{
			// Editor-service requests are answered by the designer itself. Every other service
			// comes from the component's site, or is null when the component is unsited.
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}

			ISite site = Component.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}

			return null;
		}

		/// <summary>
		/// Has no body, so a closing request is accepted and nothing happens.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		/// <summary>
		/// Has no body, so a drop-down editor gets no surface from this designer.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// Shows the editor's form modally, with no owner window passed.
			return dialog.ShowDialog();
		}
		#endregion

		#region ** ITypeDescriptorContext

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				ISite site = Component.Site;
				if (site == null)
				{
					return null;
				}
				return site.Container;
			}
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return Component;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return _currentPropertyDescriptor;
			}
		}

		/// <summary>
		/// Returns true only when a change service exists and accepts the change. An
		/// InvalidOperationException is displayed and turned into false, which tells the caller not
		/// to go on with the edit.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging()
		{
			IComponentChangeService services = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			bool retval = false;
			if (services != null)
			{
				try
				{
					services.OnComponentChanging(Component, _currentPropertyDescriptor);
					retval = true;
				}
				catch (InvalidOperationException ex)
				{
					DisplayError(ex);
				}
			}
			return retval;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			IComponentChangeService services = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (services != null)
			{
				// The old and new values are reported as null, so listeners learn only which
				// member changed.
				services.OnComponentChanged(Component, _currentPropertyDescriptor, null, null);
			}
		}

		/// <summary>
		/// Finds the property by name, stores its descriptor for the context callbacks, and runs
		/// its UITypeEditor with this designer as context and provider. An unknown name, or a
		/// property without an editor, does nothing. The value returned by EditValue is not written
		/// back here.
		/// </summary>
		private void DesignerEditValue(Component component, string propertyName)
		{
			_currentPropertyDescriptor = TypeDescriptor.GetProperties(component)[propertyName];
			if (_currentPropertyDescriptor != null)
			{
				UITypeEditor editor = _currentPropertyDescriptor.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
				if (editor != null)
				{
					editor.EditValue(this, this, _currentPropertyDescriptor.GetValue(Component));
				}
			}
		}

		#endregion

		private void SetToolbarNames()
		{
			// For a base name N the result is N followed by a dot and the string the helper
			// returns for the executing assembly.
			string ver = "." + C1.Win.Util.AssemblyHelper.GetTargetDotNetVersion(Assembly.GetExecutingAssembly());
			ReferenceToolbar += ver;
			ReferenceToolbarFin += ver;
			ReferenceRibbon += ver;
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// Base initialization runs first. A newly dropped chart then gets its placeholder
			// series.
			base.InitializeNewComponent(defaultValues);
			var chart = (FlexChart)Control;
			AddDesignTimeData(chart);
		}

		public override void Initialize(IComponent component)
		{
			// base.Initialize must run first, because Control and Verbs are used below.
			base.Initialize(component);
			_isFinance = component.GetType().Name == "FinancialChart";
			bool isRadar = component.GetType().Name == "FlexRadar";
			SetToolbarNames();

			Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "FlexChart"), ShowAboutBox));
			// For the financial chart the collection is cleared and refilled, so any verbs already
			// in it, including the generic About verb, are replaced by one About verb.
			if (_isFinance)
			{
				Verbs.Clear();
				Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "FinancialChart"), ShowAboutBox));
			}

			// Each load yields null on failure. The financial toolbar assembly is only loaded for
			// the financial chart.
			_toolbarAsm = LoadAssembly(ReferenceToolbar);
			_ribbonAsm = LoadAssembly(ReferenceRibbon);
			if (_isFinance)
			{
				_toolbarAsmFin = LoadAssembly(ReferenceToolbarFin);
			}
			// Toolbar verbs need the general toolbar assembly and are never created for the radar
			// chart. Exactly one verb of the pair starts visible, depending on whether a toolbar
			// is already present.
			if (_toolbarAsm != null && !isRadar)
			{
				_toolbarVerb = new DesignerVerb(DesignStrings.AddToolbarVerb, OnAddToolbar);
				_untoolbarVerb = new DesignerVerb(DesignStrings.RemoveToolbarVerb, OnRemoveToolbar);
				if (GetToolbar() != null)
					_toolbarVerb.Visible = false;
				else
					_untoolbarVerb.Visible = false;

				Verbs.Add(_toolbarVerb);
				Verbs.Add(_untoolbarVerb);
			}

			// Ribbon verbs need both the toolbar and the ribbon assembly. So whenever ribbon verbs
			// exist, toolbar verbs exist too.
			if (_toolbarAsm != null && _ribbonAsm != null && !isRadar)
			{
				_ribbonVerb = new DesignerVerb(DesignStrings.AddRibbonVerb, OnAddRibbon);
				_unribbonVerb = new DesignerVerb(DesignStrings.RemoveRibbonVerb, OnRemoveRibbon);
				if (GetRibbon() != null)
					_ribbonVerb.Visible = false;
				else
					_unribbonVerb.Visible = false;

				Verbs.Add(_ribbonVerb);
				Verbs.Add(_unribbonVerb);
			}
			// These subscriptions refresh verb visibility whenever a child is added or removed,
			// including by the add and remove handlers below.
			Control.ControlAdded += OnControlChanged;
			Control.ControlRemoved += OnControlChanged;
		}

		private void OnControlChanged(object sender, ControlEventArgs e)
		{
			// The early return cannot skip the ribbon verbs, because the ribbon verbs are only
			// created when the toolbar verbs are.
			if (_toolbarVerb == null)
				return;
			if (GetToolbar() != null)
			{
				_toolbarVerb.Visible = false;
				_untoolbarVerb.Visible = true;
			}
			else
			{
				_untoolbarVerb.Visible = false;
				_toolbarVerb.Visible = true;
			}

			if (_ribbonVerb == null)
				return;
			if (GetRibbon() != null)
			{
				_ribbonVerb.Visible = false;
				_unribbonVerb.Visible = true;
				return;
			}
			_unribbonVerb.Visible = false;
			_ribbonVerb.Visible = true;
		}

		private void OnToggleToolbar(object sender, EventArgs e)
		{
			// Removes the toolbar when one is present and adds one otherwise.
			if (GetToolbar() != null)
			{
				OnRemoveToolbar(sender, e);
				return;
			}
			OnAddToolbar(sender, e);
		}

		private void OnAddToolbar(object sender, EventArgs e)
		{
			if (_toolbarAsm == null)
				return;

			// The assembly references are added to the project first, so that code serialized for
			// the new components refers to referenced assemblies.
			AddRef(_toolbarAsm);
			if (_isFinance)
				AddRef(_toolbarAsmFin);

			var chart = (FlexChart)Control;
			try
			{
				ToolStrip ts;
				// An instance is created only to get its Type. The host then creates a sited,
				// named component of that type, which is what gets serialized.
				if (_isFinance)
					ts = _toolbarAsmFin.CreateInstance(FinancialChartToolbarName) as ToolStrip;
				else
					ts = _toolbarAsm.CreateInstance(FlexChartToolbarName) as ToolStrip;

				var toolbar = _host.CreateComponent(ts.GetType()) as ToolStrip;
				AddToolbarItems(toolbar);

				chart.Controls.Add(toolbar);
			}
			catch
			{
			}
		}

		private void AddToolbarItems(ToolStrip toolbar)
		{
			// An empty string stands for a separator. For the plain chart the order is chart type,
			// palette, separator, legend, data label, separator, export, print.
			string[] items = new string[]
			{
				_isFinance? "C1.Win.Chart.Finance.Toolbar.FinancialChartTypeMenuItem" : "C1.Win.Chart.Toolbar.ChartTypeMenuItem",
				"C1.Win.Chart.Toolbar.PaletteMenuItem",
				"",
				"C1.Win.Chart.Toolbar.LegendMenuItem",
				"C1.Win.Chart.Toolbar.DataLabelMenuItem",
				"",
				"C1.Win.Chart.Toolbar.ExportMenuItem",
				"C1.Win.Chart.Toolbar.PrintMenuItem"
			};
			foreach (var item in items)
			{
				// Each name is looked up in the general toolbar assembly first, then in the
				// financial one.
				Type type = string.IsNullOrEmpty(item) ? typeof(ToolStripSeparator) : _toolbarAsm.GetType(item);
				if (type == null)
				{
					type = _toolbarAsmFin.GetType(item);
				}
				var menuItem = _host.CreateComponent(type) as ToolStripItem;
				toolbar.Items.Add(menuItem);
			}
			// Inserting at 6 and then 7 places the overlays menu and a new separator after the
			// second separator. The financial order becomes chart type, palette, separator,
			// legend, data label, separator, overlays, separator, export, print.
			if (_isFinance)
			{
				toolbar.Items.Insert(6, CreateOverlaySplitButton());
				toolbar.Items.Insert(7, _host.CreateComponent(typeof(ToolStripSeparator)) as ToolStripItem);
			}

			toolbar.GripStyle = ToolStripGripStyle.Hidden;

			// The items went straight into the collection, so a changing/changed pair is raised
			// for Items to get them recorded. This uses the toolbar's site, which exists because
			// the host created the toolbar.
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(toolbar)["Items"];
			IComponentChangeService changeService = toolbar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			changeService.OnComponentChanging(toolbar, propertyDescriptor);
			changeService.OnComponentChanged(toolbar, propertyDescriptor, null, null);
		}

		/// <summary>
		/// Builds the financial overlays menu with a fixed caption and five indicator items in its
		/// drop-down. Every type is looked up only in the financial toolbar assembly.
		/// </summary>
		private ToolStripMenuItem CreateOverlaySplitButton()
		{
			const string ns = "C1.Win.Chart.Finance.Toolbar.";
			string[] items = new string[]
			{
				"MovingAverageMenuItem",
				"BollingerBandsMenuItem",
				"EnvelopesMenuItem",
				"AlligatorMenuItem",
				"ZigZagMenuItem"
			};

			Type menuType = _toolbarAsmFin.GetType(ns + "OverlaysMenu");
			var menu = _host.CreateComponent(menuType) as ToolStripMenuItem;
			menu.Text = "Overlays";

			foreach (var item in items)
			{
				Type type = _toolbarAsmFin.GetType(ns + item);
				var menuItem = _host.CreateComponent(type) as ToolStripItem;
				menu.DropDownItems.Add(menuItem);
			}
			return menu;
		}

		/// <summary>
		/// Returns the first child whose exact full type name matches either toolbar name, or null.
		/// Matching is by name, so a subclass of a toolbar is not found.
		/// </summary>
		private ToolStrip GetToolbar()
		{
			ToolStrip ts = null;
			foreach (object co in Control.Controls)
			{
				string tn = co.GetType().FullName;
				if (tn == FlexChartToolbarName || tn == FinancialChartToolbarName)
				{
					ts = co as ToolStrip;
					break;
				}
			}
			return ts;
		}

		private void OnRemoveToolbar(object sender, EventArgs e)
		{
			if (_toolbarAsm == null)
				return;

			ToolStrip ts = GetToolbar();
			if (ts != null)
			{
				// Removing the toolbar raises ControlRemoved, which flips the verbs.
				// DestroyComponent then takes it out of the design container.
				Control.Controls.Remove(ts);
				_host.DestroyComponent(ts);
			}
		}

		// ribbon
		private void OnToggleRibbon(object sender, EventArgs e)
		{
			if (GetRibbon() != null)
			{
				OnRemoveRibbon(sender, e);
			}
			else
			{
				OnAddRibbon(sender, e);
			}
		}

		private void OnAddRibbon(object sender, EventArgs e)
		{
			// Only the toolbar assembly is checked here. The ribbon verb that calls this exists
			// only when the ribbon assembly loaded too.
			if (_toolbarAsm == null)
				return;

			AddRef(_toolbarAsm);
			AddRef(_ribbonAsm);
			if (_isFinance)
				AddRef(_toolbarAsmFin);

			try
			{
				Object o = _ribbonAsm.CreateInstance(RibbonName);
				var ribbon = _host.CreateComponent(o.GetType()) as Control;
				// The ribbon is added to the chart before InitRibbon fills it.
				Control.Controls.Add(ribbon);
				InitRibbon(ribbon);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Same lookup as GetToolbar, matched only against the ribbon's full type name.
		/// </summary>
		private Control GetRibbon()
		{
			Control c = null;
			foreach (Control co in Control.Controls)
			{
				if (co.GetType().FullName == RibbonName)
				{
					c = co;
					break;
				}
			}
			return c;
		}

		private void OnRemoveRibbon(object sender, EventArgs e)
		{
			// Returns early without the toolbar assembly, the same condition that stops the ribbon
			// verbs from being created.
			if (_toolbarAsm == null)
				return;

			Control c = GetRibbon();
			if (c != null)
			{
				Control.Controls.Remove(c);
				_host.DestroyComponent(c);
			}
		}

		/// <summary>
		/// Wraps a reflective call to a static InitRibbon(ribbon, chart, host) in a
		/// changing/changed pair for the whole ribbon, since the member is passed as null. The call
		/// targets a RibbonTools type in the financial or the general toolbar assembly. Exceptions
		/// are swallowed, and one thrown after OnComponentChanging leaves the changed notification
		/// unraised.
		/// </summary>
		private void InitRibbon(Control ribbon)
		{
			try
			{
				IComponentChangeService changeService = ribbon.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

				changeService.OnComponentChanging(ribbon, null);

				// Ribbon.
				if (_isFinance)
					_toolbarAsmFin.GetType("C1.Win.Chart.Finance.Ribbon.RibbonTools").GetMethod("InitRibbon").Invoke(null, new object[] { ribbon, Control, _host });
				else
					_toolbarAsm.GetType("C1.Win.Chart.Ribbon.RibbonTools").GetMethod("InitRibbon").Invoke(null, new object[] { ribbon, Control, _host });

				changeService.OnComponentChanged(ribbon, null, null, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs for a chart loaded from existing code. It adds a placeholder series only when the
		/// chart has none, and hides one verb of each pair based on the children present when it
		/// runs.
		/// </summary>
		public override void InitializeExistingComponent(IDictionary defaultValues)
		{
			var chart = (FlexChart)Control;
			AddDesignTimeData(chart);

			if (_toolbarVerb != null)
			{
				if (GetToolbar() != null)
					_toolbarVerb.Visible = false;
				else
					_untoolbarVerb.Visible = false;
			}

			// ribbon
			if (_ribbonVerb != null)
			{
				if (GetRibbon() != null)
					_ribbonVerb.Visible = false;
				else
					_unribbonVerb.Visible = false;
			}
		}

		/// <summary>
		/// Designtime data.
		/// </summary>
		protected virtual void AddDesignTimeData(FlexChart chart)
		{
			// An empty Series collection gets one series named "Series 1". If an override of
			// CreateSeries returns null, nothing is added.
			if (chart.Series.Count == 0)
			{
				var data = CreateSeries("Series 1");
				if (data != null)
				{
					chart.Series.Add(data);
				}
			}
		}

		/// <summary>
		/// Overridable factory. The base version sets only the name.
		/// </summary>
		protected virtual Series CreateSeries(string name)
		{
			var s = new Series() { Name = name };
			return s;
		}

		/// <summary>
		/// Adds the assembly file to the containing project's references through late-bound calls:
		/// project.Object, then References, then Add(path). The path is the local form of CodeBase.
		/// Every failure is swallowed, including a null assembly or no project being found.
		/// </summary>
		private void AddRef(Assembly asm)
		{
			try
			{
				string location = new Uri(asm.CodeBase).LocalPath;
				object service = _objectConverter.GetContainingProject(Control);
				if (service != null)
				{
					object obj1 = service.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, service, new object[0]);
					object obj2 = obj1.GetType().InvokeMember("References", BindingFlags.GetProperty, null, obj1, new object[0]);

					obj2.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, obj2, new object[] { location });
				}
			}
			catch { }
		}

		/// <summary>
		/// Loads by display name and returns null on any failure rather than throwing.
		/// </summary>
		private Assembly LoadAssembly(string name)
		{
			Assembly a = null;
			try
			{
				a = Assembly.Load(name);
			}
			catch { }
			return a;
		}

		protected override void CreateAdorner()
		{
			_adorner = new Adorner();
			// One glyph is stored both as ChartGlyph2 and as _ctrlAdorner. It receives the
			// behavior, action-UI and selection services plus the chart.
			_adorner.Glyphs.Add(ChartGlyph2 = this._ctrlAdorner = new FlexChartBehavior(_behaviorService, _designerActionUIService, _selectionService, Component as FlexChart));
			_behaviorService.Adorners.Add(_adorner);
		}

		#region ** DesignerActionList

		/// <summary>
		/// Smart-tag panel. Each property reads the chart, the selected series or the selected
		/// axis, and writes through a SetValue method.
		/// </summary>
		internal class FlexChartActionList : ChartActionList
		{
			private readonly FlexChartDesigner _designer;
			private DorviRo.ChartType[] _fillObjects;
			private DorviRo.ChartType[] _symbolObjects;

			FlexChart Chart
			{
				get { return Component as FlexChart; }
			}

			public Axis SelectedAxis
			{
				get
				{
					// Maps the selected element to the chart's X or Y axis. For any other element
					// it returns null.
					return (_designer.SelectedElement == DorviRo.ChartElement.AxisX) ? Chart.AxisX : ((_designer.SelectedElement == DorviRo.ChartElement.AxisY) ? Chart.AxisY : null);
				}
			}

			public FlexChartActionList(FlexChartDesigner designer)
				: base(designer)
			{
				_designer = designer;
			}

			[TypeConverter(typeof(ChartTypeConverter))]
			public DorviRo.ChartType ChartType
			{
				get { return Chart.ChartType; }
				set { _designer.SetValue(Chart, "ChartType", value); }
			}
			public DorviRo.Stacking Stacking
			{
				get { return Chart.Stacking; }
				set { SetValue(Chart, "Stacking", value); }
			}
			public bool Rotated
			{
				get { return Chart.Rotated; }
				set { SetValue(Chart, "Rotated", value); }
			}
			[AttributeProvider(typeof(IListSource))]
			[TypeConverter(typeof(DataSourceConverter))]
			public object DataSource
			{
				get { return Chart.DataSource; }
				set 
				{
					// The write is skipped when the same reference is set again. After a write the
					// panel is refreshed with OnComponentChanged(false).
					if (Chart.DataSource != value)
					{
						_designer.SetValue(Chart, "DataSource", value);
						OnComponentChanged(false);
					}
				}
			}
			[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design.Core", typeof(UITypeEditor))]
			public string DataMember
			{
				get { return Chart.DataMember; }
				set { _designer.SetValue(Chart, "DataMember", value); }
			}
			[TypeConverter(typeof(BindingConverter))]
			public string Binding
			{
				get { return Chart.Binding; }
				set { _designer.SetValue(Chart, "Binding", value); }
			}
			[TypeConverter(typeof(BindingConverter))]
			public string BindingX
			{
				get { return Chart.BindingX; }
				set { _designer.SetValue(Chart, "BindingX", value); }
			}
			public bool LegendToggle
			{
				get { return Chart.LegendToggle; }
				set { _designer.SetValue(Chart, "LegendToggle", value); }
			}

			#region ** Series properties

			protected Series SelectedSeries
			{
				get { return _designer.CurrentSeries; }
			}
			public string SeriesName
			{
				// Series getters dereference SelectedSeries without a check. GetSortedActionItems
				// shows these items only while a series is selected.
				get { return SelectedSeries.Name; }
				set { _designer.SetValue(SelectedSeries, "Name", value); }
			}
			[TypeConverter(typeof(BindingConverter))]
			public string SeriesBinding
			{
				get { return SelectedSeries.Binding; }
				set { _designer.SetValue(SelectedSeries, "Binding", value); }
			}
			[TypeConverter(typeof(BindingConverter))]
			public string SeriesBindingX
			{
				get { return SelectedSeries.BindingX; }
				set { _designer.SetValue(SelectedSeries, "BindingX", value); }
			}
			public Color SeriesStrokeColor
			{
				get { return SelectedSeries.Style.StrokeColor; }
				set
				{
					// The write and the panel refresh happen only when the colour actually
					// changes.
					if (SelectedSeries.Style.StrokeColor != value)
					{
						_designer.SetValue(SelectedSeries?.Style, "StrokeColor", value);
						OnComponentChanged(true);
					}
				}
			}
			public float SeriesStrokeWidth
			{
				get { return SelectedSeries.Style.StrokeWidth; }
				set { _designer.SetValue(SelectedSeries?.Style, "StrokeWidth", value); }
			}
			public LinePatternEnum SeriesStrokePattern
			{
				get { return SelectedSeries.Style.LinePattern; }
				set { _designer.SetValue(SelectedSeries?.Style, "LinePattern", value); }
			}
			public Color SeriesFillColor
			{
				get { return SelectedSeries.Style.FillColor; }
				set
				{
					if (SelectedSeries.Style.FillColor != value)
					{
						_designer.SetValue(SelectedSeries?.Style, "FillColor", value);
						OnComponentChanged(true);
					}
				}
			}
			public DorviRo.SymbolMarker SeriesSymbolMarker
			{
				get { return SelectedSeries.SymbolMarker; }
				set { _designer.SetValue(SelectedSeries, "SymbolMarker", value); }
			}
			public int SeriesSymbolSize
			{
				get { return SelectedSeries.SymbolSize; }
				set { _designer.SetValue(SelectedSeries, "SymbolSize", value); }
			}
			public DorviRo.ChartType? SeriesChartType
			{
				get { return SelectedSeries.ChartType; }
				set { _designer.SetValue(SelectedSeries, "ChartType", value); }
			}
			public virtual bool IsFillVisible
			{
				// Both checks test the chart-level ChartType, not the series' own ChartType.
				get { return _fillObjects.Contains(ChartType); }
			}
			public virtual bool IsSymbolVisible
			{
				get { return _symbolObjects.Contains(ChartType); }
			}

			#endregion

			#region ** Axis properties

			public string AxisTitle
			{
				// With no axis selected, the axis getters return "", false or Bottom.
				get { return SelectedAxis == null ? "" : SelectedAxis.Title; }
				set { _designer.SetValue(SelectedAxis, "Title", value); }
			}
			public string AxisFormat
			{
				get { return SelectedAxis == null ? "" : SelectedAxis.Format; }
				set { _designer.SetValue(SelectedAxis, "Format", value); }
			}
			public bool AxisReversed
			{
				get { return SelectedAxis == null ? false : SelectedAxis.Reversed; }
				set { _designer.SetValue(SelectedAxis, "Reversed", value); }
			}
			public bool AxisLine
			{
				get { return SelectedAxis == null ? false : SelectedAxis.AxisLine; }
				set { _designer.SetValue(SelectedAxis, "AxisLine", value); }
			}
			[TypeConverter(typeof(AxisPositionConverter))]
			public DorviRo.Position AxisPosition
			{
				get { return SelectedAxis == null ? DorviRo.Position.Bottom : SelectedAxis.Position; }
				set { _designer.SetValue(SelectedAxis, "Position", value); }
			}
			public bool AxisMajorGrid
			{
				get { return SelectedAxis == null ? false : SelectedAxis.MajorGrid; }
				set { _designer.SetValue(SelectedAxis, "MajorGrid", value); }
			}
			public bool AxisMinorGrid
			{
				get { return SelectedAxis == null ? false : SelectedAxis.MinorGrid; }
				set { _designer.SetValue(SelectedAxis, "MinorGrid", value); }
			}

			#endregion

			#region ** DataLabel properties

			public string LabelContent
			{
				get { return Chart.DataLabel.Content; }
				set { SetValue(Chart.DataLabel, "Content", value); }
			}
			public DorviRo.LabelPosition LabelPosition
			{
				get { return Chart.DataLabel.Position; }
				set { SetValue(Chart.DataLabel, "Position", value); }
			}

			#endregion			

			public override object GetDataSource()
			{
				return DataSource;
			}

			/// <summary>
			/// Legend, header, footer and the two axes each get their own panel. Every other
			/// element shows series items while a series is selected, and chart items otherwise.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				DorviRo.ChartElement element = _designer.SelectedElement;

				switch (element)
				{
					case DorviRo.ChartElement.Legend:
						AddLegendItems(items);
						break;
					case DorviRo.ChartElement.Header:
						CreateHeaderActionItems(items);
						break;
					case DorviRo.ChartElement.Footer:
						CreateFooterActionItems(items);
						break;
					case ChartElement.AxisX:
					case ChartElement.AxisY:
						AddAxisItems(items, element);
						break;
					default:
						if (SelectedSeries != null)
							AddSeriesItems(items);
						else
							CreateChartActionItems(items);
						break;
				}

				return items;
			}

			protected virtual void AddAxisItems(DesignerActionItemCollection items, DorviRo.ChartElement type)
			{
				// The category strings are fixed. The axis line and grid items are added without a
				// category.
				string category = type == DorviRo.ChartElement.AxisX ? "Axis X" : "Axis Y";
				string header = type == DorviRo.ChartElement.AxisX ? DesignStrings.AxisX : DesignStrings.AxisY;

				items.Add(new DesignerActionHeaderItem(header, category));
				items.Add(new DesignerActionPropertyItem("AxisTitle", DesignStrings.Title, category));
				items.Add(new DesignerActionPropertyItem("AxisFormat", DesignStrings.Format, category));
				items.Add(new DesignerActionPropertyItem("AxisPosition", DesignStrings.Position, category));
				items.Add(new DesignerActionPropertyItem("AxisReversed", DesignStrings.Reversed, category));
				items.Add(new DesignerActionPropertyItem("AxisLine", DesignStrings.AxisLine));
				items.Add(new DesignerActionPropertyItem("AxisMajorGrid", DesignStrings.MajorGrid));
				items.Add(new DesignerActionPropertyItem("AxisMinorGrid", DesignStrings.MinorGrid));

				base.CreateElementsActionItems(items);
			}

			protected virtual void AddAxesItems(DesignerActionItemCollection items)
			{
				items.Add(new DesignerActionHeaderItem(DesignStrings.Axes, "Axes"));
				// These method items invoke ToAxisX and ToAxisY by name, which change the selected
				// element and so the next panel built.
				items.Add(new DesignerActionMethodItem(this, "ToAxisX", DesignStrings.AxisX, "Axes"));
				items.Add(new DesignerActionMethodItem(this, "ToAxisY", DesignStrings.AxisY, "Axes"));
			}

			protected override void AddLegendItems(DesignerActionItemCollection items)
			{
				base.AddLegendItems(items);
				items.Add(new DesignerActionPropertyItem("LegendToggle", DesignStrings.LegendToggle, "Legend"));
			}
			protected override void AddDataItems(DesignerActionItemCollection items)
			{
				items.Add(new DesignerActionPropertyItem("ChartType", DesignStrings.ChartType));
				items.Add(new DesignerActionPropertyItem("Stacking", DesignStrings.Stacking));
				items.Add(new DesignerActionPropertyItem("Rotated", DesignStrings.Rotated));
				items.Add(new DesignerActionPropertyItem("Palette", DesignStrings.Palette));
				items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.DataSource, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("Binding", DesignStrings.BindingY, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("BindingX", DesignStrings.BindingX, "Data Binding"));
				items.Add(new DesignerActionHeaderItem(DesignStrings.Series, "Series"));
				items.Add(new DesignerActionMethodItem(this, "EditSeries", DesignStrings.EditSeries, "Series"));
				items.Add(new DesignerActionMethodItem(this, "AddSeries", DesignStrings.AddSeries, "Series"));
				// Ends with the base's grouped entries under the given caption.
				CreateSortedActionItems(items, "Axes, data labels, legend, titles");
			}
			protected override void AddDataLabelItems(DesignerActionItemCollection items)
			{
				AddAxesItems(items);
				items.Add(new DesignerActionHeaderItem(DesignStrings.DataLabels, "Data Labels"));
				// With no labels showing, only an Add item is offered. Otherwise content, position
				// and a Remove item are offered.
				if (LabelPosition != DorviRo.LabelPosition.None)
				{
					items.Add(new DesignerActionPropertyItem("LabelContent", DesignStrings.Content, "Data Labels"));
					items.Add(new DesignerActionPropertyItem("LabelPosition", DesignStrings.Position, "Data Labels"));
					items.Add(new DesignerActionMethodItem(this, "RemoveDataLabels", DesignStrings.Remove, "Data Labels"));
				}
				else
				{
					items.Add(new DesignerActionMethodItem(this, "AddDataLabels", DesignStrings.Add, "Data Labels"));
				}
				CreateLegendToggleActionItem(items);
				CreateMinItemActionItems(items);
			}

			protected virtual void AddSeriesTypeItems(DesignerActionItemCollection items)
			{
				items.Add(new DesignerActionPropertyItem("SeriesChartType", DesignStrings.ChartType, "Series"));
			}

			protected virtual void AddSeriesItems(DesignerActionItemCollection items)
			{
				items.Add(new DesignerActionHeaderItem(DesignStrings.Series, "Series"));
				items.Add(new DesignerActionPropertyItem("SeriesName", DesignStrings.Name, "Series"));
				AddSeriesTypeItems(items);
				items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("SeriesBinding", DesignStrings.BindingY, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("SeriesBindingX", DesignStrings.BindingX, "Data Binding"));
				if (IsSymbolVisible)
				{
					items.Add(new DesignerActionHeaderItem(DesignStrings.Symbol, "Symbol"));
					items.Add(new DesignerActionPropertyItem("SeriesSymbolMarker", DesignStrings.Marker, "Symbol"));
					items.Add(new DesignerActionPropertyItem("SeriesSymbolSize", DesignStrings.Size, "Symbol"));
				}
				if (IsFillVisible)
				{
					items.Add(new DesignerActionHeaderItem(DesignStrings.Fill, "Fill"));
					// The Auto item appears only when an explicit colour is set, because an empty
					// Color is the unset state it restores.
					if (!SeriesFillColor.IsEmpty)
					{
						items.Add(new DesignerActionMethodItem(this, "AutoSeriesFill", DesignStrings.Auto, "Fill"));
					}
					items.Add(new DesignerActionPropertyItem("SeriesFillColor", DesignStrings.Color, "Fill"));
				}
				// The stroke group is left out when the chart-level type is Line.
				if (ChartType != ChartType.Line)
				{
					items.Add(new DesignerActionHeaderItem(DesignStrings.Stroke, "Stroke"));
					if (!SeriesStrokeColor.IsEmpty)
					{
						items.Add(new DesignerActionMethodItem(this, "AutoSeriesStroke", DesignStrings.Auto, "Stroke"));
					}
					items.Add(new DesignerActionPropertyItem("SeriesStrokeColor", DesignStrings.Color, "Stroke"));
					items.Add(new DesignerActionPropertyItem("SeriesStrokeWidth", DesignStrings.Width, "Stroke"));
					items.Add(new DesignerActionPropertyItem("SeriesStrokePattern", DesignStrings.LinePattern, "Stroke"));
				}
				items.Add(new DesignerActionMethodItem(this, "DeleteSeries", DesignStrings.DeleteSeries));
				CreateMinItemActionItems(items);
			}

			public virtual void AddSeries()
			{
				// Names come from the count plus one, so two series give "Series 3". Names are not
				// checked for uniqueness: after deleting "Series 1" of two, the next name is
				// "Series 2" again.
				Series sd = new Series() { Name = string.Format("Series {0}", Chart.Series.Count + 1) };
				Chart.Series.Add(sd);
				_designer.CurrentSeries = sd;
				_designer.OnComponentChanged();
				OnComponentChanged(false);
			}

			public virtual void EditSeries()
			{
				_designer.DesignerEditValue(Chart, "Series");
			}

			public void DeleteSeries()
			{
				// The selection is cleared before removal, so the glyph no longer holds the series
				// being removed.
				var sd = _designer.CurrentSeries;
				_designer.CurrentSeries = null;
				Chart.Series.Remove(sd);
				_designer.OnComponentChanged();
				OnComponentChanged(false);
			}
			public void AutoSeriesFill()
			{
				_designer.SetValue(SelectedSeries?.Style, "FillColor", Color.Empty);
				OnComponentChanged(true);
			}
			public void AutoSeriesStroke()
			{
				_designer.SetValue(SelectedSeries?.Style, "StrokeColor", Color.Empty);
				OnComponentChanged(true);
			}

			public void AddDataLabels()
			{
				// Position becomes Top. Content is filled with "{y}" only when empty, so existing
				// content is kept.
				LabelPosition = DorviRo.LabelPosition.Top;
				if (string.IsNullOrEmpty(LabelContent))
					LabelContent = "{y}";
				OnComponentChanged(true);
			}

			public void RemoveDataLabels()
			{
				LabelPosition = DorviRo.LabelPosition.None;
				OnComponentChanged(true);
			}

			public override void ToChartGroup()
			{
				// The series selection is cleared first so that the default branch of
				// GetSortedActionItems builds chart items instead of series items.
				_designer.CurrentSeries = null;
				base.ToChartGroup();
				OnComponentChanged(true);
			}

			public override void ToElementsGroup()
			{
				_designer.CurrentSeries = null;
				base.ToElementsGroup();
			}

			public void ToAxisX()
			{
				_designer.SelectedElement = ChartElement.AxisX;
			}

			public void ToAxisY()
			{
				_designer.SelectedElement = ChartElement.AxisY;
			}
		}

		/// <summary>
		/// Attached to AxisPosition. It expects the action list as context.Instance.
		/// </summary>
		private class AxisPositionConverter : EnumConverter
		{
			public AxisPositionConverter(Type type) : base(type)
			{
			}

			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				var pnl = context.Instance as FlexChartActionList;
				// An X axis offers only Bottom and Top and a Y axis only None and Left. Without a
				// panel or a selected axis, every enum value is offered.
				if (pnl != null && pnl.SelectedAxis?.AxisType == AxisType.X)
					return new TypeConverter.StandardValuesCollection(new DorviRo.Position[] { DorviRo.Position.Bottom, DorviRo.Position.Top });

				if (pnl != null && pnl.SelectedAxis?.AxisType == AxisType.Y)
					return new TypeConverter.StandardValuesCollection(new DorviRo.Position[] { DorviRo.Position.None, DorviRo.Position.Left });

				return base.GetStandardValues(context);
			}
		}

		/// <summary>
		/// Adds no overrides, so it offers every chart type value just as EnumConverter does.
		/// </summary>
		private class ChartTypeConverter : EnumConverter
		{
			public ChartTypeConverter(Type type) : base(type)
			{
			}
		}

		#endregion
	}
}

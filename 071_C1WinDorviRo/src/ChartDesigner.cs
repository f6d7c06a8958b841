/*
 * Design-time support for the DorviRo chart control. Initialize registers context-menu verbs and
 * an on-surface DesignerUI. Each verb handler wraps a chart operation in TryRaiseComponentChanging
 * and TryRaiseComponentChanged so the design host records the edit. The shared update flag is
 * cleared during loads, resets and sample-data fills, so OnChartChanged, which forwards each
 * ChartChanged event to the host, stays quiet until one explicit notification at the end. The
 * static RunWizard2 and RunPropPages2 overloads choose between the older ChartWizard and
 * ChartWizard2Form from the chart's web state and a per-user registry value. The mouse, hit-test
 * and cursor overrides give the DesignerUI first claim on input while EnableUI is on.
 */
using System;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides design time support for DorviRo component.
	/// </summary>
	public class ChartDesigner : C1.Win.DorviRoBase.baseChartDesigner, IServiceProvider, C1.Win.DorviRo.Designer.IChartDesigner
	{
		/// <summary>
		/// When false, OnChartChanged raises nothing; handlers clear it around operations that fire
		/// many ChartChanged events and set it back afterwards so the host gets a single
		/// ComponentChanged.
		/// </summary>
		bool				update		= true;
		/// <summary>
		/// The in-place designer UI; it stays null until the end of Initialize and is disposed in
		/// Dispose, so the overrides below check it before use.
		/// </summary>
		C1.Win.DorviRo.Designer.DesignerUI _ui = null;

		object C1.Win.DorviRo.Designer.IChartDesigner.DesignerUIObject
		{
			get
			{
				return _ui;
			}
		}

		/// <summary>
		/// Delegates to the ASP.NET design-time helper, which resolves the named data source for
		/// the component.
		/// </summary>
		object C1.Win.DorviRo.Designer.IChartDesigner.GetSelectedDataSource(IComponent component, string DataSourceName)
		{
			return System.Web.UI.Design.DesignTimeData.GetSelectedDataSource(component, DataSourceName);
		}
		DialogResult C1.Win.DorviRo.Designer.IChartDesigner.ShowDialog(Object parent, Form frm)
		{
			return ShowDialog(parent, frm);
		}
		/// <summary>
		/// Passes a group and series selection on to the designer UI; a negative seriesIndex, or no
		/// UI yet, leaves the UI untouched.
		/// </summary>
		void C1.Win.DorviRo.Designer.IChartDesigner.UpdateDesignerUI(int groupOrder, int seriesIndex)
		{
			if (_ui != null)
			{
				if (seriesIndex >= 0)
				{
					_ui.SetDataInfo(groupOrder, seriesIndex);
				}
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return base.GetService(serviceType);
		}


		/// <summary>
		/// Opens the chart wizard in design mode over the host's data sources; ComponentChanged is
		/// raised only when the dialog returns OK. As in the other handlers, ComponentChanging is
		/// raised before the check that Control is a DorviRo.
		/// </summary>
		internal void doWizard(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (Control is DorviRo)
				chart = (DorviRo)Control;
			else
				return;

			// The context wraps this designer, so the data-source lookup goes through its
			// services.
			object[] dss = C1.Win.DorviRo.Designer.Utils.GetDataSources(chart,
				new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (RunWizard2(chart, dss, true) == DialogResult.OK)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// Same flow as doWizard, but it opens the property pages with the full page set instead of
		/// the wizard.
		/// </summary>
		internal void doPropPages(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (Control is DorviRo)
				chart = (DorviRo)Control;
			else
				return;

			object[] dss = C1.Win.DorviRo.Designer.Utils.GetDataSources(chart,
				new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (RunPropPages2(chart, dss, true) == DialogResult.OK)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// Shared by all three Load verbs; the verb that was clicked decides which kind of file
		/// load runs.
		/// </summary>
		private void doLoad(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (Control is DorviRo)
				chart = (DorviRo)Control;
			else
				return;
			OpenFileDialog fd = new OpenFileDialog();

			fd.Filter = C1.Util.Localization.C1Localizer.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			fd.FilterIndex = 1;
			fd.RestoreDirectory = true;
			fd.Title = C1.Util.Localization.C1Localizer.GetString("Load chart description from file");

			if(fd.ShowDialog() == DialogResult.OK)
			{
				// Suppresses per-change notifications while the file replaces the chart contents;
				// the finally block restores the flag even if loading throws.
				update = false;
				try
				{
					// The load kind is chosen by matching the verb's text against the same
					// localized labels Initialize gives the verbs, so a label changed in one place
					// but not the other falls through to plain LoadChartFromFile; the sender must
					// be a DesignerVerb or the cast throws.
					if (((System.ComponentModel.Design.DesignerVerb)sender).Text.Contains(C1.Util.Localization.C1Localizer.GetString("Load Chart and Images... ")))
						chart.LoadChartAndImagesFromFile(fd.FileName);
					else if (((System.ComponentModel.Design.DesignerVerb)sender).Text.Contains(C1.Util.Localization.C1Localizer.GetString("Load Chart Template... ")))
						chart.LoadChartTemplateFromFile(fd.FileName);
					else
						chart.LoadChartFromFile(fd.FileName);
					TryRaiseComponentChanged();
				}
				finally
				{
					update = true;
				}
			}
		}

		/// <summary>
		/// Save counterpart of doLoad, choosing the save kind from the verb text the same way; it
		/// only writes a file and raises no ComponentChanged.
		/// </summary>
		private void doSave(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (Control is DorviRo)
				chart = (DorviRo)Control;
			else
				return;
			SaveFileDialog fd = new SaveFileDialog();
			fd.Filter = C1.Util.Localization.C1Localizer.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			fd.FilterIndex = 1;
			fd.RestoreDirectory = true;
			fd.Title = C1.Util.Localization.C1Localizer.GetString("Save chart description to file");

			if(fd.ShowDialog() == DialogResult.OK)
			{
                if (((System.ComponentModel.Design.DesignerVerb)sender).Text.Contains(C1.Util.Localization.C1Localizer.GetString("Save Chart and Images... ")))
					chart.SaveChartAndImagesToFile(fd.FileName);
                else if (((System.ComponentModel.Design.DesignerVerb)sender).Text.Contains(C1.Util.Localization.C1Localizer.GetString("Save Chart Template... ")))
					chart.SaveChartTemplateToFile(fd.FileName);
				else
					chart.SaveChartToFile(fd.FileName);
			}
		}
		/// <summary>
		/// Yes/No warning box; returns true only when the user picks Yes.
		/// </summary>
		internal bool CheckWithUser()
		{
			return MessageBox.Show(C1.Util.Localization.C1Localizer.GetString("Current data will be lost. Continue?"),
				C1.Util.Localization.C1Localizer.GetString("Warning"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning) == DialogResult.Yes;
		}
		/// <summary>
		/// Shared by the two reset verbs; withDefaults true also fills chart group 0 with default
		/// data after Reset. If the user declines, the chart is left unchanged.
		/// </summary>
		private void _doReset(object seneder, System.EventArgs e, bool withDefaults)
		{
			TryRaiseComponentChanging();

			DorviRo chart = Control as DorviRo;
			if (chart == null)
				return;
			if (CheckWithUser())
			{
				update = false;
                chart.Reset();
				if (withDefaults)
					chart.ChartGroups.Group0._setDefaultData();
				TryRaiseComponentChanged();
				update = true;
                // ControlDesigner shadows Visible and Enabled, so these stored values, not the
                // control's own, are what the designer shows and persists; both are set back to
                // true after the reset.
                this.ShadowProperties["Visible"] = true;
                this.ShadowProperties["Enabled"] = true;
			}
		}
		private void doReset(object sender, System.EventArgs e)
		{
			_doReset(sender, e, false);
		}
		private void doResetToDefault(object sender, System.EventArgs e)
		{
			_doReset(sender, e, true);
		}

		/// <summary>
		/// Unlike the other handlers, this one asks for confirmation before raising
		/// ComponentChanging, so a declined prompt raises no change events at all.
		/// </summary>
		internal void doAddSampleData(object sender, System.EventArgs e)
		{
			if (CheckWithUser())
			{
				TryRaiseComponentChanging();

				DorviRo chart = Control as DorviRo;
				if (chart == null)
					return;
				update = false;
				chart._addSampleData();
				TryRaiseComponentChanged();
                update = true;
            }
		}
		private void doAbout(object sender, System.EventArgs e)
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(Control);
		}
		
		/// <summary>
		/// Shows the Binding Dialog
		/// </summary>
		internal void doEditDataBinding(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (Control is DorviRo)
				chart = (DorviRo)Control;
			else
				return;

			object[] dss = C1.Win.DorviRo.Designer.Utils.GetDataSources(chart,
				new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (chart.ShowDataBindingDialog(dss) == DialogResult.OK)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// Runs custom designer wizard.
		/// </summary>
		public static DialogResult RunWizard(DorviRo chart)
		{
			return new ChartWizard().RunWizard(chart);
		}

		/// <summary>
		/// Runs custom designer wizard.
		/// </summary>
		public static DialogResult RunPropPages(DorviRo chart)
		{
			return new ChartWizard().RunPropPages(chart);
		}
		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The IComponent to associate with the designer.</param>
		public override void Initialize(IComponent component)
		{
			// The verbs are added in this order, which is the order the host lists them; the three
			// Load and three Save verbs share handlers that route by label text, see doLoad.
			base.Initialize (component);

			// Reads the product name from the licensing assembly for the About caption, dropping
			// the vendor prefix, for example "VelteNor Chart" becomes "Chart".
			string sProduct = ((System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
				System.Reflection.Assembly.GetAssembly(typeof(C1.Util.Licensing.ProviderInfo)),
				typeof(System.Reflection.AssemblyProductAttribute))).Product;
			sProduct = sProduct.Replace("VelteNor", "").Trim();
			Verbs.Add(new DesignerVerb(
				String.Format(C1.Util.Localization.C1Localizer.GetString("About {0}..."), sProduct),
					new EventHandler(doAbout)));
			
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart Wizard... "),
				new EventHandler(doWizard)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart... "),
				new EventHandler(doLoad)));
            Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart and Images... "),
                new EventHandler(doLoad)));
            Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart Template... "),
                new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart... "),
				new EventHandler(doSave)));
            Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart and Images... "),
                new EventHandler(doSave)));
            Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart Template... "),
                new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart Properties... "),
				new EventHandler(doPropPages)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset Chart..."),
				new EventHandler(doReset)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset To Default Chart..."),
				new EventHandler(doResetToDefault)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Edit Data Binding..."),
				new EventHandler(doEditDataBinding)));
			// The "Visual Effects" label is localized on its own and the ellipsis is appended
			// outside the lookup.
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Visual Effects") + "... ",
				new EventHandler(doSmartPainter)));
			
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Add ChartType Sample Data") + "... ",
				new EventHandler(doAddSampleData)));

			DorviRo ch = component as DorviRo;
			if (ch != null)
			{
				// Back-reference so the chart can reach the designer that owns it.
				ch._designer = this;
				// ChartChanged is subscribed only on runtime major version 2 or later; Dispose
				// removes the handler under the same check.
				if (Environment.Version.Major >= 2)
				{
                    ch.ChartChanged += new EventHandler(OnChartChanged);
				}
			}

			// Created last; until then _ui is null and the UI-aware overrides fall through to the
			// base behaviour.
			_ui = new C1.Win.DorviRo.Designer.DesignerUI(this);
		}


		/// <summary>
		/// Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (disposing)
			{
				if (Environment.Version.Major >= 2)
				{
					DorviRo ch = Component as DorviRo;
                    if (ch != null)
                    {
                        // A new delegate instance removes the earlier one because delegates
                        // compare equal by target and method.
                        ch.ChartChanged -= new EventHandler(OnChartChanged);
                    }
				}
				if (_ui != null)
				{
					_ui.Dispose();
				}
			}
		}

		/// <summary>
		/// Forwards chart edits to the host as ComponentChanged unless a bulk operation has cleared
		/// update; the EnableUI setter also calls it.
		/// </summary>
		protected void OnChartChanged(object sender, EventArgs e)
		{
			if (update)
				this.TryRaiseComponentChanged();
		}

		object C1.Win.DorviRo.Designer.IChartDesigner.GetServiceInternal(Type serviceType)
		{
			return GetService(serviceType);
		}

		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="tn">A value from the <see cref="PropertyPageFlags"/> enumeration.
		/// </param>
		public static DialogResult RunPropPages2(C1.Win.DorviRo.DorviRo chart, 
			PropertyPageFlags tn)
		{
			// Overload with no data sources and design false; a chart with a web counterpart still
			// switches to design mode in the full overload.
			return RunPropPages2(chart, null, false, tn);
		}
		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		public static DialogResult RunPropPages2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources)
		{
			// Default page set: every listed PropertyPageFlags value is combined, so all these
			// pages are shown.
			return ChartDesigner.RunPropPages2(chart, datasources, false, 
				PropertyPageFlags.Axes | PropertyPageFlags.Fonts | PropertyPageFlags.Gantt
				| PropertyPageFlags.Header | PropertyPageFlags.MiscChartProperties
				| PropertyPageFlags.Gradients | PropertyPageFlags.Series | PropertyPageFlags.Images
				| PropertyPageFlags.Interaction);
		}
		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		/// <param name="design">Shows variable chart properties.</param>
		public static DialogResult RunPropPages2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources, bool design)
		{
			return ChartDesigner.RunPropPages2(chart, datasources, design, 
				PropertyPageFlags.Axes | PropertyPageFlags.Fonts | PropertyPageFlags.Gantt
				| PropertyPageFlags.Header | PropertyPageFlags.MiscChartProperties
				| PropertyPageFlags.Gradients | PropertyPageFlags.Series | PropertyPageFlags.Images
				| PropertyPageFlags.Interaction);
		}
		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		/// <param name="design">Shows variable chart properties.</param>
		/// <param name="tn">A value from the <see cref="PropertyPageFlags"/> enumeration.
		/// </param>
		public static DialogResult RunPropPages2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources, bool design, PropertyPageFlags tn)
		{
			// A chart with a web counterpart always counts as design mode. Example: design false,
			// m_webChart set and a registry value of 1 open the older RunPropPages; with no
			// registry value (0) ChartWizard2Form opens with the pages given in tn.
			design = design || chart.m_webChart != null;
			if (design && GetDialogVersion() == 1)
				return ChartDesigner.RunPropPages(chart);
			else
			{
				C1.Win.DorviRo.Designer.ChartWizard2Form frm =
					new C1.Win.DorviRo.Designer.ChartWizard2Form(chart, datasources, false);
				frm.TreeNodes = tn;

				return frm.ShowDialog();
			}
		}
		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		/// <param name="parent">Parent.</param>
		public static DialogResult RunPropPages2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources, object parent)
		{
			// The overloads that take a parent skip the design-mode and registry check, always use
			// ChartWizard2Form and show it through the base helper with that parent.
			C1.Win.DorviRo.Designer.ChartWizard2Form frm =
				new C1.Win.DorviRo.Designer.ChartWizard2Form(chart, datasources, false, parent);
			return C1.Win.DorviRoBase.baseChartDesigner.ShowDialog(parent, frm);
		}

		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		public static DialogResult RunWizard2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources)
		{
			return ChartDesigner.RunWizard2(chart, datasources, false);
		}

		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">
		/// Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.
		/// </param>
		/// <param name="design">Shows variable chart properties.</param>
		public static DialogResult RunWizard2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources, bool design)
		{
			// Same selection as RunPropPages2: a web chart forces design mode, and design mode
			// with a registry value of 1 opens the older wizard.
			design = design || chart.m_webChart != null;
			if (design && GetDialogVersion() == 1)
				return ChartDesigner.RunWizard(chart);
			else
			{
				C1.Win.DorviRo.Designer.ChartWizard2Form frm =
					new C1.Win.DorviRo.Designer.ChartWizard2Form(chart, datasources, true);

				return frm.ShowDialog();
			}
		}
		/// <summary>
		/// Runs the designer 2 wizard.
		/// </summary>
		/// <param name="chart">Chart.</param>
		/// <param name="datasources">Objects that provide an ADO.NET interface to data by exposing common properties, methods, and events.</param>
		/// <param name="parent">Parent.</param>
		public static DialogResult RunWizard2(C1.Win.DorviRo.DorviRo chart, 
			object[] datasources, object parent)
		{
			C1.Win.DorviRo.Designer.ChartWizard2Form frm =
				new C1.Win.DorviRo.Designer.ChartWizard2Form(chart, datasources, true, parent);
			return C1.Win.DorviRoBase.baseChartDesigner.ShowDialog(parent, frm);
		}

		/// <summary>
		/// Reads the per-user DesignerDialogVersion value. It returns 0 when the key is missing or
		/// the value is not a 32-bit integer, for example a string "1", so the newer dialog is the
		/// default.
		/// </summary>
		private static int GetDialogVersion()
		{
			Microsoft.Win32.RegistryKey rk;
			rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\DorviRo");
			if (rk != null)
			{
				object val = rk.GetValue(@"DesignerDialogVersion");				
				if (val is Int32)
				{
					return (int)val;					
				}
			}
			return 0;
		}

		/// <summary>
		/// Supplies the smart-tag panel shown for the chart.
		/// </summary>
		protected override DesignerActionList CreateActionList()
		{
			return new ChartDesignerActionList(this);
		}

		#region UI

		internal C1.Win.DorviRo.Designer.DesignerUI UI
		{
			get 
			{ 
				return _ui; 
			}
		}

		/// <summary>
		/// Returning true lets the control itself receive mouse input at this point instead of the
		/// designer; the designer UI is asked first while EnableUI is on.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			if (_enableUI && _ui != null && _ui.GetHitTest(point))
				return true;
			return base.GetHitTest (point);
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments (pe);
		}

		/// <summary>
		/// While the UI is enabled, the control's own cursor is shown instead of the designer's
		/// default one.
		/// </summary>
		protected override void OnSetCursor()
		{
			if (_enableUI && _ui != null)
				System.Windows.Forms.Cursor.Current = Control.Cursor;
			else
				base.OnSetCursor ();
		}

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter ();
			if (_enableUI && _ui != null)
				_ui.MouseEnter(this, EventArgs.Empty);
		}

		/// <summary>
		/// The UI has first claim on hover and on the drag events below; when it returns true the
		/// event is consumed and the base designer behaviour, such as moving the control, is
		/// skipped.
		/// </summary>
		protected override void OnMouseHover()
		{
			if (_enableUI && _ui != null)
			if (_ui.MouseHover(this, EventArgs.Empty))
				return;
			base.OnMouseHover ();
		}

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave ();
			if (_enableUI && _ui != null)
				_ui.MouseLeave(this, EventArgs.Empty);
		}

		protected override void OnMouseDragBegin(int x, int y)
		{
			Point p = System.Windows.Forms.Control.MousePosition;
			p = Control.PointToClient(p);

			// A drag that starts outside the client area is dropped entirely: neither the UI nor
			// the base designer handles it.
			if (!Control.ClientRectangle.Contains(p))
				return;

			if (_enableUI && _ui != null)
			if (_ui.DragBegin(x, y))
				return;
			base.OnMouseDragBegin (x, y);
		}

		protected override void OnMouseDragMove(int x, int y)
		{
			if (_enableUI && _ui != null)
			if (_ui.DragMove(x, y))
				return;
			base.OnMouseDragMove (x, y);
		}

		protected override void OnMouseDragEnd(bool cancel)
		{
			if (_enableUI && _ui != null)
			if (_ui.DragEnd(cancel))
				return;
			base.OnMouseDragEnd (cancel);
		}

		private bool _enableUI = true;
		internal bool EnableUI 
		{
			get 
			{ 
				return _enableUI; 
			}
			set 
			{
				// Only a real change is reported, through OnChartChanged, so the host marks the
				// component modified.
				if (_enableUI != value)
				{
					_enableUI = value;
					OnChartChanged(this, EventArgs.Empty);
				}
			}
		}

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);

			// Adds EnableUI to the Properties window as a design-only property of the designer, in
			// the Design category with default true, rather than as a property of the control.
			properties["EnableUI"] = TypeDescriptor.CreateProperty(
				typeof(C1.Win.DorviRo.ChartDesigner),
				"EnableUI", 
				typeof(bool),
				new Attribute[] {
					CategoryAttribute.Design,
					DesignOnlyAttribute.Yes,
					new DefaultValueAttribute(true),
					new DescriptionAttribute(C1.Util.Localization.C1Localizer.GetString("Enables Smart Designer"))
				});
		}
		#endregion

		/// <summary>
		/// Assembly-visible hook for raising ComponentChanged from code outside the designer's
		/// change handlers; doSmartPainter uses it.
		/// </summary>
		internal void NotifyChanges()
		{
			TryRaiseComponentChanged();
		}
		internal void doSmartPainter(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = Control as DorviRo;
			// Throws if the control is not a DorviRo, since chart is not null-checked here.
			SmartPainterForm f = new SmartPainterForm(chart.SmartPainterEngine, chart);
			// ComponentChanged is raised however the dialog was closed.
			f.ShowDialog();
			NotifyChanges();
		}
	}
}

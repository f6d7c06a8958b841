/*
 * Design-time designer for the DorviRo chart control. Initialize adds the verbs (wizard,
 * load/save, reset, properties, data binding, visual effects, sample data, About), hooks the
 * chart's ChartChanged event and creates a DesignerUI. Each verb handler calls
 * TryRaiseComponentChanging before it modifies the chart and TryRaiseComponentChanged afterwards.
 * Bulk operations clear the update flag, so the changes they fire one by one do not each raise a
 * notification. When EnableUI is on, hit tests, hover, cursor and drag events go to the DesignerUI
 * before the base handling. The static RunWizard2/RunPropPages2 methods pick the older ChartWizard
 * or the newer ChartWizard2Form based on a per-user registry value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Web.UI.Design;
using System.Windows.Forms;
using C1.Util;
using C1.Util.Localization;
using BaseDesignerNS = System.Windows.Forms.Design;
using BaseDesignerDialogs = System.Windows.Forms.Design;
using WFDorviRoDesigner = C1.Win.DorviRo.ChartDesigner;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Chart designer.
	/// </summary>
	public class ChartDesigner
		: C1.Win.DorviRoBase.baseChartDesigner, IServiceProvider, C1.Win.DorviRo.Designer.IChartDesigner
	{
		#region Events and visual handlers

		/// <summary>
		/// Created at the end of Initialize and disposed in Dispose; every handler checks it for
		/// null because it does not exist before Initialize.
		/// </summary>
		C1.Win.DorviRo.Designer.DesignerUI _ui;

		/// <summary>
		/// Called when chart component changed.
		/// </summary>
		protected void OnChartChanged(object sender, System.EventArgs e)
		{
			// While update is false, ChartChanged events are dropped; the bulk operation raises
			// one ComponentChanged when it finishes.
			if( update )
				TryRaiseComponentChanged();
		}

		private bool update = true;

		#endregion //Events and visual handlers

		#region IChartDesigner Members

		object C1.Win.DorviRo.Designer.IChartDesigner.DesignerUIObject
		{
			get { return _ui; }
		}

		object C1.Win.DorviRo.Designer.IChartDesigner.GetSelectedDataSource(IComponent component, string DataSourceName)
		{
			return DesignTimeData.GetSelectedDataSource(component, DataSourceName);
		}

		DialogResult C1.Win.DorviRo.Designer.IChartDesigner.ShowDialog(object parent, Form frm)
		{
			return ShowDialog(parent, frm);
		}

		/// <summary>
		/// A negative series index leaves the UI unchanged.
		/// </summary>
		void C1.Win.DorviRo.Designer.IChartDesigner.UpdateDesignerUI(int groupOrder, int seriesIndex)
		{
			if (_ui != null && seriesIndex >= 0)
			{
				_ui.SetDataInfo(groupOrder, seriesIndex);
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}

		#endregion IChartDesigner Members

		#region Smart Designer verbs

		/// <summary>
		/// Changing is raised before the type check. Data sources are collected through a context
		/// that wraps this designer. Changed is raised only when the wizard returns OK. Passing
		/// design=true makes a registry value of 1 select the older wizard.
		/// </summary>
		internal void doWizard(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (this.Control is DorviRo)
				chart = (DorviRo)(this.Control);
			else
				return;

			object[] datasources = C1.Win.DorviRo.Designer.Utils.GetDataSources(
				chart, new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (RunWizard2(chart, datasources, true) == System.Windows.Forms.DialogResult.OK)
				TryRaiseComponentChanged();
		}

		internal void doPropPages(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (this.Control is DorviRo)
				chart = (DorviRo)(this.Control);
			else
				return;

			object[] datasources = C1.Win.DorviRo.Designer.Utils.GetDataSources(
				chart, new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (RunPropPages2(chart, datasources, true) == System.Windows.Forms.DialogResult.OK)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// One handler serves three verbs and picks the action by the clicked verb's text. The "and
		/// Images" text is tested first and the template text second; anything else does a plain
		/// load. The sender must be a DesignerVerb for the casts to work.
		/// </summary>
		private void doLoad(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (this.Control is DorviRo)
				chart = (DorviRo)(this.Control);
			else
				return;

			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.Filter = C1.Util.Localization.C1Localizer.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			dialog.FilterIndex = 1;
			dialog.RestoreDirectory = true;
			dialog.Title = C1.Util.Localization.C1Localizer.GetString("Load chart description from file");

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// The try/finally turns update back on even if loading the file throws.
				update = false;
				try
				{
					string loadChartAndImages = C1.Util.Localization.C1Localizer.GetString("Load Chart and Images... ");
					if (((DesignerVerb)sender).Text.Contains(loadChartAndImages))
					{
						chart.LoadChartAndImagesFromFile(dialog.FileName);
					}
					else
					{
						string loadChartTemplate = C1.Util.Localization.C1Localizer.GetString("Load Chart Template... ");
						if (((DesignerVerb)sender).Text.Contains(loadChartTemplate))
							chart.LoadChartTemplateFromFile(dialog.FileName);
						else
							chart.LoadChartFromFile(dialog.FileName);
					}
					TryRaiseComponentChanged();
				}
				finally
				{
					update = true;
				}
			}
		}

		/// <summary>
		/// Picks the save action by verb text in the same order as doLoad. Saving does not change
		/// the chart, so no ComponentChanged is raised.
		/// </summary>
		private void doSave(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (this.Control is DorviRo)
				chart = (DorviRo)(this.Control);
			else
				return;

			System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
			dialog.Filter = C1.Util.Localization.C1Localizer.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			dialog.FilterIndex = 1;
			dialog.RestoreDirectory = true;
			dialog.Title = C1.Util.Localization.C1Localizer.GetString("Save chart description to file");

			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string saveChartAndImages = C1.Util.Localization.C1Localizer.GetString("Save Chart and Images... ");
				if (((DesignerVerb)sender).Text.Contains(saveChartAndImages))
				{
					chart.SaveChartAndImagesToFile(dialog.FileName);
				}
				else
				{
					string saveChartTemplate = C1.Util.Localization.C1Localizer.GetString("Save Chart Template... ");
					if (((DesignerVerb)sender).Text.Contains(saveChartTemplate))
						chart.SaveChartTemplateToFile(dialog.FileName);
					else
						chart.SaveChartToFile(dialog.FileName);
				}
			}
		}

		/// <summary>
		/// True only when the user answers Yes; closing the box any other way counts as No.
		/// </summary>
		internal bool CheckWithUser()
		{
			return (System.Windows.Forms.MessageBox.Show(C1.Util.Localization.C1Localizer.GetString("Current data will be lost. Continue?"), C1.Util.Localization.C1Localizer.GetString("Warning"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes);
		}

		/// <summary>
		/// Changing is raised even when the user then declines. With withDefaults, group 0 is
		/// filled with default data after the reset.
		/// </summary>
		private void _doReset(object seneder, System.EventArgs e, bool withDefaults)
		{
			TryRaiseComponentChanging();

			DorviRo chart = this.Control as DorviRo;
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
				// After the reset, the design-time shadow values of Visible and Enabled are set to
				// true.
				ShadowProperties["Visible"] = true;
				ShadowProperties["Enabled"] = true;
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
		/// Unlike reset, this asks for confirmation before raising Changing, so declining raises
		/// nothing.
		/// </summary>
		internal void doAddSampleData(object sender, System.EventArgs e)
		{
			if (CheckWithUser())
			{
				TryRaiseComponentChanging();

				DorviRo chart = this.Control as DorviRo;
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
			Control c = Control;
			Util.Licensing.ProviderInfo.ShowAboutBox(c);
		}

		internal void doEditDataBinding(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo chart = null;
			if (this.Control is DorviRo)
				chart = (DorviRo)(this.Control);
			else
				return;

		    object[] datasources = C1.Win.DorviRo.Designer.Utils.GetDataSources(
				chart, new C1.Win.DorviRo.Designer.DSTypeDescriptorContext(this));

			if (chart.ShowDataBindingDialog(datasources) == DialogResult.OK)
				TryRaiseComponentChanged();
		}

		#endregion


		#region Wizard
		/// <summary>
		/// Runs wizard form for DorviRo component.
		/// </summary>
		/// <param name="chart">The DorviRo component.</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunWizard(DorviRo chart)
		{
			ChartWizard dlg = new ChartWizard();
			return dlg.RunWizard(chart);
		}

		/// <summary>
		/// Runs Properties form for DorviRo component.
		/// </summary>
		/// <param name="chart">The DorviRo component.</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunPropPages(DorviRo chart)
		{
			ChartWizard dlg = new ChartWizard();
			return dlg.RunPropPages(chart);
		}
		#endregion Wizard

		#region Overrides
		#region Initialization

		/// <include file='doc/ChartDesigner.uex' path='docs/Initialize/*'/>
		/// <exclude/>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// Reads the product name from the assembly attribute and strips the vendor word, so
			// "VelteNor X" becomes "X" in the About verb text.
			string asmProduct = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
				Assembly.GetAssembly(typeof(Util.Licensing.ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			asmProduct = asmProduct.Replace("VelteNor", "").Trim();

			// doLoad and doSave tell their verbs apart by these localized texts, so the verb texts
			// and the strings those handlers test must stay the same.
			Verbs.Add(new DesignerVerb(string.Format(C1.Util.Localization.C1Localizer.GetString("About {0}..."), asmProduct), new EventHandler(doAbout)));

			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart Wizard... "), new EventHandler(doWizard)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart... "), new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart and Images... "), new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Load Chart Template... "), new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart... "), new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart and Images... "), new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Save Chart Template... "), new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Chart Properties... "), new EventHandler(doPropPages)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset Chart..."), new EventHandler(doReset)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Reset To Default Chart..."), new EventHandler(doResetToDefault)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Edit Data Binding..."), new EventHandler(doEditDataBinding)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Visual Effects") + "... ", new EventHandler(doSmartPainter)));
			Verbs.Add(new DesignerVerb(C1.Util.Localization.C1Localizer.GetString("Add ChartType Sample Data") + "... ", new EventHandler(doAddSampleData)));

			DorviRo chart = component as DorviRo;

			if (chart != null)
			{
				// Gives the chart a back-reference to this designer.
				chart._designer = this;
				// The subscription depends on the runtime's major version, and Dispose checks the
				// same condition before unsubscribing.
				if (System.Environment.Version.Major >= 2)
					chart.ChartChanged += new EventHandler(OnChartChanged);
			}

			_ui = new C1.Win.DorviRo.Designer.DesignerUI(this);
		}

		/// <include file='doc/ChartDesigner.uex' path='docs/Dispose/*'/>
		/// <exclude/>
		protected override void Dispose(bool disposing)
		{
			// A new delegate with the same target and method compares equal, so it removes the
			// handler added in Initialize.
			base.Dispose(disposing);

			if (disposing)
			{
				if (System.Environment.Version.Major >= 2)
				{
					DorviRo chart = this.Component as DorviRo;
					if (chart != null)
						chart.ChartChanged -= new EventHandler(OnChartChanged);
				}

				if (_ui != null)
					_ui.Dispose();
			}
		}

		object C1.Win.DorviRo.Designer.IChartDesigner.GetServiceInternal(Type serviceType)
		{
			return GetService(serviceType);
		}

		#endregion Initialization
		#endregion
		#region Property pages
		/// <summary>
		/// Runs chart prroperty pages.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunPropPages2(DorviRo chart, PropertyPageFlags tn)
		{
			return RunPropPages2(chart, null, false, tn);
		}

		/// <summary>
		/// Runs chart prroperty pages.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunPropPages2(DorviRo chart, object[] datasources)
		{
			return RunPropPages2(chart, datasources, false, PropertyPageFlags.All);
		}

		/// <summary>
		/// Runs chart prroperty pages.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <param name="datasources">Array of the available data sources</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, bool design)
		{
			return RunPropPages2(chart, datasources, design, PropertyPageFlags.All);
		}

		/// <summary>
		/// Runs chart prroperty pages.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <param name="datasources">Array of the available data sources</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, bool design, PropertyPageFlags tn)
		{
			// A chart with m_webChart is always treated as design mode. The old dialog is used
			// only when the registry value is 1; with the key missing, the version is 0 and the
			// new form opens with tree nodes tn.
			design = design || (chart.m_webChart != null);
			if (design && GetDialogVersion() == 1)
				return RunPropPages(chart);

			// This opens ChartWizard2Form with a third argument of false, whereas RunWizard2
			// passes true.
			return new Designer.ChartWizard2Form(chart, datasources, false) { TreeNodes = tn }.ShowDialog();
		}

		/// <summary>
		/// Runs the designer from within the custom designer.
		/// For internal use only.
		/// </summary>
		/// <exclude/>
		public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, object parent)
		{
			// The overloads that take a parent skip the registry check and always show the new
			// form through the base ShowDialog(parent, frm).
			Designer.ChartWizard2Form frm = new Designer.ChartWizard2Form(chart, datasources, false, parent);
			return ShowDialog(parent, frm);
		}
		#endregion
		#region Wizard
		/// <summary>
		/// Runs the wizard.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunWizard2(DorviRo chart, object[] datasources)
		{
			return RunWizard2(chart, datasources, false);
		}

		/// <summary>
		/// Runs the wizard.
		/// </summary>
		/// <param name="chart">Chart object.</param>
		/// <exception cref="ArgumentNullException">chart is null reference.</exception>
		/// <returns>DialogResult.Ok - ok; otherwise - not.</returns>
		public static DialogResult RunWizard2(DorviRo chart, object[] datasources, bool design)
		{
			design = design || (chart.m_webChart != null);
			if (design && GetDialogVersion() == 1)
				return RunWizard(chart);

			Designer.ChartWizard2Form frm = new Designer.ChartWizard2Form(chart, datasources, true);
			return frm.ShowDialog();
		}

		/// <summary>
		/// Runs the designer from within the custom designer.
		/// For internal use only.
		/// </summary>
		/// <exclude/>
		public static DialogResult RunWizard2(DorviRo chart, object[] datasources, object parent)
		{
			Designer.ChartWizard2Form frm = new Designer.ChartWizard2Form(chart, datasources, true, parent);
			return ShowDialog(parent, frm);
		}

		/// <summary>
		/// Returns the DWORD DesignerDialogVersion from the current user's key. A missing key, a
		/// missing value or a value that is not an int gives 0; a stored 1 gives 1.
		/// </summary>
		static int GetDialogVersion()
		{
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\DorviRo");
			if (regKey != null)
			{
				object regVal = regKey.GetValue("DesignerDialogVersion");
				if (regVal is int)
					return (int)regVal;
			}
			return 0;//0 - use new dialog
		}
		#endregion Wizard
		#region Designer overrides

		/// <summary>
		/// Creates the type-specific actions collection.
		/// </summary>
		protected override System.ComponentModel.Design.DesignerActionList CreateActionList()
		{
			return new ChartDesignerActionList(this);
		}

		#endregion
		#region Designer UI

		internal C1.Win.DorviRo.Designer.DesignerUI UI
		{
			get
			{
				return _ui;
			}
		}

		#region HitTest

		/// <summary>
		/// Determines whether a component has a designer hit test at the specified point.
		/// </summary>
		protected override bool GetHitTest(System.Drawing.Point point)
		{
			// Returning true makes a click at this point go to the control at design time; the
			// DesignerUI gets the first claim when the UI is enabled.
			if (_enableUI && _ui != null && _ui.GetHitTest(point))
				return true;
			return base.GetHitTest(point);
		}

		/// <summary>
		/// </summary>
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments(pe);
		}

		/// <summary>
		/// </summary>
		protected override void OnSetCursor()
		{
			// While the UI is enabled, the control's own cursor is shown instead of the designer's
			// default cursor.
			if (_enableUI && _ui != null)
			{
				Cursor.Current = Control.Cursor;
			}
			else
				base.OnSetCursor();
		}

		#endregion

		#region Mouse & Drag

		/// <summary>
		/// </summary>
		protected override void OnMouseEnter()
		{
			// Enter and leave call the base first and then tell the UI. Hover asks the UI first
			// and skips the base when the UI handles it.
			base.OnMouseEnter();
			if (_enableUI && _ui != null)
				_ui.MouseEnter(this, EventArgs.Empty);
		}

		/// <summary>
		/// </summary>
		protected override void OnMouseHover()
		{
			if (_enableUI && _ui != null && _ui.MouseHover(this, EventArgs.Empty))
				return;
			base.OnMouseHover();
		}

		/// <summary>
		/// </summary>
		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();
			if (_enableUI && _ui != null)
				_ui.MouseLeave(this, EventArgs.Empty);
		}

		/// <summary>
		/// </summary>
		protected override void OnMouseDragBegin(int x, int y)
		{

			// The check uses the current mouse position in client coordinates, not x and y. A
			// press outside the client area starts neither a UI drag nor a base drag.
			Point pos = Control.MousePosition;
			pos = Control.PointToClient(pos);
			if (!Control.ClientRectangle.Contains(pos))
				return; // don't drag outside the view

			// A true result from the UI consumes the drag; otherwise the base drag handling runs.
			if (_enableUI && _ui != null && _ui.DragBegin(x, y))
				return;
			base.OnMouseDragBegin(x, y);
		}

		/// <summary>
		/// </summary>
		protected override void OnMouseDragMove(int x, int y)
		{
			if (_enableUI && _ui != null && _ui.DragMove(x, y))
				return;
			base.OnMouseDragMove(x, y);
		}

		/// <summary>
		/// </summary>
		protected override void OnMouseDragEnd(bool cancel)
		{
			if (_enableUI && _ui != null && _ui.DragEnd(cancel))
				return;
			base.OnMouseDragEnd(cancel);
		}

		#endregion

		#region Enable, Disable Designer UI

		/// <summary>
		/// The setter only acts on a real change, and then goes through OnChartChanged, so
		/// ComponentChanged is raised if update is on.
		/// </summary>
		internal bool EnableUI
		{
			get
			{
				return _enableUI;
			}
			set
			{
				if (_enableUI != value)
				{
					_enableUI = value;
					OnChartChanged(this, EventArgs.Empty);
				}
			}
		}
		/** <summary>
		 * Gets/(Sets) whether or not the designer handles customization of U/I elements directly.
		 * </summary>
		 * <remarks>
		 * The default setting is True, which means the designer handles customization of U/I
		 * elements (like axis ends for example) directly - i.e. the user can change these elements
		 * via mouse.
		 * This property may be set to False so that the smart designer does not handle such kind of customizations.
		 * As a result the designer will not add necessary list items into its Advanced View
		 * (SmartTag in Visual Studio).
		 * </remarks>
		 */
		private bool _enableUI = true;

		#endregion

		#region IDesignerFilter overrides

		/// <summary>
		/// Adjusts the set of properties the component exposes through a TypeDescriptor. (smth Like this)
		/// </summary>
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);
			// Adds a design-only EnableUI property, default true, under the Design category, so
			// the property grid can show this designer's setting.
			properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(ChartDesigner),
				"EnableUI", typeof(bool), new Attribute[] { CategoryAttribute.Design, DesignOnlyAttribute.Yes,
                     new DefaultValueAttribute(true),
                     new DescriptionAttribute(C1Localizer.GetString("Enables Smart Designer"))});
		}

		#endregion
		#endregion

		#region internal (for UI etc)

		/// <summary>
		/// </summary>
		internal void NotifyChanges()
		{
			// Raises Changed without a matching Changing call; the callers raise Changing
			// themselves.
			TryRaiseComponentChanged();
		}
		#endregion

		#region Visual Effects
		/// <summary>
		/// NotifyChanges runs however the dialog is closed, so a cancelled dialog still reports a
		/// change.
		/// </summary>
		internal void doSmartPainter(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();

			DorviRo ch = this.Control as DorviRo;
			// Assumes the control is a DorviRo; unlike the other verbs there is no type check
			// here.
			var dlg = new SmartPainterForm(ch.SmartPainterEngine, ch);
			dlg.ShowDialog();
			NotifyChanges();
		}
		#endregion Visual Effects
	}
}

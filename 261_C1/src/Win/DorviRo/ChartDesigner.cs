/*
 * Provides the design-time designer for the DorviRo chart control and the smart-tag panel that
 * goes with it. Initialize registers designer verbs for the wizard, property pages, load and save,
 * reset, data binding, visual effects, sample data and About. The handlers edit the chart between
 * CanRaiseComponentChanging and TryRaiseComponentChanged. The skipChanged flag keeps
 * OnChartChanged from reporting changes while a handler is doing its own edit, so that handler
 * raises the single notification itself. When EnableUI is on, mouse, cursor and hit-test overrides
 * go to a DesignerUI object first, and ChartDesignerActionList passes its actions on to the owning
 * designer.
 */
using System;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRo;

using Microsoft.Win32;


namespace C1.Win.DorviRo
{
	/// <summary>
    /// ChartDesigner class that encloses the functionality of the Designer for DorviRo.
	/// </summary>
	public class ChartDesigner : C1.Win.DorviRoBase.baseChartDesigner, IServiceProvider,C1.Win.DorviRo.Designer.IChartDesigner
	{
        /// <summary>
        /// Created at the end of Initialize and disposed in Dispose, so it is null before
        /// Initialize runs; every use below checks it for null for that reason.
        /// </summary>
        private Designer.DesignerUI _designerUI;

        #region IChartDesigner

        /// <summary>
        /// Returns the DesignerUI as a plain object; callers get null if Initialize has not run
        /// yet.
        /// </summary>
        object Designer.IChartDesigner.DesignerUIObject
        {
            get
            {
                return _designerUI;
            }
        }

        object Designer.IChartDesigner.GetSelectedDataSource(IComponent component, string DataSourceName)
        {
            // Passes the work to DesignTimeData from System.Web.UI.Design, which looks up the
            // named data source among those reachable from the component.
            return DesignTimeData.GetSelectedDataSource(component, DataSourceName);
        }

        DialogResult Designer.IChartDesigner.ShowDialog(object parent, Form frm)
        {
            // Uses the same ShowDesignerDialog helper as the parent-aware RunWizard2 and
            // RunPropPages2 overloads.
            return ShowDesignerDialog(parent, frm);
        }

        void Designer.IChartDesigner.UpdateDesignerUI(int groupOrder, int seriesIndex)
        {
            // A negative seriesIndex means no series to highlight, so the call does nothing; it
            // also does nothing before Initialize has created the UI.
            if (_designerUI != null && seriesIndex >= 0)
            {
                _designerUI.SetHighlight(groupOrder, seriesIndex);
            }
        }

        #endregion

        /// <summary>
		/// GetService implementation of the IServiceProvider interface
		/// for the ChartDesigner.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			// The explicit interface member forwards to the designer's own GetService, so code
			// holding this designer as an IServiceProvider reaches the host's services.
			return GetService(serviceType);
		}

        /// <summary>
        /// Runs the chart wizard for the designed chart and reports a component change only when
        /// the wizard returns OK, so a cancelled wizard leaves no change notification.
        /// </summary>
        internal void RunChartWizard(object sender, EventArgs e)
        {
            this.CanRaiseComponentChanging();

            // If the designed control is not a DorviRo, the handler returns without showing
            // anything.
            DorviRo cOneChart = null;
            if (Control is DorviRo)
            {
                cOneChart = (DorviRo)Control;
            }
            else
                return;

            // Data sources come from the design-time context so the wizard can offer them; passing
            // design = true lets RunWizard2 consult the registry for the classic dialog.
            object[] dataSources = Designer.ChartDesignHelper.GetDataContext(
                cOneChart, new Designer.DesignerTypeDescriptorContext(this));
            if (RunWizard2(cOneChart, dataSources, true) == DialogResult.OK)
            {
                TryRaiseComponentChanged();
            }
        }


        /// <summary>
        /// Same flow as RunChartWizard, but it opens the property pages through RunPropPages2
        /// instead of the wizard.
        /// </summary>
        internal void ShowPropertyPages(object sender, EventArgs e)
        {
            this.CanRaiseComponentChanging();

            DorviRo cOneChart = null;
            if (Control is DorviRo)
            {
                cOneChart = (DorviRo)Control;
            }
            else
                return;

            object[] dataSources = Designer.ChartDesignHelper.GetDataContext(
                cOneChart, new Designer.DesignerTypeDescriptorContext(this));
            if (RunPropPages2(cOneChart, dataSources, true) == DialogResult.OK)
            {
                TryRaiseComponentChanged();
            }
        }

        /// <summary>
        /// Shared by the three Load verbs registered in Initialize; it tells them apart only by the
        /// caption text of the DesignerVerb passed as sender.
        /// </summary>
        private void OnActionLoad(object sender, EventArgs e)
        {
            this.CanRaiseComponentChanging();

            DorviRo cOneChart = null;
            if (Control is DorviRo)
            {
                cOneChart = (DorviRo)Control;
            }
            else
                return;

            OpenFileDialog dlg = new OpenFileDialog();
            // Index 1 selects the first filter pair, the chart xml pattern, as the initial choice.
            dlg.Filter = Util.Localization.LocalizationStrings.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.Title = Util.Localization.LocalizationStrings.GetString("Load chart description from file");
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // While skipChanged is false, ChartChanged events raised during loading are not
                // each turned into ComponentChanged; the explicit TryRaiseComponentChanged below
                // reports the load once, and finally restores the flag even if loading throws.
                skipChanged = false;
                try
                {
                    string title = Util.Localization.LocalizationStrings.GetString("Load Chart and Images... ");
                    DesignerVerb verb = sender as DesignerVerb;
                    // Checks captions from most specific to least: a caption containing the "and
                    // Images" title loads images too, one containing the Template title loads a
                    // template, and anything else, such as "Load Chart... ", does a plain load.
                    if (verb.Text.Contains(title))
                        cOneChart.LoadChartAndImagesFromFile(dlg.FileName);
                    else
                    {
                        title = Util.Localization.LocalizationStrings.GetString("Load Chart Template... ");
                        if (verb.Text.Contains(title))
                            cOneChart.LoadChartTemplateFromFile(dlg.FileName);
                        else
                            cOneChart.LoadChartFromFile(dlg.FileName);
                    }
                    TryRaiseComponentChanged();
                }
                finally
                {
                    skipChanged = true;
                }
            }
        }

        /// <summary>
        /// Chooses the save variant by verb caption the same way OnActionLoad does; no
        /// ComponentChanged is raised afterwards, because only the file is written.
        /// </summary>
        private void OnActionSave(object sender, EventArgs e)
        {
            this.CanRaiseComponentChanging();

            DorviRo cOneChart = null;
            if (Control is DorviRo)
            {
                cOneChart = (DorviRo)Control;
            }
            else
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Util.Localization.LocalizationStrings.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.Title = Util.Localization.LocalizationStrings.GetString("Save chart description to file");
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string title = Util.Localization.LocalizationStrings.GetString("Save Chart and Images... ");
                DesignerVerb verb = sender as DesignerVerb;
                if (verb.Text.Contains(title))
                    cOneChart.SaveChartAndImagesToFile(dlg.FileName);
                else
                {
                    title = Util.Localization.LocalizationStrings.GetString("Save Chart Template... ");
                    if (verb.Text.Contains(title))
                        cOneChart.SaveChartTemplateToFile(dlg.FileName);
                    else
                        cOneChart.SaveChartToFile(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Returns true only when the user presses Yes; No or closing the box counts as refusal.
        /// </summary>
        internal bool ConfirmDataLoss()
        {
            return MessageBox.Show(Util.Localization.LocalizationStrings.GetString("Current data will be lost. Continue?"),
                Util.Localization.LocalizationStrings.GetString("Warning"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Shared by the two Reset verbs; createDefault true also fills Group0 with default data
        /// after the reset. The type check runs before the confirmation, so a non-DorviRo control
        /// gets no prompt.
        /// </summary>
        private void OnActionReset(object sender, EventArgs e, bool createDefault)
        {
            CanRaiseComponentChanging();

            DorviRo cOneChart = Control as DorviRo;
            if (cOneChart == null)
                return;

            if (ConfirmDataLoss())
            {
                // Stops OnChartChanged from reporting each change made during the reset;
                // TryRaiseComponentChanged then reports it once before the flag is restored.
                skipChanged = false;
                cOneChart.Reset();
                if (createDefault)
                    cOneChart.ChartGroups.Group0.CreateDefaultData();
                TryRaiseComponentChanged();
                skipChanged = true;

                // Sets the designer-shadowed Visible and Enabled values back to true, so the
                // recorded design values match a freshly reset chart.
                ShadowProperties["Visible"] = true;
                ShadowProperties["Enabled"] = true;
            }
        }

        private void OnActionResetRegular(object sender, EventArgs e)
        {
            OnActionReset(sender, e, false);
        }

        private void OnActionResetToDefault(object sender, EventArgs e)
        {
            OnActionReset(sender, e, true);
        }

        /// <summary>
        /// Unlike OnActionReset, the confirmation is asked before the control type is checked, so
        /// the prompt appears even when the control is not a DorviRo.
        /// </summary>
        internal void AddSampleData(object sender, EventArgs e)
        {
            if (ConfirmDataLoss())
            {
                CanRaiseComponentChanging();

                DorviRo cOneChart = Control as DorviRo;
                if (cOneChart == null)
                    return;

                // The same suppress, report once, then restore pattern as the reset path, around
                // ResetToSample.
                skipChanged = false;
                cOneChart.ResetToSample();
                TryRaiseComponentChanged();
                skipChanged = true;
            }
        }

        /// <summary>
        /// Shows the about box for the designed control.
        /// </summary>
        private void About(object sender, EventArgs e)
        {
            Util.Licensing.LicensingHelper.ShowAboutBox(Control);
        }

        /// <summary>
        /// Opens the chart's data table editor through fillTable with the design-time data sources,
        /// and reports a change only when it returns OK.
        /// </summary>
        internal void EditDataBinding(object sender, EventArgs e)
        {
            CanRaiseComponentChanging();

            DorviRo cOneChart = null;
            if (Control is DorviRo)
            {
                cOneChart = (DorviRo)Control;
            }
            else
                return;

            object[] dataSources = Designer.ChartDesignHelper.GetDataContext(
                cOneChart, new Designer.DesignerTypeDescriptorContext(this));
            if (cOneChart.fillTable(dataSources) == DialogResult.OK)
            {
                TryRaiseComponentChanged();
            }
        }

        /// <summary>
        /// Invokes the ChartWizard.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunWizard(DorviRo chart)
        {
            // The classic wizard dialog; RunWizard2 falls back to it when the registry's
            // DesignerDialogVersion is 1 in design mode.
            ChartWizard wizard = new ChartWizard();
            return wizard.ShowWizard(chart);
        }

        /// <summary>
        /// Invokes the ChartPropPages.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages(DorviRo chart)
        {
            // The classic property dialog, which is ChartWizard in properties mode; RunPropPages2
            // uses it under the same registry condition.
            ChartWizard wizard = new ChartWizard();
            return wizard.ShowProperties(chart);
        }

		/// <summary>
		/// Initializer.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			// The base call must run first so that Component and Control are set before the verbs
			// and the chart subscription below use them.
			base.Initialize(component);

			// The product name is read from the assembly that holds LicensingHelper, with
			// "VelteNor" removed and the rest trimmed for the About caption; for example "VelteNor
			// X" becomes "X".
			string title = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
				Assembly.GetAssembly(typeof(Util.Licensing.LicensingHelper)), 
				typeof(AssemblyProductAttribute))).Product;
			title = title.Replace("VelteNor", "").Trim();

            Verbs.Add(new DesignerVerb(string.Format(Util.Localization.LocalizationStrings.GetString("About {0}..."), title), new EventHandler(About)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Chart Wizard... "), new EventHandler(RunChartWizard)));
            // The three Load captions and the three Save captions here are the texts that
            // OnActionLoad and OnActionSave match against, so changing one here means changing the
            // match there too.
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Load Chart... "), new EventHandler(OnActionLoad)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Load Chart and Images... "), new EventHandler(OnActionLoad)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Load Chart Template... "), new EventHandler(OnActionLoad)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Save Chart... "), new EventHandler(OnActionSave)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Save Chart and Images... "), new EventHandler(OnActionSave)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Save Chart Template... "), new EventHandler(OnActionSave)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Chart Properties... "), new EventHandler(ShowPropertyPages)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Reset Chart..."), new EventHandler(OnActionResetRegular)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Reset To Default Chart..."), new EventHandler(OnActionResetToDefault)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Edit Data Binding..."), new EventHandler(EditDataBinding)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Visual Effects") + "... ", new EventHandler(ShowVisualEffects)));
            Verbs.Add(new DesignerVerb(Util.Localization.LocalizationStrings.GetString("Add ChartType Sample Data") + "... ", new EventHandler(AddSampleData)));

            DorviRo cOneChart = component as DorviRo;
            if (cOneChart != null)
            {
                cOneChart.vf = this;
                // The ChartChanged subscription depends on the runtime major version; Dispose
                // checks the same condition, so subscribing and unsubscribing stay paired.
                if (Environment.Version.Major >= 2)
                {
                    cOneChart.ChartChanged += new EventHandler(this.OnChartChanged);
                }
            }

            // Created last, after the verbs and the event hookup; until this line, UI, GetHitTest
            // and the mouse overrides behave as if the smart designer were off.
            _designerUI = new Designer.DesignerUI(this);
        }

		/// <summary>
		/// Disposes any system resources created by the ChartDesigner.
		/// </summary>
		/// <param name="disposing">Flag indicating whether to release managed resources in addition to unmanaged ones.</param>
		protected override void Dispose(bool disposing)
		{
			// Removing the handler with a new delegate works because delegate equality compares
			// target and method.
			base.Dispose (disposing);
			if (disposing)
			{
                if (Environment.Version.Major >= 2)
                {
                    DorviRo cOneChart = this.Component as DorviRo;
                    if (cOneChart != null)
                    {
                        cOneChart.ChartChanged -= new EventHandler(this.OnChartChanged);
                    }
                }

                if (_designerUI != null)
                {
                    _designerUI.Dispose();
                }
			}
        }


		// we should raise ComponentChanged event only on user interaction (DataSource should be changed 
		// from Property Grid) when we are inside designer
		private bool skipChanged = true;
		
		/// <summary>
		/// Called when chart changed.
		/// </summary>
		/// <param name="sender">The object for which chart is changed.</param>
		/// <param name="e">Event parameter.</param>
		protected void OnChartChanged(object sender, EventArgs e)
		{
			// Reports the change only while no handler is suppressing it; when skipChanged is
			// false, the handler doing the edit raises ComponentChanged itself.
			if (skipChanged)
			{
				this.TryRaiseComponentChanged();
			}
		}

        #region IChartDesigner members
        /// <summary>
        /// Same forwarding as IServiceProvider.GetService, exposed through the IChartDesigner
        /// interface.
        /// </summary>
        object Designer.IChartDesigner.GetServiceInternal(Type serviceType)
        {
            return GetService(serviceType);
        }
        #endregion

        /// <summary>
        /// Shows the Property Pages modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="tn">A C1.Win.DorviRo.PropertyPageFlags value to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages2(DorviRo chart, PropertyPageFlags tn)
        {
            // All overloads without a parent end in the four-argument form; this one passes no
            // data sources, design false and the caller's page flags.
            return RunPropPages2(chart, null, false, tn);
        }

        /// <summary>
        /// Shows the Property Pages modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages2(DorviRo chart, object[] datasources)
        {
            // Defaults to design false and every property page.
            return RunPropPages2(chart, datasources, false, PropertyPageFlags.All);
        }

        /// <summary>
        /// Shows the Property Pages modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <param name="design">if design true else false.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, bool design)
        {
            // Defaults to every property page.
            return RunPropPages2(chart, datasources, design, PropertyPageFlags.All);
        }

        /// <summary>
        /// Shows the Property Pages modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <param name="design">if design true else false.</param>
        /// <param name="tn">A C1.Win.DorviRo.PropertyPageFlags value to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, bool design, PropertyPageFlags tn)
        {
            // A chart with m_webChart set is always treated as design mode. For example, design
            // false with m_webChart null always opens ChartWizard2Form, even if the registry value
            // is 1.
            design = design || chart.m_webChart != null;
            if (design && GetUserSelectedUIVersion() == 1)
                return ChartDesigner.RunPropPages(chart);

            ChartWizard2Form dlg = new ChartWizard2Form(chart, datasources, false);
            // Explicit page flags replace whatever the form would otherwise choose; the shorter
            // overloads supply PropertyPageFlags.All.
            dlg.TreeNodes = tn; // do not need get from registry
            return dlg.ShowDialog();
        }

        /// <summary>
        /// Shows the Property Pages modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <param name="parent">The parent of the dialog.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunPropPages2(DorviRo chart, object[] datasources, object parent)
        {
            // The parent-aware overloads skip the registry check and always use ChartWizard2Form,
            // shown through ShowDesignerDialog with the given parent.
            ChartWizard2Form dlg = new ChartWizard2Form(chart, datasources, false, parent);
            return ShowDesignerDialog(parent, dlg);
        }

        /// <summary>
        /// Shows the Chart Wizard modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunWizard2(DorviRo chart, object[] datasources)
        {
            // Defaults to design false, so the registry choice applies only if the chart has
            // m_webChart set.
            return RunWizard2(chart, datasources, false);
        }

        /// <summary>
        /// Shows the Chart Wizard modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <param name="design">if design true else false.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunWizard2(DorviRo chart, object[] datasources, bool design)
        {
            // Same design-mode and registry rule as RunPropPages2; a value of 1 selects the
            // classic ChartWizard.
            design = design || chart.m_webChart != null;
            if (design && GetUserSelectedUIVersion() == 1)
                return ChartDesigner.RunWizard(chart);

            // The third argument true opens the form as a wizard, where the property-page paths
            // pass false.
            ChartWizard2Form dlg = new ChartWizard2Form(chart, datasources, true);
            return dlg.ShowDialog();
        }

        /// <summary>
        /// Invokes the ChartWizard modally for the given DorviRo.
        /// </summary>
        /// <param name="chart">A C1.Win.DorviRo.DorviRo to work with.</param>
        /// <param name="datasources">The object array of the data sources to work with.</param>
        /// <param name="parent">The parent of the dialog.</param>
        /// <returns>System.Windows.Forms.DialogResult</returns>
        public static DialogResult RunWizard2(DorviRo chart, object[] datasources, object parent)
        {
            ChartWizard2Form dlg = new ChartWizard2Form(chart, datasources, true, parent);
            return ShowDesignerDialog(parent, dlg);
        }

        /// <summary>
        /// Returns the DesignerDialogVersion value from the current user's registry key. A missing
        /// key, a missing value or a non-integer value all give 0, which selects ChartWizard2Form;
        /// a DWORD 1 gives 1, which selects the classic dialogs.
        /// </summary>
        private static int GetUserSelectedUIVersion()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\DorviRo");
            if (key != null)
            {
                Object obj = key.GetValue("DesignerDialogVersion");
                if (obj is int) return (int)obj;
            }
            return 0;
        }

        /// <summary>
        /// ControlDesigner.CreateActionList override.
        /// </summary>
        protected override DesignerActionList CreateActionList()
        {
            // Builds the smart-tag item list around this designer; each action in it calls back
            // into the designer's handlers.
            return new ChartDesignerActionList(this);
        }

        #region SmartDesigner

        internal Designer.DesignerUI UI
        {
            get { return _designerUI; }
        }

        /// <summary>
        /// Hit testing function. 
        /// Gets a value indicating whether a specified point is a part of the designer. 
        /// </summary>
        /// <param name="point">A point to hit test.</param>
        /// <returns>true if point is a part of the designer. false otherwise.</returns>
        protected override bool GetHitTest(Point point)
        {
            // When the smart designer is on and DesignerUI claims the point, true is returned so
            // the mouse goes to the control instead of being handled as a design-surface
            // selection; otherwise the base decides.
            if (mbindFunctionality && _designerUI != null && _designerUI.GetHitTest(point))
            {
                return true;
            }
            return base.GetHitTest(point);
        }

        /// <summary>
        /// ControlDesigner.OnPaintAdornments override.
        /// </summary>
        /// <param name="pe">A PaintEventArgs with paint arguments.</param>
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // Adds nothing to the base painting.
            base.OnPaintAdornments(pe);
        }

        protected override void OnSetCursor()
        {
            if (mbindFunctionality && _designerUI != null)
            {
                // With the smart designer on, the control's own cursor is shown instead of the
                // designer's default cursor.
                Cursor.Current = Control.Cursor;
                return;
            }
            base.OnSetCursor();
        }

        protected override void OnMouseEnter()
        {
            // Enter and Leave run the base first and then notify DesignerUI; Hover works the other
            // way, where DesignerUI goes first and the base runs only if it did not handle the
            // hover.
            base.OnMouseEnter();
            if (mbindFunctionality && _designerUI != null)
            {
                _designerUI.MouseEnter(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseHover()
        {
            if (mbindFunctionality && _designerUI != null && _designerUI.MouseHover(this, EventArgs.Empty))
                return;

            base.OnMouseHover();
        }

        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            if (mbindFunctionality && _designerUI != null)
            {
                _designerUI.MouseLeave(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseDragBegin(int x, int y)
        {
            // Reads the real screen mouse position and converts it to client coordinates; a drag
            // starting outside the client rectangle is dropped, and neither DesignerUI nor the
            // base sees it.
            Point p = Control.MousePosition;
            p = this.Control.PointToClient(p);

            if (!Control.ClientRectangle.Contains(p))
                return;

            // If DesignerUI accepts the drag, the base drag-to-move never starts.
            if (mbindFunctionality && _designerUI != null && _designerUI.DragBegin(x, y))
                return;

            base.OnMouseDragBegin(x, y);
        }

        protected override void OnMouseDragMove(int x, int y)
        {
            // Move and End follow the same rule as DragBegin: DesignerUI consumes the event when
            // it returns true, and the base handles it otherwise.
            if (mbindFunctionality && _designerUI != null && _designerUI.DragMove(x, y))
                return;

            base.OnMouseDragMove(x, y);
        }

        protected override void OnMouseDragEnd(bool cancel)
        {
            if (mbindFunctionality && _designerUI != null && _designerUI.DragEnd(cancel))
                return;

            base.OnMouseDragEnd(cancel);
        }

        /// <summary>
        /// Turns the smart designer on or off; it starts as true and every mouse, cursor and
        /// hit-test override checks it.
        /// </summary>
        private bool mbindFunctionality = true;

        /// <summary>
        /// Controls whether the designer should work.
        /// </summary>
        internal bool EnableUI
        {
            get { return mbindFunctionality;}
            set 
            {
                // Only a real change counts; it goes through OnChartChanged, which raises
                // ComponentChanged while skipChanged is true, so the new value is serialized.
                if (mbindFunctionality != value)
                {
                    mbindFunctionality = value;
                    OnChartChanged(this, EventArgs.Empty); // make do serialization
                }
            }
        }

        /// <summary>
        /// Adds properties to the TypeDescriptor passed.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            // Adds a design-only bool property named EnableUI, backed by this designer's EnableUI,
            // under the Design category; its default of true means only a false value differs from
            // the default.
            properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(ChartDesigner), "EnableUI",
                typeof(bool), CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true),
                new DescriptionAttribute(Util.Localization.LocalizationStrings.GetString("Enables Smart Designer")));
        }

        #endregion //SmartDesigner

        internal void NotifyChanged()
        {
            // Lets the action list and ShowVisualEffects raise a component change without reaching
            // the protected base call.
            TryRaiseComponentChanged();
        }

        internal void ShowVisualEffects(object sender, EventArgs e)
        {
            CanRaiseComponentChanging();
            // Casts the control directly, without the type check the verb handlers use.
            DorviRo chart = (DorviRo)this.Control;
            VisualEffectsDialog dlg = new VisualEffectsDialog(chart.SmartPainterEngine, chart);
            dlg.ShowDialog();
            // The dialog's result is not read, so a change is reported however the dialog was
            // closed.
            NotifyChanged();
        }

    }

	#region ChartDesignerActionList
	/// <summary>
	/// The attributes hide the action list type from property browsers and from editor completion.
	/// </summary>
	[
	System.ComponentModel.Browsable(false),
	System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never),
	]
	/// <summary>
	/// ChartDesigner's action list.
	/// </summary>
	public class ChartDesignerActionList : DesignerActionList
	{
		private ChartDesigner _owner = null;
        /// <summary>
        /// Looked up once in the constructor and may be null; every action checks it before
        /// refreshing the panel.
        /// </summary>
        private DesignerActionUIService _service = null;

		internal ChartDesignerActionList(ChartDesigner owner) : base(owner.Component)
		{
			_owner = owner;
            _service = this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}
		
		/// <summary>
		/// Items appear in the order they are added, grouped by their category names "ChartType",
		/// "Designer" and "About". Property and method items refer to this class's public members
		/// by name, so those names must stay the same as ChartType, EnableUI, SampleData,
		/// DesignerWizard, DesignerProperties, SmartPainter and About.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// build list of all items (sorted in right order)
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem(
				"ChartType",
                Util.Localization.LocalizationStrings.GetString("ChartType"),
				"ChartType"));

			items.Add(new DesignerActionMethodItem(this,"SampleData",
                Util.Localization.LocalizationStrings.GetString("Add ChartType Sample Data"),"Designer"));

			items.Add(new DesignerActionMethodItem(this,"DesignerWizard",
                Util.Localization.LocalizationStrings.GetString("Wizard..."),"Designer"));

			items.Add(new DesignerActionMethodItem(this,"DesignerProperties",
                Util.Localization.LocalizationStrings.GetString("Properties..."),"Designer"));

			items.Add(new DesignerActionPropertyItem(
				"EnableUI",
                Util.Localization.LocalizationStrings.GetString("Enable Smart Designer"),
				"Designer"));

			items.Add(new DesignerActionMethodItem(this,"SmartPainter",
                Util.Localization.LocalizationStrings.GetString("Visual Effects") + "...", "Designer"));

			// Same product-name trimming as ChartDesigner.Initialize, for the About item's
			// caption.
			string title = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
				Assembly.GetAssembly(typeof(Util.Licensing.LicensingHelper)), 
				typeof(AssemblyProductAttribute))).Product;
			title = title.Replace("VelteNor", "").Trim();

			items.Add(new DesignerActionMethodItem(this,"About",
                string.Format(Util.Localization.LocalizationStrings.GetString("About {0}..."), title),"About"));
			return items;
		}
		
		#region Action Methods

        /// <summary>
        /// Replaces the chart data with sample data according to the ChartType.
        /// </summary>
        public void SampleData()
		{
            // Calls the designer's handler and then refreshes the smart-tag panel for the
            // component, so it shows the chart's new state.
            _owner.AddSampleData(this, EventArgs.Empty );
            if (_service != null) { _service.Refresh(this.Component); }
		}

        /// <summary>
        /// Displays the Designer Wizard.
        /// </summary>
        public void DesignerWizard()
		{
            // Runs the designer's wizard flow and then refreshes the panel.
            _owner.RunChartWizard(this, EventArgs.Empty);
            if (_service != null) { _service.Refresh(this.Component); }
		}

        /// <summary>
        /// Displays the Designer Properties.
        /// </summary>
        public void DesignerProperties()
		{
            // Opens the property pages through the designer and then refreshes the panel.
            _owner.ShowPropertyPages(this, EventArgs.Empty);
            if (_service != null) { _service.Refresh(this.Component); }
		}

        /// <summary>
        /// Displays the About form.
        /// </summary>
        public void About()
		{
			// Shows the about box directly; the panel is not refreshed, since nothing on the chart
			// changes.
			Util.Licensing.LicensingHelper.ShowAboutBox(Component);
		}

        /// <summary>
        /// Displays the SmartPainter form.
        /// </summary>
        public void SmartPainter()
        {
            // Opens the visual effects dialog through the designer and then refreshes the panel.
            _owner.ShowVisualEffects(this, EventArgs.Empty);
            if (_service != null) 
            { 
                _service.Refresh(this.Component); 
            }
        }
		
        #endregion

        #region Action Properties
        /// <summary>
        /// Indicates the ChartType of the DorviRo.
        /// </summary>
        public Chart2DTypeEnum ChartType
        {
            // Reads and writes only the first chart group. The setter changes nothing unless the
            // chart has m_webChart set or CanRaiseComponentChanging returns true.
            get { return ((DorviRo)_owner.Control).ChartGroups[0].ChartType; }
            set 
            {
                DorviRo chart = (DorviRo)_owner.Control;
                if (chart.m_webChart != null || _owner.CanRaiseComponentChanging())
                    chart.ChartGroups[0].ChartType = value;
            }
        }
		
        /// <summary>
        /// Enables/Disables the simple designer UI.
        /// </summary>
		public bool EnableUI
		{
			get { return _owner.EnableUI; }
			set 
            {
                DorviRo chart = (DorviRo)_owner.Control;
                // Uses the same gate as ChartType before passing the value to the designer's
                // EnableUI.
                if (chart.m_webChart != null || _owner.CanRaiseComponentChanging())
				    _owner.EnableUI = value; 
            }
		}
		#endregion
	}

	#endregion //ChartDesignerActionList
}

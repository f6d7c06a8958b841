/*
 * Adds design-time commands to the VeldeRix control. Initialize registers the verbs, and each
 * handler shows a dialog or prompt, acts on the control, then reports a component change so the
 * designer host records the edit. The static helpers wrap a ChartSnapshot of the control in a
 * Chart3DWizard, run either as a wizard or as a property dialog, and return its result. The
 * designer also forwards the control's ChartChanged event as a component change, subscribing in
 * Initialize and unsubscribing in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.VeldeRix
{
    internal class ChartDesigner : System.Windows.Forms.Design.ControlDesigner
    {                
        void veldeRixLoadChartFromDesigner(object sender, EventArgs e)
        {
            // RaiseComponentChanging is called before the type check, so it fires even when the
            // handler then returns early.
            this.RaiseComponentChanging(null);
            
            VeldeRix ctrl = null;
            if (this.Control is VeldeRix)
                ctrl = (VeldeRix)this.Control;
            else return;

            
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = C1.Util.Localization.LocalizationManager.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = C1.Util.Localization.LocalizationManager.GetString( C1.Util.Localization.LocalizationManager.GetString("Load chart description from file"));    
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The change is reported only when the user confirms a file.
                ctrl.LoadChartFromFile(openFileDialog.FileName);
                NotifyChange();
            }
            
        }

        void veldeRixSaveChartFromDesigner(object sender, EventArgs e)
        {
            this.RaiseComponentChanging(null);
            
            VeldeRix ctrl = null;
            if (this.Control is VeldeRix)
                ctrl = (VeldeRix)this.Control;
            else return;

            
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = C1.Util.Localization.LocalizationManager.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = C1.Util.Localization.LocalizationManager.GetString( C1.Util.Localization.LocalizationManager.GetString("Save chart description to file"));    
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only writes a file from the chart, so no component change is reported.
                ctrl.SaveChartToFile(saveFileDialog.FileName);
            }            
        }

        /// <summary>
        /// Builds the snapshot, runs the wizard and returns its result; the verb handler notifies
        /// the designer only on OK.
        /// </summary>
        public static DialogResult ShowWizard(VeldeRix ctrl)
        {
            ChartSnapshot props = new ChartSnapshot(ctrl);                        
            Chart3DWizard chartDsgn = new Chart3DWizard();
            chartDsgn.Props = props;
            DialogResult result = chartDsgn.RunWizard();
            return result;
        }

        public static DialogResult ShowChartProperties(VeldeRix ctrl)
        {
            Chart3DWizard chartDsgn = new Chart3DWizard();                      
            ChartSnapshot props = new ChartSnapshot(ctrl);
            chartDsgn.Props = props;
            
            // Uses the same snapshot setup as ShowWizard but runs RunDialog instead of RunWizard.
            DialogResult result = chartDsgn.RunDialog();
            return result;
        }

        /// <summary>
        /// Returns the wizard without running it; the caller shows it, starting on the given tab.
        /// </summary>
        public static Chart3DWizard CreateWizardAt(VeldeRix ctrl, int index)
        {
            Chart3DWizard chartDsgn = new Chart3DWizard();
            chartDsgn.Props = new ChartSnapshot(ctrl);            
            chartDsgn.SelectedTabIndex = index;
            return chartDsgn;
        }

        bool ShowDeletionMessage()
        {
            DialogResult dr = System.Windows.Forms.MessageBox.Show(C1.Util.Localization.LocalizationManager.GetString("Current data will be lost. Continue?"), C1.Util.Localization.LocalizationManager.GetString("Warning"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // True only for Yes; closing the box any other way counts as No.
            bool b = (dr == DialogResult.Yes);
            return b;
        }
        
        void resetChart3DFromDesigner(object sender, EventArgs e)
        {
            this.RaiseComponentChanging(null);
            
            VeldeRix ctrl = this.Control as VeldeRix;
            
            if (ctrl == null)
                return;

            if (ShowDeletionMessage())
            {
                ctrl.Reset();
                NotifyChange();
            }            
        }

        void resetData3DFromDesigner(object sender, EventArgs e)
        {
            this.RaiseComponentChanging(null);
            
            VeldeRix ctrl = this.Control as VeldeRix;
            
            if (ctrl == null)
                return;

            if (ShowDeletionMessage())
            {
                // The order matters: after Reset, a default group is ensured before ChartGroups[0]
                // is used to fill in sample data.
                ctrl.Reset();

                ctrl.ChartGroups.ChartGroupsCollection.EnsureDefaultGroup(); ctrl.ChartGroups[0].ChartData.CreateSampleData();

                NotifyChange();
            }            
        }

        void showAboutFromDesigner(object sender, EventArgs e)
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        void showChartWizardFromDesigner(object sender, EventArgs e)
        {
            this.RaiseComponentChanging(null);

            VeldeRix chart = null;

            if (this.Control is VeldeRix)
                chart = (VeldeRix)this.Control;
            else
                return;

            if (ShowWizard(chart) == DialogResult.OK)
            {
                this.NotifyChange();
            }
        }

        void showChartPropertiesFromDesigner(object sender, EventArgs e)
        {
            this.RaiseComponentChanging(null);
            
            VeldeRix chart = null;

            if (this.Control is VeldeRix)
                chart = (VeldeRix)this.Control;
            else
                return;

            
            if (ShowChartProperties(chart) == DialogResult.OK)
            {
                this.NotifyChange();
            }
        }

        private bool notifyOnChartChanged = true;

        /// <summary>
        /// Forwards control-driven chart changes to the designer unless notifyOnChartChanged is
        /// false.
        /// </summary>
        protected void OnChartChanged(object sender, EventArgs e)
        {
            if (notifyOnChartChanged)
            {
                this.NotifyChange();
            }
        }

        private void NotifyChange()
        {
            try
            {

            // Changing and Changed are raised with null members, which reports the whole component
            // as changed. Exceptions from the host are swallowed so a verb still completes.
            this.RaiseComponentChanging(null);
            this.RaiseComponentChanged(null, null, null);
                      
            }
            catch (System.Exception)
            {            
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The product name comes from the AssemblyProductAttribute of the assembly holding
            // ProviderInfo and is inserted into the About verb's text.
            string str_product = ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)),typeof(AssemblyProductAttribute))).Product;
            this.Verbs.Add(new DesignerVerb(string.Format(C1.Util.Localization.LocalizationManager.GetString("About {0}..."), str_product), new EventHandler(this.showAboutFromDesigner)));
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString("Chart3D Wizard... "), new EventHandler(this.showChartWizardFromDesigner)));            
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString("Load Chart... "), new EventHandler(this.veldeRixLoadChartFromDesigner)));            
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString("Save Chart... "), new EventHandler(this.veldeRixSaveChartFromDesigner)));            
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString("Chart Properties... "), new EventHandler(this.showChartPropertiesFromDesigner)));
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString("Reset Chart..."), new EventHandler(this.resetChart3DFromDesigner)));
            this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizationManager.GetString( "Reset To Default Chart..."), new EventHandler(this.resetData3DFromDesigner)));


            // Environment.Version is the runtime version, so the subscription happens only on
            // runtime major version 2 or later.
            if (System.Environment.Version.Major >= 2)
            {
                VeldeRix c1dgChart = this.Component as VeldeRix;
                if (c1dgChart != null)
                    c1dgChart.ChartChanged += new EventHandler(this.OnChartChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Removing a new delegate with the same method and target detaches the handler added
            // in Initialize, because delegates are compared by method and target.
            if (disposing && System.Environment.Version.Major >= 2)
            {
                VeldeRix c1dgChart = this.Component as VeldeRix;
                if (c1dgChart != null)
                    c1dgChart.ChartChanged -= new EventHandler(this.OnChartChanged);
            }
        }
    }

}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Chart.Design
{
    public class FlexChartDesigner : ControlDesigner
    {

        #region Initializations and Disposal

        // This method is called when the control is initially placed
        // on a form or data form.
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // always call base class first!
            base.InitializeNewComponent(defaultValues);

            // Runs only when the chart is first dropped on a form.
            FlexChart chart = (FlexChart)Control;
            AddDesignTimeData(chart);
        }

        public override void Initialize(IComponent component)
        {
            // Always call the basew class when you 
            // override this method.
            base.Initialize(component);
            
            // Adds an About entry to the designer's context menu and smart-tag verbs.
            this.Verbs.Add(new DesignerVerb("About C1.Win.Chart.FlexChart...", doShowAboutBox));
        }

        /// <summary>
        /// Called when the verb is clicked to display the AboutBox for the control.
        /// </summary>
        private void doShowAboutBox(object sender, EventArgs e)
        {
            // Get an instance of the control.
            FlexChart chart = (FlexChart)Control;
            // Call code in the control to show the AboutBox.
            ((FlexChartBase)chart).ShowAboutBox();
        }

        // This method is called when an control that 
        // was used previously is loaded.
        public override void InitializeExistingComponent(IDictionary defaultValues)
        {
            // The base method is not called here; on reload, sample data is still added if the
            // chart has no series.
            FlexChart chart = (FlexChart)Control;
            AddDesignTimeData(chart);
        }

        void AddDesignTimeData(FlexChart chart)
        {
            // The sample series goes in only when the series list is empty, so series the user
            // defined are never replaced.
            if (chart.Series.Count == 0)
            {
                ((FlexChartBase)chart).BeginUpdate();
                // Adding inside the update block means the chart redraws once, not per change.
                chart.Series.Add(new Series() { Name = "Series 1" });
                ((FlexChartBase)chart).EndUpdate();
            }
        }
 

        #endregion
    }
}

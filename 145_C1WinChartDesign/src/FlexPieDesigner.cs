/*
 * Designer for the pie control that adds an About verb to the design surface and, when a pie is
 * newly placed on a form, fills its data source with sample slices so it draws something while
 * being designed. Initialize registers the verb, and InitializeNewComponent runs the base setup
 * before seeding the data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.Chart.Design
{
    public class FlexPieDesigner : ControlDesigner
    {
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // always call base class first!
            base.InitializeNewComponent(defaultValues);

            FlexPie chart = (FlexPie)Control;
            AddDesignTimeData(chart);
        }

        public override void Initialize(IComponent component)
        {
            // Always call the base class when you 
            // override this method.
            base.Initialize(component);

            // The verb caption comes from a localized format string, with the control's full type
            // name as its argument.
            this.Verbs.Add(new DesignerVerb(string.Format(Strings.AboutChartVerb, "C1.Win.Chart.FlexPie"), doShowAboutBox));
        }

        private void doShowAboutBox(object sender, EventArgs e)
        {
            // Get an instance of the control.
            FlexPie chart = (FlexPie)Control;
            // Call code in the control to show the AboutBox.
            ((FlexChartBase)chart).ShowAboutBox();
        }

        void AddDesignTimeData(FlexPie chart)
        {
            // Sample data is added only while DataSource is null, so a data source the user has
            // already set is left as it is.
            if (chart.DataSource == null)
            {
                ((FlexChartBase)chart).BeginUpdate();
                // Four sample slices with values 1 to 4 and labels Slice1 to Slice4 are assigned
                // between BeginUpdate and EndUpdate.
                chart.DataSource = new FlexPieSliceCollection()
                {
                    new FlexPieSlice(1, "Slice1"),
                    new FlexPieSlice(2, "Slice2"),
                    new FlexPieSlice(3, "Slice3"),
                    new FlexPieSlice(4, "Slice4"),
                };
                ((FlexChartBase)chart).EndUpdate();
            }
        }
    }
}

/*
 * Designer for the radar control that adds an About verb and, when a radar chart is newly placed
 * on a form, gives it placeholder categories, placeholder values and one radar series. Initialize
 * registers the verb, and InitializeNewComponent calls the base class before adding that data.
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
    public class FlexRadarDesigner : ControlDesigner
    {
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // always call base class first!
            base.InitializeNewComponent(defaultValues);

            FlexRadar chart = (FlexRadar)Control;
            AddDesignTimeData(chart);
        }

        public override void Initialize(IComponent component)
        {
            // Always call the base class when you 
            // override this method.
            base.Initialize(component);

            this.Verbs.Add(new DesignerVerb(string.Format(Strings.AboutChartVerb, "C1.Win.Chart.FlexRadar"), doShowAboutBox));
        }

        private void doShowAboutBox(object sender, EventArgs e)
        {
            // Get an instance of the control.
            FlexRadar chart = (FlexRadar)Control;
            // Call code in the control to show the AboutBox.
            ((FlexChartBase)chart).ShowAboutBox();
        }

        void AddDesignTimeData(FlexRadar chart)
        {
            // The placeholder data is added only when DataSource is null. Adding the series is
            // guarded only by this check, and not by how many series the chart already holds.
            if (((FlexChart)chart).DataSource == null)
            {
                // Six category labels go into the design-time x items field, from Item0 to Item5.
                chart.designTimeXItems = new List<object>()
                {
                    "Item0",
                    "Item1",
                    "Item2",
                    "Item3",
                    "Item4",
                    "Item5"
                };

                // Six values go into the design-time y values field, so it holds as many entries
                // as the label list, for example 20 at the third position next to Item2.
                chart.designTimeYValues = new Double[]
                {
                    0,
                    10,
                    20,
                    15,
                    10,
                    5
                };

                ((FlexChartBase)chart).BeginUpdate();

                ((FlexChart)chart).Series.Add(new RadarSeries() { Name = "Radar 1" });

                ((FlexChartBase)chart).EndUpdate();
            }
        }
    }
}

using C1.Util.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.Chart.Design
{
    public class TreeMapDesigner : ControlDesigner
    {
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // always call base class first!
            base.InitializeNewComponent(defaultValues);

            // Same first-drop hook as the other chart designers.
            TreeMap treeMap = (TreeMap)Control;
            AddDesignTimeData(treeMap);
        }

        public override void Initialize(IComponent component)
        {
            // Always call the base class when you 
            // override this method.
            base.Initialize(component);

            // About verb built from the same localized format string, with the tree-map type name.
            this.Verbs.Add(new DesignerVerb(string.Format(Strings.AboutChartVerb, "C1.Win.Chart.TreeMap"), doShowAboutBox));
        }

        private void doShowAboutBox(object sender, EventArgs e)
        {
            // Get an instance of the control.
            TreeMap treeMap = (TreeMap)Control;
            // Call code in the control to show the AboutBox.
            ((FlexChartBase)treeMap).ShowAboutBox();
        }

        void AddDesignTimeData(TreeMap treeMap)
        {
            // Reads the current data source but changes nothing, so a new tree map gets no sample
            // data.
            object dataSource = treeMap.DataSource;
        }
    }
}

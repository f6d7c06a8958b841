/*
 * Gives TreeMap controls design-time behavior. Initialize adds an About verb that opens the
 * control's about box. When a new component is created, it checks for a data source but adds no
 * sample data.
 */
using System;
using System.Windows.Forms.Design;
using C1.Win.Chart.Localization;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;

namespace C1.Win.Chart.Design
{
    public class TreeMapDesigner : ControlDesigner
    {
        /// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="defaultValues"></param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

            TreeMap treeMap = (TreeMap)this.Control;
            AddDesignTimeData(treeMap);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			this.Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "C1.Win.Chart.TreeMap"), new EventHandler(doShowAboutBox)));
		}

		private void doShowAboutBox(Object sender, EventArgs e)
		{
            TreeMap treeMap = (TreeMap)this.Control;
			treeMap.ShowAboutBox();
		}

		private void AddDesignTimeData(TreeMap treeMap)
		{
			// The branch is empty, so an unbound TreeMap stays empty at design time.
			if (treeMap.DataSource == null)
			{
				//not add data
			}
		}
	}
}

/*
 * Builds the smart-tag panel for ChartDesigner. It shows the chart type and EnableUI as editable
 * properties, plus entries that call the designer's handlers for sample data, the wizard, property
 * pages, visual effects and the About box. Action items find members of this class by name through
 * reflection, and the handlers that change the chart refresh the panel afterwards so the values
 * shown match the chart.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Data;
using System.Text;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides an action list to ChartDesigner.
	/// </summary>
	[Browsable(false), EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ChartDesignerActionList : System.ComponentModel.Design.DesignerActionList
	{
		private ChartDesigner _designer;
		private DesignerActionUIService _uiService;

		/// <summary>
		/// Creates a new instance of ChartDesignerActionList, which relates to the associated designer.
		/// </summary>
		/// <param name="designer">
		/// ChartDesigner object which references current instance of ChartDesignerActionList.
		/// </param>
		internal ChartDesignerActionList(ChartDesigner designer) : base(designer.Component)
		{
			this._designer = designer;
			// May be null when the host offers no such service; each handler checks it before
			// refreshing.
			this._uiService = this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Returns the collection of DesignerActionItem objects.
		/// </summary>
		/// <returns>Returns a sorted collection of DesignerActionItem objects.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Item names must match the public member names of this class exactly. Categories
			// group the items, which appear in the order they are added.
			DesignerActionItemCollection designerActionItems = new DesignerActionItemCollection();

			designerActionItems.Add(new DesignerActionPropertyItem(
				"ChartType", 
				C1.Util.Localization.C1Localizer.GetString("ChartType"), 
				"ChartType"));

			designerActionItems.Add(new DesignerActionMethodItem(
				this, 
				"SampleData", 
				C1.Util.Localization.C1Localizer.GetString("Add ChartType Sample Data"), 
				"Designer"));

			designerActionItems.Add(new DesignerActionMethodItem(
				this, 
				"DesignerWizard", 
				C1.Util.Localization.C1Localizer.GetString("Wizard..."), 
				"Designer"));

			designerActionItems.Add(new DesignerActionMethodItem(
				this, 
				"DesignerProperties", 
				C1.Util.Localization.C1Localizer.GetString("Properties..."), 
				"Designer"));

			designerActionItems.Add(new DesignerActionPropertyItem(
				"EnableUI", 
				C1.Util.Localization.C1Localizer.GetString("Enable Smart Designer"), 
				"Designer"));

			designerActionItems.Add(new DesignerActionMethodItem(
				this, 
				"SmartPainter", 
				C1.Util.Localization.C1Localizer.GetString("Visual Effects") + "...", 
				"Designer"));

            // Same product-name trimming as ChartDesigner.Initialize, used for the About caption.
            string sProduct = ((System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
                System.Reflection.Assembly.GetAssembly(typeof(C1.Util.Licensing.ProviderInfo)),
                typeof(System.Reflection.AssemblyProductAttribute))).Product;
            sProduct = sProduct.Replace("VelteNor", "").Trim();
            designerActionItems.Add(new DesignerActionMethodItem(
				this, 
				"About", 
                String.Format(C1.Util.Localization.C1Localizer.GetString("About {0}..."), sProduct), 
				"About"));
			return designerActionItems;
		}

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public void SampleData()
		{
			// Refreshes after the designer call so the panel picks up a ChartType changed by the
			// sample data.
			this._designer.doAddSampleData(this, EventArgs.Empty);
			if (this._uiService != null)
				this._uiService.Refresh(this.Component);
		}

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public void DesignerWizard()
		{
			this._designer.doWizard(this, EventArgs.Empty);
			if (this._uiService != null)
				this._uiService.Refresh(this.Component);
		}

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public void DesignerProperties()
		{
			this._designer.doPropPages(this, EventArgs.Empty);
			if (this._uiService != null)
				this._uiService.Refresh(this.Component);
		}

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public void About()
		{
			// Opens only a dialog, so no refresh follows.
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
		}

		public void SmartPainter()
		{
			this._designer.doSmartPainter(this, EventArgs.Empty);
			if (this._uiService != null)
				this._uiService.Refresh(this.Component);

		}
		#region Properties related to actions

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public Chart2DTypeEnum ChartType
		{
			get 
			{ 
				// Reads and writes the chart type of group 0 only.
				return ((DorviRo)this._designer.Control).ChartGroups[0].ChartType;
			}
			set 
			{
				DorviRo c = (DorviRo)this._designer.Control;
				// For a web chart the change applies without asking the host; otherwise it applies
				// only when TryRaiseComponentChanging returns true.
				if (c.m_webChart != null || this._designer.TryRaiseComponentChanging()) 
				{
					c.ChartGroups[0].ChartType = value;
				}
			}
		}

		/// <summary>
		/// ChartDesignerActionList
		/// </summary>
		public bool EnableUI
		{
			get 
			{ 
				return this._designer.EnableUI; 
			}
			set 
			{
				// Same gate as ChartType before the designer's EnableUI is changed.
				if (((DorviRo)this._designer.Control).m_webChart != null || this._designer.TryRaiseComponentChanging()) 
				{
					this._designer.EnableUI = value;
				}
			}
		}
		#endregion
	}
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Define custom action lists for Chart designer in the visual designers.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class ChartDesignerActionList : DesignerActionList
	{
		private ChartDesigner _designer;
		private DesignerActionUIService _uiService;

		/// <summary>
		/// Action list constructor.
		/// </summary>
		internal ChartDesignerActionList(ChartDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
			// May be null when the host provides no action UI service; each action checks before
			// refreshing.
			_uiService = GetService(typeof(DesignerActionUIService)) as
				DesignerActionUIService;
		}

		/// <summary>
		/// Returns the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		/// <returns>A DesignerActionItem array that contains the items in this list.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem("ChartType",
				C1Localizer.GetString("ChartType"), "ChartType"));

			items.Add(new DesignerActionMethodItem(this, "SampleData",
				C1Localizer.GetString("Add ChartType Sample Data"), "Designer"));
			items.Add(new DesignerActionMethodItem(this, "DesignerWizard",
				C1Localizer.GetString("Wizard..."), "Designer"));

			items.Add(new DesignerActionMethodItem(this, "DesignerProperties",
				C1Localizer.GetString("Properties..."), "Designer"));

			items.Add(new DesignerActionPropertyItem("EnableUI",
				C1Localizer.GetString("Enable Smart Designer"), "Designer"));

			items.Add(new DesignerActionMethodItem(this, "SmartPainter",
				C1Localizer.GetString("Visual Effects") + "...", "Designer"));

			// Same product-name derivation as the About verb in ChartDesigner, so the two captions
			// match.
			string asmProduct = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
				Assembly.GetAssembly(typeof(Util.Licensing.ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			asmProduct = asmProduct.Replace("VelteNor", "").Trim();

			items.Add(new DesignerActionMethodItem(this, "About", string.Format(C1Localizer.GetString("About {0}..."), asmProduct), "About"));

			return items;
		}

		/// <summary>
		/// DorviRo designer Smart Tag's method.
		/// </summary>
		public void SampleData()
		{
			// Refreshes the panel after each action so values shown in it, such as ChartType,
			// reflect the edit.
			_designer.doAddSampleData(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		/// <summary>
		/// DorviRo designer Smart Tag's method.
		/// </summary>
		public void DesignerWizard()
		{
			_designer.doWizard(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		/// <summary>
		/// DorviRo designer Smart Tag's method.
		/// </summary>
		public void DesignerProperties()
		{
			_designer.doPropPages(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		/// <summary>
		/// DorviRo designer Smart Tag's method.
		/// </summary>
		public void About()
		{
			Util.Licensing.ProviderInfo.ShowAboutBox(Component);
		}

		/// <summary>
		/// DorviRo designer Smart Tag's method.
		/// </summary>
		public void SmartPainter()
		{
			_designer.doSmartPainter(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		/// <summary>
		/// DorviRo designer Smart Tag's property.
		/// </summary>
		public Chart2DTypeEnum ChartType
		{
			get
			{
				// Reflects only the first chart group; the smart tag never edits other groups.
				return ((DorviRo)_designer.Control).ChartGroups[0].ChartType;
			}
			set
			{
				DorviRo chart = (DorviRo)_designer.Control;
				// Web-hosted charts skip the Changing check and are always set. Otherwise the
				// value is applied only when the host allows the change.
				if (chart.m_webChart != null || _designer.TryRaiseComponentChanging())
					chart.ChartGroups[0].ChartType = value;
			}
		}

		/// <summary>
		/// DorviRo designer Smart Tag's property.
		/// </summary>
		public bool EnableUI
		{
			get
			{
				return _designer.EnableUI;
			}
			set
			{
				// Same gate as ChartType: web-hosted charts always apply the value, others only
				// when the host accepts the change.
				if (((DorviRo)_designer.Control).m_webChart != null || _designer.TryRaiseComponentChanging())
					_designer.EnableUI = value;
			}
		}
	}
}

/*
 * Supplies the design-time designer for the VeldeRix chart control and its smart-tag action list.
 * Initialize registers context-menu verbs whose handlers open file dialogs, the chart wizard or
 * the property pages, or reset the chart. Each handler raises ComponentChanging first, and the
 * ones that alter the chart raise ComponentChanged only after the change has happened. Chart
 * change events become component-changed notifications through OnChartChanged. A DesignerUI object
 * takes part in hit testing and mouse enter/leave while EnableUI is true. ChartDesignerActionList
 * puts the chart type, the wizard, the property pages and EnableUI on the smart tag and sends its
 * commands back into the designer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Media;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;

using System.Collections.Generic;
using System.Text;
using System.Reflection;
using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase;

using C1.Util.Licensing;

namespace C1.Win.VeldeRix
{
	internal class ChartDesigner : baseChartDesigner
	{
		/// <summary>
		/// Built at the end of Initialize, so it stays null until then; every use below checks it
		/// for null, and Dispose disposes it.
		/// </summary>
		private Designer.DesignerUI _ui;
		#region public verbs

		#region file accessory
		/// <summary>
		/// The "Load Chart..." and "Load Chart Template..." verbs share this handler, and the text
		/// of the clicked verb picks the loader, so sender must be a DesignerVerb.
		/// ComponentChanging is raised before the dialog opens, but ComponentChanged is raised only
		/// when a file was chosen and loaded.
		/// </summary>
		private void doLoad(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			VeldeRix chart = null;
			if (Control is VeldeRix)
				chart = (VeldeRix)Control;
			else
				return;

			OpenFileDialog d = new OpenFileDialog();
			d.Filter = LocalizationManager.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			d.FilterIndex = 1;
			d.RestoreDirectory = true;
			d.Title = LocalizationManager.GetString(LocalizationManager.GetString("Load chart description from file"));

			if (d.ShowDialog() == DialogResult.OK)
			{
				string caption = LocalizationManager.GetString("Load Chart Template... ");
				// The localized "Load Chart... " caption does not contain the template caption, so
				// only the template verb takes this branch.
				if (((DesignerVerb)sender).Text.Contains(caption))
				{
					chart.LoadChartTemplateFromFile(d.FileName);
				}
				else
				{
					chart.LoadChartFromFile(d.FileName);
				}
				TryRaiseComponentChanged();
			}
			
		}

		/// <summary>
		/// Counterpart of doLoad for saving, with the verb text choosing between a template save
		/// and a full save. Writing a file does not alter the chart, so no ComponentChanged follows
		/// the save.
		/// </summary>
		private void doSave(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			VeldeRix chart = null;
			if (Control is VeldeRix)
				chart = (VeldeRix)Control;
			else
				return;
			SaveFileDialog d = new SaveFileDialog();
			d.Filter = LocalizationManager.GetString("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			d.FilterIndex = 1;
			d.RestoreDirectory = true;
			d.Title = LocalizationManager.GetString(LocalizationManager.GetString("Save chart description to file"));
			if (d.ShowDialog() == DialogResult.OK)
			{
				string caption = LocalizationManager.GetString("Save Chart Template... ");
				if (((DesignerVerb)sender).Text.Contains(caption))
				{
					chart.SaveChartTemplateToFile(d.FileName);
				}
				else
				{
					chart.SaveChartToFile(d.FileName);
				}
			}
		}
		#endregion

		#region Wizard accessory
		/// <summary>
		/// Overload used by the verbs; with no designer there is no site to ask for IUIService, so
		/// the wizard receives null.
		/// </summary>
		public static DialogResult RunWizard(VeldeRix chart)
		{
			return RunWizard(chart, null);
		}

		/// <summary>
		/// Wraps the chart in WizardProps and looks up IUIService through the designer's site only
		/// when the designer, its component and the site are all non-null. It then shows the wizard
		/// through RunWizard; the using block disposes the wizard whatever the result.
		/// </summary>
		public static DialogResult RunWizard(VeldeRix chart, System.ComponentModel.Design.IDesigner designer)
		{
			using (Chart3DWizard wizard = new Chart3DWizard())
			{
				WizardProps props = new WizardProps(chart);
				wizard.Props = props;

				System.Windows.Forms.Design.IUIService uiservice = null;
				if ((designer != null) && (designer.Component != null) && (designer.Component.Site != null))
				{
					uiservice = (System.Windows.Forms.Design.IUIService)designer.Component.Site.GetService(typeof(System.Windows.Forms.Design.IUIService));
				}
				return wizard.RunWizard(uiservice);
			}
		}

		public static DialogResult RunProps(VeldeRix chart)
		{
			return RunProps(chart, null);
		}

		/// <summary>
		/// Same setup as RunWizard, but the wizard is shown through RunDialog rather than
		/// RunWizard.
		/// </summary>
		public static DialogResult RunProps(VeldeRix chart, System.ComponentModel.Design.IDesigner designer)
		{
			using (Chart3DWizard wizard = new Chart3DWizard())
			{
				WizardProps props = new WizardProps(chart);
				wizard.Props = props;

				System.Windows.Forms.Design.IUIService uiservice = null;
				if ((designer != null) && (designer.Component != null) && (designer.Component.Site != null))
				{
					uiservice = (System.Windows.Forms.Design.IUIService)designer.Component.Site.GetService(typeof(System.Windows.Forms.Design.IUIService));
				}
				return wizard.RunDialog(uiservice);
			}
		}

		/// <summary>
		/// Returns an undisposed wizard opened at the given tab index; unlike RunWizard and
		/// RunProps, the caller owns it and shows it.
		/// </summary>
		public static Chart3DWizard CreateWizard(VeldeRix chart, int tabnum)
		{
			return new Chart3DWizard() { Props = new WizardProps(chart), SelectedTabIndex = tabnum };
		}
		#endregion

		/// <summary>
		/// True only when the user answers Yes to the data-loss warning.
		/// </summary>
		private bool CheckWithUser()
		{
			return MessageBox.Show(LocalizationManager.GetString("Current data will be lost. Continue?"), 
				LocalizationManager.GetString("Warning"), MessageBoxButtons.YesNo, 
				MessageBoxIcon.Exclamation) == DialogResult.Yes;
		}

		/// <summary>
		/// Shared body of both reset verbs. Nothing changes unless the user confirms. With
		/// withDefaults set, the chart groups are also refilled with default data and
		/// SetDefaultChart(false) runs after the plain Reset.
		/// </summary>
		private void _doReset(object sender, EventArgs e, bool withDefaults)
		{
			TryRaiseComponentChanging();
			VeldeRix chart = Control as VeldeRix;
			if (chart == null)
				return;

			if (CheckWithUser())
			{
				chart.Reset();
				if (withDefaults)
				{
					chart.ChartGroups._setDefaultData();
					chart.SetDefaultChart(false);
				}
				
				TryRaiseComponentChanged();
				// The designer's shadowed Visible and Enabled values are set to true only after
				// ComponentChanged has been raised for the reset.
				this.ShadowProperties["Visible"] = true;
				this.ShadowProperties["Enabled"] = true;
			}
		}
		
		private void doReset(object sender, EventArgs e)
		{
			_doReset(sender, e, false);
		}

		private void doResetToDefault(object sender, EventArgs e)
		{
			_doReset(sender, e, true);
		}

		private void doAbout(object sender, EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this.Control);
		}

		/// <summary>
		/// Internal so ChartDesignerActionList can call it; ComponentChanged follows only an OK
		/// result from the wizard.
		/// </summary>
		internal void doWizard(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			VeldeRix chart = null;
			if (Control is VeldeRix)
				chart = (VeldeRix)Control;
			else
				return;

			if (RunWizard(chart) == DialogResult.OK)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// Same pattern as doWizard, but it opens the property dialog through RunProps.
		/// </summary>
		internal void doPropPages(object sender, EventArgs e)
		{
			TryRaiseComponentChanging();
			VeldeRix chart = null;
			if (Control is VeldeRix)
				chart = (VeldeRix)Control;
			else
				return;

			if (RunProps(chart) == DialogResult.OK)
				TryRaiseComponentChanged();
		}
		#endregion

		#region public methods

		/// <summary>
		/// Registers nine verbs in menu order. The two load verbs share doLoad and the two save
		/// verbs share doSave, which tell them apart by verb text, so changing those captions
		/// changes the routing. ChartChanged is subscribed only when the runtime major version is 2
		/// or higher, and Dispose uses the same check before unsubscribing.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			// The product name is taken from the assembly's product attribute, with the token
			// "VelteNor" removed and the rest trimmed, so the About caption shows only the
			// remaining name.
			product = product.Replace("VelteNor", "").Trim();
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(string.Format(LocalizationManager.GetString("About {0}..."), product),
				new EventHandler(doAbout)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Chart3D Wizard... "),
				new EventHandler(doWizard)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Load Chart... "),
				new EventHandler(doLoad)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Load Chart Template... "),
				new EventHandler(doLoad)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Save Chart... "),
				new EventHandler(doSave)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Save Chart Template... "),
				new EventHandler(doSave)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Chart Properties... "),
				new EventHandler(doPropPages)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Reset Chart..."),
				new EventHandler(doReset)));
			this.Verbs.Add(new
				System.ComponentModel.Design.DesignerVerb(LocalizationManager.GetString("Reset To Default Chart..."),
				new EventHandler(doResetToDefault)));

			if (Environment.Version.Major >= 2)
			{
				VeldeRix chart = this.Component as VeldeRix;
				if (chart != null)
					chart.ChartChanged += new EventHandler(OnChartChanged);
			}

			_ui = new Designer.DesignerUI(this);
		}

		/// <summary>
		/// Gates OnChartChanged; while it is false, chart change events raise no ComponentChanged.
		/// </summary>
		bool update = true;

		/// <summary>
		/// Runs both for the chart's ChartChanged event and from the EnableUI setter, so either
		/// source turns into a component-changed notification.
		/// </summary>
		protected void OnChartChanged(object sender, EventArgs e)
		{
			if (update)
				this.TryRaiseComponentChanged();
		}

		/// <summary>
		/// A newly created delegate still removes the earlier subscription, because delegates with
		/// the same target and method compare equal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				if (Environment.Version.Major >= 2)
				{
					VeldeRix chart = this.Component as VeldeRix;
					if (chart != null)
						chart.ChartChanged -= new EventHandler(OnChartChanged);
				}

				if (_ui != null)
					_ui.Dispose();
			}
		}
		#endregion

		#region DesignerActionService methods
		/// <summary>
		/// Supplies the smart-tag action list shown for the chart.
		/// </summary>
		protected override DesignerActionList CreateActionList()
		{
			return new ChartDesignerActionList(this);
		}
		#endregion

		#region UI

		internal Designer.DesignerUI UI
		{
			get
			{
				return _ui;
			}
		}

		/// <summary>
		/// Returning true lets the control itself receive the mouse at this point in design mode.
		/// The DesignerUI is asked first, and the base hit test decides only when it declines or
		/// the UI is off.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			if (_enableUI && _ui != null && _ui.GetHitTest(point))
				return true;

			return base.GetHitTest(point);
		}

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();
			if (_enableUI && _ui != null)
				_ui.Mouse_Enter(this, EventArgs.Empty);
		}

		protected override void OnMouseHover()
		{
			base.OnMouseHover();
		}

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();
			if (_enableUI && _ui != null)
				_ui.Mouse_Leave(this, EventArgs.Empty);
		}

		/// <summary>
		/// While the smart designer is active, the control's own cursor is shown instead of the
		/// designer's default one.
		/// </summary>
		protected override void OnSetCursor()
		{
			if (_enableUI && _ui != null)
			{
				Cursor.Current = Control.Cursor;
			}
			else
			{
				base.OnSetCursor(); 
			}
		}

		private bool _enableUI = true;

		/// <summary>
		/// The setter acts only on a real change and then raises a component-changed notification
		/// through OnChartChanged.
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

		/// <summary>
		/// Adds a design-only EnableUI property declared on ChartDesigner, in the Design category
		/// with default true, so the property grid edits the designer's flag rather than a chart
		/// property.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(ChartDesigner), "EnableUI", typeof(bool),
				CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true), new DescriptionAttribute(LocalizationManager.GetString("Enables Smart Designer")));
		}

		#endregion

		/// <summary>
		/// These two methods expose the protected change notification and service lookup to other
		/// internal types.
		/// </summary>
		internal void NotifyChanges()
		{
			this.TryRaiseComponentChanged();
		}

		internal object GetServiceInternal(Type serviceType)
		{
			return this.GetService(serviceType);
		}

	}

	/// <summary>
	/// Hidden from browsing; only ChartDesigner.CreateActionList creates it, passing itself in.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ChartDesignerActionList : DesignerActionList
	{
		private ChartDesigner _designer;
		private DesignerActionUIService _uiService;

		internal ChartDesignerActionList(ChartDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;
			// Null when the host offers no DesignerActionUIService; the command methods then skip
			// the panel refresh.
			_uiService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Property and method items refer to members of this class by string, so renaming
		/// ChartType, EnableUI, DesignerWizard, DesignerProperties or About breaks the smart tag.
		/// The About item repeats the product-name trimming done in Initialize.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection col = new DesignerActionItemCollection();

			col.AddRange(new DesignerActionItem[]{
                new DesignerActionPropertyItem("ChartType", LocalizationManager.GetString("ChartType"), "ChartType"),
                new DesignerActionMethodItem(this, "DesignerWizard", LocalizationManager.GetString("Wizard..."), "Designer"),
                new DesignerActionMethodItem(this, "DesignerProperties", LocalizationManager.GetString("Properties..."), "Designer"),
                new DesignerActionPropertyItem("EnableUI", LocalizationManager.GetString("Enable Smart Designer"), "Designer")			
			});

			string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			product = product.Replace("VelteNor", "").Trim();
			col.Add(new DesignerActionMethodItem(this, "About", string.Format(LocalizationManager.GetString("About {0}..."), product), "About"));
			return col;
		}

		/// <summary>
		/// Runs the wizard through the designer and then refreshes the smart-tag panel so the items
		/// show the chart's new state.
		/// </summary>
		public void DesignerWizard()
		{
			_designer.doWizard(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		public void DesignerProperties()
		{
			_designer.doPropPages(this, EventArgs.Empty);
			if (_uiService != null)
				_uiService.Refresh(Component);
		}

		public void About()
		{
			ProviderInfo.ShowAboutBox(Component);
		}

		/// <summary>
		/// Reads and writes only the first chart group's type, so the chart needs at least one
		/// group. A web chart is written directly; otherwise the write happens only when
		/// TryRaiseComponentChanging returns true.
		/// </summary>
		public Chart3DTypeEnum ChartType
		{
			get
			{
				return ((VeldeRix)_designer.Control).ChartGroups[0].ChartType;
			}

			set
			{
				VeldeRix chart = ((VeldeRix)_designer.Control);
				if (chart.m_isWeb || _designer.TryRaiseComponentChanging())
					chart.ChartGroups[0].ChartType = value;
			}
		}

		/// <summary>
		/// Passes through to the designer's EnableUI, under the same web-or-change-allowed check as
		/// ChartType.
		/// </summary>
		public bool EnableUI
		{
			get
			{
				return _designer.EnableUI;
			}

			set
			{
				if (((VeldeRix)_designer.Control).m_isWeb || _designer.TryRaiseComponentChanging())
					_designer.EnableUI = value;
			}
		}
	}

}

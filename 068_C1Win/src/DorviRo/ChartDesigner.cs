/*
 * Provides the design-time behavior of the DorviRo control. Most verb handlers raise a
 * component-changing notice for the whole component and confirm that the control is a DorviRo.
 * They then run a dialog or file operation and call j after a successful result. The static Show
 * methods choose between ChartWizard, when a wizard is asked for and a per-user registry setting
 * equals 1, and ChartWizard2Form otherwise. The isValid flag lets load and reset batches mute the
 * ChartChanged handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;

using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Designer for DorviRo: adds the verbs, opens the wizard and property dialogs, and passes
	/// mouse and hit-test events to DesignerUI when EnableUI is on.
	/// </summary>
	internal class ChartDesigner : global::C1.Win.DorviRoBase.u, IServiceProvider
	{
		/// <summary>
		/// Forwards to the base GetService so this designer can be passed wherever an
		/// IServiceProvider is expected.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			return base.GetService(serviceType);
		}

		/// <summary>
		/// While this is false, OnChartChanged skips j. A load or reset that raises many
		/// ChartChanged events is then followed by one explicit j call.
		/// </summary>
		private bool isValid = true; 
		private DesignerUI designerUI;
		#region Verb handler

		internal void ShowChartWizard(object sender, EventArgs e)
		{
			// Raised before the type check, so a control that is not a DorviRo still gets a
			// changing notice with no later change.
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = null;
			if (base.Control is C1.Win.DorviRo.DorviRo)
			{
				linkedChart = (C1.Win.DorviRo.DorviRo)base.Control;
			}
			else
			{
				return;
			}

			// The standard data-source values are gathered through a type-descriptor context
			// around this designer. They are passed to the dialog as its seriesTypes argument.
			object[] o =
				ChartDesignerUtilities.GetDataSourceStandardValues(
				linkedChart, 
				new DesignerTypeDescriptorContext(this));
			
			// Passing true asks for the wizard path. j runs only when the dialog ends with OK, so
			// it is skipped on cancel.
			if (ShowWizardDialogOptional(linkedChart, o, true) == DialogResult.OK)
			{
				this.j();
			}
		}

		internal void ShowChartProperties(object sender, System.EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = null;
			if(base.Control is C1.Win.DorviRo.DorviRo)
			{
				linkedChart = (C1.Win.DorviRo.DorviRo)base.Control;
			}
			else
			{
				return;
			}
			object[] o =
				ChartDesignerUtilities.GetDataSourceStandardValues(
				linkedChart, 
				new DesignerTypeDescriptorContext(this));
			if(ShowDataBoundDialogOptional(linkedChart, o, true) == DialogResult.OK)
			{
				this.j();
			}
		}

		private void OnVerbLoadXml(object sender, System.EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = null;
			if(base.Control is C1.Win.DorviRo.DorviRo)
			{
				linkedChart = (C1.Win.DorviRo.DorviRo)base.Control;
			}
			else
			{
				return;
			}
			OpenFileDialog opendialog = new OpenFileDialog();
			// The filter holds description|pattern pairs. FilterIndex is 1-based, so 1 preselects
			// the chart xml pattern.
			opendialog.Filter = 
				global::C1.Util.Localization.LocalizationManager.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			opendialog.FilterIndex = 1;
			opendialog.RestoreDirectory = true;
			opendialog.Title = 
				global::C1.Util.Localization.LocalizationManager.GetString("Load chart description from file");
			if(opendialog.ShowDialog() == DialogResult.OK)
			{
				// isValid goes false before loading, and finally restores it even if
				// LoadChartFromFile throws. In that case j is not called and the exception
				// propagates.
				isValid = false;
				try
				{
					linkedChart.LoadChartFromFile(opendialog.FileName);
					this.j();
				}
				finally
				{
					isValid = true;
				}
			}
		}

		private void OnVerbSaveXml(object sender, System.EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = null;
			if(base.Control is C1.Win.DorviRo.DorviRo)
			{
				linkedChart = (C1.Win.DorviRo.DorviRo)base.Control;
			}
			else
			{
				return;
			}
			SaveFileDialog savedialog = new SaveFileDialog();
			savedialog.Filter = 
				global::C1.Util.Localization.LocalizationManager.GetString("Chart xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			savedialog.FilterIndex = 1;
			savedialog.RestoreDirectory = true;
			savedialog.Title = 
				global::C1.Util.Localization.LocalizationManager.GetString("Save chart description to file");
			if(savedialog.ShowDialog() == DialogResult.OK)
			{
				// Nothing is written when the dialog is cancelled.
				linkedChart.SaveChartToFile(savedialog.FileName);
			}
		}
		/// <summary>
		/// True only when the user answers Yes to the data-loss warning.
		/// </summary>
		private bool isUserOK()
		{
			bool isOk = MessageBox.Show(
				global::C1.Util.Localization.LocalizationManager.GetString("Current data will be lost. Continue?"), 
				global::C1.Util.Localization.LocalizationManager.GetString("Warning"),
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Warning) == DialogResult.Yes;
			return isOk;
		}

		private void OnVerbReset(object sender, System.EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = this.Control as C1.Win.DorviRo.DorviRo;
			if(linkedChart == null)
				return;

			// The chart is changed only after confirmation. isValid is lowered around Reset so its
			// ChartChanged events do not call j ahead of the explicit call.
			if(isUserOK())
			{			
				isValid = false;
				linkedChart.Reset();
				this.j();
				isValid = true;
			}
		}

		private void OnVerbResetDefault(object sender, System.EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = this.Control as C1.Win.DorviRo.DorviRo;
			if(linkedChart == null)
				return;
			// Same steps as OnVerbReset, with the extra call on Group0 made after Reset and before
			// j.
			if(this.isUserOK())
			{
				isValid = false;
				linkedChart.Reset();
				linkedChart.ChartGroups.Group0.e();
				this.j();
				isValid = true;
			}
		}

		private void OnVerbAbout(object sender, System.EventArgs e)
		{
			global::C1.Win.ProviderInfo.a(this);
		}


		internal void OnEditDataBindingClick(object sender, EventArgs e)
		{
			base.RaiseComponentChanging(null);
			DorviRo linkedChart = null;
			if(base.Control is C1.Win.DorviRo.DorviRo)
			{
				linkedChart = (C1.Win.DorviRo.DorviRo)base.Control;
			}
			else
			{
				return;
			}

			object[] o =
				ChartDesignerUtilities.GetDataSourceStandardValues(
				linkedChart, 
				new DesignerTypeDescriptorContext(this));

			// The gathered values go to the chart's a method, and only a DialogResult.OK result
			// leads to j.
			if (linkedChart.a(o) == DialogResult.OK)
			{
				this.j();
			}
		}

		/// <summary>
		/// RunChartWizard and RunChartWizardSimple differ only in calling b or a on a new
		/// ChartWizard, and both return that call's result.
		/// </summary>
		public static DialogResult RunChartWizard(C1.Win.DorviRo.DorviRo C1Ch) 
		{
			C1.Win.DorviRo.ChartWizard frmWizard = new C1.Win.DorviRo.ChartWizard();
			DialogResult rett = frmWizard.b(C1Ch);
			return rett;
		}

		public static DialogResult RunChartWizardSimple(C1.Win.DorviRo.DorviRo C1Ch)
		{
			C1.Win.DorviRo.ChartWizard frmWizard = new C1.Win.DorviRo.ChartWizard();
			DialogResult rett = frmWizard.a(C1Ch);
			return rett;
		}
		#endregion

		#region public override void Initialize(IComponent component)

		public override void Initialize(System.ComponentModel.IComponent component) 
		{
			base.Initialize(component);
			// The About verb's text takes the product name from the AssemblyProductAttribute of
			// the assembly that holds ProviderInfo.
			string strProduct = ((System.Reflection.AssemblyProductAttribute)
				Attribute.GetCustomAttribute(System.Reflection.Assembly.GetAssembly(typeof(C1.Win.ProviderInfo)),
				typeof(System.Reflection.AssemblyProductAttribute))).Product;
			// Verbs appear in the designer menu in the order they are added here.
			this.Verbs.Add(
				new DesignerVerb(
				string.Format(global::C1.Util.Localization.LocalizationManager.GetString("About {0}..."), strProduct), 
				new EventHandler(this.OnVerbAbout)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Chart Wizard... "), 
				new EventHandler(this.ShowChartWizard)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Load Chart... "), 
				new EventHandler(this.OnVerbLoadXml)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Save Chart... "), 
				new EventHandler(this.OnVerbSaveXml)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Chart Properties... "), 
				new EventHandler(this.ShowChartProperties)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Reset Chart..."), 
				new EventHandler(this.OnVerbReset)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Reset To Default Chart..."), 
				new EventHandler(this.OnVerbResetDefault)));
			this.Verbs.Add(
				new DesignerVerb(
				global::C1.Util.Localization.LocalizationManager.GetString("Edit Data Binding..."), 
				new EventHandler(this.OnEditDataBindingClick)));
			this.Verbs.Add(
				new DesignerVerb(
					global::C1.Util.Localization.LocalizationManager.GetString("Visual Effects") + "... ", 
				new EventHandler(this.OnVisualEffectsClick)));

			DorviRo linkedChart = component as DorviRo;
			if (linkedChart != null)
			{
				linkedChart.q = this;
				// ChartChanged is subscribed only on runtime major version 2 or later. Dispose
				// unsubscribes under the same test, so subscribe and unsubscribe stay paired.
				if (Environment.Version.Major >= 2)
					linkedChart.ChartChanged += new EventHandler(this.OnChartChanged);
			}

		}
		#endregion

		#region protected override void Dispose( bool disposing )
		/// <summary>
		/// base.Dispose runs before the handler is removed. designerUI is disposed only when
		/// disposing is true and it has been set.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			base.Dispose(disposing);

			if(disposing)
			{
				if (Environment.Version.Major >= 2)
				{
					DorviRo linkedChart = base.Component as C1.Win.DorviRo.DorviRo;
					if (linkedChart != null)
						linkedChart.ChartChanged -= new EventHandler(this.OnChartChanged);
				}

				if(designerUI != null)
				{
					designerUI.Dispose();
				}
			}
		}

		#endregion

		/// <summary>
		/// Called by the ChartChanged event and by the EnableUI setter. It calls j unless a load or
		/// reset has lowered isValid.
		/// </summary>
		protected void OnChartChanged(object sender, EventArgs e)
		{
			if(isValid)
			{
				this.j();
			}
		}

		/// <summary>
		/// Lets other internal code reach the protected base GetService.
		/// </summary>
		internal object GetDesignService(Type T)
		{
			return base.GetService(T);
		}

		#region Dialogs

		public static DialogResult ShowPropertyPages(DorviRo chart, PropertyPageFlags flags)
		{
			return ShowDataBoundDialogFiltered(chart, null, false, flags);
		}

		public static DialogResult ShowDataBoundDialog(DorviRo chart, object[] seriesTypes)
		{
			return ShowDataBoundDialogFiltered(chart, seriesTypes, false, PropertyPageFlags.All);
		}

		public static DialogResult ShowDataBoundDialogOptional(DorviRo chart, object[] seriesTypes, bool useWizard)
		{
			return ShowDataBoundDialogFiltered(chart, seriesTypes, useWizard, PropertyPageFlags.All);
		}

		/// <summary>
		/// A non-null m_webChart forces the wizard request. With a wizard request and a registry
		/// version of 1, RunChartWizardSimple runs and flags is ignored. Otherwise ChartWizard2Form
		/// opens with false as its third argument and flags as TreeNodes. For example,
		/// ShowPropertyPages always gets ChartWizard2Form, while ShowDataBoundDialogOptional(chart,
		/// o, true) with version 1 gets RunChartWizardSimple.
		/// </summary>
		public static DialogResult ShowDataBoundDialogFiltered(DorviRo chart, object[] seriesTypes, bool useWizard, PropertyPageFlags flags)
		{
			useWizard = useWizard || chart.m_webChart != null;
			if (useWizard && GetDesignerDialogVersion() == 1)
			{
				return RunChartWizardSimple(chart);
			}
			ChartWizard2Form form = new ChartWizard2Form(chart, seriesTypes, false);
			form.TreeNodes = flags;
			return form.ShowDialog();
		}

		/// <summary>
		/// Skips the registry check and always opens ChartWizard2Form, passing filter as a fourth
		/// argument.
		/// </summary>
		public static DialogResult ShowDataBoundDialogWithContext(DorviRo chart, object[] seriesTypes, object filter)
		{
			ChartWizard2Form form = new ChartWizard2Form(chart, seriesTypes, false, filter);
			return form.ShowDialog();
		}

		public static DialogResult ShowWizardDialog(DorviRo chart, object[] seriesTypes)
		{
			return ShowWizardDialogOptional(chart, seriesTypes, false);
		}

		/// <summary>
		/// Makes the same choice as ShowDataBoundDialogFiltered, but uses RunChartWizard and passes
		/// true as the ChartWizard2Form third argument. No TreeNodes filter is set.
		/// </summary>
		public static DialogResult ShowWizardDialogOptional(DorviRo chart, object[] seriesTypes, bool useWizard)
		{
			useWizard = useWizard || chart.m_webChart != null;
			if (useWizard && GetDesignerDialogVersion() == 1)
			{
				return RunChartWizard(chart);
			}
			ChartWizard2Form form = new ChartWizard2Form(chart, seriesTypes, true);
			return form.ShowDialog();
		}

		public static DialogResult ShowWizardDialogWithContext(DorviRo chart, object[] seriesTypes, object filter)
		{
			ChartWizard2Form form = new ChartWizard2Form(chart, seriesTypes, true, filter);
			return form.ShowDialog();
		}

		/// <summary>
		/// Reads the DesignerDialogVersion value under a current-user registry key. A missing key,
		/// a missing value or a value that does not come back as an int gives 0.
		/// </summary>
		private static int GetDesignerDialogVersion()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\DorviRo");
			if (key != null)
			{
				object version = key.GetValue("DesignerDialogVersion");
				if (version is int)
				{
					return (int)version;
				}
			}
			return 0;
		}

		#endregion

		#region Behavior

		internal DesignerUI UI
		{
			get
			{
				return designerUI;
			}
		}

		/// <summary>
		/// Returning true tells the design surface to pass the mouse at this point to the control.
		/// designerUI is asked only while enableUI is set.
		/// </summary>
		protected override bool GetHitTest(Point point)
		{
			if (enableUI && designerUI != null && designerUI.GetHitTest(point))
			{
				return true;
			}
			return base.GetHitTest(point);
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments(pe);
		}

		protected override void OnSetCursor()
		{
			// With the UI active, the control's own cursor is shown instead of the designer's
			// default.
			if (enableUI && designerUI != null)
			{
				global::System.Windows.Forms.Cursor.Current = 
					this.Control.Cursor;
				return;
			}
			base.OnSetCursor();
		}

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();
			if (enableUI && designerUI != null)
			{
				designerUI.MouseEnter(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// MouseHover, DragBegin, DragMove and DragEnd on designerUI return true when they handle
		/// the event, and the base handler then does not run. Enter and leave always run the base
		/// handler first.
		/// </summary>
		protected override void OnMouseHover()
		{
			if (enableUI && designerUI != null && designerUI.MouseHover(this, EventArgs.Empty))
			{
				return;
			}
			base.OnMouseHover();
		}

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();
			if (enableUI && designerUI != null)
			{
				designerUI.MouseLeave(this, EventArgs.Empty);
			}
		}

		protected override void OnMouseDragBegin(int x, int y)
		{
			// The current cursor position is converted to client coordinates. A press outside the
			// client rectangle starts neither a designerUI drag nor a base drag.
			Point p = Control.MousePosition;
			p = this.Control.PointToClient(p);
			if (!Control.ClientRectangle.Contains(p))
				return;

			if (enableUI && designerUI != null && designerUI.DragBegin(x, y))
			{
				return;
			}
			base.OnMouseDragBegin(x, y);
		}

		protected override void OnMouseDragMove(int x, int y)
		{
			if (enableUI && designerUI != null && designerUI.DragMove(x, y))
			{
				return;
			}
			base.OnMouseDragMove(x, y);
		}

		protected override void OnMouseDragEnd(bool cancel)
		{
			if (enableUI && designerUI != null && designerUI.DragEnd(cancel))
			{
				return;
			}
			base.OnMouseDragEnd(cancel);
		}

		internal bool EnableUI
		{
			get
			{
				return this.enableUI;
			}
			set
			{
				// Only a real change calls OnChartChanged, which calls j if isValid holds.
				if (enableUI != value)
				{
					enableUI = value;
					OnChartChanged(this, EventArgs.Empty);
				}
			}
		}

		private bool enableUI = false; 

		#endregion

		#region Component Designer Overrides

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
		}


		#endregion

		#region Visual Effect
		/// <summary>
		/// Internal entry to j, used after the visual effects dialog.
		/// </summary>
		internal void RefreshDesignerState()
		{
			this.j();
		}

		internal void OnVisualEffectsClick(object sender, EventArgs e)
		{
			// Assumes the control is a DorviRo; any other control makes chart null here.
			DorviRo chart = this.Control as DorviRo;
			// The dialog is modal, and the designer state is refreshed whatever result it returns.
			SmartPainterDialog dlg = 
				new SmartPainterDialog(chart.SmartPainterEngine, chart);
			dlg.ShowDialog();
			this.RefreshDesignerState();
		}
		#endregion
	}
}

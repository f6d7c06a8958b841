/*
 * Supports design-time editing of a VeldeRix 3D chart. ChartProperties captures the first chart
 * group's type, elevation, contour and 2D-projection settings as an 8-bit mask, together with a
 * saved view state, and can later write both back. ChartDesigner adds designer verbs for this
 * chart. Its wizard and property verbs build a ChartProperties from the chart and hand it to a
 * Chart3DWizard. Verb handlers return early unless the designed control is a VeldeRix, and they
 * raise component-change notifications after an action completes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Data.Common;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	internal class ChartProperties
	{
		/// <summary>
		/// Bit layout: 0 scatter, 1 bar (both clear means surface), 2 meshed, 3 shaded, 4
		/// contoured, 5 zoned, 6 drop lines, 7 2D projection.
		/// </summary>
		private System.Collections.BitArray flags = new System.Collections.BitArray(8);

		public System.Collections.BitArray Flags
		{
			get { return flags; }
			set { flags = value; }
		}

		/// <summary>
		/// The int becomes a 32-bit array with bit i taken from bit i of value, lowest first, so
		/// Flags grows from 8 to 32 bits; SetFlags(5) sets bits 0 and 2.
		/// </summary>
		public void SetFlags(int value)
		{
			int[] values;
			values = new int[1] { value };
			flags = new System.Collections.BitArray(values);
		}

		/// <summary>
		/// Scatter (bit 0) skips the type and bits 2–4, so 13 (bits 0, 2, 3) yields only the
		/// scatter text plus a period, while 12 (bits 2, 3) yields the surface text followed by the
		/// meshed and shaded parts.
		/// </summary>
		public string GetDescription(int value)
		{
			string text = "";
			System.Collections.BitArray bits;

			bits = new System.Collections.BitArray(new int[1]  { value });
			
			if (bits[0])
				text += Localizer.AS("Scatter chart"); 
			else
			{
				if (bits[1])
					text += Localizer.AS("Bar chart");
				else
					text += Localizer.AS("Surface chart");

				if (bits[2])
					text += Localizer.AS(", meshed");		
		
				if (bits[3])
					text += Localizer.AS(", shaded");		

				if (bits[4])
					text += Localizer.AS(", contoured"); 	

			}
			
			if (bits[5])
				text += Localizer.AS(", zoned");

			if (bits[6])
				text += Localizer.AS(", drop lines"); 	

			if (bits[7])
				text += Localizer.AS(", 2D projection"); 
			
			return text + ".";
		}

		/// <summary>
		/// Requires at least one chart group, since it reads index 0; the saved view state is what
		/// ApplyToChart restores later.
		/// </summary>
		public ChartProperties(VeldeRix chart)
		{
			Flags = GetFlags(chart);
			chartData = chart.ChartGroups[0].ChartData;
			this.chart = chart;
			ViewState = chart.ChartArea.View.Save();
		}


		/// <summary>
		/// Sums 2^i for each set bit, so a mask with bits 0 and 2 gives 1 + 4 = 5; this inverts
		/// SetFlags.
		/// </summary>
		public static int FlagsToInt(System.Collections.BitArray bits)
		{
			int result = 0;
			int weight = 1;
			for (int i = 0; i < bits.Length; i++)
			{
				if (bits[i])
					result += weight;	
				weight *= 2;
			}
			return result;
		}

		private Chart3DData chartData;

		/// <summary>
		/// A chart type other than Scatter or Bar leaves bits 0 and 1 clear, which ApplyFlags turns
		/// back into Surface.
		/// </summary>
		public static System.Collections.BitArray GetFlags(VeldeRix chart)
		{
			System.Collections.BitArray bits = new System.Collections.BitArray(8);

			if (chart.ChartGroups[0].ChartType == Chart3DTypeEnum.Scatter)
				bits[0] = true;
			else if (chart.ChartGroups[0].ChartType == Chart3DTypeEnum.Bar)
				bits[1] = true;

			bits[2] = chart.ChartGroups[0].Elevation.IsMeshed;	
			bits[3] = chart.ChartGroups[0].Elevation.IsShaded; 
			bits[4] = chart.ChartGroups[0].Contour.IsContoured;	
			bits[5] = chart.ChartGroups[0].Contour.IsZoned;	

			bits[6] = chart.ChartGroups[0].Elevation.DropLines;	
			// Only XY_2D_Pos counts as the projection; other views leave bit 7 clear.
			bits[7] = chart.ChartArea.View.View3D == View3DEnum.XY_2D_Pos;

			return bits;
		}
	

		/// <summary>
		/// A null chart is ignored; the view is restored only when a state was saved, and the
		/// update is suspended so flags and view are redrawn once.
		/// </summary>
		public void ApplyToChart(VeldeRix chart)
		{
			if (chart == null)
				return;		
			chart.SuspendUpdate();
			ApplyFlags(chart);
			if (viewState != null)
				chart.ChartArea.View.Restore(viewState);
			chart.ResumeAndInvalidate();
		}

		/// <summary>
		/// Suspends updates itself as well, so it also batches redraws when called without
		/// ApplyToChart.
		/// </summary>
		internal void ApplyFlags(VeldeRix chart)
		{
			chart.SuspendUpdate();
			// assign new type & shading
			if (Flags[0])
				chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Scatter;
			else if (Flags[1])
				chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Bar;
			else
				chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Surface;

			chart.ChartGroups[0].Elevation.IsMeshed = Flags[2];
			chart.ChartGroups[0].Elevation.IsShaded = Flags[3];
			chart.ChartGroups[0].Contour.IsContoured = Flags[4];
			chart.ChartGroups[0].Contour.IsZoned = Flags[5];

			chart.ChartGroups[0].Elevation.DropLines = Flags[6];

			// Clearing bit 7 resets the view to Default only when it is currently the 2D
			// projection, so any other 3D view is kept.
			if (Flags[7])
				chart.ChartArea.View.View3D = View3DEnum.XY_2D_Pos;
			else if (chart.ChartArea.View.View3D == View3DEnum.XY_2D_Pos)
				chart.ChartArea.View.View3D = View3DEnum.Default;

			chart.ResumeAndInvalidate();
		}

		public Chart3DData ChartData
		{
			get { return chartData; }
		}

		private Chart3DViewState viewState;

		public Chart3DViewState ViewState
		{
			get { return viewState; }
			set { viewState = value; }
		}

		private VeldeRix chart;

		public VeldeRix Chart
		{
			get { return chart; }
		}
	}


	internal class ChartDesigner : C1.Win.DorviRoBase.baseChartDesigner
	{

		/// <summary>
		/// Any exception from the change notifications is swallowed, so a failed notification does
		/// not abort the verb that called it.
		/// </summary>
		private void TryRaiseComponentChanged()
		{
			try
			{
				this.RaiseComponentChanging(null);
				this.RaiseComponentChanged(null, null, null);
			
			}
			catch (Exception)
			{
			}

		}

		private bool update = true;

		/// <summary>
		/// The chart is loaded and change notification raised only when the user confirms the file
		/// dialog with OK.
		/// </summary>
		private void doLoad(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = null;
			if (Control is VeldeRix)
				thisChart = (VeldeRix)this.Control;
			else
				return;

			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Localizer.AS("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			dlg.Title = Localizer.AS(Localizer.AS("Load chart description from file"));
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				thisChart.LoadChartFromFile(dlg.FileName);
				TryRaiseComponentChanged();
			}
		}

		/// <summary>
		/// Unlike loading, saving does not modify the component, so no change notification follows.
		/// </summary>
		private void doSave(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = null;
			if (Control is VeldeRix)
				thisChart = (VeldeRix)this.Control;
			else
				return;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = Localizer.AS("Chart3D xml files(*.chart3dxml)|*.chart3dxml|All files (*.*)|*.*");
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			dlg.Title = Localizer.AS(Localizer.AS("Save chart description to file"));
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				thisChart.SaveChartToFile(dlg.FileName);
			}
		}


		public static System.Windows.Forms.DialogResult RunWizard(VeldeRix chart)
		{
			return RunWizard(chart, null);
		}

		/// <summary>
		/// The wizard is disposed when the dialog closes, so any changes must already be on the
		/// chart by then.
		/// </summary>
		public static System.Windows.Forms.DialogResult RunWizard(VeldeRix chart, System.ComponentModel.Design.IDesigner designer)
		{
			using (C1.Win.VeldeRix.Chart3DWizard wiz = new Chart3DWizard())
			{
				ChartProperties wizp = new ChartProperties(chart);
				wiz.Props = wizp;
				System.Windows.Forms.Design.IUIService svc = null;
				DialogResult result = wiz.RunWizard(svc);
				return result;
			}
		}

		public static System.Windows.Forms.DialogResult RunProps(VeldeRix chart)
		{
			return RunProps(chart, null);
		}

		public static System.Windows.Forms.DialogResult RunProps(VeldeRix chart, System.ComponentModel.Design.IDesigner designer)
		{
			using (C1.Win.VeldeRix.Chart3DWizard wiz = new Chart3DWizard())
			{
				ChartProperties wizp = new ChartProperties(chart);
				wiz.Props = wizp;
				System.Windows.Forms.Design.IUIService svc = null;
				DialogResult result = wiz.RunDialog(svc);
				return result;
			}
		}

		/// <summary>
		/// Unlike RunWizard, the wizard is returned undisposed with its tab preselected, so the
		/// caller owns and must dispose it.
		/// </summary>
		public static Chart3DWizard CreateWizard(C1.Win.VeldeRix.VeldeRix chart, int tabnum)
		{
			Chart3DWizard wiz = new Chart3DWizard();
			wiz.Props = new ChartProperties(chart);
			wiz.SelectedTabIndex = tabnum;
			return wiz;
		}

		/// <summary>
		/// Only a Yes answer returns true; No or closing the box counts as refusal.
		/// </summary>
		private bool CheckWithUser()
		{
			bool b = System.Windows.Forms.MessageBox.Show(Localizer.AS("Current data will be lost. Continue?"), Localizer.AS("Warning"),
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Warning) == DialogResult.Yes;
			return b;

		}

		private void doReset(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = this.Control as VeldeRix;
			if (thisChart == null)
				return;
			if (CheckWithUser())
			{
				thisChart.Reset();
				TryRaiseComponentChanged();
			}
		}

		/// <summary>
		/// Same confirmation as doReset, but after resetting it calls GE on the chart groups and
		/// rebuilds the default chart before notifying.
		/// </summary>
		private void doResetToDefault(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = this.Control as VeldeRix;
			if (thisChart == null)
				return;
			if (CheckWithUser())
			{
				thisChart.Reset();
				thisChart.ChartGroups.GE();
				thisChart.SetDefaultChart(false);
				TryRaiseComponentChanged();
			}			
			
		}

		private void doAbout(object sender, EventArgs e)
		{
			C1.Win.VeldeRix.ProviderInfo.ShowAboutBox(this);
		}

		internal void doWizard(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = null;
			if (Control is VeldeRix)
				thisChart = (VeldeRix)this.Control;
			else
				return;

			if (RunWizard(thisChart) == DialogResult.OK)
			{
				TryRaiseComponentChanged();
			}
		}

		internal void doPropPages(object sender, EventArgs e)
		{
			this.RaiseComponentChanging(null);
			VeldeRix thisChart = null;
			if (Control is VeldeRix)
				thisChart = (VeldeRix)this.Control;
			else
				return;
			if (RunProps(thisChart) == DialogResult.OK)
			{
				TryRaiseComponentChanged();
			}
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// The product name comes from the assembly containing ProviderInfo and is inserted
			// into the About verb text.
			string pinfo = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(typeof(ProviderInfo)), typeof(AssemblyProductAttribute))).Product;
			Verbs.Add(new DesignerVerb(String.Format(Localizer.AS("About {0}..."), pinfo), new EventHandler(this.doAbout)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Chart3D Wizard... "), new EventHandler(this.doWizard)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Load Chart... "), new EventHandler(this.doLoad)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Save Chart... "), new EventHandler(this.doSave)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Chart Properties... "), new EventHandler(this.doPropPages)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Reset Chart..."), new EventHandler(this.doReset)));
			Verbs.Add(new DesignerVerb(Localizer.AS("Reset To Default Chart..."), new EventHandler(this.doResetToDefault)));
			// The ChartChanged subscription is made only when the runtime major version is 2 or
			// later, matching the check in Dispose.
			if (Environment.Version.Major >= 2)
			{
				VeldeRix chart = this.Component as VeldeRix;
				if (chart != null)
					chart.ChartChanged += new EventHandler(OnChartChanged);
			}
		}

		/// <summary>
		/// While update is true, every chart change is forwarded to the designer host as a
		/// component change.
		/// </summary>
		protected void OnChartChanged(object sender, EventArgs e)
		{
			if (update)
				TryRaiseComponentChanged();
		}

		/// <summary>
		/// Removing a new delegate works because delegates with the same target and method compare
		/// equal, which detaches the handler added in Initialize.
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
			}
		}
	}
}

/*
 * Hosts the design-time editor that opens a modal Visual Effects dialog for a chart's painter
 * engine, and the dialog form itself. The editor, or the static ShowDialog entry point, builds a
 * SmartPainterDialog around the engine; the dialog embeds the editor control and wires it to
 * engine change notifications, property filtering and preview sample data drawn from the chart. On
 * open, the dialog snapshots the painter's settings as a string. When it closes with Cancel, it
 * writes that snapshot back into the engine, so all edits are made live and undone only on cancel.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.DorviRo.Designer;
using Util.VisualEffects;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the visual effects editor.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class SmartPainterEditor : UITypeEditor
	{
		/// <summary>
		/// Filled on each EditValue call from the provider; used only for showing the dialog.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		
		/// <summary>
		/// Returns the <see cref="DorviRo"/>.
		/// </summary>
		/// <param name="obj">An object to return the <see cref="DorviRo"/> that owns this object.</param>
		protected virtual DorviRo GetChart(object obj)
		{
			// Only a DorviRo instance itself resolves to a chart here; every other object yields
			// null.
			if(obj is DorviRo)
				return (DorviRo)obj;
			return null;
		}
		
		/// <summary>
		/// Gets a value indicating whether the <see cref="UITypeEditor.EditValue"/> method of this editor uses the modal dialog box.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/>, which represents the context of a component in a design mode environment. </param>
		/// <returns>
		/// <see cref="UITypeEditorEditStyle.Modal"/> if <see cref="UITypeEditor.EditValue(IServiceProvider,object)"/> method should display a dialog box; 
		/// otherwise, <see cref="UITypeEditorEditStyle.None"/>.
		/// </returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A dialog is offered only when there is a component instance to edit; otherwise the
			// base style is used.
			if(context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle (context);
		}
		
		/// <summary>
		/// Launches the Visual Effects dialog box for a specified <see cref="DorviRo"/>.
		/// </summary>
		/// <param name="parent">The parent of the designer (for example, <see cref="DorviRo"/> object, <see cref="C1.Win.DorviRo.Designer.DorviRoDesigner"/> object).</param>
		/// <param name="chart">The <see cref="DorviRo"/> object to edit Visual Effects for.</param>
		public static DialogResult ShowDialog(object parent, DorviRo chart)
		{
			// Without a chart there is no engine to edit, so no dialog is shown and Ignore is
			// returned.
			if(chart != null)
			{
				using(SmartPainterDialog dlg = new SmartPainterDialog(chart.SmartPainterEngine, chart))
				{
					return dlg.ShowDialog();
				}
			}
			else
				return DialogResult.Ignore;
		}
		
		/// <summary>
		/// Launches the visual effects editor dialog box.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> which represents the context of a component in a design mode environment. </param>
		/// <param name="provider">The <see cref="IServiceProvider"/> from which to request services.</param>
		/// <param name="value">An instance of object indicating the object to edit.</param>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null && context.Instance != null)
			{
				if(provider != null)
				{
					// Every step below needs this service; if any of context, instance, provider
					// or service is missing, the value is returned unchanged.
					edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if(edSvc != null)
					{
						SmartPainter painter = value as SmartPainter;
						// A value that is not a SmartPainter is returned untouched, with no dialog
						// shown.
						if(painter == null)
							return value;
						// Edits are applied to the painter's engine in place, so the same value
						// object is returned afterwards.
						SmartPainterDialog dlg = new SmartPainterDialog(painter.Engine, context, GetChart(context.Instance));
						edSvc.ShowDialog(dlg);
						((IDisposable)dlg).Dispose();
						// Called whatever the dialog result, so the designer records the change.
						context.OnComponentChanged();
					}
				}
			}
			return value;
		}
	}
	
	/// <summary>
	/// Modal form that edits the engine live and restores the constructor's snapshot on cancel.
	/// </summary>
	internal class SmartPainterDialog : Form, IDisposable
	{
		private DorviRo m_chart = null;
		private ITypeDescriptorContext m_context = null;
		private SmartPainter2	m_engine = null;
		private string m_savedString = null;
		private SmartPainterEditorCtrl m_editorCtrl = null;
		
		public SmartPainterDialog(SmartPainter2 engine, ITypeDescriptorContext context) : this(engine, context, null)
		{
		}
		
		public SmartPainterDialog(SmartPainter2 engine, DorviRo chart) : this(engine, null, chart)
		{
		}
		
		/// <summary>
		/// Draws a thin rounded separator at 36 pixels above the bottom edge, just above the button
		/// row, which starts 27 pixels up.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			GraphicsPath gp = RoundedRectPainter.CreateRoundedPath(new RectangleF(1, this.ClientSize.Height - 36, this.ClientSize.Width - 4, 2), 2);
			e.Graphics.DrawPath(SystemPens.ControlDark, gp);
			gp.Dispose();
		}

		/// <summary>
		/// Creates the editor control, sizes the form around it, positions it next to the chart,
		/// subscribes to the handlers and adds the buttons; the settings snapshot comes last.
		/// </summary>
		public SmartPainterDialog(SmartPainter2 engine, ITypeDescriptorContext context, DorviRo chart)
		{
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			
			m_context = context;
			m_chart = chart;
			m_engine = engine;
			m_savedString = null;
			
			// Container
			m_editorCtrl = new SmartPainterEditorCtrl();
			m_editorCtrl.SmartPainterEngine = engine;
			this.Controls.Add(m_editorCtrl);
		
			// The 38 extra pixels form the strip that holds the separator and the OK, Cancel and
			// Reset buttons.
			this.ClientSize = new Size(m_editorCtrl.Size.Width, m_editorCtrl.Height + 38);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Text = C1.Util.Localization.LocalizationManager.GetString("Visual Effects");
			
			//
			// Display it on the right side of chart
			//
			if(m_chart != null)
			{
				Form f = m_chart.FindForm();
				if(f != null)
				{
					// The chart's top-right corner is converted to screen coordinates so the
					// dialog opens beside the chart; the working-area check below then moves it if
					// it would fall off screen.
					Point location = f.PointToScreen(new Point(m_chart.Right, m_chart.Top));
					this.DesktopLocation = location;
					this.StartPosition = FormStartPosition.Manual;
					
					ChartDesignerUtilities.KeepFormInWorkingArea(m_chart, this);
				}
				
				// Sample colors
				m_editorCtrl.SampleColors = GetSampleColors(m_chart);
			}
			
			// The snapshot taken at the end of the constructor reads this same painter, and is
			// skipped there when it is null.
			SmartPainter sp = m_editorCtrl.SmartPainter;
			if(sp != null)
				sp.FilterProperties +=new FilterPropertiesEventHandler(sp_FilterProperties);
			
			if(m_engine != null)
				m_engine.AddChangeHandler(new EventHandler(engine_Changed));
				
			m_editorCtrl.SampleInfo += new SampleInfoEventHandler(m_editorCtrl_SampleInfo);
			m_editorCtrl.ElementInfo += new EventHandler(m_editorCtrl_ElementInfo);
			
			// Buttons
			KeyPreview = true;
			
			Button okBtn = new Button();
			// The buttons are 60 pixels wide and placed 70 pixels apart, at x 221, 291 and 361.
			okBtn.Location = new Point(221, this.ClientSize.Height - 27);
			okBtn.Size = new Size(60, 22);
			okBtn.Text = "OK";
			okBtn.DialogResult = DialogResult.OK;
			this.Controls.Add(okBtn);
			
			Button cancelBtn = new Button();
			cancelBtn.Location = new Point(291, this.ClientSize.Height - 27);
			cancelBtn.Size = new Size(60, 22);
			cancelBtn.Text = C1.Util.Localization.LocalizationManager.GetString("Cancel");
			cancelBtn.DialogResult = DialogResult.Cancel;
			this.Controls.Add(cancelBtn);
			
			Button resetBtn = new Button();
			resetBtn.Location = new Point(361, this.ClientSize.Height - 27);
			resetBtn.Size = new Size(60, 22);
			resetBtn.Text = C1.Util.Localization.LocalizationManager.GetString("Reset");
			// Reset has no DialogResult, so clicking it leaves the dialog open.
			resetBtn.Click +=new EventHandler(resetBtn_Click);
			this.Controls.Add(resetBtn);
			
			this.AcceptButton = okBtn;
			this.ShowInTaskbar = false; 
			
			if(sp != null)
				m_savedString = sp.SaveToString();
		}
		
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			
			// Escape and the Cancel button both end here with Cancel, and the engine is rolled
			// back to the snapshot; with OK the live edits stay.
			if(this.DialogResult == DialogResult.Cancel && m_savedString != null)
			{
				m_engine.SetPresetsText(m_savedString);
				m_engine.NotifyChanged();
			}
		}
		
		void IDisposable.Dispose()
		{
			if(m_chart != null)
			{
				VisualEffects ve = m_chart.VisualEffects;
				if(ve != null)
					ve.FilterProperties -=new FilterPropertiesEventHandler(sp_FilterProperties);
			}
		
			if(m_engine != null)
				m_engine.RemoveChangeHandler(new EventHandler(engine_Changed));
				
			base.Dispose ();
		}
		
		#region Event Handlers
		
		/// <summary>
		/// Repaints the chart and tells the designer that the component changed.
		/// </summary>
		private void engine_Changed(object sender, System.EventArgs e)
		{
			if(m_chart != null)
				m_chart.Invalidate();
			
			if(m_context != null)
				m_context.OnComponentChanged();
		}
		/// <summary>
		/// Chooses which painter properties the editor hides. An element preset hides
		/// GroupElements, and a text preset also hides Rounding. Otherwise the choice follows the
		/// chart types: a chart with only Bar groups hides GroupElements and both Scalable and
		/// ScaleEffect, but keeps Rounding. With neither a preset nor a chart, nothing is hidden.
		/// </summary>
		private void sp_FilterProperties(object sender, ValuesEventArgs e)
		{
			System.Collections.ArrayList propertiesToHide = new System.Collections.ArrayList();
				
			SmartPainter sp = sender as SmartPainter;
			if(sp != null && sp.PresetName != null)
			{
				propertiesToHide.Add("GroupElements");
				if(sp.PresetName.EndsWith(".Text") || sp.IsText)
					propertiesToHide.Add("Rounding");
			}
			else if(m_chart != null)
			{
				if(!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Pie))
					propertiesToHide.Add("GroupElements");
					
				if(!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Bar) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Gantt))
					propertiesToHide.Add("Rounding");
				
				if(!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Candle) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.HiLo) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.HiLoOpenClose) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Polar) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Radar) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.Step) &&
					!m_chart.ChartGroups.ContainsChartType(Chart2DTypeEnum.XYPlot))
				{
					propertiesToHide.Add("Scalable");
					propertiesToHide.Add("ScaleEffect");
				}
			}
			
			e.Values = (string[])propertiesToHide.ToArray(typeof(string));
		}
		
		private Color[] GetSampleColors(DorviRo chart)
		{
			// The first pass counts the series across all groups, and the second fills one color
			// per series in group order; two groups with 2 and 3 series give 5 colors.
			int i = 0;
			foreach(ChartGroup gr in chart.ChartGroups.ChartGroupsCollection)
				i += gr.ChartData.SeriesList.Count;
				
			Color[] result = new Color[i];
			int j = 0;
			foreach(ChartGroup gr in chart.ChartGroups.ChartGroupsCollection)
			{
				ChartDataSeriesCollection series = gr.ChartData.SeriesList;
				int count = series.Count;
				for(int k = 0; k < count; k++)
				{
					ChartDataSeries ds = series[k];
					// Point-based chart types take the symbol color; all others take the first
					// fill color.
					switch(gr.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							result[j++] = ds.SymbolStyle.Color;
							break;
						default:
							result[j++] = ds.FillStyle.Color1;
							break;
					}
				}
			}
			return result;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			
			if(e.KeyCode == Keys.Escape)
				this.Close();
		}
		
		private void m_editorCtrl_ElementInfo(object sender, System.EventArgs e)
		{
			// The editor control passes the element name as the sender; an empty or null name
			// restores the plain title.
			string elementName = (sender as string);
			if(elementName != null && elementName.Length > 0)
				this.Text = string.Format(C1.Util.Localization.LocalizationManager.GetString("Visual Effects") + " - {0}", elementName);
			else
                this.Text = C1.Util.Localization.LocalizationManager.GetString("Visual Effects");
		}

		private void m_editorCtrl_SampleInfo(object sender, PropertyFilterEventArgs e)
		{
			if(m_chart == null)
				return;

			// Supplies header and footer colors and fonts for the preview; any other name leaves
			// the event arguments unchanged.
			switch(e.name)
			{
				case "Header":
					e.color = m_chart.Header.Style.BackColor;
					break;
				case "Header.Text":
					e.color = m_chart.Header.Style.ForeColor;
					e.font = m_chart.Header.Style.Font;
					break;
				case "Footer":
					e.color = m_chart.Footer.Style.BackColor;
					break;
				case "Footer.Text":
					e.color = m_chart.Footer.Style.ForeColor;
					e.font = m_chart.Footer.Style.Font;
					break;
			}
		}
		
		private void resetBtn_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(this, C1.Util.Localization.LocalizationManager.GetString("Current settings will be lost. Continue?"), 
											C1.Util.Localization.LocalizationManager.GetString("Warning"),
											MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK &&
				m_engine != null	)
			{
				// Runs only after the user confirms. Notifying the engine triggers engine_Changed,
				// and the saved snapshot is kept, so a later Cancel still restores the settings
				// from when the dialog opened.
				m_engine.ResetPresets();
				m_engine.NotifyChanged();
				m_editorCtrl.ResetForm();
			}
		}
		#endregion
	}
}

/*
 * Hosts a SmartPainterEditorCtrl bound to a ColorHelper in a fixed dialog, optionally placed
 * beside a DorviRo chart and tied to a designer context. The constructor stores the painter's
 * settings as a string; OnClosed passes that string back to the engine when the dialog ends with
 * Cancel. While the dialog is open, engine change notifications invalidate the chart and report
 * component changes to the context. The editor asks the dialog to filter properties, supply sample
 * colors and fill header/footer sample data, all read from the chart. The chart's vq counter is
 * raised in the constructor and lowered in OnClosed, so each dialog adjusts it once in each
 * direction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.DorviRo.Designer;
using C1.Util.Localization;
using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	internal class VisualEffectsDialog : Form
	{
		private DorviRo chart = null;
		private ITypeDescriptorContext context = null;
		private ColorHelper engine = null;
		private string savedSettings = null;
		private SmartPainterEditorCtrl editor = null;

		public VisualEffectsDialog( ColorHelper painterEngine, ITypeDescriptorContext typeContext ) : this(painterEngine, typeContext, null)
		{
		}

		public VisualEffectsDialog( ColorHelper painterEngine, DorviRo ownerChart ) : this(painterEngine, null, ownerChart)
		{
		}

		/// <summary>
		/// Only the Location of bounds is used; its size is ignored, and an empty rectangle keeps
		/// the position chosen by the main constructor.
		/// </summary>
		public VisualEffectsDialog( ColorHelper painterEngine, DorviRo ownerChart, ref Rectangle bounds )
			: this(painterEngine, null, ownerChart)
		{
			if (!bounds.IsEmpty)
				this.Location = bounds.Location;
		}

		protected override void OnPaint( PaintEventArgs paintArgs )
		{
			base.OnPaint(paintArgs);
			GraphicsPath path = null;
			// Draws a 2-pixel-high separator 36 pixels above the bottom edge; with 38 pixels added
			// under the editor, it sits just below the editor and above the buttons.
			using (path = RoundedRectPainter.CreateRoundedPath(new RectangleF(1, ClientSize.Height - 36, ClientSize.Width - 4, 2), 2))
			{
				paintArgs.Graphics.DrawPath(SystemPens.ControlDark, path);
			}
		}

		public VisualEffectsDialog( ColorHelper painterEngine, ITypeDescriptorContext typeContext, DorviRo ownerChart )
		{
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

			context = typeContext;
			chart = ownerChart;
			engine = painterEngine;
			editor = new SmartPainterEditorCtrl();
			editor.SmartPainterEngine = painterEngine;
			Controls.Add(editor);

			// The extra 38 pixels hold the separator and the button row: buttons start at Height -
			// 27 and are 22 tall, leaving 5 pixels of bottom margin.
			ClientSize = new Size(editor.Size.Width, editor.Height + 38);
			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;

			Text = LocalizationStrings.a("Visual Effects");

			if (chart != null)
			{
				Form ownerForm = chart.FindForm();
				if (ownerForm != null)
				{
					// Converts the chart's right and top edges through the owning form into screen
					// coordinates, so the dialog opens at the chart's top-right corner.
					Point location = ownerForm.PointToScreen(new Point(chart.Right, chart.Top));
					DesktopLocation = location;
					StartPosition = FormStartPosition.Manual;
					af.a(chart, this);
				}

				editor.SampleColors = GetSampleColors(chart);
			}

			SmartPainter painter = editor.SmartPainter;
			if (painter != null)
			{
				painter.FilterProperties += this.OnFilterProperties;
			}
			if (engine != null)
			{
				engine.b(new EventHandler(this.OnEngineChanged));
			}
			editor.SampleInfo += this.OnSampleInfo;
			editor.ElementInfo += new EventHandler(this.OnElementInfo);

			KeyPreview = true;

			// This increment is undone in OnClosed under the same non-web condition, so the two
			// must stay paired.
			if (chart != null && !chart.m_isWeb)
			{
				chart.vq++;
			}

			// prepare OK/Cancel buttons
			Button okButton = new Button();
			okButton.Location = new Point(191, ClientSize.Height - 27);
			okButton.Size = new Size(70, 22);
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			Controls.Add(okButton);

			Button cancelButton = new Button();
			cancelButton.Location = new Point(271, ClientSize.Height - 27);
			cancelButton.Size = new Size(70, 22);
			cancelButton.Text = LocalizationStrings.a("Cancel");
			cancelButton.DialogResult = DialogResult.Cancel;
			Controls.Add(cancelButton);

			Button resetButton = new Button();
			resetButton.Location = new Point(351, ClientSize.Height - 27);
			resetButton.Size = new Size(70, 22);
			resetButton.Text = LocalizationStrings.a("Reset");
			resetButton.Click += new EventHandler(OnResetClick);
			Controls.Add(resetButton);

			AcceptButton = okButton;

			ShowInTaskbar = false;

			// Captured after the editor is bound to the engine, so a Cancel can bring back the
			// state the dialog opened with.
			savedSettings = painter.SaveToString();
		}

		protected override void OnClosed( EventArgs eventArgs )
		{
			base.OnClosed(eventArgs);

			if (chart != null && !chart.m_isWeb)
			{
				chart.vq--;
			}

			// restore settings when dialog canceled
			if (DialogResult == DialogResult.Cancel && savedSettings != null)
			{
				engine.g(savedSettings);
				engine.d();
			}

			// once closed, later engine changes no longer touch this chart or context
			chart = null;
			context = null;
		}

		// invalidate the chart after changes are made to SmartPainter
		private void OnEngineChanged( object sender, EventArgs eventArgs )
		{
			if (chart != null)
				chart.Invalidate();
			// to support undo/redo feature
			if (context != null)
				context.OnComponentChanged();
		}

		// filter properties depending on the chart's settings
		private void OnFilterProperties( object sender, StringArrayEventArgs filterArgs )
		{
			ArrayList hidden = new ArrayList();

			SmartPainter painter = sender as SmartPainter;
			// A painter with a preset name is filtered only by its preset and the chart groups are
			// not consulted; GroupElements is always hidden in this branch.
			if (painter != null && painter.PresetName != null)
			{
				hidden.Add("GroupElements");
				// those properties should not apply to text
				if (painter.PresetName.EndsWith(".Text") || painter.IsText)
				{
					hidden.Add("Rounding");
				}
			}
			else if (chart != null)
			{
				// Each name is hidden only when every listed ChartGroups.a check for it returns
				// false.
				if (!chart.ChartGroups.a(Chart2DTypeEnum.Pie))
					hidden.Add("GroupElements");
				if (!chart.ChartGroups.a(Chart2DTypeEnum.Bar) && !chart.ChartGroups.a(Chart2DTypeEnum.Gantt))
					hidden.Add("Rounding");
				if (!chart.ChartGroups.a(Chart2DTypeEnum.Candle) && !chart.ChartGroups.a(Chart2DTypeEnum.HiLo) &&
					!chart.ChartGroups.a(Chart2DTypeEnum.HiLoOpenClose) && !chart.ChartGroups.a(Chart2DTypeEnum.Polar) &&
					!chart.ChartGroups.a(Chart2DTypeEnum.Radar) && !chart.ChartGroups.a(Chart2DTypeEnum.Step) &&
					!chart.ChartGroups.a(Chart2DTypeEnum.XYPlot))
				{
					hidden.Add("Scalable");
					hidden.Add("ScaleEffect");
				}
			}

			// An empty array is passed when nothing is hidden, for example when there is neither a
			// preset name nor a chart.
			filterArgs.SetValues((string[])hidden.ToArray(typeof(string)));
		}

		private Color[] GetSampleColors( DorviRo sourceChart )
		{
			// The first pass counts the series across all groups so the array is sized exactly;
			// the second pass fills it in the same group and series order.
			int count = 0;
			foreach (ChartGroup group in sourceChart.ChartGroups.ChartGroupsCollection)
			{
				count += group.ChartData.SeriesList.Count;
			}

			Color[] colors = new Color[count];

			int index = 0;
			ChartDataSeries series;
			Chart2DTypeEnum chartType;
			foreach (ChartGroup group in sourceChart.ChartGroups.ChartGroupsCollection)
			{
				ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
				for (int seriesCount = seriesList.Count, i = 0; i < seriesCount; ++i)
				{
					series = seriesList[i];
					chartType = group.ChartType;
					// Symbol-based types take the symbol color and all others take the first fill
					// color; an XYPlot group with 2 series followed by a Bar group with 3 gives 5
					// colors: two symbol colors, then three Color1 values.
					switch (chartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							colors[index++] = series.SymbolStyle.Color;
							break;
						default:
							colors[index++] = series.FillStyle.Color1;
							break;
					}
				}
			}
			return colors;
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			base.OnKeyDown(e);

			// KeyPreview is set, so Escape reaches the form even when a child control has focus;
			// no CancelButton is assigned, so this is the Escape path.
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		private void OnElementInfo( object sender, EventArgs eventArgs )
		{
			// The sender carries the element name; a null, empty or non-string sender puts back
			// the plain title.
			string elementName = sender as string;
			if (elementName != null && elementName.Length > 0)
			{
				Text = string.Format(LocalizationStrings.a("Visual Effects") + " - {0}", elementName);
			}
			else
			{
				Text = LocalizationStrings.a("Visual Effects");
			}
		}

		private void OnSampleInfo( object sender, Ui.Util.VisualEffects.u sampleArgs )
		{
			// After OnClosed clears the chart, sample requests are left untouched.
			if (chart == null)
				return;
			
			string elementName = sampleArgs.c;
			// Only the header and footer names are filled, text variants also getting a font; any
			// other name leaves the arguments as they came.
			switch (elementName)
			{
				case "Header":
					sampleArgs.a = chart.Header.Style.BackColor;
					break;
				case "Header.Text":
					sampleArgs.a = chart.Header.Style.ForeColor;
					sampleArgs.b = chart.Header.Style.Font;
					break;
				case "Footer":
					sampleArgs.a = chart.Footer.Style.BackColor;
					break;
				case "Footer.Text":
					sampleArgs.a = chart.Footer.Style.ForeColor;
					sampleArgs.b = chart.Footer.Style.Font;
					break;
				default:
					break;
			}
		}

		private void OnResetClick( object sender, EventArgs eventArgs )
		{
			// Nothing changes when the user declines or when there is no engine, and the dialog
			// stays open either way.
			if (MessageBox.Show(this, LocalizationStrings.a("Current settings will be lost. Continue?"), LocalizationStrings.a("Warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
			{
				if (engine != null)
				{
					engine.s();
					engine.d();
					// Runs after the engine calls so the editor shows the engine's state after
					// they finish.
					editor.ReloadSettings();
				}
			}
		}
	}
}

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The chart wizard the designer opens (written from its callers in ChartDesigner: it stands in no part). It edits
	/// a <see cref="ChartSnapshot"/> of the chart: the first tab sets the chart options the snapshot's flags hold
	/// (scatter, bar or surface; meshed, shaded, contoured, zoned, drop lines, 2D projection) and describes the
	/// choice, the second shows the chart's properties. OK applies the flags to the chart; Cancel puts back the
	/// view the snapshot saved.
	/// </summary>
	internal class Chart3DWizard : Form
	{
		private ChartSnapshot _props;
		private readonly TabControl _tabs = new TabControl();
		private readonly RadioButton[] _types = new RadioButton[3];
		private readonly CheckBox[] _options = new CheckBox[6];
		private readonly Label _description = new Label();
		private readonly PropertyGrid _grid = new PropertyGrid();

		internal Chart3DWizard()
		{
			Text = LocalizationManager.GetString("Chart3D Wizard");
			Size = new Size(460, 380);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;

			TabPage gallery = new TabPage(LocalizationManager.GetString("Chart type"));
			string[] types = { "Scatter chart", "Bar chart", "Surface chart" };
			for (int i = 0; i < _types.Length; i++)
			{
				_types[i] = new RadioButton { Text = LocalizationManager.GetString(types[i]), Location = new Point(12, 12 + 24 * i), AutoSize = true };
				_types[i].CheckedChanged += new EventHandler(OnOptionChanged);
				gallery.Controls.Add(_types[i]);
			}
			string[] options = { "meshed", "shaded", "contoured", "zoned", "drop lines", "2D projection" };
			for (int i = 0; i < _options.Length; i++)
			{
				_options[i] = new CheckBox { Text = LocalizationManager.GetString(options[i]), Location = new Point(200, 12 + 24 * i), AutoSize = true };
				_options[i].CheckedChanged += new EventHandler(OnOptionChanged);
				gallery.Controls.Add(_options[i]);
			}
			_description.SetBounds(12, 170, 410, 40);
			gallery.Controls.Add(_description);

			TabPage properties = new TabPage(LocalizationManager.GetString("Properties"));
			_grid.Dock = DockStyle.Fill;
			properties.Controls.Add(_grid);

			_tabs.TabPages.Add(gallery);
			_tabs.TabPages.Add(properties);
			_tabs.SetBounds(8, 8, 436, 290);
			Controls.Add(_tabs);

			Button ok = new Button { Text = LocalizationManager.GetString("OK"), DialogResult = DialogResult.OK, Location = new Point(276, 308) };
			Button cancel = new Button { Text = LocalizationManager.GetString("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(364, 308) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The snapshot of the chart the wizard edits; setting it shows the chart's current options.</summary>
		internal ChartSnapshot Props
		{
			get { return _props; }
			set
			{
				_props = value;
				BitArray flags = _props.Flags;
				// bits 0 and 1 pick scatter or bar; neither means surface
				_types[flags[0] ? 0 : flags[1] ? 1 : 2].Checked = true;
				for (int i = 0; i < _options.Length; i++)
					_options[i].Checked = flags[i + 2];
				_grid.SelectedObject = _props.Chart;
				OnOptionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>The tab the wizard opens on: 0 the chart options, 1 the properties.</summary>
		internal int SelectedTabIndex
		{
			get { return _tabs.SelectedIndex; }
			set { _tabs.SelectedIndex = value; }
		}

		// the snapshot's flags follow the controls, in ChartSnapshot's bit order
		private void OnOptionChanged(object sender, EventArgs e)
		{
			if (_props == null)
				return;
			BitArray flags = new BitArray(8, false);
			flags[0] = _types[0].Checked;
			flags[1] = _types[1].Checked;
			for (int i = 0; i < _options.Length; i++)
				flags[i + 2] = _options[i].Checked;
			_props.Flags = flags;
			_description.Text = _props.Describe(ChartSnapshot.PackFlags(flags));
		}

		/// <summary>Steps through the wizard from its first tab; OK applies the chosen options to the chart.</summary>
		internal DialogResult RunWizard()
		{
			SelectedTabIndex = 0;
			return Run();
		}

		/// <summary>Opens the wizard as the chart's property dialog, on its properties tab.</summary>
		internal DialogResult RunDialog()
		{
			SelectedTabIndex = 1;
			return Run();
		}

		private DialogResult Run()
		{
			DialogResult result = ShowDialog();
			if (result == DialogResult.OK)
				_props.ApplyFlags(_props.Chart);
			else
				_props.Chart.ChartArea.View.Restore(_props.ViewState);
			return result;
		}
	}
}

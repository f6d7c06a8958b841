/*
 * Binds each data array of one data series (X, Y, Y1, Y2, Y3) to a column of the chart's data
 * source. Each array has a row made of a label and a drop-down selection button. Setting Chart
 * fills every button with the bound column names behind a localized none entry. Group shows only
 * the rows the chart type has axis labels for, and DataSeries loads each array's current field
 * into its button. A click writes the chosen field back to its array, notifies listeners unless
 * suppressEvents is set, and refreshes the label images that mark bound arrays.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Edits the data fields the arrays of a data series are bound to.
	/// </summary>
	internal class BindingEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label2;
		private DorviRo chart;
		private ChartGroup group;
		/// <summary>
		/// Indexed in step with fieldButtons: entry i of each array belongs to the same row, which
		/// Group and UpdateLabelImages rely on.
		/// </summary>
		private System.Windows.Forms.Label[] fieldLabels;
		private SelectionButton[] fieldButtons;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblY1;
		private System.Windows.Forms.Label lblY2;
		private System.Windows.Forms.Label lblY3;
		private SelectionButton btnX;
		private SelectionButton btnY;
		private SelectionButton btnY1;
		private SelectionButton btnY2;
		private SelectionButton btnY3;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private IDataFieldProvider dataFieldProvider;

		/// <summary>
		/// Compared by text with each button's selection to tell "no field" from a real column, so
		/// it must equal items[0] exactly; the constructor replaces this default with the localized
		/// string.
		/// </summary>
		private string noneText = "(none)";
		private ChartDataSeries dataSeries = null;
		/// <summary>
		/// When true, a button click still writes the field into the array but neither notifies the
		/// array nor raises DataBindingChanged.
		/// </summary>
		internal bool suppressEvents = false;

		/// <summary>
		/// Occurs when the data field of an array has been changed.
		/// </summary>
		public event EventHandler DataBindingChanged;

		internal IDataFieldProvider DataFieldProvider
		{
			get { return dataFieldProvider; }
			set { dataFieldProvider = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DorviRo Chart
		{
			get
			{
				return chart;
			}
			set
			{
				chart = value;
				// If chart is null the buttons keep the items they already had.
				if (chart != null)
				{
					// items[0] is always the none entry and the columns follow from index 1; e.g.
					// columns {"Year","Sales"} give {none,"Year","Sales"}, and null columns give
					// just {none}. The same array goes to all five buttons.
					string[] columns = ChartDesignerUtilities.GetDataBoundColumnNames(chart);
					string[] items = null;
					if (columns != null)
					{
						items = new string[columns.Length + 1];
						columns.CopyTo(items, 1);
					}
					else
					{
						items = new string[1];
					}
					items[0] = noneText;
					this.btnX.SetItems(items);
					this.btnY.SetItems(items);
					this.btnY1.SetItems(items);
					this.btnY2.SetItems(items);
					this.btnY3.SetItems(items);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ChartDataSeries DataSeries
		{
			get
			{
				return dataSeries;
			}
			set
			{
				dataSeries = value;
				if (dataSeries != null)
				{
					// An empty DataField means unbound and shows as the none entry; the click
					// handler writes the none entry back as an empty string, so the two stay in
					// step.
					if (dataSeries.X.DataField.Length > 0)
						this.btnX.SetSelectedValue(dataSeries.X.DataField);
					else
						this.btnX.SetSelectedValue(noneText);

					if (dataSeries.Y.DataField.Length > 0)
						this.btnY.SetSelectedValue(dataSeries.Y.DataField);
					else
						this.btnY.SetSelectedValue(noneText);

					if (dataSeries.Y1.DataField.Length > 0)
						this.btnY1.SetSelectedValue(dataSeries.Y1.DataField);
					else
						this.btnY1.SetSelectedValue(noneText);

					if (dataSeries.Y2.DataField.Length > 0)
						this.btnY2.SetSelectedValue(dataSeries.Y2.DataField);
					else
						this.btnY2.SetSelectedValue(noneText);

					if (dataSeries.Y3.DataField.Length > 0)
						this.btnY3.SetSelectedValue(dataSeries.Y3.DataField);
					else
						this.btnY3.SetSelectedValue(noneText);

					UpdateLabelImages();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ChartGroup Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
				if (group != null)
				{
					// Rows beyond the number of axis labels are hidden; e.g. three labels retitle
					// the X, Y and Y1 rows and hide the Y2 and Y3 rows.
					string[] labels = ChartDesignerUtilities.GetAxisLabels(group.ChartType);
					for (int i = 0; i < fieldLabels.Length; i++)
					{
						if (i < labels.Length)
						{
							fieldLabels[i].Text = labels[i];
							fieldLabels[i].Visible = true;
							fieldButtons[i].Visible = true;
						}
						else
						{
							fieldLabels[i].Visible = false;
							fieldButtons[i].Visible = false;
						}
					}
				}
			}
		}

		public BindingEditor()
		{
			noneText = C1.Util.Localization.LocalizationManager.GetString("(none)");
			InitializeComponent();

			// Built after InitializeComponent because the label and button fields are null until
			// then.
			fieldLabels = new System.Windows.Forms.Label[] { lblX, lblY, lblY1, lblY2, lblY3 };
			fieldButtons = new SelectionButton[] { btnX, btnY, btnY1, btnY2, btnY3 };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns imageList1, so disposing it releases the label images.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Lays out the five label and button rows 22 pixels apart and wires every button's Click
		/// to OnFieldButtonClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BindingEditor));
			this.lblX = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.lblY = new System.Windows.Forms.Label();
			this.lblY1 = new System.Windows.Forms.Label();
			this.lblY2 = new System.Windows.Forms.Label();
			this.lblY3 = new System.Windows.Forms.Label();
			this.btnX = new SelectionButton();
			this.btnY = new SelectionButton();
			this.btnY1 = new SelectionButton();
			this.btnY2 = new SelectionButton();
			this.btnY3 = new SelectionButton();
			this.SuspendLayout();
			// 
			// lblX
			// 
			this.lblX.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblX.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblX.ImageList = this.imageList1;
			this.lblX.Location = new System.Drawing.Point(0, 21);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(74, 23);
			this.lblX.TabIndex = 12;
			this.lblX.Text = "X";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 20);
			this.label2.TabIndex = 13;
			this.label2.Text = "Data binding";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblY
			// 
			this.lblY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblY.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblY.ImageList = this.imageList1;
			this.lblY.Location = new System.Drawing.Point(0, 43);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(74, 23);
			this.lblY.TabIndex = 15;
			this.lblY.Text = "Y";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblY1
			// 
			this.lblY1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblY1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblY1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblY1.ImageList = this.imageList1;
			this.lblY1.Location = new System.Drawing.Point(0, 65);
			this.lblY1.Name = "lblY1";
			this.lblY1.Size = new System.Drawing.Size(74, 23);
			this.lblY1.TabIndex = 17;
			this.lblY1.Text = "Y1";
			this.lblY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblY2
			// 
			this.lblY2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblY2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblY2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblY2.ImageList = this.imageList1;
			this.lblY2.Location = new System.Drawing.Point(0, 87);
			this.lblY2.Name = "lblY2";
			this.lblY2.Size = new System.Drawing.Size(74, 23);
			this.lblY2.TabIndex = 19;
			this.lblY2.Text = "Y2";
			this.lblY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblY3
			// 
			this.lblY3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblY3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblY3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblY3.ImageList = this.imageList1;
			this.lblY3.Location = new System.Drawing.Point(0, 109);
			this.lblY3.Name = "lblY3";
			this.lblY3.Size = new System.Drawing.Size(74, 23);
			this.lblY3.TabIndex = 21;
			this.lblY3.Text = "Y3";
			this.lblY3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnX
			// 
			this.btnX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnX.Location = new System.Drawing.Point(74, 21);
			this.btnX.Name = "btnX";
			this.btnX.Size = new System.Drawing.Size(126, 23);
			this.btnX.TabIndex = 22;
			this.btnX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnX.SetSelectedValue(null);
			this.btnX.Click += new System.EventHandler(this.OnFieldButtonClick);
			// 
			// btnY
			// 
			this.btnY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnY.Location = new System.Drawing.Point(74, 43);
			this.btnY.Name = "btnY";
			this.btnY.Size = new System.Drawing.Size(126, 23);
			this.btnY.TabIndex = 23;
			this.btnY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY.SetSelectedValue(null);
			this.btnY.Click += new System.EventHandler(this.OnFieldButtonClick);
			// 
			// btnY1
			// 
			this.btnY1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnY1.Location = new System.Drawing.Point(74, 65);
			this.btnY1.Name = "btnY1";
			this.btnY1.Size = new System.Drawing.Size(126, 23);
			this.btnY1.TabIndex = 24;
			this.btnY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY1.SetSelectedValue(null);
			this.btnY1.Click += new System.EventHandler(this.OnFieldButtonClick);
			// 
			// btnY2
			// 
			this.btnY2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnY2.Location = new System.Drawing.Point(74, 87);
			this.btnY2.Name = "btnY2";
			this.btnY2.Size = new System.Drawing.Size(126, 23);
			this.btnY2.TabIndex = 25;
			this.btnY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY2.SetSelectedValue(null);
			this.btnY2.Click += new System.EventHandler(this.OnFieldButtonClick);
			// 
			// btnY3
			// 
			this.btnY3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.btnY3.Location = new System.Drawing.Point(74, 109);
			this.btnY3.Name = "btnY3";
			this.btnY3.Size = new System.Drawing.Size(126, 23);
			this.btnY3.TabIndex = 26;
			this.btnY3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY3.SetSelectedValue(null);
			this.btnY3.Click += new System.EventHandler(this.OnFieldButtonClick);
			// 
			// BindingEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnY3,
				this.btnY2,
				this.btnY1,
				this.btnY,
				this.btnX,
				this.lblY3,
				this.lblY2,
				this.lblY1,
				this.lblY,
				this.label2,
				this.lblX});
			this.Name = "BindingEditor";
			this.Size = new System.Drawing.Size(200, 128);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Applies the field chosen with a button to the matching data array.
		/// </summary>
		private void OnFieldButtonClick(object sender, System.EventArgs e)
		{
			// The drop-down button raises Click only after its list has closed, so the button
			// already holds the new selection here; without a data series the click is ignored.
			if (DataSeries != null)
			{
				ChartDataArray array = null;
				SelectionButton button = sender as SelectionButton;

				// The sender is matched by identity against the five buttons to pick the array.
				if (sender == this.btnX)
					array = DataSeries.X;
				else if (sender == this.btnY)
					array = DataSeries.Y;
				else if (sender == this.btnY1)
					array = DataSeries.Y1;
				else if (sender == this.btnY2)
					array = DataSeries.Y2;
				else if (sender == this.btnY3)
					array = DataSeries.Y3;

				if (array != null && button != null)
				{
					if (button.GetSelectedText() != noneText)
						array.DataField = button.GetSelectedText();
					else
						array.DataField = string.Empty;

					if (!this.suppressEvents)
					{
						array.BindingListChanged(this, null);
						OnDataBindingChanged();
					}
				}
				// Runs even when suppressEvents is set, so the label marks always follow the
				// buttons.
				UpdateLabelImages();
			}
		}

		private void OnDataBindingChanged()
		{
			if (DataBindingChanged != null)
				DataBindingChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Marks the labels of bound arrays with an image.
		/// </summary>
		private void UpdateLabelImages()
		{
			// ImageIndex 0 shows the first image of imageList1 beside a bound array; -1 shows no
			// image.
			for (int i = 0; i < fieldLabels.Length; i++)
			{
				if (fieldButtons[i].GetSelectedText() != noneText)
					fieldLabels[i].ImageIndex = 0;
				else
					fieldLabels[i].ImageIndex = -1;
			}
		}
	}
}

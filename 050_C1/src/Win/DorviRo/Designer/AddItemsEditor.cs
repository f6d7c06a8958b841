/*
 * Lets a user bind up to five data arrays of a chart data series (X, Y, Y1, Y2, Y3) to field
 * names, one label and drop-down button per array. Setting Chart fills every button's list with a
 * placeholder followed by the available field names. Setting DataSeries shows each array's current
 * field, and setting Group relabels or hides rows for the chart type. A click on a button writes
 * its choice back to the matching array and, outside design mode, notifies the array and raises
 * DataBindingChanged.
 */
using System;

namespace C1.Win.DorviRo.Designer
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using C1.Util.Licensing;

	/// <summary>
	/// Editor for the data binding of a <see cref="ChartDataSeries"/>.
	/// </summary>
	internal class BindingEditor : UserControl
	{
		private System.Windows.Forms.Label label2;

		private ChartDataSeries m_ds;
		private DorviRo m_chart;
		private ChartGroup m_cg;

		/// <summary>
		/// Parallel arrays built in the constructor, in the order X, Y, Y1, Y2, Y3, so index i
		/// pairs a label with its button; Group and RefreshImages both rely on this pairing.
		/// </summary>
		private Label[] lbls;
		private DataFieldButton[] btns;

		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblY1;
		private System.Windows.Forms.Label lblY2;
		private System.Windows.Forms.Label lblY3;

		private DataFieldButton btnX;
		private DataFieldButton btnY;
		private DataFieldButton btnY1;
		private DataFieldButton btnY2;
		private DataFieldButton btnY3;
		/// <summary>
		/// When true, a click only stores the field name; the array's BindingListChanged call and
		/// the DataBindingChanged event are skipped.
		/// </summary>
		internal bool _DesignMode;
		private System.Windows.Forms.ImageList imageList1;
		private IContainer components;
		/// <summary>
		/// Placeholder item for an unbound array, replaced by its localized text in the
		/// constructor; a selection equal to this text is stored as an empty DataField.
		/// </summary>
		private string _sNone = "(none)";
		private IDataFieldProvider _dataFieldProvider;

		public event EventHandler DataBindingChanged;

		internal IDataFieldProvider DataFieldProvider
		{
			get { return _dataFieldProvider; }
			set { _dataFieldProvider = value; }
		}

		/// <summary>
		/// Gets/sets the <see cref="DorviRo"/> object to be edited.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),Browsable(false)]
		public DorviRo Chart 
		{
			get { return m_chart; }
			set 
			{
				m_chart = value;
				if (m_chart != null)
				{
					// With a provider, names are requested only when the chart has a DataSource;
					// without one, Utils.GetFieldNames supplies them. A null result leaves a list
					// holding just the placeholder.
					string[] fieldNames = null;
					if (_dataFieldProvider != null)
					{
						if (m_chart.DataSource != null)
							fieldNames = _dataFieldProvider.GetFieldNames(m_chart.DataSource);
					}
					else
					{
						fieldNames = Utils.GetFieldNames(m_chart);
					}

					string[] items = null;
					if (fieldNames != null)
					{
						// Slot 0 is kept for the placeholder, so fields {"A","B"} give
						// {"(none)","A","B"}.
						items = new string[fieldNames.Length + 1];
						fieldNames.CopyTo(items, 1);
					} 
                    else
                    {
					    items = new string[1];
                    } 
					items[0] = _sNone;

					// All five buttons receive the same array instance.
					btnX.Items = items;
					btnY.Items = items;
					btnY1.Items = items;
					btnY2.Items = items;
					btnY3.Items = items;
				}
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ChartDataSeries DataSeries
		{
			get { return m_ds; }
			set 
			{
				m_ds = value;
				if (m_ds != null)
				{
					// An empty DataField is shown as the placeholder, the same form a click writes
					// back for "unbound".
					if (m_ds.X.DataField.Length > 0)
						btnX.Value = m_ds.X.DataField;
					else
						btnX.Value = _sNone;

					if (m_ds.Y.DataField.Length > 0)
						btnY.Value = m_ds.Y.DataField;
					else
						btnY.Value = _sNone;

					if (m_ds.Y1.DataField.Length > 0)
						btnY1.Value = m_ds.Y1.DataField;
					else
						btnY1.Value = _sNone;

					if (m_ds.Y2.DataField.Length > 0)
						btnY2.Value = m_ds.Y2.DataField;
					else
						btnY2.Value = _sNone;

					if (m_ds.Y3.DataField.Length > 0)
						btnY3.Value = m_ds.Y3.DataField;
					else
						btnY3.Value = _sNone;

					RefreshImages();
				}
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ChartGroup Group
		{
			get { return m_cg; }
			set 
			{
				m_cg = value;
				if (m_cg != null)
				{
					string[] arr = Utils.GetArrayNames(m_cg.ChartType);

					// Rows past the count of names returned for the chart type are hidden; three
					// names show the X, Y and Y1 rows with those names as labels and hide Y2 and
					// Y3.
					for (int i=0; i<lbls.Length; i++)
					{
						if (i < arr.Length)
						{
							lbls[i].Text = arr[i];
							lbls[i].Visible = true;
							btns[i].Visible = true;
						}
						else
						{
							lbls[i].Visible = false;
							btns[i].Visible = false;
						}
					}
				}
			}
		}

		public BindingEditor()
		{
			_sNone = C1.Util.Localization.C1Localizer.GetString("(none)");
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, because the control fields stay null until it
			// creates them.
			lbls = new Label[] { lblX, lblY, lblY1, lblY2, lblY3 };
			btns = new DataFieldButton[] { btnX, btnY, btnY1, btnY2, btnY3 };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
			this.btnX = new C1.Win.DorviRo.Designer.DataFieldButton();
			this.btnY = new C1.Win.DorviRo.Designer.DataFieldButton();
			this.btnY1 = new C1.Win.DorviRo.Designer.DataFieldButton();
			this.btnY2 = new C1.Win.DorviRo.Designer.DataFieldButton();
			this.btnY3 = new C1.Win.DorviRo.Designer.DataFieldButton();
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
			this.btnX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnX.Location = new System.Drawing.Point(74, 21);
			this.btnX.Name = "btnX";
			this.btnX.Size = new System.Drawing.Size(126, 23);
			this.btnX.TabIndex = 22;
			this.btnX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnX.Value = null;
			this.btnX.Click += new System.EventHandler(this.btnX_Click);
			// 
			// btnY
			// 
			this.btnY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnY.Location = new System.Drawing.Point(74, 43);
			this.btnY.Name = "btnY";
			this.btnY.Size = new System.Drawing.Size(126, 23);
			this.btnY.TabIndex = 23;
			this.btnY.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY.Value = null;
			this.btnY.Click += new System.EventHandler(this.btnX_Click);
			// 
			// btnY1
			// 
			this.btnY1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnY1.Location = new System.Drawing.Point(74, 65);
			this.btnY1.Name = "btnY1";
			this.btnY1.Size = new System.Drawing.Size(126, 23);
			this.btnY1.TabIndex = 24;
			this.btnY1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY1.Value = null;
			this.btnY1.Click += new System.EventHandler(this.btnX_Click);
			// 
			// btnY2
			// 
			this.btnY2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnY2.Location = new System.Drawing.Point(74, 87);
			this.btnY2.Name = "btnY2";
			this.btnY2.Size = new System.Drawing.Size(126, 23);
			this.btnY2.TabIndex = 25;
			this.btnY2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY2.Value = null;
			this.btnY2.Click += new System.EventHandler(this.btnX_Click);
			// 
			// btnY3
			// 
			this.btnY3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnY3.Location = new System.Drawing.Point(74, 109);
			this.btnY3.Name = "btnY3";
			this.btnY3.Size = new System.Drawing.Size(126, 23);
			this.btnY3.TabIndex = 26;
			this.btnY3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnY3.Value = null;
			this.btnY3.Click += new System.EventHandler(this.btnX_Click);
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

		private void btnX_Click(object sender, System.EventArgs e)
		{
			// With no series assigned, clicks change nothing, including the row images.
			if (DataSeries != null)
			{
				ChartDataArray arr = null;
				DataFieldButton btn = sender as DataFieldButton;

				// All five buttons share this handler; the sender decides which array is written.
				if (sender == btnX)
					arr = DataSeries.X;
				else if (sender == btnY)
					arr = DataSeries.Y;
				else if (sender == btnY1)
					arr = DataSeries.Y1;
				else if (sender == btnY2)
					arr = DataSeries.Y2;
				else if (sender == btnY3)
					arr = DataSeries.Y3;
				if (arr != null && btn != null)
				{
					if (btn.DataField != _sNone)
						arr.DataField = btn.DataField;
					else
						arr.DataField = string.Empty;

					if (!_DesignMode)
					{
						arr.BindingListChanged(this, null);
                        OnDataBindingChanged();
					}
				}
				RefreshImages();
			}
		}

	    private void OnDataBindingChanged()
	    {
            if (DataBindingChanged != null)
                DataBindingChanged(this, EventArgs.Empty);
	    }

		private void RefreshImages()
		{
			for (int i=0; i<lbls.Length; i++)
			{
				// Image 0 marks a bound row; -1 clears the image for rows showing the placeholder.
				if (btns[i].DataField != _sNone)
					lbls[i].ImageIndex = 0;
				else
					lbls[i].ImageIndex = -1;
			}
		}
	}

	internal class DataFieldButton : ListButton
	{
		public DataFieldButton()
		{
		}

		/// <summary>
		/// Copies _lb.Text into the caption on every paint, so the caption matches what DataField
		/// returns.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			this.Text = _lb.Text;
			base.OnPaint (e);
		}

		public string DataField
		{
			get { return _lb.Text; }
		}
	}
}

/*
 * Shows a small top-most tool window that lists a schema's table names and data set names. Picking
 * an item asks the owning SchemaComponentDesigner to select the matching logic component. SetData
 * stores that designer in scd and refills both lists, so it must run before any list selection.
 * The form closes itself soon after the application loses activation. On close it clears the
 * designer's reference, so the next show builds a new form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Data.Design
{
	public class BusinessLogicForm : System.Windows.Forms.Form
	{
		private Label label2;

		private Label label3;

		private ListBox entitiesListBox;

		private ListBox diagramsListBox;

		private Timer timer1;
		private System.ComponentModel.IContainer components;

		private SchemaComponentDesigner scd;

		public BusinessLogicForm()
		{
			InitializeComponent();
			// add designer localization support
			C1.Util.Localization.Localizer.LocalizeControl(this, components);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.label3 = new System.Windows.Forms.Label();
            this.entitiesListBox = new System.Windows.Forms.ListBox();
            this.diagramsListBox = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 152);
            this.label3.Name = "diagramsLabel";
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "DataSets:";
            // 
            // entitiesListBox
            // 
            this.entitiesListBox.IntegralHeight = false;
            this.entitiesListBox.Location = new System.Drawing.Point(0, 17);
            this.entitiesListBox.Name = "entitiesListBox";
            this.entitiesListBox.Size = new System.Drawing.Size(272, 135);
            this.entitiesListBox.Sorted = true;
            this.entitiesListBox.TabIndex = 1;
            this.entitiesListBox.SelectedIndexChanged += new System.EventHandler(this.entitiesListBox_SelectedIndexChanged);
            // 
            // diagramsListBox
            // 
            this.diagramsListBox.IntegralHeight = false;
            this.diagramsListBox.Location = new System.Drawing.Point(0, 170);
            this.diagramsListBox.Name = "diagramsListBox";
            this.diagramsListBox.Size = new System.Drawing.Size(272, 135);
            this.diagramsListBox.Sorted = true;
            this.diagramsListBox.TabIndex = 2;
            this.diagramsListBox.SelectedIndexChanged += new System.EventHandler(this.diagramsListBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Name = "entitiesLabel";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 0;
            this.label2.Text = "Tables:";
            // 
            // timer1
            // 
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // BusinessLogicForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(274, 311);
            this.Controls.Add(this.diagramsListBox);
            this.Controls.Add(this.entitiesListBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BusinessLogicForm";
            this.Text = "Business Logic Events";
            this.TopMost = true;
            this.Closed += new System.EventHandler(this.BusinessLogicForm_Closed);
            this.ResumeLayout(false);

		}
		#endregion


		private void entitiesListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when no item is selected, and then there is no name to look up.
			if (entitiesListBox.SelectedIndex == -1)
				return;

			// Tables pass false, which SelectComponent matches against C1TableLogic.Table. Data
			// sets pass true and are matched against C1DataSetLogic.DataSetDef.
			scd.SelectComponent(false, (string)entitiesListBox.Items[entitiesListBox.SelectedIndex]);
		}

		private void diagramsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (diagramsListBox.SelectedIndex == -1)
				return;

			scd.SelectComponent(true, (string)diagramsListBox.Items[diagramsListBox.SelectedIndex]);
		}

		internal void SetData(SchemaComponentDesigner designer, string component_name, ArrayList tables,
			ArrayList datasets)
		{
			scd = designer ;
			this.Text = component_name + DesignStrings.TitleSuffix ;

			entitiesListBox.Items.Clear();
			diagramsListBox.Items.Clear();

			foreach(string s  in tables)
				entitiesListBox.Items.Add(s) ;

			foreach (string s in datasets)
				diagramsListBox.Items.Add(s);
		}

		private void BusinessLogicForm_Closed(object sender, EventArgs e)
		{
			scd.BusinessLogicFormObj = null;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			Close() ;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			const int WM_ACTIVATEAPP	= 0x001C;
			// WM_ACTIVATEAPP with a zero WParam means this application is losing activation. The
			// 10 ms timer then starts and its first tick closes the form. A nonzero WParam stops
			// the timer again.
			if (m.Msg == WM_ACTIVATEAPP) 
				timer1.Enabled = m.WParam.Equals(IntPtr.Zero);
			base.WndProc(ref m);
		}

	}
}

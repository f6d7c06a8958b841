/*
 * Tool window listing table names and data set definition names in two sorted list boxes; choosing
 * an entry asks the owning SchemaComponentDesigner to select the matching logic component. Setup
 * must run before any selection, since both handlers call the designer it stores. The window
 * closes itself shortly after message 28 arrives with a zero WParam, and on closing clears the
 * designer's reference to it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Data.Design
{
	public class BusinessLogicForm : System.Windows.Forms.Form
	{
		private SchemaComponentDesigner _designer;
        private System.Windows.Forms.Label entitiesLabel;
        private System.Windows.Forms.Label diagramsLabel;
        private System.Windows.Forms.ListBox entitiesListBox;
        private System.Windows.Forms.ListBox diagramsListBox;
        private System.Windows.Forms.Timer _hideTimer;
		private System.ComponentModel.IContainer components;
		public BusinessLogicForm()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.diagramsLabel = new System.Windows.Forms.Label();
            this.entitiesListBox = new System.Windows.Forms.ListBox();
            this.diagramsListBox = new System.Windows.Forms.ListBox();
            this.entitiesLabel = new System.Windows.Forms.Label();
            this._hideTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // diagramsLabel
            // 
            this.diagramsLabel.Location = new System.Drawing.Point(0, 152);
            this.diagramsLabel.Name = "diagramsLabel";
            this.diagramsLabel.Size = new System.Drawing.Size(100, 16);
            this.diagramsLabel.TabIndex = 1;
            this.diagramsLabel.Text = "DataSets:";
            // 
            // entitiesListBox
            // 
            this.entitiesListBox.IntegralHeight = false;
            this.entitiesListBox.Location = new System.Drawing.Point(0, 17);
            this.entitiesListBox.Name = "entitiesListBox";
            this.entitiesListBox.Size = new System.Drawing.Size(272, 135);
            this.entitiesListBox.Sorted = true;
            this.entitiesListBox.TabIndex = 1;
            this.entitiesListBox.SelectedIndexChanged += new System.EventHandler(this.OnEntitiesSelectedIndexChanged);
            // 
            // diagramsListBox
            // 
            this.diagramsListBox.IntegralHeight = false;
            this.diagramsListBox.Location = new System.Drawing.Point(0, 170);
            this.diagramsListBox.Name = "diagramsListBox";
            this.diagramsListBox.Size = new System.Drawing.Size(272, 135);
            this.diagramsListBox.Sorted = true;
            this.diagramsListBox.TabIndex = 2;
            this.diagramsListBox.SelectedIndexChanged += new System.EventHandler(this.OnDiagramsSelectedIndexChanged);
            // 
            // entitiesLabel
            // 
            this.entitiesLabel.Name = "entitiesLabel";
            this.entitiesLabel.Size = new System.Drawing.Size(80, 16);
            this.entitiesLabel.TabIndex = 0;
            this.entitiesLabel.Text = "Tables:";
            // 
            // _hideTimer
            // 
            this._hideTimer.Interval = 10;
            this._hideTimer.Tick += new System.EventHandler(this.OnHideTimerTick);
            // 
            // BusinessLogicForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(274, 311);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.diagramsListBox,
            this.entitiesListBox,
            this.diagramsLabel,
            this.entitiesLabel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BusinessLogicForm";
            this.Text = "Business Logic Events";
            this.TopMost = true;
            this.Closed += new System.EventHandler(this.OnClosed);
            this.ResumeLayout(false);

        }
        private void OnEntitiesSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A cleared selection (index -1) is ignored rather than passed to the designer.
            if (this.entitiesListBox.SelectedIndex == -1) { return; }

            _designer.SelectComponentByTable(false, (string)this.entitiesListBox.Items[this.entitiesListBox.SelectedIndex]);
        }
        private void OnDiagramsSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.diagramsListBox.SelectedIndex == -1) { return; }

            _designer.SelectComponentByTable(true, (string)this.diagramsListBox.Items[this.diagramsListBox.SelectedIndex]);
        }
		internal void Setup(SchemaComponentDesigner designer, string name, ArrayList entities, ArrayList schemas) {
			_designer = designer;
			this.Text = name + " - Business Logic Events";
			this.entitiesListBox.Items.Clear();
			this.diagramsListBox.Items.Clear();
			foreach(string s in entities) {
				this.entitiesListBox.Items.Add(s);
			}
			foreach(string s in schemas) {
				this.diagramsListBox.Items.Add(s);
			}
		}

		private void OnClosed(object sender, System.EventArgs e)
		{
			_designer.BusinessLogicForm = null;
		}

		private void OnHideTimerTick(object sender, System.EventArgs e) {
			this.Close();
		}

		protected override void WndProc(ref Message m) {
			// The close is deferred through the 10 ms timer instead of happening inside message
			// handling; message 28 with a nonzero WParam before the tick disables the timer and
			// cancels the close.
			if (m.Msg == 28) {
				_hideTimer.Enabled = m.WParam.Equals(IntPtr.Zero);
			}
			base.WndProc (ref m);
		}
	}
}

/*
 * Lets a designer panel edit a schema connection object: a text box holds its connection string, a
 * property grid shows the object and a label shows its connection type. Assigning SchemaObject
 * stores the connection and calls RefreshObjectInfo to load these controls. After that, typing in
 * the box or accepting the data link dialog opened by the "..." button writes the string back.
 * prevValue holds the last string loaded or written and seeds the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ADODB;
using Interop.Msdasc;
using C1.Data.SchemaObjects;
using System.Drawing.Design;
using System.Data.OleDb;


namespace C1.Data.Designer.Gui
{
	public class ConnectionDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		/// <summary>
		/// Last connection string read from the connection or taken from the dialog; when the box
		/// is not empty it is the dialog's starting value.
		/// </summary>
		private string prevValue = "";
        private Panel panel1;
        private Label label1;
        private Splitter splitter1;
        private Panel panel2;
        private Panel panel3;
        private Label label2;
        private TextBox textConnString;
        private Button btnEditConnString;
        private PropertyGrid pgdProps;
        private Label label6;
        private Label labelConnectionType;
		private System.ComponentModel.Container components;
		private C1.Data.SchemaObjects.Connection connection;

		#region Ctor
		public ConnectionDesignerCtrl()
		{
			InitializeComponent();

			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

			AllowPreview = false;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region " Properties "
		public override object SchemaObject
		{
			get
			{
				return base.SchemaObject;
			}
			set
			{
				base.SchemaObject = value;

				// Any other object clears the field, so the "..." button handler then returns at
				// once.
				if (value is C1.Data.SchemaObjects.Connection)
				{
					connection = (C1.Data.SchemaObjects.Connection)value;
					RefreshObjectInfo();
				}
				else
				{
					connection = null;
				}
			}
		}
        #endregion

		#region Generated Code
        private void InitializeComponent()
        {
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pgdProps = new System.Windows.Forms.PropertyGrid();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.textConnString = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelConnectionType = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnEditConnString = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panelDesign.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDesign
            // 
            this.panelDesign.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel2,
            this.splitter1,
            this.panel1});
            // 
            // panelPreview
            // 
            this.panelPreview.Location = new System.Drawing.Point(344, 8);
            this.panelPreview.Size = new System.Drawing.Size(248, 328);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 64);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(600, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pgdProps,
            this.panel3});
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 67);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(600, 301);
            this.panel2.TabIndex = 2;
            // 
            // pgdProps
            // 
            this.pgdProps.CommandsVisibleIfAvailable = true;
            this.pgdProps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgdProps.LargeButtons = false;
            this.pgdProps.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgdProps.Location = new System.Drawing.Point(0, 24);
            this.pgdProps.Name = "pgdProps";
            this.pgdProps.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.pgdProps.Size = new System.Drawing.Size(600, 277);
            this.pgdProps.TabIndex = 1;
            this.pgdProps.Text = "propertyGrid1";
            this.pgdProps.ViewBackColor = System.Drawing.SystemColors.Window;
            this.pgdProps.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.pgdProps.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgdProps_PropertyValueChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label2});
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(600, 24);
            this.panel3.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.TabIndex = 0;
            this.label2.Text = "Properties:";
            // 
            // textConnString
            // 
            this.textConnString.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.textConnString.Location = new System.Drawing.Point(8, 30);
            this.textConnString.Name = "textConnString";
            this.textConnString.Size = new System.Drawing.Size(556, 20);
            this.textConnString.TabIndex = 1;
            this.textConnString.Text = "";
            this.textConnString.TextChanged += new System.EventHandler(this.textConnString_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelConnectionType,
            this.label6,
            this.btnEditConnString,
            this.textConnString,
            this.label1});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 64);
            this.panel1.TabIndex = 0;
            // 
            // labelConnectionType
            // 
            this.labelConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelConnectionType.Location = new System.Drawing.Point(464, 8);
            this.labelConnectionType.Name = "labelConnectionType";
            this.labelConnectionType.Size = new System.Drawing.Size(128, 16);
            this.labelConnectionType.TabIndex = 15;
            this.labelConnectionType.Text = "OLE DB";
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.Location = new System.Drawing.Point(360, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 16);
            this.label6.TabIndex = 14;
            this.label6.Text = "Connection type:";
            // 
            // btnEditConnString
            // 
            this.btnEditConnString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditConnString.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnEditConnString.Location = new System.Drawing.Point(564, 30);
            this.btnEditConnString.Name = "btnEditConnString";
            this.btnEditConnString.Size = new System.Drawing.Size(22, 22);
            this.btnEditConnString.TabIndex = 2;
            this.btnEditConnString.Text = "...";
            this.btnEditConnString.Click += new System.EventHandler(this.btnEditConnString_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Connection string:";
            // 
            // ConnectionDesignerCtrl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panelPreview,
            this.panelDesign});
            this.Name = "ConnectionDesignerCtrl";
            this.Size = new System.Drawing.Size(376, 288);
            this.panelDesign.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region " RefreshObjectinfo "
		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo(captionOnly);

			if (!captionOnly)
			{
				// InitDone is cleared while the controls are filled, so setting
				// textConnString.Text does not write back into the connection through
				// textConnString_TextChanged, and is then restored to its saved value.
				bool oldInitDone = InitDone;
				InitDone = false;

				prevValue = connection.ConnectionString;
				textConnString.Text = connection.ConnectionString;

				pgdProps.SelectedObject = connection;

                labelConnectionType.Text = connection.ConnectionTypeName;

				InitDone = oldInitDone;
			}
		}
		#endregion

		#region " Event Handling "
		private void textConnString_TextChanged(object sender, System.EventArgs e)
		{
			if (InitDone)
			{
				connection.ConnectionString = textConnString.Text;
				prevValue = connection.ConnectionString;
			}
		}

		private void btnEditConnString_Click(object sender, System.EventArgs e)
		{
			if (connection == null)
				return;

            ConnectionTypeEnum connType = connection.ConnectionType;

            // SQL Server CE connections get an information message and no dialog.
            if (connType == ConnectionTypeEnum.SqlServerCe)
            {
                MessageBox.Show(Consts.sprovideridentifierfailure, Consts.sprovideridentifierfailuretitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

			// Show dialog
            Object objDSL = new DataLinksClass();
            Object objConn = new ConnectionClass();
            ADODB.Connection cnn = (ADODB.Connection)objConn;

            // The ADODB connection carries the string into the data link dialog and back out of
            // it.
            IDataSourceLocator dsl = (IDataSourceLocator)objDSL;

            // use existing connection values as dialog initializers
            string strConn;
			// Init the connection object
			if (textConnString.Text.Length == 0)
			{
				strConn = connection.GetInitialOleDbConnectionString;
			}
			else
			{
				// A non-empty box starts the dialog from prevValue, adjusted for the connection
				// type.
				strConn = C1.Data.SchemaObjects.Connection.InitConnectionStringBeforeEditing(prevValue, connType);
			}
            cnn.ConnectionString = strConn;
            bool edited;
            try
            {
                edited = dsl.PromptEdit(ref objConn);
            }
            catch
            {
				// If the prompt throws with the prepared string, it is retried once with the
				// initial OLE DB string; an exception from this second call is not caught.
				strConn = connection.GetInitialOleDbConnectionString;
				cnn.ConnectionString = strConn;
				edited = dsl.PromptEdit(ref objConn);
            }

            // Cancelling the dialog leaves the text box and the connection unchanged.
            if (!edited)
                return;

            strConn = cnn.ConnectionString;

            if (strConn != null)
            {
                if (connType == ConnectionTypeEnum.OleDb)
                {
                    string strSearch = Messages.ExtendedPropertiesPrefix;

                    int intPos = strConn.IndexOf(strSearch);
                    if (intPos > -1)
                    {
                        intPos += strSearch.Length;
                        // For OLE DB only the text after the prefix is kept, minus its final
                        // character: for a 40-character string whose prefix ends at index 25,
                        // Substring(25, 14) keeps indices 25 to 38.
                        strConn = strConn.Substring(intPos, strConn.Length - intPos - 1);
                    }
                }
				prevValue = strConn;
				// While InitDone is set, assigning the box fires textConnString_TextChanged, which
				// stores the filtered string in the connection.
				textConnString.Text = C1.Data.SchemaObjects.Connection.FilterConnectionString(strConn, connType);
			}
		}

		private void pgdProps_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Sync description
			if (e.ChangedItem.PropertyDescriptor.Name == "Description")
			{
				// Assigning the same object again makes the description control reload it, so an
				// edited Description shows there at once.
				if (MainForm.Instance.DescriptionCtrl.SelectedObject == pgdProps.SelectedObject)
				{
					// Effectively refresh description control
					MainForm.Instance.DescriptionCtrl.SelectedObject = pgdProps.SelectedObject;
				}
			}
		}
		#endregion
    }
}

/*
 * A user control for choosing an existing schema connection or describing a new one by provider
 * type and connection string, which then returns a `Connection` object. The constructor fills both
 * combo boxes, and the resulting selection events set up the rest of the control. Picking a schema
 * connection copies its type and string and locks the editing controls. Changing the type refills
 * the import-object list and the recent-connection dropdown. The "..." button edits the string
 * through the OLE DB Data Link dialog. `SelectedConnection` and `AddRecentConnection` read the
 * same controls and write to the shared `MainForm.SchemaInfo` and
 * `MainForm.Instance.RecentConnections`.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using C1.Util.Localization;
using C1.Data;
using C1.Data.SchemaObjects;
using System.Drawing.Drawing2D;
using static C1.Data.Design.SchemaImporter;

namespace C1.Data.Designer.Gui
{
	public class DBConnectionCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Editable combo whose dropdown lists recent connections of the current type. Its `Text`
		/// is the connection string that `ConnectionString`, `SelectedConnection` and
		/// `AddRecentConnection` read.
		/// </summary>
		private C1.Data.Designer.Common.C1IntelliComboBox textConnStr;
		/// <summary>
		/// One-shot timer that `textConnStr_Click` arms on a first click. `Load` sets its interval
		/// to the system double-click time.
		/// </summary>
		private System.Windows.Forms.Timer timerDoubleClick;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox comboConnectionType;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Index 0 holds the fixed entry added in the constructor. Schema connection i sits at
        /// index i+1, because `LoadConnectionNames` appends after that entry.
        /// </summary>
        internal System.Windows.Forms.ComboBox cmbConnections;
        private System.Windows.Forms.CheckBox checkCreateConnection;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.TextBox txtTimeout;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnBuilder;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.CheckedListBox importObjectsList;
        private System.Windows.Forms.Label label7;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

        public DBConnectionCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Runs after `InitializeComponent` so the controls and components it localizes already
            // exist.
            ResourceLocalizer.LocalizeControl(this, this.components);

            // Inside the Forms designer the lists stay empty and `MainForm` is never touched.
            if (!this.DesignMode)
            {
                this.cmbConnections.Items.Add(Consts.strAddExistingConnection);
                // Raises `comboConnNew_SelectedIndexChanged`, which clears the string and enables
                // the editing controls.
                this.cmbConnections.SelectedIndex = 0;

                // The combo is `Sorted`, so display order is alphabetical rather than insertion
                // order. `ConnectionType` therefore matches on `Text`, never on index.
                this.comboConnectionType.Items.Add(Messages.CustomProviderName);
                this.comboConnectionType.Items.Add(Messages.OleDbProviderName);
                this.comboConnectionType.Items.Add(Messages.SqlServerProviderName);
                this.comboConnectionType.Items.Add(Messages.SqlServerCeProviderName);
                this.comboConnectionType.Items.Add(Messages.OracleProviderName);
                this.comboConnectionType.Items.Add(Messages.MicrosoftOracleProviderName);

                // Raises `comboConnType_SelectedIndexChanged`, which fills the import-object list
                // and the recent dropdown for OleDb.
                this.comboConnectionType.SelectedItem = Messages.OleDbProviderName;

                this.LoadConnectionNames();
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.btnBuilder = new System.Windows.Forms.Button();
            this.checkCreateConnection = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.comboConnectionType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textConnStr = new C1.Data.Designer.Common.C1IntelliComboBox(this.components);
            this.cmbConnections = new System.Windows.Forms.ComboBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTimeout = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.importObjectsList = new System.Windows.Forms.CheckedListBox();
            this.timerDoubleClick = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBuilder
            // 
            this.btnBuilder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBuilder.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBuilder.Location = new System.Drawing.Point(344, 48);
            this.btnBuilder.Name = "btnBuilder";
            this.btnBuilder.Size = new System.Drawing.Size(22, 21);
            this.btnBuilder.TabIndex = 3;
            this.btnBuilder.Text = "...";
            this.btnBuilder.Click += new System.EventHandler(this.btnBuilder_Click);
            // 
            // checkCreateConnection
            // 
            this.checkCreateConnection.Checked = true;
            this.checkCreateConnection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCreateConnection.Location = new System.Drawing.Point(16, 72);
            this.checkCreateConnection.Name = "checkCreateConnection";
            this.checkCreateConnection.Size = new System.Drawing.Size(200, 16);
            this.checkCreateConnection.TabIndex = 4;
            this.checkCreateConnection.Text = "Save connection in schema";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 192);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(192, 16);
            this.label4.TabIndex = 12;
            this.label4.Text = "&Import objects:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.comboConnectionType);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.textConnStr);
            this.panel1.Controls.Add(this.cmbConnections);
            this.panel1.Controls.Add(this.checkCreateConnection);
            this.panel1.Controls.Add(this.txtUserName);
            this.panel1.Controls.Add(this.txtPassword);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtTimeout);
            this.panel1.Controls.Add(this.btnBuilder);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(384, 208);
            this.panel1.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 32);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(112, 16);
            this.label7.TabIndex = 13;
            this.label7.Text = "Connection string:";
            // 
            // comboConnectionType
            // 
            this.comboConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboConnectionType.Location = new System.Drawing.Point(192, 96);
            this.comboConnectionType.Name = "comboConnectionType";
            this.comboConnectionType.Size = new System.Drawing.Size(176, 21);
            this.comboConnectionType.Sorted = true;
            this.comboConnectionType.TabIndex = 5;
            this.comboConnectionType.SelectedIndexChanged += new System.EventHandler(this.comboConnType_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 16);
            this.label6.TabIndex = 12;
            this.label6.Text = "Connection type:";
            // 
            // textConnStr
            // 
            this.textConnStr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textConnStr.Location = new System.Drawing.Point(16, 48);
            this.textConnStr.Name = "textConnStr";
            this.textConnStr.Size = new System.Drawing.Size(328, 21);
            this.textConnStr.TabIndex = 2;
            this.textConnStr.Click += new System.EventHandler(this.textConnStr_Click);
            // 
            // cmbConnections
            // 
            this.cmbConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConnections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnections.DropDownWidth = 304;
            this.cmbConnections.Location = new System.Drawing.Point(128, 11);
            this.cmbConnections.Name = "comboConnections";
            this.cmbConnections.Size = new System.Drawing.Size(240, 21);
            this.cmbConnections.TabIndex = 1;
            this.cmbConnections.SelectedIndexChanged += new System.EventHandler(this.comboConnNew_SelectedIndexChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.Location = new System.Drawing.Point(192, 120);
            this.txtUserName.Name = "textUserName";
            this.txtUserName.Size = new System.Drawing.Size(176, 20);
            this.txtUserName.TabIndex = 7;
            this.txtUserName.Text = "";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(192, 144);
            this.txtPassword.Name = "textPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(176, 20);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Connection:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 120);
            this.label2.Name = "label2";
            this.label2.TabIndex = 6;
            this.label2.Text = "&User name:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 144);
            this.label3.Name = "label3";
            this.label3.TabIndex = 8;
            this.label3.Text = "&Password:";
            // 
            // txtTimeout
            // 
            this.txtTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimeout.Location = new System.Drawing.Point(192, 168);
            this.txtTimeout.Name = "textTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(176, 20);
            this.txtTimeout.TabIndex = 11;
            this.txtTimeout.Text = "";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 168);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(128, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Connection &timeout:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.importObjectsList);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 208);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(384, 56);
            this.panel2.TabIndex = 2;
            // 
            // importObjectsList
            // 
            this.importObjectsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importObjectsList.ColumnWidth = 120;
            this.importObjectsList.IntegralHeight = false;
            this.importObjectsList.Location = new System.Drawing.Point(8, 0);
            this.importObjectsList.Name = "checkedListBox1";
            this.importObjectsList.Size = new System.Drawing.Size(368, 56);
            this.importObjectsList.TabIndex = 13;
            this.importObjectsList.ThreeDCheckBoxes = true;
            // 
            // timerDoubleClick
            // 
            this.timerDoubleClick.Tick += new System.EventHandler(this.timerDoubleClick_Tick);
            // 
            // DBConnectionCtrl
            // 
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "DBConnectionCtrl";
            this.Size = new System.Drawing.Size(384, 264);
            this.Load += new System.EventHandler(this.DBConnectionCtrl_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Refuses while the dialog is already open, and also for SqlServerCe and Custom types.
        /// Otherwise it seeds an ADODB connection, shows the Data Link editor, and copies the
        /// accepted result into the string, user and password fields.
        /// </summary>
        private void btnBuilder_Click(object sender, System.EventArgs e)
        {
            // `usingExistConnection` is true only while `PromptEdit` runs, so a click that arrives
            // then shows a message instead of a second dialog.
            if(usingExistConnection)
            {
                MessageBox.Show(Consts.strNoChangeForExistConnection, Consts.strNoChangeCaption, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ConnectionTypeEnum connType = this.ConnectionType;
            if (connType == ConnectionTypeEnum.SqlServerCe)
            {
                MessageBox.Show(Consts.strSupportedProviders, Consts.strNoChangeCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            else if (connType == ConnectionTypeEnum.Custom)
            {
                MessageBox.Show(Consts.strCustomConnectionCantModify, Consts.strNoChangeCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Kept as `object` because `PromptEdit` takes the connection by `ref object`; `conn`
            // is a typed view of the same instance.
            object connObj = new ADODB.ConnectionClass();
            ADODB.Connection conn = (ADODB.Connection)connObj;

            Interop.Msdasc.DataLinksClass dlg = new Interop.Msdasc.DataLinksClass();
            Interop.Msdasc.IDataSourceLocator dl = dlg as Interop.Msdasc.IDataSourceLocator;

            // Text already typed seeds the dialog. Otherwise a default provider string is chosen
            // per type, and plain OleDb falls to the Jet provider string.
            if (this.textConnStr.Text.Length != 0)
                conn.ConnectionString = this.textConnStr.Text;

            else
                if (connType == ConnectionTypeEnum.Oracle
                    || connType == ConnectionTypeEnum.MSOracle)
                conn.ConnectionString = CommonConst.strOracleProvider;

            else if (connType == ConnectionTypeEnum.SqlServer)
                conn.ConnectionString = CommonConst.strSqlServerProvider;

            else if (connType == ConnectionTypeEnum.SqlServerCe)
                conn.ConnectionString = CommonConst.strSqlServerCeProvider;

            else
                conn.ConnectionString = CommonConst.strJetProvider;

            bool bOK = false;

            // If the first `PromptEdit` throws, the catch retries once with an empty string. An
            // exception from that retry reaches the caller after the finally block has run.
            try
            {
                this.usingExistConnection = true;
                bOK = dl.PromptEdit(ref connObj);
            }

            catch
            {
                this.usingExistConnection = true;
                conn.ConnectionString = "";
                bOK = dl.PromptEdit(ref connObj);
            }

            finally
            {
                this.usingExistConnection = false;

                // When the dialog is not accepted, the string is set to null so the block below
                // leaves the fields unchanged.
                if (!bOK)
                    conn.ConnectionString = null;
            }

            if (conn.ConnectionString != null)
            {
                // Only non-empty keyword results overwrite the user and password boxes, so values
                // typed earlier survive when the returned string lacks those keywords.
                this.textConnStr.Text =
                    Connection.FilterConnectionString(conn.ConnectionString, connType);

                string strUID = Connection.FilterKeywords(conn.ConnectionString, new string[] { "User ID" }, true);
                if(strUID.Length > 0)
                {
                    txtUserName.Text = strUID.Trim();
                }

                string strPwd = Connection.FilterKeywords(conn.ConnectionString, new string[] { "Password" }, true);
                if (strPwd.Length > 0)
                {
                    txtPassword.Text = strPwd.Trim();
                }
            }
        }

        /// <summary>
        /// Index 0 clears the string and unlocks editing. Any other index loads that schema
        /// connection and locks the builder, type, string and save checkbox. The save checkbox is
        /// unchecked, so `SelectedConnection` returns the schema object instead of building a new
        /// one.
        /// </summary>
        private void comboConnNew_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(this.cmbConnections.SelectedIndex == 0)
            {
                this.textConnStr.Text = "";
                
                this.btnBuilder.Enabled = true;
                this.checkCreateConnection.Enabled = true;
                this.textConnStr.Enabled = true;
                this.comboConnectionType.Enabled = true;
            }

            else
            {
                // Looked up by name; the null check covers a name that no longer matches.
                C1.Data.SchemaObjects.Connection connSelected = MainForm.SchemaInfo.Connections[this.cmbConnections.SelectedItem.ToString()];
                if (connSelected != null)
                {
                    // Setting `SelectedItem` raises the type handler, which refills the import and
                    // recent lists. A type name outside the six entries leaves no selection, and
                    // `ConnectionType` then reports OleDb.
                    if (this.comboConnectionType.Items.Contains(connSelected.ConnectionTypeName))
                    {
                        this.comboConnectionType.SelectedItem = connSelected.ConnectionTypeName;
                    }

                    else
                    {
                        this.comboConnectionType.SelectedIndex = -1;
                    }

                    this.textConnStr.Text = connSelected.ConnectionString;
                    this.textConnStr.Invalidate();
                }

                this.btnBuilder.Enabled = false;
                this.comboConnectionType.Enabled = false;
                this.checkCreateConnection.Checked = false;
                this.checkCreateConnection.Enabled = false;
                this.textConnStr.Enabled = false;
            }
        }

        /// <summary>
        /// Maps the displayed provider name to the enum. Any unmatched text, including empty after
        /// `SelectedIndex` = -1, yields OleDb.
        /// </summary>
        public ConnectionTypeEnum ConnectionType
        {
            get
            {
                if (this.comboConnectionType.Text == Messages.SqlServerProviderName)
                    return ConnectionTypeEnum.SqlServer;
                else if (this.comboConnectionType.Text == Messages.SqlServerCeProviderName)
                    return ConnectionTypeEnum.SqlServerCe;
                else if (this.comboConnectionType.Text == Messages.OracleProviderName)
                    return ConnectionTypeEnum.Oracle;
                else if (this.comboConnectionType.Text == Messages.MicrosoftOracleProviderName)
                    return ConnectionTypeEnum.MSOracle;
                else if (this.comboConnectionType.Text == Messages.CustomProviderName)
                    return ConnectionTypeEnum.Custom;
                else
                    return ConnectionTypeEnum.OleDb;
            }
        }

	    /// <summary>
	    /// Index 0 returns the typed text. Otherwise the combo text is looked up in the schema
	    /// connections, and an empty string is returned when no name matches.
	    /// </summary>
	    public string ConnectionString
		{
			get
			{
				if(this.cmbConnections.SelectedIndex == 0)
					return this.textConnStr.Text;

				int n = MainForm.SchemaInfo.Connections.IndexOf(this.cmbConnections.Text);
				if(n > -1)
					return MainForm.SchemaInfo.Connections[n].ConnectionString;

				return "";
			}
		}

		/// <summary>
		/// When the save box is checked, every read builds a new connection of the chosen type with
		/// a unique name. Each such read also sets the designer dirty flag and refreshes the
		/// connection nodes, so callers should read it once. When unchecked, it returns the schema
		/// connection named by the selected item.
		/// </summary>
		public Connection SelectedConnection
		{
			get
			{
				if( this.checkCreateConnection.Checked )
				{
					Connection newConn = null;
                    switch (this.ConnectionType)
                    {
                        case ConnectionTypeEnum.SqlServer:
                            newConn = new C1SqlServerConnection(MainForm.SchemaInfo);
                            break;

                        case ConnectionTypeEnum.SqlServerCe:
                            newConn = new C1SqlServerCeConnection(MainForm.SchemaInfo);
                            break;

                        case ConnectionTypeEnum.Oracle:
                            newConn = new C1OracleConnection(MainForm.SchemaInfo);
                            break;

                        case ConnectionTypeEnum.MSOracle:
                            newConn = new C1MSOracleConnection(MainForm.SchemaInfo);
                            break;

                        case ConnectionTypeEnum.Custom:
                            newConn = new C1CustomConnection(MainForm.SchemaInfo);
                            break;

                        default:
                            newConn = new C1OleDbConnection(MainForm.SchemaInfo);
                            break;
                    }

					newConn.ConnectionString = this.textConnStr.Text;
					// The name is made unique against `SchemaInfo.Connections` from the
					// `Consts.strConnection` base. This getter does not add the object to that
					// collection itself.
					newConn.Name = Schema.GetUniqueName(MainForm.SchemaInfo.Connections,
						Consts.strConnection + "_", Consts.strConnection);
					MainForm.SchemaDesigner.SetDirtyFlag(true);
					MainForm.SchemaDesigner.RefreshConnectionNodes();

					return newConn;
				}

				else
				{
					// `SelectedIndex` -1 returns null; any other index returns whatever the name
					// lookup yields.
					if( this.cmbConnections.SelectedIndex > -1 )
					{
						string connName = this.cmbConnections.SelectedItem.ToString();
						Connection conn = MainForm.SchemaInfo.Connections[connName];
						return conn;
					}

					return null;
				}
			}
		}

		/// <summary>
		/// Records a connection in the recent list. It clones `conn`, or when `conn` is null builds
		/// one from the current type and text.
		/// </summary>
		internal void AddRecentConnection(Connection conn)
		{
			// Determine whether or not to add the specified connection to the list of recently used ones...

            Connection newConn = null;

			if( null != conn )
				newConn = conn.Clone() as Connection;
			else
			{
                switch (this.ConnectionType)
                {
                    case ConnectionTypeEnum.SqlServer:
                        newConn = new C1SqlServerConnection();
                        break;

                    case ConnectionTypeEnum.SqlServerCe:
                        newConn = new C1SqlServerCeConnection();
                        break;

                    case ConnectionTypeEnum.Oracle:
                        newConn = new C1OracleConnection();
                        break;

                    case ConnectionTypeEnum.MSOracle:
                        newConn = new C1MSOracleConnection();
                        break;

                    case ConnectionTypeEnum.Custom:
                        newConn = new C1CustomConnection();
                        break;

                    default:
                        newConn = new C1OleDbConnection();
                        break;
                }


                newConn.ConnectionString = this.textConnStr.Text;
			}

			if (null != newConn)
			{
				// A duplicate is one with the same runtime type and an identical string; finding
				// one aborts the add.
				for (int i = 0; i < MainForm.Instance.RecentConnections.Count; ++i)
				{
					if (MainForm.Instance.RecentConnections[i].GetType() == newConn.GetType() &&
						MainForm.Instance.RecentConnections[i].ConnectionString == newConn.ConnectionString)
					{
						newConn = null;
						break;
					}
				}

				if (null != newConn)
				{
					// The name is made unique among recent connections, based on the connection's
					// own description.
					newConn.Name = Schema.GetUniqueName(MainForm.Instance.RecentConnections, newConn.ConnectionStringDesc, newConn.ConnectionStringDesc);

					// Maintain a limited number of recently used connections per connection type.
					for (int nInstance = 0, nCount = 0; nInstance < MainForm.Instance.RecentConnections.Count; )
					{
						if (MainForm.Instance.RecentConnections[nInstance].ConnectionType != newConn.ConnectionType)
						{
							++nInstance;
							continue;
						}

						// This loop caps entries of the same type. Example with a cap of 3 and
						// four same-type entries: counts 1 and 2 are kept, while counts 3 and 4
						// are removed. Adding the new connection then leaves 3. With a cap of 1,
						// every existing entry of that type is removed. Earlier entries survive
						// and later ones are dropped.
						if (++nCount >= MainForm.Instance.Options.RecentConnectionsCount)
							MainForm.Instance.RecentConnections.RemoveAt(nInstance);
						else
							++nInstance;
					}

					MainForm.Instance.RecentConnections.Add(newConn);
				}
			}
        }
        
        /// <summary>
        /// Appends without clearing, so a second call would list each name twice.
        /// </summary>
        internal void LoadConnectionNames()
        {
            if (MainForm.Instance != null)
            {
                for (int n = 0; n < MainForm.SchemaInfo.Connections.Count; n++)
                {
                    this.cmbConnections.Items.Add(MainForm.SchemaInfo.Connections[n].Name);
                }
            }
        }
        
        /// <summary>
        /// Unlike the `ConnectionType` property, this handler has no Custom case, so Custom uses
        /// OleDb for both the import-object list and the recent dropdown.
        /// </summary>
        private void comboConnType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ConnectionTypeEnum conntype = ConnectionTypeEnum.OleDb;
            if (this.comboConnectionType.Text == Messages.SqlServerProviderName)
                conntype = ConnectionTypeEnum.SqlServer;
            else if (this.comboConnectionType.Text == Messages.SqlServerCeProviderName)
                conntype = ConnectionTypeEnum.SqlServerCe;
            else if (this.comboConnectionType.Text == Messages.MicrosoftOracleProviderName)
                conntype = ConnectionTypeEnum.MSOracle;
            else if (this.comboConnectionType.Text == Messages.OracleProviderName)
                conntype = ConnectionTypeEnum.Oracle;

            TableTypeCollection.FillCheckedListBox(this.importObjectsList, conntype);
            this.UpdateRecentlyUsedConnections(conntype);
        }

        /// <summary>
        /// With no `MainForm.Instance` it returns before clearing, so the previous dropdown items
        /// stay.
        /// </summary>
        private void UpdateRecentlyUsedConnections(ConnectionTypeEnum type)
        {
            if (MainForm.Instance == null)
                return;

            // The dropdown shows each entry's name and stores its connection string.
            this.textConnStr.ClearItems();

            for (int i = 0; i < MainForm.Instance.RecentConnections.Count; ++i)
            {
                Connection c = MainForm.Instance.RecentConnections[i];
                if (c.ConnectionType == type)
                {
                    this.textConnStr.AddItem(c.Name, c.ConnectionString);
                }
            }
        }

        /// <summary>
        /// When `UseExistingConnection` is false and the schema has at least one connection, the
        /// first schema connection is preselected. That selection locks the editing controls
        /// through `comboConnNew_SelectedIndexChanged`.
        /// </summary>
        private void DBConnectionCtrl_Load(object sender, System.EventArgs e)
        {
            if (!m_bExistConnDefault)
            {
                if (this.cmbConnections.Items.Count > 1)//the Schema.Connections not empty
                {
                    this.cmbConnections.SelectedIndex = 1;
                }
            }
            timerDoubleClick.Interval = SystemInformation.DoubleClickTime;
        }

        /// <summary>
        /// Disabling the timer on its first tick makes each armed window last a single interval.
        /// </summary>
        private void timerDoubleClick_Tick(object sender, EventArgs e)
        {
            timerDoubleClick.Enabled = false;
        }

        /// <summary>
        /// A click while the timer is running, that is within the double-click time of the previous
        /// click, opens the dropdown. Otherwise the click starts the window.
        /// </summary>
        private void textConnStr_Click(object sender, EventArgs e)
        {
            if (timerDoubleClick.Enabled)
            {
                if (!textConnStr.DroppedDown)
                    textConnStr.DroppedDown = true;
            }

            else
            {
                timerDoubleClick.Start();
            }
        }

        private bool m_bExistConnDefault;
        /// <summary>
        /// Read only in the `Load` handler, so it must be set before the control is first shown.
        /// </summary>
        internal bool UseExistingConnection
        {
            get { return m_bExistConnDefault; }
            set { m_bExistConnDefault = value; }
        }

        /// <summary>
        /// Set true for the duration of the Data Link dialog and reset in the finally block.
        /// </summary>
        private bool usingExistConnection = false;
    }
}

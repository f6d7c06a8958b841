/*
 * Builds a welcome page for importing database objects missing from the schema. Checkboxes choose
 * tables and fields and relations, a checked list offers object types, and a drop-down list holds
 * connections. Picking a different connection passes its ConnectionType to
 * TableTypeCollection.FillCheckedListBox together with the object-type list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

// localization
using C1.Util.Localization;

// basic objects
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	public  class ImportWelcomeScreenCtrl : System.Windows.Forms.UserControl
	{
		protected internal System.Windows.Forms.Label label1;
		protected internal System.Windows.Forms.Label label2;
		protected internal System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		internal System.Windows.Forms.ComboBox connectionCombo;
		protected internal System.Windows.Forms.Label label5;
		protected internal System.Windows.Forms.CheckBox checkBoxFields;
		protected internal System.Windows.Forms.CheckBox checkBoxRelations;
		private System.Windows.Forms.Label label6;
		internal System.Windows.Forms.CheckedListBox tableObjectList;

		private System.ComponentModel.Container components = null;

		public ImportWelcomeScreenCtrl()
		{
			InitializeComponent	();

			// Runs after InitializeComponent so every control already exists when localization is
			// applied.
			ResourceLocalizer.LocalizeControl(this, components);
		}

		/// <summary>
		/// The last connection handled, so selecting the same item again skips the list refill.
		/// </summary>
		private C1.Data.SchemaObjects.Connection		_mySelectedConnection;


		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			this.checkBoxFields = new System.Windows.Forms.CheckBox();
			this.checkBoxRelations = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.connectionCombo = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tableObjectList = new System.Windows.Forms.CheckedListBox();
			this.label6 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// checkBoxFields
			// 
			this.checkBoxFields.Checked = true;
			this.checkBoxFields.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.checkBoxFields.Location = new System.Drawing.Point(16, 56);
			this.checkBoxFields.Name = "checkBoxFields";
			this.checkBoxFields.Size = new System.Drawing.Size(208, 24);
			this.checkBoxFields.TabIndex = 1;
			this.checkBoxFields.Text = "Import tables and fields";
			// 
			// checkBoxRelations
			// 
			this.checkBoxRelations.Checked = true;
			this.checkBoxRelations.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxRelations.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.checkBoxRelations.Location = new System.Drawing.Point(16, 184);
			this.checkBoxRelations.Name = "checkBoxRelations";
			this.checkBoxRelations.Size = new System.Drawing.Size(160, 24);
			this.checkBoxRelations.TabIndex = 5;
			this.checkBoxRelations.Text = "Import relations";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Add absent database objects";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(32, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(408, 40);
			this.label2.TabIndex = 2;
			this.label2.Text = "Imports database fields and whole tables that are not yet included in the schema." +
				" Existing schema objects remain unchanged.";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(32, 208);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(416, 48);
			this.label3.TabIndex = 6;
			this.label3.Text = "Imports database relationships that are not yet included in the schema. Existing " +
				"schema objects remain unchanged.";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 256);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 23);
			this.label4.TabIndex = 7;
			this.label4.Text = "&Connection:";
			// 
			// connectionCombo
			// 
			this.connectionCombo.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			this.connectionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.connectionCombo.Location = new System.Drawing.Point(264, 256);
			this.connectionCombo.Name = "comboBoxConnections";
			this.connectionCombo.Size = new System.Drawing.Size(216, 21);
			this.connectionCombo.TabIndex = 8;
			this.connectionCombo.SelectedIndexChanged += new System.EventHandler(this.comboBoxConnections_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.label5.Location = new System.Drawing.Point(16, 296);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(408, 23);
			this.label5.TabIndex = 9;
			this.label5.Text = "Press Next to continue or Cancel to exit.";
			// 
			// tableObjectList
			// 
			this.tableObjectList.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			this.tableObjectList.Items.AddRange(new object[] {
																	 "Tables",
																	 "Views",
																	 "Aliases"});
			this.tableObjectList.Location = new System.Drawing.Point(224, 120);
			this.tableObjectList.Name = "checkedTableObjects";
			this.tableObjectList.Size = new System.Drawing.Size(256, 49);
			this.tableObjectList.TabIndex = 4;
			this.tableObjectList.ThreeDCheckBoxes = true;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(40, 120);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(184, 40);
			this.label6.TabIndex = 3;
			this.label6.Text = "Import objects of the following type:";
			// 
			// ImportWelcomeScreenCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label6,
																		  this.tableObjectList,
																		  this.label5,
																		  this.connectionCombo,
																		  this.label4,
																		  this.label3,
																		  this.label2,
																		  this.label1,
																		  this.checkBoxRelations,
																		  this.checkBoxFields});
			this.Name = "ImportWelcomeScreenCtrl";
			this.Size = new System.Drawing.Size(496, 328);
			this.ResumeLayout(false);
		}
		#endregion



		private void	comboBoxConnections_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (connectionCombo.SelectedItem != null)
			{
				// Every item in connectionCombo must be a Connection; this cast throws on any
				// other item type.
				C1.Data.SchemaObjects.Connection	selConn = (C1.Data.SchemaObjects.Connection)connectionCombo.SelectedItem;
				if (selConn != _mySelectedConnection)
				{
					_mySelectedConnection	=	selConn;

					C1.Data.Design.SchemaImporter.TableTypeCollection.FillCheckedListBox(tableObjectList, _mySelectedConnection.ConnectionType);
				}
			}
		}
	}
}

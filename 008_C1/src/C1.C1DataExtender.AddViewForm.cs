/*
 * Builds a new C1DataView in a dialog. The first read of WorkingView creates a working view and
 * adds it to the view set. The user then either picks a base table, which writes a single-table
 * definition, or types a definition, and may choose a parent view. Choosing a parent keeps a
 * template C1ViewRelation in the set's Relations. UpdateUI refills the controls from the working
 * view while _isUpdating is raised, so the change handlers ignore those programmatic selections.
 * DataViewSet must be assigned before ActiveView, and on close a result other than OK removes the
 * working view again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.C1DataExtender;
using C1.C1DataExtender.Design;
using System.ComponentModel;

internal class AddViewForm : Form
{
	/// <summary>
	/// First entry of the table combo; choosing it leaves the working view's definition untouched.
	/// </summary>
	private const string SELECT_TABLE = "<undefined>";
	/// <summary>
	/// First entry of the parent combo; choosing it clears ActiveView, which drops the template
	/// relation.
	/// </summary>
	private const string NOT_SELECTED = "<none>";

	#region Fields
	C1DataView _view = null;
	C1DataViewSet _viewSet = null;

	/// <summary>
	/// Created lazily by WorkingView and already a member of the view set's Views from that moment;
	/// CancelView takes it out again.
	/// </summary>
	C1DataView _templateView = null;
	/// <summary>
	/// Links ActiveView as parent to the working view; UpdateRelation keeps it present only while
	/// ActiveView is non-null.
	/// </summary>
	C1ViewRelation _templateRelation = null;
	/// <summary>
	/// True only inside UpdateUI; the handlers return early while it is set, so refilling the
	/// combos does not feed back into the view.
	/// </summary>
	bool _isUpdating = false;

	private IContainer components = null;
	private Panel bottomPanel;
	private TabControl tabControl1;
	private TabPage tabPage1;
	private TabPage tabPage2;
	private Panel hideTabsPanel;
	private TextBox definitionTextBox;
	private ComboBox tableComboBox;
	private Button finishButton;
	private Button cancelButton;
	private Label definitionLabel;
	private Label tablesComboLabel;
	private Button definitionBuilderButton;
	private Label parentViewLabel;
	private ComboBox parentViewComboBox;
	private Button relationDetailsButton;
	private GroupBox viewDefinitionGroupBox;
	private GroupBox parentViewGroupBox;
	#endregion

	/// <summary>
	/// Initializes a new instance of the AddViewForm class.
	/// </summary>
	public AddViewForm()
	{
		InitializeComponent();

		// The Ok and Cancel buttons set DialogResult, and AddViewForm_Closed reads it to keep or
		// discard the working view.
		Closed += new EventHandler(AddViewForm_Closed);
	}

	#region Public Properties
	/// <summary>
	/// Gets or sets the owning C1DataViewSet object.
	/// </summary>
	public C1DataViewSet DataViewSet
	{
		get { return _viewSet; }
		set
		{
			_viewSet = value;
			// UpdateUI reads DataViewSet.DataSet and WorkingView, so it runs only once a set is
			// present; this first call also creates the working view.
			if (_viewSet != null)
			{
				UpdateUI();
			}
		}
	}

	/// <summary>
	/// Gets or sets the parent C1DataView object.
	/// </summary>
	public C1DataView ActiveView
	{
		get { return _view; }
		set
		{
			// UpdateRelation and UpdateUI both dereference the view set, so the set must be
			// assigned first.
			if (this.DataViewSet == null)
				throw new InvalidOperationException();

			_view = value;

			// The relation is brought in line with the new parent before the controls are
			// refreshed from it.
			UpdateRelation();
			UpdateUI();
		}
	}

	/// <summary>
	/// Gets the working C1DataView object.
	/// </summary>
	public C1DataView WorkingView
	{
		get
		{
			// Any read, including the ones inside UpdateUI, creates and registers the view on
			// first use, so the working view exists as soon as the form shows anything.
			if (_templateView == null)
			{
				_templateView = new C1DataView();
				this.DataViewSet.Views.Add(_templateView);
			}

			return _templateView;
		}
	}

	/// <summary>
	/// A reference to the working C1ViewRelation object.
	/// </summary>
	C1ViewRelation TemplateRelation
	{
		get { return _templateRelation; }
	}

	/// <summary>
	/// Gets a boolean value that indicates whether we are updating UI controls
	/// with the view configuration.
	/// </summary>
	bool IsUpdating
	{
		get { return _isUpdating; }
	}
	#endregion

	// ---- event handlers ----

	#region Button Event Handlers
	/// <summary>
	/// Displays the table builder form.
	/// </summary>
	private void definitionBuilderButton_Click(object sender, EventArgs e)
	{
		VDLBuilderForm frm = new VDLBuilderForm(this.WorkingView);
		frm.ShowDialog(this);
		// The builder edits WorkingView directly, so the controls are refreshed after it closes.
		UpdateUI();
	}

	/// <summary>
	/// Displays the relation details form.
	/// </summary>
	private void relationDetailsButton_Click(object sender, EventArgs e)
	{
		ParentViewSelectionForm frm = new ParentViewSelectionForm();
		frm.SetChildView(this.WorkingView);
		frm.ShowDialog(this);

		// correct the relation object since it may have changed...
		this._view = (this.WorkingView.ParentRelation != null) ? this.WorkingView.ParentRelation.ParentView : null;
	}
	#endregion

	#region "Definition"
	/// <summary>
	/// Updates the template view's defintion statement.
	/// </summary>
	private void tableComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{		
		if (this.IsUpdating)
			return;

		// For example, choosing "Orders" sets the definition to "SELECT * FROM [Orders]".
		if (this.tableComboBox.SelectedItem != null && (string)this.tableComboBox.SelectedItem != SELECT_TABLE)
		{
            string tableName = (string)this.tableComboBox.SelectedItem;
			this.WorkingView.Definition = "SELECT * FROM [" + tableName + "]";
		}

		UpdateUI();
	}

	/// <summary>
	/// Updates the template view's definition statement.
	/// </summary>
	private void definitionTextBox_Validated(object sender, EventArgs e)
	{
		if (this.IsUpdating)
			return;

		// Validated fires once focus leaves the box; an unchanged text is not written back.
		if (this.definitionTextBox.Text != this.WorkingView.Definition)
		{
			this.WorkingView.Definition = this.definitionTextBox.Text;
		}
		UpdateUI();
	}
	#endregion

	#region Relation
	/// <summary>
	/// Sets the parent view.
	/// </summary>
	private void parentViewComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (this.IsUpdating)
			return;

		// The combo holds view names, so the parent is looked up by name through the Views
		// indexer.
		string selName = (string)this.parentViewComboBox.SelectedItem;
		if (selName == NOT_SELECTED)
		{
			this.ActiveView = null;
			return;
		}

		this.ActiveView = this.DataViewSet.Views[selName];
	}
	#endregion

	#region Form Event Handlers
	/// <summary>
	/// Called when the form is closed.
	/// Apply user's changes if Ok was pressed, otherwise
	/// remove the working view.
	/// </summary>
	private void AddViewForm_Closed(object sender, EventArgs e)
	{
		if (DialogResult == DialogResult.OK)
		{
			Apply();
			return;
		}
		CancelView();
	}
	#endregion

	#region Helper Functions
	/// <summary>
	/// Configures the W.I.P. view relation.
	/// </summary>
	private void UpdateRelation()
	{
		// Three cases: no parent removes any existing relation, a first parent creates and
		// registers one, and a changed parent retargets it.
		if (this.ActiveView == null)
		{
			if (_templateRelation != null)
			{
				this.DataViewSet.Relations.Remove(_templateRelation);
				_templateRelation = null;
			}
			return;
		}

		if (_templateRelation == null)
		{
			_templateRelation = new C1ViewRelation(this.ActiveView, this.WorkingView);
			DataViewSet.Relations.Add(_templateRelation);
			return;
		}

		if (_templateRelation.ParentView != this.ActiveView)
			_templateRelation.ParentView = this.ActiveView;
	}

	private void Apply()
	{
	}

	/// <summary>
	/// Removes the WIP view from the viewset
	/// </summary>
	private void CancelView()
	{
		if (_templateView != null)
		{
			DataViewSet.Views.Remove(_templateView);
			_templateView = null;
		}
	}
	#endregion

	#region UI Updates
	/// <summary>
	/// Gets the views that can act as parent of the WIP view.
	/// </summary>
	private List<C1DataView> GetParentViewCandidates()
	{
		// The candidates come from the static GetRelatedViews helper, evaluated for the working
		// view.
		return C1DataViewSet.GetRelatedViews(WorkingView);
	}

	/// <summary>
	/// Updates all UI components to reflect WIP view
	/// </summary>
	private void UpdateUI()
	{
		// The finally block clears the flag even if refilling throws, so the handlers do not stay
		// disabled.
		_isUpdating = true;

		try
		{
			// populate table name collection...
			// reset selected item...
			tableComboBox.Items.Clear();
			tableComboBox.Items.Add(SELECT_TABLE);

			if (this.DataViewSet.DataSet != null)
			{
				// With an active parent view, only tables joined to its base tables by a parent or
				// child DataRelation are offered, each name once; otherwise every table of the
				// DataSet is listed.
				if (this.ActiveView != null && this.ActiveView.IsActive)
				{
					for (int bti = 0; bti < ActiveView.BaseTables.Count; bti++)
					{
						DataTable baseTable = ActiveView.BaseTables[bti];
						foreach (DataRelation relation in baseTable.ParentRelations)
						{
							if (relation.ParentTable != null && !this.tableComboBox.Items.Contains(relation.ParentTable.TableName))
								this.tableComboBox.Items.Add(relation.ParentTable.TableName);
						}

						foreach (DataRelation relation in baseTable.ChildRelations)
						{
							if (relation.ChildTable != null && !this.tableComboBox.Items.Contains(relation.ChildTable.TableName))
								this.tableComboBox.Items.Add(relation.ChildTable.TableName);
						}
					}
				}
				else
				{
					foreach (DataTable table in this.DataViewSet.DataSet.Tables)
					{
						tableComboBox.Items.Add(table.TableName);
					}
				}

				// try and match the selected item against the current definition...
				{
					string matchName = null;
					// A definition with exactly one view node preselects that node's table; any
					// other shape falls back to the placeholder entry.
					if (this.WorkingView.DefinitionModel != null && this.WorkingView.DefinitionModel.AllViewNodes.Count == 1)
					{
						matchName = this.WorkingView.DefinitionModel.AllViewNodes.GetNodeAt(0).Table.TableName;
					}

					if (matchName != null)
					{
						tableComboBox.SelectedItem = matchName;
					}
					else
					{
						tableComboBox.SelectedItem = SELECT_TABLE;
					}
				}
			}

			// The text box is refreshed even when the view set has no DataSet.
			this.definitionTextBox.Text = this.WorkingView.Definition;

			// populate parent view names collection...
			// reset selected item...
			parentViewComboBox.Items.Clear();
			parentViewComboBox.Items.Add(NOT_SELECTED);
			List<C1DataView> views = GetParentViewCandidates();

			foreach (C1DataView view in views)
			{
				parentViewComboBox.Items.Add(view.ViewName);
			}

			if (this.ActiveView != null)
			{
				parentViewComboBox.SelectedItem = this.ActiveView.ViewName;
			}
			else
			{
				parentViewComboBox.SelectedItem = NOT_SELECTED;
			}
		}
		finally
		{
			_isUpdating = false;
		}
	}
	#endregion

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Releases the designer component container before the base Form disposal.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// The hideTabsPanel strip, 19 pixels high, is added before tabControl1 and so sits over the
	/// row of tab buttons.
	/// </summary>
	private void InitializeComponent()
	{
		this.bottomPanel = new System.Windows.Forms.Panel();
		this.cancelButton = new System.Windows.Forms.Button();
		this.finishButton = new System.Windows.Forms.Button();
		this.tabControl1 = new System.Windows.Forms.TabControl();
		this.tabPage1 = new System.Windows.Forms.TabPage();
		this.parentViewGroupBox = new System.Windows.Forms.GroupBox();
		this.parentViewLabel = new System.Windows.Forms.Label();
		this.parentViewComboBox = new System.Windows.Forms.ComboBox();
		this.relationDetailsButton = new System.Windows.Forms.Button();
		this.viewDefinitionGroupBox = new System.Windows.Forms.GroupBox();
		this.tablesComboLabel = new System.Windows.Forms.Label();
		this.tableComboBox = new System.Windows.Forms.ComboBox();
		this.definitionLabel = new System.Windows.Forms.Label();
		this.definitionTextBox = new System.Windows.Forms.TextBox();
		this.definitionBuilderButton = new System.Windows.Forms.Button();
		this.tabPage2 = new System.Windows.Forms.TabPage();
		this.hideTabsPanel = new System.Windows.Forms.Panel();
		this.bottomPanel.SuspendLayout();
		this.tabControl1.SuspendLayout();
		this.tabPage1.SuspendLayout();
		this.parentViewGroupBox.SuspendLayout();
		this.viewDefinitionGroupBox.SuspendLayout();
		this.SuspendLayout();
		// 
		// bottomPanel
		// 
		this.bottomPanel.Controls.Add(this.cancelButton);
		this.bottomPanel.Controls.Add(this.finishButton);
		this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.bottomPanel.Location = new System.Drawing.Point(0, 319);
		this.bottomPanel.Name = "bottomPanel";
		this.bottomPanel.Size = new System.Drawing.Size(635, 50);
		this.bottomPanel.TabIndex = 0;
		// 
		// cancelButton
		// 
		this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Location = new System.Drawing.Point(548, 15);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.Size = new System.Drawing.Size(75, 23);
		this.cancelButton.TabIndex = 1;
		this.cancelButton.Text = "Cancel";
		// 
		// finishButton
		// 
		this.finishButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.finishButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.finishButton.Location = new System.Drawing.Point(450, 15);
		this.finishButton.Name = "finishButton";
		this.finishButton.Size = new System.Drawing.Size(75, 23);
		this.finishButton.TabIndex = 0;
		this.finishButton.Text = "Ok";
		// 
		// tabControl1
		// 
		this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.Buttons;
		this.tabControl1.Controls.Add(this.tabPage1);
		this.tabControl1.Controls.Add(this.tabPage2);
		this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tabControl1.ItemSize = new System.Drawing.Size(58, 15);
		this.tabControl1.Location = new System.Drawing.Point(0, 0);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.Size = new System.Drawing.Size(635, 319);
		this.tabControl1.TabIndex = 1;
		// 
		// tabPage1
		// 
		this.tabPage1.Controls.Add(this.parentViewGroupBox);
		this.tabPage1.Controls.Add(this.viewDefinitionGroupBox);
		this.tabPage1.Location = new System.Drawing.Point(4, 19);
		this.tabPage1.Name = "tabPage1";
		this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage1.Size = new System.Drawing.Size(627, 296);
		this.tabPage1.TabIndex = 0;
		this.tabPage1.Text = "tabPage1";
		// 
		// parentViewGroupBox
		// 
		this.parentViewGroupBox.Controls.Add(this.parentViewLabel);
		this.parentViewGroupBox.Controls.Add(this.parentViewComboBox);
		this.parentViewGroupBox.Controls.Add(this.relationDetailsButton);
		this.parentViewGroupBox.Location = new System.Drawing.Point(8, 210);
		this.parentViewGroupBox.Name = "parentViewGroupBox";
		this.parentViewGroupBox.Size = new System.Drawing.Size(337, 80);
		this.parentViewGroupBox.TabIndex = 10;
		this.parentViewGroupBox.TabStop = false;
		this.parentViewGroupBox.Text = "Parent view";
		// 
		// parentViewLabel
		// 
		this.parentViewLabel.AutoSize = true;
		this.parentViewLabel.Location = new System.Drawing.Point(15, 19);
		this.parentViewLabel.Name = "parentViewLabel";
		this.parentViewLabel.Size = new System.Drawing.Size(273, 13);
		this.parentViewLabel.TabIndex = 6;
		this.parentViewLabel.Text = "Select a parent view (if this view should operate as detail)";
		// 
		// parentViewComboBox
		// 
		this.parentViewComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.parentViewComboBox.FormattingEnabled = true;
		this.parentViewComboBox.Location = new System.Drawing.Point(15, 41);
		this.parentViewComboBox.Name = "parentViewComboBox";
		this.parentViewComboBox.Size = new System.Drawing.Size(184, 21);
		this.parentViewComboBox.TabIndex = 5;
		this.parentViewComboBox.SelectedIndexChanged += new System.EventHandler(this.parentViewComboBox_SelectedIndexChanged);
		// 
		// relationDetailsButton
		// 
		this.relationDetailsButton.Location = new System.Drawing.Point(216, 39);
		this.relationDetailsButton.Name = "relationDetailsButton";
		this.relationDetailsButton.Size = new System.Drawing.Size(100, 23);
		this.relationDetailsButton.TabIndex = 8;
		this.relationDetailsButton.Text = "Relation details...";
		this.relationDetailsButton.Click += new System.EventHandler(this.relationDetailsButton_Click);
		// 
		// viewDefinitionGroupBox
		// 
		this.viewDefinitionGroupBox.Controls.Add(this.tablesComboLabel);
		this.viewDefinitionGroupBox.Controls.Add(this.tableComboBox);
		this.viewDefinitionGroupBox.Controls.Add(this.definitionLabel);
		this.viewDefinitionGroupBox.Controls.Add(this.definitionTextBox);
		this.viewDefinitionGroupBox.Controls.Add(this.definitionBuilderButton);
		this.viewDefinitionGroupBox.Location = new System.Drawing.Point(8, 6);
		this.viewDefinitionGroupBox.Name = "viewDefinitionGroupBox";
		this.viewDefinitionGroupBox.Size = new System.Drawing.Size(580, 198);
		this.viewDefinitionGroupBox.TabIndex = 9;
		this.viewDefinitionGroupBox.TabStop = false;
		this.viewDefinitionGroupBox.Text = "C1DataView definition";
		// 
		// tablesComboLabel
		// 
		this.tablesComboLabel.AutoSize = true;
		this.tablesComboLabel.Location = new System.Drawing.Point(20, 28);
		this.tablesComboLabel.Name = "tablesComboLabel";
		this.tablesComboLabel.Size = new System.Drawing.Size(235, 13);
		this.tablesComboLabel.TabIndex = 2;
		this.tablesComboLabel.Text = "Select a base DataTable for a single table view...";
		// 
		// tableComboBox
		// 
		this.tableComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.tableComboBox.FormattingEnabled = true;
		this.tableComboBox.Location = new System.Drawing.Point(20, 48);
		this.tableComboBox.Name = "tableComboBox";
		this.tableComboBox.Size = new System.Drawing.Size(162, 21);
		this.tableComboBox.TabIndex = 1;
		this.tableComboBox.SelectedIndexChanged += new System.EventHandler(this.tableComboBox_SelectedIndexChanged);
		// 
		// definitionLabel
		// 
		this.definitionLabel.AutoSize = true;
		this.definitionLabel.Location = new System.Drawing.Point(20, 87);
		this.definitionLabel.Name = "definitionLabel";
		this.definitionLabel.Size = new System.Drawing.Size(254, 13);
		this.definitionLabel.TabIndex = 3;
		this.definitionLabel.Text = "... or specify definition statement for a composite view";
		// 
		// definitionTextBox
		// 
		this.definitionTextBox.AutoSize = false;
		this.definitionTextBox.Location = new System.Drawing.Point(20, 107);
		this.definitionTextBox.Multiline = true;
		this.definitionTextBox.Name = "definitionTextBox";
		this.definitionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.definitionTextBox.Size = new System.Drawing.Size(424, 75);
		this.definitionTextBox.TabIndex = 0;
		this.definitionTextBox.Validated += new System.EventHandler(this.definitionTextBox_Validated);
		// 
		// definitionBuilderButton
		// 
		this.definitionBuilderButton.Location = new System.Drawing.Point(459, 107);
		this.definitionBuilderButton.Name = "definitionBuilderButton";
		this.definitionBuilderButton.Size = new System.Drawing.Size(75, 75);
		this.definitionBuilderButton.TabIndex = 4;
		this.definitionBuilderButton.Text = "Definition Builder...";
		this.definitionBuilderButton.Click += new System.EventHandler(this.definitionBuilderButton_Click);
		// 
		// tabPage2
		// 
		this.tabPage2.Location = new System.Drawing.Point(4, 19);
		this.tabPage2.Name = "tabPage2";
		this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage2.Size = new System.Drawing.Size(627, 296);
		this.tabPage2.TabIndex = 1;
		this.tabPage2.Text = "tabPage2";
		// 
		// hideTabsPanel
		// 
		this.hideTabsPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.hideTabsPanel.Location = new System.Drawing.Point(0, 0);
		this.hideTabsPanel.Name = "hideTabsPanel";
		this.hideTabsPanel.Size = new System.Drawing.Size(635, 19);
		this.hideTabsPanel.TabIndex = 0;
		// 
		// AddViewForm
		// 
		this.ClientSize = new System.Drawing.Size(635, 369);
		this.Controls.Add(this.hideTabsPanel);
		this.Controls.Add(this.tabControl1);
		this.Controls.Add(this.bottomPanel);
		this.Name = "AddViewForm";
		this.Text = "Add C1DataView";
		this.bottomPanel.ResumeLayout(false);
		this.tabControl1.ResumeLayout(false);
		this.tabPage1.ResumeLayout(false);
		this.parentViewGroupBox.ResumeLayout(false);
		this.parentViewGroupBox.PerformLayout();
		this.viewDefinitionGroupBox.ResumeLayout(false);
		this.viewDefinitionGroupBox.PerformLayout();
		this.ResumeLayout(false);
	}
	#endregion
}

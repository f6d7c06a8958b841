/*
 * A WinForms user control that binds chart data arrays to names from a supplied list of data
 * members. The tree on the left mirrors the chart: groups at the root, series beneath them, and
 * X/Y (optionally Y1–Y3) array nodes at the third level. Each node's Tag holds its chart object,
 * and every lookup relies on that Tag. Binding writes a member name into a ChartDataArray's
 * DataField, either with the Bind button or by dragging a name from the list onto an array node.
 * Two filter links switch the tree between basic and extended arrays, and the list between all and
 * unbound members, while UpdateActionVisibilty keeps the buttons in step with the current
 * selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Util.Localization;

namespace C1.Win.DorviRo.DataBinding
{
	internal class DataBindingEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView tvSeries;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lbDataMembers;
		private System.Windows.Forms.Button btnBind;
		private System.Windows.Forms.Button btnUnbind;
		private System.Windows.Forms.LinkLabel llDataMembersFilter;
		private System.Windows.Forms.LinkLabel llDataSeriesFilter;
		private DorviRo _chart;
		private string[] _members;
		private System.Windows.Forms.Button btnAddSeries;
		private System.Windows.Forms.Button btnRemoveSeries;
		/// <summary>
		/// True lists every member. False hides each member already used as the DataField of some
		/// array node in the tree.
		/// </summary>
		private bool _showAllFields = true;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ImageList imageList1;

		#region Show All/Unbound
		/// <summary>
		/// The setter acts only on a real change. The link text names the mode the user can switch
		/// to, not the current one. The list is then rebuilt through UpdateFields.
		/// </summary>
		private bool ShowAllFields
		{
			get
			{
				return _showAllFields;
			}
			set
			{
				if(_showAllFields != value)
				{
					_showAllFields = value;
					if(!_showAllFields)
					{
						this.llDataMembersFilter.Text = LocalizationManager.GetString("Show All");
					}
					else
					{
						this.llDataMembersFilter.Text = LocalizationManager.GetString("Show Unbound");
					}
					
					UpdateFields();
				}
			}
		}
		#endregion

		/// <summary>
		/// Only assigning a different instance rebuilds the tree; assigning the same chart again
		/// changes nothing.
		/// </summary>
		public DorviRo Chart
		{
			get
			{
				return _chart;
			}
			set
			{
				if(_chart != value)
				{
					_chart = value;
					UpdateSeriesTree();
				}
			}
		}
		#region Public methods
		/// <summary>
		/// Replaces both the stored member array and the list. When a chart is set, it then clears
		/// all of the chart's data fields and rebuilds the tree, so every existing binding is
		/// dropped.
		/// </summary>
		public void SetDataMemebers(string[] members)
		{
			this._members = members;
			lbDataMembers.Items.Clear();
			if(members != null && members.Length > 0)
			{
				for(int i=0; i<members.Length; i++)
				{
					lbDataMembers.Items.Add(members[i]);
				}
			}
			if(_chart != null)
			{
				_chart.ClearDataFields();
				UpdateSeriesTree();
			}
		}
		#endregion

		#region Private methods
		private void UpdateNodeText(TreeNode tn)
		{
			if(tn.Tag is ChartDataArray)
			{
				ChartDataArray ch = (ChartDataArray)tn.Tag;
				string nodetext = "";
				// Recovers the array's base label from the node's current text. Y1, Y2 and Y3 are
				// tested before Y because "Y2: Sales" also starts with "Y"; that text yields "Y2".
				if(tn.Text.StartsWith("X"))
					nodetext = "X";
				else if(tn.Text.StartsWith("Y1"))
					nodetext = "Y1";
				else if(tn.Text.StartsWith("Y2"))
					nodetext = "Y2";
				else if(tn.Text.StartsWith("Y3"))
					nodetext = "Y3";
				else if(tn.Text.StartsWith("Y"))
					nodetext = "Y";

				// Image pairs in the list: 6/7 for a bound array and 4/5 for an unbound one, with
				// the selected image first.
				if(ch.DataField.Length > 0)
				{
					tn.Text = string.Format("{0}: {1}", nodetext, ch.DataField);
					tn.ImageIndex = 7;
					tn.SelectedImageIndex = 6;
				}
				else
				{
					tn.Text = nodetext;
					tn.ImageIndex = 5;
					tn.SelectedImageIndex = 4;
				}

			}
		}
		private void UpdateSeriesTree()
		{
			tvSeries.Nodes.Clear();
			if(_chart == null)
				return;
			tvSeries.BeginUpdate();
			foreach(ChartGroup cg in _chart.ChartGroups.ChartGroupsCollection)
			{//iterate through groups
				TreeNode tcg = tvSeries.Nodes.Add(cg.Name); // Add as root
				tcg.Tag = cg;
				tcg.ImageIndex = 1;
				tcg.SelectedImageIndex = 0;
				// The tree is extended whenever the link shows anything other than the "Show
				// Extended Data" text, because the link always names the opposite mode.
				bool expanded = (LocalizationManager.GetString("Show Extended Data") != this.llDataSeriesFilter.Text);//i.e. expanded
				foreach(ChartDataSeries chs in cg.ChartData.SeriesList)
				{ // iterate through series
					TreeNode tchs = tcg.Nodes.Add(chs.Label); // Add as second level node
					tchs.Tag = chs;
					tchs.ImageIndex = 3;
					tchs.SelectedImageIndex = 2;
					TreeNode tchx = tchs.Nodes.Add("X"); // Third level nodes
					tchx.Tag = chs.X;
					UpdateNodeText(tchx);
					TreeNode tchy = tchs.Nodes.Add("Y");
					tchy.Tag = chs.Y;
					UpdateNodeText(tchy);
					if(expanded)
					{
						tchy = tchs.Nodes.Add("Y1");
						tchy.Tag = chs.Y1;
						UpdateNodeText(tchy);
						tchy = tchs.Nodes.Add("Y2");
						tchy.Tag = chs.Y2;
						UpdateNodeText(tchy);
						tchy = tchs.Nodes.Add("Y3");
						tchy.Tag = chs.Y3;
						UpdateNodeText(tchy);
					}
				} // end series iteration
			} // end of groups iteration
			tvSeries.ExpandAll();
			tvSeries.EndUpdate();
		}
		private void UpdateActionVisibilty()
		{
			TreeNode tn = tvSeries.SelectedNode;
			if(tn != null)
			{
				if(tn.Tag is ChartDataArray)
				{
					ChartDataArray cda = (ChartDataArray)tn.Tag;
					// Bind needs an unbound array and a selected member, while Unbind needs a
					// bound array. For group or series nodes, Bind and Unbind keep their previous
					// state, and with no selection nothing changes.
					btnBind.Enabled = (cda.DataField.Length == 0) && (this.lbDataMembers.SelectedIndex >= 0);
					
					btnUnbind.Enabled = (cda.DataField.Length > 0);

					btnAddSeries.Enabled = false;
					btnRemoveSeries.Enabled = false;

				}
				else
				{
					btnAddSeries.Enabled = (tn.Tag is ChartGroup) || (tn.Tag is ChartDataSeries);
					btnRemoveSeries.Enabled = tn.Tag is ChartDataSeries;
				}
			}
		}
		#endregion

		#region Constructor 
		public DataBindingEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Indices into this list run 0/1 for groups, 2/3 for series, and 4–7 for arrays.
			tvSeries.ImageList = imageList1;

			// Localization
			LocalizationManager.ApplyToControlHierarchy(this, this.components, null);
		}
		#endregion

		#region Dispose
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
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataBindingEditor));
			this.tvSeries = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.lbDataMembers = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnBind = new System.Windows.Forms.Button();
			this.btnUnbind = new System.Windows.Forms.Button();
			this.llDataMembersFilter = new System.Windows.Forms.LinkLabel();
			this.llDataSeriesFilter = new System.Windows.Forms.LinkLabel();
			this.btnAddSeries = new System.Windows.Forms.Button();
			this.btnRemoveSeries = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// tvSeries
			// 
			this.tvSeries.AllowDrop = true;
			this.tvSeries.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.tvSeries.HideSelection = false;
			this.tvSeries.ImageIndex = -1;
			this.tvSeries.Location = new System.Drawing.Point(8, 28);
			this.tvSeries.Name = "tvSeries";
			this.tvSeries.SelectedImageIndex = -1;
			this.tvSeries.Size = new System.Drawing.Size(248, 224);
			this.tvSeries.TabIndex = 0;
			this.tvSeries.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragOver);
			this.tvSeries.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSeries_AfterSelect);
			this.tvSeries.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragEnter);
			this.tvSeries.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSeries_DragDrop);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Data Series:";
			// 
			// lbDataMembers
			// 
			this.lbDataMembers.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lbDataMembers.HorizontalScrollbar = true;
			this.lbDataMembers.IntegralHeight = false;
			this.lbDataMembers.Location = new System.Drawing.Point(328, 28);
			this.lbDataMembers.Name = "lbDataMembers";
			this.lbDataMembers.Size = new System.Drawing.Size(144, 224);
			this.lbDataMembers.TabIndex = 2;
			this.lbDataMembers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbDataMembers_MouseDown);
			this.lbDataMembers.SelectedIndexChanged += new System.EventHandler(this.lbDataMembers_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(328, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "Available Data Members:";
			// 
			// btnBind
			// 
			this.btnBind.Enabled = false;
			this.btnBind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBind.Location = new System.Drawing.Point(264, 48);
			this.btnBind.Name = "btnBind";
			this.btnBind.Size = new System.Drawing.Size(56, 23);
			this.btnBind.TabIndex = 4;
			this.btnBind.Text = "Bind";
			this.btnBind.Click += new System.EventHandler(this.btnBind_Click);
			// 
			// btnUnbind
			// 
			this.btnUnbind.Enabled = false;
			this.btnUnbind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUnbind.Location = new System.Drawing.Point(264, 80);
			this.btnUnbind.Name = "btnUnbind";
			this.btnUnbind.Size = new System.Drawing.Size(56, 23);
			this.btnUnbind.TabIndex = 5;
			this.btnUnbind.Text = "Unbind";
			this.btnUnbind.Click += new System.EventHandler(this.btnUnbind_Click);
			// 
			// llDataMembersFilter
			// 
			this.llDataMembersFilter.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.llDataMembersFilter.Location = new System.Drawing.Point(328, 256);
			this.llDataMembersFilter.Name = "llDataMembersFilter";
			this.llDataMembersFilter.Size = new System.Drawing.Size(150, 20);
			this.llDataMembersFilter.TabIndex = 7;
			this.llDataMembersFilter.TabStop = true;
			this.llDataMembersFilter.Text = "Show Unbound";
			this.llDataMembersFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llDataMembersFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDataMembersFilter_LinkClicked);
			// 
			// llDataSeriesFilter
			// 
			this.llDataSeriesFilter.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.llDataSeriesFilter.Location = new System.Drawing.Point(8, 256);
			this.llDataSeriesFilter.Name = "llDataSeriesFilter";
			this.llDataSeriesFilter.Size = new System.Drawing.Size(150, 20);
			this.llDataSeriesFilter.TabIndex = 8;
			this.llDataSeriesFilter.TabStop = true;
			this.llDataSeriesFilter.Text = "Show Extended Data";
			this.llDataSeriesFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.llDataSeriesFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llDataSeriesFilter_LinkClicked);
			// 
			// btnAddSeries
			// 
			this.btnAddSeries.Location = new System.Drawing.Point(264, 144);
			this.btnAddSeries.Name = "btnAddSeries";
			this.btnAddSeries.Size = new System.Drawing.Size(56, 23);
			this.btnAddSeries.TabIndex = 9;
			this.btnAddSeries.Text = "Add";
			this.btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
			// 
			// btnRemoveSeries
			// 
			this.btnRemoveSeries.Location = new System.Drawing.Point(264, 176);
			this.btnRemoveSeries.Name = "btnRemoveSeries";
			this.btnRemoveSeries.Size = new System.Drawing.Size(56, 23);
			this.btnRemoveSeries.TabIndex = 10;
			this.btnRemoveSeries.Text = "Remove";
			this.btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label3.Location = new System.Drawing.Point(262, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 16);
			this.label3.TabIndex = 11;
			this.label3.Text = "Fields";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label4.Location = new System.Drawing.Point(262, 128);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 16);
			this.label4.TabIndex = 12;
			this.label4.Text = "Series";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			// 
			// DataBindingEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label4,
																		  this.label3,
																		  this.btnRemoveSeries,
																		  this.btnAddSeries,
																		  this.llDataSeriesFilter,
																		  this.llDataMembersFilter,
																		  this.btnUnbind,
																		  this.btnBind,
																		  this.label2,
																		  this.lbDataMembers,
																		  this.label1,
																		  this.tvSeries});
			this.Name = "DataBindingEditor";
			this.Size = new System.Drawing.Size(480, 288);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnBind_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = tvSeries.SelectedNode;
			if(tn != null && tn.Tag is ChartDataArray)
			{
				ChartDataArray cda = (ChartDataArray)tn.Tag;
				if(lbDataMembers.SelectedIndex >=0)
				{
					// Copies the selected member name into the array. In unbound mode the list is
					// refreshed so that the newly bound name disappears.
					cda.DataField = (string)lbDataMembers.Items[lbDataMembers.SelectedIndex];
					UpdateNodeText(tn);
					UpdateActionVisibilty();
					if(!ShowAllFields)
					{
						UpdateFields();
					}
				}
			}
		}

		private void tvSeries_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateActionVisibilty();
		}

		private void lbDataMembers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateActionVisibilty();
		}

		/// <summary>
		/// Collects matching nodes depth-first. The match is on the exact runtime type, so
		/// subclasses of the given type are not included.
		/// </summary>
		private TreeNode[] GetNodes(Type type)
		{
			ArrayList al = new ArrayList();
			GetNodes(type, al, tvSeries.Nodes);
			return (TreeNode[])al.ToArray(typeof(TreeNode));
		}

		private void tvSeries_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drag coordinates arrive in screen space and must be converted before hit-testing the
			// tree.
			Point pt = new Point(e.X, e.Y);
			pt = tvSeries.PointToClient(pt);
			TreeNode tn = tvSeries.GetNodeAt(pt.X, pt.Y);
			if(tn != null)
			{
				if(tn.Tag is ChartDataArray)
				{
					((ChartDataArray)tn.Tag).DataField = e.Data.GetData(DataFormats.Text).ToString();
					UpdateNodeText(tn);
					UpdateActionVisibilty();
				}
			}
		}

		private void tvSeries_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Allows a move only while text data hovers over an array node. DragEnter sets Move
			// unconditionally, and this handler narrows it.
			if(e.Data.GetDataPresent(DataFormats.Text))
			{
				Point pt = new Point(e.X, e.Y);
				pt = tvSeries.PointToClient(pt);
				TreeNode tn = tvSeries.GetNodeAt(pt.X, pt.Y);
				if(tn != null && tn.Tag is ChartDataArray)
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
			}
			e.Effect = DragDropEffects.None;
		}

		private void tvSeries_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{			
			e.Effect = DragDropEffects.Move;
		}

		private void lbDataMembers_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateActionVisibilty();
			if(lbDataMembers.SelectedIndex >= 0)
			{
				string s = lbDataMembers.Items[lbDataMembers.SelectedIndex].ToString();
				// Starts dragging the selected member's text; a drop on the tree is handled by
				// tvSeries_DragDrop.
				lbDataMembers.DoDragDrop(s, DragDropEffects.Move);
			}
		}

		private void llDataSeriesFilter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string org = LocalizationManager.GetString("Show Extended Data");
			if(this.llDataSeriesFilter.Text == org)
			{
				this.llDataSeriesFilter.Text = LocalizationManager.GetString("Show Basic Data");
				// Adds or removes the extra array nodes in place instead of rebuilding the tree.
				// UpdateFields then re-evaluates which members count as bound.
				UpdateNodes(true);
			}
			else
			{
				this.llDataSeriesFilter.Text = org;
				UpdateNodes(false);
			}
			UpdateFields();
		}

		private void llDataMembersFilter_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ShowAllFields = !ShowAllFields;
		}

		private void btnUnbind_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = tvSeries.SelectedNode;
			if(tn != null && tn.Tag is ChartDataArray)
			{
				ChartDataArray cda = (ChartDataArray)tn.Tag;
				if(cda.DataField.Length > 0)
				{
					cda.DataField = "";
					UpdateNodeText(tn);
					UpdateActionVisibilty();
					if(!ShowAllFields)
					{
						UpdateFields();
					}
				}
			}

		}

		private void UpdateNodes(bool extended)
		{
			TreeNode[] t = GetNodes(typeof(ChartDataSeries));
			tvSeries.BeginUpdate();
			foreach(TreeNode tchs in t)
			{
				ChartDataSeries chs = (ChartDataSeries)tchs.Tag;
				if(extended)
				{
					// Assumes X and Y sit at indices 0 and 1. Y1–Y3 are added only when a series
					// has exactly those two children, so a repeated call adds nothing.
					if(tchs.Nodes.Count == 2)
					{
						TreeNode tchy = tchs.Nodes.Add("Y1");
						tchy.Tag = chs.Y1;
						UpdateNodeText(tchy);
						tchy = tchs.Nodes.Add("Y2");
						tchy.Tag = chs.Y2;
						UpdateNodeText(tchy);
						tchy = tchs.Nodes.Add("Y3");
						tchy.Tag = chs.Y3;
						UpdateNodeText(tchy);
					}
				}
				else
				{
					// Removes from the highest index down, so each removal does not shift the
					// index of the next one.
					if(tchs.Nodes.Count >=5)
						tchs.Nodes.RemoveAt(4);
					if(tchs.Nodes.Count >=4)
						tchs.Nodes.RemoveAt(3);
					if(tchs.Nodes.Count >=3)
						tchs.Nodes.RemoveAt(2);
				}
			}
			tvSeries.EndUpdate();
		}
		private void UpdateFields()
		{
			lbDataMembers.BeginUpdate();
			// Refills the list whenever its count differs from the member array. For example, with
			// 5 members and 1 hidden, the count is 4, so all 5 are restored before filtering runs
			// again.
			if(this._members != null && this._members.Length != lbDataMembers.Items.Count)
			{
				lbDataMembers.Items.Clear();
				lbDataMembers.Items.AddRange(_members);
			}
			// Each array node removes the first list item equal to its DataField. For example,
			// with members A, B and C, where X is bound to A and Y to B, only C remains.
			if(!_showAllFields)
			{
				TreeNode[] t = GetNodes(typeof(ChartDataArray));
				foreach(TreeNode tsd in t)
				{
					ChartDataArray sd = (ChartDataArray)tsd.Tag;
					for(int i=0; i<lbDataMembers.Items.Count; i++)
					{
						string ss = (string)lbDataMembers.Items[i];
						if(ss == sd.DataField)
						{ 
							lbDataMembers.Items.RemoveAt(i);
							break;
						}
					}
				}
			}
			lbDataMembers.EndUpdate();
		}
		
		private void GetNodes(Type type, ArrayList al, TreeNodeCollection nodes)
		{
			foreach(TreeNode tn in nodes )
			{
				if(tn.Tag != null && tn.Tag.GetType() == type)
				{
					al.Add(tn);
				}
				if(tn.Nodes.Count > 0)
				{
					GetNodes(type, al, tn.Nodes);
				}
			}
		}

		private TreeNode GetGroupNode(string name)
		{
			TreeNode tnGroup = null;
			// Returns the first root node whose text equals the name, or null when the name is
			// null or empty.
			if(name != null && name.Length > 0)
			{
				foreach(TreeNode tn in tvSeries.Nodes)
				{
					if(tn.Text == name)
					{
						tnGroup = tn;
						break;
					}
				}
			}
			return tnGroup;
		}
		
		/// <summary>
		/// Matches series by their label text within the named group; with duplicate labels the
		/// first one wins.
		/// </summary>
		private TreeNode GetSeriesNode(string groupName, string seriesName)
		{
			TreeNode tnSeries = null;
			TreeNode tnGroup = GetGroupNode(groupName);
			if(tnGroup != null && tnGroup.Nodes != null)
			{
				foreach(TreeNode tn in tnGroup.Nodes)
				{
					if(tn.Text == seriesName)
					{
						tnSeries = tn;
						break;
					}
				}
			}
			return tnSeries;
		}

		// Add new series in the end of current group
		private void btnAddSeries_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = tvSeries.SelectedNode;
			// Walks up from any selected node, whether group, series or array, to reach its group.
			while(tn != null && !(tn.Tag is ChartGroup))
				tn = tn.Parent;

			if(tn != null && tn.Tag is ChartGroup)
			{
				string groupName = tn.Text;
				ChartDataSeries csd = ((ChartGroup)tn.Tag).ChartData.SeriesList.AddNewSeries();
				// Rebuilding the tree discards the old nodes, so the new series is found again by
				// group name and label and then selected.
				UpdateSeriesTree();
				tn = GetSeriesNode(groupName, csd.Label);
				if(tn != null)
				{
					tvSeries.Select();
					tvSeries.SelectedNode = tn;
				}
			}
		}
		
		// Remove selected series
		private void btnRemoveSeries_Click(object sender, System.EventArgs e)
		{
			TreeNode tn = tvSeries.SelectedNode;
			if(tn != null && tn.Tag is ChartDataSeries)
			{
				// The group name and the previous sibling's text are captured before removal,
				// because the rebuild discards these nodes.
				string groupName = null; 
				if(tn.Parent != null && tn.Parent.Tag is ChartGroup)
				{
					groupName = tn.Parent.Text;
				}
				string seriesName = null;
				if(tn.PrevNode != null && tn.PrevNode.Text != null)
				{
					seriesName = tn.PrevNode.Text;
				}
				ChartDataSeries csd = (ChartDataSeries)tn.Tag;
				csd._parent.SeriesList.Remove(csd);
				UpdateSeriesTree();
				if(groupName != null && groupName.Length > 0)
				{
					tn = null;
					// Get group node
					foreach(TreeNode tnGroup in tvSeries.Nodes)
					{
						if(tnGroup.Text == groupName)
						{
							tn = tnGroup;
							break;
						}
					}
					if(tn != null)
					{
						foreach(TreeNode tnSeries in tn.Nodes)
						{
							// Reselects the series that preceded the removed one. When the removed
							// series was first in its group, seriesName is null, and no node is
							// reselected here.
							if(tnSeries.Text == seriesName)
							{
								tvSeries.Select();
								tvSeries.SelectedNode = tnSeries;
								break;
							}
						}
					}
				}
			}
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Xml;
using System.Resources;

using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Design;
using sys = System.Windows.Forms;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.BrateTra.Design.UITypeEditors;
using C1.Win.CoditionalFormatting;
using C1.Win.BrateTra.MultiRow;

#if !MODULE_ASPNETSCRIPT
using PrintDocument = C1.FenleVel.C1PrintDocumentEx;
using PageSettings = C1.FenleVel.C1PageSettings;
using PaperSize = C1.Util.PageParameters.PaperSize;
using PaperKind = C1.Util.PageParameters.PaperKind;
using PrintDialog = C1.Win.BrateTra.Util.C1PrintDialogEx;
using PageSetupDialog = C1.Win.BrateTra.Util.C1PageSetupDialogEx;
using ProgressIndicator = C1.FenleVel.C1ProgressIndicator;
using C1.Win.BrateTra.Printing;
using C1.Util.Win;
#endif

namespace C1.Win.BrateTra
{	
	// Grid's behavior properties and propertty events
	public abstract partial class BrateTraBase : 
		MultiRow.IFlexGridMultiRow, 
		C1.Util.Localization.ICustomLocalizer
	{
		
		#region Object Model - Properties

		private bool StartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			BrateTra grid = this as BrateTra;
			CellRange mergedRange = new CellRange(_gridModel, -2, -2);
			if (grid != null)
				mergedRange = grid.GetMergedRange(row, col, false);

			// select the cell (or its merged range) before editing
			if (!IsCellSelected(row, col) && !IsCellFixed(row, col))
			{
				if (!Selection.Intersects(mergedRange))
				{
					if (mergedRange.IsValid)
						Select(mergedRange);
					else
						Select(row, col);
				}
			}

			if (IsCellSelected(row, col) || IsCellFixed(row, col) || Selection.Intersects(mergedRange))
				return EditHandler.StartEditing(row, col, key, force, ptMouse, dblClick);
			return false;
		}

		/// <summary>
		/// Gets the grid Tree object.
		/// </summary>
		[C1Description("Tree",
		"Controls the appearance of the grid tree (outline column).")]
		[C1Category("Layout")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridTree Tree
		{
			get
			{
				return _gridModel.Tree;
			}
        }

		/// <summary>
		/// Returns the array of <see cref="C1.Win.BrateTra.Node"/> objects at level zero of the tree.
		/// </summary>
		/// <remarks>
		/// This property provides an easy way to enumerate all the nodes at level
		/// zero (or above) in the tree. You may use this array to explore child
		/// rows by recursion.
		/// </remarks>
		[Browsable(false)]
		public Node[] Nodes
		{
			get
			{
				List<Node> lst = new List<Node>();
				foreach (C1.Win.BrateTra.Row r in Rows)
				{
					if (r.IsNode)
					{
						Node node = r.Node;
						if (node.Level == 0)
							lst.Add(node);
					}
				}
				return lst.ToArray();
			}
		}

		/// <summary>
		/// Represents the specific list in a DataSource object that the grid should display.
		/// </summary>
		[C1Description("DataMember", "Gets or sets the specific list in a DataSource object that the grid should display.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", 
		typeof(UITypeEditor))]
		public string DataMember
		{
			get
			{
				return _gridModel.GetDataMember();
			}
			set
			{
				SetDataBinding(DataSource, value);
			}
		}

		/// <summary>
		/// Represents the data source for the grid.
		/// </summary>
		[C1Description("DataSource", "Gets or sets the data source for the grid.")]
		[C1Category("Data")]
		[DefaultValue(null), RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]		
		public object DataSource
		{
			get
			{
				return _gridModel.GetDataSource();
			}
			set
			{
                Styles.ClearUnused();
				if (value is BrateTraBase || value is GridModel)
				{
					GridModel gridModel = value is BrateTraBase ? ((BrateTraBase)value)._gridModel : (GridModel)value;
					if (gridModel == null)
                        gridModel = new GridModel(this, 50, 10, 1, 1);
					if (_gridModel != null)
						_gridModel.GridChanged -= OnGridChanged;

					_gridModel = gridModel;

					if (_gridModel != null)
					{
						_gridModel.View = this;
						_gridModel.GridChanged += OnGridChanged;
					}
					UpdateScrollSize();
					OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.StyleChanged));						
				}
				else
					SetDataBinding(value, this.DataMember);
			}
		}

		#region Grouping

		/// <summary>
		/// Represents a collection of GroupDescription objects that describes how items are grouped.
		/// </summary>
		/// <example>
		/// <para>
		/// Initializing in code:
		/// </para>
		/// <code>
		/// flex.GroupDescriptions = new List&lt;GroupDescription&gt;(new GroupDescription[]
		/// {
		///    new GroupDescription("ShipCountry"), 
		///    new GroupDescription("ShipCity", ListSortDirection.Descending))
		/// });
		/// </code>
		/// </example>
		[C1Description("GroupDescriptions", "Gets or sets a collection of GroupDescription objects that "
		+ "describes how items are grouped.")]
		[C1Category("Data"), Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<GroupDescription> GroupDescriptions
		{
			get
			{
				return _groups;
			}
			set
			{
				_groups = value;
				UpdateGroups();
			}
		}

		/// <summary>
		/// Gets the footers.
		/// </summary>
		[C1Description("Footers", "Gets the footers.")]
		[C1Category("Data"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Footers Footers { get; private set; }
        
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFooters()
		{
			return
				Footers.Descriptions.Count > 0 ||
				Footers.Fixed;
		}

		internal void UpdateGroups()
		{
			if (!_updatingGroups && !_updatingFooters && !MultiRow.RefreshingData)
			{
				_updatingGroups = true;
				UpdateGroupsCore();
				_updatingGroups = false;

				UpdateFooters();
			}
		}

		internal void UpdateFooters()
		{
			if (UpdateCount > 0)
				return;

			_updatingFooters = true;
			ClearFooters();
			if (Footers.Descriptions.Count > 0)
			{
				foreach (FooterDescription descr in Footers.Descriptions)
				{
					int rowIndex = _gridModel.InsertFooterRow(descr, descr.Caption, 1);
					int rowCount = Rows.Count;
					if (0 <= rowIndex && rowIndex < rowCount)
					{
						Row footerRow = Rows[rowIndex];
						footerRow.Height = descr.RowHeight;
						Footers.Rows.Add(footerRow);
					}
				}
			}
			_updatingFooters = false;
		}

		internal void ClearFooters()
		{
			for (int i = 0; i < Footers.Rows.Count; i++)
			{
				// remember the row height before removing the footer row
				if (i < Footers.Descriptions.Count)
					Footers.Descriptions[i].RowHeight = Footers.Rows[i].Height;
				Rows.RemoveInternal(Footers.Rows[i], false, false);
			}
			Footers.Rows.Clear();
		}

		/// <summary>
		/// Gets or sets the format string used to create group headers for each GroupDescription.
		/// </summary>
		[C1Description("GroupHeaderFormat", "Gets or sets the format string used to create group headers "
		+ "for each GroupDescription.")]
		[C1Category("Data"),
		DefaultValue("{name}: {value} ({count} items)")]
		public string GroupHeaderFormat
		{
			get
			{
				return _groupHeaderFormat;
			}
			set
			{
				if (value != _groupHeaderFormat)
				{
					_groupHeaderFormat = value;
					UpdateGroups();
				}
			}
		}

		/// <summary>
		/// Gets or sets the string used to represent null/empty values 
		/// in group headers and filter editors.
		/// </summary>
		/// <remarks>
		/// The string may contain up to two strings separated by a semicolon.
		/// The first one represents a null value. The second one, if provided,
		/// represents an empty string. If the second string is not provided,
		/// it defaults to the same string as the first one.
		/// </remarks>
		[C1Description("NullEmptyString", "Gets or sets the string used to represent null/empty values "
		+ "in group headers and filter editors.")]
		[C1Category("Data"),
		DefaultValue("(null);(empty)")]
		public string NullEmptyString
		{
			get
			{
				return String.Join(";", _gridModel._nullEmptyString);
			}
			set
			{
				_gridModel._nullEmptyString = value.Split(';'); 
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether grouped columns 
		/// should be hidden automatically.
		/// </summary>
		[C1Description("HideGroupedColumns", "Gets or sets a value that determines whether grouped columns "
		+ "should be hidden automatically.")]
		[C1Category("Data"),
		DefaultValue(false)]
		public bool HideGroupedColumns
		{
			get
			{
				return _hideGroupedCols;
			}
			set
			{
				if (value != _hideGroupedCols)
				{
					_hideGroupedCols = value;
					UpdateGroups();
				}
			}
		}

		/// <summary>
		/// Occurs before the grid is grouped based on the value of the GroupDescriptions property.
		/// </summary>
		/// <remarks>
		/// The event is <i>not</i> invoked if the GroupDescriptions property 
		/// is set to the same value as the existing property value. To force the
		/// invocation of this event, you must first set the GroupDescription property
		/// to null, and then assign the new value, or if using grouping by data binding,
		/// use the SetCurrentGroups method.
		/// </remarks>
		[C1Description("BeforeGroupUpdate", "Occurs before the grid is grouped based on the value of the GroupDescriptions property.")]
        public event CancelEventHandler BeforeGroupUpdate;

		/// <summary>
		/// Called when the BeforeGroupUpdate event is raised.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnBeforeGroupUpdate(CancelEventArgs e)
		{
            if (BeforeGroupUpdate != null)
                BeforeGroupUpdate(this, e);
		}

		/// <summary>
		/// Occurs after the grid is grouped based on the value of the GroupDescriptions property.
		/// </summary>
		/// <remarks>
		/// The event is <i>not</i> invoked if the GroupDescriptions property 
		/// is set to the same value as the existing property value. To force the
		/// invocation of this event, you must first set the GroupDescription property
		/// to null, and then assign the new value, or if using grouping by data binding,
		/// use the SetCurrentGroups method.
		/// </remarks>
		[C1Description("AfterGroupUpdate", "Occurs after the grid is grouped based on the value of the GroupDescriptions property.")]
        public event EventHandler AfterGroupUpdate;

		/// <summary>
		/// Called when the AfterGroupUpdate event is raised.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnAfterGroupUpdate(EventArgs e)
		{
            if (AfterGroupUpdate != null)
                AfterGroupUpdate(this, e);
		}

		private void UpdateGroupsCore()
		{
			if (_groupsOld != null || _groups != null)
			{
				ClearFooters();
				bool changed = !ReferenceEquals(_groups, _groupsOld);
				var e = new CancelEventArgs();
				if (changed)
					OnBeforeGroupUpdate(e);
				if (e.Cancel)
					return;

				using (DeferUpdate())
				{
					IBindingListView bindingList = GetBindingList() as IBindingListView;
					CurrencyManager currencyManager = GetCurrencyManager();

					// remove previous groups
					if (_groupsOld != null)
					{
						MergeWithOldGroups();

						Subtotal(AggregateEnum.Clear);

						// remove any sorting
						if (_groups == null && bindingList != null && bindingList.SupportsAdvancedSorting)
							bindingList.RemoveSort();

						// restore grouped columns
						if (_hideGroupedColsOld)
						{
							foreach (GroupDescription g in _groupsOld)
							{
								Cols[g.PropertyName].Visible = true;
							}
							Tree.Column = Cols.Fixed;
						}

						RemoveOutdatedGroups();

						_groupsOld = null;
					}
					else
					{
						FirstGrouping();
					}

					// apply new groups
					if (_groups != null)
					{
						// sort data
						if (bindingList != null && bindingList.SupportsAdvancedSorting && currencyManager != null)
						{
							PropertyDescriptorCollection props = currencyManager.GetItemProperties();
							var sorts = new List<ListSortDescription>();
							var sortedColumns = new List<int>();
							foreach (GroupDescription descr in _groups)
							{
								PropertyDescriptor prop = props.Find(descr.PropertyName, false);
								if (descr.SortDirection != null && prop != null)
								{
									var sort = new ListSortDescription(prop, descr.SortDirection.Value);
									sorts.Add(sort);

									sortedColumns.Add(Cols.IndexOf(descr.PropertyName));
								}
							}

							_sortColumnIndexes.Update(sortedColumns);

							bindingList.ApplySort(new ListSortDescriptionCollection(sorts.ToArray()));
						}
						else if (!_gridModel.IsDataBound())
						{
							Sort(new GroupDescriptionsComparer(this));

							var sortFlags = new List<SortFlags>();
							var sortedColumns = new List<int>();

							foreach (GroupDescription descr in GroupDescriptions)
							{
								Column col = Cols[descr.PropertyName];
								if (descr.SortDirection != null && col != null)
								{
									sortFlags.Add(descr.SortDirection == ListSortDirection.Ascending 
										? SortFlags.SortAscending 
										: SortFlags.SortDescending);
									sortedColumns.Add(col.Index);
								}
							}

							_sortColumnIndexes.Update(sortedColumns);

							_gridModel.ShowSortAt(sortFlags, sortedColumns);
						}

						_hideGroupedColsOld = _hideGroupedCols;
						if (_hideGroupedCols)
						{
							foreach (GroupDescription descr in _groups)
							{
								if (descr.Group)
								{
									Column groupedCol = Cols[descr.PropertyName];
									if (groupedCol == null)
										throw new ArgumentException("Property not found: " + descr.PropertyName);
									groupedCol.Visible = false;
								}
							}
						}

						if (Tree.Style != TreeStyleFlags.None)
						{
							foreach (Column col in Cols)
							{
								if (col.Index >= Cols.Fixed && col.WidthDisplay > 0)
								{
									Tree.Column = col.Index;
									break;
								}
							}
						}

						int level = 0;
						foreach (GroupDescription descr in _groups)
						{
							if (descr.Group)
							{
								Column col = Cols[descr.PropertyName];
								if (col == null)
									throw new ArgumentException("Property not found: " + descr.PropertyName);
								int colIndex = col.SafeIndex;
								Subtotal(AggregateEnum.None, level++, colIndex, colIndex, colIndex, _groupHeaderFormat,
									AggregateFlags.ExcludeHiddenRows, RowColFlags.Node | RowColFlags.GroupRow);
							}
						}

						if (!HasRealGroups())
						{
							_groups = null;	// avoid setting GroupDescriptions with empty collection
						}
						// save current state
						_groupsOld = _groups;
					}
				}
				if (changed)
					OnAfterGroupUpdate(e);
			}
		}

		private void UpdateRowDetails()
		{
			if (_rowDetailProvider != null)
			{
				int rowsFrozen = Rows.Frozen;
				int rowsCount = Rows.Count;
				Rows.SetCount(Rows.Fixed, false);
				if (_gridModel.IsDataBound())
					Rows.SetCount(Rows.Fixed + _gridModel.DataSource._currencyManager.Count, false);
				else
					Rows.SetCount(rowsCount, false);
				Rows.Frozen = rowsFrozen;

				// set default RowDetailsVisibilityMode
				if (_rowDetailsVisibilityMode == RowDetailsVisibilityMode.Expand)
				{
					CellRange r = Selection;
					for (int i = r.TopRow; i <= r.BottomRow; i++)
					{
						Row row = Rows[i];

						RowWithDetails p = row as RowWithDetails;
						if (p == null)
						{
							var dr = row as DetailRow;
							if (dr != null)
								p = dr.Parent;
						}

						if (p != null)
							p.Collapsed = false;
					}
				}
			}
		}

		private void UpdateDetailControlsInViewRange(CellRange oldViewRange)
		{
			if (_rowDetailProvider != null)
			{
				RowCollection rows = Rows;

				// free details of rows which are not in the new view range if desire
				if (!oldViewRange.Equals(_viewRange) && rows != null)
				{
					for (int i = Math.Max(oldViewRange.TopRow, rows.Fixed + rows.Frozen); i <= Math.Min(oldViewRange.BottomRow, rows.Count); i++)
					{
						if (rows.Fixed <= i && i < rows.Count)
						{
							Row row1 = rows[i];
							if (row1 != null)
							{
								DetailRow detailRow = row1 as DetailRow;
								if (detailRow != null)
								{
									if (row1.IsVisible)
									{
										// not in the new view range
										if (!_viewRange.ContainsRow(row1.Index))
										{
											// don't remove control if contains the focus
											if (!detailRow.ControlContainsFocus())
												detailRow.RemoveControlIfExist();
										}
										else // in the new view range
											detailRow.CreateControlIfNotExist();
									}
									else
										detailRow.RemoveControlIfExist();
								}
							}
						}
					}
				}

				// ensure details in the new view range are shown if necessary
				if (rows != null)
				{
					for (int i = Math.Max(_viewRange.TopRow, Rows.Fixed + Rows.Frozen); i <= Math.Min(_viewRange.BottomRow, Rows.Count); i++)
					{
						if (rows.Fixed <= i && i < rows.Count)
						{
							Row row = rows[i];
							if (row != null)
							{
								DetailRow detailRow = row as DetailRow;
								if (detailRow != null && row.IsVisible)
									detailRow.CreateControlIfNotExist();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets an XML string containing the current grouping state.
		/// </summary>
		[C1Description("GroupDefinition", "Gets or sets an XML string containing the current grouping state.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		C1Category("Behavior")]
		public string GroupDefinition
		{
			get
			{
				return GetGroupDefinition();
			}
			set
			{
				SetGroupDefinition(value);
			}
		}

		private string GetGroupDefinition()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding.UTF8;
			settings.NewLineHandling = NewLineHandling.Entitize;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter xw = XmlWriter.Create(sb, settings))
			{
				WriteGroups(xw);
			}
			return sb.ToString();
		}

		internal void WriteGroups(XmlWriter xw)
		{
			IList<GroupDescription> groups = GroupDescriptions;
			if (groups != null)
			{
				xw.WriteStartElement("GroupDescriptions");
				foreach (GroupDescription descr in groups)
				{
					xw.WriteStartElement("GroupDescription");
					string s = descr.PropertyName;
					if (!string.IsNullOrEmpty(s))
						xw.WriteAttributeString("PropertyName", s);

					ListSortDirection? direction = descr.SortDirection;
					if (direction != null && direction.HasValue)
						xw.WriteAttributeString("SortDirection", direction.ToString());

					xw.WriteAttributeString("Group", descr.Group.ToString());

					// support for mouse sort group
					if (descr is MouseSortGroupDescription)
					{
						xw.WriteAttributeString("MouseSort", true.ToString());
					}

					xw.WriteEndElement();
				}
				xw.WriteEndElement();
			}
		}

		private void SetGroupDefinition(string groupDef)
		{
			if (string.IsNullOrEmpty(groupDef))
			{
				GroupDescriptions = null;
				return;
			}

			XmlReader xr = XmlReader.Create(new StringReader(groupDef));
			var groups = new List<GroupDescription>();
			while (xr.Read())
			{
				if (xr.NodeType == XmlNodeType.Element && xr.Name == "GroupDescription")
				{
					string propertyName = xr.GetAttribute("PropertyName");
					ListSortDirection? sortDirection = null;
					string sortDir = xr.GetAttribute("SortDirection");
					if (sortDir != null)
						sortDirection = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), sortDir);

					// return true (grouping on) by default
					bool group = true;
					string groupVal = xr.GetAttribute("Group");
					if (groupVal != null)
					{
						group = (!groupVal.ToLower().Equals("false"));
					}

					// MouseSort for applying different sorting behaviour for glyph and 
					// click events
					bool isMouseSort = false;
					string mouseSort = xr.GetAttribute("MouseSort");
					if (!string.IsNullOrEmpty(mouseSort))
					{
						isMouseSort = (mouseSort.ToLower().Equals("true"));
					}
 
					if (!string.IsNullOrEmpty(propertyName))
					{
						if (isMouseSort)
						{
							if (sortDirection != null)
								groups.Add(new MouseSortGroupDescription(propertyName, sortDirection.Value));
						}
						else
							groups.Add(new GroupDescription(propertyName, sortDirection, group));
					}
				}
			}

			if (groups.Count > 0)
				GroupDescriptions = groups;
			else
				GroupDefinition = null;
		}

		private IBindingList GetBindingList()
		{
			return _gridModel.DataSource?._bindingList;
		}
		private CurrencyManager GetCurrencyManager()
		{
			return _gridModel.DataSource?._currencyManager;
		}

		#endregion

		/// <summary>
		/// Binds the grid to a data source and member provided it is one of the supported data sources.
		/// </summary>
		/// <param name="dataSource">Object that represents a data source.</param>
		/// <param name="dataMember">String that represents the member of the data source to bind to.</param>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			SetDataBinding(dataSource, dataMember, false);
		}

		/// <summary>
		/// Binds the grid to a data source and member provided it is one of the supported data sources.
		/// </summary>
		/// <param name="dataSource">Object that represents a data source.</param>
		/// <param name="dataMember">String that represents the member of the data source to bind to.</param>
		/// <param name="preserveLayout">Boolean value indicating whether to preserve the current layout or load it from descriptions.</param>
		public void SetDataBinding(object dataSource, string dataMember, bool preserveLayout)
		{
			bool changedDataSource = dataSource != this.DataSource;
			bool changedDataMember = dataMember != this.DataMember;

			bool initializing = _initializing;
			_initializing = preserveLayout;

			_gridModel.SetDataBinding(this, dataSource, dataMember);
			_initializing = initializing;
			if (changedDataSource)
				OnDataSourceChanged(EventArgs.Empty);
			if (changedDataMember)
				OnDataMemberChanged(EventArgs.Empty);
			OnDataBindingComplete(EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets whether column widths are automatically adjusted when data is loaded.
		/// </summary>
		[C1Description("AutoResize", "Gets or sets whether column widths are automatically adjusted when data is loaded.")]
		[C1Category("Data"),
		DefaultValue(false)]
		public bool AutoResize
		{
			get
			{
				return _autoResize;
			}
			set
			{
				_autoResize = value;
			}
		}

		/// <summary>
		/// Gets or sets whether columns are automatically created when the grid is bound to a data source.
		/// </summary>
		[C1Description("AutoGenerateColumns", "Gets or sets whether columns are automatically created when the grid is bound to a data source.")]
		[C1Category("Data"),
		DefaultValue(true)]
		public bool AutoGenerateColumns
		{
			get
			{
				return _autoGenColumns;
			}
			set
			{
				_autoGenColumns = value;
			}
		}

		#region Aggregation

		/// <summary>
		/// Returns the aggregate of the data in the specified cell range.
		/// </summary>
		/// <param name="aggType">Type of aggregation.</param>
		/// <param name="rg">Range to aggregate.</param>
		/// <param name="flags">Combination of <see cref="C1.Win.BrateTra.AggregateFlags"/> flags.</param>
		/// <returns>The aggregated value.</returns>
		public double Aggregate(AggregateEnum aggType, CellRange rg, AggregateFlags flags)
		{
			if (aggType == AggregateEnum.Clear ||
				aggType == AggregateEnum.None ||
				aggType == AggregateEnum.Percent)
				throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
			
			return _gridModel.Aggregate(aggType, rg, flags);
		}

		/// <summary>
		/// Returns the aggregate of the cells in the specified range.
		/// </summary>
		/// <param name="aggType">Type of aggregate to calculate.</param>
		/// <param name="topRow">Index of top row to aggregate.</param>
		/// <param name="leftCol">Index of left column to aggregate.</param>
		/// <param name="bottomRow">Index of bottom row to aggregate.</param>
		/// <param name="rightCol">Index of right column to aggregate.</param>
		/// <param name="flags">Combination of <see cref="C1.Win.BrateTra.AggregateFlags"/> flags.</param>
		/// <returns>The aggregated value.</returns>
		public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol, AggregateFlags flags)
		{
			CellRange rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
			return Aggregate(aggType, rg, flags);
		}

		/// <summary>
		/// Returns the aggregate of the current selection.
		/// </summary>
		/// <param name="aggType">Type of aggregate to calculate.</param>
		/// <param name="flags">Combination of <see cref="C1.Win.BrateTra.AggregateFlags"/> flags.</param>
		/// <returns>The aggregated value.</returns>
		/// <remarks>
        /// <para>The result depends on the SelectionMode property. When SelectionMode 
        /// is ListBox (used to make selections similar to list boxes, where full rows are selected)
        /// only the selected column is aggregated.</para>
		/// <para>When grids are in Cell mode, the limits of the range are sorted to
		/// make sure top is above bottom, and left is to the left of right.</para>
		/// </remarks>
		public double Aggregate(C1.Win.BrateTra.AggregateEnum aggType, AggregateFlags flags)
		{
			if (SelectionMode == SelectionModeEnum.ListBox)
			{
				CellRange rng = this.Selection;
				rng.r1 = rng.r2 = -1;
				return Aggregate(aggType, rng, flags);
			}

			if (aggType == AggregateEnum.Clear ||
				aggType == AggregateEnum.None ||
				aggType == AggregateEnum.Percent)
				throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
			
			return _gridModel.Aggregate(aggType, this.GetSelectionsNormalized(), flags);
		}

		/// <summary>
		/// Returns the aggregate of the data in the current selection.
		/// </summary>
		/// <param name="aggType">Type of aggregate to calculate.</param>
		/// <returns>The aggregated value.</returns>
		public double Aggregate(C1.Win.BrateTra.AggregateEnum aggType)
		{
			return Aggregate(aggType, C1.Win.BrateTra.AggregateFlags.None);
		}

		/// <summary>
		/// Returns the aggregate of the data in the specified cell range.
		/// </summary>
		/// <param name="aggType">Type of aggregate to calculate.</param>
		/// <param name="rg">Range of data to aggregate</param>
		/// <returns>The aggregated value.</returns>
		public double Aggregate(AggregateEnum aggType, CellRange rg)
		{
			return Aggregate(aggType, rg, AggregateFlags.None);
		}

		/// <summary>
		/// Return the aggregate value of a range of cells.
		/// </summary>
		/// <param name="aggType">Aggregation type.</param>
		/// <param name="topRow">Top row of the range to aggregate.</param>
		/// <param name="leftCol">Left column of the range to aggregate.</param>
		/// <param name="bottomRow">Bottom row of the range to aggregate.</param>
		/// <param name="rightCol">Right column of the range to aggregate.</param>
		/// <returns>The aggregated value.</returns>
		public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol)
		{
			return Aggregate(aggType, topRow, leftCol, bottomRow, rightCol, AggregateFlags.None);
		}

		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupFrom">First column to look at when checking for group changes.</param>
		/// <param name="groupTo">Last column to look at when checking for group changes.</param>
		/// <param name="totalOn">Index of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		/// <param name="options">Combination of <see cref="C1.Win.BrateTra.AggregateFlags"/> flags.</param>
		/// <param name="rowFlag">Combination of <see cref="C1.Win.BrateTra.RowColFlags"/> flags.</param>
		internal void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options, RowColFlags rowFlag)
		{
			BeginUpdate();
			_gridModel.Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, rowFlag);
			EndUpdate();
		}

		/// <summary>
		/// Inserts subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupFrom">First column to look at when checking for group changes.</param>
		/// <param name="groupTo">Last column to look at when checking for group changes.</param>
		/// <param name="totalOn">Index of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		/// <param name="options">Combination of <see cref="C1.Win.BrateTra.AggregateFlags"/> flags.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options)
		{
			Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, RowColFlags.Node);
		}
		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupFrom">First column to look at when checking for group changes.</param>
		/// <param name="groupTo">Last column to look at when checking for group changes.</param>
		/// <param name="totalOn">Index of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, 
			string caption)
		{
			Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, AggregateFlags.None);
		}

		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupOn">Index of column to look at when checking for group changes.</param>
		/// <param name="totalOn">Index of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		/// <remarks>
		/// <para>
		/// This method causes <b>BrateTra</b> to insert group rows in the grid.
		/// Group rows are inserted based on changes in the <i>GroupOn</i> column, and they aggregate
		/// the <i>TotalOn</i> value over the changing group.
		/// </para>
		/// <para>The new rows are inserted as children of the previous rows; the property
		/// <see cref="C1.Win.BrateTra.Row.IsNode"/> is set to <b>true</b>, the property
		/// <see cref="C1.Win.BrateTra.Row.Level"/> is set to 0 (the <i>level</i>
		/// parameter), and the <b>Cell.Style</b> property for these rows is set to "Subtotal0..9", 
		/// depending on the <i>level</i> parameter.</para>
		/// </remarks>
		/// <example>
		/// This example shows how to add count and average aggregates to a grid.
		/// The first call inserts subtotal rows for each change in the CategoryName column
		/// aggregating the UnitsInStock value using the Count aggregate. The second call inserts
		/// subtotal rows with a different style for each change in the ProductID column
		/// aggregating the Discount value using the Average aggregate.
		/// <code>
		///    BrateTra1.DataSource = products;
		///    BrateTra1.Subtotal(AggregateEnum.Count, 0, products.CategoryName, products.UnitsInStock);
		///    BrateTra1.Subtotal(AggregateEnum.Average, 1, products.ProductID, products.Discount);
		/// </code>
		/// </example>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, int groupOn, int totalOn, string caption)
		{
			// insert subtotal rows
			BeginUpdate();
			int groupFrom = groupOn >= this.Cols.Fixed ? this.Cols.Fixed : 0;
			if (groupOn == -1)
				groupFrom = -1;
			_gridModel.Subtotal(aggType, level, groupFrom, groupOn, totalOn, caption, AggregateFlags.None, RowColFlags.Node);
			EndUpdate();
		}

		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to insert in the new rows.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupOn">Index of column to look at when checking for group changes.</param>
		/// <param name="totalOn">Index of column to aggregate.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, int groupOn, int totalOn)
		{
			Subtotal(aggType, level, groupOn, totalOn, null);
		}

		/// <summary>
		/// Insert empty subtotal rows in the grid
		/// </summary>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType)
		{
			Subtotal(aggType, -1, -1, -1, -1, null);
		}

		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupFrom">Name of first binding to look at when checking for group changes.</param>
		/// <param name="groupTo">Name of last binding to look at when checking for group changes.</param>
		/// <param name="totalOn">Name of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, string groupFrom, string groupTo, string totalOn, string caption)
		{
			// find column index for groupOn and totalOn parameters
			int iGroupFrom = Cols.IndexOf(groupFrom, true);
			int iGroupTo = Cols.IndexOf(groupTo, true);
			int iTotalOn = Cols.IndexOf(totalOn, true);

			// insert subtotal rows
			Subtotal(aggType, level, iGroupFrom, iGroupTo, iTotalOn, caption);
		}

		/// <summary>
		/// Insert a subtotal in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to add.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupOn">Name of column to look at when checking for group changes.</param>
		/// <param name="totalOn">Name of column to aggregate.</param>
		/// <param name="caption">Caption for subtotal rows.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, string groupOn, string totalOn, string caption)
		{
			// find column index for groupOn and totalOn parameters
			int iGroupOn = groupOn != null && groupOn.Length > 0 ? Cols.IndexOf(groupOn, true) : -1;
			int iTotalOn = Cols.IndexOf(totalOn, true);
			
			// insert subtotal rows
			Subtotal(aggType, level, iGroupOn, iTotalOn, caption);
		}

		/// <summary>
		/// Insert subtotal rows in the grid.
		/// </summary>
		/// <param name="aggType">Type of aggregate to insert in the new rows.</param>
		/// <param name="level">Grouping level for these subtotals.</param>
		/// <param name="groupOn">Name of column to look at when checking for group changes.</param>
		/// <param name="totalOn">Name of column to aggregate.</param>
		public void Subtotal(C1.Win.BrateTra.AggregateEnum aggType, int level, string groupOn, string totalOn)
		{
			Subtotal(aggType, level, groupOn, totalOn, null);
		}

		/// <summary>
		/// Gets or sets whether node rows appear above or below the data.
		/// </summary>
		[C1Description("SubtotalPosition", "Gets or sets whether node rows appear above or below the data.")]
		[C1Category("Behavior"),
		DefaultValue(SubtotalPositionEnum.AboveData)]
		public SubtotalPositionEnum SubtotalPosition
		{
			get
			{
				return _gridModel.SubtotalPosition;
			}
			set
			{
				BeginUpdate();
				_gridModel.SubtotalPosition = value;
				EndUpdate();
			}
		}

		#endregion

		#region Simple data API

		/// <overloads>
		/// Adds a new row to the grid. 
		/// </overloads>
		/// <summary>
		/// Adds a new row to the end of the grid.
		/// </summary>
		/// <param name="item">Values to place in the new row.</param>
		/// <returns>A <see cref="C1.Win.BrateTra.Row"/> object that represents the new row.</returns>
		/// <remarks>
		/// The items are specified in a single string, with individual values
		/// delimited by the separators described in ClipSeparators property.</remarks>
		public Row AddItem(string item)
		{
			return AddItem(item, Rows.Count);
		}

		/// <summary>
		/// Adds a new row to the end of the grid.
		/// </summary>
		/// <param name="items">Values to place in the new row.</param>
		/// <returns>A <see cref="C1.Win.BrateTra.Row"/> object that represents the new row.</returns>
		public Row AddItem(object[] items)
		{
			return AddItem(items, Rows.Count, 0);
		}

		/// <summary>
		/// Adds a new row to the grid.
		/// </summary>
		/// <param name="item">Values to place in the new row.</param>
		/// <param name="index">Row at which to insert the new row.</param>
		/// <returns>A <see cref="C1.Win.BrateTra.Row"/> object that represents the new row.</returns>
		/// <remarks>
		/// The items are specified in a single string, with individual values
		/// delimited by the first character of the ClipSeparators property.
		/// </remarks>
		public Row AddItem(string item, int index)
		{
			Row r = Rows.Insert(index);
			if (item != null)
			{
				string[] vals = item.Split(ClipSeparators[0]);
				for (int i = 0, n = Math.Min(vals.Length, Cols.Count); i < n; i++)
					SetData(index, i, vals[i], true);
			}
			return r;
		}

		/// <summary>
		/// Adds a new row to the grid.
		/// </summary>
		/// <param name="items">Values to place in the new row.</param>
		/// <param name="rowIndex">Row at which to insert the new row.</param>
		/// <param name="colIndex">Column at which to place the first value of the new row.</param>
		/// <returns>A <see cref="C1.Win.BrateTra.Row"/> object that represents the new row.</returns>
		/// <remarks>
		/// Items are placed in cells beginning at the column specified by <i>colIndex</i>.<br/>
		/// </remarks>
		public Row AddItem(object[] items, int rowIndex, int colIndex)
		{
			Row r = Rows.Insert(rowIndex);
			for (int i = 0; i < items.Length; i++)
			{
				int c = colIndex + i;
				if (c >= Cols.Count)
					break;
				SetData(rowIndex, c, items[i], true);
			}
			return r;
		}

		/// <overloads>Removes a row from the grid.</overloads>
		/// <summary>
		/// Removes the last row from the grid.
		/// </summary>
		public void RemoveItem()
		{
			RemoveItem(Rows.Count - 1);
		}

		/// <summary>
		/// Removes a row from the grid.
		/// </summary>
		/// <param name="index">Index of item to remove.</param>
		public void RemoveItem(int index)
		{
			Rows.Remove(index);
		}
		#endregion

		#region Printing

		/// <overloads>
		/// Prints the grid.
		/// </overloads>
		/// <summary>
		/// Prints the grid using the specified document name and flags.
		/// </summary>
		/// <param name="docName">The name of the document to be shown in any print status dialog box and in the printer's spooler. </param>
		/// <param name="flags">Combination of <see cref="C1.Win.BrateTra.PrintGridFlags"/> flags.</param>
		/// <returns>
		/// Returns <b>True</b> if the grid was successfully printed;
		/// otherwise, <b>False</b>.
		/// </returns>
		public bool PrintGrid(string docName, PrintGridFlags flags)
		{
			try
			{
				return _printer.Print(docName, flags);
			}
			catch(Exception ex)
			{
				GridErrorEventArgs e = new GridErrorEventArgs(-1, -1, ex, false);
				OnGridError(e);
				if (!e.Handled && Environment.UserInteractive)
					MessageBox.Show(ex.Message, RuntimeStrings.Errors.CannotPrint, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
		}

		/// <overloads>
		/// Prints the grid using the specified header and footer strings.
		/// </overloads>
		/// <summary>
		/// Prints the grid using the specified header and footer strings.
		/// </summary>
		/// <param name="docName">The name of the document to be shown in any print status dialog box and in the printer's spooler. </param>
		/// <param name="flags">Combination of <see cref="C1.Win.BrateTra.PrintGridFlags"/> flags.</param>
		/// <param name="header">The header to display on each page. Used for layout, i.e. include font change commands.</param> 
		/// <param name="footer">The footer to display on each page. Used for layout, i.e. include font change commands.</param> 
		/// <returns>
		/// Returns <b>True</b> if the grid was successfully printed;
		/// otherwise, <b>False</b>.
		/// </returns>
		public bool PrintGrid(string docName, PrintGridFlags flags, string header, string footer)
		{
			_printer.Header = header;
			_printer.Footer = footer;
			return PrintGrid(docName, flags);
		}

		/// <summary>
		/// Prints the grid using the specified name of the document.
		/// </summary>
		/// <param name="docName">The name of the document to be shown in any print status dialog box and in the printer's spooler. </param>
		/// <returns>
		/// Returns <b>True</b> if the grid was successfully printed;
		/// otherwise, <b>False</b>.
		/// </returns>
		public bool PrintGrid(string docName)
		{
			return PrintGrid(docName, PrintGridFlags.ActualSize);
		}

		/// <summary>
		/// Gets the grid printing parameters. Can be set to override the default values.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridPrinter PrintParameters { get { return _printer; } }

		#endregion

		///<Summary>
		///Gets or sets a value indicating whether a column filter icon is displayed.
		///</Summary>
		///<Remarks>
		///When set to Default, the column filter icon displays as the mouse hovers over the current filter column. 
		///When the EnableFiltering is true and the AllowFiltering is true, icons display on unselected columns
		///allowing users to expand the filter editor.
		///When set to Always, a column filter icon is always displayed.
		///When set to Hover, the column filter icon displays as the mouse hovers over the column.
		///When set to Never, a column filter icon is not displayed.
		///</Remarks>
		[C1Description("ShowFilterIcon", "Represents a value indicating whether the column filter icon is displayed.")]
		[C1Category("Behavior")]
		[DefaultValue(FilterIconVisibility.Default)]
		public FilterIconVisibility ShowFilterIcon
		{
			get { return _showFilterIcon; }
			set
			{
				if (value != _showFilterIcon)
				{
					_showFilterIcon = value;
					Invalidate();
				}
			}
		}
		#region Drag and drop API

		/// <summary>
		/// Gets or sets a value that determines if the control can accept data
		/// that the user drags onto it.
		/// </summary>
		[C1Description("DropMode", "Gets or sets a value that determines if the control can accept data that the user drags onto it.")]
		[DefaultValue(DropModeEnum.None)]
		[C1Category("Behavior")]
		public DropModeEnum DropMode
		{
			get { return _dropHandler.Mode; }
			set { _dropHandler.Mode = value; }
		}


		/// <summary>
		/// Gets or sets a value that determines if the user can drag data from the control.
		/// </summary>
		[C1Description("DragMode", "Gets or sets a value that determines if the user can drag data from the control.")]
		[DefaultValue(DragModeEnum.Manual)]
		[C1Category("Behavior")]
		public DragModeEnum DragMode
		{
			get { return _dragHandler.Mode; }
			set { _dragHandler.Mode = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether drag-and-drop and 
		/// drag-and-drop scrolling are supported.
		/// </summary>
		/// <remarks>
		/// For Windows-based applications, you can optionally invoke the 
		/// DoDragDrop method from within an overridden OnMouseDown method 
		/// to provide drag-and-drop behavior over the client area of a control, 
		/// instead of just over items in the control. If you use this approach, 
		/// you may also want to set the AllowDrop property, if one or more of 
		/// your controls can accept the dragged item as a drop target.
		/// </remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			set
			{
                base.AllowDrop = value;
			}
		}

		#endregion

		#region Add/delete behavior

		/// <summary>
		/// The user may add rows by typing into the last row.
		/// </summary>
		[C1Description("AllowAddNew", "Allow user to add rows by typing into the last row.")]
		[DefaultValue(false)]
		[C1Category("Behavior")]
		public bool AllowAddNew
		{
			get
			{
				return AddNewHandler.AllowAddNew;
			}
			set
			{
				AddNewHandler.AllowAddNew = value;
			}
		}

		/// <summary>
		/// The user may delete existing rows.  
		/// </summary>
		[C1Description("AllowDelete", "Allow user to delete rows by selecting them and pressing the DEL key.")]
		[DefaultValue(false)]
		[C1Category("Behavior")]
		public bool AllowDelete
		{
			get
			{
				return AddNewHandler.AllowDelete;
			}
			set
			{
				AddNewHandler.AllowDelete = value;
			}
		}

		#endregion

		#region Miscellaneous

		/// <summary>
		/// Gets a <see cref="C1.Win.BrateTra.GridGlyphs"/> object that contains the glyphs (images used to show sorting, CheckBox cells, etc.)
		/// </summary>
		[C1Description("Glyphs", "Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc).")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridGlyphs Glyphs
		{
			get { return _gridModel._glyphs; }
		}

		/// <summary>
		/// If True, the control automatically handles the copy and paste
		/// system clipboard keys. 
		/// </summary>
		[C1Description("AutoClipboard", "Automatically handle the clipboard keys (cut/copy/paste).")]
		[DefaultValue(false)]
		[C1Category("Behavior")]
		public bool AutoClipboard
		{
			get
			{
				return _autoClipboard;
			}
			set
			{
				_autoClipboard = value;
			}
		}

		/// <summary>
		/// Gets or sets a custom comparer to be used when sorting rows.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.IComparer CustomComparer
		{
			get { return _gridModel._customComparer; }
			set { _gridModel._customComparer = value; }

		}

		#endregion

		#region Editor behavior

		/// <summary>
		/// Gets or sets flags that affect the grid's editing behavior.
		/// </summary>
		[C1Description("EditOptions", "Gets or sets flags that affect the grid's editing behavior.")]
		[C1Category("Behavior")]
		[DefaultValue(EditFlags.All)]
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		public EditFlags EditOptions
		{
			get
			{
				return _editHandler._options;
			}
			set
			{
				_editHandler._options = value;
			}
		}

		internal bool GetEditOption(EditFlags flag)
		{
			return (this.EditOptions & flag) != 0;
		}

		#endregion


		#region Cell state
		/// <overloads>
		/// Test the state of a cell.
		/// </overloads>
		/// <summary>
		/// Return true if the cell is the cursor (has focus).
		/// </summary>
		public virtual bool IsCellCursor(int row, int col)
		{
			return _gridModel.IsCellCursor(row, col);
		}

		/// <summary>
		/// Return true if the cell is fixed (does not scroll).
		/// </summary>
		public virtual bool IsCellFixed(int row, int col)
		{
			return _gridModel.IsCellFixed(row, col);
		}

		/// <summary>
		/// Return true if the cell is selected.
		/// </summary>
		public virtual bool IsCellSelected(int row, int col)
		{
			return _gridModel.IsCellSelected(row, col);
		}

		/// <summary>
		/// returns true if row and col are valid indices withing range.
		/// </summary>
		public virtual bool IsCellValid(int row, int col)
		{
			return !_gridModel.IsBadRowCol(row, col);
		}

		/// <summary>
		/// Return true if cell row [row], column [col] is highlighted
		/// This is true only when: selected; not cursor; not fixed; if Focus && !Focused return false;
		/// </summary>
		public virtual bool IsCellHighlighted(int row, int col)
		{
			if (HighLight == HighLightEnum.Never)
				return false;
			if (HighLight == HighLightEnum.WithFocus && !ContainsFocus)
				return false;
			if (IsCellFixed(row, col)) 
				return false;
			if (!IsCellSelected(row, col)) 
				return false;

			if (_gridModel.IsCellCursor(row, col))
			{
				if (_focusRect != FocusRectEnum.None && this.Focused)
					return false;
				if (this.Editor != null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Return true if cell row[row], column [col] is something that the mouse is over
		/// </summary>
		public virtual bool IsCellHovered(int row, int col)
		{
			return this.GridModel.IsCellHovered(row, col, this.HotTrack.Y, this.HotTrack.X);
		}

		#endregion

		#endregion
	}
}

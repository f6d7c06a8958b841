/*
 * Implements the grouping, footer, data-binding, aggregation and cell-state members of the grid's
 * base control. Grouping is driven by two lists: groupDescriptionsList holds the requested
 * grouping and pendingGroupDescriptions holds what was last applied. ApplyGrouping undoes the old
 * grouping, sorts the bound list or the grid rows, can hide grouped columns, and then inserts one
 * subtotal level per grouping description. Setters that affect grouping go through RegroupIfIdle,
 * which reapplies grouping and then footers unless a guard flag shows that this work is already
 * running. Grouping state round-trips as XML through GroupDefinition, and most remaining members
 * forward settings to helper objects or to dataBinder after a few checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Win.BrateTra.MultiRow;
using C1.Win.BrateTra.Util.BaseControls;
using C1.Win.CollectionExtenders.Common;
using C1.Win.CoditionalFormatting;
using FlexPrivate.PageSetup;

namespace C1.Win.BrateTra;

public abstract partial class BrateTraBase : Util.BaseControls.ScrollableControl, IFlexGridMultiRow, IGridControl, IFormattableView, IFlexDataGrid, ISupportInitialize
{
	/// <summary>
	/// Footers are serialized when at least one footer description exists or, with none, when
	/// Footers.Fixed is true.
	/// </summary>
	private bool ShouldSerializeFooters()
	{
		if (Footers.Descriptions.Count <= 0)
		{
			return Footers.Fixed;
		}
		return true;
	}

	/// <summary>
	/// Changing the format regroups at once so existing group header rows get the new text;
	/// assigning the same string does nothing.
	/// </summary>
	[C1Description("GroupHeaderFormat", "Gets or sets the format string used to create group headers for each GroupDescription.")]
	[C1Category("Data")]
	[DefaultValue("{name}: {value} ({count} items)")]
	public string GroupHeaderFormat
	{
		get
		{
			return groupHeaderFormat;
		}
		set
		{
			if (value != groupHeaderFormat)
			{
				groupHeaderFormat = value;
				RegroupIfIdle();
			}
		}
	}

	/// <summary>
	/// Stored as an array split on ';' and rejoined with ';' on read, so the default
	/// "(null);(empty)" becomes two entries, "(null)" and "(empty)". A null value can't be split,
	/// so the setter throws on it.
	/// </summary>
	[C1Description("NullEmptyString", "Gets or sets the string used to represent null/empty values in group headers and filter editors.")]
	[C1Category("Data")]
	[DefaultValue("(null);(empty)")]
	public string NullEmptyString
	{
		get
		{
			return string.Join(";", dataBinder.ya);
		}
		set
		{
			dataBinder.ya = value.Split(new char[1] { ';' });
		}
	}

	/// <summary>
	/// Backed by isBindingPending, which ApplyGrouping copies into isRowDetailsOpen when it hides
	/// grouped columns; a change regroups so columns are hidden or shown again.
	/// </summary>
	[C1Description("HideGroupedColumns", "Gets or sets a value that determines whether grouped columns should be hidden automatically.")]
	[C1Category("Data")]
	[DefaultValue(false)]
	public bool HideGroupedColumns
	{
		get
		{
			return isBindingPending;
		}
		set
		{
			if (value != isBindingPending)
			{
				isBindingPending = value;
				RegroupIfIdle();
			}
		}
	}

	[C1Description("BeforeGroupUpdate", "Occurs before the grid is grouped based on the value of the GroupDescriptions property.")]
	public event CancelEventHandler BeforeGroupUpdate;

	/// <summary>
	/// Handlers may set Cancel; ApplyGrouping then returns before touching any rows.
	/// </summary>
	protected virtual void OnBeforeGroupUpdate(CancelEventArgs e)
	{
		this.BeforeGroupUpdate?.Invoke(this, e);
	}

	[C1Description("AfterGroupUpdate", "Occurs after the grid is grouped based on the value of the GroupDescriptions property.")]
	public event EventHandler AfterGroupUpdate;

	/// <summary>
	/// Receives the same CancelEventArgs instance that was passed to OnBeforeGroupUpdate.
	/// </summary>
	protected virtual void OnAfterGroupUpdate(EventArgs e)
	{
		this.AfterGroupUpdate?.Invoke(this, e);
	}

	/// <summary>
	/// Reapplies grouping and then footers. isColumnPickerOpen is held true during ApplyGrouping so
	/// any RegroupIfIdle call made while it runs returns at once; isSortingEnabled, set by
	/// ApplyFooters while it runs, blocks the same reentry from footer work. Nothing happens while
	/// UpdateState.k is true.
	/// </summary>
	internal void RegroupIfIdle()
	{
		if (!isColumnPickerOpen && !isSortingEnabled && !UpdateState.k)
		{
			isColumnPickerOpen = true;
			ApplyGrouping();
			isColumnPickerOpen = false;
			ApplyFooters();
		}
	}

	/// <summary>
	/// Passes every row, fixed ones included, to Model.az, and only when base.cv_ is zero or less.
	/// </summary>
	internal void RefreshRows()
	{
		if (base.cv_ <= 0)
		{
			for (int i = 0; i < Rows.Count; i++)
			{
				Model.az(Rows[i]);
			}
		}
	}

	/// <summary>
	/// Rebuilds footer rows from scratch: old ones are removed first, then dataBinder.ba is asked
	/// for a row index for each description. An index outside 0..Rows.Count-1, such as -1, adds no
	/// row for that description. isSortingEnabled is set for the duration so RegroupIfIdle and a
	/// nested ApplyFooters skip their work.
	/// </summary>
	internal void ApplyFooters()
	{
		if (base.cv_ <= 0 && !isSortingEnabled)
		{
			isSortingEnabled = true;
			ClearFooterRows();
			if (Footers.Descriptions.Count > 0)
			{
				foreach (FooterDescription description in Footers.Descriptions)
				{
					int num = dataBinder.ba(description, description.Caption, 1);
					int count = Rows.Count;
					if (0 <= num && num < count)
					{
						Row row = Rows[num];
						// Position holds the height saved by ClearFooterRows, so a footer row the
						// user resized keeps its height across rebuilds.
						row.Height = description.Position;
						Footers.d.Add(row);
					}
				}
			}
			isSortingEnabled = false;
			UpdateScrollArea();
		}
	}

	/// <summary>
	/// Saves each footer row's current height into the description at the same list position before
	/// removing the row, then empties Footers.d. Rows past the last description are removed without
	/// saving a height.
	/// </summary>
	internal void ClearFooterRows()
	{
		for (int i = 0; i < Footers.d.Count; i++)
		{
			if (i < Footers.Descriptions.Count)
			{
				Footers.Descriptions[i].Position = Footers.d[i].Height;
			}
			Rows.l(Footers.d[i], false);
		}
		Footers.d.Clear();
	}

	/// <summary>
	/// Does nothing when neither a requested nor an applied grouping exists. Footer rows are
	/// cleared first because the row set is about to be rebuilt; RegroupIfIdle adds them back
	/// afterwards.
	/// </summary>
	private void ApplyGrouping()
	{
		if (pendingGroupDescriptions == null && groupDescriptionsList == null)
		{
			return;
		}
		ClearFooterRows();
		// The events fire only when the requested list is a different object from the applied one,
		// so reapplying the same list, as after a format change, raises neither event and can't be
		// cancelled.
		bool flag = groupDescriptionsList != pendingGroupDescriptions;
		CancelEventArgs cancelEventArgs = new CancelEventArgs();
		if (flag)
		{
			OnBeforeGroupUpdate(cancelEventArgs);
		}
		if (cancelEventArgs.Cancel)
		{
			return;
		}
		// Row changes are batched under DeferUpdate; AfterGroupUpdate is raised only after this
		// scope ends.
		using (DeferUpdate())
		{
			IBindingListView bindingListView = GetBindingList() as IBindingListView;
			CurrencyManager currencyManager = GetCurrencyManager();
			// Undo the previous grouping: restore groups, clear subtotal rows, drop the
			// binding-list sort when grouping is being removed entirely, and show again the
			// columns that the last pass hid.
			if (pendingGroupDescriptions != null)
			{
				RestoreGroups();
				Subtotal(AggregateEnum.Clear);
				if (groupDescriptionsList == null && bindingListView != null && bindingListView.SupportsAdvancedSorting)
				{
					bindingListView.RemoveSort();
				}
				if (isRowDetailsOpen)
				{
					foreach (GroupDescription item in pendingGroupDescriptions)
					{
						Cols[item.PropertyName].Visible = true;
					}
					// Tree.Column goes back to Cols.Fixed; a new tree column is chosen below when
					// a grouping remains.
					Tree.Column = Cols.Fixed;
				}
				RemoveOutdatedGroups();
				// Cleared here and reassigned at the end of the method only if a requested
				// grouping remains.
				pendingGroupDescriptions = null;
			}
			else
			{
				SyncSortGroups();
			}
			if (groupDescriptionsList != null)
			{
				// Sort through the bound list when it supports multi-column sorting: one
				// ListSortDescription per description that has a direction and a matching
				// property, with the matching grid column indexes passed to gridHostValue.Update.
				// Descriptions without a direction add no sort key.
				if (bindingListView != null && bindingListView.SupportsAdvancedSorting && currencyManager != null)
				{
					PropertyDescriptorCollection itemProperties = currencyManager.GetItemProperties();
					List<ListSortDescription> list = new List<ListSortDescription>();
					List<int> list2 = new List<int>();
					foreach (GroupDescription item2 in groupDescriptionsList)
					{
						PropertyDescriptor propertyDescriptor = itemProperties.Find(item2.PropertyName, ignoreCase: false);
						if (item2.SortDirection.HasValue && propertyDescriptor != null)
						{
							ListSortDescription listSortDescription = new ListSortDescription(propertyDescriptor, item2.SortDirection.Value);
							list.Add(listSortDescription);
							list2.Add(Cols.IndexOf(item2.PropertyName));
						}
					}
					gridHostValue.Update(list2, null);
					bindingListView.ApplySort(new ListSortDescriptionCollection(list.ToArray()));
				}
				else if (!dataBinder.@as())
				{
					Sort(new GroupComparer(this));
					List<SortFlags> list3 = new List<SortFlags>();
					List<int> list4 = new List<int>();
					foreach (GroupDescription groupDescription in GroupDescriptions)
					{
						Column column = Cols[groupDescription.PropertyName];
						if (groupDescription.SortDirection.HasValue && column != null)
						{
							list3.Add((groupDescription.SortDirection.Value == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
							list4.Add(column.Index);
						}
					}
					gridHostValue.Update(list4, null);
					dataBinder.bq(list3, list4);
				}
				// The assignment records whether this pass hides grouped columns, so the next pass
				// knows to show them again. A grouped property with no column throws
				// ArgumentException, after sorting has already been applied.
				if ((isRowDetailsOpen = isBindingPending))
				{
					foreach (GroupDescription group in groupDescriptionsList)
					{
						if (group.Group)
						{
							Column column2 = Cols[group.PropertyName];
							if (column2 == null)
							{
								throw new ArgumentException("Property not found: " + group.PropertyName);
							}
							column2.Visible = false;
						}
					}
				}
				// The tree column becomes the first non-fixed column with a positive display
				// width; if there is none, Tree.Column keeps its earlier value.
				if (Tree.Style != TreeStyleFlags.None)
				{
					Column column3 = null;
					foreach (Column item3 in (IEnumerable)Cols)
					{
						if (item3.Index >= Cols.Fixed && item3.WidthDisplay > 0)
						{
							column3 = item3;
							break;
						}
					}
					if (column3 != null)
					{
						Tree.Column = column3.Index;
					}
				}
				// Subtotal levels count only descriptions whose Group is true, so for A (grouped),
				// B (not grouped), C (grouped), A gets level 0 and C gets level 1. Each level
				// groups and totals on the single column of its property.
				int num = 0;
				foreach (GroupDescription group2 in groupDescriptionsList)
				{
					if (!group2.Group)
					{
						continue;
					}
					Column column4 = Cols[group2.PropertyName];
					if (column4 == null)
					{
						throw new ArgumentException("Property not found: " + group2.PropertyName);
					}
					int safeIndex = column4.SafeIndex;
					ApplySubtotal(AggregateEnum.None, num++, safeIndex, safeIndex, safeIndex, groupHeaderFormat, AggregateFlags.ExcludeHiddenRows, RowStateFlags.i | RowStateFlags.n);
				}
				// A requested list without custom groups is dropped; pendingGroupDescriptions then
				// becomes null too, so the next call returns at once unless a new list is set.
				if (!HasCustomGroups())
				{
					groupDescriptionsList = null;
				}
				pendingGroupDescriptions = groupDescriptionsList;
			}
		}
		if (flag)
		{
			OnAfterGroupUpdate(cancelEventArgs);
		}
	}

	/// <summary>
	/// Skipped when no rowDetailProvider is set. Rows.c is called with Rows.Fixed, then with
	/// Rows.Fixed plus the list manager's item count when dataBinder.@as() is true, else with the
	/// row count saved beforehand; Rows.Frozen is read before and written back after.
	/// </summary>
	private void RebuildRowDetails()
	{
		if (rowDetailProvider == null)
		{
			return;
		}
		int frozen = Rows.Frozen;
		int count = Rows.Count;
		Rows.c(Rows.Fixed, false, true);
		if (dataBinder.@as())
		{
			Rows.c(Rows.Fixed + dataBinder.DataSource.ListManager.Count, false, true);
		}
		else
		{
			Rows.c(count, false, false);
		}
		Rows.Frozen = frozen;
		// In Collapsed mode the owners of the selected rows are expanded, whether the selected row
		// is the RowWithDetails itself or one of its DetailRow rows.
		if (rowDetailsMode == RowDetailsVisibilityMode.Collapsed)
		{
			CellRange selection = Selection;
			for (int i = selection.TopRow; i <= selection.BottomRow; i++)
			{
				Row row = Rows[i];
				RowWithDetails rowWithDetails = row as RowWithDetails;
				if (rowWithDetails == null && row is DetailRow detailRow)
				{
					rowWithDetails = detailRow.Parent;
				}
				if (rowWithDetails != null)
				{
					rowWithDetails.Collapsed = false;
				}
			}
		}
	}

	/// <summary>
	/// Works in two passes over rows below the fixed and frozen rows. The first pass, taken only
	/// when range differs from scrollRange, handles DetailRow rows in range: visible ones inside
	/// scrollRange get a(), visible ones outside it get d() unless c() is true, hidden ones get
	/// d(). The second pass calls a() on every visible DetailRow inside scrollRange.
	/// </summary>
	private void UpdateRowDetailsForSelection(CellRange range)
	{
		if (rowDetailProvider == null)
		{
			return;
		}
		RowCollection rows = Rows;
		if (!range.Equals(scrollRange) && rows != null)
		{
			// The upper bound can reach rows.Count, one past the last row, so the check below
			// skips it; with 10 rows and BottomRow 12 the loop ends at 10 and row 10 is skipped.
			for (int i = Math.Max(range.TopRow, rows.Fixed + rows.Frozen); i <= Math.Min(range.BottomRow, rows.Count); i++)
			{
				if (rows.Fixed > i || i >= rows.Count)
				{
					continue;
				}
				Row row = rows[i];
				if (row == null)
				{
					continue;
				}
				DetailRow detailRow = row as DetailRow;
				if (detailRow != null)
				{
					if (row.IsVisible)
					{
						if (scrollRange.ContainsRow(row.Index))
						{
							detailRow.a();
						}
						else if (!detailRow.c())
						{
							detailRow.d();
						}
					}
					else
					{
						detailRow.d();
					}
				}
			}
		}
		if (rows == null)
		{
			return;
		}
		for (int j = Math.Max(scrollRange.TopRow, Rows.Fixed + Rows.Frozen); j <= Math.Min(scrollRange.BottomRow, Rows.Count); j++)
		{
			if (rows.Fixed > j || j >= rows.Count)
			{
				continue;
			}
			Row row2 = rows[j];
			if (row2 != null)
			{
				DetailRow detailRow2 = row2 as DetailRow;
				if (detailRow2 != null && row2.IsVisible)
				{
					detailRow2.a();
				}
			}
		}
	}

	/// <summary>
	/// Reading serializes GroupDescriptions to XML; writing parses XML and replaces them, with null
	/// or an empty string clearing grouping.
	/// </summary>
	[C1Description("GroupDefinition", "Gets or sets an XML string containing the current grouping state.")]
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Category("Behavior")]
	public string GroupDefinition
	{
		get
		{
			return SerializeGroupDefinition();
		}
		set
		{
			ReadGroupDefinition(value);
		}
	}

	/// <summary>
	/// No XML declaration is written and newlines in values become entities, so the string starts
	/// directly with the GroupDescriptions element. The result is empty when GroupDescriptions is
	/// null.
	/// </summary>
	private string SerializeGroupDefinition()
	{
		StringBuilder stringBuilder = new StringBuilder();
		XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
		xmlWriterSettings.Encoding = Encoding.UTF8;
		xmlWriterSettings.NewLineHandling = NewLineHandling.Entitize;
		xmlWriterSettings.OmitXmlDeclaration = true;
		using (XmlWriter xml = XmlWriter.Create(stringBuilder, xmlWriterSettings))
		{
			WriteGroupDescriptions(xml);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Each description becomes one GroupDescription element such as PropertyName="Country"
	/// SortDirection="Ascending" Group="True"; PropertyName and SortDirection are left out when
	/// empty or unset, and ExcludedGroupDescription items also get MouseSort="True".
	/// </summary>
	internal void WriteGroupDescriptions(XmlWriter writer)
	{
		IList<GroupDescription> groupDescriptions = GroupDescriptions;
		if (groupDescriptions == null)
		{
			return;
		}
		writer.WriteStartElement("GroupDescriptions");
		foreach (GroupDescription item in groupDescriptions)
		{
			writer.WriteStartElement("GroupDescription");
			string propertyName = item.PropertyName;
			if (!string.IsNullOrEmpty(propertyName))
			{
				writer.WriteAttributeString("PropertyName", propertyName);
			}
			ListSortDirection? sortDirection = item.SortDirection;
			if (sortDirection.HasValue)
			{
				writer.WriteAttributeString("SortDirection", sortDirection.ToString());
			}
			writer.WriteAttributeString("Group", item.Group.ToString());
			if (item is ExcludedGroupDescription)
			{
				writer.WriteAttributeString("MouseSort", true.ToString());
			}
			writer.WriteEndElement();
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Every GroupDescription element is read, at any depth. A missing Group means true, and any
	/// value but "false" in any case also means true; SortDirection must be an exact enum name or
	/// Enum.Parse throws.
	/// </summary>
	private void ReadGroupDefinition(string xml)
	{
		if (string.IsNullOrEmpty(xml))
		{
			GroupDescriptions = null;
			return;
		}
		XmlReader xmlReader = XmlReader.Create(new StringReader(xml));
		List<GroupDescription> list = new List<GroupDescription>();
		while (xmlReader.Read())
		{
			if (xmlReader.NodeType != XmlNodeType.Element || !(xmlReader.Name == "GroupDescription"))
			{
				continue;
			}
			string text = xmlReader.GetAttribute("PropertyName");
			ListSortDirection? value = null;
			string attribute = xmlReader.GetAttribute("SortDirection");
			if (attribute != null)
			{
				value = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), attribute);
			}
			bool group = true;
			string attribute2 = xmlReader.GetAttribute("Group");
			if (attribute2 != null)
			{
				group = !attribute2.ToLower().Equals("false");
			}
			bool flag = false;
			string attribute3 = xmlReader.GetAttribute("MouseSort");
			if (!string.IsNullOrEmpty(attribute3))
			{
				flag = attribute3.ToLower().Equals("true");
			}
			// Elements without a PropertyName are dropped, and a MouseSort entry is kept only when
			// it has a sort direction.
			if (!string.IsNullOrEmpty(text))
			{
				if (flag)
				{
					if (value.HasValue)
					{
						list.Add(new ExcludedGroupDescription(text, value.Value));
					}
				}
				else
				{
					list.Add(new GroupDescription(text, value, group));
				}
			}
		}
		// When nothing usable was read, assigning null to GroupDefinition calls back here with
		// null, which clears GroupDescriptions.
		if (list.Count > 0)
		{
			GroupDescriptions = list;
		}
		else
		{
			GroupDefinition = null;
		}
	}

	/// <summary>
	/// Both helpers return null when no data source is bound.
	/// </summary>
	private IBindingList GetBindingList()
	{
		return dataBinder.DataSource?.BindingList;
	}

	private CurrencyManager GetCurrencyManager()
	{
		return dataBinder.DataSource?.ListManager;
	}

	public void SetDataBinding(object dataSource, string dataMember)
	{
		SetDataBinding(dataSource, dataMember, preserveLayout: false);
	}

	/// <summary>
	/// The change checks run before binding so DataSourceChanged and DataMemberChanged fire only
	/// for real changes, while DataBindingComplete always fires. isSuspended carries preserveLayout
	/// only during dataBinder.an and gets its earlier value back afterwards.
	/// </summary>
	public void SetDataBinding(object dataSource, string dataMember, bool preserveLayout)
	{
		bool flag = dataSource != DataSource;
		bool flag2 = dataMember != DataMember;
		bool num = isSuspended;
		isSuspended = preserveLayout;
		dataBinder.an(this, dataSource, dataMember);
		isSuspended = num;
		if (flag)
		{
			OnDataSourceChanged(EventArgs.Empty);
		}
		if (flag2)
		{
			OnDataMemberChanged(EventArgs.Empty);
		}
		OnDataBindingComplete(EventArgs.Empty);
	}

	/// <summary>
	/// Stored in IsDraggingRow.
	/// </summary>
	[C1Description("AutoResize", "Gets or sets whether column widths are automatically adjusted when data is loaded.")]
	[C1Category("Data")]
	[DefaultValue(false)]
	public bool AutoResize
	{
		get
		{
			return IsDraggingRow;
		}
		set
		{
			IsDraggingRow = value;
		}
	}

	/// <summary>
	/// Stored in HasPendingLayout; turning it on switches Transposed off, turning it off leaves
	/// Transposed alone.
	/// </summary>
	[C1Description("AutoGenerateColumns", "Gets or sets whether columns are automatically created when the grid is bound to a data source.")]
	[C1Category("Data")]
	[DefaultValue(true)]
	public bool AutoGenerateColumns
	{
		get
		{
			return HasPendingLayout;
		}
		set
		{
			if (value && Transposed)
			{
				Transposed = false;
			}
			HasPendingLayout = value;
		}
	}

	/// <summary>
	/// None, Clear and Percent are rejected with ArgumentException before dataBinder.av is called.
	/// </summary>
	public double Aggregate(AggregateEnum aggType, CellRange rg, AggregateFlags flags)
	{
		if (aggType == AggregateEnum.None || aggType == AggregateEnum.Clear || aggType == AggregateEnum.Percent)
		{
			throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
		}
		return (double)dataBinder.av(aggType, rg, flags);
	}

	public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol, AggregateFlags flags)
	{
		CellRange rg = new CellRange(dataBinder, topRow, leftCol, bottomRow, rightCol);
		return Aggregate(aggType, rg, flags);
	}

	/// <summary>
	/// In ListBox selection mode the selection is copied with r1 and r2 set to -1 and aggregated
	/// through the range overload, which performs the aggType check. In other modes the ranges from
	/// GetSelectionRangesWithoutFocus go to dataBinder.au.
	/// </summary>
	public double Aggregate(AggregateEnum aggType, AggregateFlags flags)
	{
		if (SelectionMode == SelectionModeEnum.ListBox)
		{
			CellRange selection = Selection;
			selection.r1 = (selection.r2 = -1);
			return Aggregate(aggType, selection, flags);
		}
		if (aggType == AggregateEnum.None || aggType == AggregateEnum.Clear || aggType == AggregateEnum.Percent)
		{
			throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
		}
		return (double)dataBinder.au(aggType, GetSelectionRangesWithoutFocus(), flags);
	}

	public double Aggregate(AggregateEnum aggType)
	{
		return Aggregate(aggType, AggregateFlags.None);
	}

	public double Aggregate(AggregateEnum aggType, CellRange rg)
	{
		return Aggregate(aggType, rg, AggregateFlags.None);
	}

	public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol)
	{
		return Aggregate(aggType, topRow, leftCol, bottomRow, rightCol, AggregateFlags.None);
	}

	/// <summary>
	/// Wraps one dataBinder.ax call in BeginUpdate/EndUpdate. Grouping passes RowStateFlags.i |
	/// RowStateFlags.n, while the public Subtotal overloads pass only RowStateFlags.i.
	/// </summary>
	internal void ApplySubtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options, RowStateFlags rowFlags)
	{
		BeginUpdate();
		dataBinder.ax(aggType, level, groupFrom, groupTo, totalOn, caption, options, rowFlags);
		EndUpdate();
	}

	public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options)
	{
		ApplySubtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, RowStateFlags.i);
	}

	public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption)
	{
		Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, AggregateFlags.None);
	}

	/// <summary>
	/// Groups on the span from the first scrollable column through groupOn: with Cols.Fixed 1 and
	/// groupOn 3, groupFrom is 1. A groupOn inside the fixed columns starts the span at 0, and -1
	/// passes -1 for both ends.
	/// </summary>
	public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn, string caption)
	{
		BeginUpdate();
		int num = ((groupOn >= Cols.Fixed) ? Cols.Fixed : 0);
		if (groupOn == -1)
		{
			num = -1;
		}
		dataBinder.ax(aggType, level, num, groupOn, totalOn, caption, AggregateFlags.None, RowStateFlags.i);
		EndUpdate();
	}

	public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn)
	{
		Subtotal(aggType, level, groupOn, totalOn, null);
	}

	/// <summary>
	/// Passes -1 for level, group and total columns; ApplyGrouping calls it with
	/// AggregateEnum.Clear to remove old subtotal rows.
	/// </summary>
	public void Subtotal(AggregateEnum aggType)
	{
		Subtotal(aggType, -1, -1, -1, -1, null);
	}

	/// <summary>
	/// Column names are resolved with Cols.IndexOf(name, true) before delegating to the integer
	/// overload.
	/// </summary>
	public void Subtotal(AggregateEnum aggType, int level, string groupFrom, string groupTo, string totalOn, string caption)
	{
		int groupFrom2 = Cols.IndexOf(groupFrom, true);
		int groupTo2 = Cols.IndexOf(groupTo, true);
		int totalOn2 = Cols.IndexOf(totalOn, true);
		Subtotal(aggType, level, groupFrom2, groupTo2, totalOn2, caption);
	}

	public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn, string caption)
	{
		// A null or empty groupOn maps to -1, the value the integer overload handles separately.
		int groupOn2 = ((groupOn != null && groupOn.Length > 0) ? Cols.IndexOf(groupOn, true) : (-1));
		int totalOn2 = Cols.IndexOf(totalOn, true);
		Subtotal(aggType, level, groupOn2, totalOn2, caption);
	}

	public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn)
	{
		Subtotal(aggType, level, groupOn, totalOn, null);
	}

	[C1Description("SubtotalPosition", "Gets or sets whether node rows appear above or below the data.")]
	[C1Category("Behavior")]
	[DefaultValue(SubtotalPositionEnum.AboveData)]
	public SubtotalPositionEnum SubtotalPosition
	{
		get
		{
			return dataBinder.bs_;
		}
		set
		{
			// Always regroups, even for an unchanged value, inside one BeginUpdate/EndUpdate pair.
			BeginUpdate();
			dataBinder.bs_ = value;
			RegroupIfIdle();
			EndUpdate();
		}
	}

	public Row AddItem(string item)
	{
		return AddItem(item, Rows.Count);
	}

	public Row AddItem(object[] items)
	{
		return AddItem(items, Rows.Count, 0);
	}

	/// <summary>
	/// Inserts the row at index, then splits item on the first ClipSeparators character and fills
	/// cells from column 0, fixed columns included. Parts beyond Cols.Count are dropped: four parts
	/// into a three-column grid fill columns 0 to 2. A null item leaves the new row empty.
	/// </summary>
	public Row AddItem(string item, int index)
	{
		Row row = Rows.Insert(index);
		if (item == null)
		{
			return row;
		}
		string[] array = item.Split(ClipSeparators[0]);
		int num = Math.Min(array.Length, Cols.Count);
		for (int i = 0; i < num; i++)
		{
			SetData(index, i, array[i], true);
		}
		return row;
	}

	/// <summary>
	/// Values go into consecutive columns starting at colIndex, and the loop stops at the last
	/// column: five items at colIndex 2 in a five-column grid fill columns 2 to 4.
	/// </summary>
	public Row AddItem(object[] items, int rowIndex, int colIndex)
	{
		Row row = Rows.Insert(rowIndex);
		for (int i = 0; i < items.Length; i++)
		{
			int num = colIndex + i;
			if (num >= Cols.Count)
			{
				break;
			}
			SetData(rowIndex, num, items[i], true);
		}
		return row;
	}

	/// <summary>
	/// Removes the last row, whether fixed or not.
	/// </summary>
	public void RemoveItem()
	{
		RemoveItem(Rows.Count - 1);
	}

	public void RemoveItem(int index)
	{
		Rows.Remove(index);
	}

	/// <summary>
	/// Any exception from Printer.c is reported through OnGridError with row and column -1; a
	/// message box follows only if no handler set Handled and the process is interactive, so
	/// non-interactive hosts aren't blocked. The result is false after an exception.
	/// </summary>
	public bool PrintGrid(string docName, PrintGridFlags flags)
	{
		try
		{
			return Printer.c(docName, flags);
		}
		catch (Exception ex)
		{
			GridErrorEventArgs gridErrorEventArgs = new GridErrorEventArgs(-1, -1, ex, false);
			OnGridError(gridErrorEventArgs);
			if (!gridErrorEventArgs.Handled && Environment.UserInteractive)
			{
				MessageBox.Show(ex.Message, RuntimeStrings.Errors.CannotPrint, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		return false;
	}

	/// <summary>
	/// Header and footer stay set on Printer after this call and apply to later prints too.
	/// </summary>
	public bool PrintGrid(string docName, PrintGridFlags flags, string header, string footer)
	{
		Printer.Header = header;
		Printer.Footer = footer;
		return PrintGrid(docName, flags);
	}

	public bool PrintGrid(string docName)
	{
		return PrintGrid(docName, PrintGridFlags.ActualSize);
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public GridPrinter PrintParameters => Printer;

	[DefaultValue(FilterIconVisibility.Default)]
	[C1Description("ShowFilterIcon", "Represents a value indicating whether the column filter icon is displayed.")]
	[C1Category("Behavior")]
	public FilterIconVisibility ShowFilterIcon
	{
		get
		{
			return filterIconVisibility;
		}
		set
		{
			// Invalidate runs only on a real change, so the icons are repainted.
			if (value != filterIconVisibility)
			{
				filterIconVisibility = value;
				Invalidate();
			}
		}
	}

	[DefaultValue(DropModeEnum.None)]
	[C1Description("DropMode", "Gets or sets a value that determines if the control can accept data that the user drags onto it.")]
	[C1Category("Behavior")]
	public DropModeEnum DropMode
	{
		get
		{
			return RowSizerRef.i;
		}
		set
		{
			RowSizerRef.i = value;
		}
	}

	[C1Description("DragMode", "Gets or sets a value that determines if the user can drag data from the control.")]
	[DefaultValue(DragModeEnum.Manual)]
	[C1Category("Behavior")]
	public DragModeEnum DragMode
	{
		get
		{
			return ColumnSizerRef.f;
		}
		set
		{
			ColumnSizerRef.f = value;
		}
	}

	/// <summary>
	/// Hidden from the designer and the code editor; it only passes through to the base property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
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

	[C1Description("AllowAddNew", "Allow user to add rows by typing into the last row.")]
	[DefaultValue(false)]
	[C1Category("Behavior")]
	public bool AllowAddNew
	{
		get
		{
			return Navigator.bt_;
		}
		// Turning AllowAddNew or AllowDelete on switches Transposed off, as AutoGenerateColumns
		// does.
		set
		{
			if (value && Transposed)
			{
				Transposed = false;
			}
			Navigator.bt_ = value;
		}
	}

	[C1Description("AllowDelete", "Allow user to delete rows by selecting them and pressing the DEL key.")]
	[DefaultValue(false)]
	[C1Category("Behavior")]
	public bool AllowDelete
	{
		get
		{
			return Navigator.bu_;
		}
		set
		{
			if (value && Transposed)
			{
				Transposed = false;
			}
			Navigator.bu_ = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[C1Description("Glyphs", "Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc).")]
	[Browsable(false)]
	public GridGlyphs Glyphs => dataBinder.xq;

	[DefaultValue(false)]
	[C1Description("AutoClipboard", "Automatically handle the clipboard keys (cut/copy/paste).")]
	[C1Category("Behavior")]
	public bool AutoClipboard
	{
		get
		{
			return IsSelectingRange;
		}
		set
		{
			IsSelectingRange = value;
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public IComparer CustomComparer
	{
		get
		{
			return dataBinder.xj;
		}
		set
		{
			dataBinder.xj = value;
		}
	}

	[C1Category("Behavior")]
	[C1Description("EditOptions", "Gets or sets flags that affect the grid's editing behavior.")]
	[DefaultValue(EditFlags.All)]
	[Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
	public EditFlags EditOptions
	{
		get
		{
			return AccessibilityHelperRef.pe;
		}
		set
		{
			AccessibilityHelperRef.pe = value;
		}
	}

	/// <summary>
	/// True when any one of the given flags is set, not only when all are: with EditOptions holding
	/// one of two requested flags the result is true.
	/// </summary>
	internal bool HasEditOption(EditFlags flags)
	{
		return (EditOptions & flags) != 0;
	}

	public virtual bool IsCellCursor(int row, int col)
	{
		return dataBinder.n(row, col);
	}

	public virtual bool IsCellFixed(int row, int col)
	{
		return dataBinder.g(row, col);
	}

	public virtual bool IsCellSelected(int row, int col)
	{
		return dataBinder.l(row, col);
	}

	/// <summary>
	/// Sets one flag for each of the eight neighbours at NeighborOffsets that dataBinder.l reports,
	/// the same test IsCellSelected uses, taking the flag from DirectionOrder or, when Transposed,
	/// from AlternateDirectionOrder. Exactly one of the two loops runs.
	/// </summary>
	internal void ComputeCellBorders(int row, int col, ref CellFlags flags, ref CellFlags inverse)
	{
		if (!Transposed)
		{
			for (int i = 0; i < 8; i++)
			{
				if (dataBinder.l(row + NeighborOffsets[i, 0], col + NeighborOffsets[i, 1]))
				{
					flags |= DirectionOrder[i];
				}
			}
		}
		if (Transposed)
		{
			for (int j = 0; j < 8; j++)
			{
				if (dataBinder.l(row + NeighborOffsets[j, 0], col + NeighborOffsets[j, 1]))
				{
					flags |= AlternateDirectionOrder[j];
				}
			}
		}
		// When base.cu_ is set, the h, g, i group and the d, c, e group trade places: both are
		// cleared, then d, c, e come back shifted up four bits and h, g, i shifted down four bits,
		// through 16-bit casts.
		if (base.cu_)
		{
			CellFlags highBits = (flags & CellFlags.h) | (flags & CellFlags.g) | (flags & CellFlags.i);
			CellFlags lowBits = (flags & CellFlags.d) | (flags & CellFlags.c) | (flags & CellFlags.e);
			CellFlags shiftedUp = (CellFlags)(short)((short)lowBits << 4);
			CellFlags shiftedDown = (CellFlags)(short)((short)highBits >> 4);
			flags = (flags ^ highBits ^ lowBits) | shiftedUp | shiftedDown;
		}
		// inverse is CellFlags.j with every bit that is set in flags toggled.
		inverse = CellFlags.j ^ flags;
	}

	public virtual bool IsCellValid(int row, int col)
	{
		return !dataBinder.d(row, col);
	}

	/// <summary>
	/// Checks run in order: highlight mode, focus, fixed cells, selection. The cursor cell stays
	/// unhighlighted while a focus rectangle is drawn on the focused grid or while an editor is
	/// open.
	/// </summary>
	public virtual bool IsCellHighlighted(int row, int col)
	{
		if (HighLight == HighLightEnum.Never)
		{
			return false;
		}
		if (HighLight == HighLightEnum.WithFocus && !base.ContainsFocus)
		{
			return false;
		}
		if (IsCellFixed(row, col))
		{
			return false;
		}
		if (!IsCellSelected(row, col))
		{
			return false;
		}
		if (dataBinder.n(row, col))
		{
			if (FocusRectStyle != FocusRectEnum.None && Focused)
			{
				return false;
			}
			if (Editor != null)
			{
				return false;
			}
		}
		return true;
	}

	public virtual bool IsCellHovered(int row, int col)
	{
		return Model.m(row, col, HoverCellPosition.Y, HoverCellPosition.X);
	}

	/// <summary>
	/// Applies only to header cells in fixed rows over scrollable columns, and only when there is a
	/// current column. In SelectedOnly mode the cell counts only when the point from Selection2.m()
	/// has X equal to col and Y equal to the current Row; otherwise it follows whether (Row, col)
	/// is selected.
	/// </summary>
	public virtual bool IsCellSelectedColumnHeader(int row, int col)
	{
		if (row >= Rows.Fixed || col < Cols.Fixed || Col < 0)
		{
			return false;
		}
		if (ShowThemedHeaders == ShowThemedHeadersEnum.None || ShowThemedHeaders == ShowThemedHeadersEnum.Rows)
		{
			return false;
		}
		if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
		{
			Point point = Selection2.m();
			if (point.X == col)
			{
				return point.Y == Row;
			}
			return false;
		}
		return IsCellSelected(Row, col);
	}

	/// <summary>
	/// Row-header counterpart of IsCellSelectedColumnHeader, with rows and columns swapped and the
	/// Columns mode excluded instead of Rows.
	/// </summary>
	public virtual bool IsCellSelectedRowHeader(int row, int col)
	{
		if (row < Rows.Fixed || col >= Cols.Fixed || Row < 0)
		{
			return false;
		}
		if (ShowThemedHeaders == ShowThemedHeadersEnum.None || ShowThemedHeaders == ShowThemedHeadersEnum.Columns)
		{
			return false;
		}
		if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
		{
			Point point = Selection2.m();
			if (point.X == Col)
			{
				return point.Y == row;
			}
			return false;
		}
		return IsCellSelected(row, Col);
	}

	public virtual bool IsCellCheckBox(int row, int col)
	{
		return dataBinder.p(row, col);
	}

	/// <summary>
	/// Stored inverted in Styles.ael.de_.
	/// </summary>
	[C1Description("UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
	[C1Category("Appearance")]
	public bool UseCompatibleTextRendering
	{
		get
		{
			return !Styles.ael.de_;
		}
		set
		{
			Styles.ael.de_ = !value;
		}
	}

	/// <summary>
	/// Reads Control's non-public static UseCompatibleTextRenderingDefault through reflection,
	/// trying a field first and then a property, and falls back to false when neither exists.
	/// </summary>
	private static bool DefaultCompatibleTextRendering
	{
		get
		{
			FieldInfo field = typeof(Control).GetField("UseCompatibleTextRenderingDefault", BindingFlags.Static | BindingFlags.NonPublic);
			if (field != null)
			{
				return (bool)field.GetValue(null);
			}
			PropertyInfo property = typeof(Control).GetProperty("UseCompatibleTextRenderingDefault", BindingFlags.Static | BindingFlags.NonPublic);
			if (property != null)
			{
				return (bool)property.GetValue(null, null);
			}
			return false;
		}
	}

	/// <summary>
	/// The designer serializes the value only when it differs from that default, and Reset restores
	/// it.
	/// </summary>
	private bool ShouldSerializeUseCompatibleTextRendering()
	{
		return DefaultCompatibleTextRendering != UseCompatibleTextRendering;
	}

	private void ResetUseCompatibleTextRendering()
	{
		UseCompatibleTextRendering = DefaultCompatibleTextRendering;
	}

	/// <summary>
	/// Each read creates a new ComboBoxEditor bound to this grid.
	/// </summary>
	[Browsable(false)]
	[C1Category("Behavior")]
	public ComboBoxEditor ComboBoxEditor => new ComboBoxEditor(this);

	[C1Category("Behavior")]
	[DefaultValue(ScrollFlags.None)]
	[C1Description("ScrollOptions", "Gets or sets flags that specify the grid's scrolling behavior.")]
	[Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
	public ScrollFlags ScrollOptions
	{
		get
		{
			return ScrollFlagsValue;
		}
		set
		{
			// Only a change of flags updates the three derived fields: cz_ follows AlwaysVisible,
			// base.cw_ is true when DelayedScroll is absent, and cx_ follows ShowScrollTips.
			if (value != ScrollFlagsValue)
			{
				ScrollFlagsValue = value;
				cz_ = (value & ScrollFlags.AlwaysVisible) != 0;
				base.cw_ = (value & ScrollFlags.DelayedScroll) == 0;
				cx_ = (value & ScrollFlags.ShowScrollTips) != 0;
			}
		}
	}

	/// <summary>
	/// Backed by isRangeChanging.
	/// </summary>
	[DefaultValue(false)]
	[C1Description("PreserveEditMode", "Gets or sets flag that specify entering edit mode of cell after exiting from previous cell with arrow keys or tab key.")]
	[C1Category("Behavior")]
	public bool PreserveEditMode
	{
		get
		{
			return isRangeChanging;
		}
		set
		{
			isRangeChanging = value;
		}
	}

	/// <summary>
	/// Kept on editController.bz_, typed as any Component.
	/// </summary>
	[DefaultValue(null)]
	[C1Category("Behavior")]
	[C1Description("C1SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
	public Component C1SuperErrorProvider
	{
		get
		{
			return editController.bz_;
		}
		set
		{
			editController.bz_ = value;
		}
	}

	[C1Description("RowDetailsApplying", "Fires for each data object in the BrateTra’s data source during of assigning the RowDetailProvider property.")]
	public event EventHandler<RowDetailsApplyingEventArgs> RowDetailsApplying;
}

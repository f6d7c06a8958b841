/*
 * Shows the filter model as a tree. It binds a one-item BindingList holding the controller's root
 * filter, and each row is rendered by the FilterNodePresenter set on the single column. Users move
 * combination and operation nodes by dragging a row's drag button. Mouse move starts DoDragDrop
 * with the C1TreeNode, drag enter and drag over allow a Move, and drop edits the FilterGroup
 * Filters lists directly before resetting bindings and expanding again. Public getters also hand
 * out the theme, property list, cached glyph images, calendar settings and the
 * CustomEditorInitializing event.
 */
using C1.Framework;
using C1.Win.DataFilter;
using static C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Model;
using C1.Win.DataFilter.Styles;
using C1.Win.TreeView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

internal class FilterTreeView : C1TreeView
{
	private readonly C1TreeColumn _treeColumn;
	private readonly FilterController _dataHelper;
	private readonly FilterEditorThemeProvider _filterControl;
	private readonly GlyphCache _images;
	private readonly C1.DataFilter.CalendarSettings _calendarSettings = new C1.DataFilter.CalendarSettings();
	private BindingList<FilterNode> _bindingList;

	public FilterTreeView(FilterController dataHelper, FilterEditorThemeProvider filterControl) : base("c1v01w5bCq8W3wqMkwrbCrsOBJ8OOWMO6w7U=")
	{
		_dataHelper = dataHelper;
		_filterControl   = filterControl;
		_images		   = new GlyphCache();

		AllowEditing = false;
		ShowColumnHeaders = false;
		ExtendLastColumn = true;
		Styles.ExpandButtonStyle = ExpandButtonStyle.Images;
		Styles.ShowLines = false;
		Styles.Border = 0;
		// Every selection and hover back color is transparent, so selecting or hovering a row
		// draws no highlight at the tree level.
		Styles.Default.BackColor = Color.Transparent;
		Styles.Hot.BackColor = Color.Transparent;
		Styles.Selected.BackColor = Color.Transparent;
		Styles.HotSelected.BackColor = Color.Transparent;
		Styles.UnfocusedSelected.BackColor = Color.Transparent;

		// Reuses the first column if one already exists and adds one otherwise. Either way, that
		// single column carries the presenter.
		if (Columns.Count == 0)
		{
			_treeColumn = Columns.Add("Column1");
		}
		else
		{
			_treeColumn = Columns[0];
		}

		_treeColumn.CustomContentPresenter = new FilterNodePresenter();
		_treeColumn.AutoWidth = true;

		// Binding comes last, so rows are built after the column and its presenter are in place.
		this.BindFilters();
	}

	protected override void Dispose(bool disposing)
	{
		// The base is disposed first, and the glyph cache only on explicit disposal.
		base.Dispose(disposing);
		if (disposing)
		{
			_images?.Dispose();
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);

		// No drag ever starts unless AllowDrop is set.
		if (!AllowDrop)
			return;

		Element element = HitTest(e.Location);

		// A drag starts only from a pressed button whose style is named "DragButton". The data is
		// the row's C1TreeNode, which the drag handlers read back with
		// GetData(typeof(C1TreeNode)).
		if (element is ButtonElement && element.IsPressed)
		{
			if (element.Style?.Name == "DragButton")
			{
				C1TreeNode node = ((FilterNodePresenter)element.GetParentOfType(typeof(FilterNodePresenter))).Node;
				DoDragDrop(node, DragDropEffects.Move);
			}
		}
	}

	protected override void OnDragEnter(DragEventArgs e)
	{
		base.OnDragEnter(e);

		// The effect starts at None and is raised to Move only for combination or operation nodes.
		// Any other data or node type is refused.
		e.Effect = DragDropEffects.None;
		C1TreeNode targetNode = e.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
		if (targetNode != null)
		{
			object data = targetNode.GetValue();
			FilterNode strucuredData = data as FilterNode;

			if (strucuredData != null)
			{
				if(strucuredData.NodeType == NodeType.Combination || strucuredData.NodeType == NodeType.Operation)
					e.Effect = DragDropEffects.Move;
			}
		}
	}

	protected override void OnDragOver(DragEventArgs e)
	{
		base.OnDragOver(e);

		e.Effect = DragDropEffects.None;
		C1TreeNode dragNode = e.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
		Point p = new Point(e.X, e.Y);
		Point clientPoint = PointToClient(p);
		// The client point is shifted by minus the scroll position before HitTest. For example,
		// with ScrollPosition (0, -200) the point (50, 300) becomes (50, 500).
		clientPoint.Offset(-ScrollPosition.X, -ScrollPosition.Y);
		Element element = HitTest(clientPoint);

		if (element != null && dragNode != null)
		{
			FilterNodePresenter presenter = element as FilterNodePresenter;

			if (presenter == null)
			{
				// The hit is often a child such as a button or selector, so the code walks up to
				// the row's presenter.
				presenter = element.GetParentOfType(typeof(FilterNodePresenter)) as FilterNodePresenter;
			}

			if (presenter != null)
			{
				C1TreeNode dropNode = presenter.Node;
				FilterNode data = presenter.Node.GetValue() as FilterNode;

				if (data == null)
					return;

				// If NodeHelper.CheckParentRecursively is true for the drop and drag nodes, the
				// effect stays None.
				if (NodeHelper.CheckParentRecursively(dropNode, dragNode))
					return;

				if (data.NodeType == NodeType.Operation || data.NodeType == NodeType.Combination)
				{
					e.Effect = DragDropEffects.Move;
				}
			}
		}
	}

	protected override void OnDragDrop(DragEventArgs e)
	{
		base.OnDragDrop(e);

		C1TreeNode dragNode = e.Data.GetData(typeof(C1TreeNode)) as C1TreeNode;
		// The position comes from the drag data object, not from the drop point.
		DragDropPosition position = (DragDropPosition)e.Data.GetData(typeof(DragDropPosition));

		Point p = new Point(e.X, e.Y);
		Point clientPoint = PointToClient(p);
		clientPoint.Offset(-ScrollPosition.X, -ScrollPosition.Y);

		Element element = HitTest(clientPoint);

		if (element != null && dragNode != null)
		{
			FilterNode data = dragNode.GetValue() as FilterNode;
			FilterNodePresenter presenter = element as FilterNodePresenter;

			if (presenter == null)
			{
				presenter = element.GetParentOfType(typeof(FilterNodePresenter)) as FilterNodePresenter;
			}

			// The drop is refused onto the dragged node itself, where CheckParentRecursively is
			// true, or when the dragged node holds no FilterNode.
			if (presenter != null && NodeHelper.CheckParentRecursively(presenter.Node, dragNode) == false && presenter.Node != dragNode && data != null)
			{
				FilterNode value = presenter.Node.GetValue() as FilterNode;

				if (value != null && position != DragDropPosition.None)
				{
					BeginUpdate();

					// The dragged filter is removed from its group first, so the indexes below
					// ignore it. For example, with [A,B,C], dropping A after B removes A to give
					// [B,C]. IndexOf(B) is then 0, and inserting at 1 gives [B,A,C].
					FilterGroup parent = dragNode.ParentCollection.Parent.GetValue() as FilterGroup;
					parent.Filters.Remove(data);

					if (value.NodeType == NodeType.Combination)
					{
						// On a combination, a Child drop or any drop on the root row (Level 0)
						// appends to that group's Filters and returns.
						if (position == DragDropPosition.Child || presenter.Node.Level == 0)
						{
							((FilterGroup)value).Filters.Add(data);
							(BindingInfo.DataSource as BindingList<FilterNode>).ResetBindings();
							// This early return still calls EndUpdate, which pairs with the
							// BeginUpdate above.
							ExpandAll();
							EndUpdate();
							return;
						}
					}
				
					var valueParent = presenter.Node.ParentCollection.Parent.GetValue() as FilterGroup;

					// After, or Child on an operation, inserts just behind the target in the
					// target's parent group.
					if (position == DragDropPosition.After || (position == DragDropPosition.Child && value.NodeType == NodeType.Operation))
					{
						int index = valueParent.Filters.IndexOf(value);
						valueParent.Filters.Insert((index + 1), data);
					}

					// Before inserts at the target's own index. For example, with [B,C], dropping
					// A before C inserts at 1, giving [B,A,C].
					if (position == DragDropPosition.Before)
					{
						int index = valueParent.Filters.IndexOf(value);
						valueParent.Filters.Insert(index, data);
					}

					(BindingInfo.DataSource as BindingList<FilterNode>).ResetBindings();
					ExpandAll();
					EndUpdate();
				}
			}
		}
	}

	public void BindFilters()
	{
		// DataMember "[Filters]" makes each bound FilterGroup's Filters list the source of its
		// child rows.
		BindingInfo.KeyField = string.Empty;

		BindingInfo.DataMember = "[Filters]";

		// A single item holds the root filter, so it becomes the tree's only top-level row.
		_bindingList = new BindingList<FilterNode>()
		{
			(FilterNode)_dataHelper.RootFilter
		};

		BindingInfo.DataSource = _bindingList;
		ExpandAll();
	}

	public IEnumerable<PropertyItem> GetPropertyItems()
	{
		return _dataHelper.GetListingProperties();
	}

	public FilterEditorTheme GetTheme()
	{
		return _filterControl.CurrentTheme as FilterEditorTheme;
	}

	public void RefreshBindings()
	{
		// Resetting the list rebuilds the rows from the current model. ExpandAll then opens every
		// group again.
		_bindingList?.ResetBindings();
		ExpandAll();
	}

	public void ApplyTheme()
	{
		// The style changes are grouped between BeginUpdate and EndUpdate. SetDirty and Invalidate
		// then force the rows to redraw with the new lines, expand buttons and font.
		BeginUpdate();
		FilterEditorTheme theme = GetTheme();
		Styles.ShowLines = theme.Common.ShowLines;
		Styles.LinesColor = theme.Common.LinesColor;
		Styles.LinesStyle = theme.Common.LinesStyle;
		Styles.LinesWidth = theme.Common.LinesWidth;
		Styles.ExpandButtonStyle = theme.CombinationNode.ExpandButtonStyle;
		Styles.Font = Font;

		Element?.SetDirty(true);
		EndUpdate();
		Invalidate();
	}

	public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize)
	{
		// Delegates to the one GlyphCache that this control owns and disposes.
		return _images.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
	}

	public C1.DataFilter.CalendarSettings GetCalendarSettings()
	{
		// Returns the same instance on every call, created once when the field is initialized.
		return _calendarSettings;
	}

	public event EventHandler<CustomEditorEventArgs> CustomEditorInitializing;

	protected void OnEditorInitializing(CustomEditorEventArgs e)
	{
		CustomEditorInitializing?.Invoke(this, e);
	}

	/// <summary>
	/// This internal wrapper lets code outside the class raise CustomEditorInitializing through the
	/// protected raiser.
	/// </summary>
	internal void NotifyEditorInitializing(CustomEditorEventArgs e)
	{
		OnEditorInitializing(e);
	}
}

using System;
using System.Text;
using C1.Designer;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using C1.Util.Licensing;
using C1.Util.Localization;
using System.Drawing.Design;

namespace C1.Win.BrateTra.Design
{
	#region GridDesignerActionList

	/// <summary>
	/// Provides action lists for the C1 GridDesigner component inside Visual Studio .NET.
	/// </summary>
	internal class GridDesignerActionList : DesignerActionList
	{
		internal GridDesigner designer;
		private BrateTraBase flex;
		private ISelectionService _selectionService;
		private DesignerActionItemCollection _actionItems;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridDesignerActionList"/> class.
		/// </summary>
		/// <param name="owner">Designer for the component this action list is for.</param>
		/// <param name="selectionService">SelectionService object.</param>
		public GridDesignerActionList(GridDesigner owner, ISelectionService selectionService)
			: base(owner.Control)
		{
			this.designer = owner;
			// Null if the component is not a BrateTraBase; the getters below assume it is not
			// null.
			this.flex = Component as BrateTraBase;
			this._selectionService = selectionService;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GridDesignerActionList"/> class.
		/// </summary>
		/// <param name="owner">Designer for the component this action list is for.</param>
		public GridDesignerActionList(GridDesigner owner)
			: base(owner.Control)
		{
			this.designer = owner;
			this.flex = Component as BrateTraBase;
		}

		#region Actions

		/// <summary>
		/// Gets or sets the value indicating whether a "new row" template is shown.
		/// The "new row" template can be used to create new items by using the 
		/// standard grid editing commands.
		/// </summary>
		public bool AllowAddNew
		{
			get { return flex.AllowAddNew; }
			set { SetProperty("AllowAddNew", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the rows in the grid can be deleted.
		/// </summary>
		public bool AllowDelete
		{
			get { return flex.AllowDelete; }
			set { SetProperty("AllowDelete", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the grid should allow in-place editing.
		/// </summary>
		public bool AllowEditing
		{
			get { return flex.AllowEditing; }
			set { SetProperty("AllowEditing", value); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the grid allows users to
		/// reorder columns by dragging them with the mouse.
		/// </summary>
		public bool AllowDragging
		{
			// Checked only for columns: Columns or Both gives true, and Rows or None gives false.
			get
			{
				switch (flex.AllowDragging)
				{
					case AllowDraggingEnum.Columns:
					case AllowDraggingEnum.Both:
						return true;
					case AllowDraggingEnum.Rows:
						return false;
				}
				return false;
			}
			// Toggles only the column part and keeps row dragging as it was; for example, Both set
			// to false gives Rows, and None set to true gives Columns.
			set
			{
				AllowDraggingEnum ad = flex.AllowDragging;
				switch (flex.AllowDragging)
				{
					case AllowDraggingEnum.None:
					case AllowDraggingEnum.Columns:
						ad = value ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
						break;
					case AllowDraggingEnum.Rows:
					case AllowDraggingEnum.Both:
						ad = value ? AllowDraggingEnum.Both : AllowDraggingEnum.Rows;
						break;
				}
				SetProperty("AllowDragging", ad);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether the user can show a filter
		/// editor by clicking on column headers with the mouse.
		/// </summary>
		public bool AllowFiltering
		{
			get { return flex.AllowFiltering; }
			set { SetProperty("AllowFiltering", value); }
		}

		/// <summary>
		/// Gets or sets the value that determines the grid appearance.
		/// </summary>
		public VisualStyle VisualStyle
		{
			get { return flex.VisualStyle; }
			set { SetProperty("VisualStyle", value); }
		}

		/// <summary>
		/// Gets or sets the value that determines whether to display hidden columns in designer.
		/// </summary>
		public bool ShowHiddenColumns
		{
			// Designer-only state, set directly and not through SetProperty, so it is not reported
			// to the host as a change.
			get { return flex.DesignerState.GetShowHiddenColumns(); }
			set { flex.DesignerState.SetShowHiddenColumns(value); }
		}

		/// <summary>
		/// Opens the column tasks.
		/// </summary>
		public void ColumnTasks()
		{
			// notify designer we're about to change the control
			if (designer.OnChanging())
			{
				// hide task list
				designer._designerActionUISvc.HideUI(flex);

				// update task list for selected column
				int index = flex.Col;
				// Col is negative when no cell is current, so the first column is used; this needs
				// at least one column, which is why the item is listed only when Cols.Count is
				// above zero.
				if (index < 0)
					index = 0;
				Column col = flex.Cols[index];
				// Replaces the grid panel with the column panel inside the shared ActionLists; the
				// UI is hidden and shown again so the new list is displayed.
				designer.ActionLists.Clear();
				designer.ActionLists.Add(new ColumnActionList(designer, col));

				// restore task list
				designer._designerActionUISvc.ShowUI(flex);
			}
		}

		/// <summary>
		/// Gets or sets the source of the data that populates the grid.
		/// </summary>
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			set
			{
				// Set through the property descriptor so the host can see it, but without the
				// OnChanging and OnChanged calls that SetProperty makes.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(flex)["DataSource"];
				pd.SetValue(flex, value);
			}
			get
			{
				return flex.DataSource;
			}
		}


		#endregion

		#region OverridenMethods

		/// <summary>
		/// Returns the collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects
		/// contained in the list.
		/// </summary>
		/// <returns>
		/// A collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects
		/// contained in the list.
		/// </returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Built once and cached, so whether the Column Tasks item appears is set by the column
			// count at the first call.
			if (_actionItems == null)
			{
				_actionItems = new DesignerActionItemCollection();
				_actionItems.Add(new DesignerActionPropertyItem("DataSource", Localizer.GetString("Choose Data Source"), "Data"));
				_actionItems.Add(new DesignerActionPropertyItem("AllowAddNew", Localizer.GetString("Enable Adding Rows"), "Behavior"));
				_actionItems.Add(new DesignerActionPropertyItem("AllowDelete", Localizer.GetString("Enable Deleting Rows"), "Behavior"));
				_actionItems.Add(new DesignerActionPropertyItem("AllowEditing", Localizer.GetString("Enable Editing"), "Behavior"));
				_actionItems.Add(new DesignerActionPropertyItem("AllowDragging", Localizer.GetString("Enable Column Reordering"), "Behavior"));
				_actionItems.Add(new DesignerActionPropertyItem("AllowFiltering", Localizer.GetString("Enable Column Filtering"), "Behavior"));
				_actionItems.Add(new DesignerActionPropertyItem("VisualStyle", Localizer.GetString("VisualStyle"), "Design"));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditColumns", Localizer.GetString("Designer..."), "Design"));
				_actionItems.Add(new DesignerActionMethodItem(this, "EditStyles", Localizer.GetString("Styles..."), "Design"));
				_actionItems.Add(new DesignerActionPropertyItem("ShowHiddenColumns", Localizer.GetString("Display Hidden Columns"), "Design"));
				if (flex != null && flex.Cols != null && flex.Cols.Count > 0)
				{
					_actionItems.Add(new DesignerActionMethodItem(this, "ColumnTasks", Localizer.GetString("Column Tasks"), "DesignTask"));
				}
				_actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", Localizer.GetString("About BrateTra..."), "Information"));
			}
			return _actionItems;
		}

		#endregion

		#region ** private

		/// <summary>
		/// Method items are found by name through reflection, so these private methods must keep
		/// the names used in GetSortedActionItems.
		/// </summary>
		void EditColumns()
		{
			designer.EditColumns(this, EventArgs.Empty);
		}
		void EditStyles()
		{
			designer.EditStyles(this, EventArgs.Empty);
		}
		void ShowAboutBox()
		{
			LicGlobal.ShowAboutBox(flex);
		}

		/// <summary>
		/// Does nothing if OnChanging returns false, and any error from the property setter is
		/// swallowed, so a rejected value leaves the grid unchanged.
		/// </summary>
		void SetProperty(string propertyName, object value)
		{
			if (designer.OnChanging())
			{
				try
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(flex)[propertyName];
					if (pd != null && flex != null)
					{
						pd.SetValue(flex, value);
						designer.OnChanged();
					}
				}
				catch
				{
				}
			}
		}

		#endregion
	}

	#endregion
}

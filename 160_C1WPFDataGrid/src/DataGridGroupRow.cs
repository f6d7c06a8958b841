using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.DataGrid
{
	/// <summary>
	/// Represents a row that groups other <see cref="DataGridRow"/> 
	/// elements together.
	/// </summary>
	public class DataGridGroupRow : DataGridRow
	{
		private Visibility _groupRowsVisibility;

		// Prepares some settings if DataGridGroupRow is attached to the DataGrid.that are reserved for the DataGridGroupRow
		protected internal override void OnLoaded()
		{
			base.OnLoaded();
			IsEditable = false;
			ShowVerticalFreezingSeparator = false;
			RowStyle = DataGrid.GroupRowStyle;
			RowHeaderStyle = DataGrid.GroupRowHeaderStyle;
		}

		#region GroupRowsVisibility DP

		/// <summary>
		/// Occurs when the value of the <see cref="GroupRowsVisibility"/> property changes.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Visibility>> GroupRowsVisibilityChanged;

		/// <summary>
		/// Gets a value indicating whether the child level of the group rows
		/// should be shown or hidden.
		/// </summary>
		public Visibility GroupRowsVisibility
		{
			get
			{
				return _groupRowsVisibility;
			}
			set
			{
				var oldValue = _groupRowsVisibility;

				// Setting the same value raises no event and no property notification.
				if (oldValue != value)
				{
					_groupRowsVisibility = value;

					// emit change notification
					if (GroupRowsVisibilityChanged != null)
					{
						GroupRowsVisibilityChanged(this, new PropertyChangedEventArgs<Visibility>() { OldValue = oldValue, NewValue = value });
					}

					// invalidate layout
					OnPropertyChanged ("GroupRowsVisibility");
				}
			}
		}
		#endregion

		#region PopulateKeys
		/// <summary>
		/// Gets the keys that identify the group.
		/// </summary>
		public object[] GroupKeys
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets the <see cref="DataGridRowCollection"/> of elements grouped by this row.
		/// </summary>
		public DataGridRowCollection Rows
		{
			get;
			internal set;
		}
		#endregion

		#region Column

		/// <summary>
		/// Gets the column that determines the total to be displayed in
		/// this DataGridGroupRow.
		/// </summary>
		public DataGridColumn Column
		{
			get;
			internal set;
		}

		#endregion

		// Height of group row from the DataGrid settings
		protected override DataGridLength DefaultHeight
		{
			get
			{
				// Falls back to 25 while the row is not yet attached to a grid.
				return DataGrid == null ? new DataGridLength(25) : DataGrid.GroupRowHeight;
			}
		}

		#region CreateBindings

		/// <summary>
		/// Presenters are recycled per type, so group rows only reuse group row presenters and
		/// never plain row presenters.
		/// </summary>
		protected internal override object GetRowPresenterRecyclingKey()
		{
			return typeof(DataGridGroupRowPresenter);
		}

		protected internal override DataGridRowPresenter CreateRowPresenter()
		{
			DataGridGroupRowPresenter presenter = new DataGridGroupRowPresenter();

			presenter.SetBinding<C1DataGrid>(DataGridGroupRowPresenter.ButtonBackgroundProperty, this.DataGrid, x => x.HeaderBackground);
			presenter.SetBinding<C1DataGrid>(DataGridGroupRowPresenter.ButtonForegroundProperty, this.DataGrid, x => x.HeaderForeground);

			return presenter;
		}		

		/// <summary>
		/// The presenter is expected to be a DataGridGroupRowPresenter, as produced by
		/// CreateRowPresenter; any other type leaves pres null and fails here.
		/// </summary>
		protected internal override void BindRowPresenter(DataGridRowPresenter presenter)
		{
			var pres = presenter as DataGridGroupRowPresenter;

			if (Column == null)
				{
					pres.GroupContent = new TextBlock() {Text = (DataItem == null) ? "" : DataItem.ToString()};
				}
				else
				{
					pres.GroupContent = Column.CreateGroupContent();
				}

			// Two-way so that toggling the presenter's check state expands or collapses the group
			// through GroupRowsVisibility, which raises its change event.
			pres.SetBinding(DataGridGroupRowPresenter.IsCheckedProperty, new Binding()
			                                                             	{
			                                                             		Mode = BindingMode.TwoWay,
			                                                             		Converter = new VisibilityConverter()
			                                                             	}.From(this, x => x.GroupRowsVisibility));
			presenter.DataContext = DataItem;
		}

		/// <summary>
		/// Clears exactly what BindRowPresenter set, so a recycled presenter carries no content or
		/// check state over to another group.
		/// </summary>
		protected internal override void UnbindRowPresenter(DataGridRowPresenter presenter)
		{
			var pres = presenter as DataGridGroupRowPresenter;

			pres.ClearValue(DataGridGroupRowPresenter.IsCheckedProperty);
			pres.ClearValue(DataGridGroupRowPresenter.GroupContentProperty);
			presenter.DataContext = null;
		}

		/// <summary>
		/// Group rows render their own content instead of per-column cells.
		/// </summary>
		protected internal override bool HasCellPresenter(DataGridColumn column)
		{
			return false;
		}

		#endregion

		#region LevelAndText

		/// <summary>
		/// Gets the level/depth of the DataGridGroupRow.
		/// </summary>
		public override int Level
		{
			get
			{
				// A group row's depth equals the key count of its parent group, so a top-level
				// group is level 0 and a group under a one-key parent is level 1.
				return ParentGroup != null ? ParentGroup.GroupKeys.Length : 0;
			}
		}

		public string GetGroupText()
		{
			// Requires Column to be set; with a null Column this call throws.
			return Column.GetGroupText(this);
		}

		protected internal override string GetCellText(DataGridColumn column)
		{
			return "";
		}

		#endregion

	}
}

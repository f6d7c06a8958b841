/*
 * Tracks which row the controls bound to this component are on, raises PositionChanged and
 * CurrentRowChanged when that row moves, and can save the row being left. When the binding context
 * changes, the component subscribes to the CurrencyManager that the context keeps for it and to
 * its list's ListChanged event. Each move then runs HandlePositionChanged, which records the new
 * row, raises both events and, if UpdatingLeavingRow is true, hands the old row number to a
 * NavigationRequest. That request calls back UpdateWithErrorHandling, which updates the data set
 * and, when the update fails, can show a message and move back. The internalChange counter is
 * shared by these steps and mutes the handlers while the component changes the context or position
 * itself.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Base data source component that tracks the current row position of bound controls.
	/// </summary>
	public abstract class BaseDataSourceComponent : BaseFormAwareComponent
	{
		/// <summary>
		/// Data set that Update commits and that receives update errors. It is set from outside
		/// through InternalDataSet; while it is null, update errors are rethrown instead of handed
		/// to it.
		/// </summary>
		private C1DataSet dataSet;
		private CurrencyManager currencyManager;
		private IBindingList bindingList;
		/// <summary>
		/// A counter, not a flag: each internal change raises and lowers it in try/finally, so
		/// nested changes keep the handlers muted until the outermost one ends. While it is above
		/// zero, OnBindingContextChanged and HandlePositionChanged return at once.
		/// </summary>
		private int internalChange;
		private bool positionChangedRaised;
		/// <summary>
		/// Last position seen on the currency manager; -1 means there is no row yet or the list was
		/// emptied.
		/// </summary>
		private int currentRowNum = -1;

		protected abstract CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember);

		public abstract C1DataTable DataTable
		{
			get;
		}

		protected override void Dispose(bool disposing)
		{
			if (currencyManager != null)
				currencyManager.PositionChanged -= new EventHandler(OnCurrencyManagerPositionChanged);
			if (bindingList != null)
				bindingList.ListChanged -= new ListChangedEventHandler(OnListChanged);
			base.Dispose(disposing);
		}

		protected override void OnBindingContextChanged(object sender, EventArgs e)
		{
			if (internalChange > 0)
				return;
			// Unhook from the previous manager and list first, so a new context never leaves
			// handlers attached to both.
			if (currencyManager != null)
				currencyManager.PositionChanged -= new EventHandler(OnCurrencyManagerPositionChanged);
			if (bindingList != null)
				bindingList.ListChanged -= new ListChangedEventHandler(OnListChanged);

			BindingContext context = null;
			// The counter is raised while the context is read, so any BindingContextChanged that
			// the read causes returns early instead of re-entering this handler.
			internalChange++;
			try
			{
				context = BindingContext;
			}
			finally
			{
				internalChange--;
			}
			if (context != null)
			{
				// The context is indexed with this component as the data source; a manager that is
				// not a CurrencyManager leaves the field null, and then nothing is tracked.
				currencyManager = context[this] as CurrencyManager;
				if (currencyManager != null)
				{
					currencyManager.PositionChanged += new EventHandler(OnCurrencyManagerPositionChanged);
					bindingList = currencyManager.List as IBindingList;
					if (bindingList != null)
						bindingList.ListChanged += new ListChangedEventHandler(OnListChanged);
					// Sync once right away, so Position and the events reflect the new manager's
					// current row without waiting for a move.
					HandlePositionChanged();
				}
			}
		}

		private void OnCurrencyManagerPositionChanged(object sender, EventArgs e)
		{
			HandlePositionChanged();
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			// Only deletes and resets can empty the list. Example: deleting the only row while
			// currentRowNum is 0 leaves Count at 0, so the position handler runs once and
			// currentRowNum is forced to -1.
			if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
			{
				if (currentRowNum != -1 && currencyManager.Count == 0)
				{
					OnCurrencyManagerPositionChanged(sender, new EventArgs());
					currentRowNum = -1;
				}
			}
		}

		/// <summary>
		/// Returns false when muted, unbound or without a table, and true otherwise, whether or not
		/// the position moved.
		/// </summary>
		protected virtual bool HandlePositionChanged()
		{
			C1DataTable table = DataTable;
			if (internalChange > 0 || currencyManager == null || table == null)
				return false;

			// Captured before TriggerPositionChanged overwrites currentRowNum with the new
			// position.
			int oldRowNo = currentRowNum;
			if (currencyManager.Position != currentRowNum)
			{
				TriggerPositionChanged(oldRowNo, currencyManager, "");
				CurrentRowChangedEventArgs args = GetCurrentRowChangedEventArgs(true, ListChangedType.Reset, -1, "");
				if (args != null)
					OnCurrentRowChanged(args);
				// currentRowNum now holds the new row. Saving is skipped only when the new row is
				// in range and Added or Detached, such as a row just inserted; any other move,
				// including one to -1, saves the old row.
				if (UpdatingLeavingRow && oldRowNo >= 0)
				{
					bool isNewRow = currentRowNum >= 0 && currentRowNum < table.Rows.Count;
					if (isNewRow)
					{
						DataRowStateEnum state = table.Rows[currentRowNum].RowState;
						isNewRow = state == DataRowStateEnum.Added || state == DataRowStateEnum.Detached;
					}
					if (!isNewRow)
					{
						// reportError and restorePosition are both true here, so a failed save
						// shows a message and moves back to oldRowNo.
						NavigationRequest request = new NavigationRequest(this, true, true, currencyManager, oldRowNo, ChangeReason.LeavingRow);
						request.Run(false, ExecutionModeKind.Default);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Position moves always raise; list changes raise only when they touch the current row.
		/// Example with Position 3: ItemChanged on row 3 gives FieldsChanged, ItemAdded at row 5
		/// gives null, and ItemDeleted at row 2 gives CurrentRowChanged because a row at or before
		/// the position shifts it.
		/// </summary>
		protected internal static CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs(bool forPosChanged, ListChangedType changeType, int changeRowNo, CurrencyManager currencyManager, string tableName, string tableViewName, string dataMember)
		{
			if (currencyManager == null || currencyManager.List == null)
				return null;

			CurrentRowChangedEventArgs args = null;
			RowChangedTypeEnum changedType = RowChangedTypeEnum.CurrentRowChanged;
			bool raise = false;
			if (forPosChanged)
				raise = true;
			else
			{
				switch (changeType)
				{
					case ListChangedType.ItemChanged:
						if (changeRowNo == currencyManager.Position)
						{
							raise = true;
							changedType = RowChangedTypeEnum.FieldsChanged;
						}
						break;
					case ListChangedType.ItemDeleted:
					case ListChangedType.ItemAdded:
						if (changeRowNo <= currencyManager.Position)
							raise = true;
						break;
					default:
						raise = true;
						break;
				}
			}
			if (raise)
			{
				// An empty list reports row -1 and no row object; otherwise the row comes from the
				// current DataItem, or is null when the current item is not one.
				int rowNo = currencyManager.Count > 0 ? currencyManager.Position : -1;
				DataItem dataItem = rowNo >= 0 && rowNo < currencyManager.Count ? currencyManager.Current as DataItem : null;
				C1DataRow row = dataItem == null ? null : dataItem.UserRowObj;
				args = new CurrentRowChangedEventArgs(changedType, row, rowNo, tableName, tableViewName, dataMember, currencyManager);
			}
			return args;
		}

		[LocalizedDescription("C1DataTableSource.PositionChanged", "Fired when controls bound to this component change their current row position.")]
		[LocalizedCategory("Misc")]
		public event PositionChangeEventHandler PositionChanged;

		[LocalizedDescription("BaseDataSourceComponent.CurrentRowChanged", "Fired when current row or field values in the current row have changed.")]
		[LocalizedCategory("Misc")]
		public event CurrentRowChangedEventHandler CurrentRowChanged;

		/// <summary>
		/// Decides whether Update shows a message box; returns false when the process has no
		/// managed entry assembly.
		/// </summary>
		protected internal virtual bool OnUpdateError(Exception ex)
		{
			if (Assembly.GetEntryAssembly() == null)
				return false;
			return true;
		}

		/// <summary>
		/// The position is stored before the event is raised, so handlers already read the new
		/// Position; the event's sender is the currency manager, not this component.
		/// </summary>
		protected void TriggerPositionChanged(int oldRowNo, CurrencyManager currencyManager, string dataMember)
		{
			PositionChangedRaised = true;
			currentRowNum = currencyManager.Position;
			if (PositionChanged != null)
			{
				PositionChangeEventArgs args = new PositionChangeEventArgs(oldRowNo, currencyManager, dataMember);
				PositionChanged(currencyManager, args);
			}
		}

		protected void OnCurrentRowChanged(CurrentRowChangedEventArgs e)
		{
			if (CurrentRowChanged != null)
				CurrentRowChanged(this, e);
		}

		/// <summary>
		/// Saves without moving back on failure. Errors go to the data set with ErrorsOccured
		/// status, or are rethrown when no data set is set.
		/// </summary>
		internal void UpdateFromLeavingRow()
		{
			if (!UpdatingLeavingRow)
				return;
			try
			{
				Update(true, false, null, -1);
			}
			catch (Exception ex)
			{
				if (dataSet == null)
					throw ex;
				dataSet.HandleError(DataSetEventStatusEnum.ErrorsOccured, ex);
			}
		}

		/// <summary>
		/// Runs a request with no manager and row -1, so the save reports errors but never restores
		/// a position.
		/// </summary>
		internal void ProcessLeavingRow()
		{
			if (!UpdatingLeavingRow)
				return;
			NavigationRequest request = new NavigationRequest(this, true, false, null, -1, ChangeReason.LeavingRow);
			request.Run(false, ExecutionModeKind.Default);
		}

		/// <summary>
		/// For this component's own manager, currentRowNum is set back to the row being saved. If
		/// Update returns true, that value stays; otherwise, including after an error handed to the
		/// data set, it is read again from the manager.
		/// </summary>
		internal void UpdateWithErrorHandling(bool reportError, bool restorePosition, CurrencyManager currencyManager, int oldRowNo)
		{
			if (currencyManager == this.currencyManager)
				currentRowNum = oldRowNo;
			try
			{
				if (Update(reportError, restorePosition, currencyManager, oldRowNo))
					return;
			}
			catch (Exception ex)
			{
				if (dataSet == null)
					throw ex;
				dataSet.HandleError(DataSetEventStatusEnum.Continue, ex);
			}
			if (currencyManager == this.currencyManager)
				currentRowNum = this.currencyManager.Position;
		}

		/// <summary>
		/// Returns true when an OperationFailureException was handled here, and false on success or
		/// when there is no table. With reporting on, failures of operations other than Update are
		/// rethrown.
		/// </summary>
		protected bool Update(bool reportError, bool restorePosition, CurrencyManager currencyManager, int oldRowNo)
		{
			C1DataTable table = DataTable;
			if (table == null)
				return false;
			try
			{
				dataSet.Update();
			}
			catch (OperationFailureException ex)
			{
				if (!reportError)
					return true;
				if (ex.Operation != OperationEnum.Update)
					throw ex;
				if (OnUpdateError(ex))
				{
					MessageBox.Show(null,
						!string.IsNullOrEmpty(ex.Message) ? ex.Message : Messages.CommitFailedMessage,
						Messages.CommitRowError,
						MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
						MessageBoxOptions.ServiceNotification);
				}
				if (restorePosition)
				{
					// The position is put back under the counter so HandlePositionChanged ignores
					// the move and does not start another save; an oldRowNo outside the table's
					// rows is not restored.
					internalChange++;
					try
					{
						if (oldRowNo >= 0 && oldRowNo < table.Rows.Count)
							currencyManager.Position = oldRowNo;
					}
					finally
					{
						internalChange--;
					}
				}
				return true;
			}
			return false;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("C1DataTableSource.Position", "Gets or sets the current row position for controls bound to this component.")]
		[Browsable(false)]
		[LocalizedCategory("Misc")]
		public int Position
		{
			get
			{
				return currentRowNum;
			}
			set
			{
				// The manager is moved only when the value differs, and currentRowNum is set even
				// without a manager, so the value can be read back before binding.
				if (currencyManager != null && currencyManager.Position != value)
					currencyManager.Position = value;
				currentRowNum = value;
			}
		}

		/// <summary>
		/// Subclasses return true to save the row being left on each move; the base class never
		/// saves.
		/// </summary>
		protected internal virtual bool UpdatingLeavingRow
		{
			get
			{
				return false;
			}
		}

		internal C1DataSet InternalDataSet
		{
			get
			{
				return dataSet;
			}
			set
			{
				dataSet = value;
			}
		}

		protected internal CurrencyManager CurrencyManager
		{
			get
			{
				return currencyManager;
			}
		}

		internal int CurrentRowNum
		{
			get
			{
				return currentRowNum;
			}
			set
			{
				currentRowNum = value;
			}
		}

		/// <summary>
		/// Lets other classes mute the handlers the same way; whoever raises the value has to lower
		/// it again.
		/// </summary>
		internal int InternalChange
		{
			get
			{
				return internalChange;
			}
			set
			{
				internalChange = value;
			}
		}

		/// <summary>
		/// Set by each TriggerPositionChanged and never cleared in this class; subclasses can reset
		/// it and check it to learn whether a position event fired.
		/// </summary>
		protected bool PositionChangedRaised
		{
			get
			{
				return positionChangedRaised;
			}
			set
			{
				positionChangedRaised = value;
			}
		}
	}
}

namespace C1.Data
{
	/// <summary>
	/// A data source component leaves a row (or follows a new position): the row it left is saved
	/// through the component's UpdateWithErrorHandling. Written from its callers.
	/// </summary>
	internal class NavigationRequest
	{
		private BaseDataSourceComponent component;
		private bool reportError;
		private bool restorePosition;
		private System.Windows.Forms.CurrencyManager currencyManager;
		private int rowNo;
		private ChangeReason reason;

		internal NavigationRequest(BaseDataSourceComponent component, bool reportError, bool restorePosition,
			System.Windows.Forms.CurrencyManager currencyManager, int rowNo, ChangeReason reason)
		{
			this.component = component;
			this.reportError = reportError;
			this.restorePosition = restorePosition;
			this.currencyManager = currencyManager;
			this.rowNo = rowNo;
			this.reason = reason;
		}

		internal void Run(bool useCurrentMode, ExecutionModeKind mode)
		{
			// Passes the stored values unchanged to the component, which does the save and any
			// position restore.
			this.component.UpdateWithErrorHandling(this.reportError, this.restorePosition, this.currencyManager, this.rowNo);
		}

		internal void Update(bool useCurrentMode, ExecutionModeKind mode)
		{
			Run(useCurrentMode, mode);
		}
	}
}

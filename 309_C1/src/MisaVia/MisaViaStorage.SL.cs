/*
 * Creates and wires together the calendar's storages (resources, statuses, contacts, owners,
 * labels, categories and appointments) along with reminders, actions, calendar info and the day
 * collection. Clear, import and export all work through these storages, and the exchanger for XML
 * or iCal is picked by file format. SourceToCollectionItemsMap keeps a table with one row per
 * position of a bound source list. It updates that table from list-change events so row positions
 * follow source indices. Each ItemsMapTableRow holds the collection item mapped to its position
 * and reports its current index.
 */
using C1.MisaVia;
using C1.Silverlight.Schedule;
using System.Threading.Tasks;

namespace C1.MisaVia
{
    public class MisaViaStorage : StorageComponent
	{
#region ** fields

		/// <summary>
		/// Set only by the constructor that takes a scheduler; the parameterless constructor leaves
		/// it null, so Scheduler then returns null.
		/// </summary>
		private readonly C1.Xaml.Schedule.MisaViar _scheduler;
        private AppointmentStorage _appointmentStorage;
        private ResourceStorage _resourceStorage;
        private StatusStorage _statusStorage;
        private LabelStorage _labelStorage;
        private CategoryStorage _categoryStorage;
        private ContactStorage _contactStorage;
        /// <summary>
        /// A second ContactStorage instance, separate from _contactStorage; AppointmentStorage
        /// receives both contact collections as distinct arguments.
        /// </summary>
        private ContactStorage _ownerStorage;
        private ActionCollection _actions;
        private ReminderCollection _reminders;
        private CalendarInfo _info;
        /// <summary>
        /// Built over _info, and linked back to the appointment collection through
        /// _parentCollection at the end of InitializeComponent.
        /// </summary>
        private DayCollection _days;
        #endregion

        #region ** events
        internal event System.EventHandler AppointmentsLoaded;
        /// <summary>
        /// Raises the event with this storage as sender and null event args; with no subscribers
        /// the call does nothing.
        /// </summary>
        internal void OnAppointmentsLoaded()
        {
            if (AppointmentsLoaded != null)
            {
                AppointmentsLoaded(this, null);
            }
        }
        internal event System.EventHandler SystemTimeChanged;
        /// <summary>
        /// Same pattern as OnAppointmentsLoaded: sender is this storage, args are null, and nothing
        /// happens without subscribers.
        /// </summary>
        internal void OnSystemTimeChanged()
        {
            if (SystemTimeChanged != null)
            {
                SystemTimeChanged(this, null);
            }
        }
        #endregion

        #region ** ctor
		/// <summary>
		/// Leaves _scheduler null; both constructors build the same set of storages through
		/// InitializeComponent.
		/// </summary>
		internal MisaViaStorage()
		{
			InitializeComponent();
		}
		internal MisaViaStorage(C1.Xaml.Schedule.MisaViar scheduler)
		{
			this._scheduler = scheduler;
			InitializeComponent();
		}
        #endregion

        #region ** public propertie(s)

		public C1.Xaml.Schedule.MisaViar Scheduler
		{
			get
			{
				return _scheduler;
			}
		}
        /// <summary>
        /// Gets an object that keeps all appointment contacts.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.ContactStorage", "The ContactStorage object.")]
        public ContactStorage ContactStorage
        {
            get { return _contactStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointment owners.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.OwnerStorage", "The ContactStorage object to keep appointment owners.")]
        public ContactStorage OwnerStorage
        {
            get { return _ownerStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointments.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.AppointmentStorage", "The AppointmentStorage object.")]
        public AppointmentStorage AppointmentStorage
        {
            get { return _appointmentStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointment labels.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.LabelStorage", "The LabelStorage object.")]
        public LabelStorage LabelStorage
        {
            get { return _labelStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointment resources.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.ResourceStorage", "The ResourceStorage object.")]
        public ResourceStorage ResourceStorage
        {
            get { return _resourceStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointment statuses.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.StatusStorage", "The StatusStorage object.")]
        public StatusStorage StatusStorage
        {
            get { return _statusStorage; }
        }
        /// <summary>
        /// Gets an object that keeps all appointment categories.
        /// </summary>
        [C1.Util.Localization.C1Description("Storage.CategoryStorage", "The CategoryStorage object.")]
        public CategoryStorage CategoryStorage
        {
            get { return _categoryStorage; }
        }
        /// <summary>
        /// Gets a collection of <see cref="Reminder"/> storages.
        /// </summary>
        public ReminderCollection Reminders
        {
            get { return _reminders; }
        }

		public ActionCollection Actions
		{
			get { return _actions; }
		}
        
        internal CalendarInfo Info
		{
			get { return _info; }
		}
        internal DayCollection Days
		{
			get { return _days; }
		}

		#endregion
		#region ** public methods
        /// <summary>
        /// Clears all calendar objects ignoring the binding state.
        /// </summary>
        public void Clear()
        {
            // Day appointments are cleared unconditionally. Each storage after this is reset only
            // when it is not in bound mode. Categories, labels and statuses are reset to their
            // defaults, while appointments, contacts, owners and resources are emptied.
            _days.ClearAppointments();
            if (!_appointmentStorage.BoundMode)
            {
                _appointmentStorage.Appointments.Clear();
            }
            if (!_categoryStorage.BoundMode)
            {
                _categoryStorage.Categories.LoadDefaults();
            }
            if (!_contactStorage.BoundMode)
            {
                _contactStorage.Contacts.Clear();
            }
            if (!_ownerStorage.BoundMode)
            {
                _ownerStorage.Contacts.Clear();
            }
            if (!_labelStorage.BoundMode)
            {
                _labelStorage.Labels.LoadDefaults();
            }
            if (!_resourceStorage.BoundMode)
            {
                _resourceStorage.Resources.Clear();
            }
            if (!_statusStorage.BoundMode)
            {
                _statusStorage.Statuses.LoadDefaults();
            }
        }
        /// <summary>
        /// Exports the whole calendar to the stream.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="format">File format.</param>
        /// <remarks>
        /// The method may be applied in the Silverlight or Xaml app. The preferred file formats in those cases are <see cref="FileFormatEnum.Xml"/> and <see cref="FileFormatEnum.iCal"/>, respectively.
        /// </remarks>
        public async Task ExportAsync(System.IO.Stream stream, FileFormatEnum format)
        {
            // The exchanger is created inside the background task, so an unsupported format's
            // ArgumentException reaches the caller when the returned task is awaited.
            await Task.Run(() => this.CreateExchanger(format).Export(stream));
        }
        /// <summary>
        /// Exports specific appointments to the stream.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="appointments">Appointments to export.</param>
        /// <param name="format">File format.</param>
        public async Task ExportAsync(System.IO.Stream stream, System.Collections.Generic.IList<Appointment> appointments, FileFormatEnum format)
        {
            await Task.Run(() => this.CreateExchanger(format).Export(stream, appointments));
        }
        /// <summary>
        /// Imports appointments from the stream.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="format">File format.</param>
        /// <remarks>
        /// The current implementation supports only <see cref="FileFormatEnum.iCal"/> for import operations.
        /// </remarks>
        public async Task ImportAsync(System.IO.Stream stream, FileFormatEnum format)
        {
            try
            {
                // BeginUpdate runs before the exchanger is created, and EndUpdate sits in finally.
                // The day collection therefore leaves update mode even when the format is
                // unsupported or the import throws.
                _days.BeginUpdate();
                await CreateExchanger(format).ImportAsync(stream);
            }
            finally
            {
                _days.EndUpdate();
            }
        }
        #endregion

        #region ** private methods

        /// <summary>
        /// Maps the format to an exchanger bound to this storage. Only Xml and iCal are handled;
        /// any other value throws ArgumentException with the format's name as the parameter name.
        /// </summary>
        private MisaViaExchanger CreateExchanger(FileFormatEnum format)
        {
            MisaViaExchanger exchanger = null;
            switch (format)
            {
                case FileFormatEnum.Xml:
                    exchanger = new XmlExchanger(this);
                    break;
                case FileFormatEnum.iCal:
                    exchanger = new ICalExchanger(this);
                    break;
                default:
                    throw new System.ArgumentException(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.FormatNotSupported,
                        format.ToString());
            }
            return exchanger;
        }

		#endregion

		#region ** internal methods

        /// <summary>Sets the reminders of all appointments (after an import).</summary>
        internal void SetReminders()
        {
            // Reminders are applied by refreshing the whole appointment collection's data with the
            // argument true.
            _appointmentStorage.Appointments.RefreshData(true);
        }

        /// <summary>Exports the appointments to a file (Appointment.Export).</summary>
        internal void Export(string path, System.Collections.Generic.IList<Appointment> appointments, FileFormatEnum format)
        {
            // Synchronous and path-based, unlike the stream-based ExportAsync overloads; it uses
            // the same format selection and exception for unknown formats.
            CreateExchanger(format).Export(path, appointments);
        }

        internal void Dispose()
        {
            // In design mode nothing is disposed. Otherwise actions and reminders go first and the
            // appointment storage last.
            if (!DesignMode)
            {
                _actions.Dispose();
                _reminders.Dispose();
                _resourceStorage.Dispose();
                _statusStorage.Dispose();
                _contactStorage.Dispose();
                _ownerStorage.Dispose();
                _labelStorage.Dispose();
                _categoryStorage.Dispose();
                _appointmentStorage.Dispose();
            }
        }

        /// <summary>
        /// Order matters. _info must exist before _days is built from it, and every sub-storage
        /// must exist before AppointmentStorage, whose constructor takes their collections. The
        /// final link needs the appointment collection to already exist.
        /// </summary>
        private void InitializeComponent()
        {
            _reminders = new ReminderCollection();
            _actions = new ActionCollection();
            _info = new CalendarInfo();
            _days = new DayCollection(_info);
            
            _resourceStorage = new ResourceStorage(this);
            _statusStorage = new StatusStorage(this);
            _contactStorage = new ContactStorage(this);
            _ownerStorage = new ContactStorage(this);
            _labelStorage = new LabelStorage(this);
            _categoryStorage = new CategoryStorage(this);
            _appointmentStorage = new AppointmentStorage(this,
                _reminders, _statusStorage.Statuses, _labelStorage.Labels, _categoryStorage.Categories, _resourceStorage.Resources, _contactStorage.Contacts, _ownerStorage.Contacts,
                _info, _actions);

            ((DayCollection)_days)._parentCollection = _appointmentStorage.Appointments;
        }

        #endregion
    }

    public class StorageComponent
    {
        public StorageComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True while the code runs inside a XAML designer, as reported by the Windows design-mode
        /// flag.
        /// </summary>
        internal bool DesignMode
        {
            get
            {
                return Windows.ApplicationModel.DesignMode.DesignModeEnabled;
            }
        }

        private void InitializeComponent()
        {
        }
    }

	/// <summary>
	/// Holds one map row per source list position, each able to carry the collection item created
	/// for that source item. Callers rebuild it with SetSourceItems and then apply each list change
	/// so row indices stay equal to source indices.
	/// </summary>
	internal class SourceToCollectionItemsMap
	{
		private readonly ItemsMapTable _mapTable = new ItemsMapTable();

		private ItemsMapTable MapTable
		{
			get { return _mapTable; }
		}

		/// <summary>
		/// Clears the table, then adds one empty row per source item. For example, 3 source items
		/// give rows 0 to 2 with no CollectionItem set. A null source leaves the table empty.
		/// </summary>
		public void SetSourceItems(System.Collections.IList sourceList)
		{
			MapTable.Rows.Clear();
			if (sourceList == null) return;
			for (int i = 0; i < sourceList.Count; i++)
				MapTable.Rows.Add(MapTable.NewRow());
		}

		/// <summary>
		/// Returns the row affected by the change. It returns null when args are null, an index is
		/// out of range, or the change type is not one of the four handled.
		/// </summary>
		public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, System.Collections.IList sourceList, out bool duplicateAdd)
		{
			ItemsMapTableRow res = null;
			duplicateAdd = false;
			if (e == null) return res;
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
                    // The new index may equal the row count (an append) but must lie inside the
                    // source list, which already contains the added item.
                    if (e.NewIndex >= 0 
                        && e.NewIndex <= MapTable.Rows.Count
                        && sourceList != null && e.NewIndex < sourceList.Count)
                    {
                        // may insert at any index, not only the last one
                        if (MapTable.Rows.Count < sourceList.Count)
                        {
                            // A row is inserted only when the table is shorter than the source.
                            // For example, with 4 source items, 3 rows and NewIndex 1, a new row
                            // goes in at 1 and later rows shift up. With 4 rows already, the
                            // existing row 1 is returned and duplicateAdd is set.
                            res = MapTable.NewRow();
                            MapTable.Rows.Insert(e.NewIndex, res);
                        }
                        else
                        {
                            duplicateAdd = true;
                            res = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
                        }
                    }
					break;
				case ListChangedType.ItemChanged:
                    // The table is not changed; the existing row at that index is returned for the
                    // caller to update.
                    if (IsValidIndex(e.NewIndex))
                    {
                        res = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
                    }
					break;
				case ListChangedType.ItemDeleted:
                    if (IsValidIndex(e.NewIndex))
                    {
                        // the removed row's values are copied to a detached row,
                        // so the reference to CollectionItem stays available to the caller
                        res = MapTable.NewRow();
                        res.ItemArray = MapTable.Rows[e.NewIndex].ItemArray;                        
                        MapTable.Rows.RemoveAt(e.NewIndex);
                    }
					break;
                case ListChangedType.ItemMoved:
                    // Both indexes are checked against the current row count. The old row is
                    // removed and a fresh row carrying its values is inserted at NewIndex. For
                    // example, moving 0 to 2 in 4 rows leaves 3 rows after removal, and the insert
                    // at 2 lands the item at index 2.
                    if (IsValidIndex(e.OldIndex) && IsValidIndex(e.NewIndex))
                    {
                        if (e.NewIndex != e.OldIndex)
                        {
                            var prev = (ItemsMapTableRow)MapTable.Rows[e.OldIndex];
                            var vals = prev.ItemArray;
                            MapTable.Rows.Remove(prev);
                            res = MapTable.NewRow();
                            res.ItemArray = vals;
                            MapTable.Rows.Insert(e.NewIndex, res);
                        }
                        else
                        {
                            // No movement is needed, so the existing row at that position is
                            // returned unchanged.
                            res = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
                        }
                    }
                    break;
			}
			return res;
		}

        public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, System.Collections.IList sourceList)
        {
            // Convenience overload for callers that do not need to know whether an add was already
            // reflected in the table.
            bool unusedParameterstDuplicateAdd;
            return UpdateByListChange(e, sourceList, out unusedParameterstDuplicateAdd);
        }

		public void SetMapping(BasePersistableObject collectionItem, ItemsMapTableRow mapRow)
		{
			if (mapRow == null) return;
            // Rows not in the table, such as the detached copy returned for a deleted item (index
            // -1), are left without a new mapping.
            if (mapRow.Index >= 0)
            {
                mapRow.CollectionItem = collectionItem;
            }
		}
		/// <summary>
		/// Returns null for any index outside the current rows instead of throwing.
		/// </summary>
		public ItemsMapTableRow GetMapRowAt(int idx)
		{
			if (IsValidIndex(idx))
			{
				return (ItemsMapTableRow)MapTable.Rows[idx];
			}
			return null;
		}

		public bool IsValidIndex(int index)
		{
			return (index >= 0 && index < MapTable.Rows.Count);
		}
	}

	/// <summary>
	/// Row type of the map table; it exposes the mapped collection item and the row's live
	/// position.
	/// </summary>
	internal class ItemsMapTableRow : C1.Silverlight.Data.DataRow
	{
		internal ItemsMapTableRow(C1.Silverlight.Data.DataRowBuilder builder)
			: base(builder)
		{
		}

		public new ItemsMapTable Table
		{
			get { return (ItemsMapTable)base.Table; }
		}
		public BasePersistableObject CollectionItem
		{
			get
			{
				// Uses the table's column object when the row has a table, otherwise looks the
				// column up by name. An unset (DBNull) value is returned as null.
				var res = Table != null ? this[Table.CollectionItemColumn] : this["CollectionItem"];
				return (res != System.DBNull.Value) ? (BasePersistableObject)res : null;
			}
			set
			{
				if (Table != null)
					this[Table.CollectionItemColumn] = value;
				else
					this["CollectionItem"] = value;
			}
		}
		public int Index
		{
			get
			{
				// Computed on each call by searching the table's rows. It gives -1 when there is
				// no table or the row is not among the rows.
				return (base.Table == null) ? -1 : base.Table.Rows.IndexOf(this);
			}
		}
	}
}

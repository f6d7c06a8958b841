// The base of the storage's exchangers (ICalExchanger, BinaryExchanger, XmlExchanger), which
// MisaViaStorage.Export/Import pick by format: written from its callers; no part declares it. It
// gathers what is exported (the whole storage, or some appointments and what they refer to) and merges
// what is imported into the storages by Id, Index or text, as the older StorageSerializerBase of 114_C1
// does under other names.
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.MisaVia
{
	internal abstract class MisaViaExchanger
	{
		protected MisaViaStorage _storage;
		protected List<Appointment> _appointments = new List<Appointment>();
		protected List<Category> _categories = new List<Category>();
		protected List<Label> _labels = new List<Label>();
		protected List<Resource> _resources = new List<Resource>();
		protected List<Status> _statuses = new List<Status>();
		protected List<Contact> _contacts = new List<Contact>();
		protected List<Contact> _owners = new List<Contact>();

		protected MisaViaExchanger(MisaViaStorage storage)
		{
			_storage = storage;
		}

		#region to be written by each format
		protected abstract void ExportInternal(Stream stream);
		protected abstract void ImportInternal(Stream stream);

		/// <summary>Called once the objects to export are gathered; <paramref name="full"/> tells whether the whole storage is exported.</summary>
		protected virtual void Preprocess(bool full)
		{
		}
		#endregion

		#region export
		/// <summary>Exports the whole storage to a file.</summary>
		public void Export(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Create))
				Export(stream);
		}

		/// <summary>Exports the whole storage to a stream.</summary>
		public void Export(Stream stream)
		{
			Collect(_storage.AppointmentStorage.Appointments, true);
			Run(stream, true);
		}

		/// <summary>Exports some appointments, with what they refer to, to a file.</summary>
		public void Export(string path, IList<Appointment> appointments)
		{
			using (FileStream stream = new FileStream(path, FileMode.Create))
				Export(stream, appointments);
		}

		/// <summary>Exports some appointments, with what they refer to, to a stream.</summary>
		public void Export(Stream stream, IList<Appointment> appointments)
		{
			Collect(appointments, false);
			Run(stream, false);
		}

		void Run(Stream stream, bool full)
		{
			try
			{
				Preprocess(full);
				ExportInternal(stream);
			}
			finally
			{
				Clear();
			}
		}

		void Collect(IEnumerable<Appointment> appointments, bool full)
		{
			Clear();
			_appointments.AddRange(appointments);
			if (full)
			{
				_categories.AddRange(_storage.CategoryStorage.Categories);
				_labels.AddRange(_storage.LabelStorage.Labels);
				_resources.AddRange(_storage.ResourceStorage.Resources);
				_statuses.AddRange(_storage.StatusStorage.Statuses);
				_contacts.AddRange(_storage.ContactStorage.Contacts);
				_owners.AddRange(_storage.OwnerStorage.Contacts);
				return;
			}
			foreach (Appointment app in _appointments)
			{
				foreach (Category cat in app.Categories)
					if (!_categories.Contains(cat))
						_categories.Add(cat);
				if (app.Label != null && !_labels.Contains(app.Label))
					_labels.Add(app.Label);
				foreach (Resource res in app.Resources)
					if (!_resources.Contains(res))
						_resources.Add(res);
				if (app.BusyStatus != null && !_statuses.Contains(app.BusyStatus))
					_statuses.Add(app.BusyStatus);
				foreach (Contact contact in app.Links)
					if (!_contacts.Contains(contact))
						_contacts.Add(contact);
				if (app.Owner != null && !_owners.Contains(app.Owner))
					_owners.Add(app.Owner);
			}
		}

		void Clear()
		{
			_appointments.Clear();
			_categories.Clear();
			_labels.Clear();
			_resources.Clear();
			_statuses.Clear();
			_contacts.Clear();
			_owners.Clear();
		}
		#endregion

		#region import
		/// <summary>Imports a file into the storage.</summary>
		public void Import(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
				Import(stream);
		}

		/// <summary>Imports a stream into the storage: objects with a known Id (or Index, or text) update the stored ones, others are added.</summary>
#if WINDOWS_UWP
		/// <summary>Imports on a thread-pool thread, as the UWP storage's ImportAsync awaits it.</summary>
		public System.Threading.Tasks.Task ImportAsync(Stream stream)
		{
			return System.Threading.Tasks.Task.Run(() => Import(stream));
		}
#endif

		public void Import(Stream stream)
		{
			Clear();
			try
			{
				ImportInternal(stream);
				Merge(_storage.LabelStorage, _labels);
				Merge(_storage.ResourceStorage, _resources);
				Merge(_storage.StatusStorage, _statuses);
				Merge(_storage.ContactStorage, _contacts);
				Merge(_storage.OwnerStorage, _owners);
				Merge(_storage.CategoryStorage, _categories);
				AppointmentCollection stored = _storage.AppointmentStorage.Appointments;
				foreach (Appointment app in _appointments)
				{
					Appointment existing = null;
					if (!app.Id.Equals(Guid.Empty) && stored.Contains(app.Id))
						existing = stored[app.Id];
					else if (_storage.AppointmentStorage.Mappings.IndexMapping.IsMapped && app.Index != -1 && stored.Contains(app.Index))
						existing = stored.FindByIndex(app.Index);
					if (existing != null)
					{
						app.ParentCollection = existing.ParentCollection;
						existing.CopyFrom(app, false);
					}
					else
					{
						if (app.Id.Equals(Guid.Empty) && _storage.AppointmentStorage.Mappings.IdMapping.IsMapped)
							app.Id = Guid.NewGuid();
						stored.Add(app);
					}
				}
				_storage.SetReminders();
			}
			finally
			{
				Clear();
			}
		}

		static void Merge<T, TMapping>(BaseStorage<T, TMapping> storage, List<T> items)
			where T : BaseObject, new()
			where TMapping : MappingCollectionBase<T>, new()
		{
			foreach (T item in items)
			{
				T found = null;
				if (!item.Id.Equals(Guid.Empty) && storage.Objects.Contains(item.Id))
					found = storage.Objects[item.Id];
				else if (storage.Mappings.IndexMapping.IsMapped && item.Index != -1 && storage.Objects.Contains(item.Index))
					found = storage.Objects.FindByIndex(item.Index);
				else
				{
					foreach (T t in storage.Objects)
					{
						if (string.Equals(t.Text, item.Text, StringComparison.OrdinalIgnoreCase))
						{
							found = t;
							break;
						}
					}
				}
				if (found != null)
				{
					found.BeginEdit();
					found.Color = item.Color;
					found.Brush = item.Brush;
					found.MenuCaption = item.MenuCaption;
					found.Text = item.Text;
					found.EndEdit();
				}
				else
				{
					if (item.Id.Equals(Guid.Empty) && storage.Mappings.IdMapping.IsMapped)
						item.Id = Guid.NewGuid();
					storage.Objects.Add(item);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// The XML format of MisaViaStorage.Export/Import: it hands on to the XML writer and reader of
	/// XmlStorageFormat (114_C1), which does the same work under the older serializer's names.
	/// </summary>
	internal class XmlExchanger : MisaViaExchanger
	{
		IList<Appointment> _subset;

		public XmlExchanger(MisaViaStorage storage)
			: base(storage)
		{
		}

		protected override void Preprocess(bool full)
		{
			_subset = full ? null : new List<Appointment>(_appointments);
		}

		protected override void ExportInternal(Stream stream)
		{
			XmlStorageFormat format = new XmlStorageFormat(_storage);
			if (_subset == null)
				format.ExportToStream(stream);
			else
				format.ExportAppointmentsToStream(stream, _subset);
		}

		protected override void ImportInternal(Stream stream)
		{
			new XmlStorageFormat(_storage).ImportFromStream(stream);
		}
	}
}

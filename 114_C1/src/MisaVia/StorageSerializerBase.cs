/*
 * Drives saving and loading of schedule data, leaving the stream format to subclasses. Export
 * first fills the shared lists with reference objects: every object in the storages for a full
 * save, or only those used by the given appointments. It then calls SaveToStream and clears the
 * lists. Import clears the lists, lets LoadFromStream fill them, then merges each list into its
 * live storage and adds or updates appointments. The shared lists and the Appointments field hold
 * data only during one operation, so calls must not overlap.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace C1.MisaVia
{
   internal abstract class StorageSerializerBase
   {
      protected MisaViaStorage Storage;
      protected List<Category> Categories;
      protected List<Label> Labels;
      protected List<Resource> Resources;
      protected List<Status> Statuses;
      protected List<Contact> Contacts;
      protected List<Contact> Owners;
      /// <summary>
      /// Null between operations; each Export or Import method sets it before the abstract method
      /// runs.
      /// </summary>
      protected IList<Appointment> Appointments;

      #region ctors
      public StorageSerializerBase(MisaViaStorage storage)
      {
         this.Storage = storage;
         this.Categories = new List<Category>();
         this.Labels = new List<Label>();
         this.Resources = new List<Resource>();
         this.Statuses = new List<Status>();
         this.Contacts = new List<Contact>();
         this.Owners = new List<Contact>();
      }
      #endregion ctors

      #region Abstract
      protected abstract void SaveToStream(Stream stream);
      protected abstract void LoadFromStream(Stream stream);
      #endregion

      #region public methods
      
      /// <summary>
      /// FileMode.Create replaces any existing file at the path.
      /// </summary>
      public void SaveToFile(string path)
      {
         using (FileStream stream = new FileStream(path, FileMode.Create))
         {
            ExportToStream(stream);
         }
      }

      /// <summary>
      /// Saves the whole appointment storage, with every category, label, resource, status, contact
      /// and owner, whether or not an appointment uses it.
      /// </summary>
      public void ExportToStream(Stream stream)
      {
          Appointments = Storage.AppointmentStorage.Appointments;

         CollectReferences(true);
         SaveToStream(stream);
         cleanupAfterSerializationCompleted();
      }
      
      public void ExportAppointmentsToFile(string path, IList<Appointment> appointments)
      {
          using (FileStream stream = new FileStream(path, FileMode.Create))
          {
              ExportAppointmentsToStream(stream, appointments);
          }
      }

      /// <summary>
      /// Saves only the given appointments together with the reference objects they use.
      /// </summary>
      public void ExportAppointmentsToStream(Stream stream, IList<Appointment> appointments)
      {
          Appointments = appointments;

          CollectReferences(false);
          SaveToStream(stream);
          cleanupAfterSerializationCompleted();
      }
      

      public void ImportFromFile(string path)
      {
         using (FileStream stream = new FileStream(path, FileMode.Open))
         {
            ImportFromStream(stream);
         }
      }

      /// <summary>
      /// The lists are cleared first so leftovers from an earlier call cannot be merged.
      /// Appointments gets a fresh List, which LoadFromStream relies on when it casts the field to
      /// List.
      /// </summary>
      public void ImportFromStream(Stream stream)
      {
         cleanupAfterSerializationCompleted();
         Appointments = new List<Appointment>();

         LoadFromStream(stream);
         
         // The merge also clears the lists when it finishes.
         prepareLaterReading();
      }
      #endregion

      // collect already existing data in case of saving complete appointment storage
      // collect data in case of saving single appointment[s] 
      protected virtual void CollectReferences(bool completeSerialization)
      {
         Categories.Clear();
         Labels.Clear();
         Resources.Clear();
         Statuses.Clear();
         Contacts.Clear();
         Owners.Clear();

         // A full save copies every storage as is; a partial save gathers objects from the
         // appointments, adding each object once and skipping null labels, statuses and owners.
         if (completeSerialization)
         {
            Categories.AddRange(Storage.CategoryStorage.Categories);
            Labels.AddRange(Storage.LabelStorage.Labels);
            Resources.AddRange(Storage.ResourceStorage.Resources);
            Statuses.AddRange(Storage.StatusStorage.Statuses);
            Contacts.AddRange(Storage.ContactStorage.Contacts);
            Owners.AddRange(Storage.OwnerStorage.Contacts);
            return;
         }

         // collect appointments and all existing singl data
         foreach (Appointment app in Appointments)
         {
            foreach (Category cat in app.Categories)
            {
                if (!Categories.Contains(cat))
                    Categories.Add(cat);
            }
            if (app.Label != null && !Labels.Contains(app.Label))
                Labels.Add(app.Label);
            foreach (Resource res in app.Resources)
            {
                if (!Resources.Contains(res))
                    Resources.Add(res);
            }
            if (app.BusyStatus != null && !Statuses.Contains(app.BusyStatus))
                Statuses.Add(app.BusyStatus);
            foreach (Contact contact in app.Links)
            {
                if (!Contacts.Contains(contact))
                    Contacts.Add(contact);
            }
            if (app.Owner != null && !Owners.Contains(app.Owner))
                Owners.Add(app.Owner);
         }
      }
      
      private void cleanupAfterSerializationCompleted()
      {
         Categories.Clear();
         Labels.Clear();
         Resources.Clear();
         Statuses.Clear();
         Contacts.Clear();
         Owners.Clear();
         Appointments = null;
      }

       /// <summary>
       /// Matches each loaded object to an existing one. It tries the Id first, if non-empty and
       /// present, then the Index when index mapping is on and the index is not -1. Otherwise it
       /// compares Text case-insensitively. A match has its color, brush, menu caption and text
       /// overwritten inside one edit; an unmatched object is added, receiving a new Guid when its
       /// Id is empty and Id mapping is on.
       /// </summary>
       private static void doPrepareCollection<T, tmapping>(BaseStorage<T, tmapping> storage, List<T> collection) where T : BaseObject, new()
                                                                        where tmapping : MappingCollectionBase<T>, new()
       {
           T found;
           foreach (T single in collection)
           {
               found = default(T);
               if (!single.Id.Equals(System.Guid.Empty) && storage.Objects.Contains(single.Id))
                   found = storage.Objects[single.Id];
               else if (storage.Mappings.IndexMapping.IsMapped &&
                   single.Index != -1 && storage.Objects.Contains(single.Index))
                   found = storage.Objects.FindByIndex(single.Index);
               else
               {
                   foreach (T t in storage.Objects)
                   {
                       if (t.Text.ToUpper().Equals(single.Text.ToUpper()))
                       {
                           found = t;
                           break;
                       }
                   }
               }
               if (found != null)
               {
                   found.BeginEdit();
                   found.Color = single.Color;
                   found.Brush = single.Brush;
                   found.MenuCaption = single.MenuCaption;
                   found.Text = single.Text;
                   found.EndEdit();
               }
               else
               {
                   if (single.Id.Equals(System.Guid.Empty) && storage.Mappings.IdMapping.IsMapped)
                       single.Id = System.Guid.NewGuid();
                   storage.Objects.Add(single);
               }
           }
       }
            

      // adds appointments and data to storages
      private void prepareLaterReading()
      {
          // Reference collections are merged before the appointments that point at them.
          doPrepareCollection<Label, BaseObjectMappingCollection<Label>>(this.Storage.LabelStorage, Labels);
          doPrepareCollection<Resource, BaseObjectMappingCollection<Resource>>(this.Storage.ResourceStorage, Resources);
          doPrepareCollection<Status, BaseObjectMappingCollection<Status>>(this.Storage.StatusStorage, Statuses);
          doPrepareCollection<Contact, BaseObjectMappingCollection<Contact>>(this.Storage.ContactStorage, Contacts);
          doPrepareCollection<Contact, BaseObjectMappingCollection<Contact>>(this.Storage.OwnerStorage, Owners);
          doPrepareCollection<Category, BaseObjectMappingCollection<Category>>(this.Storage.CategoryStorage, Categories);

         // Appointments are matched only by Id and then by Index, without the text fallback used
         // for reference objects.
         foreach (Appointment app in Appointments)
         {
             Appointment existing = null;
             if (!app.Id.Equals(Guid.Empty) && Storage.AppointmentStorage.Appointments.Contains(app.Id))
                 existing = Storage.AppointmentStorage.Appointments[app.Id];
             else if (Storage.AppointmentStorage.Mappings.IndexMapping.IsMapped && 
                      app.Index != -1 && Storage.AppointmentStorage.Appointments.Contains(app.Index))
                 existing = Storage.AppointmentStorage.Appointments.FindByIndex(app.Index);
                 
             if (existing != null)
             {
                 // The loaded appointment takes the existing one's parent collection before its
                 // values are copied into the existing appointment, so the existing instance stays
                 // in the storage.
                 app.ParentCollection = existing.ParentCollection;
                 existing.CopyFrom(app, false);
             }
             else
             {
                if (app.Id.Equals(Guid.Empty) && Storage.AppointmentStorage.Mappings.IdMapping.IsMapped)
                    app.Id = Guid.NewGuid();
                Storage.AppointmentStorage.Appointments.Add(app);
             }
             
         }
         // Reminders are refreshed after all appointments are added or updated.
         Storage.SetReminders();

         cleanupAfterSerializationCompleted();
      }
   }
}

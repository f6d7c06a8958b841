/*
 * Keeps a private StorageTable holding one row per item of a bound list, and replays list change
 * notifications onto that table. ResizeRows rebuilds the rows from scratch. ApplyListChange
 * updates the table for each notification and returns the affected row, and AttachObject then
 * stores the list item in that row.
 */
using System;
using System.Collections;
using System.Data;

namespace C1.MisaVia
{
   internal class RowListSynchronizer
   {
      #region public methods

      /// <summary>
      /// Rows are added empty; binding items to them is done separately through AttachObject.
      /// </summary>
      public void ResizeRows(IList objects)
      {
         this.Table.Clear();

         // A null list leaves the table empty.
         if (null == objects)
         {
            return;
         }

         for (int i = 0; i < objects.Count; i++)
         {
            this.Table.Rows.Add((System.Data.DataRow)this.Table.NewStorageRow());
         }
      }

      #region ApplyListChange
      /// <summary>
      /// Returns null for a null event, for out-of-range indices and for change types other than
      /// add, change, delete and move. Set is true only when an add finds the row already present.
      /// </summary>
      public StorageRow ApplyListChange(System.ComponentModel.ListChangedEventArgs e, IList sourceCollection, out bool set)
      {
         StorageRow baseRow = null;
         set = false;

         if (e == null)
         {
            return baseRow;
         }

         switch (e.ListChangedType)
         {
            case System.ComponentModel.ListChangedType.ItemAdded:
               // NewIndex may equal the row count, so an item can be appended, but it must also
               // fall inside the source list.
               if ((e.NewIndex >= 0) && (e.NewIndex <= this.Table.Rows.Count) && sourceCollection != null && e.NewIndex < sourceCollection.Count)
               {
                  // The table is behind the list, so a new row is inserted at the item's position.
                  // Example: a list now holding 3 items with a 2-row table and NewIndex 2 gets a
                  // row inserted at index 2.
                  if (this.Table.Rows.Count < sourceCollection.Count)
                  {
                     baseRow = this.Table.NewStorageRow();
                     this.Table.Rows.InsertAt(baseRow, e.NewIndex);
                     baseRow.AcceptChanges();
                  }
                  else
                  {
                     // The table already has a row for every item, so the existing row at that
                     // position is returned and set tells the caller no row was inserted.
                     set = true;
                     baseRow = (StorageRow)this.Table.Rows[e.NewIndex];
                  }
               }
               break;
            case System.ComponentModel.ListChangedType.ItemChanged:
               if (IsValidIndex(e.NewIndex))
               {
                  baseRow = (StorageRow)this.Table.Rows[e.NewIndex];
               }
               break;
            case System.ComponentModel.ListChangedType.ItemDeleted:
               if (IsValidIndex(e.NewIndex))
               {
                  // The returned row is a new row that is never inserted into the table. It
                  // carries the deleted row's values so the caller can still read them after
                  // removal.
                  baseRow = this.Table.NewStorageRow();
                  baseRow.ItemArray = this.Table.Rows[e.NewIndex].ItemArray;
                  this.Table.Rows.RemoveAt(e.NewIndex);
               }
               break;
            case System.ComponentModel.ListChangedType.ItemMoved:
               // A move is done as a removal followed by an insert of a new row with the same
               // values. The insert index applies to the shortened table, so moving 0 to 2 in a
               // 3-row table ends with the row last.
               if (IsValidIndex(e.OldIndex) && IsValidIndex(e.NewIndex))
               {
                  if (e.NewIndex != e.OldIndex)
                  {
                     StorageRow oldRow = (StorageRow)this.Table.Rows[e.OldIndex];
                     object[] itemArray = oldRow.ItemArray;
                     this.Table.Rows.Remove(oldRow);

                     baseRow = this.Table.NewStorageRow();
                     baseRow.ItemArray = itemArray;

                     this.Table.Rows.InsertAt(baseRow, e.NewIndex);
                     baseRow.AcceptChanges();
                  }
                  else
                  {
                     baseRow = (StorageRow)this.Table.Rows[e.NewIndex];
                  }
               }

               break;
         }

         return baseRow;
      }

      public StorageRow ApplyListChange(System.ComponentModel.ListChangedEventArgs e, IList sourceCollection)
      {
         bool dummy;
         return ApplyListChange(e, sourceCollection, out dummy);
      }
      #endregion


      #region AttachObject
      /// <summary>
      /// Binds only rows that sit in the table's Rows; a detached row, such as the one returned for
      /// a deletion, is left unchanged.
      /// </summary>
      public void AttachObject(BasePersistableObject persistenceObject, StorageRow baseRow)
      {
         if (baseRow == null)
         {
            return;
         }
         if (baseRow.RowIndex >= 0)
         {
            baseRow.BoundObject = persistenceObject;
         }
      }
      #endregion


      #region GetRow
      public StorageRow GetRow(int index)
      {
         if (IsValidIndex(index))
         {
            return (StorageRow)this.Table.Rows[index];
         }

         return null;
      }
      #endregion
      /// <summary>
      /// True for indexes from 0 to the row count minus one.
      /// </summary>
      public bool IsValidIndex(int index)
      {
         return index >= 0 && index < this.Table.Rows.Count;
      }
      #endregion

      private StorageTable Table
      {
         get
         {
            return this.table;
         }
      }

      private readonly StorageTable table = new StorageTable();
   }
}

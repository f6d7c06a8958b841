/*
 * Keeps an ordered list of entries, each pairing a persistable object with a storage row, together
 * with a kind and a flag. Entries are created by the two Add methods and found by object or by row
 * through linear search. ReplaceLink merges the entries for an object and a row into one.
 * Separately, the registry holds a nesting suspend counter and a three-value state, which the
 * registry only stores and changes when its methods are called.
 */
using System.Collections.Generic;

namespace C1.MisaVia
{
   internal class LinkRegistry
   {
      #region fields

      /// <summary>
      /// Entries stay in insertion order; the Find methods and ReplaceLink return or use the first
      /// match in this order.
      /// </summary>
      private readonly List<LinkEntry> list = new List<LinkEntry>();

      /// <summary>
      /// The nesting depth of BeginSuspend calls; it is never decremented below zero.
      /// </summary>
      private int suspendCount = 0;
      
      public enum LinkKind
      {
         Primary,
         Secondary,
         Tertiary,
         Quaternary,
         None
      }

      public enum LinkState
      {
         Reset,
         Pending,
         Idle
      }

      /// <summary>
      /// The registry starts Idle; only ClearAndReset, MarkPending and MarkIdle change it.
      /// </summary>
      private LinkState state = LinkState.Idle;

      #endregion
      #region public methods

      #region AddRowLink, AddObjectLink
      /// <summary>
      /// Adds an entry with IsFlagged false. Kind None adds nothing and returns null; there is no
      /// duplicate check, so the same object or row can appear in several entries.
      /// </summary>
      public LinkEntry AddRowLink(LinkKind eType, 
                     StorageRow changedRow, 
                     BasePersistableObject pendingObject)
      {
         if(eType == LinkRegistry.LinkKind.None)
         {
            return null;
         }

         LinkEntry newEventInfo = new LinkEntry();

         newEventInfo.IsFlagged = false;
         newEventInfo.Kind = eType;
         newEventInfo.LinkedObject = pendingObject;
         newEventInfo.Row = changedRow;
         this.List.Add(newEventInfo);

         return newEventInfo;
      }

      /// <summary>
      /// Same as AddRowLink, with the arguments swapped, except that the new entry has IsFlagged
      /// set to true.
      /// </summary>
      public LinkEntry AddObjectLink(LinkKind eType, 
         BasePersistableObject pendingObject,
         StorageRow changedRow)
      {
         if(eType == LinkRegistry.LinkKind.None)
         {
            return null;
         }

         LinkEntry newEventInfo = new LinkEntry();

         newEventInfo.IsFlagged = true;
         newEventInfo.Kind = eType;
         newEventInfo.LinkedObject = pendingObject;
         newEventInfo.Row = changedRow;
         this.List.Add(newEventInfo);

         return newEventInfo;
      }
      #endregion

      #region ReplaceLink
      /// <summary>
      /// Links the object and the row in a single entry, using the first entry that holds each.
      /// Example: with entries [A, r1] and [B, r2], ReplaceLink(A, r2) points entry 0 at r2 and
      /// removes entry 1, leaving [A, r2].
      /// </summary>
      public void ReplaceLink(BasePersistableObject persistenceObject, StorageRow baseRow)
      {
         if(persistenceObject == null || baseRow == null)
         {
            return;
         }

         int persistenceObjectListIndex = -1;
         int baseRowListIndex = -1;

         // The loop stops early once both indices are found.
         for(int i = 0; (i < this.List.Count && (persistenceObjectListIndex < 0 || baseRowListIndex < 0)); ++i)
         {
            LinkEntry itemInfo = this.List[i];

            if ((persistenceObjectListIndex < 0) && itemInfo.LinkedObject == persistenceObject)
            {
               persistenceObjectListIndex = i;
            }
            if ((baseRowListIndex < 0) && itemInfo.Row == baseRow)
            {
               baseRowListIndex = i;
            }
         }

         // Equal indices mean either neither is present or one entry already holds both; in either
         // case nothing changes. When only the row is found, its entry takes the object.
         if (persistenceObjectListIndex != baseRowListIndex)
         {
            if (persistenceObjectListIndex >= 0)
            {
               this.List[persistenceObjectListIndex].Row = baseRow;
               if (baseRowListIndex >= 0)
               {
                  this.List.RemoveAt(baseRowListIndex);
               }
            }
            else if (baseRowListIndex >= 0)
            {
               this.List[baseRowListIndex].LinkedObject = persistenceObject;
            }
         }
      }
      #endregion

      #region FindLinkByObject
      /// <summary>
      /// Returns the first entry whose object matches, or null when there is none or the argument
      /// is null.
      /// </summary>
      public LinkEntry FindLinkByObject(BasePersistableObject persistenceObject)
      {
         if(persistenceObject == null)
         {
            return null;
         }

         for(int i = 0; i < this.List.Count; ++i)
         {
            if(this.List[i].LinkedObject == persistenceObject)
            {
               return this.List[i];
            }
         }

         return null;
      }
      #endregion
      #region FindLinkByRow
      /// <summary>
      /// Returns the first entry whose row matches, or null when there is none or the argument is
      /// null.
      /// </summary>
      public LinkEntry FindLinkByRow(StorageRow baseRow)
      {
         if(baseRow == null)
         {
            return null;
         }

         for(int i = 0; i < this.List.Count; ++i)
         {
            if(this.List[i].Row == baseRow)
            {
               return this.List[i];
            }
         }

         return null;
      }
      #endregion

      #region BeginSuspend, EndSuspend
      public void BeginSuspend()
      {
         suspendCount++;
      }

      /// <summary>
      /// Returns true when the counter is at zero afterwards, including when it was already zero
      /// before the call, so callers can tell the outermost suspension has ended.
      /// </summary>
      public bool EndSuspend()
      {
         if (suspendCount > 0)
         {
            suspendCount--;
         }

         return suspendCount == 0;
      }
      #endregion

      #region IsSuspended
      public bool IsSuspended
      {
         get
         {
            return suspendCount > 0;
         }
      }
      #endregion
      #region Clear2
      public void Clear2()
      {
         this.List.Clear();
      }
      #endregion

      #region Count
      public int Count
      {
         get
         {
            return this.List.Count;
         }
      }
      #endregion

      #region GetLink
      /// <summary>
      /// Index range is not checked here; an out-of-range index throws from the list indexer.
      /// </summary>
      public LinkEntry GetLink(int index)
      {
         return this.List[index];
      }
      #endregion

      #region RemoveLink
      /// <summary>
      /// Returns false when the entry is not in the registry.
      /// </summary>
      public bool RemoveLink(LinkEntry itemInfo)
      {
         return this.List.Remove(itemInfo);
      }
      #endregion 

      #region State
      public LinkState State
      {
         get
         {
            return this.state;
         }
      }

      /// <summary>
      /// Empties the list and sets the state to Reset in one call; Clear2 empties the list without
      /// touching the state.
      /// </summary>
      public void ClearAndReset()
      {
         this.List.Clear();
         this.state = LinkState.Reset;
      }

      public void MarkPending()
      {
         this.state = LinkState.Pending;
      }

      public void MarkIdle()
      {
         this.state = LinkState.Idle;
      }
      #endregion
      #endregion
      #region helper class
      /// <summary>
      /// One link record. Its State is independent of the registry's state and is never set by
      /// LinkRegistry.
      /// </summary>
      public class LinkEntry
      {
         #region fields
         private BasePersistableObject persistentObject;
         private LinkRegistry.LinkKind actType;

         private StorageRow dataRow;

         private LinkRegistry.LinkState state;

         private bool shouldDetectIndex;

         #endregion
         #region properties

         public LinkRegistry.LinkKind Kind
         {
            get { return this.actType; }
            set { this.actType = value;  }
         }

         public BasePersistableObject LinkedObject
         {
            get { return this.persistentObject; }
            set { this.persistentObject = value;}
         }

         public StorageRow Row
         {
            get { return this.dataRow; }
            set { this.dataRow = value; }
         }

         public LinkRegistry.LinkState State
         {
            get { return this.state; }
            set { this.state = value; }
         }
         #endregion

         #region IsFlagged
         /// <summary>
         /// Stores false for entries from AddRowLink and true for those from AddObjectLink.
         /// </summary>
         public bool IsFlagged
         {
            get
            {
               return this.shouldDetectIndex;
            }
            set
            {
               this.shouldDetectIndex = value;
            }
         }
         #endregion
      }
      #endregion

      #region List
      private List<LinkEntry> List
      {
            get { return this.list; }
      } 
      #endregion
   }
}

/*
 * Holds the ordered predecessor links of one task and keeps each link's back-reference to that
 * task current. Inserting, replacing, removing and clearing items set or clear the owner on the
 * affected links, then raise a single "Predecessors" change on the owner. XML writing emits a
 * wrapper element only when the list has items. Reading builds a fresh list and swaps it in only
 * if its contents differ, and reports whether it did.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Xml;

    [ListBindable(false)]
    public class PredecessorCollection : Collection<Predecessor>
    {
        /// <summary>
        /// Fixed at construction and handed to every link added to this collection.
        /// </summary>
        private Task ownerTask;

        internal PredecessorCollection(Task ownerTask)
        {
            this.ownerTask = ownerTask;
        }

        internal void WriteXml(XmlWriter writer, string elementName)
        {
            // An empty collection writes nothing at all, not even an empty wrapper element.
            if (this.Count > 0)
            {
                writer.WriteStartElement(elementName);

                foreach (Predecessor p in this.Items)
                {
                    p.WriteXml(writer, "predecessor");
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Only child elements named "predecessor" are read; other nodes are skipped.
        /// </summary>
        internal bool ReadXml(XmlNode node)
        {
            List<Predecessor> predecessors = new List<Predecessor>();
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.NodeType == XmlNodeType.Element && n.Name == "predecessor")
                {
                    Predecessor p = new Predecessor();
                    p.ReadXml(n);
                    predecessors.Add(p);
                }
            }


            // The lists count as changed when their counts differ or when some current item has no
            // Equals match in the read list; a change in order alone does not count.
            bool changed = this.Count != predecessors.Count;
            if (!changed)
            {
                foreach (Predecessor p in this)
                {
                    if (!predecessors.Contains(p))
                    {
                        changed = true;
                        break;
                    }
                }
            }

            if (changed)
            {
                // Clear raises one notification and each Add raises another, so replacing the list
                // with n links raises n + 1 notifications.
                this.Clear();
                foreach (Predecessor p in predecessors)
                {
                    this.Add(p);
                }
            }

            return changed;
        }

        /// <summary>
        /// Matches through the PredecessorTaskID property, so a linked task's live ID is used;
        /// returns the first match, or null.
        /// </summary>
        public Predecessor Search(int predecessorTaskID)
        {
            IList<Predecessor> predecessors = this.Items;
            for (int i = 0; i < predecessors.Count; i++)
            {
                if (predecessors[i].PredecessorTaskID == predecessorTaskID)
                    return predecessors[i];
            }

            return null;
        }

        /// <summary>
        /// Uses the same matching as Search and returns -1 when nothing matches.
        /// </summary>
        public int IndexOf(int predecessorTaskID)
        {
            IList<Predecessor> predecessors = this.Items;
            for (int i = 0; i < predecessors.Count; i++)
            {
                if (predecessors[i].PredecessorTaskID == predecessorTaskID)
                    return i;
            }

            return -1;
        }

        protected override void InsertItem(int index, Predecessor newItem)
        {
            // The owner is set before the base insert, so the link is already owned when the
            // notification fires.
            newItem.SetOwnerTask(this.ownerTask);
            base.InsertItem(index, newItem);
            this.NotifyChanged();
        }

        protected override void SetItem(int index, Predecessor newItem)
        {
            Predecessor oldItem = this.Items[index];
            // Assigning the same instance back is a no-op and raises no notification.
            if (oldItem != newItem)
            {
                newItem.SetOwnerTask(this.ownerTask);
                base.SetItem(index, newItem);
                // The replaced link is released only after the new one is stored, so it stops
                // notifying the owner.
                oldItem.SetOwnerTask(null);
                this.NotifyChanged();
            }
        }

        protected override void RemoveItem(int index)
        {
            Predecessor oldItem = this.Items[index];
            base.RemoveItem(index);
            oldItem.SetOwnerTask(null);
            this.NotifyChanged();
        }

        protected override void ClearItems()
        {
            // A copy is taken first because the base clear empties Items, and the old links would
            // otherwise be unreachable for release.
            Predecessor[] oldItems = (Predecessor[])Array.CreateInstance(typeof(Predecessor), this.Count);
            this.Items.CopyTo(oldItems, 0);
            base.ClearItems();
            for (int i = 0; i < oldItems.Length; i++)
            {
                oldItems[i].SetOwnerTask(null);
            }
            // One notification covers the whole clear, however many items were removed.
            this.NotifyChanged();
        }

        internal void NotifyChanged()
        {
            // This uses the owner passed to the constructor with no null check, unlike
            // Predecessor.NotifyChanged.
            this.ownerTask.OnPropertyChanged("Predecessors");
        }
    }
}

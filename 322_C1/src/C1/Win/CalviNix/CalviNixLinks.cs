/*
 * Keeps an ordered list of CalviNixLink objects for one bar and refreshes that bar after each
 * change. Adding goes through CheckCircularReferences, which takes the link away from any list
 * that owned it. Removing goes through UpdateLinkUnsafe, which releases the link and resets its
 * layout. UpdateBar then marks every link as unmeasured and refreshes the bar, unless a
 * BeginUpdate/EndUpdate pair is still open. For merging, SaveOriginalLinks takes a snapshot and
 * RegisterMergeSource records sources by window handle. ReapplyMerges merges those sources in, and
 * RestoreOriginalLinks puts the snapshot back. Three comparers at the end order links by Percent,
 * Index and SortOrder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using C1.Win.CalviNix.Localization;
using System.Diagnostics.CodeAnalysis;
using C1.Win.CalviNix.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Holds a list of <see cref="T:C1.Win.CalviNix.CalviNixLink"/> objects.
    /// </summary>
    [Editor(typeof(CalviNixLinksEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ListBindable(false)]
    public class CalviNixLinks : ArrayList
    {
        private IBarInternal _bar;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; UpdateBar does nothing unless this is zero.
        /// </summary>
        internal int _suspended;
        /// <summary>
        /// Registered merge sources, keyed by the value GetHandle returns for each source, so two
        /// sources with the same handle (including 0) count as one.
        /// </summary>
        private Hashtable _mergedHandles;
        /// <summary>
        /// True while the contents are a merge result; it stops SaveOriginalLinks from overwriting
        /// the pre-merge snapshot.
        /// </summary>
        private bool _merged;
        private ArrayList _originalLinks;
        /// <summary>
        /// Used only by SortIfNeeded.
        /// </summary>
        private IComparer _comparer = new SortOrderComparer();

        internal CalviNixLinks(IBarInternal bar)
        {
            _bar = bar;
        }

        ///<exclude/>
        internal IBarInternal Bar
        {
            get { return _bar; }
        }

        private CalviNixLink GetCommandLink(object o)
        {
            CalviNixLink link = o as CalviNixLink;
            // A null argument also fails this test, so null is rejected with the same exception.
            if (!(o is CalviNixLink))
                throw new CalviNixException(Strings.OnlyLinksInLinks);
            return link;
        }

        /// <summary>
        /// Copies the collection into an array first; the foreach cast throws InvalidCastException
        /// if an element is not a link. Ownership is only claimed afterwards, because claiming
        /// ownership can remove a link from a list.
        /// </summary>
        private CalviNixLink[] GetCommandLinks(ICollection c)
        {
            CalviNixLink[] links = new CalviNixLink[c.Count];
            int i = 0;

            foreach (CalviNixLink link in c)
            {
                links[i++] = link;
            }

            // circular references check
            foreach (CalviNixLink link in links)
            {
                CheckCircularReferences(link);
            }

            return links;
        }

        /// <summary>
        /// Moves the link from any list that currently owns it into this one, so a link belongs to
        /// at most one CalviNixLinks at a time.
        /// </summary>
        CalviNixLink CheckCircularReferences(object o)
        {
            CalviNixLink link = GetCommandLink(o);
            CalviNixLinks links = link.ParentLinks;
            // If the link is already in this list, Remove takes it out of its old position here,
            // so re-adding a link moves it rather than duplicating it.
            if (links != null)
                links.Remove(link);
            link.ParentLinks = this;
            return link;
        }

        /// <summary>
        /// Releases a link that is leaving this list. It marks the link unmeasured, empties its
        /// bounds and nested-control position, and calls DetachNestedControl. ParentLinks is
        /// cleared only if this list still owns the link, so a link already moved elsewhere keeps
        /// its new owner.
        /// </summary>
        void UpdateLinkUnsafe(CalviNixLink link)
        {
            link.IsMeasured = false;
            if (link.ParentLinks != null)
                if (link.ParentLinks == this)
                    link.ParentLinks = null;
            link.SetBounds(Rectangle.Empty);
            link.PositionNestedControl(Rectangle.Empty);
            link.DetachNestedControl(true);
        }

        private void UpdateBar()
        {
            // Skipped while updates are suspended; the outermost EndUpdate calls it again. Marking
            // all links unmeasured makes AnyUnused true until the bar measures them again.
            if (_bar != null && _suspended == 0)
            {
                SetAllUsed(false);
                _bar.Refresh();
            }
        }

        /// <summary>
        /// Removes all links from the collection.
        /// </summary>
        public override void Clear()
        {
            // The BeginUpdate/EndUpdate pair gives a single refresh at the end. Links are not
            // passed through UpdateLinkUnsafe here; only their owner is cleared.
            BeginUpdate();
            _bar.ClearExtension();
            _bar.VisibleLinks.Clear();
            for (int i = 0; i < Count; i++)
            {
                this[i].ParentLinks = null;
                // Only links cloned for a merge lose their command. When such a clone is a menu
                // whose first child is also a merge clone, that submenu is cleared too, which
                // recurses through nested merged menus.
                if (this[i].IsClonedForMerge)
                {
                    #region custom menu removal
                    if (this[i].Command is CalviNixMenu)
                    {
                        CalviNixLinks links = ((CalviNixMenu)this[i].Command).CommandLinks;
                        if (links.Count > 0 && links[0].IsClonedForMerge)
                        {
                            links.Clear();
                        }
                    }
                    #endregion
                    this[i].Command = null;
                }
            }
            base.Clear();
            EndUpdate();
        }

        /// <summary>
        /// Removes all links from the collection without owned command disposing.
        /// </summary>
        public void ClearAll()
        {
            BeginUpdate();
            _bar.ClearExtension();
            _bar.VisibleLinks.Clear();
            // Unlike Clear, every link loses its command here, whether it is a merge clone or not.
            for (int i = 0; i < Count; i++)
            {
                this[i].ParentLinks = null;
                this[i].Command = null;
            }
            base.Clear();
            EndUpdate();
        }

        /// <exclude/>
        public override int Add(object o)
        {
            CalviNixLink link = CheckCircularReferences(o);
            int ret = base.Add(link);
            UpdateBar();
            return ret;
        }

        /// <exclude/>
        public override void AddRange(ICollection c)
        {
            CalviNixLink[] links = GetCommandLinks(c);
            base.AddRange(links);
            UpdateBar();
        }

        /// <exclude/>
        public void AddRange(CalviNixLink[] links)
        {
            CalviNixLink[] newlinks = GetCommandLinks(links);
            base.AddRange(newlinks);
            UpdateBar();
        }

        /// <exclude/>
        public override void Insert(int index, object o)
        {
            CalviNixLink link = CheckCircularReferences(o);
            base.Insert(index, link);
            UpdateBar();
        }

        /// <exclude/>
        public override void InsertRange(int index, ICollection c)
        {
            CalviNixLink[] links = GetCommandLinks(c);
            base.InsertRange(index, links);
            UpdateBar();
        }

        /// <exclude/>
        public override void SetRange(int index, ICollection c)
        {
            CalviNixLink[] links = GetCommandLinks(c);

            // Positions that already exist are overwritten, and the old link is released first.
            // Positions past the end are appended. Example: with Count 3, index 2 and three links,
            // slot 2 is replaced and two links are appended.
            for (int i = 0; i < links.Length; i++)
            {
                if (index < Count)
                {
                    UpdateLinkUnsafe(this[index]);
                    this[index] = links[i]; // event calls within
                }
                else
                {
                    Add(links[i]);
                }
                index++;
            }
            UpdateBar();
        }

        /// <exclude/>
        public override void Remove(object o)
        {
            RemoveAt(IndexOf(o));
        }

        /// <exclude/>
        public override void RemoveAt(int index)
        {
            // Out-of-range indexes are ignored. Because Remove passes IndexOf, removing a link
            // that is not in the list is a no-op.
            if (index < 0 || index >= Count)
                return;

            CalviNixLink link = this[index];
            UpdateLinkUnsafe(link);
            base.RemoveAt(index);
            UpdateBar();
        }

        /// <exclude/>
        public override void RemoveRange(int index, int count)
        {
            BeginUpdate();
            // Each link is released before the base removal, and the whole range is refreshed once
            // by EndUpdate.
            for (int i = index; i < index + count; i++)
            {
                CalviNixLink link = this[i];
                UpdateLinkUnsafe(link);
            }
            base.RemoveRange(index, count);
            EndUpdate();
        }

        /// <exclude/>
        public void MoveTo(CalviNixLink cl, int newindex)
        {
            int idx = IndexOf(cl);
            // -1 means the last position.
            if (newindex == -1)
                newindex = Count - 1;

            if (idx == -1 || newindex < 0 || newindex >= Count)
                throw new ArgumentOutOfRangeException();

            if (idx == newindex)
                return;

            BeginUpdate();
            // Moves by adjacent swaps, so the links in between shift by one. Example: moving from
            // 1 to 3 swaps (1,2) and then (2,3).
            if (newindex > idx)
            {
                for (int i = idx; i < newindex; i++)
                    Reverse(i, 2);
            }
            else
            {
                for (int i = idx - 1; i >= newindex; i--)
                    Reverse(i, 2);
            }
            EndUpdate();
        }

        /// <exclude/>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void BeforeTo(CalviNixLink cl, int newindex)
        {
            // Here newindex is the slot to insert before, counted with the link still in place.
            // Moving forward therefore lands one earlier: a link at 1 placed before 4 goes to 3.
            if (this.IndexOf(cl) < newindex)
                newindex--;
            MoveTo(cl, newindex);
        }

        /// <summary>
        /// Gets or sets the link at the specified position.
        /// </summary>
        /// <param name="idx">The zero-based index of the link to get or set.</param>
        public new CalviNixLink this[int idx]
        {
            get { return base[idx] as CalviNixLink; }
            set
            {
                // The link that was at idx is not released here; SetRange releases it with
                // UpdateLinkUnsafe before assigning.
                CheckCircularReferences(value);
                base[idx] = value;
                UpdateBar();
            }
        }

        /// <summary>
        /// Suppreses command bar redraw operations.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest, and each one must be matched by EndUpdate; otherwise _suspended stays
            // above zero and the bar never refreshes.
            _suspended++;
            if (_bar.Control != null)
                _bar.Control.SuspendLayout();
        }

        /// <summary>
        /// Resumes command bar redraw operations.
        /// </summary>
        public void EndUpdate()
        {
            _suspended--;
            if (_bar.Control != null)
                _bar.Control.ResumeLayout();
            if (_suspended == 0)
                UpdateBar();
        }

        internal void SortIfNeeded()
        {
            bool need = false;
            for (int i = 0; i < Count; i++)
            {
                // Sorting happens only if at least one link has a positive SortOrder; after
                // sorting, the bar add-in is told to lay out again.
                need = this[i].SortOrder > 0;
                if (need)
                    break;
            }
            if (need)
            {
                Sort(_comparer);
                _bar.BarAddIn.OnLayout();
            }
        }

        internal void SetAllUsed(bool b)
        {
            for (int i = 0; i < Count; i++)
                this[i].IsMeasured = b;
        }

        internal bool AnyUnused()
        {
            foreach (CalviNixLink link in this)
            {
                if (!link.IsMeasured)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Resets internal statistic from MRU, LRU and Most Used lists.
        /// </summary>
        public void ResetLinksUsage()
        {
            for (int i = 0; i < Count; i++)
                this[i].ResetCounters();
            UpdateBar();
        }

        /// <summary>
        /// Maps each link's sort key linearly onto 0..100 across the range of keys in the list,
        /// truncating. Example: keys 10, 30, 20 and 15 give 0, 100, 50 and 25. If all keys are
        /// equal, or a link is AlwaysRecent, the link gets 100. The second argument is the link's
        /// position.
        /// </summary>
        internal void UpdateRecency()
        {
            if (Count == 0)
                return;

            int min = this[0].GetSortKey();
            int max = min;
            for (int i = 1; i < Count; i++)
            {
                CalviNixLink link = this[i];
                if (min > link.GetSortKey())
                    min = link.GetSortKey();
                if (max < link.GetSortKey())
                    max = link.GetSortKey();
            }

            int delta = max - min;

            for (int i = 0; i < Count; i++)
            {
                CalviNixLink link = this[i];

                if (link.AlwaysRecent || delta == 0)
                {
                    link.SetPlacement(100, i);
                    continue;
                }

                int t = link.GetSortKey() - min;
                link.SetPlacement(t * 100 / delta, i);
            }
        }

        internal void RestoreCommands()
        {
            for (int i = 0; i < Count; i++)
            {
                CalviNixLink link = this[i];
                // A link goes back to its FallbackCommand only when one is set and differs from
                // the current command; submenus are handled recursively afterwards.
                if (link.Command != link.FallbackCommand && link.FallbackCommand != null)
                    link.Command = link.FallbackCommand;
                if (link.Command is CalviNixMenu)
                    ((CalviNixMenu)link.Command).CommandLinks.RestoreCommands();
            }
        }

        internal int GetHandle()
        {
            if (_bar == null)
                return 0;

            // Uses the bar control's handle, or else the menu form's handle. It returns 0 when
            // there is no bar, when neither window exists, or when reading the handle throws.
            int handle = 0;
            try
            {
                if (_bar.Control != null)
                    handle = _bar.Control.Handle.ToInt32();
                else if (_bar.MenuForm != null)
                    handle = _bar.MenuForm.Handle.ToInt32();
            }
            catch
            {
            }

            return handle;
        }

        internal void SaveOriginalLinks()
        {
            // Only the first call of a merge cycle takes the snapshot, so it always holds the
            // pre-merge contents.
            if (_merged) return;

            _merged = true;

            if (_originalLinks == null)
                _originalLinks = new ArrayList();
            else
                _originalLinks.Clear();

            _originalLinks.AddRange(this);
        }

        internal void RestoreOriginalLinks(bool forced)
        {
            // A forced restore also forgets every registered merge source, so a later
            // ReapplyMerges merges nothing.
            if (forced && _mergedHandles != null)
            {
                _mergedHandles.Clear();
            }

            if (!_merged || _originalLinks == null)
                return;

            // Clear drops the merge-clone commands. AddRange then re-adds the snapshot, claims
            // ownership again and refreshes the bar.
            Clear();
            _bar.VisibleLinks.ClearBase();

            AddRange(_originalLinks);

            _merged = false;
        }

        internal bool RegisterMergeSource(CalviNixLinks links)
        {
            if (_mergedHandles == null)
            {
                _mergedHandles = new Hashtable();
            }

            if (links != this)
            {
                int handle = links.GetHandle();

                if (!_mergedHandles.ContainsKey(handle))
                {
                    _mergedHandles.Add(handle, links);
                    return true;
                }
            }

            // Returns true when a new source was added. Otherwise it returns true if sources exist
            // but are not currently merged, which means the merge still has to be applied.
            // Registering this list itself adds nothing.
            return (!_merged && _mergedHandles.Count > 0);
        }

        internal void UnregisterMergeSource(CalviNixLinks links)
        {
            if ((links != this) && (_mergedHandles != null))
            {
                int handle = links.GetHandle();

                if (_mergedHandles.ContainsKey(handle))
                {
                    _mergedHandles.Remove(handle);
                }
            }
        }

        internal void ReapplyMerges()
        {
            // _mergedHandles must already exist, which means RegisterMergeSource has been called
            // at least once. All sources are merged inside one update, and _merged records whether
            // any source existed.
            if (_mergedHandles.Count > 0)
            {
                BeginUpdate();

                foreach (DictionaryEntry entry in _mergedHandles)
                {
                    CalviNixHolder.MergeCommandLinks(this, this, (CalviNixLinks)entry.Value, false);
                }

                EndUpdate();

                _merged = true;
            }
            else
            {
                _merged = false;
            }
        }
    } // class CalviNixLinks
} // namespace C1.Win.CalviNix

/// <summary>
/// Orders links by ascending Percent, then Index, then SortOrder.
/// </summary>
internal class PriorityIndexComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        C1.Win.CalviNix.CalviNixLink l1 = (C1.Win.CalviNix.CalviNixLink)x;
        C1.Win.CalviNix.CalviNixLink l2 = (C1.Win.CalviNix.CalviNixLink)y;

        if (l1.Percent == l2.Percent)
        {
            if (l1.Index == l2.Index)
                return l1.SortOrder - l2.SortOrder;

            return l1.Index - l2.Index;
        }

        return l1.Percent - l2.Percent;
    }
}

/// <summary>
/// Orders links by Index, then SortOrder.
/// </summary>
internal class IndexSortOrderComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        C1.Win.CalviNix.CalviNixLink l1 = (C1.Win.CalviNix.CalviNixLink)x;
        C1.Win.CalviNix.CalviNixLink l2 = (C1.Win.CalviNix.CalviNixLink)y;

        if (l1.Index == l2.Index)
            return l1.SortOrder - l2.SortOrder;

        return l1.Index - l2.Index;
    }
}

/// <summary>
/// Orders links by SortOrder alone; this is the comparer SortIfNeeded uses.
/// </summary>
internal class SortOrderComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        C1.Win.CalviNix.CalviNixLink l1 = (C1.Win.CalviNix.CalviNixLink)x;
        C1.Win.CalviNix.CalviNixLink l2 = (C1.Win.CalviNix.CalviNixLink)y;

        return l1.SortOrder - l2.SortOrder;
    }
}

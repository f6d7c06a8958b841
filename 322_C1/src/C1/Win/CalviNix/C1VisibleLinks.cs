using System;
using System.Collections;
using C1.Win.CalviNix.Localization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Holds a collection of visible <see cref="T:C1.Win.CalviNix.CalviNixLink"/> objects.
    /// This class is a subset of <see cref="T:C1.Win.CalviNix.CalviNixLinks"/> collection which contains
    /// visible <see cref="T:C1.Win.CalviNix.CalviNixLink"/> of the <see cref="T:C1.Win.CalviNix.CalviNixBar"/> or
    /// <see cref="T:C1.Win.CalviNix.CalviNixMenu"/>.
    /// </summary>
    [ListBindable(false)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class C1VisibleLinks : ArrayList
    {
        private IBarInternal _bar;

        internal C1VisibleLinks(IBarInternal bar)
        {
            _bar = bar;
        }

        /// <exclude/>
        internal IBarInternal Bar
        {
            get { return _bar; }
        }

        private CalviNixLink GetCommandLink(object o)
        {
            CalviNixLink link = o as CalviNixLink;
            if (!(o is CalviNixLink))
                throw new CalviNixException(Strings.OnlyLinksInLinks);
            return link;
        }

        private CalviNixLink[] GetCommandLinks(ICollection c)
        {
            CalviNixLink[] links = new CalviNixLink[c.Count];
            int i = 0;
            foreach (CalviNixLink link in c)
            {
                links[i++] = link;
            }
            return links;
        }

        /// <summary>
        /// See <see cref="M:System.Collections.ArrayList.Clear"/>.
        /// </summary>
        public override void Clear()
        {
            // Each link's Bar is cleared before the list empties, so no removed link still points
            // at this bar; ClearBase skips this step.
            for (int i = 0; i < Count; i++)
                this[i].Bar = null;
            base.Clear();
        }

        /// <exclude/>
        public void ClearBase()
        {
            // Drops the entries without touching each link's Bar, for callers that rebuild the
            // list and reassign ownership themselves.
            base.Clear();
        }

        /// <exclude/>
        public override int Add(object o)
        {
            CalviNixLink link = GetCommandLink(o);
            // The link is stored first and only then bound to this bar; a non-link throws in
            // GetCommandLink before anything is added.
            int ret = base.Add(link);
            link.Bar = _bar;
            return ret;
        }

        /// <exclude/>
        public override void AddRange(ICollection c)
        {
            // Enumerating as CalviNixLink throws InvalidCastException on the first element of
            // another type, before the base list is changed.
            CalviNixLink[] links = GetCommandLinks(c);
            base.AddRange(links);
            for (int i = 0; i < links.Length; i++)
                links[i].Bar = _bar;

        }

        /// <exclude/>
        public override void Insert(int index, object o)
        {
            CalviNixLink link = GetCommandLink(o);
            base.Insert(index, link);
            link.Bar = _bar;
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
                // A null value throws here, before the slot is replaced.
                value.Bar = _bar;
                base[idx] = value;
            }
        }

        /// <summary>
        /// Wraps around: past the last link it returns the first, and a link not in the list maps
        /// to the first; null only when the list is empty.
        /// </summary>
        private CalviNixLink GetNext(CalviNixLink cl)
        {
            int i = IndexOf(cl);
            if (i < 0)
            {
                if (this.Count > 0)
                    return this[0];
                else
                    return null;
            }

            if (i + 1 < this.Count)
                return this[i + 1];

            return this[0];
        }

        /// <summary>
        /// Returns the next visible command link in the collection.
        /// </summary>
        /// <param name="cl"></param>
        /// <returns>Next visible command link.</returns>
        public CalviNixLink Next(CalviNixLink cl)
        {
            CalviNixLink link = cl;
            int i = IndexOf(cl);
            int idx;

            // When cl is not in the list the start index is treated as the last slot, so a
            // disabled first link still ends the search instead of being skipped.
            if (i > -1)
                idx = i;
            else
                idx = this.Count - 1;

            // The loop stops only when it reaches a non-separator, returns to cl, or finds the
            // start index again. A list that holds only separators other than cl never meets these
            // conditions.
            do
            {
                link = GetNext(link);
                int c = IndexOf(link);

                // Separators are skipped unless the walk has come back to cl itself, which is what
                // ends a full lap.
                if (link != null && link != cl && link.IsSeparator) // skip separators
                    continue;

                // The disabled check also runs when link is null, which happens only for an empty
                // list.
                if (_bar.CommandHolder != null &&
                    _bar.CommandHolder.SkipDisabledMenuItems && 
                    !link.Enabled && c != idx) // skip disabled links
                    continue;

                break;
            } while (true);

            // After a full lap with no enabled link, null tells the caller that nothing can be
            // focused.
            if (!link.Enabled &&
                _bar.CommandHolder != null &&
                _bar.CommandHolder.SkipDisabledMenuItems)
                return null;

            return link;
        }

        private CalviNixLink DesignGetNext(CalviNixLink cl)
        {
            int i = IndexOf(cl);
            if (i < 0)
            {
                if (this.Count > 0)
                    return this[0];
                else
                    return null;
            }

            if (i + 1 < this.Count)
                return this[i + 1];

            // At the end of the list in design mode, the designer helper is asked to append a new
            // link, and the last entry of the full CommandLinks list is returned as the next
            // target.
            CalviNixLink link = null;
            if (CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.CreateCommandLink(_bar,
                    link, true, null, null, null, DesignStrings.DsgnVerbAppend, null);
            return Bar.CommandLinks[Bar.CommandLinks.Count - 1];
        }

        /// <exclude/>
        public CalviNixLink DesignNext(CalviNixLink cl)
        {
            CalviNixLink link = cl;
            do
            {
                link = DesignGetNext(link);
            } while (link != null && link != cl && link.IsServiceLink);

            return link;
        }

        /// <summary>
        /// Mirror of GetNext: it wraps from the first link to the last, and a link not in the list
        /// maps to the last.
        /// </summary>
        private CalviNixLink GetPrev(CalviNixLink cl)
        {
            int i = IndexOf(cl);
            if (i < 0)
            {
                if (this.Count > 0)
                    return this[Count - 1];
                else
                    return null;
            }

            if (i > 0)
                return this[i - 1];

            return this[Count - 1];
        }

        /// <summary>
        /// Returns the previous visible command link in the collection.
        /// </summary>
        /// <param name="cl"></param>
        /// <returns>Previous visible command link.</returns>
        public CalviNixLink Prev(CalviNixLink cl)
        {
            CalviNixLink link = cl;
            int i = IndexOf(cl);
            int idx;

            // When cl is not in the list, the start is treated as slot 0, matching the backward
            // walk from the last link.
            if (i > -1)
                idx = i;
            else
                idx = 0;

            do
            {
                link = GetPrev(link);
                int c = IndexOf(link);

                if (link != null && link != cl && link.IsSeparator) // skip separators
                    continue;

                if (_bar.CommandHolder != null &&
                    _bar.CommandHolder.SkipDisabledMenuItems && 
                    !link.Enabled && c != idx) // skip disabled links
                    continue;

                break;
            } while (true);

            if (!link.Enabled &&
                _bar.CommandHolder != null &&
                _bar.CommandHolder.SkipDisabledMenuItems)
                return null;

            return link;
        }

        /// <exclude/>
        public CalviNixLink DesignPrev(CalviNixLink cl)
        {
            CalviNixLink link = cl;
            do
            {
                link = GetPrev(link);
            } while (link != null && link != cl && link.IsServiceLink);

            return link;
        }

        /// <summary>
        /// Returns first visible command link in the collection.
        /// </summary>
        /// <returns>First visible command link.</returns>
        public CalviNixLink First()
        {
            foreach (CalviNixLink link in this)
            {
                if (_bar.CommandHolder != null)
                {
                    // With SkipDisabledMenuItems set, disabled links are passed over as well as
                    // separators; without a holder, only separators are.
                    if (_bar.CommandHolder.SkipDisabledMenuItems &&
                        !link.IsSeparator && link.Enabled)
                        return link;
                    else if (!_bar.CommandHolder.SkipDisabledMenuItems &&
                        !link.IsSeparator)
                        return link;

                }
                else if (!link.IsSeparator)
                    return link;
            }
            return null;
        }

        /// <summary>
        /// Returns last visible command link in the collection.
        /// </summary>
        /// <returns>Last visible command link.</returns>
        public CalviNixLink Last()
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (_bar.CommandHolder != null)
                {
                    if (_bar.CommandHolder.SkipDisabledMenuItems &&
                        !this[i].IsSeparator &&
                        this[i].Enabled)
                        return this[i];
                    else if (!_bar.CommandHolder.SkipDisabledMenuItems &&
                        !this[i].IsSeparator)
                        return this[i];
                }
                else if (!this[i].IsSeparator)
                    return this[i];
            }
            return null;
        }

        internal bool MatchesLinks(ArrayList list)
        {
            // Compares identity at each position, so the same links in a different order do not
            // match.
            if (this.Count != list.Count)
                return false;

            for (int i = 0; i < list.Count; i++)
                if (list[i] != this[i])
                    return false;

            return true;
        }

        internal void ClearLinkState()
        {
            // Despite its name, this method reattaches the nested control of every visible link.
            for (int i = 0; i < Count; i++)
                this[i].AttachNestedControl();
        }

        internal void MergeLinks()
        {
            for (int i = 0; i < Count; i++)
                this[i].ResetSettingParent();
        }

        internal void UnmergeLinks(bool detach = true)
        {
            for (int i = 0; i < Count; i++)
                this[i].DetachNestedControl(detach);
        }
    } // class C1VisibleLinks
} // namespace C1.Win.CalviNix

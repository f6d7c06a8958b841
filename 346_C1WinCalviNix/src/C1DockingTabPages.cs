/*
 * Holds the tab pages of a C1DockingTab and accepts only C1DockingTabPage items. Removing or
 * clearing pages first closes the owner's slide, and each removal raises PageRemoved with the page
 * and its former index. Update batching is passed on to the owner. Helper methods push pin,
 * caption and button settings onto every page, and pages can be looked up by name without regard
 * to case.
 */
namespace C1.Win.CalviNix
{
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="CI_C1DockingTabPages"]/*' />
    [ListBindable(false)]
    [Editor("C1.Win.CalviNix.Design.C1DockingTabPagesCollectionEditor, C1.Win.CalviNix.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public class C1DockingTabPages : PagedControlsCollectionBase
    {
        internal C1DockingTabPages(C1DockingTab owner)
            : base(owner)
        {
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="NUMVIS"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VisibleCount
        {
            // Computed on each read by scanning every page, so it always reflects current
            // TabVisible flags; with three pages and one hidden it returns 2.
            get
            {
                int vc = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].TabVisible)
                    {
                        vc++;
                    }
                }
                return vc;
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="REMVOE"]/*' />
        public override void RemoveAt(int index)
        {
            // The page is fetched before removal because afterwards this index would refer to the
            // next page, or to none at all.
            Control c = get_page(index);
            // The owner's slide is closed before the page list changes.
            if ((Owner != null) && (Owner.Slide != null))
            {
                Owner.Slide.SlideClose(false);
            }

            base.RemoveAt(index);

            // The removed page and its old index are passed to the PageRemoved subscribers.
            OnPageRemoved2(c, index);
        }
        
        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="CLEARIT"]/*' />
        public override void Clear()
        {
            if ((Owner != null) && (Owner.Slide != null))
            {
                Owner.Slide.SlideClose(false);
            }
            base.Clear();
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="CHECK"]/*' />
        protected internal override Control check_page(object o)
        {
            C1DockingTabPage p = o as C1DockingTabPage;
            // A null argument also fails this test, so null items are rejected with the same
            // exception as wrong types.
            if (!(o is C1DockingTabPage))
            {
                throw new CalviNixException(CommandStrings.Strings.DockingTabInvalidTabPageType);
            }
            return p;
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="PAGEADD"]/*' />
        protected internal override void OnPageAdded(Control apage)
        {
            if (PageAdded != null)
            {
                // Subscribers are only notified when at least one handler is attached.
                PageAdded(this, new TabPageEventArgs(apage as C1DockingTabPage));
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="PAGEREMOVED"]/*' />
        protected internal override void OnPageRemoved(Control apage, int pageIdx)
        {
            if (PageRemoved != null)
            {
                PageRemoved(this, new TabPageRemovedEventArgs(apage as C1DockingTabPage, pageIdx));
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="PAGEREMOVED2"]/*' />
        protected internal virtual void OnPageRemoved2(Control apage, int pageIdx)
        {
            if (PageRemoved != null)
            {
                PageRemoved(this, new TabPageRemovedEventArgs(apage as C1DockingTabPage, pageIdx));
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="BEGIN"]/*' />
        protected internal override void BeginUpdate()
        {
            // Update batching is forwarded to the owning C1DockingTab.
            Owner.BeginUpdate();
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="END"]/*' />
        protected internal override void EndUpdate()
        {
            Owner.EndUpdate();
        }

        internal event TabPageEventHandler PageAdded;
        internal event TabPageRemovedEventHandler PageRemoved;

        /// <summary>
        /// Yields null when the base owner is not a C1DockingTab.
        /// </summary>
        internal C1DockingTab Owner
        {
            get
            {
                return base.Owner as C1DockingTab;
            }
        }

        /// <summary>
        /// Changes the page's child index in the owner's Controls collection; a null page is
        /// ignored.
        /// </summary>
        internal void MoveTo(C1DockingTabPage page, int newindex)
        {
            if (page == null)
                return;
            Owner.Controls.SetChildIndex(page, newindex);
        }

        /// <summary>
        /// Applies the pin setting to every page present now; pages added later keep their own
        /// value.
        /// </summary>
        internal void Pin(C1DockingTabPage.PinEnum pin)
        {
            for (int i = 0; i < Count; i++)
                this[i].PinButton = pin;
        }
        /// <summary>
        /// Sets caption visibility on each current page.
        /// </summary>
        internal void CaptionVisible(bool vis)
        {
            for (int i = 0; i < Count; i++)
                this[i].CaptionVisible = vis;
        }
        /// <summary>
        /// Sets close button visibility on each current page.
        /// </summary>
        internal void CloseButton(bool vis)
        {
            for (int i = 0; i < Count; i++)
                this[i].CloseButton = vis;
        }
        /// <summary>
        /// Sets list button visibility on each current page.
        /// </summary>
        internal void ListButton(bool vis)
        {
            for (int i = 0; i < Count; i++)
                this[i].ListButton = vis;
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="ITEM"]/*' />
        public C1DockingTabPage this[int index]
        {
            get
            {
                // The index goes straight to get_page, so its range is checked there.
                return get_page(index) as C1DockingTabPage;
            }
            set
            {
                // The value and index are handed to set_page.
                set_page(value, index);
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="KEY"]/*' />
        public C1DockingTabPage this[string key]
        {
            get
            {
                // A null or empty key returns null without searching.
                if (!string.IsNullOrEmpty(key))
                {
                    // The lookup ignores case, so "page1" finds a page named "Page1"; if names
                    // repeat, the first match wins.
                    int index = IndexOfKey(key);
                    if (index >= 0)
                    {
                        return this[index];
                    }
                }
                return null;
            }
        }

        /// <include file='Doc/C1DockingTabPages.xml' path='doc/members/member[@name="INDEXOFKEY"]/*' />
        public int IndexOfKey(string key)
        {
            // A null or empty key returns -1.
            if (!string.IsNullOrEmpty(key))
            {
                for (int i = 0; i < this.Count; i++)
                {
                    // The comparison passes ignoreCase true to string.Compare, which compares by
                    // culture.
                    if (string.Compare(this[i].Name, key, true) == 0)
                    {
                        return i;
                    }
                }
            }
            // -1 means no page name matched.
            return -1;
        }
    }
}

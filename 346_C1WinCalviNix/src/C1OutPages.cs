using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    [ListBindable( false ), Editor("C1.Win.CalviNix.Design.C1OutPagesCollectionEditor, C1.Win.CalviNix.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public class C1OutPages : PagedControlsCollectionBase
    {
        internal C1OutPages(C1OutBar owner)
            : base(owner)
        {
        }

        internal C1OutBar Owner
        {
            get { return base.Owner as C1OutBar; }
        }

        /// <summary>
        /// Rejects anything but a C1OutPage, and creates the page's handle before it enters the
        /// collection.
        /// </summary>
        protected internal override Control check_page(object o)
        {
            C1OutPage page = o as C1OutPage;
            if (!(o is C1OutPage))
                throw new CalviNixException(CommandStrings.Strings.OnlyOutPagesInOutPages);

            page.CreateControl();

            return page;
        }

		/// <summary>
		/// This is called when a page have been added to the collection.
		/// </summary>
		/// <param name="page"></param>
		protected internal override void OnPageAdded(Control page)
		{
			C1OutBar bar = base.Owner as C1OutBar;
			if (bar != null)
			{
				// During initialization selection and repaint are skipped; the first added page
				// becomes selected only if none is.
				if ( !bar.Initializing )
				{
					if (bar.SelectedPage == null)
						bar.SelectedPage = page as C1OutPage;

					bar.Refresh();
				}
			}
		}

		protected internal override void OnPageRemoved(Control page, int pageIdx)
		{
			C1OutBar bar = base.Owner as C1OutBar;

			// Make sure okay to call SelectedIndex to fetch index
			if ( bar != null &&
				bar.IsDisposing == false)
			{
				// Keeps the same page selected when an earlier page is removed, then clamps the
				// index to the new count; an empty collection gives -1.
				if (bar.SelectedIndex > pageIdx)
					bar.SelectedIndex--;
				if (bar.SelectedIndex >= Count)
					bar.SelectedIndex = Count - 1;

				bar.Refresh();
			}
		}

        /// <summary>
        /// Update batching is forwarded to the owner only outside initialization.
        /// </summary>
        protected internal override void BeginUpdate()
        {
            if (!Owner.Initializing)
                Owner.BeginUpdate();
        }

        protected internal override void EndUpdate()
        {
            if (!Owner.Initializing)
                Owner.EndUpdate();
        }

        public C1OutPage this[int index]
        {
            get { return get_page(index) as C1OutPage; }
            set { set_page(value, index); }
        }

        /// <summary>
        /// Retrieves the page with the specified key.
        /// </summary>
        /// <param name="key">The name of the page to retrieve.</param>
        /// <returns>A <see cref="C1OutPage"/> that represents the first page in the collection with the specified key, if one is found.
        /// If a page is not found, the value is null.</returns>
        /// <remarks>The collection of <see cref="C1OutPage"/> objects in the control can contain one or more elements with the same key.
        /// The collection can contain elements of derived types.
        /// Passing the key to this method will return the first element in the collection that has the specified
        /// type and key.
        /// <para>If <paramref name="key"/> is null or empty string, the method will return null.</para>
        /// </remarks>

        public C1OutPage this[ string key ]
        {
            get
            {
                // Null or empty keys never match and give null.
                if ( !string.IsNullOrEmpty( key ) )
                {
                    int idx = IndexOfKey( key );
                    if ( idx >= 0 )
                        return this[idx];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the index of the first page with the specified key.
        /// </summary>
        public int IndexOfKey( string key )
        {
            if ( !string.IsNullOrEmpty(key) )
            {
                for ( int i = 0; i < Count; i++ )
                {
                    // Names are compared ordinal, ignoring case; the first match wins when names
                    // repeat.
                    if ( string.Compare( this[i].Name, key, StringComparison.OrdinalIgnoreCase ) == 0 )
                        return i;
                }
            }
            return -1;
        }
    }
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;

namespace C1.Win.SuperTooltip
{
	/// <summary>
	/// Stores collection of images for using in the tooltip.
	/// </summary>
	[Editor("C1.Win.C1SuperTooltip.Design.ImageCollectionEditor, C1.Win.4.Design", typeof(UITypeEditor))]
	public class ImageCollection : System.Collections.CollectionBase
	{
        /// <summary>
        /// Gets image filter supporting by .net framework 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string IMAGE_FILTER =
            "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf" +
            "|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib" +
            "|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur" +
            "|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png" +
            "|Metafiles (*.wmf;*.emf)|*.wmf;*.emf" +
            "|All Files (*.*)|*.*";

		private Component _owner;
		
        /// <summary>
        /// Occurs when list items are added, removed, or changed.
        /// </summary>
        [C1.Util.Localization.C1Description("Occurs when list items are added, removed, or changed.")]
        public event ListChangedEventHandler ListChanged;

		/// <summary>Initializes a new instance of the collection.</summary>
		/// <param name="owner"></param>
		public ImageCollection( Component owner )
		{
			_owner = owner;
		}

		/// <summary>Add image to the collection</summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public int Add( ImageEntry entry )
		{
			// Keys are not checked for uniqueness, so several entries may share a key; key lookups
			// then see only the first one.
			return List.Add( entry );
		}

		/// <summary>Add image to the collection</summary>
		/// <param name="key"></param>
		/// <param name="image"></param>
		/// <returns></returns>
		public int Add( string key, System.Drawing.Image image )
		{
			return Add( new ImageEntry( key, image ) );
		}

		/// <summary>Add images in imagelist to the collection</summary>
		/// <param name="list"></param>
		public void Add( System.Windows.Forms.ImageList list )
		{
			for( int i=0; i<list.Images.Count; i++ )
				Add( list.Images.Keys[ i ], list.Images[ i ] );
		}

		/// <summary>Insert image in the collection</summary>
		/// <param name="index"></param>
		/// <param name="entry"></param>
		public void Insert( int index, ImageEntry entry )
		{
			List.Insert( index, entry );
		}

		/// <summary>Remove image in the collection</summary>
		/// <param name="entry"></param>
		public void Remove( ImageEntry entry )
		{
			List.Remove( entry );
		}

		/// <summary>Get/set image entry at index position in the collection</summary>
		public ImageEntry this[int index]
		{
			get{ return (ImageEntry)List[ index ]; }
			set{ List[ index ] = value; }
		}

		/// <summary>Get index of image entry</summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public int IndexOf( ImageEntry entry )
		{
			return List.IndexOf( entry );
		}

		/// <summary>Is image entry exists in the collection?</summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public bool Contains( ImageEntry entry )
		{
			return List.Contains( entry );
		}

		/// <summary>Get image entry uses key</summary>
		public ImageEntry this[string key]
		{
			get
			{
				// A key with no match yields null rather than throwing.
				int index = IndexOf( key );
				if( index >= 0 )
					return (ImageEntry)List[ index ];
				else
					return null;
			}
		}

		/// <summary>Is image entry exists in the collection?</summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool Contains( string key )
		{
			return IndexOf( key ) > -1;
		}

		/// <summary>Get index of image entry</summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int IndexOf( string key )
		{
			// Keys compare case-insensitively with the current culture; the scan is linear and
			// stops at the first match, so -1 means no entry has this key.
			for( int i=0; i<this.List.Count; i++ )
				if( string.Compare(this[i].Key, key, true)==0 ) 
					return i;
			return -1;
		}

		internal IDictionary GetImageByKeysHastTable()
		{
			// This table uses invariant-culture case-insensitive keys, and a later entry with a
			// duplicate key overwrites an earlier one. Its result can therefore differ from
			// this[key], which returns the first match.
			Hashtable table = new Hashtable( StringComparer.InvariantCultureIgnoreCase );
			foreach( ImageEntry entry in this )
			{
                // Entries without an image are left out, so looking up their key in the table
                // misses as if the key were absent.
                if (entry.Image != null)
                {
                    table[entry.Key] = entry.Image;
                }
			}
			return table;
		}

		#region " Event handling"

		/// <summary>Process event when Change the image collection.</summary>
		/// <param name="e"></param>
		protected virtual void OnListChanged( ListChangedEventArgs e )
		{
			// With no subscribers the event field is null, so raising it unguarded would throw.
			if( ListChanged != null )
				ListChanged( this, e );
		}

		/// <summary>Event raised when Clearing the collection is complete.</summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clear reports a single Reset with index -1 instead of one ItemDeleted per removed
			// entry.
			this.OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, -1 ) );
		}

		/// <summary>Event raised when Inserting an element into the collection is complete.</summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// Each notification is raised after the base hook, so handlers already see the list in
			// its changed state.
			this.OnListChanged( new ListChangedEventArgs( ListChangedType.ItemAdded, index ) );
		}

		/// <summary>Event raised when Removing an element from the collection is complete.</summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnListChanged( new ListChangedEventArgs( ListChangedType.ItemDeleted, index ) );
		}

		/// <summary>Event raised when Setting an element in the collection is complete.</summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			this.OnListChanged( new ListChangedEventArgs( ListChangedType.ItemChanged, index ) );
		}
		#endregion
	}

}

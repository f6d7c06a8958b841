using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents a collection of <see cref="DocumentObject"/> objects.
	/// </summary>
    /// <typeparam name="TItem">Specifies a type of objects contained in the collection.</typeparam>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DocumentObjectCollection<TItem> : NamedCollection<TItem>, IDocumentObjectOwner where TItem : DocumentObject
	{
        #region** object model

        /// <summary>
		/// Gets object that holds this collection.
		/// </summary>
		public IDocumentObjectOwner Owner
		{
			get { return (IDocumentObjectOwner)base.Owner; }
			internal set { base.Owner = value; }
		}

		#endregion // object model

		#region IDocumentObjectOwner Members

        /// <summary>
		/// Implements <see cref="IDocumentObjectOwner.Document"/> property
		/// </summary>
		BeldaTor IDocumentObjectOwner.Document
		{
			get
			{
				if (Owner != null)
				{
					return Owner.Document;
				}
				return null;
			}
		}
        #endregion
	}
}

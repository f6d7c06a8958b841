using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The <see cref="StyleCollection"/>contains <see cref="Style"/> objects belonging to some <see cref="Style"/> object.
    /// </summary>
    public class StyleCollection : OwnedCollection<Style>, IStyleOwner
    {
        /// <summary>
        /// The <see cref="Style"/> object that owns this collecton.
        /// </summary>
        public new Style Owner
        {
            // Casts the stored owner to Style. Through this setter only a Style can be stored, so
            // the cast matches what this property writes.
            get { return (Style)base.Owner; }
            internal set { base.Owner = value; }
        }

        /// <summary>
        /// Styles held in this collection use the owning style as their ambient parent.
        /// </summary>
        Style IStyleOwner.GetAmbientParentStyle()
        {
            return Owner;
        }

        Style IStyleOwner.Style
        {
            get { return Owner; }
        }

        Dictionary IStyleOwner.Dictionary
        {
            // Null when the collection has no owner. Otherwise the owner's dictionary is used.
            get { return Owner != null ? ((IStyleOwner)Owner).Dictionary : null; }
        }
    }
}

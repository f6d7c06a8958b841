using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents a collection of <see cref="Action"/> objects.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Actions : OwnedCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Actions"/> class.
        /// </summary>
        public Actions(ICollectionOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Tells the base collection which item type it holds.
        /// </summary>
        protected internal override System.Type GetItemType()
        {
            return typeof(Action);
        }

        /// <summary>
        /// Gets or sets the <see cref="Action"/> at the specified index.
        /// </summary>
        public Action this[int index]
        {
            get { return (Action)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
}

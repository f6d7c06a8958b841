/*
 * A named collection whose items are Parameter objects. GetItemType tells the base collection
 * which item type it holds, and the indexer casts base lookups to Parameter.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class Parameters : NamedCollection
    {
        public Parameters(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override System.Type GetItemType()
        {
            return typeof (Parameter);
        }

        public Parameter this[int index]
        {
            // Throws InvalidCastException if the slot holds an item of another type.
            get { return (Parameter)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
}

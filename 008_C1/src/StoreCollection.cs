/// <summary>
/// A row collection that adds an owner field, which its own constructors leave unassigned.
/// </summary>
internal class StoreCollection : RowCollectionBase
{
    internal OwnerContext owner;
    public StoreCollection(OwnerContext owner) : base(owner) {}
    public StoreCollection(OwnerContext owner, int capacity) : base(owner, capacity) {}
}

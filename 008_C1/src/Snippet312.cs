/// <summary>
/// Two row collections tied to an OwnerContext. KeyedRowCollection keys each DataRecord by the
/// array its j() call returns and compares keys with ComparisonInfo. OwnedRowCollection rejects a
/// null owner and keeps it in the inherited owner field.
/// </summary>
internal class KeyedRowCollection : RowCollectionBase
{
    public KeyedRowCollection(OwnerContext owner) : base(owner) {}
    public KeyedRowCollection(OwnerContext owner, int capacity) : base(owner, capacity) {}
    protected override C1.C1DataExtender.KeyedObjectCollection<DataRecord>.KeyComparer CreateKeyComparer(int keyIndex) { return new C1.C1DataExtender.KeyedObjectCollection<DataRecord>.KeyComparerPKCore(keyIndex, ComparisonInfo); }
    protected override object[] GetKey(DataRecord record) { return record.j(); }
    public override int FindIndex(DataRecord record, out int index) { throw new System.NotSupportedException(); }
}
internal class OwnedRowCollection : StoreCollection
{
    internal OwnedRowCollection(OwnerContext owner) : base(owner)
    {
        // The base constructor has already received owner before this check runs.
        if (owner == null)
        {
            throw new System.ArgumentNullException();
        }
        // StoreCollection's constructors never set this field, so the owner is stored here.
        this.owner = owner;
    }
}

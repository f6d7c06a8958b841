// Written from the callers (443's C1Page, PageObject, Parameter, Layout; 078's DocumentObject, DictionaryItem, the
// owned objects and collections in OwnedObjects.cs): the document library's interfaces of owned, named and cloneable
// objects, members as their callers use them.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    /// <summary>An object that can make an empty instance of its own type and copy another into itself.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICloneableObject
    {
        object CreateSame();
        void AssignFrom(object source);
    }

    public interface IC1KeyedItem<TKey>
    {
        TKey GetKey();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPageObject : ICloneableObject
    {
        IPageObject Parent { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IOwnedObject
    {
        object Owner { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObject
    {
        string Name { get; set; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface INamedObjectOwner
    {
        void CheckName(INamedObject obj, string oldName, string newName);
    }
}

/*
 * Abstract collection base whose subclasses supply hooks for starting edits, creating items, and
 * completing edits.
 */
using System.Collections;

namespace C1.Win.CalviNix
{
    public abstract class C1CollectionBase : CollectionBase
    {
        internal abstract void Editing();
        internal abstract object CreateNewInstance();
        internal abstract void EditComplete(object value);
    }
}

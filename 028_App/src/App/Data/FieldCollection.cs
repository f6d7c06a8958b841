/*
 * Holds schema fields in a CollectionBase list; AddField appends each field without checking for
 * duplicates.
 */
using System.Collections;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class FieldCollection : System.Collections.CollectionBase
    {
        internal void AddField(FieldSchema field)
        {
            this.List.Add(field);
        }
    }
}

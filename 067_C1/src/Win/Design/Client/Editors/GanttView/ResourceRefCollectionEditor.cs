/*
 * Collection editor subclass that forwards the collection type to BaseCollectionEditor and
 * supplies its own fixed qualified type-name string as Name.
 */
using System;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class ResourceRefCollectionEditor : BaseCollectionEditor
    {
        public ResourceRefCollectionEditor(Type collectionType) : base(collectionType)
        {
        }
        protected override string Name => "C1.Win.GanttView.Design.ResourceRefCollectionEditor";
    }
}

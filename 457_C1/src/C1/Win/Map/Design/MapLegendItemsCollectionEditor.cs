/*
 * Collection editor for legend items, built on CollectionEditorBase; its Add button creates
 * MapLegendItem instances.
 */
using System;
using System.ComponentModel;

namespace C1.Win.Map.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegendItemsCollectionEditor : CollectionEditorBase
    {
        public MapLegendItemsCollectionEditor(Type type) 
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(MapLegendItem);
        }
    }
}

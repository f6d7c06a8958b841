/*
 * Specializes CollectionEditorBase for map vector items, changing nothing but the fully qualified
 * string from Name.
 */
using System;

namespace C1.Win.Design.Client.Editors.Map
{
    internal class VectorItemsCollectionEditor : CollectionEditorBase
    {
        public VectorItemsCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Map.Design.VectorItemsCollectionEditor";
    }
}

/*
 * Specializes the design-time CollectionEditor for data filters, changing nothing but the fully
 * qualified string returned from Name.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Editors;

namespace C1.Win.Design.Client.Editors.DataFilter
{
    internal class FilterCollectionEditor : CollectionEditor
    {
        public FilterCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.DataFilter.Design.FilterCollectionEditor";
    }
}

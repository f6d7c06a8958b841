/*
 * Specializes the design-time CollectionEditor for navigator items, changing nothing but the fully
 * qualified string it returns from Name.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Editors;

namespace C1.Win.Design.Client.Editors.DbNavigator
{
    internal class NavItemsCollectionEditor : CollectionEditor
    {
        public NavItemsCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Input.DbNavigator.Design.NavItemsCollectionEditor";
    }
}

/*
 * Specializes the design-time CollectionEditor for accordion pages, changing nothing but the fully
 * qualified string it returns from Name.
 */
using System;
using Microsoft.DotNet.DesignTools.Client.Editors;

namespace C1.Win.Design.Client.Editors.Accordion
{
    internal class AccordionPageCollectionEditor : CollectionEditor
    {
        public AccordionPageCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Accordion.Design.AccordionPageCollectionEditor";
    }
}

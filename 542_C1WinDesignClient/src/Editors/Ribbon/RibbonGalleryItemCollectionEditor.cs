/*
 * Applies the shared ribbon collection-editor form behavior unchanged, adding only a fixed name
 * read by the base editor.
 */
using System;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class RibbonGalleryItemCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonGalleryItemCollectionEditor(Type type) : base(type)
        {
        }

        protected override string Name => "RibbonGalleryItemCollectionEditor";
    }
}

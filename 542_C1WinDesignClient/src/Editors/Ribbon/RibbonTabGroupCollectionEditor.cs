/*
 * Inherits the ribbon base collection-editor form customizations unchanged, supplying only a fixed
 * name for the base editor.
 */
using System;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class RibbonTabGroupCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonTabGroupCollectionEditor(Type type) : base(type)
        {
        }

        protected override string Name => "RibbonTabGroupCollectionEditor";
    }
}

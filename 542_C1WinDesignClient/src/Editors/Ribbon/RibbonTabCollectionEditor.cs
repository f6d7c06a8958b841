/*
 * Keeps all ribbon base collection-editor customizations, supplying only the fixed name the base
 * editor reads.
 */
using System;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class RibbonTabCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonTabCollectionEditor(Type type) : base(type)
        {
        }

        protected override string Name => "RibbonTabCollectionEditor";
    }
}

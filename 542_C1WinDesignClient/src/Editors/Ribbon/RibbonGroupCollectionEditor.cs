/*
 * Uses the ribbon base collection editor as is, supplying only the fixed name the base editor
 * reads.
 */
using System;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class RibbonGroupCollectionEditor : RibbonBaseCollectionEditor
    {
        public RibbonGroupCollectionEditor(Type type) : base(type)
        {
        }

        protected override string Name => "RibbonGroupCollectionEditor";
    }
}

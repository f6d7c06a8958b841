/*
 * Collection editor for a multi-column combo's display columns; it adds nothing to the base
 * CollectionEditor beyond the Name string it reports.
 */
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.MultiColumnCombo
{
    internal class DisplayColumnCollectionEdtor : CollectionEditor
    {
        public DisplayColumnCollectionEdtor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Input.MultiColumnCombo.Design.DisplayColumnCollectionEdtor";
    }
}

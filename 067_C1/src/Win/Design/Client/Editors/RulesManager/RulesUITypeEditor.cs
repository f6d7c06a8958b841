/*
 * Two collection editors for a rules manager, one for rules and one for selection ranges; each
 * passes the collection type to the base CollectionEditor and overrides Name with its own
 * identifier string.
 */
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.RulesManager
{
    internal class RulesUITypeEditor : CollectionEditor
    {
        public RulesUITypeEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.RulesManager.Design.RulesUITypeEditor";
    }

    internal class SelectionRangeUITypeEditor : CollectionEditor
    {
        public SelectionRangeUITypeEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.RulesManager.Design.SelectionRangeUITypeEditor";
    }
}

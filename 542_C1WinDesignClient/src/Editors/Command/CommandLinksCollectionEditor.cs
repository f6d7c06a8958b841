/*
 * Reuses the client-side collection editor unchanged for its collection type, supplying only the
 * fixed name the base editor reads.
 */
using System;

namespace C1.Win.Design.Client.Editors.Command
{
    internal class CommandLinksCollectionEditor : Microsoft.DotNet.DesignTools.Client.Editors.CollectionEditor
    {
        public CommandLinksCollectionEditor(Type type) : base(type)
        {
        }

        protected override string Name => "CommandLinksCollectionEditor";
    }
}

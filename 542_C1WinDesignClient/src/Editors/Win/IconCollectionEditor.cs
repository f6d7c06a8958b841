/*
 * Supplies the registered name of the icon collection editor to the generic client collection
 * editor; everything else comes from the base class.
 */
using System;
using System.Drawing.Design;
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client.Editors;

namespace C1.Win.Design.Client.Editors.Win
{
    internal class IconCollectionEditor : CollectionEditor
    {
        public IconCollectionEditor(Type type) : base(type)
        { }

        protected override string Name
        {
            // The base class uses this name to pick out the matching editor on the server.
            get { return "IconCollectionEditor"; }
        }
    }
}

/*
 * Edits GanttView field style collections with the shared base editor, keeping its Duplicate
 * button and grid context menu. It overrides neither uniqueness method, so the base empty defaults
 * apply to the duplicate check.
 */
using System;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal class FieldStyleCollectionEditor : BaseCollectionEditor
    {
        #region Constructors

        public FieldStyleCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fixed editor name string handed to the base CollectionEditor.
        /// </summary>
        protected override string Name
        {
            get
            {
                return "C1.Win.GanttView.Design.FieldStyleCollectionEditor";
            }
        }

        #endregion

	}
}

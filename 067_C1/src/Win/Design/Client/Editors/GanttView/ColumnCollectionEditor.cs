/*
 * Edits GanttView column collections with the shared base editor, which warns when two columns
 * share the same Caption.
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
    internal class ColumnCollectionEditor : BaseCollectionEditor
    {
        #region Constructors

        public ColumnCollectionEditor(Type collectionType) : base(collectionType)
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
                return "C1.Win.GanttView.Design.ColumnCollectionEditor";
            }
        }

        #endregion

        #region Methods

        protected override string GetUniquePropertyName()
        {
            return "Caption";
        }

		/// <summary>
		/// Reads the item's Caption through its object proxy data; yields null when the proxy has
		/// no Caption data.
		/// </summary>
		protected override string GetUniquePropertyValue(object item)
		{
            var proxy = item.ToProxy();
            return proxy.GetData("Caption")?.ToString();
		}

		#endregion

	}
}

/*
 * Edits GanttView calendar exception collections with the shared base editor, which warns when two
 * items share the same Name.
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
    internal class CalendarExceptionCollectionEditor : BaseCollectionEditor
    {
        #region Constructors

        public CalendarExceptionCollectionEditor(Type collectionType) : base(collectionType)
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
                return "C1.Win.GanttView.Design.CalendarExceptionCollectionEditor";
            }
        }

        #endregion

        #region Methods

        protected override string GetUniquePropertyName()
        {
            return "Name";
        }

		/// <summary>
		/// Reads the item's Name through its object proxy data; yields null when the proxy has no
		/// Name data.
		/// </summary>
		protected override string GetUniquePropertyValue(object item)
		{
            var proxy = item.ToProxy();
            return proxy.GetData("Name")?.ToString();
		}

		#endregion

	}
}

/*
 * Gives the C1SSRSDocumentSource component a smart-tag panel built from two lists: one that binds
 * viewers in the same container to this source, and one that opens its about box.
 */
using System.ComponentModel.Design;

namespace C1.Win.BeldaTor.Design
{
    /// <summary>
    /// Provides design-time support for the <see cref="C1SSRSDocumentSource"/> component.
    /// </summary>
    public class C1SSRSDocumentSourceDesigner : ComponentDesigner
	{
        private DesignerActionListCollection _actionLists = null;

        #region Actions

        /// <summary>
        /// Gets DesignerAction collection for the control.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The lists are created on first access and cached; the viewer list still rescans
                // the container every time its items are requested.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new DocumentViewersActionList(Component as C1SSRSDocumentSource));
                    // The component serves as both owner and product, with a localized "About"
                    // caption and an empty description.
                    _actionLists.Add(new C1.Util.Design.C1AboutActionList(Component, Component, string.Format(DesignStrings.AboutFmt, Component.GetType().Name), ""));
                }
                return _actionLists;
            }
        }

        #endregion
    }
}

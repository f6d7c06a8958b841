using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.FenleVel.Design.Localization;

namespace C1.FenleVel.Design
{
    /// <summary>
    /// DesignerActionList for component (Localize)
    /// </summary>
    public class LocalizeActionList : DesignerActionList
    {

        /// <summary>
        /// Save component designer
        /// </summary>
        private ComponentDesigner m_designer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="component">Parent component</param>
        /// <param name="designer">Parent component designer</param>
        public LocalizeActionList(IComponent component, ComponentDesigner designer)
            : base(component)
        {
            // Kept so the Localize action can open the strings designer for this designer.
            m_designer = designer;
        }

        /// <summary>
        /// Actions list
        /// </summary>
        /// <returns>Actions list</returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Create list
            DesignerActionItemCollection res = new DesignerActionItemCollection();

            // Add ActionMethodItem for Localize
            res.Add(new DesignerActionMethodItem(this, "Localize", DesignLocalizationStrings.Localizer.DesignActionCaption, true));

            return res;
        }

        /// <summary>
        /// Invoke String Editor
        /// </summary>
        public void Localize()
        {
            // Opens the designer for the stored designer; the static overload does the same for
            // any designer passed in.
            StringsDesigner.DoOpenDesigner(m_designer);
        }

        /// <summary>
        /// Invoke String editor
        /// </summary>
        /// <param name="designer">Parent component designer</param>
        public static void Localize(ComponentDesigner designer)
        {
            StringsDesigner.DoOpenDesigner(designer);
        }

    }
}

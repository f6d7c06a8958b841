/*
 * Holds the localizable design-time strings and the designer for TorveRexDocumentSource, whose
 * smart-tag panel has only the about list. Each DesignStrings property calls
 * StringsManager.GetString with its own getter method and an English text. The about captions and
 * the viewer list's note and header come from these properties.
 */
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.BeldaTor.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal static class DesignStrings
    {
        public static string AboutFmt
        {
            get
            {
                // GetCurrentMethod yields this getter, so each property passes its own method
                // rather than a shared key.
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About {0}");
            }
        }

        public static string MoreViewersExist
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Note: more viewers are available...");
            }
        }

        public static string ViewersForDocumentCaption
        {
            get
            {
                return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Viewers for this document");
            }
        }
    }

    /// <summary>
    /// Provides design-time support for the <see cref="TorveRexDocumentSource"/> component.
    /// </summary>
    public class TorveRexDocumentSourceDesigner : ComponentDesigner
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
                // Created once and cached; unlike the SSRS source designer, it adds no viewer
                // list.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    // With the English text, a TorveRexDocumentSource gets the caption "About
                    // TorveRexDocumentSource".
                    _actionLists.Add(new C1.Util.Design.C1AboutActionList(Component, Component, string.Format(DesignStrings.AboutFmt, Component.GetType().Name), ""));
                }
                return _actionLists;
            }
        }

        #endregion
    }
}

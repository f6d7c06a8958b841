using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using C1.Util.Resources;
using C1.Win.TouchToolKit.Design.Resources;

namespace C1.Win.TouchToolKit.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class GcZoomDesigner: BaseDesigner
    {
        #region Private Fields

        /// <summary>
        /// Built on first read of ActionLists and reused afterwards, so the smart tag panel always
        /// sees the same list instance.
        /// </summary>
        private DesignerActionListCollection _actionLists;

        #endregion

        #region Public Properties

        /// <summary>
        /// A collection of designer actions (smart tags). 
        /// Each <see cref="DesignerActionList"/> represents a group of smart tags. 
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A null check alone guards the lazy build; the designer host is expected to read
                // this property from the UI thread only.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new GcZoomActionList(this));
                }
                return _actionLists;
            }
        }

        #endregion 
        
        #region Implementation

        #region DesignerActionList

        /// <summary>
        /// The description and link to the <see cref="C1Zoom"/> designer
        /// for usage in the VisualStudio smart tag panel.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscateType]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class GcZoomActionList : DesignerActionList
        {
            private GcZoomDesigner _gcZoomDesigner;

            /// <summary>
            /// Initializes a new instance of the GcZoomActionList class.
            /// </summary>
            /// <param name="gcZoomDesigner">The C1Zoom designer instance.</param>
            public GcZoomActionList(GcZoomDesigner gcZoomDesigner)
                : base(gcZoomDesigner.Component)
            {
                // Kept so the action methods can raise change notifications through the designer,
                // which the component alone cannot do.
                _gcZoomDesigner = gcZoomDesigner;
            }

            /// <summary>
            /// Returns the collection of DesignerActionItem objects contained in the list.
            /// </summary>
            /// <returns>A DesignerActionItem array that contains the items in this list.</returns>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                // The method name string must match EditZoomPolicies exactly, because the smart
                // tag panel invokes it by reflection.
                items.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", SR<Resource>.GetString("SmartTag.Edit ZoomPolicies")));
                // The control's runtime type name fills the placeholder, so a derived control
                // shows its own name in the About entry.
                string aboutString = string.Format(SR<Resource>.GetString("ContextMenu.About.C1"), Component.GetType().Name);
                // The final true also lists this item on the designer's context menu, under the
                // "About" category.
                items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutString, "About", true));
                return items;
            }

            /// <summary>
            /// Opens ZoomPolicies collection editor.
            /// </summary>
            public void EditZoomPolicies()
            {
                // Raising ComponentChanging before the editor opens lets the designer record undo
                // state and check out the file.
                _gcZoomDesigner.RaiseComponentChanging(TypeDescriptor.GetProperties(typeof(C1Zoom))["ZoomPolicies"]);
                EditorServiceContext.EditValue(_gcZoomDesigner, _gcZoomDesigner.Component, "ZoomPolicies");
                // Old and new values are passed as null because the editor changes the collection
                // in place; the notice still marks the form as modified.
                _gcZoomDesigner.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(C1Zoom))["ZoomPolicies"], null, null);
            }

            /// <summary>
            /// Shows C1Zoom AboutDialog.
            /// </summary>
            public void ShowAboutBox()
            {
                C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
            }
        }

        #endregion
        #endregion
    }
}

/*
 * Design-time designer for C1ToolBarContainer. Initialize stores a typed reference to the control
 * before the base setup runs. ActionLists returns the inherited action lists followed by one
 * C1ToolBarContainerActionList, whose smart-tag items come only from BaseDesignerActionList.
 */
using System.Collections.Generic;
using System.Web.UI.Design;
using System.ComponentModel;
using C1.Web.UI.Controls.C1ToolBarContainer;
using System.ComponentModel.Design;

namespace C1.Web.UI.Design
{
    [SupportsPreviewControl(true)]
    public class C1ToolBarContainerDesigner : System.Web.UI.Design.ContainerControlDesigner
    {
        private C1ToolBarContainer _control;

        public override void Initialize(IComponent control)
        {
            this._control = ((C1ToolBarContainer)control);
            base.Initialize(control);
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on every read, with the inherited lists placed first
                // and this control's list last.
                DesignerActionListCollection actionLists = new DesignerActionListCollection();

                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new C1ToolBarContainerActionList(this, this.Component));
                return actionLists;
            }
        }

    }

    internal class C1ToolBarContainerActionList : BaseDesignerActionList
    {
        private C1ToolBarContainerDesigner _designer;
        public C1ToolBarContainerActionList(C1ToolBarContainerDesigner designer, IComponent component)
            : base(designer)
        {
            this._designer = designer;
          
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // Only the items supplied by BaseDesignerActionList are added.
            this.AddBaseSortedActionItems(items);
            return items;
        }

    }

}

/*
 * Design-time support for the NormeRel control. It exposes the component as a typed property and
 * adds a smart-tag panel whose items come only from the base action list.
 */
#region UsingDeclarations

using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Web.UI.WebControls;


using System.ComponentModel.Design;
using C1.Web.UI.Controls.NormeRel;

#endregion

namespace C1.Web.UI.Design
{
    #region NormeRelDesigner class

    public class NormeRelDesigner : ControlDesigner
    {
        /// <summary>
        /// Returns null when the designed component is not a NormeRel.
        /// </summary>
        public C1.Web.UI.Controls.NormeRel.NormeRel NormeRel
        {
            get { return Component as C1.Web.UI.Controls.NormeRel.NormeRel; }
        }
     
        
        
        // Colection of Action List
        public override DesignerActionListCollection ActionLists
        {
                // A new collection is built on every read, with the base lists first and then this
                // control's panel.
                get
                {
                    DesignerActionListCollection actionLists = new DesignerActionListCollection();
                    actionLists.AddRange(base.ActionLists);
                    actionLists.Add(new NormeRelDesignerActionList(this));
                    return actionLists;
                }
        }

        #region Inner Classes

        // Smart Tag panel class
        class NormeRelDesignerActionList : BaseDesignerActionList
        {
            NormeRelDesigner _parent;
            DesignerActionItemCollection items;

            /// <summary>
            /// The parent designer is passed to the base action list and also kept in _parent.
            /// </summary>
            public NormeRelDesignerActionList(NormeRelDesigner parent) : base (parent)
            {
                _parent = parent;
            }
            /// <summary>
            /// Built on the first call with only the base items, then cached.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                if (items == null)
                {
                    items = new DesignerActionItemCollection();
                    AddBaseSortedActionItems(items);
                }
                return items;
            }
        }
        #endregion
    }

    #endregion
}

/*
 * Supplies the design-time smart-tag panel and verb list for a context menu component. The
 * designer builds its action lists and verbs on first request and caches them in fields. The
 * action list exposes a VisualStyle property and an EditMenu method that the smart tag binds to by
 * name. Property reads and writes go through TypeDescriptor rather than touching the component
 * directly, so the designer's change notifications fire.
 */
using System.ComponentModel.Design;
using C1.Win.CalviNix.Localization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
    /// <summary>
    /// Keeps the inherited menu designer behavior and adds two action lists plus an about verb.
    /// </summary>
    internal class C1ContextMenuDesigner : CalviNixMenuDesigner
    {
        private DesignerActionListCollection _actionLists;
        private DesignerVerbCollection _verbs;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once and then reused, so every later call returns the same collection
                // instance.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new C1ContextMenuActionList(this));
                    _actionLists.Add(new CommandDesignerActionList(this.Component));
                }

                return _actionLists;
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    _verbs = new DesignerVerbCollection();
                    // The inherited verbs go in first, so the about verb is listed after them.
                    _verbs.AddRange(base.Verbs);
                    _verbs.Add(new CommandAboutVerb(this.Component));
                }

                return _verbs;
            }
        }
    }

    internal class C1ContextMenuActionList : DesignerActionList
    {
        private C1ContextMenu _menu;
        private C1ContextMenuDesigner _designer;

        public C1ContextMenuActionList(C1ContextMenuDesigner designer)
            : base(designer.Component)
        {
            // The cast requires the designer's component to be a C1ContextMenu; any other type
            // throws here.
            _menu = (C1ContextMenu)designer.Component;
            _designer = designer;
        }

        /// <summary>
        /// The member names "VisualStyle" and "EditMenu" must match this class's property and
        /// method, because the action service looks them up by name.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return new DesignerActionItemCollection()
            {
                new DesignerActionPropertyItem("VisualStyle", DesignStrings.DsgnHolderVisualStyleName, "Appearance", DesignStrings.DsgnHolderVisualStyleDesc),
                new DesignerActionMethodItem(this, "EditMenu", DesignStrings.DsgnVerbEditMenu, "Verbs", DesignStrings.DsgnVerbEditMenu, false)
            };
        }

        private object GetProperty(string propertyName)
        {
            // Returns null when the menu exposes no property with that name.
            PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_menu)[propertyName];
            if (propDesc != null)
            {
                return propDesc.GetValue(_menu);
            }
            else
            {
                return null;
            }
        }

        private void SetProperty(string propertyName, object value)
        {
            // An unknown property name is ignored and nothing is written.
            PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_menu)[propertyName];
            if (propDesc != null)
            {
                propDesc.SetValue(_menu, value);
            }
        }

        public void EditMenu()
        {
            DesignHelper.ShowContextMenuDesign(_menu);
        }

        public VisualStyle VisualStyle
        {
            get
            {
                return (VisualStyle)GetProperty("VisualStyle");
            }
            set
            {
                // Writes only on a real change, so choosing the current style again raises no
                // change notification.
                if (value != this.VisualStyle)
                {
                    SetProperty("VisualStyle", value);
                }
            }
        }

    }
}

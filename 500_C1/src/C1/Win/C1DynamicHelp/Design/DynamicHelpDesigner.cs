/*
 * Design-time support for the C1DynamicHelp component. The designer exposes one smart-tag action
 * list, created on first request and reused, that edits HelpSource and DefaultTrigger and opens
 * the about box. Property changes go through the component's PropertyDescriptor rather than direct
 * assignment, so the design host is notified of them, and the smart-tag panel is refreshed after
 * each change. HelpSource is edited with a file-name picker whose dialog filter comes from
 * UiStrings.HelpFileFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using SmartAssembly.Attributes;
using System.Security.Permissions;
using C1.Win.C1DynamicHelp.Const;

namespace C1.Win.C1DynamicHelp.Design
{
    [DoNotObfuscateType]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class DynamicHelpDesigner : ControlDesigner
    {
        DesignerActionListCollection _actionLists;

        /// <summary>
        /// Gets the action lists.
        /// </summary>
        /// <returns>The <see cref="T:System.ComponentModel.Design.DesignerActionListCollection"></see> associated with this <see cref="T:System.Windows.Forms.Design.ControlDesigner"></see>.</returns>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The action list is created lazily once and the same collection is returned
                // afterwards.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new DynamicHelpDesignerActionList(this.Component));
                }
                return _actionLists;
            }
        }
    }

    //------------------------------
    // Designer Action List
    [DoNotObfuscateType]
    internal class DynamicHelpDesignerActionList : DesignerActionList
    {
        private C1DynamicHelp _dynamicHelp;
        private DesignerActionUIService designerActionUISvc;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DynamicHelpDesignerActionList(IComponent component)
            : base(component)
        {
            // The cast throws if the component is not a C1DynamicHelp; the UI service is looked up
            // once here and reused by both property setters.
            try
            {
                //Cast the component to its type.
                this._dynamicHelp = (C1DynamicHelp)component;

                // Caching designerActionUISvce for future use
                designerActionUISvc =
                 this.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #region Clinet
        /// <summary>
        /// Throws ArgumentException, naming the property, when the component has no property with
        /// that name.
        /// </summary>
        private PropertyDescriptor GetPropertyByName(String propName)
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(_dynamicHelp)[propName];
            if (null == prop)
                throw new ArgumentException(UiStrings.MatchingPropertyNotFoundMessage, propName);
            return prop;
        }
        #endregion

        #region Smart Tag Actions
        [Editor(typeof(HelpFileNameEditor), typeof(UITypeEditor))]
        public string HelpSource
        {
            // Reads go straight to the component; only writes pass through the descriptor.
            get { return _dynamicHelp.HelpSource; }
            set
            {
                // Setting through the PropertyDescriptor raises the designer's change
                // notifications, which a direct assignment to _dynamicHelp would bypass.
                GetPropertyByName("HelpSource").SetValue(_dynamicHelp, value);

                //Refreshes the Smart Tag.
                designerActionUISvc.Refresh(this.Component);
            }
        }

        public HelpTopicTrigger DefaultTrigger
        {
            get { return _dynamicHelp.DefaultTrigger; }
            set
            {
                GetPropertyByName("DefaultTrigger").SetValue(_dynamicHelp, value);

                //Refreshes the Smart Tag.
                designerActionUISvc.Refresh(this.Component);
            }
        }

        /// <summary>
        /// Returns collection of DesignerActionItem objects contained in the list.
        /// </summary>
        /// <returns>A <see cref="about:blank">System.ComponentModel.Design.DesignerActionItemCollection</see> with the items contained in this list.</returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The member names given to the items must match the properties and method of this
            // class, because the panel binds them by name; the final true also offers the about
            // box as a designer verb.
            return new DesignerActionItemCollection()
            {
                new DesignerActionPropertyItem("HelpSource", "HelpSource", "", UiStrings.HelpSourceDescription),
                new DesignerActionPropertyItem("DefaultTrigger", "DefaultTrigger", "", UiStrings.HelpTopicTriggerDescription),
                new DesignerActionMethodItem(this, "ShowAboutBox", UiStrings.AboutTitle, "Information", true)
            };
        }

        private void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this._dynamicHelp);
        }

        #endregion
    }

    // HelpFileNameEditor
    [DoNotObfuscateType]
    internal class HelpFileNameEditor : System.Windows.Forms.Design.FileNameEditor
    {
        /// <summary>
        /// The base class sets up the dialog first, and its filter is then replaced with the
        /// help-file filter.
        /// </summary>
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = UiStrings.HelpFileFilter;
        }
    }

}

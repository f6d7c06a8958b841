/*
 * Supplies design-time behaviour for the C1FlexViewerPane control. Initialize caches the pane and,
 * when the host, designer action UI and selection services all resolve, subscribes to selection
 * changes so the pane's smart-tag panel is hidden as the selection moves. Dispose detaches that
 * handler. The smart-tag panel offers a single About command, routed from the nested action list
 * back through the designer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexViewer.Design
{
    public class FlexViewerPaneDesigner : ControlDesigner
    {
        private C1FlexViewerPane _fvp;
        private ISelectionService _ss;
        private DesignerActionUIService _actionUIService;
        private IDesignerHost _dh;

        public override void Initialize(IComponent component)
        {
            _fvp = (C1FlexViewerPane)component;
            base.Initialize(component);
            ISite site = ((Component)_fvp).Site;
            if (site != null)
            {
                // The handler is attached only at the end of the chain, once all three services
                // are found, so it can call _actionUIService without a null check.
                _dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
                if(_dh != null)
                {
                    _actionUIService = (DesignerActionUIService)_dh.GetService(typeof(DesignerActionUIService));
                    if (_actionUIService != null)
                    {
                        _ss = (ISelectionService)_dh.GetService(typeof(ISelectionService));
                        if (_ss != null)
                        {
                            _ss.SelectionChanged += new EventHandler(this.SelectionService_SelectionChanged);
                        }
                    }
                }
            }
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {

            base.InitializeNewComponent(defaultValues);
            ISupportInitialize s = _fvp;
            if (s != null)
            {
                // Nothing is set between the calls, so a new pane only goes through its own
                // begin/end initialization once; unlike the viewer designer, no docking is
                // applied.
                s.BeginInit();
                s.EndInit();
            }
        }
        private void SelectionService_SelectionChanged(object sender, EventArgs e) 
        {
            this._actionUIService.HideUI((IComponent)this._fvp);
        }
        protected override void Dispose(bool disposing)
        {
            // _ss is non-null exactly when the handler was attached in Initialize, so this removes
            // only a subscription that exists.
            if (disposing && _ss != null)
            {
                _ss.SelectionChanged -= new EventHandler(this.SelectionService_SelectionChanged);
            }

            base.Dispose(disposing);
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The pane's list comes first, ahead of any lists from the base designer.
                DesignerActionListCollection dalc = new DesignerActionListCollection();
                dalc.Add(new FlexViewerPaneActionList(this));
                dalc.AddRange(base.ActionLists);
                return dalc;
            }
        }

        [ Obfuscation(Exclude=true, ApplyToMembers=true),
            DoNotObfuscateType
        ]
        internal class FlexViewerPaneActionList : DesignerActionList
        {
            private FlexViewerPaneDesigner _designer;
            private C1FlexViewerPane _fvp;
            internal FlexViewerPaneActionList(FlexViewerPaneDesigner designer)
                : base(designer._fvp)
            {
                _designer = designer;
                _fvp = designer._fvp;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection daic = new DesignerActionItemCollection();

                // The item runs the public ShowAboutBox method of this list by name and is also
                // offered as a designer verb.
                daic.Add(new DesignerActionMethodItem(
                    this, "ShowAboutBox", C1.Win.FlexViewer.Localization.Strings.DesignTime.AboutC1FlexViewer,
                    "Design", true));

                return daic;
            }
            public void ShowAboutBox()
            {
                _designer.ShowAboutBox();
            }
        }
        private void ShowAboutBox()
        {
            // The panel is hidden before the About box opens; the service may be null if the site
            // did not provide it.
            if (this._actionUIService != null)
            {
                this._actionUIService.HideUI((IComponent)this._fvp);
            }
            this._fvp.ShowAboutBox();
        }
	}
}

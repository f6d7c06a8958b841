/*
 * Supplies design-time behaviour for the C1FlexViewer control. When a new instance is dropped, it
 * is docked to fill its container, and its smart-tag panel offers Localize and About commands.
 * Initialize caches the viewer and, when the host, designer action UI and selection services all
 * resolve, subscribes to selection changes so the panel is hidden whenever the selection moves.
 * The nested action list keeps a reference back to the designer and routes its commands through
 * it. Dispose removes the selection handler that Initialize added.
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
    public class FlexViewerDesigner : ControlDesigner
    {
        private C1FlexViewer _fv;
        private ISelectionService _ss;
        private DesignerActionUIService _actionUIService;
        private IDesignerHost _dh;

        /// <summary>
        /// The services are looked up in a chain, and the selection handler is attached only when
        /// all three resolve, so the handler can use _actionUIService without a null check.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            _fv = (C1FlexViewer)component;
            base.Initialize(component);
            ISite site = ((Component)_fv).Site;
            if (site != null)
            {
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
            ISupportInitialize s = _fv;
            if (s != null)
            {
                s.BeginInit();
                // Docking is set between BeginInit and EndInit so it falls within the control's
                // own initialization phase. It applies only to newly created components, not to
                // ones loaded from existing designer code.
                _fv.Dock = DockStyle.Fill;
                s.EndInit();
            }
        }
        private void SelectionService_SelectionChanged(object sender, EventArgs e) 
        {
            this._actionUIService.HideUI((IComponent)this._fv);
        }
        protected override void Dispose(bool disposing)
        {
            // _ss is assigned only when the handler was attached, so this check matches the
            // subscription made in Initialize.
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
                // The viewer's own list is added ahead of the base lists, so its items come first
                // in the panel.
                DesignerActionListCollection dalc = new DesignerActionListCollection();
                dalc.Add(new FlexViewerActionList(this));
                dalc.AddRange(base.ActionLists);
                return dalc;
            }
        }

        [ Obfuscation(Exclude=true, ApplyToMembers=true),
            DoNotObfuscateType
        ]
        internal class FlexViewerActionList : DesignerActionList
        {
            private FlexViewerDesigner _designer;
            private C1FlexViewer _fv;
            internal FlexViewerActionList(FlexViewerDesigner designer)
                : base(designer._fv)
            {
                _designer = designer;
                _fv = designer._fv;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection daic = new DesignerActionItemCollection();

                // Each item names a public method of this list, which the designer resolves by
                // name; the final true also offers the command as a designer verb.
                daic.Add(new DesignerActionMethodItem(
                    this, "Localize", C1.Win.FlexViewer.Localization.Strings.DesignTime.Localize,
                    "Design", true));

                daic.Add(new DesignerActionMethodItem(
                    this, "ShowAboutBox", C1.Win.FlexViewer.Localization.Strings.DesignTime.AboutC1FlexViewer,
                    "Design", true));

                return daic;
            }

            public void Localize()
            {
                C1.Win.Localization.Design.LocalizeActionList.Localize(_designer);
            }

            public void ShowAboutBox()
            {
                _designer.ShowAboutBox();
            }
        }
        private void ShowAboutBox()
        {
            // The smart-tag panel is closed before the About box opens; the service is null when
            // the site did not provide it.
            if (this._actionUIService != null)
            {
                this._actionUIService.HideUI((IComponent)this._fv);
            }
            this._fv.ShowAboutBox();
        }
	}
}

/*
 * Supplies design-time behaviour for the C1FlexViewerDialog component. A newly created dialog gets
 * DPI auto-scaling with a 96 by 96 baseline. PreFilterProperties strips many form properties from
 * the designer and replaces AutoScaleDimensions and AutoScaleMode with descriptors backed by
 * private properties of this designer, whose ShouldSerialize methods decide what is written to
 * designer code. The _initializing flag suppresses that serialization while base initialization
 * runs, and the shadow entry for AutoScaleMode records that the mode has been set. As in the other
 * viewer designers, the smart-tag panel offers Localize and About commands and is hidden whenever
 * the selection changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Design;
using System.Drawing;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexViewer.Design
{
    public class FlexViewerDialogDesigner : ComponentDesigner
    {
        private C1FlexViewerDialog _fvd;
        private ISelectionService _ss;
        private DesignerActionUIService _actionUIService;
        private IDesignerHost _dh;
        private bool _initializing;

        public override void Initialize(IComponent component)
        {
            _fvd = (C1FlexViewerDialog)component;
            // While base initialization runs, this flag makes both ShouldSerialize methods return
            // false.
            _initializing = true;
            base.Initialize(component);
            _initializing = false;
            ISite site = ((Component)_fvd).Site;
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
            // AutoScaleMode is written to the shadow store and to the dialog directly rather than
            // through this designer's AutoScaleMode setter. The setter's step that copies the
            // current dimensions into AutoScaleDimensions therefore does not run, and the 96 by 96
            // baseline stays. With the mode set to Dpi and a shadow entry present, both
            // ShouldSerialize methods then return true for a new dialog.
            _fvd.AutoScaleDimensions = new SizeF(96f, 96f);
            this.ShadowProperties["AutoScaleMode"] = AutoScaleMode.Dpi;
            _fvd.AutoScaleMode = AutoScaleMode.Dpi;
        }
        private void SelectionService_SelectionChanged(object sender, EventArgs e) 
        {
            this._actionUIService.HideUI((IComponent)this._fvd);
        }
        protected override void Dispose(bool disposing)
        {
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
                DesignerActionListCollection dalc = new DesignerActionListCollection();
                dalc.Add(new FlexViewerDialogActionList(this));
                dalc.AddRange(base.ActionLists);
                return dalc;
            }
        }

        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);
            // These form properties are removed from the descriptor set, so the designer does not
            // offer them for the dialog component.
            props.Remove("AcceptButton");
            props.Remove("AccessibleDescription");
            props.Remove("AccessibleName");
            props.Remove("AccessibleRole");
            props.Remove("AllowDrop");
            props.Remove("Anchor");
            props.Remove("AutoScroll");
            props.Remove("AutoScrollMargin");
            props.Remove("AutoScrollMinSize");
            props.Remove("AutoSize");
            props.Remove("AutoSizeMode");
            props.Remove("AutoValidate");
            props.Remove("BackgroundImage");
            props.Remove("BackgroundImageLayout");
            props.Remove("CancelButton");
            props.Remove("CausesValidation");
            props.Remove("ContextMenuStrip");
            props.Remove("Cursor");
            props.Remove("Dock");
            props.Remove("Enabled");
            props.Remove("Font");
            props.Remove("ForeColor");
            props.Remove("IsMdiContainer");
            props.Remove("MainMenuStrip");
            props.Remove("UseWaitCursor");
            props.Remove("Visible");
            PropertyDescriptor p = (PropertyDescriptor)props["AutoScaleDimensions"];
            if (p != null)
            {
                // CreateProperty with this designer's type yields a descriptor backed by the
                // private AutoScaleDimensions property below, with its ShouldSerialize method
                // matched by name. The attribute makes the value serialized as visible.
                props["AutoScaleDimensions"] = TypeDescriptor.CreateProperty(
                    typeof(FlexViewerDialogDesigner),
                       p,
                       new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible));
            }
            p = (PropertyDescriptor)props["AutoScaleMode"];
            if (p != null)
            {
                // AutoScaleMode is redirected the same way and is also marked browsable, so it
                // shows in the property grid.
                props["AutoScaleMode"] = TypeDescriptor.CreateProperty(
                    typeof(FlexViewerDialogDesigner),
                       p,
                       new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
                       new BrowsableAttribute(true));
            }
        }
        private SizeF AutoScaleDimensions
        {
            // Returns the dialog's CurrentAutoScaleDimensions rather than its stored
            // AutoScaleDimensions, and SizeF.Empty when no dialog is attached.
            get 
            {
                if(_fvd!=null) return _fvd.CurrentAutoScaleDimensions;
                return SizeF.Empty;
            }
            set 
            {
                if (_fvd != null)
                {
                    _fvd.AutoScaleDimensions=value;
                }
            }
        }
        private bool ShouldSerializeAutoScaleDimensions()
        {
            // Dimensions are written only outside initialization and only for a real scaling mode.
            // For example, Dpi or Font gives true, while None or Inherit gives false.
            return !_initializing && this.AutoScaleMode != AutoScaleMode.None && this.AutoScaleMode != AutoScaleMode.Inherit;
        }
        private AutoScaleMode AutoScaleMode
        {
            get
            {
                if (_fvd != null) return _fvd.AutoScaleMode;
                return AutoScaleMode.Inherit;
            }
            set
            {
                // The shadow entry is recorded even when the value is unchanged, so
                // ShouldSerializeAutoScaleMode returns true from then on.
                this.ShadowProperties["AutoScaleMode"] = value;
                if (_fvd != null)
                {
                    if (_fvd.AutoScaleMode != value)
                    {
                        _fvd.AutoScaleMode = value;
                        // After an interactive mode change, the stored dimensions are reset to
                        // those measured for the new mode; for example, switching from Dpi to Font
                        // stores the current font-based dimensions. While the host is loading, or
                        // when there is no host, this step is skipped, so dimensions read back
                        // from designer code are not overwritten.
                        if (!(_dh == null || _dh.Loading))
                        {
                            _fvd.AutoScaleDimensions = _fvd.CurrentAutoScaleDimensions;
                        }
                    }
                }
                
            }
        }
        private bool ShouldSerializeAutoScaleMode()
        {
            // The mode is serialized only once a shadow entry exists, set either by
            // InitializeNewComponent or by the setter above.
            return !_initializing && this.ShadowProperties.Contains("AutoScaleMode");
        }
        [ Obfuscation(Exclude=true, ApplyToMembers=true),
            DoNotObfuscateType
        ]
        internal class FlexViewerDialogActionList : DesignerActionList
        {
            private FlexViewerDialogDesigner _designer;
            private C1FlexViewerDialog _fvd;
            public FlexViewerDialogActionList(FlexViewerDialogDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
                _fvd = designer._fvd;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection daic = new DesignerActionItemCollection();

                // Both items run public methods of this list by name and are also offered as
                // designer verbs.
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
            // The smart-tag panel is closed before the About box opens, provided the action UI
            // service was found.
            if (this._actionUIService != null)
            {
                this._actionUIService.HideUI((IComponent)this._fvd);
            }
            this._fvd.ShowAboutBox();
        }
	}
}

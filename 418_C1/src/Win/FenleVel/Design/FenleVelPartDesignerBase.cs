using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.CodeDom;
using System.Windows.Forms.Design;

using C1.Win.FenleVel;
using C1.Util.Win;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using System.Drawing;
using C1.FenleVel.Design;

namespace C1.Win.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class FenleVelPartDesignerBase : FenleVelDesignerBase
    {
        // CONSTANTS ***************************************************************

        protected const bool def_enableUI = true;

        // INITIALIZATION **********************************************************

        #region ** overrides

        public override void Initialize(IComponent component)
        {
            // call base method
            base.Initialize(component);

            GlyphManager manager;

            // (at designtime PrintPreviewDialog takes care about
            // reposition of grips, so InitializeNewComponent is not enough)
            if (!IsInsidePrintPreviewDialog)
            {
                manager = FindManager();
                if (manager != null) AddGlyphs(manager);
            }

            DesignerActionService das = GetService(typeof(DesignerActionService)) as DesignerActionService;
            if (das != null)
            {
                // Smart-tag actions are offered only for a part not hosted in a preview control; a
                // hosted part has its actions removed so only the hosting control supplies them.
                if (PrintPreviewControl == null)
                {
                    das.Add(component, new UiActionList(this));
                    das.Add(component, new C1.Win.Localization.Design.LocalizeActionList(Component, this));
                    das.Add(component, DesignerUtil.MakeAboutActionList(component, component));
                }
                else das.Remove(component);
            }
        }

        #endregion

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // call base method
            base.InitializeNewComponent(defaultValues);

            // this will update glyphs positions for (added) component
            GlyphManager manager = FindManager();
            if (manager != null) manager.UpdateGlyphsPositions();
        }

        internal override bool AllowHitTest(GlyphBase glyph)
        {
            return AllowHitTest();
        }

        #region ** MainFloaty initialization

        protected override MainFloatie MakeMainFloatie()
        {
            // A part inside a preview control gets no floating toolbar of its own; an empty item
            // list also yields no toolbar.
            if (PrintPreviewControl != null) return null;
            List<ToolStripItem> items = MakeMainFloatieItems();
            if (items == null || items.Count == 0) return null;
            MainFloatie result = new MainFloatie(this);
            result.Items.AddRange(items.ToArray());
            return result;
        }

        /// <summary>
        /// Makes MainFloatie items.
        /// </summary>
        /// <returns>By default returns empty collection. Override this member to provide your own items.</returns>
        internal virtual List<ToolStripItem> MakeMainFloatieItems()
        {
            return new List<ToolStripItem>();
        }

        #endregion

        #region ** glyph initialization

        /// <summary>
        /// Override to add glyphs (see <see cref="GlyphManager"/> overloads).
        /// </summary>
        protected virtual void AddGlyphs(GlyphManager manager)
        {
        }

        #endregion

        // PROPERTIES ***************************************************************

        protected override void PostFilterProperties(IDictionary properties)
        {
            // call base method
            base.PostFilterProperties(properties);

            // add extra properties
            properties["EnableUI"] = TypeDescriptor.CreateProperty(
                this.GetType(), "EnableUI", typeof(bool),
                CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(def_enableUI),
                new DescriptionAttribute(DesignStrings.PreviewDesignerBase.EnableDesignerUI));
        }

        // PREVIEW SPECIFIC ********************************************************

        public C1PrintPreviewControl PrintPreviewControl
        {
            // Null when the control is not placed inside a C1PrintPreviewControl; several members
            // switch behavior on that.
            get { return Win.FenleVel.Util.GetParentPreviewControl(Control); }
        }

        public C1PrintPreviewControlDesigner PrintPreviewControlDesigner
        {
            get
            {
                C1PrintPreviewControl pp = PrintPreviewControl;
                if (pp == null) return null;
                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                return host.GetDesigner(pp) as C1PrintPreviewControlDesigner;
            }
        }

        // DESIGNER OVERRIDES ******************************************************

        #region ** overrides (SelectionRules)

        /// <summary>
        /// Allows a designer to filter the control's set of rules for determining
        /// if the control can be moved.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                // check if classic style has to be set
                if (PrintPreviewControl != null)
                {
                    // A part hosted in a preview control can only be selected, not moved or
                    // resized.
                    return SelectionRules.Visible;
                }

                // fall through
                return base.SelectionRules;
            }
        }

        #endregion

        #region ** overrides (events handling)

        protected override void DesignerHostLoadComplete(object sender, EventArgs e)
        {
            // this will update glyphs positions for (added) component
            GlyphManager manager = FindManager();
            if (manager != null) manager.UpdateGlyphsPositions();
        }

        protected override void ComponentChangeServiceComponentAdded(object sender, ComponentEventArgs e)
        {
            GlyphManager manager = FindManager();
            if (manager != null)
                manager.OnComponentAdded(sender, e);
        }

        protected override void ComponentChangeServiceComponentRemoved(object sender, ComponentEventArgs e)
        {
            GlyphManager manager = FindManager();
            if (manager != null)
                manager.OnComponentRemoved(sender, e);
        }

        protected override void ComponentChangeServiceComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            GlyphManager manager = FindManager();
            if (manager != null)
                manager.OnComponentChanged(sender, e);
        }

        #endregion

        // GLYPH MANAGER ***********************************************************

        internal override GlyphManager CreateGlyphManager()
        {
            // A hosted part has no glyph manager of its own; FindManager falls back to the hosting
            // control designer's manager.
            if (PrintPreviewControl != null) return null;
            return new GlyphManager(this);
        }

        /// <summary>
        /// Returns this designer's manager, else the hosting preview control designer's, else null,
        /// so callers must test for null.
        /// </summary>
        protected GlyphManager FindManager()
        {
            // test current designer first
            if (Manager != null) return Manager;

            // not found, try parent designer
            if (PrintPreviewControlDesigner != null) return PrintPreviewControlDesigner.Manager;

            // not found
            return null;
        }

        public override bool EnableUI
        {
            get
            {
                // With no shadowed value the switch reads as true, matching def_enableUI.
                return !ShadowProperties.Contains("EnableUI")
                    || (bool)ShadowProperties["EnableUI"];
            }
            set
            {
                // set value
                ShadowProperties["EnableUI"] = value;

                // invalidate
                GlyphManager manager = FindManager();
                // Repaints the adorner so glyphs reflect the new switch at once.
                if (manager != null && manager.Adorner != null) manager.Adorner.Invalidate();
            }
        }

        /// <summary>
        /// Checks if we should allow hit test only when Component or something
        /// within inner PreviewControl has been selected. The idea is to align
        /// behavior of FenleVelPane and C1PrintPreviewControl.
        /// </summary>
        /// <returns>True if we can test, otherwise false.</returns>
        protected bool AllowHitTest()
        {
            // a small optimization
            object primary = PrimarySelection;
            if (primary == Control)
                return true;

            // get PreviewControl
            C1PrintPreviewControl pp = PrintPreviewControl;

            // cover the same classic control case
            if (primary == pp)
                return true;

            // test children
            Control child = primary as Control;
            // Walks up the parent chain of the selection; ends with false when no ancestor is the
            // hosting preview control, including when it is null.
            while (child != null)
            {
                if (child == pp)
                    return true;
                child = child.Parent;
            }

            // not found
            return false;
        }

        /// <summary>
        /// Overridden. Uses EnableUI property with respect to AllowHitTest()
        /// method.
        /// </summary>
        protected override bool GetHitTest(System.Drawing.Point p)
        {
            // if not EnableUI
            if (!EnableUI) return false;

            return AllowHitTest();
        }

        /// <summary>
        /// Preview parts never accept child controls dropped on them at design time.
        /// </summary>
        public override bool CanParent(Control control)
        {
            return false;
        }

        public override bool CanParent(ControlDesigner controlDesigner)
        {
            return false;
        }

        /// <summary>
        /// Shows the tool form as a drop-down of the floating toolbar, using the hosting preview
        /// control designer's toolbar when there is one.
        /// </summary>
        protected void ShowDesignDropDownForm(ToolStripItem toolStripItem, ToolFormBase form, Type glyphType)
        {
            // get manager
            GlyphManager manager = FindManager();

            // get glyph
            GlyphBase glyph = manager.FindGlyph(glyphType);

            // if we are in design mode, show ToolForm near the control
            C1PrintPreviewControlDesigner ppDesigner = PrintPreviewControlDesigner;
            MainFloatie floatie = (ppDesigner == null) ? MainFloatie : ppDesigner.MainFloatie;
            manager.ShowFormAsFloatieDropDown(glyph, floatie, toolStripItem, form);
        }
    }
}

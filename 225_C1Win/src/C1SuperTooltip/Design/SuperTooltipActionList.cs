/*
 * Smart-tag panel for a C1SuperTooltip on the design surface. It offers the IsBalloon and
 * BackgroundGradient properties plus an About command, and it forwards every read and write to the
 * tooltip itself.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SuperTooltip.Localization;

#pragma warning disable 1591  // no xmldoc required for internal classes

namespace C1.Win.C1SuperTooltip.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class SuperTooltipActionList : System.ComponentModel.Design.DesignerActionList
    {
        private C1.Win.C1SuperTooltip.C1SuperTooltip _tip;
        private DesignerActionItemCollection _actions;

        /// <summary>
        /// The owning designer's component is the tooltip; _tip is null if that component is of
        /// another type.
        /// </summary>
        public SuperTooltipActionList(C1SuperTooltipDesigner owner)
            : base(owner.Component)
        {
            this._tip = this.Component as C1SuperTooltip;
        }

        /// <summary>
        /// The item collection is built on the first call and then reused for every later request.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (this._actions == null)
            {
                this._actions = new DesignerActionItemCollection();
                // Property items bind by name to the public properties of this list, so
                // "IsBalloon" and "BackgroundGradient" must match the property declarations below.
                this._actions.Add(new DesignerActionPropertyItem(
                    "IsBalloon", DesignStrings.IsBalloon, "Appearance"));

                this._actions.Add(new DesignerActionPropertyItem(
                    "BackgroundGradient", DesignStrings.BackgroundGradient, "Appearance"));

                // The final true also lists ShowAboutBox as a designer verb on the component's
                // context menu.
                this._actions.Add(new DesignerActionMethodItem(this,
                    "ShowAboutBox", DesignStrings.AboutTooltip, "Information", true));
            }
            return this._actions;
        }

        public void ShowAboutBox()
        {
            this._tip.ShowAboutBox();
        }

        public bool IsBalloon
        {
            get { return _tip.IsBalloon; }
            // Setting the value through the tooltip's PropertyDescriptor lets the designer see the
            // change; if no such property is found, the value is ignored.
            set
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(_tip).Find("IsBalloon", false);
                if (prop != null)
                    prop.SetValue(_tip, value);
            }
        }

        public BackgroundGradient BackgroundGradient
        {
            get { return _tip.BackgroundGradient; }
            set
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(_tip).Find("BackgroundGradient", false);
                if (prop != null)
                    prop.SetValue(_tip, value);
            }
        }

    }
}

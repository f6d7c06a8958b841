/*
 * Adds an About entry to a control's smart-tag panel that opens the licensing about box for that
 * control.
 */
using System;

using System.Windows.Forms.Design;
using System.Windows.Forms;
using system = System.Collections;
using System.ComponentModel.Design;

using SmartAssembly.Attributes;
using C1.Util.Licensing;

namespace C1.Win.MisaVia.Design
{
    #region AboutActionList

    [DoNotObfuscateType]
    internal class AboutActionList : DesignerActionList
    {
        readonly Control _control;
        readonly string _aboutTitle;
        internal AboutActionList(Control control)
            : base(control)
        {
            _control = control;
            // The caption is the localized About format filled in with the control's runtime type
            // name.
            _aboutTitle = String.Format(C1.Win.MisaVia.Localization.Strings.About.AboutFmt, control.GetType().Name);
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return new DesignerActionItemCollection
            {
                new DesignerActionMethodItem(this, "ShowAboutBox", _aboutTitle, "About", true)
            };
        }

        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(_control);
        }
    }
    #endregion
}

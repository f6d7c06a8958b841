/*
 * Component designer for the FlexPivot print document whose only addition is an About verb,
 * labelled with the component's runtime type name.
 */
using System;
using System.ComponentModel.Design;

namespace C1.Win.FlexPivot.Design
{
    internal class C1FlexPivotPrintDocumentDesigner : ComponentDesigner
    {
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            String name = string.Format(C1.Win.FlexPivot.Localization.Strings.Design.About, component.GetType().Name);
            this.Verbs.Add(new DesignerVerb(name, ShowAboutBox));
        }

        /// <summary>
        /// Invokes the component's public ShowAboutBox through reflection and skips the call when
        /// no such method exists.
        /// </summary>
        void ShowAboutBox(object sender, EventArgs e)
        {
            System.Reflection.MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
            if (mi != null)
                mi.Invoke(this.Component, null);
        }
    }
}

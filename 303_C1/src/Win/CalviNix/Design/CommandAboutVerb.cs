/*
 * Supplies a designer verb, titled from the about format string and the component's type name,
 * that opens the licensing about box.
 */
using System;
using System.ComponentModel.Design;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateTypeAttribute()]
    internal class CommandAboutVerb : DesignerVerb
    {
        /// <summary>
        /// Static so the static handler can reach it, which means every instance shares this field
        /// and it holds the component from the latest constructor call.
        /// </summary>
        static IComponent _component;

        public CommandAboutVerb(IComponent component) :
            base(String.Format(CommandStrings.Strings.DsgnVerbAbout, component.GetType().Name), new EventHandler(OnVerbAbout))
        {
            _component = component;
        }

        static void OnVerbAbout(object sender, EventArgs e)
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(_component);
        }
    }
}

/*
 * Supplies a designer smart-tag action list whose single item opens the about box for a stored
 * product object. GetSortedActionItems builds that item each time it is asked, and the item names
 * the ShowAboutBox method. ShowAboutBox hands the product to ProviderInfo.ShowAboutBox, and
 * ShowAboutBoxEventHandler lets the same call be wired to an event.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows;
using C1.Util.Licensing;

namespace C1.Util.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal class C1AboutActionList : DesignerActionList
    {
        private object _c1product;
        private string _display;
        private string _description;
        private const string c_aboutFmt = "About {0}";

        /// <summary>
        /// Starts as true and only the five-argument constructor changes it; it is passed to
        /// DesignerActionMethodItem, so by default the item is also offered as a designer verb.
        /// </summary>
        private readonly bool _includeAsDesignerVerb = true;

        public C1AboutActionList(IComponent component, object c1product)
            : base(component)
        {
            _c1product = c1product;
        }

        public C1AboutActionList(IComponent component, object c1product, string display, string description)
            : this(component, c1product)
        {
            _display = display;
            _description = description;
        }

        public C1AboutActionList(IComponent component, object c1product, string display, string description, bool includeAsDesignerVerb)
            : this(component, c1product, display, description)
        {
            _includeAsDesignerVerb = includeAsDesignerVerb;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // With no product there is nothing to show, so null is returned rather than an empty
            // collection.
            if (_c1product == null)
            {
                return null;
            }

            DesignerActionItemCollection actionItemCollection = new DesignerActionItemCollection();
            // With an empty display and a C1SSRSDocumentSource as the product, the text becomes
            // "About C1SSRSDocumentSource".
            string actionItemDisplay = string.IsNullOrEmpty(_display) ? string.Format(c_aboutFmt, _c1product.GetType().Name) : _display;
            // DesignerActionMethodItem finds the member by its name through reflection, so
            // renaming ShowAboutBox without updating this string leaves the item calling nothing.
            actionItemCollection.Add(new DesignerActionMethodItem(this,
                                                                  "ShowAboutBox",
                                                                  actionItemDisplay,
                                                                  "About",
                                                                  _includeAsDesignerVerb));

            return actionItemCollection;
        }

        public void ShowAboutBoxEventHandler(object sender, EventArgs e)
        {
            ShowAboutBox();
        }

        public void ShowAboutBox()
        {
            ProviderInfo.ShowAboutBox(_c1product);
        }
    }

}

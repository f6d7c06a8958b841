/*
 * Supplies a designer smart-tag list that holds a single About action for a component.
 * GetSortedActionItems builds the item's caption by filling either the custom format or the
 * default one with the product object's type name. The item refers to ShowAboutBox by name, and
 * that method passes the product's type to a helper that shows the box.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace C1.Util.Design
{
    internal class C1AboutActionList : DesignerActionList
    {
        /// <summary>
        /// Default caption format; {0} receives the product object's type name.
        /// </summary>
        private static readonly string s_display = "About {0}";

        private object _c1product;
        private string _display;

        public C1AboutActionList(IComponent component, object c1product)
            : base(component)
        {
            _c1product = c1product;
        }

        public C1AboutActionList(IComponent component, object c1product, string display)
            : base(component)
        {
            _c1product = c1product;
            _display = display;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // With no product object there is no type to show, so no items are returned.
            if (_c1product == null)
            {
                return null;
            }

            // With no custom format and a product of type Foo, the caption becomes "About Foo".
            string display = string.Format(string.IsNullOrEmpty(_display) ? s_display : _display, _c1product.GetType().Name);

            DesignerActionItemCollection collection = new DesignerActionItemCollection()
            {
                new DesignerActionMethodItem(this, "ShowAboutBox", display, "About", true)
            };
            return collection;
        }

        /// <summary>
        /// Has the standard event-handler shape, so the same action can be wired directly to a
        /// click event.
        /// </summary>
        public void ShowAboutBoxEventHandler(object sender, EventArgs e)
        {
            ShowAboutBox();
        }

        public void ShowAboutBox()
        {
            global::AboutBoxHelper.ShowAboutBox(_c1product.GetType());
        }
    }
}

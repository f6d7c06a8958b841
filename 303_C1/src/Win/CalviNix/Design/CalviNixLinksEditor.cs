using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class CalviNixLinksEditor : CollectionEditor
    {
        public CalviNixLinksEditor(Type type) : base(type)
        { }

        /// <summary>
        /// New items can only be created as CalviNixLink.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(CalviNixLink) };
        }

        /// <summary>
        /// Wraps the collection replacement in BeginUpdate and EndUpdate so the links are
        /// rearranged once after all items change. When editValue is not CalviNixLinks, links is
        /// null, update batching is skipped, and null still reaches RearrangeCommandLinks.
        /// </summary>
        protected override object SetItems(object editValue, object[] value)
        {
            CalviNixLinks links = editValue as CalviNixLinks;
            if (links != null)
                links.BeginUpdate();

            object q = base.SetItems(editValue, value);

            BarDesignerHelper.RearrangeCommandLinks(links);

            if (links != null)
                links.EndUpdate();

            return q;
        }
    }
}

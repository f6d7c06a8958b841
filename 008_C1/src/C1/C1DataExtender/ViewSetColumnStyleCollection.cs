/*
 * The global column style collection of a view set. It accepts only ViewSetGlobalColumnStyle
 * items, and it resolves base styles by name in the host's parent container rather than in itself.
 */
using System;
using System.Security.Permissions;

namespace C1.C1DataExtender
{
    public class ViewSetColumnStyleCollection : GlobalColumnStyleCollectionBase
    {
        internal ViewSetColumnStyleCollection(ColumnStyleContainer host)
            : base(host)
        {}

        public new ViewSetGlobalColumnStyle this[int index]
        {
            get { return (ViewSetGlobalColumnStyle)base[index]; }
        }

        public new ViewSetGlobalColumnStyle this[string name]
        {
            get { return (ViewSetGlobalColumnStyle)base[name]; }
        }

        /// <summary>
        /// Returns null unless the style is a ViewSetGlobalColumnStyle with a defined BaseStyleName
        /// and the host has a parent. The name is searched only in the parent, never in this
        /// collection.
        /// </summary>
        protected override ColumnStyleBase GetBaseStyle(ColumnStyleBase forStyle)
        {
            ViewSetGlobalColumnStyle viewSetGlobalColumnStyle = forStyle as ViewSetGlobalColumnStyle;
            if (viewSetGlobalColumnStyle == null || !viewSetGlobalColumnStyle.IsBaseStyleNameDefined)
                return null;
            if (this.Host.GetParent() != null)
                return this.Host.GetParent().FindStyleByName(viewSetGlobalColumnStyle.BaseStyleName);
            return null;
        }

        protected override string[] GetBaseStyleNames()
        {
            if (this.Host.GetParent() != null)
            {
                // Lists the parent's global style names in their order, as the choices for a base
                // style. Without a parent, the result is an empty array.
                string[] names = new string[this.Host.GetParent().GetGlobalStyles().Count];
                for (int i = 0; i < names.Length; i++)
                    names[i] = this.Host.GetParent().GetGlobalStyles()[i].Name;
                return names;
            }
            return new string[0];
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is ViewSetGlobalColumnStyle))
                throw new ArgumentException();
        }
    }
}

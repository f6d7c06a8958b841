/*
 * Pairs an expression item with an icon string for a completion list; ItemArguments returns the
 * definition text after the first occurrence of the item's name, so Name "Sum" with Definition
 * "Sum(a, b)" gives "(a, b)".
 */
using System;
using C1.ExpressionEditor.Engine;

namespace C1.Xaml.ExpressionEditor
{
    public class IntellisenseItem
    {
        public IntellisenseItem(ExpressionItem item, string icon)
        {
            Item = item;
            Icon = icon;
        }

        public ExpressionItem Item { get; private set; }

        public String Icon { set; get; }

        public string ItemArguments
        {
            get
            {
                var s = Item.Definition;
                int pos = s.IndexOf(Item.Name);
                return s.Substring(pos + Item.Name.Length);
            }
        }
    }
}

/*
 * Supplies design-time metadata for the rich text box control and adds a reflection helper. The
 * hook names a main type and three part types. It then attaches attributes to properties, choosing
 * each by type name and property name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO.IsolatedStorage;
using System.Xml.Schema;
using System.Collections.Generic;
using C1.Xaml.RichTextBox;

namespace C1.Xaml.RichTextBox.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// The base type supplies the calls below, which take type and property names as plain
        /// strings, so the compiler cannot catch a misspelled or renamed member.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1RichTextBox");
            Part("C1PagesPanel");
            Part("C1RichTextPresenter");
            Part("ScrollPresenter");

            // With Hidden, the designer serializer does not write these property values into
            // markup.
            AddCustomAttributes("BeldaTor", "FragmentRange",
              new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1TextRange", "Fragment",
              new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1TextRange", "Html",
              new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1RichTextBox", "Selection",
              new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1RichTextBox", "HtmlFilter",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1RichTextBox", "Painters",
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            AddCustomAttributes("C1TextElement", "Style",
              new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

            // Painters gets a second call, so it is neither serialized nor shown in the property
            // browser.
            AddCustomAttributes("C1RichTextBox", "Painters",
                new System.ComponentModel.BrowsableAttribute(false));
        }
    }
}

internal static class Utils
{
    /// <summary>
    /// Builds a List&lt;T&gt; for a type known only at runtime. For example, typeof(int) yields an
    /// empty List&lt;int&gt;, returned as object. A null type throws.
    /// </summary>
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}

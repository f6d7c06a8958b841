/*
 * Gives the DropDownFormClassNameEditor base its starting form class: the full type name of
 * CommandBarRenderer, read from the type at run time rather than written as a string literal.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.CalviNix.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class CommandPaintClassDropDownEditor : DropDownFormClassNameEditor
    {
        #region Property
        protected override string BaseFormClassName
        {
            // FullName includes the namespace, so the name stays correct if the class moves to
            // another namespace.
            get { return typeof(CommandBarRenderer).FullName; }
        }
        #endregion
    }
}

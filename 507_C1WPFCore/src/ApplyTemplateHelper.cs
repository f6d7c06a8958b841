// The template-part check of C1.WPF.Core, joined from the older C1.WPF assembly's copy (152_C1/src/WPF/ApplyTemplateHelper.cs): no C1.WPF.Core
// part holds it.
using System;
using System.Globalization;
using System.Windows;
                                            
namespace C1.WPF.Core
{
    internal static class ApplyTemplateHelper
    {
        /// <summary>
        /// Appends a message to errors instead of throwing, so all template parts can be checked
        /// before one report. A null child is reported only when required.
        /// </summary>
        internal static void VerifyTemplateChild(Type type, string childType, string childName, object child, bool required, ref string errors)
        {
            if (child == null)
            {
                if (required)
                    errors += String.Format(CultureInfo.InvariantCulture, "\nThe {0} {1} is null!", childType, childName);
            }
            else if (!type.IsInstanceOfType(child))
            {
                errors += String.Format(CultureInfo.InvariantCulture, "The {0} {1} isn't an instance of {2}!", childType, childName, type.Name);
            }
        }
    }
}

/*
 * An expandable property grid converter for chart objects that hides selected properties. When the
 * request carries a context and a Browsable(true) attribute, GetProperties builds the list itself.
 * It drops TooltipText and any names returned by a GetHiddenProperties method that the value's
 * type may declare. Otherwise the base converter decides. GetPropertiesSupported always reports
 * true, so the grid offers expansion.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Web.MiviToBase
{
    ///<exclude/>
    public class WebChartExpandableObjectConverter : ExpandableObjectConverter
    {
        
        /// <summary>
        /// Returns true only when context and attrs are both non-null and attrs contains a
        /// BrowsableAttribute whose Browsable is true. An empty attrs array gives false.
        /// </summary>
        protected internal virtual bool isBrowsable(ITypeDescriptorContext context, Attribute[] attrs)
        {
            bool bRet=false;
            if(context!=null && attrs!=null)
            {
                foreach(Attribute attr in attrs)
                {
                    if(attr is BrowsableAttribute && (attr as BrowsableAttribute).Browsable)
                    {
                        bRet=true;
                        break;
                    }
                }
            }
            return bRet;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
        {
            // to filter unexpected properties, specified in derived classes GetHiddenProperties
            if(isBrowsable(context, attrs) && (value != null))
            {
                string[] hides = new string[] {
                    "TooltipText",
                };
                // to get hiding properties, we must obtain them from method GetHiddenProperties
                BindingFlags flags = BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic;
                // Looked up by name on the runtime type, including non-public instance methods. It
                // is used only when it returns string[].
                MethodInfo m = value.GetType().GetMethod("GetHiddenProperties", flags);
                if (m != null && m.ReturnType == typeof(string[]))
                {
                    string[] properties = (string[])m.Invoke(value, null );
                    if (properties != null && properties.Length > 0)
                    {
                        // The merged list keeps the fixed names first and then the type's own,
                        // e.g. {"TooltipText", "Font"}.
                        string[] tempHides = new string[hides.Length + properties.Length];
                        Array.Copy(hides, tempHides, hides.Length);
                        Array.Copy(properties, 0, tempHides, hides.Length, properties.Length);
                        hides = tempHides;
                    }
                }

                PropertyDescriptorCollection properties1 = new PropertyDescriptorCollection(null); 
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value, attrs))
                {
                    // Names are compared by exact, case-sensitive string equality, and properties
                    // keep the order TypeDescriptor returns.
                    if (Array.IndexOf(hides,descriptor.Name) < 0 ) 
                        properties1.Add(descriptor);
                } 
                return properties1; 
            }
            return base.GetProperties(context, value, attrs); 
        }
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}

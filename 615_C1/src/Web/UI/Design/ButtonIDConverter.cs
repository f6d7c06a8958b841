#region using

using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Collections.Generic;
using System.Globalization;
#endregion

namespace C1.Web.UI.Design
{
    /// <summary>
    /// The ButtonIDConverter class
    /// </summary>
    public class ButtonIDConverter : TypeConverter
    {
        #region Public Methods
        /// <summary>
        /// Return false if target is not valid designer component
        /// </summary>
        /// <param name="context"> Declares Type converter context</param>
        /// <param name="sourceType"> Declares the type of the ID property</param>
        /// <returns>Returns the validity of the source component</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings can be converted from, so the grid accepts typed text.
            if (sourceType == typeof(String))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert text to valid ID
        /// </summary>
        /// <param name="context"> Declares Type converter context</param>
        /// <param name="culture"> Declares the culture</param>
        /// <param name="value"> Declares the desired ID </param>
        /// <returns>Returns the value converted to string type</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value converts to an empty string, and any non-string value throws.
            if (value != null)
            {
                if (value.GetType() != typeof(string))
                {
                    throw GetConvertFromException(value);
                }
                return ((string)value);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the standard values for the button ID
        /// </summary>
        /// <param name="context">Type dialog context</param>
        /// <returns>Returns a collection of IDs</returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {

            // Stays null when there is no context, no Web Forms root designer, or the designer
            // view is locked. The collection is then built from null.
            String[] ids = null;

            if (context != null)
            {
                WebFormsRootDesigner rootDesigner = null;
                IDesignerHost designerHost = (IDesignerHost)context.GetService(typeof(IDesignerHost));
                if (designerHost != null)
                {
                    IComponent host = designerHost.RootComponent;
                    if (host != null)
                    {
                        rootDesigner = designerHost.GetDesigner(host) as WebFormsRootDesigner;
                    }
                }

                if (rootDesigner != null && !rootDesigner.IsDesignerViewLocked)
                {
                    // When the property is edited through a smart tag, the instance is the action
                    // list, so the component is taken from the list instead.
                    IComponent component = context.Instance as IComponent;
                    if (component == null)
                    {
                        DesignerActionList list = context.Instance as DesignerActionList;
                        if (list != null)
                        {
                            component = list.Component;
                        }
                    }

                    // IsValidDataSource limits the result to buttons with a non-empty ID. The loop
                    // below still drops null, empty and repeated IDs.
                    IList<IComponent> allComponents = ControlHelper.GetAllComponents(component, IsValidDataSource);
                    List<string> validDataSourceIDs = new List<string>();

                    // Filter out duplicates & empties.
                    foreach (Control control in allComponents)
                    {
                        if (control != null && !string.IsNullOrEmpty(control.ID) && !validDataSourceIDs.Contains(control.ID) )
                        {
                            validDataSourceIDs.Add(control.ID);
                        }
                    }
  
                    // Sorting ignores case. For example, "okButton", "Cancel" and "apply" sort as
                    // "apply", "Cancel", "okButton".
                    validDataSourceIDs.Sort(StringComparer.OrdinalIgnoreCase);
                    ids = validDataSourceIDs.ToArray();
                }
            }
            return new StandardValuesCollection(ids);
        }

        /// <summary>
        /// Returns if the source component is supported
        /// </summary>
        /// <param name="context">Type dialog context</param>
        /// <returns>Returns a boolean value indcating whether the source component is supported</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Values outside the list are allowed.
            return false;
        }

        /// <summary>
        /// Displays the existing values
        /// </summary>
        /// <param name="context">Type dialog context</param>
        /// <returns>Returns a boolean value indicating whether the values are to be displayed</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion

        #region Virtual functions

        /// <summary>
        /// Check if the source component is valid
        /// </summary>
        /// <param name="component">Declares the source component</param>
        /// <returns>Returns a value indicating whether the source component is valid</returns>
        protected virtual bool IsValidDataSource(IComponent component)
        {
            // Override this to accept other control types. The base accepts only a Button that has
            // a non-empty ID.
            Control control = component as Control;
            if (control == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(control.ID))
            {
                return false;
            }
            return component is Button;
        }
        #endregion
    }
}

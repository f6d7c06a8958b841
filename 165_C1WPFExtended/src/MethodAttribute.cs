namespace C1.WPF.Extended
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Provides a method attribute.
    /// </summary>
    public class MethodAttribute : MemberAttribute
    {
        #region Public
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodAttribute" /> class.
        /// </summary>
        public MethodAttribute()
        {
            // An empty parameter list matches a method that takes no arguments when the method is
            // looked up.
            this.Parameters = new Type[0];
        }
        internal MethodAttribute(object SelectedObject, MethodInfo info) : this()
        {
            if (info != null)
            {
                // Both names are set to the method name, so any display name set before is
                // replaced.
                this.DisplayName = this.MemberName = info.Name;
                this.Browsable = true;
                this.Parameters = info.GetParameters().Select((ParameterInfo pi) => pi.ParameterType).ToArray();
                // One slot per parameter, each starting as null until filled in.
                this.ParameterValues = new object[this.Parameters.Count()];
                this.SelectedObject = SelectedObject;
            }
        }

        /// <summary>
        /// Gets or sets a collection of type representing the parameter 
        /// types for the method.
        /// </summary>
        public Type[] Parameters { get; set; }

        /// <summary>
        /// Gets or sets an array of objects that initialize the parameters 
        /// of the method.
        /// </summary>
        public object[] ParameterValues { get; set; }

        /// <summary>
        /// Gets the <see cref="MethodInfo" /> object for the method
        /// being inspected by the <see cref="C1PropertyGrid" /> control.
        /// </summary>
        public MethodInfo MethodInfo
        {
            get
            {
                if (this.SelectedObject != null)
                {
                    // Looked up by name and exact parameter types, so an overload whose parameter
                    // types differ is not matched.
                    return C1PropertyGrid.GetObjectType(this.SelectedObject).GetMethod(this.MemberName, this.Parameters);
                }
                return null;
            }
        }

        /// <summary>
        /// Merge specified MethodAttribute into this MethodAttribute.
        /// </summary>
        /// <param name="attribute">The MethodAttribute to be merged into this attribute.</param>
        internal override void Merge(MemberAttribute attribute)
        {
            base.Merge(attribute);
            var m = attribute as MethodAttribute;
            if (m != null)
            {
                // The source's arrays are shared by reference, not copied, so later changes
                // through either attribute show in both.
                this.Parameters = m.Parameters;
                this.ParameterValues = m.ParameterValues;
            }
        }
        #endregion
    }
}

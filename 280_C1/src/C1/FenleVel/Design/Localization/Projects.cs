using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Projects
    /// </summary>
    public struct Projects
    {

        /// <summary>
        /// Projects type
        /// </summary>
        static Type Projects_Type;

        /// <summary>
        /// Projects.Count PropertyInfo
        /// </summary>
        static PropertyInfo Projects_PropertyInfo_Count;

        /// <summary>
        /// Projects.Item MethodInfo
        /// </summary>
        static MethodInfo Projects_MethodInfo_Item;

        /// <summary>
        /// Projects object 
        /// </summary>
        object _Projects_;

        /// <summary>
        /// Constructor
        /// </summary>
        public Projects(object obj)
        {
            // The wrapped Projects collection object.
            _Projects_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load Projects type
            Projects_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Projects");
            if (Projects_Type == null)
            {
                return false;
            }

            // Load Projects.Count PropertyInfo
            Projects_PropertyInfo_Count = DTE.GetPropertyInfo(Projects_Type, "Count");
            if (Projects_PropertyInfo_Count == null)
            {
                return false;
            }

            // Load Projects.Item MethodInfo
            Projects_MethodInfo_Item = DTE.GetMethodInfo(Projects_Type, "Item");
            if (Projects_MethodInfo_Item == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Projects.Count property
        /// </summary>
        public int Count
        {
            get
            {
                // Unboxed as int, matching the Count property of the collection.
                return (int)Projects_PropertyInfo_Count.GetValue(_Projects_, null);
            }
        }

        /// <summary>
        /// Projects.Item property
        /// </summary>
        public Project this[int index]
        {
            get
            {
                // The index is handed to the COM Item method as it is.
                return new Project(Projects_MethodInfo_Item.Invoke(_Projects_, new object[] { index }));
            }
        }

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            get { return (_Projects_ != null); }
        }
    }

}

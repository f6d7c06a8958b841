/*
 * Wraps one EnvDTE project item through cached reflection members, following the same pattern as
 * the other wrappers in this namespace. The static Initialize resolves the ProjectItem type from
 * DTE.EnvDTE and stores its members in static fields shared by all instances, so it must succeed
 * before any instance is used. Instances come from ProjectItems indexing or adding. They expose
 * child items, the name, the file count and the first file path, and Remove deletes the item and
 * clears the wrapper's reference.
 */
using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// ProjectItem
    /// </summary>
    public struct ProjectItem
    {
        #region Structure

        /// <summary>
        /// ProjectItem type
        /// </summary>
        static Type ProjectItem_Type;

        /// <summary>
        /// ProjectItem.ProjectItems PropertyInfo
        /// </summary>
        static PropertyInfo ProjectItem_PropertyInfo_ProjectItems;

        /// <summary>
        /// ProjectItem.Name Name
        /// </summary>
        static PropertyInfo ProjectItem_PropertyInfo_Name;

        /// <summary>
        /// ProjectItem.FileCount Name
        /// </summary>
        static PropertyInfo ProjectItem_PropertyInfo_FileCount;

        /// <summary>
        /// ProjectItem.FileNames Name
        /// </summary>
        static MethodInfo ProjectItem_PropertyInfo_FileNames;

        /// <summary>
        /// ProjectItem.Remove MethodInfo
        /// </summary>
        static MethodInfo ProjectItem_MethodInfo_Remove;

        /// <summary>
        /// ProjectItem object
        /// </summary>
        object _ProjectItem_;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectItem(object obj)
        {
            // The object is stored as given. Remove and Dispose later set this field to null, and
            // that is what Initialized and IsValid test.
            _ProjectItem_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load ProjectItem type
            ProjectItem_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItem");
            // DTE.EnvDTE must already be loaded by DTE.Initialize; a missing type or member makes
            // this method return false at that point.
            if (ProjectItem_Type == null)
            {
                return false;
            }

            // Load ProjectItems_PropertyInfo
            ProjectItem_PropertyInfo_ProjectItems = DTE.GetPropertyInfo(ProjectItem_Type, "ProjectItems");
            if (ProjectItem_PropertyInfo_ProjectItems == null)
            {
                return false;
            }

            // Load Projectitem_Name_PropertyInfo
            ProjectItem_PropertyInfo_Name = DTE.GetPropertyInfo(ProjectItem_Type, "Name");
            if (ProjectItem_PropertyInfo_Name == null)
            {
                return false;
            }

            // Load ProjectItem_FileCount
            ProjectItem_PropertyInfo_FileCount = DTE.GetPropertyInfo(ProjectItem_Type, "FileCount");
            if (ProjectItem_PropertyInfo_FileCount == null)
            {
                return false;
            }

            // Load ProjectItem_PropertyInfo_FileNames
            ProjectItem_PropertyInfo_FileNames = DTE.GetMethodInfo(ProjectItem_Type, "get_FileNames");
            // FileNames is taken as its get_FileNames accessor method instead of as a
            // PropertyInfo, so the FileName getter can pass the file index as an ordinary method
            // argument.
            if (ProjectItem_PropertyInfo_FileNames == null)
            {
                return false;
            }
            
            
            // Load ProjectItem_Remove_MethodInfo
            ProjectItem_MethodInfo_Remove = DTE.GetMethodInfo(ProjectItem_Type, "Remove");
            if (ProjectItem_MethodInfo_Remove == null)
            {
                return false;
            }

            // Reached only when the type and all five members were found.
            return true;
        }


        /// <summary>
        /// Dispose  method
        /// </summary>
        public void Dispose()
        {
            // Only the reference is dropped; nothing here releases the COM object.
            _ProjectItem_ = null;
        }

        

        /// <summary>
        /// Remove method
        /// </summary>
        public void Remove()
        {
            // The reference is cleared right after the call, so this copy reports IsValid and
            // Initialized as false and cannot be used on the removed item. Other copies of this
            // struct keep the old reference.
            ProjectItem_MethodInfo_Remove.Invoke(_ProjectItem_, null);
            _ProjectItem_ = null;
        }

        #region ** Properties

        /// <summary>
        /// Is initialized
        /// </summary>
        public bool Initialized
        {
            get
            {
                // Same test as IsValid.
                return (_ProjectItem_ != null);
            }
        }

        /// <summary>
        /// ProjectItem.ProjectItems Property
        /// </summary>
        public ProjectItems ProjectItems
        {
            // Each read wraps a new ProjectItems struct around the current child collection.
            get { return new ProjectItems(ProjectItem_PropertyInfo_ProjectItems.GetValue(_ProjectItem_, null)); }
        }


        /// <summary>
        /// ProjectItem.Name Property
        /// </summary>
        public string Name
        {
            get
            {
                return (string)ProjectItem_PropertyInfo_Name.GetValue(_ProjectItem_, null);
            }
        }

        /// <summary>
        /// ProjectItem.FileCount Property
        /// </summary>
        public int FileCount
        {
            get
            {
                // The boxed value is unboxed as short and then widened to int; unboxing throws
                // InvalidCastException unless the value is exactly a short.
                return (short)ProjectItem_PropertyInfo_FileCount.GetValue(_ProjectItem_, null);
            }
        }


        /// <summary>
        /// Get FileName property
        /// </summary>
        public string FileName
        {

            get
            {
                // Is FileCount > 0?
                int FileCount = this.FileCount;
                // With a zero or negative count the method returns null without calling FileNames.
                if (FileCount <= 0)
                {
                    return null;
                }

                // Get path
                return (string)ProjectItem_PropertyInfo_FileNames.Invoke(_ProjectItem_, new object[] { (short)0 });
            }
        }

        #endregion

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            // This checks only that a reference is held.
            get { return (_ProjectItem_ != null); }
        }
    }
}

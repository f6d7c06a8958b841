using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// ProjectItems
    /// </summary>
    public struct ProjectItems
    {

        /// <summary>
        /// ProjectItems type
        /// </summary>
        static Type ProjectItems_Type;

        /// <summary>
        /// ProjectItems.Count PropertyInfo
        /// </summary>
        static PropertyInfo ProjectItems_PropertyInfo_Count;

        /// <summary>
        /// ProjectItems.Item MethodInfo
        /// </summary>
        static MethodInfo ProjectItems_MethodInfo_Item;
        
        
        /// <summary>
        /// ProjectItems.AddFolder MethodInfo
        /// </summary>
        static MethodInfo ProjectItems_MethodInfo_AddFolder;

        /// <summary>
        /// ProjectItems.AddFromFileCopy MethodInfo
        /// </summary>
        static MethodInfo ProjectItems_MethodInfo_AddFromFileCopy;

        /// <summary>
        /// ProjectItems object 
        /// </summary>
        object _ProjectItems_;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectItems(object obj)
        {
            // The wrapped ProjectItems collection object.
            _ProjectItems_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load ProjectItems_Type
            ProjectItems_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItems");
            if (ProjectItems_Type == null)
            {
                return false;
            }

            // Load ProjectItems_Count_PropertyInfo
            ProjectItems_PropertyInfo_Count = DTE.GetPropertyInfo(ProjectItems_Type, "Count");
            if (ProjectItems_PropertyInfo_Count == null)
            {
                return false;
            }

            // Load ProjectItems_Item_MethodInfo
            ProjectItems_MethodInfo_Item = DTE.GetMethodInfo(ProjectItems_Type, "Item");
            if (ProjectItems_MethodInfo_Item == null)
            {
                return false;
            }


            // Load ProjectItems_AddFolder_MethodInfo
            ProjectItems_MethodInfo_AddFolder = DTE.GetMethodInfo(ProjectItems_Type, "AddFolder");
            if (ProjectItems_MethodInfo_AddFolder == null)
            {
                return false;
            }

            // Load ProjectItems_AddFromFileCopy_MethodInfo
            ProjectItems_MethodInfo_AddFromFileCopy = DTE.GetMethodInfo(ProjectItems_Type, "AddFromFileCopy");
            if (ProjectItems_MethodInfo_AddFromFileCopy == null)
            {
                return false;
            }
            return true;
        }

        #region ** Count


        /// <summary>
        /// Count property
        /// </summary>
        public int Count
        {
            // The value is unboxed as int, so the property must really be an int.
            get { return (int)ProjectItems_PropertyInfo_Count.GetValue(_ProjectItems_, null); }
        }

        #endregion

        #region ** Item


        /// <summary>
        /// Item property
        /// </summary>
        public ProjectItem this[int index]
        {
            // The index is passed unchanged to the COM Item method, which uses its own base.
            get { return new ProjectItem(ProjectItems_MethodInfo_Item.Invoke(_ProjectItems_, new object[] { index })); }
        }

        #endregion

        #region ** IsValid

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            get { return (_ProjectItems_ != null); }
        }
        #endregion

        #region ** AddFolder

        /// <summary>
        /// AddFolder method
        /// </summary>
        /// <param name="name">Follder Name</param>
        /// <param name="kind">Folder Kind</param>
        /// <returns>ProjectItem object</returns>
        public ProjectItem AddFolder(string name, string kind)
        {
            // Returns the new folder as a ProjectItem wrapper.
            return new ProjectItem(ProjectItems_MethodInfo_AddFolder.Invoke(_ProjectItems_, new object[] { name, kind }));
        }

        #endregion

        #region ** AddFromFileCopy

        /// <summary>
        /// AddFromFileCopy method
        /// </summary>
        /// <param name="fileName">File path</param>
        /// <returns>ProjectItem object</returns>
        public ProjectItem AddFromFileCopy(string fileName)
        {
            // Copies the file into the project and returns the new item.
            return new ProjectItem(ProjectItems_MethodInfo_AddFromFileCopy.Invoke(_ProjectItems_, new object[] { fileName }));
        }
        #endregion
    }

}

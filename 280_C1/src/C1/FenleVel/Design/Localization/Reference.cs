using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Reference
    /// </summary>
    public struct Reference
    {
        #region Structure

        /// <summary>
        /// Reference type
        /// </summary>
        static Type Reference_Type;

        /// <summary>
        /// Reference.Type PropertyInfo
        /// </summary>
        static PropertyInfo Reference_PropertyInfo_Type;

        /// <summary>
        /// Reference.Path Name
        /// </summary>
        static PropertyInfo Reference_PropertyInfo_Path;

        /// <summary>
        /// Reference object
        /// </summary>
        object _Reference_;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public Reference(object obj)
        {
            // The wrapped VSLangProj.Reference; Dispose only clears this field.
            _Reference_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load Reference type
            Reference_Type = DTE.GetType(DTE.VSLangProj, "VSLangProj.Reference");
            if (Reference_Type == null)
            {
                return false;
            }

            // Load Reference_PropertyInfo_Type
            Reference_PropertyInfo_Type = DTE.GetPropertyInfo(Reference_Type, "Type");
            if (Reference_PropertyInfo_Type == null)
            {
                return false;
            }

            // Load Reference_PropertyInfo_Path
            Reference_PropertyInfo_Path = DTE.GetPropertyInfo(Reference_Type, "Path");
            if (Reference_PropertyInfo_Path == null)
            {
                return false;
            }


            return true;
        }


        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            _Reference_ = null;
        }


        #region ** Type
        /// <summary>
        /// Type property
        /// </summary>
        public object Type
        {
            get
            {
                // The enum is returned boxed; compare it with DTE.prjReferenceTypeAssembly.
                return Reference_PropertyInfo_Type.GetValue(_Reference_, null);
            }
        }
        #endregion

        #region ** PATH Property
        /// <summary>
        /// Path property
        /// </summary>
        public string Path
        {
            get
            {
                return (string)Reference_PropertyInfo_Path.GetValue(_Reference_, null);
            }
        }

        #endregion

        #region ** IsValid Property

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            get { return (_Reference_ != null); }
        }


        #endregion
    }
}

using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// SolutionBuild
    /// </summary>
    public struct SolutionBuild
    {

        /// <summary>
        /// SolutionBuild type
        /// </summary>
        static Type SolutionBuild_Type;

        /// <summary>
        /// SolutionBuild.StartupProjects property
        /// </summary>
        static PropertyInfo SolutionBuild_PropertyInfo_StartupProjects;

        /// <summary>
        /// SolutionBuild object 
        /// </summary>
        object _SolutionBuild_;

        /// <summary>
        /// Constructor
        /// </summary>
        public SolutionBuild(object obj)
        {
            // Only wraps the object; StartupProjects is read on demand.
            _SolutionBuild_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load SolutionBuild type
            SolutionBuild_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.SolutionBuild");
            if (SolutionBuild_Type == null)
            {
                return false;
            }

            // Load SolutionBuild_PropertyInfo_StartupProjects
            SolutionBuild_PropertyInfo_StartupProjects = DTE.GetPropertyInfo(SolutionBuild_Type, "StartupProjects");
            if (SolutionBuild_PropertyInfo_StartupProjects == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SolutionBuild.StartupProjects property
        /// </summary>
        public object StartupProjects
        {
            get
            {
                // Returned as an untyped object; this class does not convert it.
                return SolutionBuild_PropertyInfo_StartupProjects.GetValue(_SolutionBuild_, null);
            }
        }

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            get { return (_SolutionBuild_ != null); }
        }
    }
}

/*
 * Wraps the EnvDTE solution object, which DTE.Solution reads through reflection. The static
 * Initialize resolves the _Solution interface from DTE.EnvDTE and caches its FullName,
 * SolutionBuild and Projects properties for all instances. Each getter reads one of these
 * properties from the held object; SolutionBuild and Projects return the value wrapped in a new
 * struct of the matching wrapper type. Those wrappers need their own Initialize to have succeeded,
 * which DTE.Initialize checks before it returns true.
 */
using System;
using System.Reflection;

namespace C1.FenleVel.Design.Localization
{
    /// <summary>
    /// Solution
    /// </summary>
    public struct Solution
    {

        /// <summary>
        /// _Solution type
        /// </summary>
        static Type _Solution_Type;

        /// <summary>
        /// _Solution.FullName PropertyInfo
        /// </summary>
        static PropertyInfo _Solution_PropertyInfo_FullName;

        /// <summary>
        /// _Solution.SolutionBuild PropertyInfo
        /// </summary>
        static PropertyInfo _Solution_PropertyInfo_SolutionBuild;

        /// <summary>
        /// _Solution.Projects PropertyInfo
        /// </summary>
        static PropertyInfo _Solution_PropertyInfo_Projects;

        /// <summary>
        /// Solution object 
        /// </summary>
        object _Solution_;

        /// <summary>
        /// Constructor
        /// </summary>
        public Solution(object obj)
        {
            // The object is stored as given; IsValid reports whether it is null.
            _Solution_ = obj;
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        /// <returns>True if success</returns>
        public static bool Initialize()
        {
            // Load _Solution type
            _Solution_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE._Solution");
            // The lookup targets the _Solution interface type; if it or any of the three
            // properties is missing, the method returns false at that point.
            if (_Solution_Type == null)
            {
                return false;
            }

            // Load _Solution_PropertyInfo_FullName
            _Solution_PropertyInfo_FullName = DTE.GetPropertyInfo(_Solution_Type, "FullName");
            if (_Solution_PropertyInfo_FullName == null)
            {
                return false;
            }

            // Load _Solution_PropertyInfo_SolutionBuild
            _Solution_PropertyInfo_SolutionBuild = DTE.GetPropertyInfo(_Solution_Type, "SolutionBuild");
            if (_Solution_PropertyInfo_SolutionBuild == null)
            {
                return false;
            }

            // Load _Solution_PropertyInfo_Projects
            _Solution_PropertyInfo_Projects = DTE.GetPropertyInfo(_Solution_Type, "Projects");
            if (_Solution_PropertyInfo_Projects == null)
            {
                return false;
            }

            // Reached only when the type and all three properties were found.
            return true;
        }

        /// <summary>
        /// Solution.FullName property
        /// </summary>
        public string FullName
        {
            get
            {
                // The as cast yields null for a non-string value instead of throwing.
                return _Solution_PropertyInfo_FullName.GetValue(_Solution_, null) as string;
            }
        }

        /// <summary>
        /// Solution.SolutionBuild property
        /// </summary>
        public SolutionBuild SolutionBuild
        {
            get
            {
                // Each read wraps a new SolutionBuild struct; nothing is cached.
                return new SolutionBuild(_Solution_PropertyInfo_SolutionBuild.GetValue(_Solution_, null));
            }
        }

        /// <summary>
        /// Solution.Projects property
        /// </summary>
        public Projects Projects
        {
            get
            {
                // The returned Projects is indexed by int and yields Project wrappers.
                return new Projects(_Solution_PropertyInfo_Projects.GetValue(_Solution_, null));
            }
        }

        /// <summary>
        /// Is valid
        /// </summary>
        public bool IsValid
        {
            // This checks only that a reference is held.
            get { return (_Solution_ != null); }
        }
    }


}

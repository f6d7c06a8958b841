using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace C1.Win.Design
{
    /// <summary>
    /// Provides utility methods for design purpose.
    /// </summary>
    public static class DesignUtil
    {
        /// <summary>
        /// Gets a value indicating whether the Visual Studio debugger is active, that is, not in design mode.
        /// </summary>
        /// <param name="dh">Design host.</param>
        /// <returns>True if the debugger is active, otherwise, False.</returns>
        public static bool InDebugMode(IDesignerHost dh)
        {
            // EnvDTE is found through the designer's type resolution service. Any step that fails
            // returns false rather than throwing.
            ITypeResolutionService typeResSvc = dh.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
            if (typeResSvc == null)
                return false;
            AssemblyName name = new AssemblyName();
            name.Name = "EnvDTE";
            // Passing false makes this return null instead of throwing when the assembly cannot be
            // found.
            Assembly dte = typeResSvc.GetAssembly(name, false);
            if (dte == null)
                return false;

            Type projectItemType = dte.GetType("EnvDTE.ProjectItem", false, false);
            Type projectType = dte.GetType("EnvDTE.Project", false, false);
            Type dteType = dte.GetType("EnvDTE._DTE", false, false);
            // If _DTE is absent or exposes no declared members, DTE is used as the type for the
            // get_Debugger lookup.
            if (dteType == null || dteType.GetTypeInfo().DeclaredMembers.Count() == 0)
            {
                dteType = dte.GetType("EnvDTE.DTE", false, false);
            }
            Type debuggerType = dte.GetType("EnvDTE.Debugger", false, false);
            Type debuggerModeType = dte.GetType("EnvDTE.dbgDebugMode", false, false);
            if (projectItemType == null ||
                projectType == null ||
                dteType == null ||
                debuggerType == null ||
                debuggerModeType == null)
            {
                return false;
            }
            object projectItem = dh.GetService(projectItemType);
            if (projectItem == null)
                return false;
            // The members are reached by their getter names through reflection, because EnvDTE is
            // only known at run time.
            object project = projectItemType.GetMethod("get_ContainingProject").Invoke(projectItem, null);
            object dte_ = projectType.GetMethod("get_DTE").Invoke(project, null);
            object debugger = dteType.GetMethod("get_Debugger").Invoke(dte_, null);
            object currentMode = debuggerType.GetMethod("get_CurrentMode").Invoke(debugger, null);
            // Every mode other than dbgDesignMode, such as running or break, counts as debugging.
            if (Enum.GetName(debuggerModeType, currentMode) == "dbgDesignMode")
                return false;

            return true;
        }

        /// <summary>
        /// This caches the result for the lifetime of the process; only the first call checks the
        /// environment.
        /// </summary>
        private static bool? _isInDesignMode;
        /// <summary>
        /// Gets a value indicating whether the environment is running in design mode.
        /// </summary>
        /// <returns><c>true</c> if the environment is running in design mode, otherwise, <c>false</c>.</returns>
        public static bool IsInDesignMode()
        {
            if (!_isInDesignMode.HasValue)
            {
                // LicenseManager reports Designtime when the control is created by a designer
                // host.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                    _isInDesignMode = true;
                else
                {
                    // This is the executable file name of the current process, or null when the
                    // main module is unavailable.
                    string procName = Process.GetCurrentProcess().MainModule?.ModuleName;
                    if (!string.IsNullOrEmpty(procName))
                    {
                        if (procName.ToLower().Equals("devenv.exe"))
                            _isInDesignMode = true;
                        else
                            _isInDesignMode = false;
                    }
                    else
                        _isInDesignMode = false;
                }
            }
            return _isInDesignMode.Value;
        }
    }
}

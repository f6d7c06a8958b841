using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace C1.Win.Design
{
    /// <summary>
    /// Detects whether the IDE is designing or debugging.
    /// </summary>
    public static class DesignUtil
    {

        /// <summary>
        /// Cached result of IsInDesignMode. It is computed once per process and never reset.
        /// </summary>
        static private bool? _inDesignMode;

        /// <summary>
        /// Indicates whether Visual Studio is debugging an application.
        /// </summary>
        /// <param name="dh">The <see cref="IDesignerHost"/> object.</param>
        /// <returns>true if Visual Studio in 'Debug' mode and an application was launched; otherwise, false.</returns>
        public static bool InDebugMode(IDesignerHost dh)
        {
            // EnvDTE is reached only through the designer's type resolver and reflection. A
            // missing service, assembly or type means false.
            var trs = dh.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
            if (trs == null)
                return false;

            var assemblyName = new AssemblyName { Name = "EnvDTE" };
            Assembly envAssembly = trs.GetAssembly(assemblyName, false);
            if (envAssembly == null)
                return false;

            Type projectItemType = envAssembly.GetType("EnvDTE.ProjectItem", false, false);
            Type projectType = envAssembly.GetType("EnvDTE.Project", false, false);
            Type dteType = envAssembly.GetType("EnvDTE._DTE", false, false);
            // The DTE type is used instead when _DTE is absent or declares no members.
            if (dteType == null || dteType.GetTypeInfo().DeclaredMembers.Count() == 0)
                dteType = envAssembly.GetType("EnvDTE.DTE", false, false);
            Type debuggerType = envAssembly.GetType("EnvDTE.Debugger", false, false);
            Type dbgDebugModeType = envAssembly.GetType("EnvDTE.dbgDebugMode", false, false);
            if (projectItemType == null || projectType == null || dteType == null || debuggerType == null || dbgDebugModeType == null)
                return false;

            var projectItem = dh.GetService(projectItemType);
            if (projectItem == null)
                return false;

            // No step in this getter chain catches exceptions thrown by the reflected calls.
            var project = projectItemType.GetMethod("get_ContainingProject").Invoke(projectItem, null);
            var dte = projectType.GetMethod("get_DTE").Invoke(project, null);
            var debugger = dteType.GetMethod("get_Debugger").Invoke(dte, null);
            var currentMode = debuggerType.GetMethod("get_CurrentMode").Invoke(debugger, null);
            var debugModeValueName = Enum.GetName(dbgDebugModeType, currentMode);
            // Every mode other than dbgDesignMode counts as debugging, including break mode and
            // run mode.
            if (debugModeValueName == "dbgDesignMode")
                return false;

            return true;
        }

        public static bool IsInDesignMode()
        {
            if(_inDesignMode == null)
            {
                // The design-time license mode is checked first. The process's executable name is
                // consulted only when that check fails.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    _inDesignMode = true;
                }
                else
                {
                    // This is the executable file name of the current process, or null when the
                    // main module is unavailable, in which case the result is false.
                    var procName = Process.GetCurrentProcess().MainModule?.ModuleName;
                    if (!string.IsNullOrEmpty(procName))
                    {
                        if (procName.ToLower().Equals("devenv.exe"))
                        {
                            _inDesignMode = true;
                        }
                        else
                        {
                            _inDesignMode = false;
                        }
                    }
                    else
                    {
                        _inDesignMode = false;
                    }
                }
            }

            return (bool)_inDesignMode;
        }
    }
}

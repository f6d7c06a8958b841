/*
 * Acts as a process-wide hub: it stores the service provider, then lazily creates and caches in
 * static fields the listeners, providers, context menus and spell checker that other code reaches
 * through its properties. Most getters hand the current ServiceProvider to the object they build,
 * so ServiceProvider has to be set before their first use. Dispose unadvises and drops the four
 * listeners and the task provider, while the other cached objects stay alive. The remaining
 * methods wrap shell services: options, suggestions, host version, debug logging, prompts, message
 * boxes and the status bar progress.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using C1.Win.LandeRoChecker;
using EnvDTE;
using IServiceProvider = System.IServiceProvider;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;

namespace C1.MellaTro
{
    static class Helper
    {
        public static int MAX_SUGGESTIONS = 12;
        private static BackgroundChecker _backgroundChecker;
        private static RDTEventListener _dtListener;
        private static Options _options;
        private static ProjectItemChecker _projectItemChecker;
        private static IServiceProvider _serviceProvider;
        private static ShellEventsListener _shellEventsListener;
        private static SolutionBuildEventsListener _slnBldListener;
        private static SolutionEventsListener _slnListener;
        private static LandeRoChecker _spellChecker;
        private static TaskProvider _taskProvider;
        private static MarkerProvider _markerProvider;
        private static uint _progressBarCookie;
        private static IVsStatusbar _progressBar;
        private static BaseSuggestionContextMenu _codeCtxMenu;
        private static BaseSuggestionContextMenu _taskListCtxMenu;
        /// <summary>
        /// Set once the dialog in SpellChecker has been shown, so it is not shown again in this
        /// process.
        /// </summary>
        private static bool _nagged = false;
        private static Regex _vsVersion;

        public static BackgroundChecker BackgroundChecker
        {
            get
            {
                if (_backgroundChecker == null)
                    _backgroundChecker = new BackgroundChecker();
                return _backgroundChecker;
            }
        }

        /// <summary>
        /// The menu is given whatever ServiceProvider holds at first access and then cached, so
        /// setting ServiceProvider afterwards does not rebuild it.
        /// </summary>
        public static BaseSuggestionContextMenu CodeContextMenu
        {
            get
            {
                if (_codeCtxMenu == null)
                    _codeCtxMenu = new CodeContextMenu(_serviceProvider);
                return _codeCtxMenu;
            }
        }

        /// <summary>
        /// Building the listener subscribes it to the running document table at once; after Dispose
        /// clears it, a later read subscribes a new one.
        /// </summary>
        public static RDTEventListener DocEventListener
        {
            get
            {
                if (_dtListener == null)
                    _dtListener = new RDTEventListener(_serviceProvider);
                return _dtListener;
            }
        }

        public static MarkerProvider MarkerProvider
        {
            get
            {
                if (_markerProvider == null)
                    _markerProvider = new MarkerProvider();
                return _markerProvider;
            }
        }

        public static ProjectItemChecker ProjectItemChecker
        {
            get
            {
                if (_projectItemChecker == null)
                    _projectItemChecker = new ProjectItemChecker();

                return _projectItemChecker;
            }
        }

        public static IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
            set { _serviceProvider =  value; }
        }

        public static ShellEventsListener ShellEventsListener
        {
            get 
            {
                if (_shellEventsListener == null)
                    _shellEventsListener = new ShellEventsListener(_serviceProvider);
                return _shellEventsListener; 
            }
        }

        public static SolutionBuildEventsListener SolutionBuildListener
        {
            get
            {
                if (_slnBldListener == null)
                    _slnBldListener = new SolutionBuildEventsListener(_serviceProvider);
                return _slnBldListener;
            }
        }

        public static SolutionEventsListener SolutionEventsListener
        {
            get
            {
                if (_slnListener == null)
                    _slnListener = new SolutionEventsListener(_serviceProvider);
                return _slnListener;
            }
        }

        /// <summary>
        /// The first read builds a VSSpellChecker and, when Lic.LicInfo.IsValid is false and
        /// Lic.ShowNag is true, shows AboutForm modally, so that first read blocks until the dialog
        /// closes.
        /// </summary>
        public static LandeRoChecker SpellChecker
        {
            get
            {
                if (_spellChecker == null)
                {
                    _spellChecker = new VSSpellChecker();
                    if (!_nagged && !MellaTro.Lic.LicInfo.IsValid && MellaTro.Lic.ShowNag)
                    {
                        _nagged = true;
                        using (AboutForm f = new AboutForm())
                            f.ShowDialog();
                    }
                }
                return _spellChecker;
            }
        }

        public static TaskProvider TaskProvider
        {
            get
            {
                if (_taskProvider == null)
                    _taskProvider = new TaskProvider(_serviceProvider);

                return _taskProvider;
            }
        }

        public static BaseSuggestionContextMenu TaskListContextMenu
        {
            get 
            {
                if (_taskListCtxMenu == null)
                    _taskListCtxMenu = new TaskListContextMenu(_serviceProvider);
                return _taskListCtxMenu;
            }
        }

        /// <summary>
        /// Only the document, shell, build and solution listeners and the task provider are
        /// unadvised and dropped; reading one of their properties again rebuilds and re-subscribes
        /// it.
        /// </summary>
        public static void Dispose()
        {
            if (_dtListener != null)
            {
                _dtListener.Unadvise();
                _dtListener = null;
            }

            if (_shellEventsListener != null)
            {
                _shellEventsListener.Unadvise();
                _shellEventsListener = null;
            }

            if (_slnBldListener != null)
            {
                _slnBldListener.Unadvise();
                _slnBldListener = null;
            }

            if (_slnListener != null)
            {
                _slnListener.Unadvise();
                _slnListener = null;
            }

            if (_taskProvider != null)
            {
                _taskProvider.Unadvise();
                _taskProvider = null;
            }
        }

        /// <summary>
        /// When Lic.IsTrialExpired is true the defaults are returned and the cache is neither
        /// created nor reloaded. Otherwise the first call builds and loads the options whatever
        /// force says, and later calls call Load again only when force is true, so
        /// GetOptions(false) is a cached read.
        /// </summary>
        public static Options GetOptions(bool force)
        {
            if (MellaTro.Lic.IsTrialExpired)
                return Options.Default;
            
            if (_options == null)
            {
                force = true;
                _options = new Options(ServiceProvider);
            }

            if (_options != null & force)
                _options.Load();
            
            return _options;
        }

        /// <summary>
        /// Returns null when the Package service is not available or is not a MellaTro.
        /// </summary>
        public static MellaTro GetPackage()
        {
            return GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as MellaTro;
        }
        /// <summary>
        /// Throws InvalidOperationException until ServiceProvider has been set; after that it
        /// returns whatever the provider returns, which may be null.
        /// </summary>
        public static object GetService(Type type)
        {
            if (_serviceProvider == null)
                throw new InvalidOperationException(Properties.Resources.ServiceProviderIsNull);

            return _serviceProvider.GetService(type);
        }


        /// <summary>
        /// Use this method as one you should use when interact with Task properties.
        /// </summary>
        public static string[] GetSuggestions(Task task)
        {
            return GetSuggestions(task, task.Word);
        }

        /// <summary>
        /// Temporarily points the main dictionary at the task's dictionary file, asks for at most
        /// the options' MaxSuggestions candidates, then restores the previous file name so other
        /// callers see the main dictionary unchanged.
        /// </summary>
        public static string[] GetSuggestions(Task task, string word)
        {
            string dictFile = SpellChecker.MainDictionary.FileName;
            SpellChecker.MainDictionary.FileName = task.DictionaryName;
            string[] newSuggestions = SpellChecker.GetSuggestions(word, Helper.GetOptions(false).MaxSuggestions);
            SpellChecker.MainDictionary.FileName = dictFile;
            return newSuggestions;
        }

        /// <summary>
        /// Returns an empty string when the shell service is unavailable, the property call fails,
        /// or it yields null.
        /// </summary>
        public static string GetVSRegistryRoot()
        {
            IVsShell shell = GetService(typeof(SVsShell)) as IVsShell;
            if (shell != null)
            {
                object res = null;
                if (shell.GetProperty((int)__VSSPROPID.VSSPROPID_VirtualRegistryRoot, out res) == VSConstants.S_OK)
                {
                    if (res != null)
                        return (string)res;
                }
            }
            return string.Empty;
        }

        public static VsVersion GetVSVersion()
        {
            string v = GetVSRegistryRoot();
            VsVersion ver = VsVersion.Unknown;
            
            if (!string.IsNullOrEmpty(v))
            {
                if (_vsVersion == null)
                    _vsVersion = new Regex("\\D+(\\d+\\.\\d+)(\\D*)", RegexOptions.Compiled | RegexOptions.Singleline);
                Match m = _vsVersion.Match(v);
                if (m.Success)
                {
                    switch (m.Groups[1].Value)
                    {
                        case "8.0":
                            ver = VsVersion.Ver80;
                            break;
                        case "9.0":
                            ver = VsVersion.Ver90;
                            break;
                    }
                    // The suffix test is case-insensitive and runs after the switch, so Exp is
                    // OR'ed in even when the number was not recognized.
                    if (m.Groups[2].Value.ToLower() == "exp")
                        ver |= VsVersion.Exp;
                }
            }
            return ver;
        }

        private static IVsOutputWindowPane _outputPane;

        /// <summary>
        /// The Conditional attribute drops calls, including their argument evaluation, from builds
        /// without DEBUG. The General pane is created and cached on first use; if the output window
        /// service is missing nothing is written and the lookup is retried next call.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Log(string message)
        {
            if (_outputPane == null)
            {
                IVsOutputWindow window = GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;
                if (window != null)
                {
                    Guid guidGeneral = VSConstants.OutputWindowPaneGuid.GeneralPane_guid;
                    window.CreatePane(ref guidGeneral, "General", 1, 0);
                    window.GetPane(ref guidGeneral, out _outputPane);
                }
            }
            if (_outputPane != null)
            {
                _outputPane.OutputStringThreadSafe(string.Format("MellaTro: {0}{1}", message, Environment.NewLine));
                _outputPane.FlushToTaskList();
            }
        }

        [Conditional("DEBUG")]
        public static void Log(bool conditionToPrevent, string message)
        {
        }

        /// <summary>
        /// Returns false when the UI shell service is unavailable, the same answer as a No.
        /// </summary>
        public static bool PromptYesNo(string message)
        {
            IVsUIShell uiShell = ServiceProvider.GetService(typeof(SVsUIShell)) as IVsUIShell;
            if (uiShell != null)
                return VsShellUtilities.PromptYesNo(message, "VelteNor IntelliSpell", OLEMSGICON.OLEMSGICON_QUERY, uiShell);
            
            return false;
        }

        public static void ShowMessage(string message)
        {
            VsShellUtilities.ShowMessageBox(ServiceProvider, message, 
                "VelteNor IntelliSpell", OLEMSGICON.OLEMSGICON_INFO, OLEMSGBUTTON.OLEMSGBUTTON_OK, OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST);
        }

        /// <summary>
        /// The cookie is passed by reference so the status bar can reuse it for updates to one
        /// progress session; clear sends 0 for in-progress and then resets the cookie, so the next
        /// call starts a new session.
        /// </summary>
        public static void WriteProgressBar(bool clear, string text, uint complete, uint total)
        {
            if (_progressBar == null)
                _progressBar = GetService(typeof(SVsStatusbar)) as IVsStatusbar;
            if (_progressBar != null)
                _progressBar.Progress(ref _progressBarCookie, clear ? 0 : 1, string.Format("{0}: {1}", "VelteNor IntelliSpell", text), complete, total);

            if (clear)
                _progressBarCookie = 0;
        }
    }
}

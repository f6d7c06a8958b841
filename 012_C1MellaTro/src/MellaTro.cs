/*
 * Registers a background-loadable shell package that adds spell-check menu commands, a tool
 * window, a task-list filter combo and automatic checking after builds. InitializeAsync creates
 * the license wrapper and reads several Helper properties on the background thread. It then
 * switches to the main thread to register commands and set their initial enabled state. The check
 * commands go through Command_Callback, which turns a command ID into a path-to-project-name
 * FileDictionary via GetItemsToCheck and AddItemToCheck and restarts Helper.BackgroundChecker. The
 * checker's Starting and Stopped events re-run UpdateComandsStatus, so the check commands and the
 * Stop command swap their enabled states. Saving the options dialog can restart checking over the
 * files that already hold tasks.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using System.IO;
using C1.MellaTro.Properties;

namespace C1.MellaTro
{
    /// <summary>
    /// The package may load in the background even with no solution open, so InitializeAsync must
    /// switch to the main thread itself before touching the menu service.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    // This attribute registers the information needed to show the about box
    [InstalledProductRegistration("#110", "#112", "4.7.20203.457", IconResourceID = 400)]
    // This attribute is needed to let the shell know that this package exposes some menus.
    [ProvideMenuResource(1000, 1)]
    [ProvideToolWindow(typeof(C1ToolWindowPane))]
    [ProvideAutoLoad(UIContextGuids80.NoSolution, PackageAutoLoadFlags.BackgroundLoad)]
    [ProvideLoadKey("Standard", "1.0.0.0", "VelteNor IntelliSpell", "VelteNor, LLC", 104)]
    [Guid("1deb34ef-cd05-484e-80e4-c66b42919c87")]
    public sealed class MellaTro : AsyncPackage
    {
        /// <summary>
        /// Static and assigned only in InitializeAsync, so Lic returns null until the package has
        /// been initialized.
        /// </summary>
        private static LicenseWrapper _lic;
        internal static LicenseWrapper Lic { get { return _lic; } }

        /// <summary>
        /// CreateOperation captures the SynchronizationContext that is current when the package
        /// object is constructed, and Invoke later posts callbacks to that context.
        /// </summary>
        private AsyncOperation _asyncOp = AsyncOperationManager.CreateOperation(null);
        /// <summary>
        /// Lock object that serializes the Post calls made by Invoke.
        /// </summary>
        private object _syncObj = new object();
        /// <summary>
        /// Holds the most recent options dialog, so GetOptionsForm can unhook and dispose it before
        /// creating the next one.
        /// </summary>
        private OptionsForm _optionsForm;
        public const int bitmapResourceID = 300;

        /// <summary>
        /// Default constructor of the package.
        /// Inside this method you can place any initialization code that does not require 
        /// any Visual Studio service because at this point the package object is created but 
        /// not sited yet inside Visual Studio environment. The place to do all the other 
        /// initialization is the Initialize method.
        /// </summary>
        public MellaTro()
        {
            // Set before the package is sited, so Helper can reach package services once
            // InitializeAsync runs.
            Helper.ServiceProvider = this;
        }


        /// <summary>
        /// Disposes Helper's shared state and ends the posting operation, while base.Dispose sits
        /// in the finally block so package teardown still runs if either step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    Helper.Dispose();
                    if (_asyncOp != null)
                    {
                        // After OperationCompleted, further Post calls through Invoke throw
                        // InvalidOperationException, so nothing may post once disposal has begun.
                        _asyncOp.OperationCompleted();
                    }
                    System.GC.SuppressFinalize(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region InitializeAsync
        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override async System.Threading.Tasks.Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // Created first, because both CommandBeforeQueryStatus and UpdateComandsStatus read
            // the trial state from it.
            _lic = new LicenseWrapper();
            #region for load
            // Each property is read and the value discarded, so whatever its getter sets up
            // happens now, during package load and still off the main thread.
            _ = Helper.TaskProvider;
            _ = Helper.SolutionEventsListener;
            _ = Helper.DocEventListener;
            _ = Helper.CodeContextMenu;
            _ = Helper.TaskListContextMenu;
            // The DTEAvailable handler is empty, so this subscription has no effect beyond the
            // subscription itself.
            Helper.ShellEventsListener.DTEAvailable += new DTEEventHandler(ShellEventsListener_DTEAvailable);
            // BuildDone drives the automatic check after a successful build, handled in
            // SolutionBuildListener_BuildDone.
            Helper.SolutionBuildListener.BuildDone += new SolutionBuildEventHandler(SolutionBuildListener_BuildDone);

            // Switch to the main thread.
            await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            // If the menu service is missing, no commands are registered, and the FindCommand
            // calls in UpdateComandsStatus and BuildDone are skipped.
            var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                //Create the command for the menu item.
                CommandID menuCommandID = new CommandID(Guids.PackageCmdSet, 257);
                // Commands 257–260, 262 and 263 share Command_Callback and
                // CommandBeforeQueryStatus, so each of them has the trial-expiry check applied
                // whenever its status is queried.
                OleMenuCommand menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = Resources.CheckDocument;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 258);
                menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = Resources.CheckProject;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 259);
                menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = Resources.CheckSolution;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 260);
                menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = Resources.CheckDocuments;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 262);
                menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = Resources.ShowOptionsWindow;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 263);
                menu = new OleMenuCommand(Command_Callback, null, CommandBeforeQueryStatus, menuCommandID);
                menu.Text = string.Format(Resources.About, "VelteNor IntelliSpell");
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 256);
                // Stop (256) has no before-query handler, so only UpdateComandsStatus controls
                // whether it is enabled.
                menu = new OleMenuCommand(Command_Callback, menuCommandID);
                menu.Text = Resources.StopCheck;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 288);
                menu = new OleMenuCommand(CodeContextShowToolWindow, menuCommandID);
                menu.Text = Resources.ShowToolWindow;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 289);
                menu = new OleMenuCommand(CodeContextIgnoreAll, menuCommandID);
                // The ignore-all and add-to-dictionary commands (289, 290, 321, 322) are
                // registered disabled.
                menu.Enabled = false;
                menu.Text = Resources.IgnoreAll;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 290);
                menu = new OleMenuCommand(CodeContextAddToDictionary, menuCommandID);
                menu.Enabled = false;
                menu.Text = Resources.AddToDictionary;
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 352);
                // Commands 352 and 320 both open the tool window with the task list as the source.
                menu = new OleMenuCommand(TaskListShowToolWindow, menuCommandID);
                menu.Text = Resources.ShowToolWindow;
                mcs.AddCommand(menu);
                menuCommandID = new CommandID(Guids.PackageCmdSet, 321);
                menu = new OleMenuCommand(TaskListIgnoreAll, menuCommandID);
                menu.Enabled = false;
                menu.Text = Resources.IgnoreAll;
                mcs.AddCommand(menu);
                menuCommandID = new CommandID(Guids.PackageCmdSet, 322);
                menu = new OleMenuCommand(TaskListAddToDictionary, menuCommandID);
                menu.Enabled = false;
                menu.Text = Resources.AddToDictionary;
                mcs.AddCommand(menu);
                menuCommandID = new CommandID(Guids.PackageCmdSet, 320);
                menu = new OleMenuCommand(TaskListShowToolWindow, menuCommandID);
                menu.Text = Resources.ShowToolWindow;
                mcs.AddCommand(menu);
                menuCommandID = new CommandID(Guids.PackageCmdSet, 353);
                // Commands 353 and 354 carry no text. FilterInvoke gets and sets the current
                // filter value, and FilterHandlerInvoke supplies the list of choices.
                menu = new OleMenuCommand(FilterInvoke, menuCommandID);
                mcs.AddCommand(menu);

                menuCommandID = new CommandID(Guids.PackageCmdSet, 354);
                menu = new OleMenuCommand(FilterHandlerInvoke, menuCommandID);
                mcs.AddCommand(menu);
            }
            // Initial state is not checking, so the check commands start enabled and Stop starts
            // disabled, unless the trial has expired.
            UpdateComandsStatus(false);
            // From here on, every start and stop of the background checker flips command states
            // through UpdateComandsStatus.
            Helper.BackgroundChecker.Stopped += new EventHandler(Stopped);
            Helper.BackgroundChecker.Starting += new EventHandler(Starting);

            #endregion for load
        }
        #endregion

        /// <summary>
        /// Posts the callback to the synchronization context captured in _asyncOp, so callers on
        /// any thread can run code on that context.
        /// </summary>
        internal void Invoke(SendOrPostCallback callback, object userData)
        {
            lock (_syncObj)
            {
                _asyncOp.Post(callback, userData);
            }
        }

        /// <summary>
        /// When the trial has expired, every command using this handler is disabled except About
        /// (263). The handler never re-enables a command, so it only ever restricts what
        /// UpdateComandsStatus set.
        /// </summary>
        private void CommandBeforeQueryStatus(object sender, System.EventArgs e)
        {
            if (MellaTro.Lic.IsTrialExpired)
            {
                OleMenuCommand menu = sender as OleMenuCommand;
                if (menu != null)
                {
                    if (menu.CommandID.ID != 263)
                    {
                        menu.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// The second argument to Start is true for a real menu invocation and false when
        /// SolutionBuildListener_BuildDone calls in with EventArgs.Empty. Stopping before starting
        /// replaces any check already running.
        /// </summary>
        private void Command_Callback(object sender, System.EventArgs e)
        {
            OleMenuCommand menu = sender as OleMenuCommand;
            if (menu != null && menu.CommandID.Guid == Guids.PackageCmdSet)
            {
                switch (menu.CommandID.ID)
                {
                    case 257:
                    case 258:
                    case 259:
                    case 260:
                        FileDictionary items = GetItemsToCheck(menu.CommandID.ID);
                        // An empty file set, for example when GetItemsToCheck has already shown a
                        // "no items" message, leaves the checker untouched.
                        if (items.Count > 0)
                        {
                            Helper.BackgroundChecker.Stop(false);
                            Helper.BackgroundChecker.Start(items, e != EventArgs.Empty);
                        }
                        break;
                    case 256:
                        Helper.BackgroundChecker.Stop(false);
                        break;
                    case 262:
                        GetOptionsForm().ShowDialog();
                        break;
                    case 263:
                        using (var frm = new AboutForm())
                        {
                            frm.ShowDialog();
                        }
                        break;
                    default:
                        // Only reached if a command ID not listed here is routed to this callback.
                        throw new NotSupportedException(string.Format("Unknown command {0:x}", menu.CommandID.ID));
                }
            }
        }

        private void CodeContextAddToDictionary(object sender, System.EventArgs e)
        {
            // Looks up the task at the editor caret, adds its word to the user dictionary, then
            // has IgnoreAll clear the word's other occurrences.
            Task task = GetCurrentTask(CommandSource.CodeContext);
            if (task != null)
            {
                Helper.SpellChecker.UserDictionary.AddWord(task.Word);
                IgnoreAll(CommandSource.CodeContext);
            }
        }

        private void CodeContextIgnoreAll(object sender, System.EventArgs e)
        {
            IgnoreAll(CommandSource.CodeContext);
        }

        private void CodeContextShowToolWindow(object sender, System.EventArgs e)
        {
            ShowToolWindow(CommandSource.CodeContext);
        }
        /// <summary>
        /// An outgoing pointer means the shell is asking for the current value: an empty filter is
        /// reported as the show-all text. Otherwise InValue is the new selection, and choosing the
        /// show-all text stores an empty filter.
        /// </summary>
        private void FilterInvoke(object sender, System.EventArgs e)
        {
            OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;
            if (eventArgs != null)
            {
                if (eventArgs.OutValue != IntPtr.Zero)
                {
                    string res = Helper.TaskProvider.Filter;
                    if (string.IsNullOrEmpty(res))
                    {
                        res = Resources.FilterShowAll;
                    }
                    Marshal.GetNativeVariantForObject(res, eventArgs.OutValue);
                }
                else if (eventArgs.InValue != null)
                {
                    string value = (string)eventArgs.InValue;
                    if (string.Equals(value, Resources.FilterShowAll, StringComparison.InvariantCulture))
                    {
                        value = string.Empty;
                    }
                    Helper.TaskProvider.Filter = value;
                }
            }
        }
        /// <summary>
        /// Only answers list requests (no input, non-null output). The show-all entry is always put
        /// first. A list with exactly one filter is cleared first, so ["a"] becomes [show-all]
        /// while ["a","b"] becomes [show-all,"a","b"].
        /// </summary>
        private void FilterHandlerInvoke(object sender, System.EventArgs e)
        {
            OleMenuCmdEventArgs eventArgs = e as OleMenuCmdEventArgs;
            if (eventArgs != null)
            {
                if (eventArgs.InValue == null && eventArgs.OutValue != IntPtr.Zero)
                {
                    var filter = Helper.TaskProvider.AvailableFilters;
                    if (filter.Count == 1)
                    {
                        filter.Clear();
                    }
                    filter.Insert(0, Resources.FilterShowAll);
                    Marshal.GetNativeVariantForObject(filter.ToArray(), eventArgs.OutValue);
                }
            }
        }

        /// <summary>
        /// Same as the code-context variant, but the task comes from the task list selection.
        /// </summary>
        private void TaskListAddToDictionary(object sender, System.EventArgs e)
        {
            Task task = GetCurrentTask(CommandSource.TaskList);
            if (task != null)
            {
                Helper.SpellChecker.UserDictionary.AddWord(task.Word);
                IgnoreAll(CommandSource.TaskList);
            }
        }

        private void TaskListIgnoreAll(object sender, System.EventArgs e)
        {
            IgnoreAll(CommandSource.TaskList);
        }

        private void TaskListShowToolWindow(object sender, System.EventArgs e)
        {
            ShowToolWindow(CommandSource.TaskList);
        }

        void ShellEventsListener_DTEAvailable(DTE dte)
        {
        }

        /// <summary>
        /// Acts only on a successful build whose flags include bit 0x10000 and when options ask for
        /// it, either always or for Release only. Bit 0x200000 clear runs the solution check (259),
        /// and set runs the project check (258). Passing EventArgs.Empty makes Start receive false.
        /// </summary>
        void SolutionBuildListener_BuildDone(VSSOLNBUILDUPDATEFLAGS flags, bool isSucceed, BuildConfigTarget config)
        {
            if (isSucceed && (flags & (VSSOLNBUILDUPDATEFLAGS)0x10000) != 0)
            {
                Options options = Helper.GetOptions(false);
                if (options.CheckAfterBuild == CheckAfterBuild.Always ||
                    (options.CheckAfterBuild == CheckAfterBuild.ReleaseOnly && config == BuildConfigTarget.Release))
                {
                    var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
                    if (mcs != null)
                    {
                        MenuCommand menu = null;
                        // If FindCommand returns null, Command_Callback's null check turns the
                        // call into a no-op.
                        if ((flags & (VSSOLNBUILDUPDATEFLAGS)0x200000) == 0)
                        {
                            menu = mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 259));
                        }
                        else
                        {
                            menu = mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 258));
                        }
                        this.Command_Callback(menu, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Passes create=false so hiding never creates a window that was not already open.
        /// </summary>
        internal void HideToolWindow()
        {
            var window = this.FindToolWindow(typeof(C1ToolWindowPane), 0, false) as C1ToolWindowPane;
            if (window != null && window.Frame != null)
            {
                ((IVsWindowFrame)window.Frame).Hide();
            }
        }

        /// <summary>
        /// Creates the window if needed and tells it which source (code context or task list)
        /// opened it. A failed Show HRESULT becomes an exception.
        /// </summary>
        private void ShowToolWindow(CommandSource source)
        {
            var window = this.FindToolWindow(typeof(C1ToolWindowPane), 0, true) as C1ToolWindowPane;
            if (window == null || window.Frame == null)
            {
                throw new COMException(Resources.CanNotCreateWindow);
            }
            ((ToolWindowControl)window.Window).Source = source;
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)window.Frame).Show());
        }

        /// <summary>
        /// Checking has started: disables the check commands and enables Stop.
        /// </summary>
        private void Starting(object sender, EventArgs e)
        {
            var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                UpdateComandsStatus(true);
            }
        }

        /// <summary>
        /// Checking has ended: re-enables the check commands and disables Stop.
        /// </summary>
        private void Stopped(object sender, EventArgs e)
        {
            var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                UpdateComandsStatus(false);
            }
        }

        /// <summary>
        /// Maps a command ID to the files to check. 257 uses the active document, 258 the active
        /// projects, 259 the whole solution, and 260 each selected item. When no DTE is available
        /// it returns an empty dictionary, so Command_Callback does nothing.
        /// </summary>
        private FileDictionary GetItemsToCheck(int commandID)
        {
            FileDictionary items = new FileDictionary();
            var dte = GetService(typeof(DTE)) as DTE;
            if (dte != null)
            {
                switch (commandID)
                {
                    case 257:
                        Document doc = DocHelper.GetDTEActiveDocumentSafe(dte);
                        if (doc != null)
                        {
                            AddItemToCheck(doc.ProjectItem, items);
                        }
                        else
                        {
                            Helper.ShowMessage(Resources.NoDocument);
                        }
                        break;
                    case 258:
                        var projects = dte.ActiveSolutionProjects as Array;
                        if (projects != null && projects.Length > 0)
                        {
                            for (int i = 0; i < projects.Length; i++)
                            {
                                var proj = projects.GetValue(i) as Project;
                                AddItemToCheck(proj.ProjectItems, items);
                            }
                        }
                        else
                        {
                            Helper.ShowMessage(Resources.NoProject);
                        }
                        break;
                    case 259:
                        if (dte.Solution != null)
                        {
                            AddItemToCheck(dte.Solution, items);
                            if (items.Count == 0)
                            {
                                Helper.ShowMessage(Resources.NoItems);
                            }
                        }
                        else
                        {
                            Helper.ShowMessage(Resources.NoSolution);
                        }
                        break;
                    case 260:
                        // DTE collections are 1-based, hence the loop from 1 to Count inclusive.
                        for (int i = 1; i <= dte.SelectedItems.Count; i++)
                        {
                            SelectedItem selItem = dte.SelectedItems.Item(i);
                            // A selected project contributes all its items, and a selected project
                            // item contributes itself and its children. Any other selection falls
                            // back to the whole solution.
                            if (selItem.Project != null)
                            {
                                AddItemToCheck(selItem.Project.ProjectItems, items);
                            }
                            else if (selItem.ProjectItem != null)
                            {
                                AddItemToCheck(selItem.ProjectItem, items);
                            }
                            else
                            {
                                AddItemToCheck(dte.Solution, items);
                            }
                        }
                        if (items.Count == 0)
                        {
                            Helper.ShowMessage(Resources.NoItems);
                        }
                        break;
                    default:
                        throw new NotSupportedException(string.Format("CommandID.ID = {0:x}", commandID.ToString()));
                }
            }
            return items;
        }

        /// <summary>
        /// Recursively walks a ProjectItem, a ProjectItems collection or a Solution, and ignores
        /// any other object. A file is added only if its path is non-empty, not yet present,
        /// accepted by the current options' IsValidItem and present on disk. The first project name
        /// seen for a path is kept.
        /// </summary>
        private void AddItemToCheck(object container, FileDictionary addTo)
        {
            ProjectItem projItem = container as ProjectItem;
            if (projItem != null)
            {
                string path = DocHelper.GetFullPath(projItem);
                if (!string.IsNullOrEmpty(path) &&
                    !addTo.ContainsKey(path) &&
                    Helper.GetOptions(false).IsValidItem(path) &&
                    File.Exists(path))
                {
                    addTo.Add(path, DocHelper.GetProjectName(projItem));
                }
                // Recursion continues into child items and into a nested sub-project's items even
                // when the item itself was skipped.
                if (projItem.ProjectItems != null)
                {
                    AddItemToCheck(projItem.ProjectItems, addTo);
                }
                if (projItem.SubProject != null)
                {
                    AddItemToCheck(projItem.SubProject.ProjectItems, addTo);
                }
            }
            else
            {
                ProjectItems projItems = container as ProjectItems;
                if (projItems != null)
                {
                    for (int i = 1; i <= projItems.Count; i++)
                    {
                        AddItemToCheck(projItems.Item(i), addTo);
                    }
                }
                else
                {
                    Solution solution = container as Solution;
                    if (solution != null)
                    {
                        for (int i = 1; i <= solution.Projects.Count; i++)
                        {
                            AddItemToCheck(solution.Projects.Item(i).ProjectItems, addTo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The code-context commands use the task under the editor caret, and the task-list
        /// commands use the selected task.
        /// </summary>
        private Task GetCurrentTask(CommandSource source)
        {
            if (source == CommandSource.CodeContext)
            {
                return Helper.TaskProvider.GetTaskByDocCaret();
            }
            else
            {
                return Helper.TaskProvider.GetSelectedTask();
            }
        }

        /// <summary>
        /// Unhooks Saved before disposing the previous form, so only the newest form raises
        /// _optionsForm_Saved.
        /// </summary>
        private OptionsForm GetOptionsForm()
        {
            if (_optionsForm != null)
            {
                _optionsForm.Saved -= new SavedEventHandler(_optionsForm_Saved);
                _optionsForm.Dispose();
            }
            _optionsForm = new OptionsForm();
            _optionsForm.Saved += new SavedEventHandler(_optionsForm_Saved);
            return _optionsForm;
        }

        /// <summary>
        /// When options really changed, tasks exist and the user agrees, re-checks every path that
        /// has tasks and that IsValidItem of Helper.GetOptions(false) still accepts. isChecked
        /// records that answer, and the assignment inside the if sets it. RefreshTimeout runs in
        /// every case.
        /// </summary>
        void _optionsForm_Saved(Options newValues, Options oldValues)
        {
            bool isChecked = false;
            bool optionsChanged = !Options.Equals(newValues, oldValues, true);
            if (optionsChanged && Helper.TaskProvider.GetTasksCount() > 0)
            {
                if (isChecked = Helper.PromptYesNo(Resources.RecheckPrompt))
                {
                    // After options changed we should restart check of all items
                    var items = new FileDictionary(Helper.TaskProvider.Tasks.Count);
                    Options defOption = Helper.GetOptions(false);
                    var tasks = Helper.TaskProvider.Tasks.GetEnumerator();
                    int currentItem = 0;
                    while (tasks.MoveNext())
                    {
                        string path = (string)tasks.Current;
                        if (defOption.IsValidItem(path))
                        {
                            items.Add(path, Helper.TaskProvider.Tasks[path].ProjectName);
                        }
                        currentItem++;
                    }
                    Helper.BackgroundChecker.Stop(false);
                    Helper.BackgroundChecker.Start(items, false);
                }
            }
            // With typing checks on and no full re-check started, every task is flagged for marker
            // repositioning if options changed or CheckTyping was toggled. The active document is
            // then opened again by its full path.
            if (newValues.CheckTyping)
            {
                if (!isChecked)
                {
                    var tasks = Helper.TaskProvider.Tasks.GetEnumerator();
                    while (tasks.MoveNext())
                    {
                        string path = (string)tasks.Current;
                        Helper.TaskProvider.Tasks[path].MarkersPosChanged = optionsChanged || newValues.CheckTyping != oldValues.CheckTyping;
                    }
                    IVsHierarchy hier;
                    uint itemid;
                    DocHelper.GetActiveDoc(out hier, out itemid);
                    if (hier != null)
                    {
                        VsShellUtilities.OpenDocument(Helper.ServiceProvider, DocHelper.GetFullPath(hier, itemid));
                    }
                }
            }
            else
            {
                // Dispose text document listeners from all tasks
                var tasks = Helper.TaskProvider.Tasks.GetEnumerator();
                while (tasks.MoveNext())
                {
                    string path = (string)tasks.Current;
                    Helper.TaskProvider.Tasks[path].TextLinesListener = null;
                }
            }
            Helper.TaskProvider.RefreshTimeout();
        }

        /// <summary>
        /// Tells the task provider to ignore every occurrence matching the task, then refreshes the
        /// task list. Does nothing when no task is current.
        /// </summary>
        private void IgnoreAll(CommandSource source)
        {
            Task task = GetCurrentTask(source);
            if (task != null)
            {
                Helper.TaskProvider.IgnoreAllTask(task);
                Helper.TaskProvider.Refresh();
            }
        }

        /// <summary>
        /// The check commands (257–260), the tool window command (352) and Options (262) are
        /// enabled only when idle and the trial is active, while Stop (256) is enabled only while
        /// checking.
        /// </summary>
        private void UpdateComandsStatus(bool isChecking)
        {
            bool trialIsExpired = _lic.IsTrialExpired;
            var mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 257)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 258)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 259)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 260)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 352)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 262)).Enabled = !isChecking && !trialIsExpired;
                mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 256)).Enabled = isChecking && !trialIsExpired;
                OleMenuCommand menu = mcs.FindCommand(new CommandID(Guids.PackageCmdSet, 353)) as OleMenuCommand;
                if (menu != null)
                {
                    if (isChecking)
                    {
                        // Invoking with an empty string and a null output pointer takes
                        // FilterInvoke's input branch, which sets Filter to an empty string in
                        // either branch and so clears the filter. The combo then stays disabled
                        // until checking stops.
                        menu.Invoke(string.Empty, IntPtr.Zero);
                    }
                    menu.Enabled = !isChecking && !trialIsExpired;
                }
            }
        }
    }
}
